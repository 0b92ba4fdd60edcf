/*
 * Main plays level 2 with hero 1001 and weapon 2001, using a fixed random seed. It first registers
 * prefab objects under the paths the game loads them from, then builds the hero, the battle scene
 * and the battle HUD. It then steps frames of 0.1 seconds while holding fire and moving right, and
 * injects combo messages. After that it presses roll and wins the level, then waits for the result
 * screen's continue button. Along the way it prints ammo, combo, hero state, the result labels,
 * stars, loot and saved progress.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays one level through the game's own classes. It does the engine's part only: builds the
/// objects the battle scene and its prefabs would hold, registers the prefabs, sends what a player
/// would press, runs frames and prints what the screens show.
/// </summary>
public static class Program {
	/// <summary>
	/// Passing false to SetParent keeps the new object's local position, rotation and scale as set,
	/// relative to parent, instead of preserving its world placement.
	/// </summary>
	static Transform Child (Transform parent, string name) {
		Transform t = new GameObject (name).transform;
		t.SetParent (parent, false);
		return t;
	}

	/// <summary>
	/// Returns the component rather than the child, so a field can be wired to it in one
	/// assignment.
	/// </summary>
	static T Add<T> (Transform parent, string name) where T : Component {
		return Child (parent, name).gameObject.AddComponent<T> ();
	}

	/// <summary>A window prefab: HudBase on the root, the window's script on its Root child.</summary>
	static T Window<T> (HudType type) where T : BaseWin {
		// The prefab is registered as "Hud/" plus the type name, for example
		// "Hud/PanelBattleStats". The script sits on the Root child, so any child later added
		// under the script's transform hangs under Root, not under the window's root object.
		GameObject go = new GameObject (type.ToString ());
		go.AddComponent<UIPanel> ();
		HudBase hud = go.AddComponent<HudBase> ();
		hud.Root = Child (go.transform, "Root").gameObject;
		Engine.RegisterPrefab ("Hud/" + type, go);
		return hud.Root.AddComponent<T> ();
	}

	static void RegisterPrefabs () {
		GameObject mask = new GameObject ("HudMask");
		mask.AddComponent<UI2DSprite> ();
		mask.AddComponent<UIEventTrigger> ();
		Engine.RegisterPrefab (PoolManager.HudMaskFilePath, mask);
		// One icon prefab per row of the weapon table, each registered under that row's IconPrefab
		// path with a Weapon_Hero that has a Name label.
		foreach (WeaponData weapon in DataManager.Weapons.Objects) {
			GameObject icon = new GameObject ("WeaponIcon" + weapon.Id);
			icon.AddComponent<Weapon_Hero> ().nameLabel = Add<UILabel> (icon.transform, "Name");
			Engine.RegisterPrefab (weapon.IconPrefab, icon);
		}
		SimpleDialog dialog = Window<SimpleDialog> (HudType.PanelSimpleDialog);
		dialog.Mask = Child (dialog.transform, "Mask").gameObject;
		dialog.bg = Child (dialog.transform, "Bg");
		dialog.OtherTransform = Child (dialog.transform, "Other");
		GameObject upgrade = new GameObject ("Upgrade");
		Add<UILabel> (upgrade.transform, "Level");
		Engine.RegisterPrefab ("Hud/SimpleDialogItem/Upgrade", upgrade);

		BattleStatsPanelController stats = Window<BattleStatsPanelController> (HudType.PanelBattleStats);
		stats.touchButton = Child (stats.transform, "Touch").gameObject;
		stats.goldPanel = Add<BattleStatsPanelGold> (stats.transform, "Gold");
		stats.losePanel = Add<BattleStatsPanelLose> (stats.transform, "Lose");
		BattleStatsPanelWin win = stats.winPanel = Add<BattleStatsPanelWin> (stats.transform, "Win");
		win.coinLabel = Add<UILabel> (win.transform, "Coin");
		win.expLabel = Add<UILabel> (win.transform, "Exp");
		win.playerLevel = Add<UILabel> (win.transform, "Level");
		win.playerExp = Add<UILabel> (win.transform, "PlayerExp");
		win.playerExpBar = Add<UISlider> (win.transform, "ExpBar");
		win.scoreIcons = Child (win.transform, "ScoreIcons");
		win.baoXiangEffect = Child (win.transform, "BaoXiang");
		// Score icons are named "1" to "5", which is why Main looks them up from "1". Chest
		// effects are named "0" to "4", and each holds an Animator on an "Anim" child.
		for (int i = 0; i < 5; i++) {
			Child (win.scoreIcons, (i + 1).ToString ());
			Add<Animator> (Child (win.baoXiangEffect, i.ToString ()), "Anim");
		}
		win.lootPos = Child (win.transform, "LootPos");
		win.lootFragmentUI = Add<LootFragmentUI> (win.lootPos, "Loot");
		// Each loot kind gets a Root child and a Text label; Main later prints the Text of the
		// kinds left active.
		foreach (string item in new[] { "WeaponLoot", "HeroLoot", "GoldLoot", "Gold1Loot", "LotteryLoot" }) {
			Transform loot = Child (win.lootFragmentUI.transform, item);
			Child (loot, "Root");
			Add<UILabel> (loot, "Text");
		}
		// All three result panels start hidden; Show turns on only the one that fits how the level
		// ended.
		foreach (Component panel in new Component[] { stats.goldPanel, stats.losePanel, win })
			panel.gameObject.SetActive (false);
	}

	/// <summary>A HUD button whose finger press and release call press and release on button, as the prefab wires it.</summary>
	static UIEventTrigger Finger (MonoBehaviour button, string press, string release) {
		// The EventDelegate targets a method by name on button. With release null, only a press is
		// wired, as the roll button uses.
		UIEventTrigger trigger = button.gameObject.AddComponent<UIEventTrigger> ();
		trigger.onPress.Add (new EventDelegate (button, press));
		if (release != null)
			trigger.onRelease.Add (new EventDelegate (button, release));
		return trigger;
	}

	static BattleUIController BuildBattle () {
		Hero hero = new GameObject ("Hero").AddComponent<Hero> ();
		hero.type = 100;
		hero.lifeBar = Add<LifeBar> (hero.transform, "LifeBar");
		hero.weaponMount = Child (hero.transform, "WeaponMount");
		new GameObject ("Battle").AddComponent<BattleScene> ().hero = hero;

		BattleUIController ui = new GameObject ("BattleUI").AddComponent<BattleUIController> ();
		Transform hud = ui.transform;
		ui.AmmoText = Add<UILabel> (hud, "Ammo");
		ui.rollButton = Add<RollButton> (hud, "Roll");
		Finger (ui.rollButton, "Press", null);
		Finger (Add<FireButton> (hud, "Fire"), "Press", "Release");
		ui.DaZhao_RollButton = Add<RollButton> (hud, "DaoSkill");
		ui.lootRewardBag = Child (hud, "Bag");
		Combo combo = Add<Combo> (hud, "Combo");
		combo.Bg = Add<TweenScale> (combo.transform, "Bg").gameObject;
		combo.Number = Add<UILabel> (combo.transform, "Number");
		// When the number's scale tween finishes, it calls OnComboTweenFinish on the combo.
		combo.Number.gameObject.AddComponent<TweenScale> ().onFinished.Add (new EventDelegate (combo, "OnComboTweenFinish"));
		combo.LianJi = Child (combo.transform, "LianJi");
		// LianJi gets three children named "0", "1" and "2".
		for (int i = 0; i < 3; i++)
			Child (combo.LianJi, i.ToString ());
		return ui;
	}

	public static void Main () {
		// A fixed seed makes anything drawn at random, such as loot, come out the same on every
		// run.
		UnityEngine.Random.InitState (7);
		GameRunningData data = GameRunningData.Instance;
		// These must be set before BuildBattle, because BattleScene.Awake reads LevelId when the
		// scene object is created, and its Start equips BattleHero.
		data.LevelId = 2;
		data.BattleHero = new BattleHeroData { HeroId = 1001, Weapons = { new BattleWeapon { WeaponId = 2001 } } };
		RegisterPrefabs ();
		BattleUIController ui = BuildBattle ();
		// One frame lets Start run, which equips the hero, so currWeaponData is set before it is
		// printed.
		Engine.Step (0.1f);
		Console.WriteLine ("Level {0} ({1}), hero {2} with {3}", data.LevelId, BattleScene.Instance.levelData.ZoneId_Index,
			DataManager.GetBaseHeroData (data.BattleHero.HeroId).Name, BattleScene.Instance.GetHero ().currWeaponData.Name);

		Console.WriteLine ("ammo at start {0}", ui.AmmoText.text);
		UIEventTrigger fire = ui.transform.Find ("Fire").GetComponent<UIEventTrigger> ();
		Combo combo = ui.GetComponentInChildren<Combo> ();
		SimInput.SetAxis ("Horizontal", 1);
		fire.OnPress (true);
		string shown = null;
		// There are about sixty steps of 0.1 seconds. The first ammo text is always printed; after
		// that, a change is printed only when the text starts with "0/" or "12/", so the log marks
		// empty and full.
		for (float t = 0; t < 6; t += 0.1f) {
			Engine.Step (0.1f);
			bool emptyOrFull = ui.AmmoText.text.StartsWith ("0/") || ui.AmmoText.text.StartsWith ("12/");
			if (ui.AmmoText.text != shown && (shown == null || emptyOrFull))
				Console.WriteLine ("{0,4:0.0}s ammo {1}", t, shown = ui.AmmoText.text);
			// Every step whose t falls between 1 and 1.5 seconds sends ADD_COMBO with an int of 3,
			// so the combo grows over several frames.
			if (t > 1 && t < 1.5f)
				Broadcast.BroadcastMsg.Instance.Broadcast<int> (MSG_HUD.ADD_COMBO.ToString (), 3);
			// Only a step whose t falls in this open window prints the combo. Because t
			// accumulates float steps, that is at most one step.
			if (t > 1.5f && t < 1.6f)
				Console.WriteLine ("{0,4:0.0}s combo shown {1}", t, combo.Number.text);
		}
		fire.OnPress (false);
		SimInput.SetAxis ("Horizontal", 0);
		Console.WriteLine ("released: fire {0}; after a pause the combo shows {1}, count {2}, best combo {3}", SimInput.GetAxis ("Fire"),
			combo.Bg.activeSelf, Combo.ComboCounter, BattleScene.Instance.maxCombo);
		// The roll trigger has only a press delegate, so a single frame after the press is enough
		// to see the hero's state change.
		ui.rollButton.GetComponent<UIEventTrigger> ().OnPress (true);
		Engine.Step (0.1f);
		Console.WriteLine ("roll pressed: hero {0}", BattleScene.Instance.GetHero ().heroState);

		// Complete opens the result window and shows its panels at once.
		BattleScene.Instance.Complete (true);
		BattleStatsPanelController stats = HudManager.Instance.GetOpenHud (HudType.PanelBattleStats).BaseWin as BattleStatsPanelController;
		float waited = 0;
		// The loop waits at most 30 simulated seconds for the continue button to appear; waited
		// then reports how long the result screen took.
		while (!stats.touchButton.activeSelf && waited < 30) {
			Engine.Step (0.1f);
			waited += 0.1f;
		}
		BattleStatsPanelWin win = stats.winPanel;
		Console.WriteLine ("Result screen after {0:0.0}s: coins {1}, experience {2}, level {3} ({4}), continue shown {5}",
			waited, win.coinLabel.text, win.expLabel.text, win.playerLevel.text, win.playerExp.text, stats.touchButton.activeSelf);
		string stars = string.Empty;
		// Stars come from the first three score icons, with "*" for active and "-" for inactive.
		// For example, two stars earned prints "**-".
		for (int i = 1; i <= 3; i++)
			stars += win.scoreIcons.Find (i.ToString ()).gameObject.activeSelf ? "*" : "-";
		Console.WriteLine ("stars {0}", stars);
		// Iterating a Transform visits only its direct children, here the five loot kinds.
		foreach (Transform loot in win.lootFragmentUI.transform) {
			if (loot.gameObject.activeSelf)
				Console.WriteLine ("loot {0} {1}", loot.name, loot.Find ("Text").GetComponent<UILabel> ().text);
		}
		// Player level falls back to 1 and experience to 0 when nothing has been saved under those
		// keys.
		Console.WriteLine ("saved: gold {0}, player level {1}, experience {2}, furthest level {3}", data.GoldSize,
			GameRunningData.LoadData (Pref_Key.Player_Level.ToString (), 1), GameRunningData.LoadData (Pref_Key.Player_Experience.ToString (), 0), data.CurrLevel);
	}
}
