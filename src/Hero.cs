using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's hero (and partners): moves, fires its weapons and changes state.
/// </summary>
public class Hero : Character {
	/// <summary>Seconds between two shots of any weapon, and the move speeds.</summary>
	const float FireInterval = 0.2f, SpeedX = 3, SpeedY = 1.5f;

	public HeroState heroState;
	public bool Freezed;
	public bool autoBattle;
	public bool changeWeaponAmmo;
	public WeaponData currWeaponData;
	public BattleWeapon[] weapons = new BattleWeapon[3];
	public int weaponIndex;
	public Transform weaponMount;
	float _nextFireTime;

	void Awake () {
		ChangeState (HeroState.Idle);
	}

	/// <summary>
	/// Advances the current state; any state but Idle ends at its Duration, a chained melee hit
	/// starting the next one.
	/// </summary>
	void Update () {
		if (heroState == HeroState.Idle)
			return;
		currState._DurationTemp += Time.deltaTime;
		if (currState._DurationTemp >= currState.Duration) {
			HeroMeleeAttackState melee = currState as HeroMeleeAttackState;
			ChangeState (melee != null && melee.nextHit ? HeroState.MeleeAttack : HeroState.Idle);
		}
	}

	/// <summary>
	/// Takes the battle hero's weapons, full of ammo, and equips the first, if it has one.
	/// </summary>
	public void Equip (BattleHeroData battleHero) {
		weapons = new BattleWeapon[3];
		for (int i = 0; i < battleHero.Weapons.Count; i++) {
			int id = battleHero.Weapons [i].WeaponId;
			weapons [i] = new BattleWeapon { WeaponId = id, Ammo = DataManager.GetBaseWeaponData (id).AmmoCapacity, AmmoBox = battleHero.Weapons [i].AmmoBox };
		}
		weaponIndex = 0;
		if (weapons [0] != null)
			UpdateWeapon (null);
	}

	/// <summary>Starts a state: attacks and rolls have their own state objects; the dao skill is state 2020.</summary>
	public void ChangeState (HeroState state) {
		heroState = state;
		if (state == HeroState.AutoAttack)
			currState = new HeroAutoAttackState ();
		else if (state == HeroState.MeleeAttack)
			currState = new HeroMeleeAttackState ();
		else
			currState = new CharacterState ();
		currState.stateID = state == HeroState.DaoSkill ? 2020 : (int)state;
		currState.Duration = state == HeroState.Rolling ? 0.5f : 1;
	}

	/// <summary>Leaves auto battle.</summary>
	public void ChangeStateToAuto () {
		autoBattle = false;
	}

	/// <summary>
	/// Moves along direction; with fire, uses the current weapon once per FireInterval: a melee
	/// weapon (negative capacity) starts a hit, a gun spends one ammo unless its capacity is 0
	/// (unlimited), and does not fire while empty or reloading, nor with no weapon.
	/// </summary>
	public void HandleFireButton (float fire, Vector3 direction) {
		transform.localPosition += new Vector3 (direction.x * SpeedX, direction.y * SpeedY) * Time.deltaTime;
		if (direction.x != 0)
			Flipped = direction.x < 0;
		BattleWeapon weapon = weapons [weaponIndex];
		if (fire == 0 || weapon == null || Time.time < _nextFireTime)
			return;
		int capacity = currWeaponData.AmmoCapacity;
		if (capacity < 0)
			ChangeState (HeroState.MeleeAttack);
		else if (capacity > 0 && (weapon.Ammo <= 0 || changeWeaponAmmo))
			return;
		else if (capacity > 0)
			weapon.Ammo--;
		_nextFireTime = Time.time + FireInterval;
		BattleUIController.Instance.RefreshAmmotext ();
	}

	/// <summary>
	/// After delay, shows the prefab under parent at offset for duration, then removes it and calls onFinish.
	/// </summary>
	public void AddExtraPrefab (string path, Vector3 offset, float delay, float duration, Transform parent, Action onFinish) {
		StartCoroutine (ExtraPrefab (path, offset, delay, duration, parent, onFinish));
	}

	IEnumerator ExtraPrefab (string path, Vector3 offset, float delay, float duration, Transform parent, Action onFinish) {
		yield return new WaitForSeconds (delay);
		GameObject go = PoolManager.Instance.BorrowResource (path);
		parent.AttachChild (go.transform);
		go.transform.localPosition = offset;
		yield return new WaitForSeconds (duration);
		Destroy (go);
		if (onFinish != null)
			onFinish ();
	}

	/// <summary>
	/// Equips weapons[weaponIndex]: its table row and its prefab under weaponMount (the callers pass
	/// null); the battle HUD, when there, shows its ammo.
	/// </summary>
	public void UpdateWeapon (BattleWeapon weapon) {
		currWeaponData = DataManager.GetBaseWeaponData (weapons [weaponIndex].WeaponId);
		weaponMount.DestroyAllChild ();
		weaponMount.AttachChild (PoolManager.Instance.BorrowResource (currWeaponData.PrefabPath).transform);
		if (BattleUIController.Instance != null)
			BattleUIController.Instance.RefreshAmmotext ();
	}
}
