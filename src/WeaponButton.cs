using UnityEngine;

/// <summary>
/// The button of one of the hero's weapon slots; wd and Fighting follow the hero's weapon in slot index.
/// </summary>
public class WeaponButton : MonoBehaviour {
	public int index;
	public WeaponData wd;
	public int Fighting;
	public bool bossArmorTip;
	public bool canBreak;
	public Transform canBreakLight;
	public GameObject lockMask;
	public bool lockFlag;

	void Update () {
		BattleWeapon weapon = BattleScene.Instance.GetHero ().weapons [index];
		wd = weapon == null ? null : DataManager.GetBaseWeaponData (weapon.WeaponId);
		Fighting = wd == null ? 0 : WeaponControler.Instance.GetCurDisplayFinalOveall (wd.Id, true);
	}

	public void SetLock (bool lockFlag) {
		this.lockFlag = lockFlag;
		if (lockMask != null)
			lockMask.SetActive (lockFlag);
	}
}
