public static class MedalControler {
	/// <summary>Counts today's cleared levels for the daily task, under a key stamped with the date.</summary>
	public static void RefreshLevelCountDailyTask (LevelData levelData) {
		string key = Pref_Key.LevelCountDaily.ToString () + ServerTime.Instance.GetTime ().ToString ("yyyyMMdd");
		GameRunningData.SaveData (key, GameRunningData.LoadData (key, 0) + 1);
	}
}
