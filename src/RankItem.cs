using UnityEngine;

/// <summary>
/// One leaderboard row; the blank separator row (rank 0) shows nothing.
/// </summary>
public class RankItem : MonoBehaviour {
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel scoreLabel;

	public void InitData (RankBean bean) {
		bool blank = bean._id == 0;
		rankLabel.text = blank ? string.Empty : bean._id.ToString ();
		nameLabel.text = bean._name;
		scoreLabel.text = blank ? string.Empty : bean._score.ToString ();
	}
}
