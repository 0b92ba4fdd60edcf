using UnityEngine;

/// <summary>
/// A character's life bar.
/// </summary>
public class LifeBar : MonoBehaviour {
	public Transform AttributeRestraint;
	public UISlider slider;

	public virtual void UpdateLifeBar (float lifeScale) {
		if (slider != null)
			slider.value = lifeScale;
	}

	/// <summary>Hides the bar's holder, which ShowBossBlood shows.</summary>
	public void HideBlood () {
		transform.parent.gameObject.SetActive (false);
	}
}
