using UnityEngine;

/// <summary>
/// Types a guide text out on its label over frames, CharsPerSecond in real time (guide steps may
/// pause the game).
/// </summary>
public class GuideTextTypewriterEffect : MonoBehaviour {
	public bool isActive;
	const float CharsPerSecond = 20;
	string mText = string.Empty;
	float mTime;

	public void Reset (string text) {
		mText = text;
		mTime = 0;
		isActive = true;
		GetComponent<UILabel> ().text = string.Empty;
	}

	void Update () {
		if (!isActive)
			return;
		mTime += RealTime.deltaTime;
		int count = Mathf.Min (mText.Length, (int)(mTime * CharsPerSecond));
		GetComponent<UILabel> ().text = mText.Substring (0, count);
		isActive = count < mText.Length;
	}

	public void Finish () {
		GetComponent<UILabel> ().text = mText;
		isActive = false;
	}
}
