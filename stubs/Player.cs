// Stand-in for Unity's player loop: the host side of the engine stand-in that example/ and the tests
// drive. It keeps the build list and the loaded scene, steps frames of fixed length (Awake, Start,
// FixedUpdate, Update, coroutines, then the end of the frame) and holds the input that the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Example")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>The build list: each scene's name and the code that builds it.</summary>
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		/// <summary>Prefabs that Resources.Load finds by name.</summary>
		public static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public const float frameLength = 0.02f;
		public static IDictionary<string, object> prefs { get { return PlayerPrefs.values; } }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static int building;
		internal static int? pendingLoad;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int frameCount;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float until;
			public WWW www;
			public int frame;
		}

		/// <summary>
		/// Ends every object of the scene before (their coroutines too) and builds the new one; each Awake
		/// waits until the whole scene stands with its inspector values.
		/// </summary>
		public static void Load(int index)
		{
			foreach (GameObject root in roots) End(root);
			roots.Clear(); routines.Clear(); doomed.Clear();
			pendingLoad = null;
			Application.loadedLevel = index;
			Console.WriteLine("scene " + scenes[index].name);
			building++;
			scenes[index].build();
			building--;
			foreach (GameObject root in roots.ToList()) AwakeAll(root);
		}

		/// <summary>Takes an object out of the scene, to be kept as a prefab.</summary>
		public static GameObject Prefab(GameObject go)
		{
			roots.Remove(go);
			return go;
		}

		public static void Press(KeyCode key) { keys.Add(key); keysDown.Add(key); }

		/// <summary>The fingers already down move to the first points; the points beyond them are fingers that begin. No points lifts them.</summary>
		public static void SetTouches(params Vector2[] points)
		{
			int down = touches.Count;
			touches.Clear();
			touches.AddRange(points.Select((p, i) => new Touch { position = p, phase = i < down ? TouchPhase.Moved : TouchPhase.Began }));
		}

		/// <summary>Selects the Button's object and clicks it; a Button that is not interactable does nothing.</summary>
		public static void Click(Button button)
		{
			if (!button.interactable) return;
			if (EventSystems.EventSystem.current) EventSystems.EventSystem.current.SetSelectedGameObject(button.gameObject);
			button.onClick.Invoke();
		}

		public static void Step()
		{
			frameCount++;
			Time.deltaTime = frameLength * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += frameLength;
			List<Behaviour> all = Active().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
			foreach (Behaviour b in all.Where(b => !b.started && Live(b)))
			{
				b.started = true;
				Send(b, "Start");
			}
			if (Time.timeScale != 0f)
				foreach (Behaviour b in all.Where(b => b.started && Live(b))) Send(b, "FixedUpdate");
			foreach (Behaviour b in all.Where(b => b.started && Live(b))) Send(b, "Update");
			foreach (Routine r in routines.ToList())
			{
				if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame != frameCount && r.until <= Time.time && !Advance(r)) routines.Remove(r);
			}
			keysDown.Clear();
			for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
			foreach (Object o in doomed.ToList())
			{
				if (o is GameObject go)
				{
					go.transform.Detach();
					End(go);
				}
				else if (o is Component c)
				{
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
			}
			doomed.Clear();
			if (pendingLoad.HasValue) Load(pendingLoad.Value);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / frameLength); i++) Step();
		}

		/// <summary>The active objects of the scene, depth first.</summary>
		internal static IEnumerable<GameObject> Active()
		{
			var stack = new Stack<Transform>(roots.Where(g => g.activeSelf).Select(g => g.transform).Reverse());
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				yield return t.gameObject;
				for (int i = t.childCount - 1; i >= 0; i--)
					if (t.GetChild(i).gameObject.activeSelf) stack.Push(t.GetChild(i));
			}
		}

		internal static void AwakeAll(GameObject go)
		{
			if (building > 0 || !go.activeInHierarchy) return;
			foreach (Component c in go.components.Where(c => !c.awoken).ToList())
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			foreach (Transform child in go.transform.children.ToList()) AwakeAll(child.gameObject);
		}

		/// <summary>Runs to the first yield at once.</summary>
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
		}

		/// <summary>null or 0 waits a frame, WaitForSeconds scaled seconds, and WWW until its answer is in.</summary>
		static bool Advance(Routine r)
		{
			r.www?.Wait();
			try
			{
				if (!r.body.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Report(e);
				return false;
			}
			r.frame = frameCount;
			r.www = r.body.Current as WWW;
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			return true;
		}

		static bool Live(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		/// <summary>Calls a message method if the component has one.</summary>
		static void Send(Component c, string message)
		{
			if (!messages.TryGetValue((c.GetType(), message), out MethodInfo m))
				messages[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try
			{
				m?.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		/// <summary>A script's exception goes to the log and play goes on, as in Unity.</summary>
		static void Report(Exception e)
		{
			Debug.Log(e);
			Console.Error.WriteLine(e.Message);
		}

		static void End(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) End(child.gameObject);
		}
	}
}
