/*
 * Builds each data table the first time it is asked for and caches it under its file name. Each
 * property names its own file. Level spawners get a separate table per level, such as
 * "LevelSpawner_2" for level 2. LoadAllCsv clears the cache, so the next request reads the files
 * again.
 */
using System.Collections.Generic;

/// <summary>
/// The game's data tables, each loaded from Resources/Csv on first use.
/// </summary>
public static class DataManager {
	static Dictionary<string, object> _tables = new Dictionary<string, object> ();

	static CsvTable<T> Table<T> (string name) where T : new() {
		object table;
		if (!_tables.TryGetValue (name, out table)) {
			// A missing file still yields an empty table, and that table is cached, so it is not
			// looked for again until LoadAllCsv.
			table = new CsvTable<T> (name);
			_tables [name] = table;
		}
		// The cache is keyed by name only. Asking for a name already loaded with another row type
		// throws an InvalidCastException here.
		return (CsvTable<T>)table;
	}

	public static CsvTable<LevelData> Levels { get { return Table<LevelData> ("Levels"); } }
	public static CsvTable<LevelRewardData> LevelRewads { get { return Table<LevelRewardData> ("LevelRewards"); } }
	public static CsvTable<PlayerUpgradesData> PlayerUpgrades { get { return Table<PlayerUpgradesData> ("PlayerUpgrades"); } }
	public static CsvTable<ZombieData> Zombies { get { return Table<ZombieData> ("Zombies"); } }
	public static CsvTable<HeroData> Heroes { get { return Table<HeroData> ("Heroes"); } }
	public static CsvTable<WeaponData> Weapons { get { return Table<WeaponData> ("Weapons"); } }
	public static CsvTable<GiftData> Gifts { get { return Table<GiftData> ("Gifts"); } }
	public static CsvTable<EndlessLevelData> EndlessLevels { get { return Table<EndlessLevelData> ("EndlessLevels"); } }
	public static CsvTable<PlayerNameData> PlayerNames { get { return Table<PlayerNameData> ("PlayerNames"); } }
	public static CsvTable<GuideData> GuideDatas { get { return Table<GuideData> ("Guides"); } }
	public static CsvTable<GuideCharacterData> GuideCharacterDatas { get { return Table<GuideCharacterData> ("GuideCharacters"); } }
	public static CsvTable<GuideCameraData> GuideCameraDatas { get { return Table<GuideCameraData> ("GuideCameras"); } }
	public static CsvTable<HudCsvData> HudCsvDatas { get { return Table<HudCsvData> ("Huds"); } }
	public static CsvTable<Preload> PreloadDatas { get { return Table<Preload> ("Preloads"); } }
	public static CsvTable<StaticStreetData> StaticStreetData { get { return Table<StaticStreetData> ("StaticStreets"); } }
	public static CsvTable<StreetData> StreetDatas { get { return Table<StreetData> ("Streets"); } }
	public static CsvTable<StateData> States { get { return Table<StateData> ("States"); } }
	public static CsvTable<AchievementData> Achievements { get { return Table<AchievementData> ("Achievements"); } }

	public static CsvTable<LevelSpawnerData> GetLevelSpawners (int levelId) {
		return Table<LevelSpawnerData> ("LevelSpawner_" + levelId);
	}

	public static HeroData GetBaseHeroData (int id) {
		// The id is looked up as text, so 1001 matches a row whose first cell is "1001". An absent
		// id gives null.
		return Heroes.GetObject (id);
	}

	public static WeaponData GetBaseWeaponData (int id) {
		return Weapons.GetObject (id);
	}

	/// <summary>
	/// Drops every loaded table, so each is read again from its file on next use.
	/// </summary>
	public static void LoadAllCsv () {
		// Tables already handed out stay with their holders and keep the data they were loaded
		// with.
		_tables.Clear ();
	}
}
