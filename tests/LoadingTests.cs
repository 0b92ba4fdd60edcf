/*
 * Tests the loading window: the progress bar, the scene switch, which prefabs stay pooled, what a
 * battle preloads, and the tip timer. Open registers the window prefab and a loot prefab, sets up
 * a battle with three heroes, then opens the window. Tests call ApplicationLoadLevel and advance
 * time with Run. Engine.StallSceneLoads holds the scene load, so the preloads and the stalled
 * state can be checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests : TestWorld {
	/// <summary>Registers the window prefab, sets up a battle of that level and opens the window.</summary>
	Loading Open (int level = 1) {
		Loading loading = Window<Loading> (HudType.PanelLoading);
		loading.loadingAnimLable = Make<UILabel> ("Tips", loading.transform);
		loading._uislider = Make<UISlider> ("Slider", loading.transform);
		loading.loadingPic = Child (loading.transform, "Pic");
		for (int i = 0; i < 3; i++)
			Child (loading.loadingPic, "Pic" + i);
		GameObject loot = new GameObject ("Weapon2004");
		loot.AddComponent<Loot_Weapon> ().weaponId = 2004;
		Engine.RegisterPrefab ("Prefab/Loot/Weapon2004", loot);
		GameRunningData data = GameRunningData.Instance;
		data.LevelId = level;
		// Level 2 reached, hero level 5: the Preloads rows Boom (level 3) and Rage (hero level 9) stay locked.
		data.CurrLevel = 2;
		GameRunningData.SaveData (Pref_Key.Player_Level.ToString (), 5);
		data.BattleHero = Hero (1001, 0, 2001, 2002);
		// Three partners: the battle hero, 1004 with weapon 2003, and 1003 with no weapons and
		// equip index -1.
		data.BattleAllPartners.AddRange (new[] { data.BattleHero, Hero (1004, 1, 2003), Hero (1003, -1) });
		return (Loading)HudManager.Instance.OpenHud (HudType.PanelLoading, false).BaseWin;
	}

	static BattleHeroData Hero (int id, int equipIndex, params int[] weapons) {
		return new BattleHeroData { HeroId = id, EquipIndex = equipIndex, Weapons = weapons.Select (w => new BattleWeapon { WeaponId = w }).ToList () };
	}

	static string Names (IEnumerable<string> names) {
		// Sorting ordinally makes the comparison ignore the order in which things spawned.
		return string.Join (" ", names.OrderBy (n => n, StringComparer.Ordinal));
	}

	[Theory]
	[InlineData (SceneName.Level, PoolManager.DianTiCengFilePath)]
	[InlineData (SceneName.Battle, PoolManager.HudMaskFilePath)]
	public void LoadingFillsTheBarActivatesTheSceneAndKeepsOnlyPreloadedPrefabsPooled (SceneName scene, string kept) {
		Loading loading = Open ();
		PoolManager pool = PoolManager.Instance;
		pool.BorrowResource (kept);
		// The kept path is preloaded for that scene and the other path is not, so only the kept
		// path stays in the pool afterwards.
		pool.BorrowResource ("Prefab/UI/Gone");
		loading.ApplicationLoadLevel (scene);
		Run (4.5f);
		Assert.Equal (1, loading._uislider.value);
		Assert.Equal (scene.ToString (), Engine.ActiveScene);
		Assert.NotEmpty (pool.destroyPrefab);
		Assert.Equal (kept.Substring (kept.LastIndexOf ('/') + 1), Names (pool.dontDestroyPrefab.Select (p => p.name)));
		Assert.Equal (new[] { kept }, pool._resourcePool.Keys);
		Assert.False (AudioManager.MuteFlag);
	}

	// Level 0: a zombie without chase sound, guide characters. Level 1: bullet, state 14, portal street, loot weapon, guide copy button.
	[Theory]
	[InlineData (0, "3003 3001 1002", "Attack Die")]
	[InlineData (1, "3002 3002 3001 Portal3004 Gate Weapon2004 WeaponLight 2004 StreetArrow", "Chase BossAttack BossDie Hurt")]
	public void BattlePreloadsItsPathsOnce (int level, string spawned, string sounds) {
		Engine.StallSceneLoads = true;
		Open (level).ApplicationLoadLevel (SceneName.Battle);
		Run (3);
		// Names every battle preloads: the three heroes, their weapons and shared effects.
		// Repeated names are separate pooled objects.
		string common = "Blood Skill 1001 1001 2001 2001 2001 2001 2002 2002 2002 2002 2002 1004 1004 2003 2003 2003 Car Fence ZombieAppear PanelGuide ";
		Assert.Equal (Names ((common + spawned).Split (' ')), Names (PoolManager.Instance.destroyPrefab.Select (p => p.name)));
		Assert.Equal ("HudMask", Names (PoolManager.Instance.dontDestroyPrefab.Select (p => p.name)));
		Assert.Equal (Names (sounds.Split (' ').Select (n => "Sound/Zombie/" + n)), Names (AudioManager.AudioClipPool.Keys));
	}

	[Fact]
	public void StalledSceneLoadGivesUpAfterFiveSecondsAndStillFillsTheBar () {
		Engine.StallSceneLoads = true;
		Loading loading = Open ();
		loading.ApplicationLoadLevel (SceneName.Level);
		Run (4.9f);
		// At 4.9 s the stalled load holds the bar at 0.04. By 8.4 s the bar is full, but no scene
		// is active until the load is released.
		Assert.Equal (0.04f, loading._uislider.value);
		Run (3.5f);
		Assert.Equal (1, loading._uislider.value);
		Assert.Null (Engine.ActiveScene);
		Engine.StallSceneLoads = false;
		Run (0.4f);
		Assert.Equal ("Level", Engine.ActiveScene);
	}

	[Fact]
	public void EveryTenSecondsTheTipChangesAndTheTimeScaleReturnsToOne () {
		Loading loading = Open ();
		// Time scale is set to 0 so the test can see the window put it back to 1.
		TimeManager.SetTimeScale (0);
		Run (9.9f);
		// No tip is shown before the first ten seconds have passed.
		Assert.Equal ("", loading.loadingAnimLable.text);
		Assert.Equal (0, Time.timeScale);
		Run (0.2f);
		Assert.StartsWith ("TIPS:", loading.loadingAnimLable.text);
		Assert.Equal (1, Time.timeScale);
	}
}
