/*
 * Builds a battle by hand and checks how the HUD, the hero and the battle scene work together.
 * Battle sets the level and weapons, builds the hero, the scene and the HUD controller, wires each
 * reference their scripts read, registers the prefabs they load by path, and runs one 0.1 s frame
 * so behaviours have had Start and a first Update. Each test then drives input through SimInput
 * axes, button methods or BroadcastMsg messages. It advances time with Engine.Step or Run, then
 * asserts on labels, active flags, hero states and values read back from singletons such as
 * GameRunningData, BattleScene and HudManager.
 */
using Broadcast;
using UnityEngine;
using Xunit;

public class BattleTests : TestWorld {
	/// <summary>A battle of that level: hero with those weapons, the HUD, its windows; one frame run.</summary>
	static BattleUIController Battle (int level, params int[] weapons) {
		// The level and weapons go in before any component is added, because in the stub
		// AddComponent already runs Awake and OnEnable.
		GameRunningData.Instance.LevelId = level;
		foreach (int id in weapons)
			GameRunningData.Instance.BattleHero.Weapons.Add (new BattleWeapon { WeaponId = id });
		RegisterMask ();
		Window<BattlePausePanelController> (HudType.PausePanel);
		Window<GuideUIControler> (HudType.PanelGuide);
		SimpleDialog dialog = Window<SimpleDialog> (HudType.PanelSimpleDialog);
		dialog.Mask = Child (dialog.transform, "Mask").gameObject;
		dialog.bg = Child (dialog.transform, "Bg");
		dialog.OtherTransform = Child (dialog.transform, "Other");
		GameObject item = new GameObject ("Fighting");
		// Anything built under item after registration sits under an asset, so it gets no
		// lifecycle calls until Instantiate copies it; the last test reads that copy's
		// Fighting/Fighting/Text label.
		Engine.RegisterPrefab ("Hud/SimpleDialogItem/Fighting", item);
		Make<UILabel> ("Text", Child (item.transform, "Fighting"));
		StatsWindow ();
		GameObject banner = new GameObject ("DianTiCeng");
		Engine.RegisterPrefab (PoolManager.DianTiCengFilePath, banner);
		banner.AddComponent<Animator> ();
		Ceng ceng = banner.AddComponent<Ceng> ();
		ceng.cengShu = Make<UILabel> ("Floor", banner.transform);
		ceng.levelName = Make<UILabel> ("Name", banner.transform);

		Hero hero = Make<Hero> ("Hero");
		hero.type = 100;
		hero.lifeBar = Make<LifeBar> ("LifeBar", hero.transform);
		hero.weaponMount = Child (hero.transform, "WeaponMount");
		hero.gameObject.AddComponent<BoxCollider2D> ();
		BattleScene scene = Make<BattleScene> ("Battle");
		scene.hero = hero;

		BattleUIController ui = Make<BattleUIController> ("BattleUI");
		Transform hud = ui.transform;
		ui.AmmoText = Make<UILabel> ("Ammo", hud);
		ui.rollButton = Make<RollButton> ("Roll", hud);
		ui.DaZhao_RollButton = Make<RollButton> ("DaoSkill", hud);
		ui.daoButton = Make<DaoButton> ("Dao", hud);
		ui.daoButton.lockMask = Child (hud, "Lock").gameObject;
		ui.lootRewardBag = Child (hud, "Bag");
		ui.uiCamera = Make<Camera> ("Camera", Child (hud, "UIRoot"));
		ui.attackButtons = new WeaponButton[2];
		for (int i = 0; i < 2; i++) {
			WeaponButton b = ui.attackButtons [i] = Make<WeaponButton> ("Weapon" + i, hud);
			b.index = i;
			b.canBreakLight = Child (b.transform, "Light");
			// The child named 3 is the light the boss armor test expects to switch on for the
			// countering weapon.
			Child (b.canBreakLight, "3");
		}
		BossBlood blood = ui._bossBlood = Make<BossBlood> ("Blood", Child (hud, "Boss"));
		BossArmor armor = blood._bossArmor = Make<BossArmor> ("Armor", blood.transform);
		blood.curBlood = armor.curBlood = Make<UI2DSprite> ("Cur", blood.transform);
		blood.nextBlood = armor.nextBlood = Make<UI2DSprite> ("Next", blood.transform);
		blood.lifeSplitCount = Make<UILabel> ("Count", blood.transform);
		armor.lifeSplitCount = Make<UILabel> ("Count", armor.transform);
		blood.bossName = Make<UILabel> ("Name", blood.transform);
		blood.uislider = Make<UISlider> ("Slider", blood.transform);
		armor.uislider = Make<UISlider> ("Slider", armor.transform);
		blood.questGoldStage = Child (blood.transform, "Crown").gameObject;
		blood.AttributeRestraint = Child (blood.transform, "AttributeRestraint");
		Combo combo = Make<Combo> ("Combo", hud);
		combo.Bg = Make<TweenScale> ("Bg", combo.transform).gameObject;
		combo.Number = Make<UILabel> ("Number", combo.transform);
		// The number's TweenScale reports its end to Combo.OnComboTweenFinish through the
		// EventDelegate.
		combo.Number.gameObject.AddComponent<TweenScale> ().onFinished.Add (new EventDelegate (combo, "OnComboTweenFinish"));
		combo.LianJi = Child (combo.transform, "LianJi");
		// Tests look these children up by name: LianJi 0 and 1, AttributeRestraint 2, and the
		// crown stages 2 and 3, whose TweenScale starts disabled.
		for (int i = 0; i < 3; i++) {
			Child (combo.LianJi, i.ToString ());
			Child (blood.AttributeRestraint, (i + 1).ToString ());
			Transform crown = Child (blood.questGoldStage.transform, (i + 1).ToString ());
			crown.gameObject.AddComponent<TweenScale> ().enabled = false;
			crown.gameObject.AddComponent<TweenAlpha> ();
		}
		Engine.Step (0.1f);
		return ui;
	}

