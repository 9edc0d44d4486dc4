// Stands in for the Unity engine: only what the game's scripts call, with Engine running the frames that Unity would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public enum SendMessageOptions { DontRequireReceiver }

	public struct Quaternion {}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => 0;

		public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Math.Clamp(t, 0, 1);
			return new(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		/// <summary>
		/// Prints only x and y to two decimals, unlike Unity, whose Vector3.ToString also shows z.
		/// </summary>
		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public class Object {
		public string name;

		public static Object Instantiate(GameObject original) {
			var copy = new GameObject(original.name);
			copy.components = original.components.Select(c => { var k = (Component)c.MemberwiseClone(); k.gameObject = copy; return k; }).ToList();
			return copy;
		}

		/// <summary>
		/// Removes the object at once, unlike Unity, which destroys it at the end of the current
		/// frame.
		/// </summary>
		public static void Destroy(GameObject o) => GameObject.level.Remove(o);

		public static Object[] FindObjectsOfType(Type type) =>
			GameObject.level.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
	}

	public class GameObject : Object {
		public static List<GameObject> level = new();
		internal List<Component> components = new();
		internal bool started;
		public bool activeSelf { get; private set; } = true;
		public Transform transform => GetComponent<Transform>();

		public GameObject(string name) { this.name = name; level.Add(this); AddComponent<Transform>(); }

		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => level.FirstOrDefault(g => g.activeSelf && g.name == name);

		/// <summary>
		/// A component without the method is silently skipped, unlike Unity, where the default
		/// options log an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string name, object value = null) {
			foreach (var c in components.ToArray()) {
				var m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour {}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation, localRotation;
		/// <summary>
		/// Adds only the parent's position, unlike Unity, which also applies the parent's rotation
		/// and scale.
		/// </summary>
		public Vector3 position { get => (parent?.position ?? default) + localPosition; set => localPosition = value - (parent?.position ?? default); }

		public void SetParent(Transform parent, bool worldPositionStays) { var p = position; this.parent = parent; if (worldPositionStays) position = p; }
	}

	public class Canvas : Behaviour {}
	public class Sprite : Object {}
	public class AudioClip : Object {}
	public class Collision2D {}
	public class Rigidbody2D : Component {}
	public class BoxCollider2D : Behaviour { public bool isTrigger; }
	public class AudioSource : Behaviour { public AudioClip clip; public bool loop; public void Play() {} }

	public class Animator : Behaviour {
		public Dictionary<string, string> events = new();
		internal string playing = "";
		public void SetTrigger(string name) => playing = name;
		/// <summary>
		/// Parameters are discarded here, unlike Unity, which stores them for the animator's
		/// transitions.
		/// </summary>
		public void SetBool(string name, bool value) {}
		public void SetInteger(string name, int value) {}
	}

	/// <summary>
	/// deltaTime is set to a fixed timeScale / 60 each Engine frame, unlike Unity, which measures
	/// real frame time.
	/// </summary>
	public static class Time { public static float timeScale = 1, deltaTime; }
	public static class Random { static readonly System.Random random = new(); public static int Range(int min, int max) => random.Next(min, max); }
	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new();
		public static void SetInt(string key, int value) => ints[key] = value;
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
	}

	public static class Application {
		public static string loadedLevelName;
		internal static string next;
		public static void LoadLevel(string name) => next = name;
	}

	public static class Engine {
		public static Dictionary<string, Action> levels = new();

		public static void Run(float seconds) {
			for (int i = Math.Max(1, (int)Math.Round(seconds * 60)); i > 0; i--) Frame();
		}

		static void Frame() {
			if (Application.next != null) {
				GameObject.level.Clear();
				Application.loadedLevelName = Application.next;
				Application.next = null;
				levels[Application.loadedLevelName]();
			}
			Time.deltaTime = Time.timeScale / 60;
			foreach (var g in Active()) {
				if (!g.started) { g.started = true; g.SendMessage("Start"); }
				g.SendMessage("Update");
			}
			var bodies = Active().Where(g => g.GetComponent<BoxCollider2D>() is { enabled: true, isTrigger: false }).ToArray();
			foreach (var a in bodies) foreach (var b in bodies)
				if (b != a && Near(a.transform.position, b.transform.position, 1) && (a.GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) != null) a.SendMessage("OnCollisionStay2D", new Collision2D());
			if (Time.timeScale > 0) foreach (var g in Active()) if (g.GetComponent<Animator>() is { playing: not null } animator) {
				var clip = animator.playing;
				animator.playing = null;
				if (animator.events.TryGetValue(clip, out var message)) g.SendMessage(message);
			}
		}

		public static void Click(float x, float y) {
			foreach (var g in Active()) if (g.GetComponent<BoxCollider2D>() is { enabled: true } && Near(g.transform.position, new Vector3(x, y), 0.5f)) g.SendMessage("OnMouseDown");
		}

		public static string Draw() => string.Join("\n", Active().Where(g => g.components.Any(c => c is UI.Text or UI.Image or BoxCollider2D))
			.Select(g => $"  {g.name} {g.transform.position} {g.GetComponent<UI.Text>()?.text ?? g.GetComponent<UI.Image>()?.sprite?.name}".TrimEnd())
			.Prepend(Application.loadedLevelName));

		static GameObject[] Active() => GameObject.level.Where(g => g.activeSelf).ToArray();
		static bool Near(Vector3 a, Vector3 b, float size) => Math.Abs(a.x - b.x) < size && Math.Abs(a.y - b.y) < size;
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
	public class Image : Component { public Sprite sprite; }
}
