using UnityEngine;

/// <summary>
/// A button with a cooldown: usable again once the time given to StartRoll has run out. A press asks
/// for a roll through the "Roll" axis, as FireButton holds "Fire".
/// </summary>
public class RollButton : MonoBehaviour {
	float _cooldownLeft;

	public void Press () {
		SimInput.SetAxis ("Roll", 1);
	}

	public void StartRoll (float cooldown) {
		_cooldownLeft = cooldown;
	}

	public bool IsCanRoll () {
		return _cooldownLeft <= 0;
	}

	void Update () {
		if (_cooldownLeft > 0)
			_cooldownLeft -= Time.deltaTime;
	}
}
