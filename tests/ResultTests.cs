/*
 * Drives the battle result screens end to end: each test builds a level's battle scene and the
 * result windows with Battle, ends the battle with Complete as a win or loss, then checks saved
 * game data, collected events and what the panels show. Run steps frames so count-ups and
 * animations can finish before labels and icons are read. Stats looks up the open battle stats
 * window, so it is only meaningful after Complete has opened it. Every test starts from the reset
 * world TestWorld builds, so saved data and the event list begin empty.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ResultTests : TestWorld {
	/// <summary>
	/// Looked up on each access rather than cached, so it always reflects the currently open
	/// window; the as cast gives null if the window's script is another type.
	/// </summary>
	static BattleStatsPanelController Stats {
		get { return HudManager.Instance.GetOpenHud (HudType.PanelBattleStats).BaseWin as BattleStatsPanelController; }
	}

	[Fact]
	public void WinGrantsDoubledRewardsAndAnimatesToTouch () {
		// The HasVIP flag is saved before the battle so Complete sees it; the gold, exp and level
		// values asserted below are the ones expected with it set.
		GameRunningData.SaveData (Pref_Key.HasVIP.ToString (), true);
		Battle (1).Complete (true);
		BattleStatsPanelWin win = Stats.winPanel;
		GameRunningData data = GameRunningData.Instance;
		Assert.Equal (180, data.GoldSize);
		// LoadData falls back to 1 when nothing is saved, so reading 2 shows the win raised the
		// player level by one.
		Assert.Equal (2, GameRunningData.LoadData (Pref_Key.Player_Level.ToString (), 1));
		Assert.Equal (1, data.CurrLevel);
		// The three flags are the level's stars; this win earns the first two but not the third.
		Assert.Equal (new[] { true, true, false }, data.LevelScore [1]);
		// First clear: the weapon fragment (probability 0.5) is sure.
		Assert.Equal (1, data.Fragments ["20021"]);
		Assert.Contains ("LevelComplete:1", CollectInfoManager.Events);
		// Four seconds of frames let the coin and exp labels finish counting up and the level-up
		// dialog open.
		Run (4);
		Assert.Equal ("180", win.coinLabel.text);
		Assert.Equal ("120", win.expLabel.text);
		SimpleDialog dialog = HudManager.Instance.GetOpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
		// The dialog's Upgrade label shows the new player level, matching the saved level 2 above.
		Assert.Equal ("2", dialog.OtherTransform.Find ("Upgrade").GetComponent<UILabel> ().text);
		// After six more seconds the win sequence has ended: star icon 2 lit, icon 3 not, chest
		// animator 0 showing, the loot row visible and the touch button ready.
		Run (6);
		Assert.True (win.scoreIcons.Find ("2").gameObject.activeSelf);
		Assert.False (win.scoreIcons.Find ("3").gameObject.activeSelf);
		Assert.True (win.baoXiangEffect.Find ("0").GetComponent<Animator> ().GetBool ("show"));
		Assert.True (win.lootFragmentUI.gameObject.activeSelf);
		Assert.True (Stats.touchButton.activeSelf);
	}

	[Fact]
	public void GoldPaysByScoreKeepsBestRecordAndCountsToTouch () {
		// A stored record of 1900 for level 10101 must still read 1900 after this run completes.
		GameRunningData.Save (Pref_Key.GoldLevel_Record.ToString (), new Dictionary<int, int> { { 10101, 1900 } });
		BattleScene scene = Battle (10101);
		QuestObjective_Gold quest = (QuestObjective_Gold)scene.quest.objectives;
		// Set directly on the quest's gold objective, which Complete reads when it computes the
		// payout.
		quest.scoreCount = 100;
		quest.bossLifeStage = 2;
		scene.Complete (true);
		// 100 coins x 1.5 + base 500.
		Assert.Equal (650, GameRunningData.Instance.GoldSize);
		Assert.Equal (1900, GameRunningData.Load<Dictionary<int, int>> (Pref_Key.GoldLevel_Record.ToString ()) [10101]);
		Assert.Equal (2, GameRunningData.GetTJLTypeCount (1));
		Assert.Contains ("WorldBossGetGold:10101,2", CollectInfoManager.Events);
		// Ten seconds let the gold panel count up to 650 and light the A icon before the touch
		// button appears.
		Run (10);
		BattleStatsPanelGold gold = Stats.goldPanel;
		Assert.Equal ("650", gold.coinLabel.text);
		Assert.True (gold.scoreIcons.Find ("A").gameObject.activeSelf);
		Assert.True (Stats.touchButton.activeSelf);
		// The click runs OnTouch through the EventDelegate wired in Battle, which opens the
		// loading window.
		Stats.touchButton.GetComponent<UIButton> ().OnClick ();
		Assert.NotNull (HudManager.Instance.GetOpenHud (HudType.PanelLoading));
	}

	[Fact]
	public void LoseOffersHeroAndWeaponGiftsAndReturnsToLevelMap () {
		// A fixed seed makes the random choice of recommended offers repeatable, so recommend1
		// shows its Hero child and recommend2 its Weapon child.
		Random.InitState (1);
		Battle (1).Complete (false);
		BattleStatsPanelLose lose = Stats.losePanel;
		Assert.True (lose.recommend1.Find ("Hero").gameObject.activeSelf);
		Assert.True (lose.recommend2.Find ("Weapon").gameObject.activeSelf);
		Assert.Contains ("LevelFailed:1", CollectInfoManager.Events);
		// Each Invoke_OpenGift call opens its own gift window, whose name label is compared with
		// the expected title.
		lose.Invoke_OpenGift_Hero ();
		Assert.Equal ("英雄礼包", (HudManager.Instance.GetOpenHud (HudType.GiftHero).BaseWin as GiftUIControl).nameLabel.text);
		lose.Invoke_OpenGift_Weapon ();
		Assert.Equal ("武器礼包", (HudManager.Instance.GetOpenHud (HudType.GiftWeapon).BaseWin as GiftUIControl).nameLabel.text);
		// ReturnLevel starts a scene change that has finished within five seconds of frames,
		// leaving the scene named Level active.
		lose.ReturnLevel ();
		Run (5);
		Assert.Equal ("Level", Engine.ActiveScene);
	}

	[Fact]
	public void ALostGoldLevelShowsTheLosePanelWithATipAndPaysNothing () {
		BattleScene scene = Battle (10101);
		((QuestObjective_Gold)scene.quest.objectives).scoreCount = 250;
		// A lost gold level shows the lose panel instead of the gold panel, so the score of 250
		// pays nothing and only the failure event is logged.
		scene.Complete (false);
		Assert.True (Stats.losePanel.gameObject.activeSelf && !Stats.goldPanel.gameObject.activeSelf);
		Assert.NotEmpty (Stats.losePanel.tipText.GetComponent<UILabel> ().text);
		Assert.Equal (0, GameRunningData.Instance.GoldSize);
		Assert.Equal (new[] { "LevelFailed:10101" }, CollectInfoManager.Events);
	}

	[Fact]
	public void AtLevelSixtyTheExpBarCountsAgainstTheLastThreshold () {
		// With level 60 and 300 experience saved, the win adds 60, giving 300 + 60 = 360 shown
		// against 5900, and the bar value is 360 / 5900.
		GameRunningData.SaveData (Pref_Key.Player_Level.ToString (), 60);
		GameRunningData.SaveData (Pref_Key.Player_Experience.ToString (), 300);
		Battle (1).Complete (true);
		Run (2);
		Assert.Equal ("360/5900", Stats.winPanel.playerExp.text);
		Assert.Equal (360 / 5900f, Stats.winPanel.playerExpBar.value, 4);
	}

	[Fact]
	public void TheExpBarEndsAtTheSavedExperienceWhenTheRewardIsNoMultipleOfThirty () {
		// The bar must land exactly on the saved value after level 5's reward, 50 of 100, so the
		// slider reads 0.5.
		Battle (5).Complete (true);
		Run (3);
		Assert.Equal ("50/100", Stats.winPanel.playerExp.text);
		Assert.Equal (0.5f, Stats.winPanel.playerExpBar.value);
	}

	[Fact]
	public void ASecondWinOnTheSamePanelGrantsNoLotteryOfTheFirst () {
		// Both completions use one scene: the first win on level 5 gives one lottery, then
		// levelData is swapped to level 1 and the second win must leave the count at 1.
		BattleScene scene = Battle (5);
		scene.Complete (true);
		Assert.Equal (1, GameRunningData.Instance.Lottery);
		scene.levelData = DataManager.Levels.GetObject (1);
		scene.Complete (true);
		Assert.Equal (1, GameRunningData.Instance.Lottery);
	}

	[Fact]
	public void LootItemsLaidOutInChildOrderWithChestsWithoutLottery () {
		Battle (5).Complete (true);
		LootFragmentUI loot = Stats.winPanel.lootFragmentUI;
		// Expected labels of the five loot children in order; each sits 93 units right of the
		// previous one, so child i is at x = 93 × i (0, 93, 186, 279, 372).
		string[] texts = { "x1", "x2", "20", "20", "" };
		for (int i = 0; i < texts.Length; i++) {
			Transform item = loot.transform.GetChild (i);
			Assert.True (item.gameObject.activeSelf);
			Assert.Equal (93f * i, item.localPosition.x);
			Assert.Equal (texts [i], item.Find ("Text").GetComponent<UILabel> ().text);
		}
		Assert.Equal (5, loot.count);
		Assert.Equal (4, loot.baoxiangCount);
	}

	[Fact]
	public void GiftBuyIsAnsweredUnpaidAndOnlyAPaidAnswerForItGrantsTheWeapon () {
		Battle (1);
		int paid = 0, closed = 0;
		// The two lambdas count how often the paid and closed callbacks fire.
		GiftControler.Instance.ShowWUQIGift (() => paid++, () => closed++);
		GiftUIControl gift = HudManager.Instance.GetOpenHud (HudType.GiftWeapon).BaseWin as GiftUIControl;
		// OnBuy alone pays nothing and leaves the loading mask closed.
		gift.OnBuy ();
		Assert.Equal (0, paid);
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.LoadingMask));
		// A finished purchase with id 2 is not taken as paying for this gift; only id 3 calls the
		// paid callback and gives weapon 2002.
		PGIAPManager.Finish (new BuyData { Id = 2 }, true, null);
		Assert.Equal (0, paid);
		PGIAPManager.Finish (new BuyData { Id = 3 }, true, null);
		Assert.Equal (1, paid);
		Assert.True (Util.IsHaveWeapon (2002));
		gift.CloseOwn ();
		Assert.Equal (1, closed);
	}

	[Fact]
	public void MissingRewardRowLogsAndStops () {
		// Console.Error is swapped for a StringWriter to capture the logged message and restored
		// in finally even if Complete throws, so later tests write to the real stream.
		TextWriter console = System.Console.Error;
		StringWriter log = new StringWriter ();
		System.Console.SetError (log);
		try {
			Battle (6).Complete (true);
		} finally {
			System.Console.SetError (console);
		}
		// Level 6 has no reward row: the message is logged and nothing is paid, no stars are
		// recorded and no event is logged.
		Assert.Contains ("Can't find reward data, level: 6", log.ToString ());
		Assert.Equal (0, GameRunningData.Instance.GoldSize);
		Assert.Empty (GameRunningData.Instance.LevelScore);
		Assert.Empty (CollectInfoManager.Events);
	}

	[Fact]
	public void WorseHardRunKeepsEarlierStars () {
		Random.InitState (0);
		// The earlier star flags for hard level 20003 are stored before the battle and must remain
		// unchanged after the weaker run.
		GameRunningData.Instance.LevelScore [20003] = new[] { true, false, true };
		BattleScene scene = Battle (20003);
		// Short of the level's 60 seconds and no combo: only the first star.
		scene.Complete (true);
		Assert.Equal (new[] { true, false, true }, GameRunningData.Instance.LevelScore [20003]);
		Assert.Equal (20003, GameRunningData.Instance.CurrLevel_Hard);
		// The count key is the HardLevelCount name with the level id appended; against an unsaved
		// default of 3 it reads 2 after this win.
		Assert.Equal (2, GameRunningData.LoadData (Pref_Key.HardLevelCount.ToString () + 20003, 3));
	}

	[Fact]
	public void AReplayDropsTheFragmentOfAnOwnedStarOneWeaponForSure () {
		// Both rolls of this seed are above the fragment's 0.4.
		Random.InitState (0);
		// With the level already reached and weapon 2003 at one star, the fragment is still
		// expected even though both random rolls miss.
		GameRunningData.Instance.CurrLevel = 4;
		GameRunningData.Instance.WeaponStars ["2003"] = 1;
		Battle (4).Complete (true);
		Assert.Equal (1, GameRunningData.Instance.Fragments ["20031"]);
	}

	[Fact]
	public void SurviveStarIsForLastingTheLevelsSecondsWhateverTheLife () {
		BattleScene scene = Battle (20003);
		// Life is dropped to 0.1 and 61 seconds pass before the win, so the second star depends on
		// time survived, not remaining life.
		scene.hero.life = 0.1f;
		Run (61);
		scene.Complete (true);
		Assert.Equal (new[] { true, true, false }, GameRunningData.Instance.LevelScore [20003]);
		Assert.Equal ("存活60秒", Stats.winPanel.scoreTarget2.text);
	}

	[Fact]
	public void GoldScoreAboveTwoPaysLikeTwoUpToTheLevelGold () {
		BattleScene scene = Battle (10101);
		QuestObjective_Gold quest = (QuestObjective_Gold)scene.quest.objectives;
		quest.scoreCount = 100;
		quest.bossLifeStage = 4;
		scene.Complete (true);
		// The first run pays 700; the second Complete on the same scene, with a score of 1000,
		// adds 2000, for 700 + 2000 = 2700 in total.
		Assert.Equal (700, GameRunningData.Instance.GoldSize);
		quest.scoreCount = 1000;
		scene.Complete (true);
		Assert.Equal (700 + 2000, GameRunningData.Instance.GoldSize);
	}

	/// <summary>
	/// The battle scene of the level, and the windows the result screens open registered as their
	/// prefabs, with the children and labels the window scripts read.
	/// </summary>
	static BattleScene Battle (int levelId) {
		// Local helper making an empty named child with a UILabel, returned so it can be assigned
		// to a window field.
		UILabel Label (Transform parent, string name) {
			return Child (parent, name).gameObject.AddComponent<UILabel> ();
		}
		// All fields below are set on the registered prefab before any window is opened.
		BattleStatsPanelController stats = Window<BattleStatsPanelController> (HudType.PanelBattleStats);
		stats.touchButton = Child (stats.transform, "Touch").gameObject;
		stats.touchButton.AddComponent<UIButton> ().onClick.Add (new EventDelegate (stats, "OnTouch"));
		// Builds one result panel with every label, icon child and loot slot the panel scripts
		// read; the gold panel is made by the same helper.
		T Panel<T> (string name) where T : BattleStatsPanelWin {
			T p = Make<T> (name, stats.transform);
			p.coinLabel = Label (p.transform, "Coin");
			p.expLabel = Label (p.transform, "Exp");
			p.playerLevel = Label (p.transform, "Level");
			p.playerExp = Label (p.transform, "PlayerExp");
			p.playerExpBar = Make<UISlider> ("ExpBar", p.transform);
			p.scoreTarget1 = Label (p.transform, "Target1");
			p.scoreTarget2 = Label (p.transform, "Target2");
			p.scoreTarget3 = Label (p.transform, "Target3");
			p.scoreIcons = Child (p.transform, "ScoreIcons");
			// Icon children are found by name, such as 2 and 3 on the win panel and A on the gold
			// panel.
			foreach (string icon in new[] { "1", "2", "3", "B", "A", "S" })
				Child (p.scoreIcons, icon);
			p.lootPos = Child (p.transform, "LootPos");
			p.lootFragmentUI = Make<LootFragmentUI> ("Loot", p.lootPos);
			// Five loot slots in this child order, each with a Root child and a Text label; the
			// loot test reads them by child index.
			foreach (string item in new[] { "WeaponLoot", "HeroLoot", "GoldLoot", "Gold1Loot", "LotteryLoot" }) {
				Transform loot = Child (p.lootFragmentUI.transform, item);
				Child (loot, "Root");
				Label (loot, "Text");
			}
			p.baoXiangEffect = Child (p.transform, "BaoXiang");
			// Four Animator children named 0 to 3; the win test reads the show bool on child 0.
			for (int i = 0; i < 4; i++)
				Make<Animator> (i.ToString (), p.baoXiangEffect);
			return p;
		}
		stats.winPanel = Panel<BattleStatsPanelWin> ("Win");
		stats.goldPanel = Panel<BattleStatsPanelGold> ("Gold");
		stats.goldPanel._uislider = Make<UISlider> ("Slider", stats.goldPanel.transform);
		BattleStatsPanelLose lose = stats.losePanel = Make<BattleStatsPanelLose> ("Lose", stats.transform);
		lose.recommend1 = Child (lose.transform, "Recommend1");
		lose.recommend2 = Child (lose.transform, "Recommend2");
		// Both recommend slots get all three offer children, so whichever the random pick
		// activates exists.
		foreach (string offer in new[] { "Hero", "Partner", "Weapon" }) {
			Child (lose.recommend1, offer);
			Child (lose.recommend2, offer);
		}
		lose.tipText = Label (lose.transform, "Tip").gameObject;
		SimpleDialog dialog = Window<SimpleDialog> (HudType.PanelSimpleDialog);
		dialog.bg = Child (dialog.transform, "Bg");
		dialog.Mask = Child (dialog.transform, "Mask").gameObject;
		dialog.OtherTransform = Child (dialog.transform, "Other");
		Label (dialog.OtherTransform, "Upgrade");
		foreach (HudType type in new[] { HudType.GiftHero, HudType.GiftWeapon }) {
			GiftUIControl gift = Window<GiftUIControl> (type);
			gift.nameLabel = Label (gift.transform, "Name");
			gift.priceLabel = Label (gift.transform, "Price");
		}
		Window<LoadingMaskPanel> (HudType.LoadingMask);
		Loading loading = Window<Loading> (HudType.PanelLoading);
		loading.loadingAnimLable = Label (loading.transform, "Tips");
		loading._uislider = Make<UISlider> ("Bar", loading.transform);
		loading.loadingPic = Child (loading.transform, "Pic");
		// Registers the mask prefab for windows that HudBase opens with a mask.
		RegisterMask ();
		foreach (string id in new[] { "2002", "2003" })
			Engine.RegisterPrefab ("Prefab/WeaponIcon/" + id, Make<Weapon_Hero> ("WeaponIcon").gameObject);
		// The level id and a battle weapon are set in the game data before the BattleScene
		// component is created.
		GameRunningData.Instance.LevelId = levelId;
		GameRunningData.Instance.BattleHero.Weapons.Add (new BattleWeapon { WeaponId = 2001 });
		BattleScene scene = Make<BattleScene> ("Battle");
		Hero hero = Make<Hero> ("Hero");
		hero.weaponMount = Child (hero.transform, "WeaponMount");
		scene.hero = hero;
		return scene;
	}
}
