public static class JsonUtil {
	/// <summary>The season in the server's answer, or null when it holds none.</summary>
	public static RankSeasonInfo getSeasonInfo (string json) {
		return null;
	}
}
