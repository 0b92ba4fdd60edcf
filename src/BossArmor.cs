/*
 * Shows a boss shield as a stack of colored segments and animates it toward new fill values.
 * ShowBossBlood picks the sprite index list for the segment count and draws the full bar. Each
 * UpdateLifeBar call retargets the fill, restarts the AnimlifeUI coroutine and marks one of the
 * controller's two attack buttons with a shield hint. SetBloodUI draws the top segment, the
 * segment behind it and the remaining-count label.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Boss的护盾血条.
/// </summary>
public class BossArmor : MonoBehaviour {
	
	public Sprite[] blood = new Sprite[10];

	/// <summary>
	/// Boss生命条的数量.
	/// </summary>
	private int _splitNum = 1;
	public UI2DSprite nextBlood;
	public UI2DSprite curBlood;
	public UILabel lifeSplitCount;
	public UILabel bossName;
	public UISlider uislider;
	
	/// <summary>
	/// 3格血的Id列表
	/// 对应18029表
	/// </summary>
	private List<int> threeBlood = new List<int>{8,6,5};
	/// <summary>
	/// 6格血的Id列表
	/// 对应18030表
	/// </summary>
	private List<int> sixBlood = new List<int>{8,7,6,5,3,2};
	/// <summary>
	/// 9格血的Id列表
	/// 对应18031表
	/// </summary>
	private List<int> nineBlood = new List<int>{8,7,6,5,4,3,2,1,0};
	/// <summary>
	/// 当前使用的血格列表
	/// </summary>
	private List<int> currBloodList = new List<int>();
	
	/// <summary>
	/// Number of segments left below the top one; with 3 segments it starts at 2.
	/// </summary>
	private int _remainSplitNum;
	private float _lifeScale;
	private float _lifeScaleTemp;
	
	private float _delta;
	private bool isChanging = false;
	private int changeFlag;
	
	/// <summary>
	/// Counts 3 and 6 use their fixed lists. Any other count takes nineBlood entries in order and
	/// wraps every 9, e.g. 11 segments reuse entries 0 and 1 at positions 9 and 10.
	/// </summary>
	public void ShowBossBlood (int splitNum=1) {
		_splitNum = splitNum;
		_remainSplitNum = _splitNum - 1;
		_lifeScale = 1;
		_lifeScaleTemp = _lifeScale;
		_delta = 0.003f;
		
		switch (_splitNum) {
		case 3:
			currBloodList = threeBlood;
			break;
		case 6: 
			currBloodList = sixBlood;
			break;
		default:
			currBloodList = new List<int> ();
			for (int i = 0; i < _splitNum; i++) {
				int index = i%9;
				currBloodList.Add (nineBlood [index]);
			}
			   
			break;
		}
		
		SetBloodUI (_splitNum, _lifeScaleTemp);
		
		isChanging = false;
	}
	
	public void UpdateLifeBar (float lifeScale,Character character=null) {
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		// Returns when a parent is inactive, because SetActive alone cannot show the bar and a
		// coroutine cannot start on an inactive object.
		if (!gameObject.activeInHierarchy) {
			return;
		}
		//武器解除护盾的提示
		WeaponAttackTip (lifeScale > 0,character);

		_lifeScale = lifeScale;
		// The step is one fiftieth of the change, with a floor of 0.003. A drop from 1 to 0.5
		// moves 0.01 per 0.05 s step and takes 50 steps. changeFlag is 1 for a falling value and
		// -1 for a rising one.
		_delta = Mathf.Abs (_lifeScaleTemp - _lifeScale) / 50f;
		if (_delta <= 0.003) {
			_delta = 0.003f;
		}
		isChanging = true;
		changeFlag = _lifeScaleTemp >= _lifeScale ? 1 : -1;
		StopAllCoroutines ();
		StartCoroutine (AnimlifeUI ());
	}
	/// <summary>
	/// 血条动画
	/// </summary>
	/// <returns>The animlif e UI.</returns>
	IEnumerator AnimlifeUI () {
		// currSplitAllScale is the top segment's fill in whole-bar units. Example with 3 segments,
		// 2 remaining and a value of 0.6: 0.6 - 0.667 < 0, so the top segment is dropped and the
		// new top is shown full. A rise above one segment's width moves up a segment.
		float singLifeScale = 1f / _splitNum;
		float currSplitAllScale = 0;
		float currSpliteScale = 0;
		
		while (isChanging) {
			_lifeScaleTemp -= _delta * changeFlag;
			if (_lifeScaleTemp * changeFlag <= _lifeScale * changeFlag) {
				_lifeScaleTemp = _lifeScale;
				isChanging = false;
			}
			currSplitAllScale = _lifeScaleTemp - singLifeScale * _remainSplitNum;
			
			if (changeFlag == 1) { 
				if (currSplitAllScale <= 0 && _remainSplitNum > 0) {
					currSplitAllScale = singLifeScale;
					_remainSplitNum--;
				}
			} else {
				if (currSplitAllScale > singLifeScale) {
					currSplitAllScale -= singLifeScale;
					_remainSplitNum++;
				} 
			}
			
			
			currSpliteScale = currSplitAllScale / singLifeScale;
			SetBloodUI (_remainSplitNum + 1, currSpliteScale);
			yield return new WaitForSeconds (0.05f);
		}
	}
	/// <summary>
	/// 根据格数信息，初始化界面
	/// </summary>
	/// <param name="curNum">Current number.</param>
	/// <param name="curLifeScale">Current life scale.</param>
	private void SetBloodUI (int curNum,float curLifeScale) {
		// curNum is the number of visible segments. List entry curNum-1 colors the top segment and
		// entry curNum-2 the one beneath it; with one segment left, the back sprite is cleared.
		if(curNum <= 0)
			return;
		int curIndex = currBloodList [curNum - 1];
		curBlood.sprite2D = blood[curIndex];
		if (curNum > 1) {
			int nextIndex = currBloodList [curNum - 2];
			nextBlood.sprite2D = blood[nextIndex];
		}else{
			nextBlood.sprite2D = null;
		}
		
		if (_splitNum >= 2) {
			lifeSplitCount.gameObject.SetActive(true);
			lifeSplitCount.text="x"+curNum;
		} else {
			lifeSplitCount.gameObject.SetActive(false);
		}
		uislider.value = curLifeScale;
	}
	
	/// <summary>
	/// Weapons the attack tip.解除护盾的武器提示
	/// </summary>
	/// <param name="hasArmor">If set to <c>true</c> has armor.</param>
	private void WeaponAttackTip (bool hasArmor,Character character) {
		WeaponButton wb = null;

		// If one slot is empty, the other button gets the hint. With both slots filled, the higher
		// Fighting value wins and ties go to slot 0, unless type restraint below changes the
		// choice.
		WeaponButton[] attackButtons = BattleUIController.Instance.attackButtons;
		if (attackButtons [0].wd == null) {
			wb = attackButtons [1];
		} else if (attackButtons [1].wd == null) {
			wb = attackButtons [0];
		} else {
			wb = attackButtons [0].Fighting >= attackButtons [1].Fighting ? attackButtons [0] : attackButtons [1];
			List<WeaponButton> attrRestraintZb = new List<WeaponButton> ();
			List<WeaponButton> defAttackZb = new List<WeaponButton> ();

			if (character == null) {
				Debug.LogError ("the character of bossArmor is null");
				return;
			}
			
			foreach (var item in attackButtons) {
				if (item.wd != null && item.wd.AttackType.IsAttributeRestraint ((character as Zombie).defenceType)) {
					attrRestraintZb.Add (item);
				}
				if (item.wd != null && (character as Zombie).defenceType.IsAttributeRestraint (item.wd.AttackType)) {
					defAttackZb.Add (item);
				}
			}
			// With no restraining weapon, if the preferred weapon is the only one restrained by
			// the boss's defence, the hint moves to the other slot. Exactly one restraining weapon
			// always takes the hint.
			if (attrRestraintZb.Count == 0) {
				if (defAttackZb.Count == 1 && defAttackZb.Contains (wb)) {
					if (BattleUIController.Instance.attackButtons [0].wd.Id == wb.wd.Id) {
						wb = BattleUIController.Instance.attackButtons [1];
					} else {
						wb = BattleUIController.Instance.attackButtons [0];
					}
				}
			} else if (attrRestraintZb.Count == 1) {
				wb = attrRestraintZb [0];
			}
		}

		wb.bossArmorTip = hasArmor;
		// Buttons with canBreak set keep their light as it is. Otherwise child 3 of canBreakLight
		// is shown while shield remains.
		if(wb.canBreak)
			return;
		if (hasArmor ) {
			wb.canBreakLight.SetChildActive ("3");
		} else {
			wb.canBreakLight.SetChildActive ();
		}

	}
}