	[Fact]
	public void HudSendsInputToHeroWhoFiresAndReloads () {
		BattleUIController ui = Battle (2, 2001, 2003, 2004);
		Hero hero = BattleScene.Instance.GetHero ();
		Assert.Equal ("12/12", ui.AmmoText.text);
		hero.autoBattle = true;
		// Holding left and Fire turns off autoBattle, flips the hero to negative x, and one shot
		// takes the count from 12/12 to 11/12.
		SimInput.SetAxis ("Horizontal", -1);
		SimInput.SetAxis ("Fire", 1);
		Engine.Step (0.1f);
		Assert.False (hero.autoBattle);
		Assert.True (hero.Flipped && hero.transform.position.x < 0);
		Assert.Equal ("11/12", ui.AmmoText.text);
		hero.weapons [0].Ammo = 1;
		Engine.Step (0.25f);
		Assert.Equal ("0/12", ui.AmmoText.text);
		// With Fire still held on an empty magazine, two seconds pass without a reload and the
		// ChangeWeaponAmmo prompt stays under the LifeBar; only after ResetSiminput does a reload
		// bring back 12/12 within 0.3 s.
		Run (2);
		Assert.Equal (0, hero.weapons [0].Ammo);
		Assert.NotNull (hero.transform.Find ("LifeBar/ChangeWeaponAmmo"));
		ui.ResetSiminput ();
		Run (0.3f);
		Assert.Equal ("12/12", ui.AmmoText.text);
		Assert.Null (hero.transform.Find ("LifeBar/ChangeWeaponAmmo"));

		hero.weaponIndex = 1;
		hero.UpdateWeapon (null);
		Assert.Equal ("无限  ", ui.AmmoText.text);
		SimInput.SetAxis ("Fire", 1);
		// With Fire held, switching to the third weapon hides the ammo label, and the next frame
		// starts a melee attack.
		hero.weaponIndex = 2;
		hero.UpdateWeapon (null);
		Engine.Step (0.25f);
		Assert.False (ui.AmmoText.gameObject.activeSelf);
		Assert.Equal (HeroState.MeleeAttack, hero.heroState);
	}

	[Fact]
	public void FireWithNoWeaponDoesNothing () {
		BattleUIController ui = Battle (2);
		SimInput.SetAxis ("Fire", 1);
		Engine.Step (0.1f);
		Assert.Equal (HeroState.Idle, BattleScene.Instance.GetHero ().heroState);
		Assert.Equal ("", ui.AmmoText.text);
	}

	[Fact]
	public void RollIsClearedAfterOneUseAndAnAttackHoldsInputHalfASecond () {
		BattleUIController ui = Battle (2, 2004);
		Hero hero = BattleScene.Instance.GetHero ();
		// Roll is read once: one frame later the hero rolls and the axis is back to 0, and the
		// roll ends within 0.6 s.
		ui.rollButton.Press ();
		Engine.Step (0.1f);
		Assert.Equal (HeroState.Rolling, hero.heroState);
		Assert.Equal (0, SimInput.GetAxis ("Roll"));
		Run (0.6f);
		Assert.Equal (HeroState.Idle, hero.heroState);

		// One frame of Fire starts a melee attack, and during it the held right input does not
		// move the hero; within 0.5 s the attack ends and the hero moves right.
		SimInput.SetAxis ("Fire", 1);
		Engine.Step (0.1f);
		SimInput.SetAxis ("Fire", 0);
		SimInput.SetAxis ("Horizontal", 1);
		Engine.Step (0.1f);
		Assert.Equal (HeroState.MeleeAttack, hero.heroState);
		Assert.Equal (0, hero.transform.position.x);
		Run (0.5f);
		Assert.Equal (HeroState.Idle, hero.heroState);
		Assert.True (hero.transform.position.x > 0);
	}

