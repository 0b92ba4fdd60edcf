using System;
using UnityEngine;

/// <summary>
/// Daily sign-in rewards: shows the day the player signs in next.
/// </summary>
public class DailyAwardsUI : MonoBehaviour {
	public UILabel dayLabel;

	public void Init (Action onGet, Action onClose, int type) {
		int day = GameRunningData.LoadData (Pref_Key.SignInDay.ToString (), 0) + 1;
		dayLabel.text = string.Format (GlobalText.SignInDay, day);
	}
}
