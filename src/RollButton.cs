using UnityEngine;

/// <summary>
/// A button with a cooldown: usable again once the time given to StartRoll has run out.
/// </summary>
public class RollButton : MonoBehaviour {
	float _cooldownLeft;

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
