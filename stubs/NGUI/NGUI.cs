// Stand-in for the NGUI UI plug-in: widgets, buttons, event delegates, tweens and helpers the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UISlider : MonoBehaviour
{
	float mValue = 1;
	public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }
}

public class UIPanel : MonoBehaviour
{
	public int depth;
	public int sortingOrder;
	public string sortingLayerName;
	public GameObject cachedGameObject => gameObject;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	// A click (NGUI sends the message OnClick): runs onClick while the button is enabled.
	public void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	// A press (pressed true) runs onPress, a release onRelease.
	public void OnPress(bool pressed) { if (enabled) EventDelegate.Execute(pressed ? onPress : onRelease); }
}

// A call of a method, by name, on a behaviour; serialized by value in a copy, as NGUI's.
[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		if (Engine.FindMethod(target.GetType(), methodName) == null) { Debug.LogError($"EventDelegate: no method {methodName} on {target.GetType().Name}"); return false; }
		Engine.Call(target, methodName);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) d?.Execute();
	}

	// Adds unless the list already holds the same target and method.
	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		foreach (var d in list) if (d.target == ev.target && d.methodName == ev.methodName) return;
		list.Add(ev);
	}
}

public static class NGUITools
{
	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength;

	// Moves the panel to pos at once (NGUI springs it there over a few frames).
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = NGUITools.AddMissingComponent<SpringPanel>(go);
		sp.target = pos;
		sp.strength = strength;
		go.transform.localPosition = pos;
		return sp;
	}
}

// Runs its factor 0..1 over duration (unscaled time) while enabled, then disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public float duration = 1;
	float factor;
	int direction = 1;

	public float tweenFactor => factor;
	public void ResetToBeginning() { factor = direction > 0 ? 0 : 1; Apply(factor); }
	public void PlayForward() => Play(true);
	public void PlayReverse() => Play(false);
	public void Play(bool forward) { direction = forward ? 1 : -1; enabled = true; }

	void Update()
	{
		factor = Mathf.Clamp01(factor + direction * (duration > 0 ? RealTime.deltaTime / duration : 1));
		Apply(factor);
		if (factor == (direction > 0 ? 1 : 0)) { enabled = false; EventDelegate.Execute(onFinished); }
	}

	protected abstract void Apply(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Apply(float f) => transform.localScale = Vector3.Lerp(from, to, f);
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	protected override void Apply(float f) { var w = GetComponent<UIWidget>(); if (w != null) w.alpha = Mathf.Lerp(from, to, f); }
}

public static class RealTime
{
	// Unscaled frame time.
	public static float deltaTime => Time.unscaledDeltaTime;
}
