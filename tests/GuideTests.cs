/*
 * Tests the guide window that steps through a zone: opening by zone id, advancing by click,
 * button, key or stick, battle steps that pause and move the camera, skipping, level-end zones and
 * unknown zones. The constructor builds a hero, a camera, a disabled battle scene and the guide
 * prefab. It also records GUIDE_OVER and BATTLE_COMPLETE broadcasts in said, so tests can check
 * which endings fired and in what order. Open goes through Util.OpenGuide and keeps the open
 * window's controller in guide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Broadcast;
using UnityEngine;
using Xunit;

public class GuideTests : TestWorld {
	readonly Hero hero;
	readonly BattleScene scene;
	readonly Transform cam;
	readonly List<string> said = new List<string> ();
	GuideUIControler guide;

	public GuideTests () {
		GameRunningData.Instance.LevelId = 0;
		hero = Make<Hero> ("Hero");
		cam = Make<Camera> ("Camera").transform;
		scene = Make<BattleScene> ("Battle");
		scene.enabled = false; // its Start equips the battle hero, which the guide does not need
		scene.hero = hero;
		scene.enemiesRoot = Child (scene.transform, "Enemies");
		Make<CameraManager> ("Cameras").Camera = cam.GetComponent<Camera> ();
		PanelGuide ();
		// Each finished zone is recorded as "over" followed by its zone id.
		BroadcastMsg.Instance.AddListener<int> ("GUIDE_OVER", z => said.Add ("over" + z));
		BroadcastMsg.Instance.AddListener ("BATTLE_COMPLETE", () => said.Add ("complete"));
	}

	// The guide window prefab as HudManager loads it.
	static void PanelGuide () {
		GuideUIControler g = Window<GuideUIControler> (HudType.PanelGuide);
		g.CopyButton = Child (g.transform, "CopyButton");
		g.Arrow = Child (g.transform, "Arrow");
		g.Mask = Child (g.transform, "Mask").gameObject;
		g.Bg = Make<UI2DSprite> ("Bg", g.transform);
		g.GirlSay = Child (g.transform, "GirlSay");
		Transform dialog = Child (g.GirlSay, "Dialog");
		// The typewriter effect reveals the step text gradually; a click while it types completes
		// the text instead of advancing.
		Make<UILabel> ("GirlText", dialog).gameObject.AddComponent<GuideTextTypewriterEffect> ();
		Make<UILabel> ("GirlNme", dialog);
		Child (dialog, "NPC");
		Make<UI2DSprite> ("CenterBG", dialog);
		g.borderMask = Child (g.transform, "BorderMask").gameObject;
		g.bordermask_Top = Make<PlayAllTweenerWhenEnable> ("Top", g.borderMask.transform);
		g.bordermask_Bottom = Make<PlayAllTweenerWhenEnable> ("Bottom", g.borderMask.transform);
		g.sceneMask = Child (g.transform, "SceneMask").gameObject;
		g.skipButton = Child (g.transform, "SkipButton").gameObject;
		Make<UIButton> ("RollButton", g.transform);
		Make<UIButton> ("DaoSkillButton", g.transform);
	}

	void Open (int zone) {
		Util.OpenGuide (zone);
		guide = HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler;
	}

	string Text () {
		return guide.GirlSay.Find ("Dialog/GirlText").GetComponent<UILabel> ().text;
	}

	static void Prefab (string path, Character c) {
		// Characters spawned by guide steps need a life bar and an Animator, whose state the
		// battle test reads.
		c.lifeBar = Make<LifeBar> ("LifeBar", c.transform);
		c.gameObject.AddComponent<Animator> ();
		Engine.RegisterPrefab (path, c.gameObject);
	}

	[Fact]
	public void OpenGuideRunsAZoneStepByStepToItsEnd () {
		Open (2);
		Assert.Equal (9, guide.currGuide.Id);
		Run (1.1f);
		guide.OnClick ();
		guide.OnClick ();
		Assert.Equal (10, guide.currGuide.Id);
		// Step 10 waits for the RollButton copied into CopyButton rather than for a tap.
		guide.CopyButton.Find ("RollButton").GetComponent<UIButton> ().OnClick ();
		Assert.Equal (11, guide.currGuide.Id);
		Run (0.1f);
		// The shown text is only a prefix of the full sentence while typing is still running.
		Assert.StartsWith (Text (), "翻滚时僵尸打不到你");
		Assert.NotEqual ("翻滚时僵尸打不到你", Text ());
		guide.OnClick ();
		Assert.Equal ("翻滚时僵尸打不到你", Text ());
		// A second click right away stays on step 11; only after 0.5 s more does a click end the
		// zone.
		guide.OnClick ();
		Assert.Equal (11, guide.currGuide.Id);
		Run (0.5f);
		guide.OnClick ();
		Assert.Null (guide.currGuide);
		Assert.Contains (2, GameRunningData.Instance.FinishedGuideZoneID);
		Assert.Equal (new[] { "over2" }, said);
	}

	[Fact]
	public void BattleStepsPauseFreezeSpawnMoveTheCameraAndWaitForTheStick () {
		Hero partner = Make<Hero> ("Partner");
		scene.partner.Add (partner);
		// Zone 1 spawns zombie 3001 and hero 1002 from these prefabs.
		Prefab ("Prefab/Zombie/3001", Make<Zombie> ("3001"));
		Hero guideHero = Make<Hero> ("1002");
		guideHero.weaponMount = Child (guideHero.transform, "Mount");
		Prefab ("Prefab/Hero/1002", guideHero);
		Open (1);
		Run (0.1f);
		// The first step pauses time, freezes the hero and the partner, and hides the enemies.
		Assert.Equal (0, Time.timeScale);
		Assert.True (hero.Freezed && partner.Freezed);
		Assert.False (scene.enemiesRoot.gameObject.activeSelf);
		guide.OnClick ();
		Run (1);
		guide.OnClick ();
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (2, guide.currGuide.Id);
		Assert.Equal ("Walk", GameObject.Find ("3001").GetComponent<Animator> ().CurrentState);
		Assert.Equal ("Idle", GameObject.Find ("1002").GetComponent<Animator> ().CurrentState);
		Run (0.1f);
		// Mid-pan the camera sits between 0 and 6; once the steps end it is back at 0.
		Assert.InRange (cam.position.x, 0.1f, 5.9f);
		Run (1);
		Assert.Equal (3, guide.currGuide.Id);
		Run (1);
		Assert.Equal (0, cam.position.x);
		Assert.False (hero.Freezed || partner.Freezed);
		Assert.True (scene.enemiesRoot.gameObject.activeSelf);
		// Stick input alone does not end step 3. Moving the hero to x = 4 does: that clears the
		// axis, ends zone 1 and continues into zone 2 at step 9.
		SimInput.SetAxis ("Horizontal", 1);
		Run (0.1f);
		Assert.Equal (3, guide.currGuide.Id);
		hero.transform.position = new Vector3 (4, 0, 0);
		Run (0.1f);
		Assert.Equal (0, SimInput.GetAxis ("Horizontal"));
		Assert.Equal (new[] { "over1" }, said);
		Assert.Equal (9, guide.currGuide.Id);
	}

	[Fact]
	public void AStepEndedBeforeItsDelayDoesNotShowALaterStepAgain () {
		Open (2);
		// The step is ended before its delay runs out, so the later roll press and click must not
		// bring a step back.
		guide.ShowGuideOver ();
		guide.CopyButton.Find ("RollButton").GetComponent<UIButton> ().OnClick ();
		Run (1.1f);
		guide.OnClick ();
		Assert.Null (guide.currGuide);
	}

	[Fact]
	public void SpaceEndsOneStepPerPress () {
		Open (30);
		for (int i = 1; i <= 2; i++) {
			// Releasing and then pressing Space ends exactly one step per press: 31, then 32.
			Engine.SetKey (KeyCode.Space, false);
			Run (0.1f);
			Engine.SetKey (KeyCode.Space, true);
			Run (0.2f);
			Assert.Equal (30 + i, guide.currGuide.Id);
		}
	}

	[Fact]
	public void PrefabIsBorrowedAndAnUnknownButtonFallsBackToTap () {
		Open (31);
		// Zone 31 copies the BossArrow prefab into CopyButton; its unknown button falls back to a
		// tap, so two clicks end the zone.
		Assert.NotNull (guide.CopyButton.Find ("BossArrow"));
		guide.OnClick ();
		guide.OnClick ();
		Assert.Null (guide.currGuide);
	}

	[Fact]
	public void SkipStopsAtTheNextStepThatNeedsARealButton () {
		GameObject street = new GameObject ("StreetArrow");
		street.AddComponent<GuideStreetControler> ();
		Engine.RegisterPrefab ("Prefab/Guide/StreetArrow", street);
		Open (30);
		// Opening zone 30 moves the camera to x = 2 and spawns the street arrow, which is set to
		// finish at step 32.
		Assert.Equal (2, cam.position.x);
		street = GameObject.Find ("StreetArrow");
		Assert.Equal (32, street.GetComponent<GuideStreetControler> ().guideFinishId);
		// Skipping stops at step 32 and hides the arrow.
		guide.SkipGuide ();
		Assert.Equal (32, guide.currGuide.Id);
		Assert.False (street.activeSelf);
	}

	[Fact]
	public void AGuideBattleOpensTheZoneThatStartsItsLevel () {
		GameRunningData.Instance.isGuide = true;
		// With isGuide set, the scene's Start opens zone 1 when the scene is enabled.
		scene.enabled = true;
		Run (0.1f);
		Assert.Equal (1, (HudManager.Instance.GetOpenHud (HudType.PanelGuide).BaseWin as GuideUIControler).ZoneID);
	}

	[Fact]
	public void ALevelEndZoneWinsTheBattleOnce () {
		RegisterMask ();
		StatsWindow ();
		Open (35);
		guide.OnClick ();
		guide.OnClick ();
		// The battle completes before the zone reports over, and level 0 is scored [true, true,
		// false].
		Assert.Equal (new[] { "complete", "over35" }, said);
		Assert.True (scene.isComplete);
		Assert.Equal (new[] { true, true, false }, GameRunningData.Instance.LevelScore [0]);
		GameRunningData.Instance.LevelScore.Clear ();
		// A second BATTLE_COMPLETE writes no score, so the win is handled once.
		BroadcastMsg.Instance.Broadcast ("BATTLE_COMPLETE");
		Assert.Empty (GameRunningData.Instance.LevelScore);
	}

	[Fact]
	public void AnUnknownZoneIsLoggedAndMarkedFinished () {
		TextWriter err = Console.Error;
		StringWriter log = new StringWriter ();
		Console.SetError (log);
		Open (999);
		// Stderr is restored before the checks so that a failing assert still reports normally.
		Console.SetError (err);
		Assert.Contains ("Can't find GuideZone:999", log.ToString ());
		Assert.Contains (999, GameRunningData.Instance.FinishedGuideZoneID);
		Assert.Null (guide.currGuide);
	}
}
