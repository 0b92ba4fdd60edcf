/// <summary>
/// A state of a character's state machine; stateID names it. _DurationTemp is the time spent in it,
/// advanced by the hero each frame; the state ends at Duration.
/// </summary>
public class CharacterState {
	public int stateID;
	public float Duration;
	public float _DurationTemp;
}

/// <summary>
/// An attack the hero runs on its own.
/// </summary>
public class HeroAutoAttackState : CharacterState {
}

/// <summary>
/// A melee hit; the dao button chains the next hit, which starts when this one ends.
/// </summary>
public class HeroMeleeAttackState : CharacterState {
	public bool nextHit;

	public void OnDaoButtonPress () {
		nextHit = true;
	}
}
