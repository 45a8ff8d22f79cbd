// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, in plain
// C#, with the behaviour those calls need. Unity itself is not rebuilt: there is no renderer, and the
// player loop is played by Player.cs. Rotation is about z alone, which is all this 2D game turns by.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static T Instantiate<T>(T original) where T : Object { return Copy(original, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Copy(original, parent, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Copy(original, null, t => { t.position = position; t.rotation = rotation; });
		}

		/// <summary>Ends the object at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj) { Player.doomed.Add(obj); }

		/// <summary>
		/// Copies the whole hierarchy with fresh components holding the same inspector values; references
		/// inside the copy are pointed at the copy, and events keep no listeners. Awake waits until it stands.
		/// </summary>
		static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Player.building++;
			GameObject copy = Clone(source, parent, map);
			place?.Invoke(copy.transform);
			foreach (Object o in map.Values)
				for (Type t = o.GetType(); o is Component && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(o);
						if (value is Object r && map.ContainsKey(r)) f.SetValue(o, map[r]);
						else if (value is UnityEvent) f.SetValue(o, new UnityEvent());
					}
			Player.building--;
			Player.AwakeAll(copy);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, activeSelf = source.activeSelf };
			Transform from = source.transform, to = copy.transform;
			if (parent) to.SetParent(parent, false);
			to.localPosition = from.localPosition; to.localEulerAngles = from.localEulerAngles; to.localScale = from.localScale;
			map[source] = copy; map[from] = to;
			foreach (Component c in source.components.Where(c => c != from))
			{
				// MemberwiseClone copies every field, private and unserialized ones included,
				// whereas Unity's Instantiate carries over only serialized fields and leaves the
				// rest at their initial values.
				var fresh = (Component)c.MemberwiseClone();
				fresh.gameObject = copy; fresh.awoken = false;
				if (fresh is Behaviour b) b.started = false;
				copy.components.Add(fresh); map[c] = fresh;
			}
			foreach (Transform child in from.children) Clone(child.gameObject, to, map);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent ? transform.parent.gameObject.activeInHierarchy : Player.roots.Contains(this)); }
		}

		/// <summary>A new object stands at the root of the scene. Of the component types only RectTransform is taken.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			this.components.Add(transform);
			Player.roots.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Player.AwakeAll(this);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Player.AwakeAll(this);
			return c;
		}

		/// <summary>The first active object of that name, depth first through the scene.</summary>
		public static GameObject Find(string name) { return Player.Active().FirstOrDefault(g => g.name == name); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(System.Collections.IEnumerator routine) { Player.StartCoroutine(this, routine); }
	}

	public enum Space { World, Self }

	/// <summary>A child moves, turns and scales with its parent.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		float angle;

		Vector3 lossyScale { get { return parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale; } }

		public Vector3 position
		{
			get { return parent ? parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition) : localPosition; }
			set { localPosition = parent ? Vector3.Unscale(Quaternion.Euler(0, 0, -parent.rotation.z) * (value - parent.position), parent.lossyScale) : value; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(0, 0, parent ? parent.rotation.z + angle : angle); }
			set { angle = parent ? value.z - parent.rotation.z : value.z; }
		}

		public Vector3 eulerAngles { get { return new Vector3(0, 0, rotation.z); } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return new Vector3(0, 0, Quaternion.Euler(0, 0, angle).z); } set { angle = value.z; } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			Detach();
			parent = newParent;
			if (parent) parent.children.Add(this); else Player.roots.Add(gameObject);
			if (!worldPositionStays) return;
			position = p; rotation = r;
			localScale = parent ? Vector3.Unscale(s, parent.lossyScale) : s;
		}

		/// <summary>Takes the transform out of its parent's children, or out of the scene's roots.</summary>
		internal void Detach()
		{
			if (parent) parent.children.Remove(this); else Player.roots.Remove(gameObject);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { angle += zAngle; }
	}

	/// <summary>anchoredPosition is taken as the local x and y.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		/// <summary>
		/// Equality here needs exactly matching components, while Unity's Vector2 == also treats
		/// vectors within a tiny distance of each other as equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Exact comparison here, unlike Unity's Vector3 ==, which accepts a tiny difference.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0f, 1f); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal static Vector3 Unscale(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
	}

	/// <summary>A rotation about z only, kept as its angle in degrees (0 to 360).</summary>
	public struct Quaternion
	{
		internal readonly float z;
		Quaternion(float z) { this.z = ((z % 360f) + 360f) % 360f; }
		public static Quaternion identity { get { return new Quaternion(0); } }
		public static Quaternion Euler(Vector3 euler) { return new Quaternion(euler.z); }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion(z); }
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float delta = ((to.z - from.z + 540f) % 360f) - 180f;
			return new Quaternion(from.z + Mathf.Clamp(delta, -maxDegreesDelta, maxDegreesDelta));
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			double a = q.z * Math.PI / 180.0, c = Math.Cos(a), s = Math.Sin(a);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
		public static float MoveTowards(float current, float target, float maxDelta)
		{
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// <summary>deltaTime is the frame length times timeScale; realtimeSinceStartup runs on whatever the scale.</summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		internal static float time;
	}

	/// <summary>Writes to Player.log in the working folder, as a player's log does.</summary>
	public static class Debug
	{
		static StreamWriter log;
		public static void Log(object message)
		{
			log = log ?? new StreamWriter("Player.log", true) { AutoFlush = true };
			log.WriteLine(message);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return Player.scenes[loadedLevel].name; } }
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) { Player.pendingLoad = index; }
		public static void LoadLevel(string name) { LoadLevel(Player.scenes.FindIndex(s => s.name == name)); }
		/// <summary>
		/// Only prints the address, where Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public enum KeyCode { S, W, UpArrow, LeftArrow, RightArrow }
	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The keys and touches that the host sets on Player.</summary>
	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Player.keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Player.keysDown.Contains(key); }
		public static int touchCount { get { return Player.touches.Count; } }
		public static Touch GetTouch(int index) { return Player.touches[index]; }
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public static class Physics2D
	{
		/// <summary>The enabled circle colliders of active objects that reach within radius of point.</summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			// Only circle colliders are found, centred on the transform with their radius
			// unscaled, whereas Unity applies the collider's offset, scales its radius by the
			// object's scale and checks every 2D collider shape.
			return Player.Active().SelectMany(g => g.components.OfType<CircleCollider2D>())
				.Where(c => c.enabled && Vector3.Distance(c.transform.position, point) <= c.radius + radius).ToArray<Collider2D>();
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			// A path with no entry throws KeyNotFoundException here, where Unity's Resources.Load
			// returns null.
			GameObject prefab = Player.resources[path];
			return prefab as T ?? prefab.GetComponent<T>();
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	/// <summary>A play prints the clip's name.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
	}

	/// <summary>Parameters and speed are kept as state; nothing is animated.</summary>
	public class Animator : Behaviour
	{
		internal readonly SortedDictionary<string, bool> parameters = new SortedDictionary<string, bool>();
		public float speed = 1f;
		/// <summary>
		/// A trigger stays true until it is set otherwise, whereas in Unity it resets once a
		/// transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public override string ToString() { return string.Join(" ", parameters.Where(p => p.Value).Select(p => p.Key)) + " speed " + speed; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	/// <summary>Nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
