/*
 * Reads and sets Unity's global Time.timeScale, which scales Time.deltaTime everywhere.
 */
using UnityEngine;

public static class TimeManager {
	public static float GetTimeScale () {
		return Time.timeScale;
	}

	public static void SetTimeScale (float scale) {
		Time.timeScale = scale;
	}
}
