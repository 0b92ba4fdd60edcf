/*
 * Shows the combo counter, which ADD_COMBO messages feed while the component is enabled.
 */
using UnityEngine;

public class Combo : MonoBehaviour {

	public GameObject Bg;
	public UILabel Number;

	public Transform LianJi;

	/// <summary>
	/// Static, so every instance shares one count; it is reset on Start, on a clear and by
	/// OnComboTweenFinish.
	/// </summary>
	public static int ComboCounter;
	// Use this for initialization
	void Start () {
		Bg.SetActive (false);
		ComboCounter = 0;
	}

	void OnEnable () {
		Broadcast.BroadcastMsg.Instance.AddListener<int> (MSG_HUD.ADD_COMBO.ToString (), AddCombo);
	}

	void OnDisable () {
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int> (MSG_HUD.ADD_COMBO.ToString (), AddCombo);
	}

	public void OnComboTweenFinish () {
		Bg.SetActive (false);
		ComboCounter = 0;
	}
	
	/// <summary>
	/// A count of 0 clears the combo before adding. The counter appears from 2 hits, and maxCombo
	/// keeps the highest value reached.
	/// </summary>
	private void AddCombo (int count) {
		
		if(count == 0)
			ClearCombo();
		ComboCounter += count;
		if (ComboCounter >= 2) {
			ShowCombo ();
		}
		if (BattleScene.Instance.maxCombo < ComboCounter) {
			BattleScene.Instance.maxCombo = ComboCounter;
		}
	}

	void ClearCombo () {
		OnComboTweenFinish ();
	}
	
	void ShowCombo () {
		Bg.SetActive (true);
		Number.text = ComboCounter + "";
		float scale;
		// Text scale grows 0.05 per hit up to 1 at 20 hits, e.g. 10 hits give 0.65, and the tween
		// targets that value plus 0.5.
		scale = Mathf.Lerp (0.3f, 1, ComboCounter * 0.05f);
		
		int index;
		// Color tier is 0 up to 20 hits, 1 for 21 to 60 and 2 above 60. Every tenth hit also
		// pulses the background.
		if (ComboCounter <= 20) {
			index = 0;
		} else if (ComboCounter <= 60 && ComboCounter > 20) {
			index = 1;
		} else if (ComboCounter > 60) {
			index = 2;
		} else {
			index = 0;
		}
		if (ComboCounter > 0 && ComboCounter % 10 == 0) {
			var tween = Bg.GetComponent<TweenScale>();
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		Number.gradientBottom = GlobalText.ComboBottomColor [index];
		Number.gradientTop = GlobalText.ComboTopColor [index];
		LianJi.SetChildActive (index.ToString());
		Bg.SetActive (true);
		var tw = Number.GetComponent<TweenScale>();
		tw.to = Vector3.one * (scale + 0.5f);
		tw.ResetToBeginning();
		tw.PlayForward();
	}
}
