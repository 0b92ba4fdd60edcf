/*
 * Tests the saved game data: experience turning into levels, the per-type and per-level play
 * counters, the singleton's save and reload round trip, and table rows parsed from data files.
 * Each test reads and writes through GameRunningData's key-based LoadData and SaveData, so a value
 * written by one call is what later calls read back. The reload test clears the private static
 * singleton field so that the next Instance access must build a fresh object from what was saved.
 * The last test walks every level row and checks that its spawner table and street row exist.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DataTests : TestWorld {
	/// <summary>
	/// When nothing is saved yet, level defaults to 1 and experience to 0, which is a fresh player.
	/// </summary>
	static int Level () { return GameRunningData.LoadData (Pref_Key.Player_Level.ToString (), 1); }
	static int Exp () { return GameRunningData.LoadData (Pref_Key.Player_Experience.ToString (), 0); }

	[Fact]
	public void ExperienceRaisesLevelKeepsRestAndStopsAt60 () {
		int upgrades = 0;
		// Counts LEVEL_UPGRADE broadcasts. The checks below expect one broadcast per grant, even
		// when a single grant crosses two levels.
		Broadcast.BroadcastMsg.Instance.AddListener (MSG_HUD.LEVEL_UPGRADE.ToString (), () => upgrades++);
		// Level 1 needs 100, level 2 needs 200: 350 passes both and keeps 50.
		Util.GetItem (Item_Type.Experience, 0, 350, false);
		Assert.Equal (3, Level ());
		Assert.Equal (50, Exp ());
		Assert.Equal (1, upgrades);
		// Below the next threshold (300) nothing is raised; 0 grants nothing.
		Util.GetItem (Item_Type.Experience, 0, 200, false);
		Util.GetItem (Item_Type.Experience, 0, 0, false);
		Assert.Equal (3, Level ());
		Assert.Equal (250, Exp ());
		Assert.Equal (1, upgrades);
		// Level 59 needs 5900: far more reaches 60 and no further.
		GameRunningData.SaveData (Pref_Key.Player_Level.ToString (), 59);
		GameRunningData.SaveData (Pref_Key.Player_Experience.ToString (), 0);
		Util.GetItem (Item_Type.Experience, 0, 100000, false);
		Assert.Equal (60, Level ());
		// Only the level-59 threshold is spent: 100000 - 5900 = 94100. At 60 the rest is kept
		// instead of raising the level further.
		Assert.Equal (94100, Exp ());
		Assert.Equal (2, upgrades);
	}

	[Fact]
	public void PlayCountsGoDownAndUpPerTypeAndLevel () {
		// StartingPlayCount is what a counter reads before anything is saved, so every expected
		// value here is relative to it.
		int start = GameRunningData.StartingPlayCount;
		// Type 1 goes down by one, type 2 is left alone and Endless goes up, so each type keeps
		// its own count.
		GameRunningData.SaveTJLTypeCountData (1, -1);
		GameRunningData.SaveTJLTypeCountData (EntranceTraningType.Endless, 1);
		Assert.Equal (start - 1, GameRunningData.GetTJLTypeCount (1));
		Assert.Equal (start, GameRunningData.GetTJLTypeCount (2));
		Assert.Equal (start + 1, GameRunningData.GetTJLTypeCount (EntranceTraningType.Endless));

		// Hard-level counts are stored under the key name followed by the level id, e.g.
		// "HardLevelCount20003"; two decrements there give start - 2.
		string key = Pref_Key.HardLevelCount.ToString ();
		GameRunningData.SaveHardLevelCount (20003, -1);
		GameRunningData.SaveHardLevelCount (20003, -1);
		GameRunningData.SaveHardLevelCount (20004, 1);
		Assert.Equal (start - 2, GameRunningData.LoadData (key + 20003, 0));
		Assert.Equal (start + 1, GameRunningData.LoadData (key + 20004, 0));
	}

	[Fact]
	public void SavedStateComesBackAfterReload () {
		GameRunningData data = GameRunningData.Instance;
		// One value of each stored shape is set: ints, a bool, a dictionary of bool arrays, int
		// lists, a float, a nested hero with weapons, and fragments.
		data.GoldSize = 1234;
		data.CurrLevel = 3;
		data.isGuide = true;
		data.LevelScore [1] = new[] { true, false, true };
		data.LevelScore [20003] = new[] { true, true, false };
		data.TJLScore.Add (10101);
		data.FinishedGuideZoneID.Add (8);
		data.AchievementPlayTime = 1.5f;
		data.BattleHero.HeroId = 1001;
		data.BattleHero.Weapons.Add (new BattleWeapon { WeaponId = 2002, Ammo = 30, AmmoBox = 2 });
		// Fragments go in through GetItem rather than the field, and come back keyed by the string
		// "20021".
		Util.GetItem (Item_Type.WeaponFragment, 20021, 2, false);
		GameRunningData.Save<Dictionary<int, int>> (Pref_Key.GoldLevel_Record.ToString (), new Dictionary<int, int> { { 10101, 800 } });

		// Nulling the private _instance forces Instance to rebuild from storage. Without this
		// step, loaded would be the same object and the checks below would prove nothing.
		typeof(GameRunningData).GetField ("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		GameRunningData loaded = GameRunningData.Instance;
		Assert.NotSame (data, loaded);
		Assert.Equal (1234, loaded.GoldSize);
		Assert.Equal (3, loaded.CurrLevel);
		Assert.True (loaded.isGuide);
		Assert.Equal (new[] { true, false, true }, loaded.LevelScore [1]);
		Assert.Equal (new[] { true, true, false }, loaded.LevelScore [20003]);
		Assert.Equal (new[] { 10101 }, loaded.TJLScore);
		Assert.Equal (new[] { 8 }, loaded.FinishedGuideZoneID);
		Assert.Equal (1.5f, loaded.AchievementPlayTime);
		Assert.Equal (1001, loaded.BattleHero.HeroId);
		Assert.Equal (30, loaded.BattleHero.Weapons [0].Ammo);
		Assert.Equal (2, loaded.Fragments ["20021"]);
		Assert.Equal (800, GameRunningData.Load<Dictionary<int, int>> (Pref_Key.GoldLevel_Record.ToString ()) [10101]);
		// Loading a key that was never saved returns null rather than throwing.
		Assert.Null (GameRunningData.Load<Dictionary<int, int>> ("Absent"));
	}

	[Fact]
	public void RowsParseEachColumnTypeAndAreFoundByKey () {
		// Row 2 covers an int, a plain string, a comma-separated string and a float column.
		LevelData level = DataManager.Levels.GetObject (2);
		Assert.Equal (1, level.Type);
		Assert.Equal ("1-1", level.ZoneId_Index);
		Assert.Equal ("3001,3002", level.QuestObjectiveTarget);
		Assert.Equal (0.5f, level.ScoreLife);
		// The indexer returns the same cached row object as GetObject.
		Assert.Same (level, DataManager.Levels [2]);
		Assert.Null (DataManager.Levels.GetObject (999));

		// HUD rows are keyed by the HudType name string, not by a number.
		HudCsvData tousu = DataManager.HudCsvDatas.GetObject (HudType.PanelTouSu.ToString ());
		Assert.Equal (2, tousu.Level);
		Assert.True (tousu.HasMask && tousu.MaskClose);
		Assert.Equal (0.6f, tousu.MaskAlpha);
		Assert.False (DataManager.HudCsvDatas.GetObject ("PausePanel").MaskClose);
		Assert.Null (DataManager.HudCsvDatas.GetObject ("Nope"));
	}

	[Fact]
	public void EveryLevelHasSpawnersAndStreetObjects () {
		foreach (LevelData level in DataManager.Levels.Objects) {
			// Hard-survival levels map to a shared spawner id through GeHardLevelSpawnID; all
			// other levels use their own id.
			int spawnLevel = level.Type == (int)Game.LevelType.HardSurvival ? Util.GeHardLevelSpawnID (level.Id) : level.Id;
			Assert.NotEmpty (DataManager.GetLevelSpawners (spawnLevel).Objects);
			Assert.Contains (DataManager.StaticStreetData.Objects, s => s.StreetId == level.StreetId);
		}
	}
}
