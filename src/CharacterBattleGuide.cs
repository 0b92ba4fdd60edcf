using UnityEngine;

/// <summary>
/// Holds a character still while a guide step shows.
/// </summary>
public class CharacterBattleGuide : MonoBehaviour {
	Hero hero;

	public void GuideMode_Enable (Character character) {
		hero = character as Hero;
		if (hero != null)
			hero.Freezed = true;
	}

	public void GuideMode_Diable () {
		if (hero != null)
			hero.Freezed = false;
		Destroy (this);
	}
}
