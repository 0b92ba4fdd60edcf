using UnityEngine;

/// <summary>
/// Weapon icon: shows the weapon's name and its owned stars.
/// </summary>
public class Weapon : MonoBehaviour {
	public UILabel nameLabel;
	public Transform star;

	public void updateUI (WeaponData weaponData) {
		if (nameLabel != null)
			nameLabel.text = weaponData.Name;
		if (star != null)
			star.SetChildActiveForStar (Util.GetWeaponHeroLevelID (Util.GetCurMaxStarID (true, weaponData.Id)));
	}
}
