using UnityEngine;

/// <summary>
/// Moves the battle camera for a guide step.
/// </summary>
public class CameraGuide : MonoBehaviour {
	public bool autoNExtGuide;

	public void Guide_Enable () {
	}

	public void CameraFollow_InitGuide (Vector2 rangeX, bool now, bool autoNext) {
	}

	public void CameraFollow_ReturnBattleState (bool autoNext) {
	}
}
