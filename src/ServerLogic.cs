using System;

public class ServerLogic {
	static ServerLogic _instance;
	/// <summary>The server's answer to the last successful score update.</summary>
	public string serviceUpdateRankData;

	public static ServerLogic Instance {
		get {
			if (_instance == null)
				_instance = new ServerLogic ();
			return _instance;
		}
	}

	public void UpdateRankInfo (RankBean bean, Action<string> onSuccess, Action<string> onFail) {
	}

	public void GetRankSeasonInfo (string uid, Action<string> onSuccess, Action<string> onFail) {
	}
}
