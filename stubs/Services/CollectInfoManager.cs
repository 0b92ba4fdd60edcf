// Stand-in for the analytics SDK: records each event it is sent, in order.
using System.Collections.Generic;

public static class CollectInfoManager {
	public static List<string> Events = new List<string> ();

	public static void LevelComplete (string[] param) {
		Events.Add ("LevelComplete:" + string.Join (",", param));
	}

	public static void LevelFailed (string[] param) {
		Events.Add ("LevelFailed:" + string.Join (",", param));
	}

	public static void WorldBossGetGold (string levelId, int bossLifeStage) {
		Events.Add ("WorldBossGetGold:" + levelId + "," + bossLifeStage);
	}
}
