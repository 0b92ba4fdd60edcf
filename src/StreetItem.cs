using UnityEngine;

public class StreetItem : MonoBehaviour {
	public void Init (int baseLevelId) {
	}
}
