/*
 * Converts between DateTime and milliseconds since the Unix epoch, moving to UTC before
 * subtracting and back to local time after adding, and gives a lazily created ServerTime that
 * reads the device's local clock.
 */
using System;

public static class DateTimeExtension {
	static readonly DateTime Epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>Milliseconds since 1970-01-01 UTC.</summary>
	public static long currenttimemillis (this DateTime time) {
		return (long)(time.ToUniversalTime () - Epoch).TotalMilliseconds;
	}

	public static DateTime ConvertLongDateTime (long millis) {
		return Epoch.AddMilliseconds (millis).ToLocalTime ();
	}
}

public class ServerTime {
	static ServerTime _instance;

	public static ServerTime Instance {
		get {
			if (_instance == null)
				_instance = new ServerTime ();
			return _instance;
		}
	}

	public DateTime GetTime () {
		return DateTime.Now;
	}
}
