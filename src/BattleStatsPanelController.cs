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

	public void Show (bool win, bool[] stars) {
	}

	/// <summary>Lets the player continue.</summary>
	public void ShowTouch () {
	}
}
