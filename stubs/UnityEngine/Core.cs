// Stand-in for the game engine (UnityEngine): objects, transforms, behaviours and coroutines, run
// frame by frame by Host. It renders nothing: each change a player would see or hear is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }
		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static void Destroy(Object o)
		{
			// Destruction takes effect at once here, and a destroyed component leaves its object's
			// list immediately. Unity delays both until after the current Update loop.
			if (o is GameObject g) g.Kill();
			else if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Debug.Show(name + (value ? " shown" : " hidden"));
		}

		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<MeshRenderer>();
			g.AddComponent<SphereCollider>();
			return g;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			// Awake runs at once, even on an inactive object, and OnEnable is never called. Unity
			// holds Awake until the object is first active and calls OnEnable after it.
			if (c is MonoBehaviour b) b.Call("Awake");
			return c;
		}

		internal void Kill()
		{
			foreach (Transform t in transform.Tree().ToArray())
			{
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(c => c.destroyed = true);
				all.Remove(t.gameObject);
			}
			transform.parent = null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value) Debug.Show(name + " " + GetType().Name + (value ? " enabled" : " disabled"));
				_enabled = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }
		public static void print(object message) { Debug.Log(message); }

		internal void Call(string method)
		{
			MethodInfo m;
			if (!methods.TryGetValue((GetType(), method), out m))
				methods[(GetType(), method)] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { m?.Invoke(this, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		internal static List<Coroutine> running = new List<Coroutine>();
		MonoBehaviour owner;
		IEnumerator routine;
		object wait;
		double until;
		int frame;
		bool late;
		Coroutine parent;
		bool done;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			running.Add(c);
			c.Resume();
			return c;
		}

		void Resume()
		{
			bool more = false;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); }
			if (!more)
			{
				done = true;
				running.Remove(this);
				if (parent != null && parent.owner) parent.Resume();
				return;
			}
			wait = routine.Current;
			frame = Host.frame;
			late = Host.atEnd;
			if (wait is WaitForSeconds w) until = Time.now + w.seconds;
			if (wait is Coroutine child)
			{
				if (child.done) wait = null;
				else child.parent = this;
			}
		}

		// Resumes what waits on a frame or on time (after Update), or on the end of the frame.
		internal static void Run(bool endOfFrame)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				// Only a destroyed owner ends a coroutine here. Unity also stops the coroutines of
				// a behaviour whose object is deactivated.
				if (!c.owner) { running.Remove(c); continue; }
				bool next = c.frame < Host.frame;
				if (endOfFrame ? c.wait is WaitForEndOfFrame && (next || !c.late)
					: next && (c.wait == null || c.wait is WaitForSeconds && Time.now >= c.until))
					c.Resume();
			}
		}
	}

	// The engine's part that src/ does not call: scenes are registered and loaded, and frames run.
	public static class Host
	{
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static int frame;
		internal static bool atEnd, building;
		internal static string pending;
		public static bool quit;

		public static void Register(string name, Action build) { scenes[name] = build; }

		public static void Load(string name)
		{
			foreach (GameObject g in GameObject.all.ToArray()) g.Kill();
			Coroutine.running.Clear();
			Application.loadedLevelName = name;
			Debug.Show("level " + name + " loaded");
			building = true;
			scenes[name]();
			building = false;
		}

		public static void Key(string name) { Input.keys.Add(name.ToLowerInvariant()); }

		public static void Mouse(float dx, float dy, bool button = true)
		{
			Input.button = button;
			Input.mouseX = dx;
			Input.mouseY = dy;
		}

		public static void Step(float deltaTime)
		{
			frame++;
			// deltaTime is the real gap between frames, with no upper limit. Unity caps it at
			// Time.maximumDeltaTime, a third of a second by default.
			Time.deltaTime = deltaTime;
			Time.now += deltaTime;
			foreach (MonoBehaviour b in Live())
				if (!b.started) { b.started = true; b.Call("Start"); }
			foreach (MonoBehaviour b in Live()) if (b.started) b.Call("Update");
			Coroutine.Run(false);
			foreach (MonoBehaviour b in Live()) if (b.started) b.Call("LateUpdate");
			atEnd = true;
			Coroutine.Run(true);
			atEnd = false;
			if (pending != null) { string p = pending; pending = null; Load(p); }
			Input.keys.Clear();
			Input.button = false;
			Input.mouseX = Input.mouseY = 0;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b && b.enabled && b.gameObject.activeInHierarchy);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}

		public static void LoadLevel(string name)
		{
			if (Host.scenes.ContainsKey(name)) Host.pending = name;
			else Debug.LogError("LoadLevel(\"" + name + "\"): no scene of that name is in this build");
		}

		public static void Quit()
		{
			Debug.Show("quit");
			Host.quit = true;
		}
	}

	public static class Time
	{
		internal static double now;
		public static float deltaTime;
		public static float time { get { return (float)now; } }
	}

	public static class Input
	{
		internal static HashSet<string> keys = new HashSet<string>();
		internal static bool button;
		internal static float mouseX, mouseY;
		/// <summary>
		/// This always gives the screen centre, (960, 540). Unity gives the pointer's position.
		/// </summary>
		public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2, Screen.height / 2); } }
		public static bool GetKeyDown(string name) { return keys.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		/// <summary>
		/// Button 0 counts as held only on the frame that follows a mouse command, since Step
		/// clears it afterwards. Unity reports it for as long as it is pressed.
		/// </summary>
		public static bool GetMouseButton(int index) { return index == 0 && button; }
		public static float GetAxis(string axis) { return axis == "Mouse X" ? mouseX : axis == "Mouse Y" ? mouseY : 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { Print("" + message); }
		public static void LogWarning(object message) { Print("warning: " + message); }
		public static void LogError(object message) { Print("error: " + message); }
		static void Print(string line) { Console.WriteLine("[" + Time.time.ToString("F2") + "] " + line); }

		// A change a player would see or hear; building a scene shows nothing yet.
		internal static void Show(string line)
		{
			if (!Host.building) Print(line);
		}
	}
}
