// Stand-in for Unity's engine (UnityEngine): the frame loop and message dispatch, Time, Application, Input, Physics, Screen, SystemInfo, Debug, Gizmos, Social. Plain working replacement, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// The driver the host and the tests use in place of Unity's player loop.
	public static class Engine
	{
		public static float frameTime = 1f / 30f;
		public static TextWriter Log = Console.Out;
		/// Exceptions thrown by scripts called from the engine (logged, and the frame goes on, as in Unity).
		public static List<Exception> Exceptions = new List<Exception>();

		internal class Invocation { public MonoBehaviour target; public MethodInfo method; public double due; }

		internal static readonly object NoArg = new object();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> starts = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static int frame;
		internal static double time, levelTime;
		static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();

		/// Destroys every object (kept ones too), clears pending work, Time to 0, loadedLevel -1,
		/// PlayerPrefs re-read from dataPath (null: env GAMEBOOK_DATA or the working directory).
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); starts.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); Exceptions.Clear();
			frame = 0; time = levelTime = 0;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Application.persistentDataPath = dataPath ?? Application.DefaultDataPath();
			PlayerPrefs.Load();
			Input.Clear();
			Random.rng = new System.Random(0);
			Resources.Clear();
		}

		public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }

		internal static void LoadLevel(string name)
		{
			foreach (var s in scenes) if (s.Value.Key == name) { LoadLevel(s.Key); return; }
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void LoadLevel(int index)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(index, out scene)) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
			RunDestroys();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.mParent == null && !go.kept && !go.asset) DestroyNow(go);
			levelTime = time;
			Application.loadedLevel = index;
			Application.loadedLevelName = scene.Key;
			scene.Value();
			SendToAll("OnLevelWasLoaded", index);
		}

		/// One frame: time advances, pending Starts, Update, coroutines, due Invokes, LateUpdate, Destroys.
		public static void Step()
		{
			frame++;
			time += frameTime;
			for (int i = 0; i < starts.Count; i++)
			{
				MonoBehaviour b = starts[i];
				b.startQueued = false;
				if (b.destroyed || b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				Deliver(b, "Start", NoArg);
			}
			starts.Clear();
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
				if (!c.done && c.ready) c.Advance();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation inv in invokes.Where(v => v.due <= time + 1e-5).OrderBy(v => v.due).ToList())
			{
				if (invokes.Remove(inv) && !inv.target.destroyed) Call(inv.target, inv.method, null);
			}
			Each("LateUpdate");
			RunDestroys();
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }
		public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / frameTime - 1e-4)); }

		public static void SetMouse(Vector3 pos, bool buttonUp) { Input.mousePosition = pos; if (buttonUp) Input.mouseUpFrame = frame + 1; }
		public static void PressKey(KeyCode k) { Input.keys[k] = frame + 1; }
		/// The touches Input reports during the next frame.
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; Input.touchFrame = frame + 1; }
		public static void Seed(int seed) { Random.rng = new System.Random(seed); }

		/// Marks a GameObject as an asset (a prefab): it stays out of the scene (no messages, not found,
		/// kept across loads) while its clones made by Instantiate are live.
		public static GameObject MakePrefab(GameObject go) { go.asset = true; return go; }

		/// Sends a message (with arg unless null) to every component of every active object,
		/// e.g. OnApplicationPause(bool), OnApplicationQuit.
		public static void SendToAll(string method, object arg = null)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && go.activeInHierarchy) Deliver(c, method, arg ?? NoArg);
		}
		public static void DrawGizmos() { SendToAll("OnDrawGizmos"); }

		static void Each(string method)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.started && b.enabled && !b.destroyed && go.activeInHierarchy) Deliver(b, method, NoArg);
				}
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, double>> due = destroys.FindAll(d => d.Value <= time + 1e-5);
			destroys.RemoveAll(d => d.Value <= time + 1e-5);
			foreach (var d in due) DestroyNow(d.Key);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				if (go.transform.mParent != null) go.transform.mParent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (comp != null) comp.gameObject.components.Remove(comp);
			o.destroyed = true;
		}

		// ---- lifecycle ----

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && go.activeInHierarchy) Wake((MonoBehaviour)c);
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.mActive) Activate(t.gameObject);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Deliver(b, "Awake", NoArg); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
		}

		internal static void Enable(MonoBehaviour b)
		{
			Deliver(b, "OnEnable", NoArg);
			if (!b.started && !b.startQueued) { b.startQueued = true; starts.Add(b); }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			c.Advance();
			return c;
		}

		// ---- messages ----

		static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		/// The methods named `name` (at most one parameter) of the most derived class declaring one,
		/// public or not; null when none. Unity's own classes are not searched.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
			{
				var list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
				if (list.Count > 0) found = list.ToArray();
			}
			return methodCache[key] = found;
		}

		internal static MethodInfo Method0(Type type, string name)
		{
			MethodInfo[] ms = Methods(type, name);
			if (ms != null) foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		/// Calls the component's method `name` if it has one; returns whether it has.
		/// One parameter receives the argument (no numeric conversion); a parameterless method
		/// accepts a call with an argument.
		internal static bool Deliver(Component c, string name, object arg)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			if (ms == null) return false;
			MethodInfo pick = null;
			object[] args = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && arg != NoArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
				{
					pick = m; args = new object[] { arg }; break;
				}
				if (ps.Length == 0 && pick == null) pick = m;
			}
			if (pick == null)
				Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + (arg == NoArg ? ": it needs an argument." : ": the argument " + arg.GetType().Name + " does not match."));
			else Call(c, pick, args);
			return true;
		}

		internal static void Send(GameObject go, string name, object arg, SendMessageOptions options, bool down)
		{
			if (!SendTree(go, name, arg, down) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static bool SendTree(GameObject go, string name, object arg, bool down)
		{
			if (!go.activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in go.components.ToArray()) if (!c.destroyed && Deliver(c, name, arg)) got = true;
			if (down) foreach (Transform t in go.transform.children.ToArray()) if (SendTree(t.gameObject, name, arg, true)) got = true;
			return got;
		}

		internal static void Call(object target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
		}

		internal static void Fail(Exception e)
		{
			Exceptions.Add(e);
			Log.WriteLine("[exception] " + e);
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum TouchPhase { Began, Moved, Ended, Canceled }
	public enum KeyCode { Escape = 27 }

	/// Deterministic: every frame lasts Engine.frameTime.
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.frameTime; } }
		/// <summary>
		/// Frame time, not the wall clock as in Unity, so it stands still while no Step runs.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.time; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelTime); } }
	}

	public static class Application
	{
		static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg==");

		/// <summary>
		/// A writable field set to Android, unlike Unity, where platform is read-only and reports
		/// the platform the game runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get; internal set; } = DefaultDataPath();
		internal static string DefaultDataPath() { return Environment.GetEnvironmentVariable("GAMEBOOK_DATA") ?? Directory.GetCurrentDirectory(); }

		/// Takes effect at once: after this frame's destroys, every object not kept by
		/// DontDestroyOnLoad goes, the registered builder runs, then OnLevelWasLoaded(index).
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log.WriteLine("[OpenURL] " + url); }
		/// <summary>
		/// Only logs; Unity ends the application.
		/// </summary>
		public static void Quit() { Engine.Log.WriteLine("[Quit]"); }
		/// Writes a blank 1x1 PNG at path (relative to persistentDataPath when not rooted).
		public static void CaptureScreenshot(string path)
		{
			path = Path.Combine(persistentDataPath, path);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// Unity captures the rendered screen; here the same fixed bytes are written every
			// time.
			File.WriteAllBytes(path, blankPng);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed, writable size, unlike Unity, where width and height are read-only and give the
		/// real screen's resolution.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The same fixed text on every run, unlike Unity, which reports the device.
		/// </summary>
		public static string deviceName { get { return "Stand-in device"; } }
		public static string deviceModel { get { return "Stand-in model"; } }
		public static string operatingSystem { get { return "Stand-in OS"; } }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// Fed by the host through Engine.SetMouse / PressKey / SetTouches.
	public static class Input
	{
		public static Vector3 mousePosition;
		internal static int mouseUpFrame = -1, touchFrame = -1;
		internal static Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
		internal static Touch[] touches = new Touch[0];

		internal static void Clear() { mousePosition = Vector3.zero; mouseUpFrame = touchFrame = -1; keys.Clear(); touches = new Touch[0]; }
		/// <summary>
		/// Only button 0 is tracked; Unity also reports the other mouse buttons, which are always
		/// false here.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUpFrame == Engine.frame; }
		public static bool GetKeyDown(KeyCode key) { int f; return keys.TryGetValue(key, out f) && f == Engine.frame; }
		public static int touchCount { get { return touchFrame == Engine.frame ? touches.Length : 0; } }
		/// <summary>
		/// Ignores touchFrame: after the frame set by SetTouches, touchCount is 0, yet the old
		/// touches still come back here.
		/// </summary>
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Physics
	{
		/// 2D test: the nearest active BoxCollider (on a layer in layerMask) whose bounds hold the ray's x,y.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			Vector3 o = ray.origin;
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					if (box == null || !box.enabled) continue;
					Bounds b = box.bounds;
					// Distance is the z gap from the ray origin to the box centre, and the ray's
					// direction is never read; a box behind the origin (negative gap) still
					// counts, while Unity hits only colliders ahead along the ray.
					float d = b.center.z - o.z;
					if (o.x < b.min.x || o.x > b.max.x || o.y < b.min.y || o.y > b.max.y || d > distance || d >= best) continue;
					best = d;
					hit.transform = box.transform;
				}
			}
			return hit.transform != null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log.WriteLine("Error: " + message); }
	}

	/// Draws nothing.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	/// No player is ever signed in.
	public static class Social
	{
		public class LocalUser
		{
			/// <summary>
			/// The callback runs at once, inside this call, always with false; in Unity it comes
			/// once the platform's sign-in attempt ends.
			/// </summary>
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
		public static readonly LocalUser localUser = new LocalUser();
	}
}
