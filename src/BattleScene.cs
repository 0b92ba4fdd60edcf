using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle: the level being played, its quest, the hero and the enemies.
/// </summary>
public class BattleScene : MonoBehaviour {
	static BattleScene _instance;

	public LevelData levelData;
	public Quest quest;
	public Character hero;
	public List<Hero> partner = new List<Hero> ();
	public List<Zombie> currBreakZombie = new List<Zombie> ();
	public Transform enemiesRoot;
	public bool isComplete;
	public int maxCombo;
	float _startTime;

	public static BattleScene Instance {
		get { return _instance; }
	}

	void Awake () {
		_instance = this;
		levelData = DataManager.Levels.GetObject (GameRunningData.Instance.LevelId);
		quest = new Quest (levelData);
		Broadcast.BroadcastMsg.Instance.AddListener (MSG_HUD.BATTLE_COMPLETE.ToString (), OnBattleComplete);
	}

	void OnDestroy () {
		Broadcast.BroadcastMsg.Instance.ReleaseListener (MSG_HUD.BATTLE_COMPLETE.ToString (), OnBattleComplete);
	}

	/// <summary>
	/// Equips the battle hero; in guide mode opens the guide zone that starts this level, if there is one.
	/// </summary>
	void Start () {
		_startTime = Time.time;
		GetHero ().Equip (GameRunningData.Instance.BattleHero);
		if (!GameRunningData.Instance.isGuide)
			return;
		foreach (GuideData guide in DataManager.GuideDatas.Objects) {
			if (guide.LevelStart == levelData.Id) {
				Util.OpenGuide (guide.ZoneId);
				return;
			}
		}
	}

	/// <summary>A guide zone that ends the level wins it, unless it is already complete.</summary>
	void OnBattleComplete () {
		if (!isComplete)
			Complete (true);
	}

	public Hero GetHero () {
		return hero as Hero;
	}

	/// <summary>
	/// Ends the level: the stars are passed, life left at least ScoreLife (a Survive level: lasted
	/// ScoreLife seconds), and maxCombo at least ScoreCombo (an Escape level: escaped within
	/// ScoreCombo seconds of the start); then the result screen opens.
	/// </summary>
	public void Complete (bool win) {
		isComplete = true;
		float seconds = Time.time - _startTime;
		bool[] stars = new bool[] {
			win,
			win && (levelData.QuestObjectiveType == "Survive" ? seconds >= levelData.ScoreLife : hero.LifeScale >= levelData.ScoreLife),
			win && (levelData.QuestObjectiveType == "Escape" ? seconds <= levelData.ScoreCombo : maxCombo >= levelData.ScoreCombo)
		};
		BattleStatsPanelController stats = HudManager.Instance.OpenHud (HudType.PanelBattleStats).BaseWin as BattleStatsPanelController;
		stats.Show (win, stars);
	}
}
