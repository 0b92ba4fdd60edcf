/*
 * Floor-number overlay for endless mode, which ShowCeng takes from the pool, places under the UI
 * camera's parent and resets. CengStart plays LouCengShu1 only when loadingStreet is false.
 * LoadingStreet broadcasts a normal endless level change when the flag is set, then fills the
 * labels from the current endless stage and its base level. CengFinish destroys the object.
 */
using UnityEngine;
using Broadcast;

public class Ceng : MonoBehaviour {
	private float timeBefore;
	public UILabel cengShu;
	public UILabel levelName;
	public bool loadingStreet;
	
	public void CengStart () {
		if(!loadingStreet)
			GetComponent<Animator>().Play("LouCengShu1");
	}

	public void LoadingStreet () {
		if (loadingStreet) {
			BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.ENDLESS_MSG_CHANGELEVEL.ToString(),(int) GlobalEnum.EndlessLoadingType.Normal);

		}
		cengShu.text = (BattleScene.Instance.quest.objectives as QuestObjective_EndLess).currStage.ToString ();
		levelName.text = DataManager.EndlessLevels.GetObject ((BattleScene.Instance.quest.objectives_stage as QuestObjective_StageForEndless).baselevel).BaseLevelName;
	}
	
	public void CengFinish () {
		UnityEngine.GameObject.Destroy (gameObject);
	}

	public static void ShowCeng (bool loadingStreet = true) {
		var ceng = PoolManager.Instance.BorrowResource (PoolManager.DianTiCengFilePath);
		ceng.transform.parent = BattleUIController.Instance.uiCamera.transform.parent;
		ceng.transform.localPosition = Vector3.zero;
		ceng.transform.localScale = Vector3.one;
		ceng.GetComponent<Ceng> ().loadingStreet = loadingStreet;
		ceng.GetComponent<Ceng> ().CengStart ();
		
	}
	
}
