using UnityEngine;

public class RankItem : MonoBehaviour {
	public void InitData (RankBean bean) {
	}
}