	[Fact]
	public void DaoSkillWaitsForItsCooldownAndIgnoresInputWhileItRuns () {
		BattleUIController ui = Battle (2, 2001);
		Hero hero = BattleScene.Instance.GetHero ();
		// The first click comes before the cooldown and is refused. After 20.1 s the click enters
		// the skill state, disables the roll button, and blocks movement for at least 0.5 s.
		ui.OnDaoSkillClick ();
		Assert.Equal (HeroState.Idle, hero.heroState);
		Run (20.1f);
		ui.OnDaoSkillClick ();
		Assert.Equal (2020, hero.currState.stateID);
		Assert.False (ui.DaZhao_RollButton.IsCanRoll ());
		SimInput.SetAxis ("Horizontal", 1);
		Run (0.5f);
		Assert.Equal (0, hero.transform.position.x);
		Run (1);
		Assert.True (hero.transform.position.x > 0);
	}

	[Fact]
	public void NearestLiveBreakZombieWithinTenOnX () {
		BattleUIController ui = Battle (2, 2001);
		Zombie Spawn (float x, float y) {
			Zombie z = Make<Zombie> ("Zombie");
			z.transform.localPosition = new Vector3 (x, y);
			BattleScene.Instance.currBreakZombie.Add (z);
			return z;
		}
		// Trace: the zombie at x 12 is beyond 10, x 6 is 6 away, x -3 is 3 away with y ignored,
		// and x 1 is dying, so -3 wins.
		Spawn (12, 0);
		Spawn (6, 0);
		Zombie near = Spawn (-3, 5);
		Spawn (1, 0).Dying = true;
		Assert.Same (near, ui.GetNearBreakZombie ());
	}

