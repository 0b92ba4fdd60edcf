/*
 * A Character that also carries a defence type and an attack mode.
 */
using ZombieWar;

public class Zombie : Character {
	public int defenceType;
	public ZombieAttackMode attackMode;
}
