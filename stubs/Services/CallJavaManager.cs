// Stand-in for the Android side of the game and its ads: quitting quits the application, and the
// pause ad is only counted.
using UnityEngine;

public class CallJavaManager {
	static CallJavaManager _instance;

	/// <summary>How many times the pause ad was asked for.</summary>
	public int pauseAdsShown;

	public static CallJavaManager Instance {
		get {
			if (_instance == null)
				_instance = new CallJavaManager ();
			return _instance;
		}
	}

	public void Exit () {
		Application.Quit ();
	}

	public void ShowBaiduPause () {
		pauseAdsShown++;
	}
}
