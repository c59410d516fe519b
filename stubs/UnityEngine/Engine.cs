// Stand-in for the Unity engine (UnityEngine): the objects, components and small APIs that the
// game's scripts call, written from those calls. Nothing is rendered; Host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class GameObject {
		public string name;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string _name) {
			name = _name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.roots.Add(transform);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Awake (the first time) and OnEnable run for the scripts that this makes active.
		public void SetActive(bool _value) {
			if (active == _value) {
				return;
			}
			active = _value;
			if (activeInHierarchy) {
				Host.enable(this);
			}
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) {
				Host.enable(c);
			}
			return c;
		}
	}

	// Unity's base of components and assets. Destroy releases an object at once here, and a
	// destroyed object then equals null, as in Unity.
	public class Object {
		private bool destroyed;

		public static void Destroy(Object _obj) {
			_obj.destroyed = true;
			_obj.release();
		}

		internal virtual void release() {
		}

		private static bool alive(Object _obj) {
			return !ReferenceEquals(_obj, null) && !_obj.destroyed;
		}

		public static bool operator ==(Object _a, Object _b) {
			return alive(_a) && alive(_b) ? ReferenceEquals(_a, _b) : !alive(_a) && !alive(_b);
		}

		public static bool operator !=(Object _a, Object _b) {
			return !(_a == _b);
		}

		public override bool Equals(object _other) {
			return base.Equals(_other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		// What the host's screen shows of this component; null shows nothing.
		internal virtual string shown() {
			return null;
		}
	}

	public class Transform : Component {
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentTransform; } }

		public void SetParent(Transform _parent) {
			siblings().Remove(this);
			parentTransform = _parent;
			siblings().Add(this);
		}

		public Transform FindChild(string _name) {
			foreach (Transform t in children) {
				if (t.gameObject.name == _name) {
					return t;
				}
			}
			return null;
		}

		public void SetAsLastSibling() {
			siblings().Remove(this);
			siblings().Add(this);
		}

		private List<Transform> siblings() {
			return parentTransform == null ? Host.roots : parentTransform.children;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator _routine) {
			Host.startCoroutine(_routine);
		}

		public static void print(object _message) {
			Debug.Log(_message);
		}
	}

	public class Animator : Component {
		private string trigger;

		public void SetTrigger(string _name) {
			trigger = _name;
		}

		internal override string shown() {
			return trigger == null ? null : "[" + trigger + "]";
		}
	}

	public class Animation : Component { }

	public class AudioClip {
		public string name;
	}

	// There is no sound device: what would be played is printed.
	public class AudioSource : Component {
		public void PlayOneShot(AudioClip _clip) {
			Debug.Log("(sound) " + _clip.name);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float _seconds) {
			seconds = _seconds;
		}
	}

	public class WaitForEndOfFrame { }

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKeyDown(KeyCode _key) {
			return Host.keyDown == _key;
		}
	}

	public static class Application {
		// As on a device, the saved values are written when the game quits.
		public static void Quit() {
			PlayerPrefs.Save();
			Host.hasQuit = true;
		}
	}

	public static class Mathf {
		// Like Unity's, a half rounds to the even neighbour.
		public static float Round(float _value) {
			return (float)Math.Round(_value);
		}
	}

	public static class Screen {
		public static int width = 720;
		public static int height = 1280;
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float _x, float _y, float _width, float _height) {
			x = _x;
			y = _y;
			width = _width;
			height = _height;
		}
	}

	public static class Debug {
		public static void Log(object _message) {
			Console.WriteLine(_message);
		}
	}
}
