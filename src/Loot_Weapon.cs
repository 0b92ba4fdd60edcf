using UnityEngine;

/// <summary>
/// A weapon lying in the street for the hero to pick up.
/// </summary>
public class Loot_Weapon : MonoBehaviour {
	public int weaponId;
}
