public static class MedalControler {
	/// <summary>Counts today's cleared levels for the daily task.</summary>
	public static void RefreshLevelCountDailyTask (LevelData levelData) {
	}
}
