/*
 * Shows the result of a gold level and grants its reward. Show works out the payout from the gold
 * objective's score and the star score, caps it at the level's maximum, keeps the best payout per
 * level, credits the gold and saves. PanelDownFinish then starts AnimResultUI, which counts the
 * score down and the gold up in three phases before handing touch back to the stats controller.
 * Show must run first, because the animation reads the fields it fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleStatsPanelGold : BattleStatsPanelWin {

	/// <summary>
	/// Indexed by score in AnimResultUI, so score values 0 to 2 pick these child names.
	/// </summary>
	static string[] SCORE_NAMES = new string[3] {
		"B",
		"A",
		"S"
	};

	public UISlider _uislider;
	private int goldscore;
	private int gold;
	private int finalGold;
	private int maxGold;


	/// <summary>
	/// The empty override stops the base OnEnable from reading player experience and resetting the
	/// experience labels, which this panel does not show.
	/// </summary>
	public override void OnEnable() {
	}

	public void Show(int _score) {
		score = _score;
		// Hides every score icon here. AnimResultUI later turns on the one named by
		// SCORE_NAMES[score].
		scoreIcons.SetChildActive(string.Empty);
		_uislider.gameObject.SetActive(false);
		levelData = BattleScene.Instance.levelData;
		if(levelData.Type == 2)
		{
			// tjlType is the hundreds digit of the id: 2345 % 1000 = 345, and 345 / 100 = 3.
			int tjlType = levelData.Id % 1000 / 100;
			GameRunningData.SaveTJLTypeCountData(tjlType, -1);
			// Stored in seconds: the millisecond timestamp divided by 1000.
			GameRunningData.SaveData(Pref_Key.TJLCoolDownTime.ToString()+tjlType,DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000);
		}
		LevelRewardData rewardData = null;
		foreach (LevelRewardData data in DataManager.LevelRewads.Objects) {
			if (data.LevelId == levelData.Id) {
				rewardData = data;
				break;
			}
		}
		// On either early return nothing is credited or saved, and the gold fields keep their
		// earlier values.
		if (rewardData == null) {
			Debug.LogError (string.Format ("Can't find reward data, level: {0}, score: {1}", levelData.Id, score));
			return;
		}

		if (!(BattleScene.Instance.quest.objectives is QuestObjective_Gold)) 
		{
			Debug.LogError ("This level is not gold level,get the wrong BattlestatsPanel!!");
			return;
		}
		maxGold = rewardData.Gold;
		// Unlike the base class, the base reward here comes from LootGoldAmount. Gold is used as
		// the cap and as the slider's full scale.
		baseRewardGold = rewardData.LootGoldAmount;

		QuestObjective_Gold quest = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
		goldscore = (int)quest.scoreCount;
		gold = quest.GoldByScore ();
		// Example with gold 100 and base 20: score 0 gives 120, score 1 gives (int)(150 + 20) =
		// 170, and score 2 or higher gives 220. The result is then clamped to [0,
		// rewardData.Gold].
		switch (score) {
		case 0:
			finalGold = gold * 1 + baseRewardGold;
			break;
		case 1:
			finalGold = (int)(gold * 1.5f + baseRewardGold);
			break;
		case 2:
			finalGold = gold * 2 + baseRewardGold;
			break;
		default:
			finalGold =  gold * 2 + baseRewardGold;
			break;
		}
		finalGold = Mathf.Clamp(finalGold,0,rewardData.Gold);

		//存信息
		Dictionary<int,int> goldLevelIntoInfo = GameRunningData.Load<Dictionary<int, int>> (Pref_Key.GoldLevel_Record.ToString());
		if(goldLevelIntoInfo == null){
			goldLevelIntoInfo = new Dictionary<int, int>();
		}
		int _finalGold;
		// Keeps the best payout per level. The entry is removed and added again so that Add cannot
		// hit a duplicate key. Only this run's finalGold is added to GoldSize.
		if(goldLevelIntoInfo.TryGetValue(levelData.Id,out _finalGold)){
			if(_finalGold <= finalGold){
				_finalGold = finalGold;
			}
			goldLevelIntoInfo.Remove(levelData.Id);
		}
		else{
			_finalGold = finalGold;
		}
		goldLevelIntoInfo.Add(levelData.Id,_finalGold);
		GameRunningData.Save<Dictionary<int, int>> (Pref_Key.GoldLevel_Record.ToString (), goldLevelIntoInfo);
		GameRunningData.Instance.GoldSize += finalGold;
		GameRunningData.Save ();
		MedalControler.RefreshLevelCountDailyTask (levelData);

		//关卡完成
		CollectInfoManager.LevelComplete (new string[]{levelData.Id.ToString()});

		//世界Boss获得金币
		CollectInfoManager.WorldBossGetGold(levelData.Id.ToString(),quest.bossLifeStage);

		scoreTarget2.text = maxGold.ToString ();
	}

	public override void PanelDownFinish() {
		StartCoroutine (AnimResultUI ());
	}



	protected override IEnumerator AnimResultUI() {


		scoreTarget1.text = goldscore.ToString ();
		coinLabel.text = "0";
		scoreTarget3.text = "0";
		yield return new WaitForSeconds (0.8f);

		_uislider.gameObject.SetActive (true);

		int showNum = 30;
		float Show_GoldScore = goldscore;
		float Show_Gold = 0f;
		// Integer division happens before the float conversion, so 95 / 30 yields 3 per step and
		// the counter stops short; the line after the loop forces it to zero.
		float GoldScoreRatio = -goldscore / showNum;
		// Like the score step, this is integer division, so the gold counter can end below gold.
		float FinalGoldRatio = gold / showNum;
		while (showNum > 0) {
			Show_GoldScore += GoldScoreRatio;
			Show_Gold += FinalGoldRatio;
			scoreTarget1.text = (int)Show_GoldScore + "";
			coinLabel.text = (int)Show_Gold + "";
			scoreTarget3.text = (int)Show_Gold + "";
			_uislider.value = Show_Gold / maxGold;
			showNum--;
			AudioManager.PlaySound (AudioManager.GoldAddFilePath, 0f, 1f);
			yield return new WaitForSeconds (0.03f);
		}
		scoreTarget1.text = "0";

		//每完成一次动画停顿0.8秒
		yield return new WaitForSeconds(0.8f);

		scoreIcons.SetChildActive(SCORE_NAMES[score]);
		yield return new WaitForSeconds(1f);
		
		// The bonus phase runs only when the multiplier added gold. Otherwise showNum is still 0
		// from the first loop, so the next loop is skipped.
		if (finalGold > gold + baseRewardGold) {
			showNum = 30;
			FinalGoldRatio = (finalGold - gold - baseRewardGold) / showNum;
		}
		while (showNum > 0) {
			Show_GoldScore += GoldScoreRatio;
			Show_Gold += FinalGoldRatio;
			coinLabel.text = (int)Show_Gold + "";
			scoreTarget3.text = (int)Show_Gold + "";
			_uislider.value = Show_Gold / maxGold;
			showNum--;
			AudioManager.PlaySound (AudioManager.GoldAddFilePath, 0f, 1f);
			yield return new WaitForSeconds (0.03f);
		}
		// Snaps to the exact pre-base amount before the base reward is counted on top.
		coinLabel.text = (finalGold - baseRewardGold) + "";
		scoreTarget3.text = (finalGold - baseRewardGold) + "";
		_uislider.value = (float)(finalGold - baseRewardGold) / maxGold;
		Show_Gold = finalGold - baseRewardGold;
		yield return new WaitForSeconds(1f);

		showNum = 30;
		// The third phase adds the base reward, then the labels and slider snap to finalGold.
		FinalGoldRatio = baseRewardGold / showNum;
		while (showNum > 0) {
			Show_Gold += FinalGoldRatio;
			coinLabel.text = (int)Show_Gold + "";
			scoreTarget3.text = (int)Show_Gold + "";
			_uislider.value = Show_Gold / maxGold;
			showNum--;
			AudioManager.PlaySound (AudioManager.GoldAddFilePath, 0f, 1f);
			yield return new WaitForSeconds (0.03f);
		}
		coinLabel.text = finalGold + "";
		scoreTarget3.text = finalGold + "";
		_uislider.value = (float)finalGold / maxGold;
		yield return new WaitForSeconds(1f);

		BattleStatsPanelController battleStatsPanelController = HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController;
		battleStatsPanelController.ShowTouch();
	}
}
