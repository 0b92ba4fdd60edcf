/*
 * Melee button that ignores presses while locked. Each accepted press goes to the hero's melee
 * state unless the battle is complete. SetLock changes nothing when lockMask is unset.
 */
using UnityEngine;

public class DaoButton : FireButton {
	public bool _isButtonDowns;

	public bool lockFlag;
	public GameObject lockMask;
	public GameObject lightRoot;

	public override void Press () {
		if(lockFlag)
			return;
		base.Press();
		_isButtonDowns = true;
		
		if (BattleScene.Instance.isComplete) {
			return;
		}
		if (BattleScene.Instance.hero.currState is HeroMeleeAttackState) {
			(BattleScene.Instance.hero.currState as HeroMeleeAttackState).OnDaoButtonPress ();
		}
	}

	public override void Release () {
		base.Release();
		_isButtonDowns = false;
	}

	public void SetLock(bool lockFlag){
		if(lockMask == null)
			return;
		this.lockFlag=lockFlag;
		lockMask.SetActive(lockFlag);
	}
}
