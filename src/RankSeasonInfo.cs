using System;
using System.Collections.Generic;

/// <summary>
/// A season's leaderboard: the player's own row, the top rows and when the season ends.
/// </summary>
public class RankSeasonInfo {
	public RankBean myRank;
	public List<RankBean> Ranklist = new List<RankBean> ();
	public DateTime EndTime;
}

/// <summary>
/// One leaderboard row; _id is the rank.
/// </summary>
public class RankBean {
	public int _id;
	public string _uid;
	public string _name;
	public int _score;
	public string _extra;

	public RankBean (int rank, string uid, string name, int score, string extra) {
		_id = rank;
		_uid = uid;
		_name = name;
		_score = score;
		_extra = extra;
	}

	public RankBean (string name, int score) : this (0, string.Empty, name, score, string.Empty) {
	}
}
