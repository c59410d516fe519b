// Stand-in for Unity's player loop: what the engine does around the scripts. The host (the example,
// the tests) builds objects, runs frames in simulated time, presses a key and reads the screen.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using VoxelBusters.NativePlugins;

namespace UnityEngine {
	public static class Host {
		// Game time advances this much a frame, without sleeping.
		public const float deltaTime = 0.05f;
		public static float time;
		public static bool hasQuit;
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static KeyCode? keyDown;
		private static readonly List<Routine> routines = new List<Routine>();
		private static int frame;

		private class Routine {
			public IEnumerator steps;
			public object wait;
			public float resumeAt;
			public int frame;
		}

		// A new game on this device: no objects, time zero, every stand-in as new, the save read again.
		public static void reset() {
			roots.Clear();
			routines.Clear();
			time = 0f;
			frame = 0;
			hasQuit = false;
			keyDown = null;
			PlayerPrefs.reload();
			FB.reset();
			NPBinding.reset();
		}

		// One frame as Unity runs it: Start where due, Update, coroutines, then the end of the frame.
		public static void step() {
			frame++;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (Transform t in roots.ToArray()) {
				collect(t, live);
			}
			foreach (MonoBehaviour b in live) {
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				if (b.started && b.gameObject.activeInHierarchy) {
					call(b, "Update");
				}
			}
			foreach (Routine r in routines.ToArray()) {
				WaitForSeconds w = r.wait as WaitForSeconds;
				if (r.frame < frame && !(r.wait is WaitForEndOfFrame) && (w == null || time >= r.resumeAt)) {
					resume(r);
				}
			}
			foreach (Routine r in routines.ToArray()) {
				if (r.wait is WaitForEndOfFrame) {
					resume(r);
				}
			}
			keyDown = null;
			time += deltaTime;
		}

		public static void run(float _seconds) {
			float end = time + _seconds;
			do {
				step();
			} while (time < end);
		}

		// The key is down for one frame.
		public static void press(KeyCode _key) {
			keyDown = _key;
			step();
		}

		public static GameObject find(string _name) {
			return find(roots, _name);
		}

		// The active objects, indented under their parents, with what they show.
		public static string screen() {
			StringBuilder s = new StringBuilder();
			foreach (Transform t in roots) {
				draw(t, 0, s);
			}
			return s.ToString();
		}

		internal static void enable(GameObject _go) {
			foreach (Component c in _go.components.ToArray()) {
				enable(c);
			}
			foreach (Transform t in _go.transform.children.ToArray()) {
				if (t.gameObject.activeSelf) {
					enable(t.gameObject);
				}
			}
		}

		internal static void enable(Component _c) {
			MonoBehaviour b = _c as MonoBehaviour;
			if (b == null) {
				return;
			}
			if (!b.awoken) {
				b.awoken = true;
				call(b, "Awake");
			}
			call(b, "OnEnable");
		}

		internal static void startCoroutine(IEnumerator _steps) {
			Routine r = new Routine();
			r.steps = _steps;
			routines.Add(r);
			resume(r);
		}

		private static void resume(Routine _r) {
			_r.frame = frame;
			if (!_r.steps.MoveNext()) {
				routines.Remove(_r);
				return;
			}
			_r.wait = _r.steps.Current;
			WaitForSeconds w = _r.wait as WaitForSeconds;
			if (w != null) {
				_r.resumeAt = time + w.seconds;
			}
		}

		private static void collect(Transform _t, List<MonoBehaviour> _live) {
			if (!_t.gameObject.activeSelf) {
				return;
			}
			foreach (Component c in _t.gameObject.components) {
				if (c is MonoBehaviour) {
					_live.Add((MonoBehaviour)c);
				}
			}
			foreach (Transform child in _t.children) {
				collect(child, _live);
			}
		}

		// Awake, Start, Update and OnEnable are found by name, private or not, as Unity does.
		private static void call(MonoBehaviour _b, string _method) {
			MethodInfo m = _b.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters().Length == 0) {
				m.Invoke(_b, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		private static GameObject find(List<Transform> _list, string _name) {
			foreach (Transform t in _list) {
				GameObject found = t.gameObject.name == _name ? t.gameObject : find(t.children, _name);
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		private static void draw(Transform _t, int _depth, StringBuilder _s) {
			if (!_t.gameObject.activeSelf) {
				return;
			}
			_s.Append(' ', _depth * 2).Append(_t.gameObject.name);
			foreach (Component c in _t.gameObject.components) {
				string shown = c.shown();
				if (shown != null) {
					_s.Append(' ').Append(shown);
				}
			}
			_s.AppendLine();
			foreach (Transform child in _t.children) {
				draw(child, _depth + 1, _s);
			}
		}
	}
}
