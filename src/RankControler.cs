using System.Collections.Generic;

public static class RankControler {
	/// <summary>Season achievements (ids over 100) the bean's score has reached and the player has not yet received; none before the player has a row.</summary>
	public static List<AchievementData> GetAllAchievementDataShouldShow (RankBean bean) {
		List<AchievementData> due = new List<AchievementData> ();
		foreach (AchievementData a in DataManager.Achievements.Objects) {
			if (bean != null && a.Id > 100 && bean._score >= a.Score && !GameRunningData.Instance.ReceivedAchievement.Contains (a.Id))
				due.Add (a);
		}
		return due;
	}
}
