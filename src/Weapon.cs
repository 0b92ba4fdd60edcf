/// <summary>
/// Weapon icon: shows the weapon's name and its owned stars.
/// </summary>
public class Weapon : Weapon_Hero {
	public void updateUI (WeaponData weaponData) {
		updateUI (weaponData, null);
	}
}
