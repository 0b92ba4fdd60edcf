using UnityEngine;

/// <summary>
/// Holds a character still while a guide step shows.
/// </summary>
public class CharacterBattleGuide : MonoBehaviour {
	public void GuideMode_Enable (Character character) {
	}

	public void GuideMode_Diable () {
	}
}
