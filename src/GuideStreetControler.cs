using UnityEngine;

public class GuideStreetControler : MonoBehaviour {
	public int guideFinishId;

	public void Guide_Enable (int finishId) {
		guideFinishId = finishId;
	}

	public void Guide_Disable () {
	}
}
