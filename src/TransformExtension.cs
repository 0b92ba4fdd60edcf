using UnityEngine;

public static class TransformExtension {
	/// <summary>
	/// Shows the child called name and hides its siblings; returns it, or null when there is none.
	/// </summary>
	public static Transform SetChildActive (this Transform t, string name = "") {
		Transform shown = null;
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild (i);
			bool show = shown == null && child.name == name;
			child.gameObject.SetActive (show);
			if (show)
				shown = child;
		}
		return shown;
	}

	public static Transform SetChildActive (this Transform t, int index) {
		for (int i = 0; i < t.childCount; i++) {
			t.GetChild (i).gameObject.SetActive (i == index);
		}
		return index >= 0 && index < t.childCount ? t.GetChild (index) : null;
	}

	/// <summary>
	/// Shows the children named "1" to star and hides the other numbered ones.
	/// </summary>
	public static void SetChildActiveForStar (this Transform t, int star) {
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild (i);
			int n;
			if (int.TryParse (child.name, out n))
				child.gameObject.SetActive (n >= 1 && n <= star);
		}
	}

	public static void DestroyAllChild (this Transform t) {
		for (int i = t.childCount - 1; i >= 0; i--) {
			Object.Destroy (t.GetChild (i).gameObject);
		}
	}

	public static void AttachChild (this Transform parent, Transform child, bool resetTransform = true) {
		child.SetParent (parent, false);
		if (resetTransform) {
			child.localPosition = Vector3.zero;
			child.localEulerAngles = Vector3.zero;
			child.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Whether an attack type counters a defence type: 1 beats 2, 2 beats 3, 3 beats 1.
	/// </summary>
	public static bool IsAttributeRestraint (this int attackType, int defenceType) {
		return attackType >= 1 && attackType <= 3 && defenceType == attackType % 3 + 1;
	}
}