	[Fact]
	public void PauseRestoresItsScaleAndIsRefusedDuringAGuideStep () {
		BattleUIController ui = Battle (2, 2001);
		AudioManager.Instance.PlayMusic (AudioManager.BossFilePath, 1);
		AudioSource music = GameObject.Find ("AudioManager").GetComponent<AudioSource> ();
		(HudManager.Instance.OpenHud (HudType.PanelGuide, false).BaseWin as GuideUIControler).currGuide = new GuideData ();
		ui.TogglePause ();
		Assert.Equal (1, Time.timeScale);
		HudManager.Instance.CloseHud (HudType.PanelGuide);
		// At scale 0.5, pausing sets 0, opens PausePanel, counts one pause ad and stops the music;
		// the next toggle restores 0.5, the music and the closed panel.
		TimeManager.SetTimeScale (0.5f);
		ui.TogglePause ();
		Assert.Equal (0, Time.timeScale);
		Assert.NotNull (HudManager.Instance.GetOpenHud (HudType.PausePanel));
		Assert.Equal (1, CallJavaManager.Instance.pauseAdsShown);
		Assert.False (music.isPlaying);
		ui.TogglePause ();
		Assert.Equal (0.5f, Time.timeScale);
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.PausePanel));
		Assert.True (music.isPlaying);
		// OnApplicationPause(false) leaves a scale of 0.5 alone but turns a scale of 1 into 0.
		Engine.ApplicationPause (false);
		Assert.Equal (0.5f, Time.timeScale);
		TimeManager.SetTimeScale (1);
		Engine.ApplicationPause (false);
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void DaoButtonDoesNothingLockedAndChainsMeleeHits () {
		BattleUIController ui = Battle (2, 2004);
		Hero hero = BattleScene.Instance.GetHero ();
		DaoButton dao = ui.daoButton;
		UIEventTrigger finger = dao.gameObject.AddComponent<UIEventTrigger> ();
		finger.onPress.Add (new EventDelegate (dao, "Press"));
		finger.onRelease.Add (new EventDelegate (dao, "Release"));
		dao.SetLock (true);
		// While locked, a press sets no Fire; once unlocked, press, one frame and release start a
		// melee state and leave Fire at 0.
		finger.OnPress (true);
		Assert.Equal (0, SimInput.GetAxis ("Fire"));
		dao.SetLock (false);
		finger.OnPress (true);
		Engine.Step (0.1f);
		finger.OnPress (false);
		Assert.Equal (0, SimInput.GetAxis ("Fire"));
		CharacterState first = hero.currState;
		Assert.IsType<HeroMeleeAttackState> (first);
		// A second press and release within the attack chains a new melee state object, still
		// running 1.1 s later; the chain ends within another 1.5 s.
		dao.Press ();
		dao.Release ();
		Run (1.1f);
		Assert.Equal (HeroState.MeleeAttack, hero.heroState);
		Assert.NotSame (first, hero.currState);
		Run (1.5f);
		Assert.Equal (HeroState.Idle, hero.heroState);
	}

	[Fact]
	public void BossBloodFallsSegmentBySegmentAndHidesAtZero () {
		BossBlood blood = Battle (3, 2001)._bossBlood;
		blood.ShowBossBlood ();
		blood.ShowBossBlood (DataManager.Zombies.GetObject (3002));
		Assert.True (blood.lifeSplitCount.gameObject.activeSelf);
		Assert.Equal ("x3", blood.lifeSplitCount.text);
		Assert.Equal ("屠夫", blood.bossName.text);
		Assert.True (blood.AttributeRestraint.Find ("2").gameObject.activeSelf);
		Assert.Equal (AudioManager.BossFilePath, AudioManager.Instance.currMusicPath);
		// Draining to half runs gradually: after 0.5 s the slider is still between 0.6 and 0.95
		// with three segments, and after 4 s more it reaches 0.5 with two.
		blood.UpdateLifeBar (0.5f);
		Run (0.5f);
		Assert.Equal ("x3", blood.lifeSplitCount.text);
		Assert.InRange (blood.uislider.value, 0.6f, 0.95f);
		Run (4);
		Assert.Equal ("x2", blood.lifeSplitCount.text);
		Assert.Equal (0.5f, blood.uislider.value, 3);
		blood.UpdateLifeBar (0);
		// At zero the bar hides its parent, the Boss object made in Battle.
		Run (4);
		Assert.False (blood.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void GoldQuestBossBloodShowsTheCrownStage () {
		// Level 10101 makes a gold quest; after the drain, crown stage 2 has tweened fully and
		// stage 3 not at all.
		BossBlood blood = Battle (10101, 2001)._bossBlood;
		blood.ShowBossBlood (DataManager.Zombies.GetObject (3003));
		Assert.True (blood.questGoldStage.activeSelf);
		blood.UpdateLifeBar (0.5f);
		Run (4);
		Transform crown = blood.questGoldStage.transform;
		Assert.Equal (1, crown.Find ("2").GetComponent<TweenScale> ().tweenFactor);
		Assert.Equal (0, crown.Find ("3").GetComponent<TweenScale> ().tweenFactor);
	}

	[Fact]
	public void BossArmorTipGoesToTheWeaponThatCountersTheBoss () {
		BattleUIController ui = Battle (3, 2001, 2002);
		BossArmor armor = ui._bossBlood._bossArmor;
		Zombie boss = Make<Zombie> ("Boss");
		// Defence type 2 makes the first weapon button, for weapon 2001, show the armor tip and
		// its light 3; emptying the armor clears both.
		boss.defenceType = 2;
		armor.ShowBossBlood (3);
		armor.UpdateLifeBar (0.5f, boss);
		WeaponButton pistol = ui.attackButtons [0];
		Assert.True (pistol.bossArmorTip && pistol.canBreakLight.Find ("3").gameObject.activeSelf);
		Run (4);
		Assert.Equal ("x2", armor.lifeSplitCount.text);
		armor.UpdateLifeBar (0, boss);
		Assert.False (pistol.bossArmorTip || pistol.canBreakLight.Find ("3").gameObject.activeSelf);
	}

	[Fact]
	public void ComboShowsFromTwoEndsAfterAPauseAndKeepsTheMaximum () {
		Combo combo = Battle (2, 2001).GetComponentInChildren<Combo> ();
		void Add (int n) => BroadcastMsg.Instance.Broadcast<int> (MSG_HUD.ADD_COMBO.ToString (), n);
		// Trace: a count of 1 stays hidden and 2 shows "2" with LianJi 0. Adding 19 reaches 21,
		// switches the gradient and LianJi 1. After 1.1 s without hits it hides, the next 1 and 1
		// start again from 2, and 0 hides it, while maxCombo keeps 21.
		Add (1);
		Assert.False (combo.Bg.activeSelf);
		Add (1);
		Assert.Equal ("2", combo.Number.text);
		Assert.True (combo.Bg.activeSelf && combo.LianJi.Find ("0").gameObject.activeSelf);
		Add (19);
		Assert.Equal (GlobalText.ComboTopColor [1], combo.Number.gradientTop);
		Assert.True (combo.LianJi.Find ("1").gameObject.activeSelf);
		Run (1.1f);
		Assert.False (combo.Bg.activeSelf);
		Add (1);
		Assert.False (combo.Bg.activeSelf);
		Add (1);
		Assert.Equal ("2", combo.Number.text);
		Add (0);
		Assert.False (combo.Bg.activeSelf);
		Assert.Equal (21, BattleScene.Instance.maxCombo);
	}

	[Fact]
	public void CengBannerFillsTheFloorAndAsksForTheNextLevel () {
		BattleUIController ui = Battle (3000001, 2001);
		int asked = -1;
		BroadcastMsg.Instance.AddListener<int> (MSG_HUD.ENDLESS_MSG_CHANGELEVEL.ToString (), n => asked = n);
		// ShowCeng puts the registered banner under the UI camera's parent, where the test finds
		// it. LoadingStreet asks for a normal level change and fills floor and name, and closing
		// leaves its Animator in the stated state.
		Ceng.ShowCeng ();
		Ceng ceng = ui.uiCamera.transform.parent.GetComponentInChildren<Ceng> ();
		ceng.LoadingStreet ();
		Assert.Equal ((int)GlobalEnum.EndlessLoadingType.Normal, asked);
		Assert.Equal ("1", ceng.cengShu.text);
		Assert.Equal ("废弃都市", ceng.levelName.text);
		ceng.CengFinish ();
		Ceng.ShowCeng (false);
		Assert.Equal ("LouCengShu1", ui.uiCamera.transform.parent.GetComponentInChildren<Animator> ().CurrentState);
	}

	[Fact]
	public void HeroEnteringTheAircraftCompletesTheEscapeOnce () {
		Battle (4, 2001);
		BattleScene scene = BattleScene.Instance;
		scene.GetHero ().autoBattle = true;
		GameObject plane = new GameObject ("Aircraft");
		// The plane stays inactive until both components exist, because in the stub
		// CompleteAircraft's Awake and OnEnable only run at SetActive(true), when its
		// BoxCollider2D is already there to resize to height 10.
		plane.SetActive (false);
		BoxCollider2D box = plane.AddComponent<BoxCollider2D> ();
		plane.AddComponent<CompleteAircraft> ();
		plane.SetActive (true);
		Assert.Equal (10, box.size.y);
		// A zombie's collider does nothing; the hero's finishes the escape, disables the box and
		// opens the stats window, and a second entry adds no gold.
		plane.SendMessage ("OnTriggerEnter2D", Make<Zombie> ("Zombie").gameObject.AddComponent<BoxCollider2D> ());
		Assert.False (scene.isComplete);
		plane.SendMessage ("OnTriggerEnter2D", scene.hero.GetComponent<BoxCollider2D> ());
		Assert.True ((scene.quest.objectives as QuestObjective_Escape).isFinished && !box.enabled);
		Assert.NotNull (HudManager.Instance.GetOpenHud (HudType.PanelBattleStats));
		// Escaped within the level's 10 seconds, with no combo.
		Assert.Equal (new[] { true, true, true }, GameRunningData.Instance.LevelScore [4]);
		int gold = GameRunningData.Instance.GoldSize;
		plane.SendMessage ("OnTriggerEnter2D", scene.hero.GetComponent<BoxCollider2D> ());
		Assert.Equal (gold, GameRunningData.Instance.GoldSize);
	}

	[Fact]
	public void RefreshFightingPopsUpOnlyOnARiseAfterTheFirstTotal () {
		Battle (2, 2001);
		GameRunningData data = GameRunningData.Instance;
		data.HeroStars ["1003"] = 2;
		data.HeroStars ["1004"] = 1;
		void Refresh () => BroadcastMsg.Instance.Broadcast (MSG_HUD.REFRESH_FIGHTING.ToString ());
		// The first total, 600 from the two hero stars, shows no popup; a drop also shows none.
		// The weapon star's rise opens the dialog, whose copied Fighting label reads 380 after a
		// second.
		Refresh ();
		Assert.Equal (600, FightingControler.GetAllFighting ());
		data.HeroStars.Remove ("1003");
		Refresh ();
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.PanelSimpleDialog));
		data.WeaponStars ["2002"] = 1;
		Refresh ();
		SimpleDialog dialog = HudManager.Instance.GetOpenHud (HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
		Run (1);
		Assert.Equal ("380", dialog.OtherTransform.Find ("Fighting/Fighting/Text").GetComponent<UILabel> ().text);
	}
}
