using UnityEngine;

/// <summary>
/// A guide prefab shown in the street until the guide step guideFinishId shows.
/// </summary>
public class GuideStreetControler : MonoBehaviour {
	public int guideFinishId;

	public void Guide_Enable (int finishId) {
		guideFinishId = finishId;
	}

	public void Guide_Disable () {
		gameObject.SetActive (false);
	}
}
