/*
 * Tests the endless-mode ranking window against a simulated GameServer: registration, score
 * upload, the season list, failure dialogs, play counts and the season countdown. World builds the
 * window prefab by hand, seeds the server with ranked players and then clears the request log, so
 * each test sees only the requests made by its own open. Open closes the window before opening it
 * again, so each call goes through a fresh open. Tests then advance the engine with Step or Run
 * and read the labels, the request log and the saved prefs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests : TestWorld {
	/// <summary>
	/// Ten days ahead at UTC midnight, so the season is still running in every test and its epoch
	/// seconds are a whole number.
	/// </summary>
	static readonly DateTime SeasonEnd = DateTime.UtcNow.Date.AddDays (10);

	/// <summary>Registers the window prefabs, starts the season with `others` players P1.. scoring 100 apart and, when registered, gives the player account "Me".</summary>
	static void World (int others, bool registered = false) {
		EndlessUIControler e = Window<EndlessUIControler> (HudType.PanelEndLess);
		Transform t = e.transform;
		e.RankGridparent = Child (Make<UIPanel> ("List", t).transform, "Grid");
		e.m_MyRank = Make<UILabel> ("Rank", t);
		e.m_MyFighting = Make<UILabel> ("Score", t);
		e.m_MyCeng = Make<UILabel> ("Floor", t);
		e.levelCount = Make<UILabel> ("Count", t);
		e.levelCountIsZero = Child (t, "Zero").gameObject;
		e.dailyPrompt = Child (t, "Daily").gameObject;
		e.gloryPrompt = Child (t, "Glory").gameObject;
		e.mStreetItem = Make<StreetItem> ("Street", t);
		e.mStreetItem.nameLabel = Make<UILabel> ("Name", e.mStreetItem.transform);
		Window<DialogUIControl> (HudType.PanelDialog).contentLabel = Make<UILabel> ("Text", null);
		RankItem item = Make<RankItem> ("RankItem");
		item.rankLabel = Make<UILabel> ("Rank", item.transform);
		item.nameLabel = Make<UILabel> ("Name", item.transform);
		item.scoreLabel = Make<UILabel> ("Score", item.transform);
		// Rank rows are pooled from this path, so the prefab must be registered before the list
		// fills.
		Engine.RegisterPrefab (PoolManager.RankItemFilePath, item.gameObject);
		RegisterMask ();
		GameServer.SeasonEnd = SeasonEnd;
		string answer;
		for (int i = 1; i <= others; i++) {
			GameServer.Regist ("P" + i, out answer);
			// Player i gets uid i and score i * 100, so P25 with 2500 ranks first.
			GameServer.UpdateRank (i.ToString (), i * 100, out answer);
		}
		if (registered) {
			GameServer.Regist ("Me", out answer);
			// The player takes the next uid after the seeded players, so the server treats them as
			// already registered.
			UserAccount.Instance.UID = (others + 1).ToString ();
			UserAccount.Instance.UName = "Me";
		}
		// Clears the requests made during setup so that only the window's own requests are
		// counted.
		GameServer.Requests.Clear ();
	}

	static EndlessUIControler Open () {
		HudManager.Instance.CloseHud (HudType.PanelEndLess);
		return (EndlessUIControler)HudManager.Instance.OpenHud (HudType.PanelEndLess).BaseWin;
	}

	static string[] Labels (Transform row) {
		return row.GetComponentsInChildren<UILabel> ().Select (l => l.text).ToArray ();
	}

	static DialogUIControl Dialog () {
		HudBase hud = HudManager.Instance.GetOpenHud (HudType.PanelDialog);
		return hud == null ? null : (DialogUIControl)hud.BaseWin;
	}

	[Fact]
	public void FirstOpenRegistersSendsTheScoreOnceAndListsTheSeason () {
		World (25);
		GameRunningData.SaveData (Pref_Key.EndlessLevel.ToString (), 7);
		int answers = 0;
		Broadcast.BroadcastMsg.Instance.AddListener (MSG_HUD.REQUEST_FINISH.ToString (), () => answers++);
		EndlessUIControler e = Open ();
		// Rows are added over successive frames: one row at 0.03 s, still one at 0.07 s, and a
		// second by 0.09 s.
		for (int i = 0; i < 3; i++)
			Engine.Step (0.01f);
		Transform grid = e.RankGridparent;
		Assert.Equal (1, grid.childCount);
		Engine.Step (0.04f);
		Assert.Equal (1, grid.childCount);
		Engine.Step (0.02f);
		Assert.Equal (2, grid.childCount);
		Run (2);
		UserAccount me = UserAccount.Instance;
		// An unregistered player is given uid 26, the one after the 25 seeded players, and it is
		// saved as [uid, name].
		Assert.Equal ("26", me.UID);
		Assert.Equal (new[] { "26", me.UName }, GameRunningData.Load<string[]> (Pref_Key.UserAccount.ToString ()));
		Assert.Equal (new[] { "Regist", "UpdateRank", "GetSeason" }, GameServer.Requests);
		Assert.Equal (3, answers);
		// Rank 26 because a score of 0 is below all 25 players; floor 7 comes from the saved
		// EndlessLevel.
		Assert.Equal (new[] { "26", "0", "7" }, new[] { e.m_MyRank.text, e.m_MyFighting.text, e.m_MyCeng.text });
		// 22 rows: the top 20, one blank separator row, then the player's own row. The 20th row is
		// P6 with 25 - 19 = 6 hundred points.
		Assert.Equal (22, grid.childCount);
		Assert.Equal (new[] { "1", "P25", "2500" }, Labels (grid.GetChild (0)));
		Assert.Equal (new[] { "20", "P6", "600" }, Labels (grid.GetChild (19)));
		Assert.Equal (new[] { "", "", "" }, Labels (grid.GetChild (20)));
		Assert.Equal (new[] { "26", me.UName, "0" }, Labels (grid.GetChild (21)));
		// Rows are placed 50 units apart, going down from y = 0.
		Assert.Equal (Enumerable.Range (0, 22).Select (i => -50f * i), Enumerable.Range (0, 22).Select (i => grid.GetChild (i).localPosition.y));
		Assert.Equal ((long)(SeasonEnd - DateTime.UnixEpoch).TotalSeconds, GameRunningData.LoadData<long> (Pref_Key.SeasonEndTime.ToString ()));
		Assert.False (e.gloryPrompt.activeSelf);
		Assert.Equal ("废弃都市", e.mStreetItem.nameLabel.text);
		Assert.Equal (GlobalText.EndLess, GameUIControler.Title);
		Assert.Null (Dialog ());
	}

	[Theory]
	[InlineData (false, new int[0], true)]
	[InlineData (false, new[] { 101, 102 }, false)]
	[InlineData (true, new[] { 5, 101 }, false)]
	public void SeasonScoreIsSentOnceShowsGloryWhenDueAndResetsWhenTheSeasonIsOver (bool over, int[] received, bool glory) {
		World (3, true);
		// An end time of 1 second after the epoch stands for a season that is long over.
		GameRunningData.SaveData (Pref_Key.SeasonEndTime.ToString (), over ? 1 : (long)(SeasonEnd - DateTime.UnixEpoch).TotalSeconds);
		GameRunningData.SaveData (Pref_Key.EndlessScore.ToString (), 5000);
		GameRunningData.SaveData (Pref_Key.EndlessLevel.ToString (), 9);
		GameRunningData.Instance.ReceivedAchievement.AddRange (received);
		EndlessUIControler e = Open ();
		Run (1);
		string score = over ? "0" : "5000";
		// The player is already registered, so no Regist request is sent.
		Assert.Equal (new[] { "UpdateRank", "GetSeason" }, GameServer.Requests);
		// While the season runs, 5000 beats all three players and ranks 1. Once it is over, score
		// and floor reset to 0 and the player drops to rank 4.
		Assert.Equal (new[] { over ? "4" : "1", score, over ? "0" : "9" }, new[] { e.m_MyRank.text, e.m_MyFighting.text, e.m_MyCeng.text });
		// When the season is over, received ids above 100 are dropped and those at or below 100
		// are kept.
		Assert.Equal (received.Where (id => !over || id <= 100), GameRunningData.Instance.ReceivedAchievement);
		Assert.Equal (glory, e.gloryPrompt.activeSelf);
		GameRunningData.SaveData (Pref_Key.EndlessScore.ToString (), 20000);
		e = Open ();
		Run (1);
		// Reopening with a higher saved score sends only GetSeason and still shows the first
		// score, so the score is uploaded once.
		Assert.Equal (new[] { "UpdateRank", "GetSeason", "GetSeason" }, GameServer.Requests);
		Assert.Equal (score, e.m_MyFighting.text);
	}

	[Theory]
	[InlineData ("UpdateRank", true, null)]
	[InlineData ("Regist", true, GlobalText.ConnectFail)]
	[InlineData ("GetSeason", true, GlobalText.ConnectFail)]
	[InlineData ("", false, GlobalText.NoSeasonTime)]
	public void FailuresAndNoSeason (string failing, bool season, string dialog) {
		World (3);
		// The named request fails; the empty string fails none.
		GameServer.Failing.Add (failing);
		if (!season)
			GameServer.SeasonEnd = DateTime.UtcNow.AddSeconds (-1);
		EndlessUIControler e = Open ();
		Run (1);
		// A failed UpdateRank still lists the 3 players and shows no dialog. Each other case shows
		// a dialog and lists nothing.
		Assert.Equal (dialog == null ? 3 : 0, e.RankGridparent.childCount);
		if (dialog == null) {
			Assert.Null (Dialog ());
			return;
		}
		Assert.Equal (dialog, Dialog ().contentLabel.text);
		// Closing the dialog also closes the endless window.
		Dialog ().CloseOwn ();
		Assert.Null (HudManager.Instance.GetOpenHud (HudType.PanelEndLess));
	}

	[Fact]
	public void WarZoneIsMadeOnceAndPlayCountShowsOrTheZeroSign () {
		World (0, true);
		EndlessUIControler e = Open ();
		Run (0.1f);
		// The war zone is formatted from a First-type player name, then saved, and a saved value
		// is reused on later opens.
		Assert.Contains (DataManager.PlayerNames.Objects, n => n.Type == (int)PlayerNameDataType.First && string.Format (GlobalText.warzoneFormat, n.Name, "一") == e.WarZone);
		Assert.Equal (e.WarZone, GameRunningData.LoadData<string> (Pref_Key.WarZone.ToString ()));
		Assert.True (e.levelCount.gameObject.activeSelf && !e.levelCountIsZero.activeSelf);
		Assert.Equal ("3", e.levelCount.text);
		GameRunningData.SaveData (Pref_Key.WarZone.ToString (), "X九区");
		// Taking 3 away leaves no plays, so the zero sign shows in place of the count.
		GameRunningData.SaveTJLTypeCountData (EntranceTraningType.Endless, -3);
		e = Open ();
		Run (0.1f);
		Assert.Equal ("X九区", e.WarZone);
		Assert.True (!e.levelCount.gameObject.activeSelf && e.levelCountIsZero.activeSelf);
		e.ResetTimes ();
		e = Open ();
		Assert.Equal ("1", e.levelCount.text);
	}

	[Theory]
	[InlineData (90000, "（剩余1天）$")]
	[InlineData (5 * 3600 + 30, "（剩余05:00:[23]\\d）$")]
	[InlineData (-5, "^暂无赛季$")]
	public void SeasonTimeShowsDaysElseHoursOrNoSeason (int left, string shown) {
		// The end time is stored in Unix seconds, left seconds from now. For example, 90000 s is
		// just over one day and shows the day form; 18030 s is 05:00:30 and shows hours, with the
		// seconds allowed to tick into the 20s.
		GameRunningData.SaveData (Pref_Key.SeasonEndTime.ToString (), DateTime.Now.currenttimemillis () / 1000 + left);
		SeasonTime time = Make<SeasonTime> ("Season");
		time.showTime = time.gameObject.AddComponent<UILabel> ();
		Engine.Step (0.1f);
		Assert.Matches (shown, time.showTime.text);
	}
}
