// Stand-in for the game's rank server: accounts and one season's leaderboard (best score per player),
// kept in memory. Each request answers true with JSON text, or false with an error text when it is
// told to fail (Failing) or the player is unknown.
using System;
using System.Collections.Generic;
using System.Linq;

public static class GameServer {
	/// <summary>Names of the requests that fail ("Regist", "UpdateRank", "GetSeason").</summary>
	public static List<string> Failing = new List<string> ();
	/// <summary>Every request received, by name, in order.</summary>
	public static List<string> Requests = new List<string> ();
	/// <summary>When the season ends (UTC); no season runs once it is past, as when it is unset.</summary>
	public static DateTime SeasonEnd;
	static Dictionary<string, string> _names = new Dictionary<string, string> ();
	static Dictionary<string, int> _best = new Dictionary<string, int> ();

	public static bool Regist (string name, out string answer) {
		string uid = (_names.Count + 1).ToString ();
		if (!Receive ("Regist", null, out answer))
			return false;
		_names [uid] = name;
		answer = "{\"uid\":\"" + uid + "\"}";
		return true;
	}

	public static bool UpdateRank (string uid, int score, out string answer) {
		if (!Receive ("UpdateRank", uid, out answer))
			return false;
		_best [uid] = Math.Max (score, _best.ContainsKey (uid) ? _best [uid] : 0);
		answer = Row (uid);
		return true;
	}

	/// <summary>The player's row, the top 20 and the season's end in milliseconds; {} when no season runs.</summary>
	public static bool GetSeason (string uid, out string answer) {
		if (!Receive ("GetSeason", uid, out answer))
			return false;
		answer = SeasonEnd <= DateTime.UtcNow ? "{}" : "{\"myRank\":" + Row (uid) + ",\"list\":["
			+ string.Join (",", _best.OrderByDescending (p => p.Value).Take (20).Select (p => Row (p.Key)))
			+ "],\"endTime\":" + (long)(SeasonEnd - DateTime.UnixEpoch).TotalMilliseconds + "}";
		return true;
	}

	static bool Receive (string request, string uid, out string answer) {
		Requests.Add (request);
		answer = "{\"error\":\"" + request + " failed\"}";
		return !Failing.Contains (request) && (uid == null || _names.ContainsKey (uid));
	}

	/// <summary>A player's row; ties share a rank.</summary>
	static string Row (string uid) {
		int score = _best.ContainsKey (uid) ? _best [uid] : 0;
		return "{\"rank\":" + (1 + _best.Values.Count (s => s > score)) + ",\"uid\":\"" + uid + "\",\"name\":\"" + _names [uid] + "\",\"score\":" + score + "}";
	}
}
