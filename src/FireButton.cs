using UnityEngine;

/// <summary>
/// Holds the "Fire" axis while pressed.
/// </summary>
public class FireButton : MonoBehaviour {
	public virtual void Press () {
		SimInput.SetAxis ("Fire", 1);
	}

	public virtual void Release () {
		SimInput.SetAxis ("Fire", 0);
	}
}
