/*
 * Shows the victory panel and applies its rewards. OnEnable records the pre-battle level and
 * experience as the starting point of the animation. Show counts stars, does per-type bookkeeping,
 * grants gold and experience (doubled for VIP), reads back the new level and experience, rolls
 * loot and saves. PanelDownFinish then fills the objective labels and runs AnimResultUI, which
 * replays the experience gain step by step through SetExpUI before showing stars, chests and loot.
 * The call order is OnEnable, then Show, then PanelDownFinish.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;

public class BattleStatsPanelWin : MonoBehaviour {

	public UILabel coinLabel;
	public UILabel expLabel;
	public UILabel playerLevel;
	public UILabel playerExp;
	public UISlider playerExpBar;
	public UILabel scoreTarget1;
	public UILabel scoreTarget2;
	public UILabel scoreTarget3;
	public Transform scoreIcons;
	public Transform lootPos;//掉落物的位置
	public LootFragmentUI lootFragmentUI;
	public Transform baoXiangEffect;//箱子特效
	
	/// <summary>
	/// Set here from rewardData.Gold. The gold subclass sets it from LootGoldAmount instead.
	/// </summary>
	protected int baseRewardGold;
	int baseRewardExperience;

	bool mIsVip;
	protected LevelData levelData;
	protected int score;
	protected bool[] scores;

	int mPrePlayerLevel;
	int mCurPlayerLevel;
	int mPrePlayerExp;
	int mCurPlayerExp;
	int mPreUpgradeExp;
	int mCurUpgradeExp;
	bool mLootFragment;   //是否掉水晶	
  /// <summary>
  /// Reward multiplier: 2 for VIP, otherwise 1.
  /// </summary>
  int _VipRewardTime;
	int mLootLotteryAmount;    //抽奖掉落数
  /// <summary>
  /// Set only when a type 1 or type 3 level raises saved progress. RandomLoot then guarantees a
  /// roll and a fragment.
  /// </summary>
  bool newHardLevelFlag;   //碎片荣耀堂关卡解锁标记

	//搭配协程显示经验值的变量
	int mLevelTemp;
	/// <summary>
	/// mLevelTemp, mExpTemp and mUpgradeExpTemp are stepped by AnimResultUI through SetExpUI, so
	/// the bar can climb across level boundaries.
	/// </summary>
	float mExpTemp;
	float mUpgradeExpTemp;

	public virtual void OnEnable() {
		mPrePlayerExp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
		mPrePlayerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
		//搭配协程显示经验值的变量
		this.mLevelTemp = mPrePlayerLevel;
		this.mExpTemp = mPrePlayerExp;


		scoreIcons.SetChildActive(string.Empty);
		coinLabel.text = "0";
		expLabel.text = "0";
		// At or above Util.MaxPlayerLevel the threshold comes from upgrade row 59, both here and
		// in Show.
		mPreUpgradeExp = DataManager.PlayerUpgrades.GetObject (mPrePlayerLevel >= Util.MaxPlayerLevel ? 59 : mPrePlayerLevel).Experience;
		mUpgradeExpTemp = mPreUpgradeExp;
		playerExp.text = string.Format(GlobalText.LevelText, mPrePlayerExp, mPreUpgradeExp);
		playerLevel.text = mPrePlayerLevel.ToString();
		playerExpBar.value = (float)mPrePlayerExp / mPreUpgradeExp;

	}

	public void Show(bool[] _scores) {
    this.newHardLevelFlag = false;
		scores = _scores;
		score = 0;
		// score is the number of true entries, for example {true, false, true} gives 2.
		foreach (bool passed in _scores) {
			score += passed?1:0;
		}
		levelData = BattleScene.Instance.levelData;

		if(levelData.Type == 2)
		{
			int tjlType = levelData.Id % 1000 / 100;
			GameRunningData.SaveTJLTypeCountData(tjlType, -1);
			GameRunningData.SaveData(Pref_Key.TJLCoolDownTime.ToString()+tjlType,DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000);
		}
    //略奇关卡已打次数减一
    else if (levelData.Type == 3) {
      // Type 3 levels decrease their per-level play count instead.
      GameRunningData.SaveHardLevelCount (levelData.Id, -1);
    }

		mIsVip = GameRunningData.LoadData (Pref_Key.HasVIP.ToString (), false);
		this._VipRewardTime = this.mIsVip ? 2 : 1;

		LevelRewardData rewardData = null;

		if(levelData.Type == 2)
		{
			foreach (LevelRewardData data in DataManager.LevelRewads.Objects) {
				if (data.LevelId == levelData.Id) {
					rewardData = data;
					break;
				}
			}
			
		}
    else {
      foreach (LevelRewardData data in DataManager.LevelRewads.Objects) {
        if (data.LevelId == levelData.Id) {
          rewardData = data;
          break;
        }
      }
    }

		if (rewardData == null) {
			Debug.LogError (string.Format ("Can't find reward data, level: {0}, score: {1}", levelData.Id, score));
			return;
		}

		// Returning above for missing reward data skips all grants and the save.
		baseRewardGold = rewardData.Gold;
		baseRewardExperience = rewardData.Experience;

		PlayerUpgradesData upgradeData;
		if (mPrePlayerLevel >= Util.MaxPlayerLevel) {
			upgradeData = DataManager.PlayerUpgrades.GetObject (59);
		} else {
			upgradeData = DataManager.PlayerUpgrades.GetObject (mPrePlayerLevel);
		}
		mPreUpgradeExp = upgradeData.Experience;

    GameRunningData.Instance.GoldSize += baseRewardGold * _VipRewardTime;
		Util.GetItem(Item_Type.Experience, 0, baseRewardExperience * _VipRewardTime, false);

		// Level and experience are read back after the grant and become the end state that the VIP
		// phase of AnimResultUI snaps to.
		mCurPlayerExp = GameRunningData.LoadData(Pref_Key.Player_Experience.ToString(), 0);
		mCurPlayerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
		PlayerUpgradesData upgradeDataNew;
		if (mCurPlayerLevel >= Util.MaxPlayerLevel) {
			upgradeDataNew = DataManager.PlayerUpgrades.GetObject (59);
		} else {
			upgradeDataNew = DataManager.PlayerUpgrades.GetObject (mCurPlayerLevel);
		}
		mCurUpgradeExp = upgradeDataNew.Experience;

		// Type 1 and type 3 keep separate progress markers but share LevelScore.
		if (levelData.Type == 1) {
      if (levelData.Id > GameRunningData.Instance.CurrLevel)
      {
        GameRunningData.Instance.CurrLevel = levelData.Id;
        this.newHardLevelFlag = true;
      }
			
			bool[] prevScores;
			// Stars merge with OR, so a worse run never loses earlier stars.
			if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out prevScores)) {
				bool[] finalScore = new bool[3];
				for (int i = 0; i < 3; i++) {
					finalScore[i] = prevScores[i] || scores[i];
				}
        GameRunningData.Instance.LevelScore[levelData.Id] = finalScore;
			} else {
        GameRunningData.Instance.LevelScore.Add(levelData.Id, scores);
			}


			// Reached only for type 1 levels with an id below 1.
			if (levelData.Id < 1) {
				GameRunningData.Instance.AchievementKill = 0;
				GameRunningData.Instance.AchievementBoss = 0;
				GameRunningData.Instance.AchievementPlayTime = 0f;
				GameRunningData.Instance.AchievementWeaponUpgrades = 0;
				GameRunningData.Instance.AchievementHeroUpgrades = 0;
			}
		}
    else if (levelData.Type == 3) {
      if (levelData.Id > GameRunningData.Instance.CurrLevel_Hard) {
        GameRunningData.Instance.CurrLevel_Hard = levelData.Id;
        this.newHardLevelFlag = true;
      }

      bool[] prevScores;
      if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out prevScores)) {
        bool[] finalScore = new bool[3];
        for (int i = 0; i < 3; i++) {
          finalScore[i] = prevScores[i] || scores[i];
        }
        GameRunningData.Instance.LevelScore[levelData.Id] = finalScore;
      }
      else {
        GameRunningData.Instance.LevelScore.Add(levelData.Id, scores);
      }
    }
		else if(levelData.Type == 2)
		{
      // Type 2 levels only record completion once and keep no stars.
      if(!GameRunningData.Instance.TJLScore.Contains(levelData.Id))
        GameRunningData.Instance.TJLScore.Add(levelData.Id);
		}
		
		MedalControler.RefreshLevelCountDailyTask (levelData);
		// RandomLoot runs before Save, so its changes are covered by the same save.
		RandomLoot (rewardData);
		
		GameRunningData.Save();

		//关卡完成
		CollectInfoManager.LevelComplete (new string[]{levelData.Id.ToString()});
	}
	
	//随机生成掉落物
	protected void RandomLoot(LevelRewardData reward) {
    // The roll count comes from the quest stage. Type 2 levels whose GetTJLType is above 2 get a
    // single roll.
    int lootCount = BattleScene.Instance.quest.objectives_stage.lootCount;
    if (levelData.Type == 2 && Util.GetTJLType(levelData.Id) > 2 ) {
      lootCount = 1;
    }
    

		int lootCrystalHero = 0;  //水晶数
    int lootCrystalWeapon = 0;   //水晶数
		List<int> goldNumbers = new List<int>();
		int goldCount = 0;  //金币
		float lootWeaponFragmentProbability=reward.LootWeaponFragmentProbability;
		float lootHeroFragmentProbability=reward.LootHeroFragmentProbability;

		//水晶掉落最高星系等于当前星系时掉落概率计100%
		if(lootWeaponFragmentProbability>0){
			int weaponHighestStarId=Util.GetCurMaxStarID(true,FragmentUtils.GetFragmentBaseID(reward.LootWeaponFragment));
			int stardLevel=Util.GetLevel(weaponHighestStarId);
			if(stardLevel==1){
				lootWeaponFragmentProbability=1;
			}
		}

    // On newly reached progress there is at least one roll and a certain fragment. Weapon is
    // chosen when it has a chance, otherwise hero.
    if (this.newHardLevelFlag) {
      if (lootCount == 0) {
        lootCount = 1;
      }
      //每个关卡只掉落一种水晶
      if (lootWeaponFragmentProbability>0) {
        lootWeaponFragmentProbability = 1;
      }
      else if (lootHeroFragmentProbability > 0) {
        lootHeroFragmentProbability = 1;
      }
    }

		// Each roll tries hero first, then weapon, with separate random draws, and otherwise adds
		// gold. For example, with three rolls and both chances at 1, the result is hero, weapon,
		// gold.
		for (int i = 0; i < lootCount; i ++) {
      if (UnityEngine.Random.value < lootHeroFragmentProbability && lootCrystalHero == 0) {
          lootCrystalHero = reward.LootHeroFragmentAmount;
      }else if (UnityEngine.Random.value < lootWeaponFragmentProbability&& lootCrystalWeapon == 0) {
          lootCrystalWeapon = reward.LootWeaponFragmentAmount;
			} else {
				goldNumbers.Add(reward.LootGoldAmount);
				goldCount += reward.LootGoldAmount;
			}
		}

    //幸运抽奖
    this.mLootLotteryAmount = 0;
    if (reward.LootLotteryAmount > 0 && UnityEngine.Random.value < reward.LootLotteryProbability) {
      this.mLootLotteryAmount = reward.LootLotteryAmount;
    }


		// True when any fragment or gold dropped. It drives the chest animation and the delayed
		// loot popup.
		this.mLootFragment = lootCrystalHero + lootCrystalWeapon + goldCount > 0;
		Util.GetItem(Item_Type.CharacterFragment, reward.LootHeroFragment, lootCrystalHero, false);
		Util.GetItem(Item_Type.WeaponFragment, reward.LootWeaponFragment, lootCrystalWeapon, false);
		Util.GetItem(Item_Type.Gold, reward.Gold, goldCount, false);

		Util.GetItem(Item_Type.Lottery, 0, this.mLootLotteryAmount, false);

		// Active only while Show runs. The baoxiangCount and count read below are those left by
		// Show, and AnimResultUI reveals the panel later.
		lootFragmentUI.gameObject.SetActive(true);
		lootFragmentUI.Show(
			reward.LootHeroFragment, lootCrystalHero,
			reward.LootWeaponFragment, lootCrystalWeapon,
      this.mLootLotteryAmount,
			goldNumbers);
		lootFragmentUI.gameObject.SetActive(false);


		baoXiangEffect.SetChildActive(string.Empty);
		// Chest effects are children named "0", "1", and so on. Missing children are skipped.
		for (int i = 0; i < lootFragmentUI.baoxiangCount; i++) {
			Transform trans = baoXiangEffect.FindChild(i.ToString());
			if(trans!=null)	{
				trans.gameObject.SetActive(true);
			}
		}

		//动态设置lootPos的位置,为了让排列看起来居中
		if (lootFragmentUI.count == 1) {
			lootPos.localPosition = new Vector3(0,-76.5f,0);
		} else if (lootFragmentUI.count == 2) {
			lootPos.localPosition = new Vector3(-40,-76.5f,0);
		} else {
			lootPos.localPosition = new Vector3(-80,-76.5f,0);
		}
	}

	
	/// <summary>
	/// Virtual because the gold panel replaces it with its own animation.
	/// </summary>
	public virtual void PanelDownFinish() {
		ShowAllUI ();
		StartCoroutine (AnimResultUI ());
	}
	public void PanelScoreIconsDown() {
		AudioManager.PlaySound (AudioManager.PlayFilePath, 0.1f, 1f);
	}

	protected void ShowAllUI() {
		if (scoreTarget1 != null) {
			scoreTarget1.text = GlobalText.QuestScorePassLevel; // Win
		}
		if (scoreTarget2 != null) {
			// Survive shows ScoreLife as is, and every other type shows it as a percentage. Escape
			// and the rest choose the text for ScoreCombo the same way.
			if (levelData.QuestObjectiveType.Equals("Survive")) {
				scoreTarget2.text = string.Format(GlobalText.QuestScoreSurvive, levelData.ScoreLife);
			} else {
				scoreTarget2.text = string.Format(GlobalText.QuestScoreLife, Util.ToPercentage(levelData.ScoreLife));
			}
		}
		if (scoreTarget3 != null) {
			if (levelData.QuestObjectiveType.Equals("Escape")) {
				scoreTarget3.text = string.Format(GlobalText.QuestScoreEscape, levelData.ScoreCombo);
			} else {
				scoreTarget3.text = string.Format(GlobalText.QuestScoreTime, levelData.ScoreCombo);
			}
		}

		string questText = "{0}";
		GlobalText.QuestText.TryGetValue(levelData.QuestObjectiveType, out questText);
		string text = levelData.QuestObjectiveType;
		string name = levelData.QuestObjectiveTarget.ToString();
		string[] _nameArray = name.Split(new char[]{','});
		name = _nameArray[_nameArray.Length - 1];
		if (text.Equals("Escape")) {
			name = levelData.QuestObjectiveParam.ToString();
		} else if (text.Equals("Boss")) {
			int id = (int)levelData.QuestObjectiveParam;
			ZombieData zombieData = DataManager.Zombies.GetObject(id);
			if (zombieData != null) {
				name = zombieData.Name;
			} else {
				name = "Boss";
			}
		}
	}

	/// <summary>
	/// Allows at most one level-up per call. For example, at level 5 with 130 experience against a
	/// need of 100, this gives level 6 with 30 and the level 6 need as the denominator. At max
	/// level the previous denominator is kept.
	/// </summary>
	private void SetExpUI(){
		PlayerUpgradesData upgradeData = null;
		if (mLevelTemp >= Util.MaxPlayerLevel) {
			//经验满级
		} else {
      upgradeData = DataManager.PlayerUpgrades.GetObject(mLevelTemp);
      mUpgradeExpTemp = upgradeData.Experience;
			if (mExpTemp >= upgradeData.Experience) {
				mLevelTemp++;
				mExpTemp -= upgradeData.Experience;
				if (mLevelTemp < Util.MaxPlayerLevel) {
					mUpgradeExpTemp = DataManager.PlayerUpgrades.GetObject (mLevelTemp).Experience;
				}
			}
		}
		playerExp.text = string.Format(GlobalText.LevelText,new object[]{mExpTemp,mUpgradeExpTemp});
		playerLevel.text = mLevelTemp.ToString();
		playerExpBar.value = mExpTemp / mUpgradeExpTemp;
	}
	/// <summary>
	/// Each count-up takes 30 steps of 0.03 seconds. The exact total is restored after the loop.
	/// </summary>
	protected virtual IEnumerator AnimResultUI() {
		//基础金币 + 胜利奖励
		int showNum = 30;
		float Show_BaseRewardGold = 0f;
		float Show_BaseRewardExp = 0f;
		// Integer division truncates; after the loop the labels are snapped to exact values and
		// mExpTemp gets the remainder.
		float BaseRewardGoldRatio = baseRewardGold / showNum;
		float BaseRewardExpRatio = baseRewardExperience / showNum;
		while (showNum > 0) {
			Show_BaseRewardGold += BaseRewardGoldRatio;
			Show_BaseRewardExp += BaseRewardExpRatio;
			mExpTemp += BaseRewardExpRatio;
			coinLabel.text = (int)Show_BaseRewardGold + "";
			expLabel.text = (int)Show_BaseRewardExp + "";
			SetExpUI();
			showNum--;
			AudioManager.PlaySound (AudioManager.GoldAddFilePath, 0f, 1f);
			yield return new WaitForSeconds(0.03f);
		}
		coinLabel.text = baseRewardGold + "";
		expLabel.text = baseRewardExperience + "";
		// Adds the truncated part, for example 95 experience gives 3 per step, which is 90, and
		// then 95 % 30 = 5.
		mExpTemp += baseRewardExperience % 30;
		SetExpUI();

		yield return new WaitForSeconds(0.6f);

		// Only this branch snaps the experience display to the saved values after stepping.
		if (mIsVip) {
			showNum = 30;
			float Show_extraGold = 0f;
			float Show_extraExp = 0f;
			float extraGoldRatio = baseRewardGold / showNum;
			float extraExpRatio = baseRewardExperience / showNum;
			while (showNum > 0) {
				Show_extraGold += extraGoldRatio;
				Show_extraExp += extraExpRatio;
				mExpTemp += extraExpRatio;
				coinLabel.text = (int)(baseRewardGold+Show_extraGold) + "";
				expLabel.text = (int)(baseRewardExperience + Show_extraExp) + "";
				SetExpUI();
				showNum--;
				AudioManager.PlaySound (AudioManager.GoldAddFilePath, 0f, 1f);
				yield return new WaitForSeconds(0.03f);
			}
			coinLabel.text = (baseRewardGold*2) + "";
			expLabel.text = (baseRewardExperience*2) + "";

			playerExp.text = string.Format(GlobalText.LevelText,new object[]{(float)mCurPlayerExp,(float)mCurUpgradeExp});
			playerLevel.text = mCurPlayerLevel.ToString();
			playerExpBar.value = (float)mCurPlayerExp/mCurUpgradeExp;
			
			yield return new WaitForSeconds(0.6f);	
		}

		// Shows a dialog when Show's read-back level is above the pre-battle one.
		if (mCurPlayerLevel > mPrePlayerLevel) {
			SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false).BaseWin as SimpleDialog;
      simpleDialog.ShowItem(Item_Type.Upgrade, mPrePlayerLevel, mCurPlayerLevel);

			AudioManager.PlaySound(AudioManager.LevelUpFilePath, 0.1f, 1f);
			yield return new WaitForSeconds(2.5f);
    }

		// scores needs at least three entries. Star i turns on the child named i + 1.
		for (int i = 0; i < 3; i++) {
			if (scores[i]) {
				scoreIcons.FindChild((i + 1).ToString()).gameObject.SetActive(true);

				AudioManager.PlaySound(AudioManager.StarFilePath, 0.1f, 1f);
				yield return new WaitForSeconds(0.4f);
			}
		}

		if (mLootFragment) {
			yield return new WaitForSeconds (0.2f);

			AudioManager.PlaySound(AudioManager.OpenFilePath, 0.1f, 1f);
			for (int i = 0; i < lootFragmentUI.baoxiangCount; i++) {
				Transform trans = baoXiangEffect.FindChild(i.ToString());
				if (trans != null) {
					trans.GetComponentInChildren<Animator>().SetBool("show", true);
				}
			}
		}
    //掉落水晶、奖券
    if (mLootFragment) {//popup loot fragment panel
      yield return new WaitForSeconds(0.5f);
      lootFragmentUI.gameObject.SetActive(true);
    }
    else if (mLootLotteryAmount > 0) {//popup loot lottery count panel
      lootFragmentUI.gameObject.SetActive(true);
    }

    //宝箱和水晶播放完动画之后结束整个动画
    //添加延时以后点击按钮不再会点到物体
    yield return new WaitForSeconds(0.8f);

		ShowTouch();
	}

	//展示获得的礼品
	protected void ShowGift() {
		// ShowTouch is passed as both callbacks, so touch returns either way.
		GiftControler.Instance.ShowWUQIGift(ShowTouch, ShowTouch);
	}

	protected void ShowTouch() {
		BattleStatsPanelController battleStatsPanelController = HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController;
		battleStatsPanelController.ShowTouch();
	}
}
