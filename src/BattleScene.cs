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

	public static BattleScene Instance {
		get { return _instance; }
	}

	void Awake () {
		_instance = this;
		levelData = DataManager.Levels.GetObject (GameRunningData.Instance.LevelId);
		quest = new Quest (levelData);
	}

	void Start () {
		GetHero ().Equip (GameRunningData.Instance.BattleHero);
	}

	public Hero GetHero () {
		return hero as Hero;
	}

	/// <summary>
	/// Ends the level: the stars are passed, life left at least ScoreLife, and maxCombo at least
	/// ScoreCombo; then the result screen opens.
	/// </summary>
	public void Complete (bool win) {
		isComplete = true;
		bool[] stars = new bool[] {
			win,
			win && hero.LifeScale >= levelData.ScoreLife,
			win && maxCombo >= levelData.ScoreCombo
		};
		BattleStatsPanelController stats = HudManager.Instance.OpenHud (HudType.PanelBattleStats).BaseWin as BattleStatsPanelController;
		stats.Show (win, stars);
	}
}
