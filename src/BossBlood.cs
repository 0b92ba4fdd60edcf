/*
 * Boss health bar built on LifeBar. It uses the same stacked-segment animation as the shield bar,
 * plus a separate three-stage mode for gold quests. ShowBossBlood opens the parent panel and
 * starts boss music except on NB_STREET levels. It also sets up the segments, the name, the
 * restraint icon and the gold stage display. UpdateLifeBar runs AnimlifeUI_GoldQuesst when the
 * objective is QuestObjective_Gold and AnimlifeUI otherwise, and both call HideBlood once the
 * shown value reaches 0.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Boss血条
/// </summary>
public class BossBlood : LifeBar {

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
	private List<int> threeBlood = new List<int>{7,6,5};
	/// <summary>
	/// 6格血的Id列表
	/// 对应18030表
	/// </summary>
	private List<int> sixBlood = new List<int>{7,6,5,4,3,2};
	/// <summary>
	/// 9格血的Id列表
	/// 对应18031表
	/// </summary>
	private List<int> nineBlood = new List<int>{7,5,6,5,4,3,2,1,0};
	/// <summary>
	/// 当前使用的血格列表
	/// </summary>
	private List<int> currBloodList = new List<int>();
	
	private int _remainSplitNum;
	private float _lifeScale;
	private float _lifeScaleTemp;

	private float _delta;
	private bool isChanging = false;
	private int changeFlag;
	
	public GameObject questGoldStage;
	/// <summary>
	/// Last crown stage shown in gold mode. ShowBossBlood resets it to 1, so only a move to another
	/// stage triggers the tweens.
	/// </summary>
	private int lastQuestGoldStage;

	public BossArmor _bossArmor;

	public void ShowBossBlood (ZombieData zombieData) {
		ShowBossBlood (zombieData.LifeSplit, zombieData.Name, zombieData.DefenceType);
	}
	/// <summary>
	/// Counts 3 and 6 use their fixed lists; any other count cycles through nineBlood every 9
	/// entries.
	/// </summary>
	public void ShowBossBlood (int splitNum=1,string sbossName="",int attributeRestraint=0) {
		transform.parent.gameObject.SetActive (true);
		if (BattleScene.Instance.levelData.Type != GlobalEnum.LevelType.NB_STREET) {
			AudioManager.Instance.PlayMusic (AudioManager.BossFilePath, 0.5f);
		}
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
				for (int i=0; i<_splitNum; i++) {
					int index = i%9;
					currBloodList.Add (nineBlood [index]);
				}
				
				break;
		}
		
		SetBloodUI (_splitNum, _lifeScaleTemp);
		
		if (bossName != null) {
			bossName.text = sbossName;
		}
		isChanging = false;

		if (questGoldStage != null) {
			questGoldStage.SetActive (BattleScene.Instance.quest.objectives is QuestObjective_Gold);
		}
		lastQuestGoldStage = 1;

		// AttributeRestraint is found by child name only when unset. The defence type number is
		// then passed as a string to pick the icon child.
		if (AttributeRestraint == null) {
			AttributeRestraint = transform.Find ("AttributeRestraint");
		}
		
		if (AttributeRestraint != null) {
			AttributeRestraint.SetChildActive (attributeRestraint.ToString ());
		}
	}
	
	public override void UpdateLifeBar (float lifeScale) {
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}

		_lifeScale = lifeScale;
		// The step is one fiftieth of the change, with a floor of 0.003; a drop of 0.3 gives 0.006
		// per 0.05 s step. StopAllCoroutines leaves only the newest animation running.
		_delta = Mathf.Abs (_lifeScaleTemp - _lifeScale) / 50f;
		if (_delta <= 0.003) {
			_delta = 0.003f;
		}
		isChanging = true;
		changeFlag = _lifeScaleTemp >= _lifeScale ? 1 : -1;
		StopAllCoroutines ();
		if (BattleScene.Instance.quest.objectives is QuestObjective_Gold) {
			StartCoroutine (AnimlifeUI_GoldQuesst ());
		} else {
			StartCoroutine (AnimlifeUI ());
		}
	}
	/// <summary>
	/// 血条动画
	/// </summary>
	/// <returns>The animlif e UI.</returns>
	IEnumerator AnimlifeUI () {
		float singLifeScale = 1f / _splitNum;
		float currSplitAllScale = 0;
		float currSpliteScale = 0;
		
		while (isChanging) {
			_lifeScaleTemp -= _delta * changeFlag;
			if (_lifeScaleTemp * changeFlag <= _lifeScale * changeFlag) {
				_lifeScaleTemp = _lifeScale;
				isChanging = false;
			}
			// Top segment's fill in whole-bar units. Falling below zero drops to the next segment
			// shown full, and rising above one segment's width moves up a segment.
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

			if (_lifeScaleTemp <= 0) {
				HideBlood ();
			}
			yield return new WaitForSeconds (0.05f);
		}
	}
	/// <summary>
	/// 根据格数信息，初始化界面
	/// </summary>
	/// <param name="curNum">Current number.</param>
	/// <param name="curLifeScale">Current life scale.</param>
	private void SetBloodUI (int curNum,float curLifeScale) {
		if(curNum <= 0)
			return;
		// Entry curNum-1 colors the top segment and entry curNum-2 the one beneath; with one
		// segment left, the back sprite is cleared.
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
	/// Gold mode ignores segments and drives the slider with the raw value.
	/// </summary>
	private IEnumerator AnimlifeUI_GoldQuesst () {
		while (isChanging) {
			_lifeScaleTemp -= _delta * changeFlag;
			if (changeFlag == 1) {
				if (_lifeScaleTemp <= _lifeScale) {
					_lifeScaleTemp = _lifeScale;
					isChanging = false;
				}
			} else {
				if (_lifeScaleTemp >= _lifeScale) {
					_lifeScaleTemp = _lifeScale;
					isChanging = false;
				}
			}
			float currSpliteScale = _lifeScaleTemp;
			uislider.value = currSpliteScale;
			//头冠图片的改变
			int curlifeStage = 1;
			// Above 2/3 is stage 1, above 1/3 is stage 2, anything lower is stage 3; e.g. 0.5 is
			// stage 2.
			if (currSpliteScale > 0.6666667f) {
				curlifeStage = 1;
			} else if (currSpliteScale <= 0.6666667f && currSpliteScale > 0.33333334f) {
				curlifeStage = 2;
			} else {
				curlifeStage = 3;
			}

			// On a stage change, the crown child named after the stage replays its scale and alpha
			// tweens from the start.
			if (lastQuestGoldStage != curlifeStage) {
				lastQuestGoldStage = curlifeStage;
				Transform crown = questGoldStage.transform.FindChild (lastQuestGoldStage.ToString());
				if (crown != null) {
					crown.GetComponent<TweenScale>().enabled = true;
					crown.GetComponent<TweenScale>().ResetToBeginning();
					crown.GetComponent<TweenAlpha>().enabled = true;
					crown.GetComponent<TweenAlpha>().ResetToBeginning();
				}
			}
			// 3 - stage picks the sprite index from threeBlood: stage 1 uses entry 2 and stage 3
			// uses entry 0.
			int index = threeBlood[Mathf.Clamp( 3 - curlifeStage,0,2)];
			curBlood.sprite2D = blood[index];


			if (_lifeScaleTemp <= 0) {
				HideBlood ();
			}

			
			yield return new WaitForSeconds (0.05f);
		}
	}
}
