/// <summary>
/// A state of a character's state machine; stateID names it.
/// </summary>
public class CharacterState {
	public int stateID;
}

/// <summary>
/// An attack the hero runs on its own; _DurationTemp is the time spent in it, and it ends at Duration.
/// </summary>
public class HeroAutoAttackState : CharacterState {
	public float Duration;
	public float _DurationTemp;
}

/// <summary>
/// A melee hit; the dao button chains the next hit.
/// </summary>
public class HeroMeleeAttackState : CharacterState {
	public float Duration;
	public float _DurationTemp;

	public void OnDaoButtonPress () {
	}
}
