/*
 * Parses a server rank answer with LitJson into a RankSeasonInfo: the player's own row, the list
 * rows, and the end time read as epoch milliseconds and turned to local time.
 */
using LitJson;

public static class JsonUtil {
	/// <summary>The season in the server's answer, or null when it holds none.</summary>
	public static RankSeasonInfo getSeasonInfo (string json) {
		JsonData data = JsonMapper.ToObject (json);
		if (!data.Keys.Contains ("endTime"))
			return null;
		RankSeasonInfo info = new RankSeasonInfo ();
		info.myRank = Bean (data ["myRank"]);
		foreach (JsonData row in data ["list"])
			info.Ranklist.Add (Bean (row));
		info.EndTime = DateTimeExtension.ConvertLongDateTime ((long)data ["endTime"]);
		return info;
	}

	static RankBean Bean (JsonData row) {
		return new RankBean ((int)row ["rank"], (string)row ["uid"], (string)row ["name"], (int)row ["score"], string.Empty);
	}
}
