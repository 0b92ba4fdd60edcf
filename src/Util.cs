using System.Collections.Generic;
using UnityEngine;

public static class Util {
	public const int MaxPlayerLevel = 60;

	/// <summary>The loading step that ShowTime logs under.</summary>
	public static string saveFileName = string.Empty;
	static float _stepStart;

	/// <summary>
	/// Grants an item; amount 0 grants nothing. showDialog shows it in the SimpleDialog.
	/// </summary>
	public static void GetItem (Item_Type type, int id, int amount, bool showDialog) {
		if (amount == 0)
			return;
		GameRunningData data = GameRunningData.Instance;
		switch (type) {
		case Item_Type.Experience:
			AddExperience (amount);
			break;
		case Item_Type.Gold:
			data.GoldSize += amount;
			break;
		case Item_Type.CharacterFragment:
		case Item_Type.WeaponFragment:
			int owned;
			data.Fragments.TryGetValue (id.ToString (), out owned);
			data.Fragments [id.ToString ()] = owned + amount;
			break;
		case Item_Type.Lottery:
			data.Lottery += amount;
			break;
		case Item_Type.Character:
		case Item_Type.Weapon:
			// A new hero or weapon starts at star 1; one already owned keeps its star.
			Dictionary<string, int> stars = type == Item_Type.Weapon ? data.WeaponStars : data.HeroStars;
			if (!stars.ContainsKey (id.ToString ()))
				stars [id.ToString ()] = 1;
			break;
		}
		GameRunningData.Save ();
		if (showDialog) {
			SimpleDialog dialog = HudManager.Instance.OpenHud (HudType.PanelSimpleDialog, false).BaseWin as SimpleDialog;
			dialog.ShowItem (type, id, amount);
		}
	}

	/// <summary>
	/// Experience counts within the current level: each PlayerUpgrades threshold reached raises the
	/// level and keeps the rest, up to MaxPlayerLevel.
	/// </summary>
	static void AddExperience (int amount) {
		int exp = GameRunningData.LoadData (Pref_Key.Player_Experience.ToString (), 0) + amount;
		int level = GameRunningData.LoadData (Pref_Key.Player_Level.ToString (), 1);
		int oldLevel = level;
		while (level < MaxPlayerLevel) {
			PlayerUpgradesData upgrade = DataManager.PlayerUpgrades.GetObject (level);
			if (upgrade == null || exp < upgrade.Experience)
				break;
			exp -= upgrade.Experience;
			level++;
		}
		GameRunningData.SaveData (Pref_Key.Player_Experience.ToString (), exp);
		GameRunningData.SaveData (Pref_Key.Player_Level.ToString (), level);
		if (level > oldLevel)
			Broadcast.BroadcastMsg.Instance.Broadcast (MSG_HUD.LEVEL_UPGRADE.ToString ());
	}

	/// <summary>The training type of a gold level: its hundreds digit.</summary>
	public static int GetTJLType (int levelId) {
		return levelId % 1000 / 100;
	}

	// Star ids: a hero's or weapon's star id is its base id * 10 + the star it has (0 when not
	// owned); GetLevel and GetWeaponHeroLevelID read the star back.
	public static int GetCurMaxStarID (bool isWeapon, int id) {
		Dictionary<string, int> stars = isWeapon ? GameRunningData.Instance.WeaponStars : GameRunningData.Instance.HeroStars;
		int star;
		stars.TryGetValue (id.ToString (), out star);
		return id * 10 + star;
	}

	public static int GetLevel (int starId) {
		return starId % 10;
	}

	public static int GetWeaponHeroLevelID (int starId) {
		return GetLevel (starId);
	}

	public static bool IsHaveHero (int id) {
		return GameRunningData.Instance.HeroStars.ContainsKey (id.ToString ());
	}

	public static bool IsHaveWeapon (int id) {
		return GameRunningData.Instance.WeaponStars.ContainsKey (id.ToString ());
	}

	/// <summary>A hard level's id is its normal level's id + 20000; it reuses that level's spawners.</summary>
	public static int GeHardLevelSpawnID (int levelId) {
		return levelId - 20000;
	}

	public static string ToPercentage (float value) {
		return Mathf.RoundToInt (value * 100) + "%";
	}

	public static string ToTimeMinutes (int seconds) {
		return string.Format ("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
	}

	/// <summary>The number in Chinese numerals (1 to 99), as zone names show it.</summary>
	public static string NumToString (int num) {
		const string digits = "零一二三四五六七八九";
		if (num < 10)
			return digits [num].ToString ();
		string tens = num / 10 == 1 ? string.Empty : digits [num / 10].ToString ();
		return tens + "十" + (num % 10 == 0 ? string.Empty : digits [num % 10].ToString ());
	}

	/// <summary>
	/// Opens the guide window and starts the zone, unless the zone is finished.
	/// </summary>
	public static void OpenGuide (int zoneId) {
		if (GameRunningData.Instance.FinishedGuideZoneID.Contains (zoneId))
			return;
		GuideUIControler guide = HudManager.Instance.OpenHud (HudType.PanelGuide, false).BaseWin as GuideUIControler;
		guide.StartGuideZoneByID (zoneId);
	}

	/// <summary>
	/// An empty tag starts timing a loading step; a tag logs how long the step took.
	/// </summary>
	public static void ShowTime (string tag) {
		if (string.IsNullOrEmpty (tag)) {
			_stepStart = Time.realtimeSinceStartup;
			return;
		}
		Debug.Log (saveFileName + " " + tag + ": " + (Time.realtimeSinceStartup - _stepStart) + "s");
	}

	public static int[] GetIntArrayFromString (string text, char separator) {
		List<int> values = new List<int> ();
		foreach (string part in text.Split (separator)) {
			if (part.Trim ().Length > 0)
				values.Add (int.Parse (part.Trim ()));
		}
		return values.ToArray ();
	}

	public static float[] GetFloatArrayFromString (string text, char separator) {
		List<float> values = new List<float> ();
		foreach (string part in text.Split (separator)) {
			if (part.Trim ().Length > 0)
				values.Add (float.Parse (part.Trim (), System.Globalization.CultureInfo.InvariantCulture));
		}
		return values.ToArray ();
	}
}
