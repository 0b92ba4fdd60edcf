using UnityEngine;

/// <summary>
/// Shows an endless level by its name.
/// </summary>
public class StreetItem : MonoBehaviour {
	public UILabel nameLabel;

	public void Init (int baseLevelId) {
		nameLabel.text = DataManager.EndlessLevels.GetObject (baseLevelId).BaseLevelName;
	}
}
