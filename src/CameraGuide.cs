using UnityEngine;

/// <summary>
/// Moves the battle camera for a guide step: it follows the hero's x, kept within the step's range,
/// at Speed units a second (at once for a "now" step); with autoNExtGuide set, the guide step ends
/// when the camera arrives.
/// </summary>
public class CameraGuide : MonoBehaviour {
	public bool autoNExtGuide;
	const float Speed = 8;
	Vector2 rangeX = new Vector2 (float.MinValue, float.MaxValue);

	public void Guide_Enable () {
		enabled = true;
	}

	public void CameraFollow_InitGuide (Vector2 rangeX, bool now, bool autoNext) {
		this.rangeX = rangeX;
		autoNExtGuide = autoNext;
		if (now)
			Move (float.MaxValue);
	}

	/// <summary>Back to following the hero anywhere.</summary>
	public void CameraFollow_ReturnBattleState (bool autoNext) {
		CameraFollow_InitGuide (new Vector2 (float.MinValue, float.MaxValue), false, autoNext);
	}

	void Update () {
		Move (Speed * Time.deltaTime);
	}

	void Move (float step) {
		Transform cam = CameraManager.Instance.Camera.transform;
		Vector3 pos = cam.position;
		float x = Mathf.Clamp (BattleScene.Instance.hero.transform.position.x, rangeX.x, rangeX.y);
		pos.x = Mathf.Clamp (x, pos.x - step, pos.x + step);
		cam.position = pos;
		if (pos.x == x && autoNExtGuide) {
			autoNExtGuide = false;
			(HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler).ShowGuideOver ();
		}
	}
}
