using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a new run of the game: a fresh engine, no saved data, and the game's
/// singletons and static state forgotten.
/// </summary>
public abstract class TestWorld : IDisposable {
	protected TestWorld () {
		Engine.Reset ();
		ResetStatics (typeof(GameRunningData).Assembly);
		ResetStatics (typeof(CollectInfoManager).Assembly);
	}

	public virtual void Dispose () {
		Engine.Reset ();
	}

	static void ResetStatics (Assembly assembly) {
		foreach (Type type in assembly.GetTypes ()) {
			if (type.Namespace != null && type.Namespace.StartsWith ("UnityEngine") || type.ContainsGenericParameters)
				continue;
			foreach (FieldInfo f in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsLiteral || f.IsInitOnly)
					continue;
				object value = f.GetValue (null);
				if (f.Name == "_instance" || typeof(Delegate).IsAssignableFrom (f.FieldType))
					f.SetValue (null, null);
				else if (value is IDictionary)
					((IDictionary)value).Clear ();
				else if (value is IList && !((IList)value).IsFixedSize)
					((IList)value).Clear ();
				else if (f.FieldType.IsValueType)
					f.SetValue (null, Activator.CreateInstance (f.FieldType));
			}
		}
	}

	/// <summary>Runs frames of 1/30 s for that many seconds of real time.</summary>
	protected static void Run (float seconds) {
		Engine.Run (seconds);
	}

	/// <summary>A scene object with a component of type T.</summary>
	protected static T Make<T> (string name, Transform parent = null) where T : Component {
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent, false);
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// Registers the window prefab "Hud/&lt;type&gt;" as HudManager loads it: UIPanel and HudBase on the
	/// root, its Root child holding a UILabel child per name and the window script T.
	/// </summary>
	protected static T Window<T> (HudType type, params string[] labels) where T : BaseWin {
		GameObject go = new GameObject (type.ToString ());
		Engine.RegisterPrefab ("Hud/" + type, go);
		go.AddComponent<UIPanel> ();
		HudBase hud = go.AddComponent<HudBase> ();
		hud.Root = Child (go.transform, "Root").gameObject;
		foreach (string name in labels)
			Make<UILabel> (name, hud.Root.transform);
		return hud.Root.AddComponent<T> ();
	}

	/// <summary>Registers the result window's prefab with the panels and labels a won level fills.</summary>
	protected static void StatsWindow () {
		BattleStatsPanelController stats = Window<BattleStatsPanelController> (HudType.PanelBattleStats);
		stats.touchButton = Child (stats.transform, "Touch").gameObject;
		T Off<T> () where T : Component {
			T panel = Make<T> ("Panel", stats.transform);
			panel.gameObject.SetActive (false);
			return panel;
		}
		stats.goldPanel = Off<BattleStatsPanelGold> ();
		stats.losePanel = Off<BattleStatsPanelLose> ();
		BattleStatsPanelWin win = stats.winPanel = Off<BattleStatsPanelWin> ();
		win.coinLabel = win.expLabel = win.playerLevel = win.playerExp = Make<UILabel> ("Text", win.transform);
		win.playerExpBar = Make<UISlider> ("Bar", win.transform);
		win.lootFragmentUI = Make<LootFragmentUI> ("Loot", win.transform);
		win.scoreIcons = win.lootPos = win.baoXiangEffect = Child (win.transform, "Icons");
	}

	/// <summary>Registers the mask prefab that HudBase puts behind masked windows.</summary>
	protected static void RegisterMask () {
		GameObject mask = new GameObject ("HudMask");
		Engine.RegisterPrefab (PoolManager.HudMaskFilePath, mask);
		mask.AddComponent<UI2DSprite> ();
		mask.AddComponent<UIEventTrigger> ();
	}

	/// <summary>An empty child object.</summary>
	protected static Transform Child (Transform parent, string name) {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent, false);
		return go.transform;
	}
}
