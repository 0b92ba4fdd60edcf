using System;
using UnityEngine;

/// <summary>
/// The player's hero (and partners): moves, fires its weapons and changes state.
/// </summary>
public class Hero : Character {
	public HeroState heroState;
	public bool Freezed;
	public bool autoBattle;
	public bool changeWeaponAmmo;
	public WeaponData currWeaponData;
	public BattleWeapon[] weapons = new BattleWeapon[3];
	public int weaponIndex;
	public Transform weaponMount;

	/// <summary>
	/// Takes the battle hero's weapons, full of ammo, and equips the first.
	/// </summary>
	public void Equip (BattleHeroData battleHero) {
	}

	public void ChangeState (HeroState state) {
		heroState = state;
	}

	/// <summary>Leaves auto battle.</summary>
	public void ChangeStateToAuto () {
		autoBattle = false;
	}

	public void HandleFireButton (float fire, Vector3 direction) {
	}

	public void AddExtraPrefab (string path, Vector3 offset, float delay, float duration, Transform parent, Action onFinish) {
	}

	public void UpdateWeapon (BattleWeapon weapon) {
	}
}
