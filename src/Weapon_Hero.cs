using UnityEngine;

/// <summary>
/// Icon of a weapon, or of a hero when no weapon is given: name and owned stars.
/// </summary>
public class Weapon_Hero : MonoBehaviour {
	public UILabel nameLabel;
	public Transform star;

	public void updateUI (WeaponData weaponData, HeroData heroData) {
		bool isWeapon = weaponData != null;
		int id = isWeapon ? weaponData.Id : heroData.Id;
		if (nameLabel != null)
			nameLabel.text = isWeapon ? weaponData.Name : heroData.Name;
		if (star != null)
			star.SetChildActiveForStar (Util.GetWeaponHeroLevelID (Util.GetCurMaxStarID (isWeapon, id)));
	}
}
