/*
 * A lazily created singleton that hands out the weapon table and turns a weapon's table Overall
 * and its owned stars into fighting power.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponControler {
	static WeaponControler _instance;

	public static WeaponControler Instance {
		get {
			if (_instance == null)
				_instance = new WeaponControler ();
			return _instance;
		}
	}

	public List<WeaponData> GetAllWeaponDataShouldShow () {
		return DataManager.Weapons.Objects;
	}

	/// <summary>Fighting power: the table's Overall for each star owned (at least one).</summary>
	public int GetCurDisplayFinalOveall (int weaponId, bool owned) {
		WeaponData weapon = DataManager.GetBaseWeaponData (weaponId);
		// The star id's last digit is the owned star, so Overall 50 with 3 stars gives 150; an
		// unowned weapon has star 0, counted as 1, giving 50.
		return weapon.Overall * Mathf.Max (1, Util.GetLevel (Util.GetCurMaxStarID (true, weaponId)));
	}
}
