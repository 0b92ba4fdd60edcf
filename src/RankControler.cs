using System.Collections.Generic;

public static class RankControler {
	/// <summary>Season achievements the player has reached and not yet received.</summary>
	public static List<AchievementData> GetAllAchievementDataShouldShow (RankBean bean) {
		return new List<AchievementData> ();
	}
}
