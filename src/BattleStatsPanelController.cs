using UnityEngine;

/// <summary>
/// The result window: shows the gold, win or lose panel for how the level ended, then lets the
/// player go back to the level map.
/// </summary>
public class BattleStatsPanelController : BaseWin {
	public BattleStatsPanelWin winPanel;
	public BattleStatsPanelGold goldPanel;
	public BattleStatsPanelLose losePanel;
	public GameObject touchButton;

	/// <summary>
	/// A won gold level shows the gold panel, another won level the win panel, a lost one the lose panel.
	/// In Unity the panel's drop-down animation calls PanelDownFinish (and the win and lose
	/// panels' PanelScoreIconsDown) by events; here they follow Show at once.
	/// </summary>
	public void Show (bool win, bool[] stars) {
		QuestObjective_Gold gold = win ? BattleScene.Instance.quest.objectives as QuestObjective_Gold : null;
		touchButton.SetActive (false);
		winPanel.gameObject.SetActive (gold == null && win);
		goldPanel.gameObject.SetActive (gold != null);
		losePanel.gameObject.SetActive (!win);
		if (gold != null) {
			goldPanel.Show (gold.bossLifeStage - 1);
			goldPanel.PanelDownFinish ();
		} else if (win) {
			winPanel.Show (stars);
			winPanel.PanelDownFinish ();
			winPanel.PanelScoreIconsDown ();
		} else {
			losePanel.Show ();
			losePanel.PanelScoreIconsDown ();
		}
	}

	/// <summary>Lets the player continue.</summary>
	public void ShowTouch () {
		touchButton.SetActive (true);
	}

	/// <summary>The touch button: back to the level map, as the lose panel's return button does.</summary>
	public void OnTouch () {
		losePanel.ReturnLevel ();
	}
}
