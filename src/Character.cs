using UnityEngine;

/// <summary>
/// Anything that fights: the hero (type 100), partners and zombies.
/// </summary>
public class Character : MonoBehaviour {
	public int id;
	public int type;
	public bool Dying;
	public bool Flipped;
	public LifeBar lifeBar;
	public CharacterState currState;
	public float life = 1;
	public float maxLife = 1;

	public float LifeScale {
		get { return maxLife > 0 ? life / maxLife : 0; }
	}

	/// <summary>
	/// Readies the character for a fight: full life, alive.
	/// </summary>
	public virtual void Init (GameObject prefab) {
		life = maxLife;
		Dying = false;
	}
}
