using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's progress, kept as JSON in PlayerPrefs; single values sit in PlayerPrefs under their
/// own keys.
/// </summary>
public class GameRunningData {
	/// <summary>Plays a training type or a hard level allows before it is used up.</summary>
	public const int StartingPlayCount = 3;

	static GameRunningData _instance;

	public int GoldSize;
	public int CurrLevel;
	public int CurrLevel_Hard;
	public int LevelId;
	public bool isGuide;
	/// <summary>Stars of each level: passed, life kept, combo reached.</summary>
	public Dictionary<int, bool[]> LevelScore = new Dictionary<int, bool[]> ();
	public List<int> TJLScore = new List<int> ();
	public List<int> FinishedGuideZoneID = new List<int> ();
	public List<int> ReceivedAchievement = new List<int> ();
	public int AchievementKill;
	public int AchievementBoss;
	public float AchievementPlayTime;
	public int AchievementWeaponUpgrades;
	public int AchievementHeroUpgrades;
	public BattleHeroData BattleHero = new BattleHeroData ();
	public List<BattleHeroData> BattleAllPartners = new List<BattleHeroData> ();
	/// <summary>Owned heroes and weapons by base id, with their star.</summary>
	public Dictionary<string, int> HeroStars = new Dictionary<string, int> ();
	public Dictionary<string, int> WeaponStars = new Dictionary<string, int> ();
	/// <summary>Fragment counts by fragment id.</summary>
	public Dictionary<string, int> Fragments = new Dictionary<string, int> ();
	public int Lottery;

	public static GameRunningData Instance {
		get {
			if (_instance == null)
				_instance = LoadInstance ();
			return _instance;
		}
	}

	/// <summary>The saved fields: LitJson on the whole object would also follow the static Instance.</summary>
	static readonly FieldInfo[] Fields = typeof(GameRunningData).GetFields (BindingFlags.Public | BindingFlags.Instance);

	static GameRunningData LoadInstance () {
		string json = PlayerPrefs.GetString (Pref_Key.GameRunningData.ToString (), string.Empty);
		if (string.IsNullOrEmpty (json))
			return new GameRunningData ();
		// LitJson reads only string keys, so LevelScore is taken out and read on its own.
		JsonData data = JsonMapper.ToObject (json);
		Dictionary<int, bool[]> levelScore = null;
		if (data.Keys.Contains ("LevelScore")) {
			levelScore = (Dictionary<int, bool[]>)FromJson (data ["LevelScore"].ToJson (), typeof(Dictionary<int, bool[]>));
			((IDictionary)data).Remove ("LevelScore");
		}
		GameRunningData loaded = JsonMapper.ToObject<GameRunningData> (data.ToJson ());
		if (levelScore != null)
			loaded.LevelScore = levelScore;
		return loaded;
	}

	public static void Save () {
		Dictionary<string, object> values = new Dictionary<string, object> ();
		foreach (FieldInfo f in Fields)
			values [f.Name] = f.GetValue (Instance);
		PlayerPrefs.SetString (Pref_Key.GameRunningData.ToString (), JsonMapper.ToJson (values));
		PlayerPrefs.Save ();
	}

	public static T LoadData<T> (string key, T defaultValue = default(T)) {
		if (!PlayerPrefs.HasKey (key))
			return defaultValue;
		return (T)Convert.ChangeType (PlayerPrefs.GetString (key), typeof(T), CultureInfo.InvariantCulture);
	}

	public static void SaveData<T> (string key, T value) {
		PlayerPrefs.SetString (key, Convert.ToString (value, CultureInfo.InvariantCulture));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// An object saved with Save&lt;T&gt;, or null when none is saved.
	/// </summary>
	public static T Load<T> (string key) {
		if (!PlayerPrefs.HasKey (key))
			return default(T);
		return (T)FromJson (PlayerPrefs.GetString (key), typeof(T));
	}

	public static void Save<T> (string key, T value) {
		PlayerPrefs.SetString (key, JsonMapper.ToJson (value));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Reads JSON into type; a dictionary with int keys is read with string keys and converted.
	/// </summary>
	static object FromJson (string json, Type type) {
		if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(Dictionary<,>) && type.GetGenericArguments () [0] == typeof(int)) {
			Type valueType = type.GetGenericArguments () [1];
			IDictionary byName = (IDictionary)JsonMapper.ToObject (json, typeof(Dictionary<,>).MakeGenericType (typeof(string), valueType));
			IDictionary byId = (IDictionary)Activator.CreateInstance (type);
			foreach (DictionaryEntry entry in byName) {
				byId.Add (int.Parse ((string)entry.Key), entry.Value);
			}
			return byId;
		}
		return JsonMapper.ToObject (json, type);
	}

	public static int GetTJLTypeCount (int type) {
		return LoadData (Pref_Key.TJLCount.ToString () + type, StartingPlayCount);
	}

	public static void SaveTJLTypeCountData (int type, int delta) {
		SaveData (Pref_Key.TJLCount.ToString () + type, GetTJLTypeCount (type) + delta);
	}

	public static void SaveHardLevelCount (int levelId, int delta) {
		string key = Pref_Key.HardLevelCount.ToString () + levelId;
		SaveData (key, LoadData (key, StartingPlayCount) + delta);
	}
}

/// <summary>
/// A hero taken into battle: its id, the slot it is equipped in (-1 none) and its weapons.
/// </summary>
public class BattleHeroData {
	public int HeroId;
	public int EquipIndex;
	public List<BattleWeapon> Weapons = new List<BattleWeapon> ();
}

public class BattleWeapon {
	public int WeaponId;
	public int Ammo;
	public int AmmoBox;
}
