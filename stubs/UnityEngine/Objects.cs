// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string mName;
		public virtual string name { get => mName; set => mName = value; }
		internal virtual bool IsDestroyed => false;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		// Destroys at once (Unity waits for the end of the frame).
		public static void Destroy(Object obj)
		{
			// A Transform is skipped here without a message, whereas Unity logs an error that a
			// Transform cannot be destroyed.
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c && !(c is Transform) && c) c.DestroyComponent();
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

		// Deep copy of the GameObject tree, placed under parent (null: at the top); see Cloner.
		public static Object Instantiate(Object original, Transform parent)
		{
			if (original is GameObject go) return Cloner.Copy(go, go, parent);
			if (original is Component c) return Cloner.Copy(c.gameObject, c, parent);
			// Only GameObjects and Components can be copied in this stub; Unity's Instantiate also
			// copies other Object types such as ScriptableObjects.
			throw new ArgumentException("Instantiate takes a GameObject or a Component");
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed, asset;
		internal bool mActive = true;
		public Transform transform { get; internal set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform) { transform = new Transform(); Attach(transform); }
			Engine.objects.Add(this);
		}

		internal override bool IsDestroyed => destroyed;
		public bool activeSelf => mActive;
		public bool activeInHierarchy => mActive && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		internal bool IsAsset => asset || transform.parent is not null && transform.parent.gameObject.IsAsset;
		// Live objects get lifecycle calls; prefab assets never do.
		internal bool Live => activeInHierarchy && !IsAsset;

		public void SetActive(bool value)
		{
			if (mActive == value || destroyed) return;
			mActive = value;
			Engine.RefreshTree(transform);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m) Engine.behaviours.Add(m);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour m) m.Refresh();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default;
		}

		public T GetComponentInChildren<T>()
		{
			var all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(transform, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (var c in t.gameObject.components) if (c is T x) list.Add(x);
			foreach (var child in t.children) Collect(child, includeInactive, list);
		}

		// Finds an active scene object by name, or by a path "root/child".
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/', 2);
			foreach (var go in Engine.objects.ToArray())
			{
				if (!go.Live || go.name != parts[0]) continue;
				if (parts.Length == 1) return go;
				if (go.transform.parent is not null) continue;
				var t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.Live) return t.gameObject;
			}
			return null;
		}

		// Calls that method (any visibility) on every behaviour of this object.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour m) Engine.Call(m, methodName, value);
		}

		internal void DestroyTree()
		{
			if (destroyed) return;
			var gos = new List<GameObject>();
			Tree(transform, gos);
			foreach (var go in gos) foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour m && m.onEnabled) { m.onEnabled = false; Engine.Call(m, "OnDisable"); }
			foreach (var go in gos) foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour m && m.awoken) { m.awoken = false; Engine.Call(m, "OnDestroy"); }
			transform.Detach();
			foreach (var go in gos)
			{
				go.destroyed = true;
				foreach (var c in go.components) if (c is MonoBehaviour m) m.StopAllCoroutines();
			}
		}

		internal static void Tree(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (var child in t.children) Tree(child, into);
		}
	}

	public class Component : Object
	{
		internal bool destroyed;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool IsDestroyed => destroyed || gameObject is not null && gameObject.destroyed;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

		internal virtual void DestroyComponent()
		{
			destroyed = true;
			gameObject.components.Remove(this);
		}

		// A shallow copy for Instantiate, placed on go, with the engine's own state reset.
		internal virtual Component CloneFor(GameObject go)
		{
			// MemberwiseClone copies every field, private and non-serialized ones included, while
			// Unity's Instantiate copies only serialized fields and leaves the rest at their
			// defaults.
			var c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.destroyed = false;
			return c;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		internal Transform mParent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get => mParent; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		// No rotation or scale in the sum: the game's transforms are plain offsets.
		public Vector3 position
		{
			get => mParent is null ? localPosition : mParent.position + localPosition;
			set => localPosition = mParent is null ? value : value - mParent.position;
		}

		public Quaternion rotation
		{
			// Adding Euler angles matches Unity only for turns about z alone; for x or y angles,
			// Unity composes quaternions, which generally gives a different result.
			get => Quaternion.Euler(mParent is null ? localEulerAngles : mParent.rotation.eulerAngles + localEulerAngles);
			set => localEulerAngles = mParent is null ? value.eulerAngles : value.eulerAngles - mParent.rotation.eulerAngles;
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			Detach();
			mParent = p;
			if (p is not null) p.children.Add(this);
			if (worldPositionStays) position = world;
			Engine.RefreshTree(this);
		}

		internal void Detach()
		{
			mParent?.children.Remove(this);
			mParent = null;
		}

		// By child name, or by a path "a/b"; inactive children are found too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.name == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path) => Find(path);

		internal override Component CloneFor(GameObject go)
		{
			var t = (Transform)base.CloneFor(go);
			t.children = new List<Transform>();
			t.mParent = null;
			return t;
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled
		{
			get => mEnabled;
			set { if (mEnabled == value) return; mEnabled = value; (this as MonoBehaviour)?.Refresh(); }
		}
		public bool isActiveAndEnabled => mEnabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		internal List<Coroutine> routines = new List<Coroutine>();

		// Brings Awake/OnEnable/OnDisable in line with the object's state, as Unity does.
		internal void Refresh()
		{
			if (IsDestroyed) return;
			if (!gameObject.activeInHierarchy) StopAllCoroutines();
			if (!gameObject.Live) { if (onEnabled) { onEnabled = false; Engine.Call(this, "OnDisable"); } return; }
			if (!awoken) { awoken = true; Engine.Call(this, "Awake"); }
			bool want = enabled && gameObject.Live && !IsDestroyed;
			if (want == onEnabled) return;
			onEnabled = want;
			Engine.Call(this, want ? "OnEnable" : "OnDisable");
		}

		internal override void DestroyComponent()
		{
			if (onEnabled) { onEnabled = false; Engine.Call(this, "OnDisable"); }
			if (awoken) { awoken = false; Engine.Call(this, "OnDestroy"); }
			StopAllCoroutines();
			base.DestroyComponent();
		}

		internal override Component CloneFor(GameObject go)
		{
			var m = (MonoBehaviour)base.CloneFor(go);
			m.awoken = m.started = m.onEnabled = false;
			m.routines = new List<Coroutine>();
			return m;
		}

		// Runs the first step at once, as Unity does.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.Live)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			routines.Add(co);
			Engine.coroutines.Add(co);
			co.MoveNext();
			return co;
		}

		public void StopCoroutine(Coroutine routine) => routine?.Stop();
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in routines.ToArray()) if (co.routine == routine) co.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (var co in routines.ToArray()) co.Stop();
		}

		// Calls the method after delay seconds of scaled time.
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, time = Engine.clock + time, frame = Engine.frame + 1 });
		public void CancelInvoke() => Engine.invokes.RemoveAll(p => p.owner == (object)this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(p => p.owner == (object)this && p.method == methodName);
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(p => p.owner == (object)this && p.method == methodName);
	}

	public class YieldInstruction { }
	/// <summary>
	/// Coroutine.MoveNext treats both of these like a plain yield, resuming on the next frame's
	/// coroutine pass, unlike Unity, where WaitForEndOfFrame resumes at the end of the same frame
	/// and WaitForFixedUpdate resumes at the next physics step.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		double wakeTime;
		int wakeFrame;
		object waitFor; // a Coroutine or an AsyncOperation

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Ready => waitFor is Coroutine c ? c.done : waitFor is AsyncOperation op ? op.isDone : Engine.frame >= wakeFrame && Engine.clock >= wakeTime;

		internal void MoveNext()
		{
			if (done) return;
			bool more;
			try { more = routine.MoveNext(); }
			catch { Stop(); throw; }
			if (!more) { Stop(); return; }
			object y = routine.Current;
			wakeFrame = Engine.frame + 1;
			wakeTime = y is WaitForSeconds w ? Engine.clock + w.seconds : 0;
			waitFor = y is IEnumerator e ? owner.StartCoroutine(e) : y is Coroutine || y is AsyncOperation ? y : null;
		}

		internal void Stop()
		{
			done = true;
			owner.routines.Remove(this);
			Engine.coroutines.Remove(this);
		}
	}

	// Instantiate: copies the tree, then points the copies' references into the copied tree.
	static class Cloner
	{
		internal static Object Copy(GameObject src, Object wanted, Transform parent)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CopyTree(src, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localEulerAngles = src.transform.rotation.eulerAngles;
			var gos = new List<GameObject>();
			GameObject.Tree(root.transform, gos);
			foreach (var go in gos) foreach (var c in go.components) RemapFields(c, map);
			root.transform.mParent = parent;
			parent?.children.Add(root.transform);
			Engine.RefreshTree(root.transform);
			return (Object)map[wanted];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false);
			map[src] = go;
			go.mActive = src.activeSelf;
			foreach (var c in src.components)
			{
				var copy = c.CloneFor(go);
				map[c] = copy;
				if (copy is Transform t) go.transform = t;
				go.Attach(copy);
			}
			foreach (var child in src.transform.children)
			{
				var ct = CopyTree(child.gameObject, map).transform;
				ct.mParent = go.transform;
				go.transform.children.Add(ct);
			}
			return go;
		}

		// The engine's own fields (UnityEngine) are handled by CloneFor; the game's and NGUI's are remapped.
		static void RemapFields(object obj, Dictionary<object, object> map)
		{
			for (var t = obj.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsPrimitive) f.SetValue(obj, Remap(f.GetValue(obj), map));
		}

		// Objects inside the tree become their copies; arrays and lists become new containers;
		// [Serializable] classes of the game are copied too (Unity copies them by value).
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate) return v;
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Object) return v;
			var type = v.GetType();
			if (v is Array a)
			{
				var arr = (Array)a.Clone();
				map[v] = arr;
				if (!type.GetElementType().IsPrimitive)
					for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				map[v] = list;
				foreach (var e in (IList)v) list.Add(Remap(e, map));
				return list;
			}
#pragma warning disable SYSLIB0050 // Unity's own rule: [Serializable] classes are copied by value
			if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly)
#pragma warning restore SYSLIB0050
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				map[v] = copy;
				RemapFields(copy, map);
				return copy;
			}
			return v;
		}
	}
}
