using UnityEngine;

/// <summary>
/// Plays a guide character's animation state.
/// </summary>
public class CharacterAnimGuide : MonoBehaviour {
	public void Init (Character character, string state, string trigger) {
		character.GetComponentInChildren<Animator> ().Play (state);
	}
}
