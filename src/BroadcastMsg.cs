/*
 * Keeps listeners per message name and calls them when that message is broadcast. A listener is
 * called only when its delegate type matches the broadcast: plain Action for Broadcast(msg), and
 * Action<T> of the same T for Broadcast<T>. Others are skipped silently.
 */
using System;
using System.Collections.Generic;

namespace Broadcast {
	/// <summary>
	/// Message bus: listeners are kept per message name and called in the order they were added.
	/// </summary>
	public class BroadcastMsg {
		static BroadcastMsg _instance;
		Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>> ();

		public static BroadcastMsg Instance {
			get {
				if (_instance == null)
					_instance = new BroadcastMsg ();
				return _instance;
			}
		}

		void Add (string msg, Delegate listener) {
			List<Delegate> list;
			if (!_listeners.TryGetValue (msg, out list)) {
				list = new List<Delegate> ();
				_listeners [msg] = list;
			}
			// Duplicates are kept, so a listener added twice runs twice per broadcast. Release
			// removes only the first equal delegate.
			list.Add (listener);
		}

		void Release (string msg, Delegate listener) {
			List<Delegate> list;
			if (_listeners.TryGetValue (msg, out list))
				list.Remove (listener);
		}

		List<Delegate> Listeners (string msg) {
			List<Delegate> list;
			// Callers get a copy, so listeners may add or release during a broadcast without
			// changing the pass in progress.
			return _listeners.TryGetValue (msg, out list) ? new List<Delegate> (list) : new List<Delegate> ();
		}

		public void AddListener (string msg, Action listener) { Add (msg, listener); }
		public void AddListener<T> (string msg, Action<T> listener) { Add (msg, listener); }
		public void ReleaseListener (string msg, Action listener) { Release (msg, listener); }
		public void ReleaseListener<T> (string msg, Action<T> listener) { Release (msg, listener); }

		public void Broadcast (string msg) {
			foreach (Delegate d in Listeners (msg)) {
				if (d is Action)
					((Action)d) ();
			}
		}

		public void Broadcast<T> (string msg, T arg) {
			foreach (Delegate d in Listeners (msg)) {
				// A listener added as Action<int> runs for Broadcast<int>, as with ADD_COMBO and
				// 3. It does not run for Broadcast<float> or for Broadcast with no argument.
				if (d is Action<T>)
					((Action<T>)d) (arg);
			}
		}
	}
}
