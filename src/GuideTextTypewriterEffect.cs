using UnityEngine;

/// <summary>
/// Types a guide text out on its label over frames.
/// </summary>
public class GuideTextTypewriterEffect : MonoBehaviour {
	public bool isActive;

	public void Reset (string text) {
	}

	public void Finish () {
	}
}
