using UnityEngine;

/// <summary>
/// Plays the open tweens (group 0) under it whenever it is enabled; group 1 holds the close tweens.
/// </summary>
public class PlayAllTweenerWhenEnable : MonoBehaviour {
	const int OpenGroup = 0;
	const int CloseGroup = 1;

	void OnEnable () {
		PlayOpenTweens ();
	}

	public void Play (int group) {
		foreach (UITweener tween in GetComponentsInChildren<UITweener> ()) {
			if (tween.tweenGroup == group) {
				tween.enabled = true;
				tween.ResetToBeginning ();
				tween.PlayForward ();
			}
		}
	}

	public void PlayOpenTweens () {
		Play (OpenGroup);
	}

	public void PlayCloseTweens () {
		Play (CloseGroup);
	}

	public bool HasCloseTweens () {
		foreach (UITweener tween in GetComponentsInChildren<UITweener> ()) {
			if (tween.tweenGroup == CloseGroup)
				return true;
		}
		return false;
	}

	public void StopAllTween () {
		foreach (UITweener tween in GetComponentsInChildren<UITweener> ()) {
			tween.enabled = false;
		}
	}
}
