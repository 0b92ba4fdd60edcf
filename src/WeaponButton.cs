using UnityEngine;

/// <summary>
/// The button of one of the hero's weapon slots.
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

	public void SetLock (bool lockFlag) {
		this.lockFlag = lockFlag;
		if (lockMask != null)
			lockMask.SetActive (lockFlag);
	}
}
