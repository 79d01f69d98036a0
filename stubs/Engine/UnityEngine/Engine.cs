// Stand-in for the Unity engine (player loop and host API): the static class Engine that a host (example/, tests/) drives, plus
// Time, Input, Application, Debug, Resources, AsyncOperation, WaitForSeconds and Coroutine. Headless, deterministic, one process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// ---- host API ----
		public static float FrameTime = 0.02f;
		public static readonly List<Action> ResetHooks = new List<Action>();
		public static readonly List<Action> FrameHooks = new List<Action>();
		public static string PrefsFolder = "prefs";
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested;   // set by Application.Quit

		// ---- state ----
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly object[] NoArgs = new object[0];
		internal static GameObject constructing;
		internal static int suppress;
		internal static int frame;
		internal static double now;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Timer> invokes = new List<Timer>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Timer> destroys = new List<Timer>();
		static string pendingScene;
		static AsyncOperation pendingAsync;
		static string pendingAsyncScene;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		sealed class Timer { public MonoBehaviour target; public Object obj; public string method; public double due; }
		sealed class Routine
		{
			public MonoBehaviour owner; public Coroutine handle; public int lastFrame; public object wait; public double due;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		}

		// Destroys every object (no messages), clears timers, coroutines, invokes, scenes, prefabs, input; time = 0; runs ResetHooks.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); invokes.Clear(); routines.Clear(); destroys.Clear();
			scenes.Clear(); prefabs.Clear();
			pendingScene = null; pendingAsync = null; pendingAsyncScene = null;
			frame = 0; now = 0; suppress = 0; constructing = null;
			Time.deltaTime = FrameTime;
			QuitRequested = false;
			// Random is reseeded with a fixed seed on every Reset, so each run draws the same
			// numbers, whereas Unity seeds its generator differently at each start.
			Random.rng = new System.Random(12345);
			Input.Clear();
			Physics.Clear();
			WWW.Clear();
			PlayerPrefs.Unload();
			AudioListener.volume = 1f;
			UnityEngine.Advertisements.Advertisement.Clear();
			foreach (Action hook in ResetHooks.ToArray()) hook();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		// The prefab becomes an asset: not in the scene, no messages, not found by Find; Instantiate copies it. Register it before
		// adding its components if their Awake must not run on the asset itself.
		public static void RegisterPrefab(string name, GameObject prefab)
		{
			prefab.transform.parent = null;
			prefab.asset = true;
			SyncActive(prefab);
			prefabs[name] = prefab;
		}

		public static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.go.activeInHierarchy) yield return b;
		}
		public static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour b in Behaviours()) if (!b.destroyed) Send(b, method, args ?? NoArgs);
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n; i++) Step();
		}
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			double end = now + maxSeconds - 1e-6;
			while (!done())
			{
				if (now >= end) return false;
				Step();
			}
			return true;
		}

		// One frame: requests in flight complete, FrameHooks, scene load progress, Start, FixedUpdate, physics, Start, Update,
		// coroutines, Invoke timers, LateUpdate, destroys, a pending LoadLevel.
		public static void Step()
		{
			frame++;
			// Simulated time advances by exactly FrameTime each frame, whatever the wall-clock
			// time, so Time.time is frame * FrameTime and Time.deltaTime never varies, unlike
			// Unity's measured frame times.
			now = frame * (double)FrameTime;
			Time.deltaTime = FrameTime;
			WWW.CompleteAll();
			foreach (Action hook in FrameHooks.ToArray()) Guard(hook);
			AdvanceAsyncLoad();
			RunStarts();
			// FixedUpdate and the physics step run exactly once per frame with FrameTime as the
			// step, whereas Unity runs them zero or more times a frame on its own fixed timestep.
			Message("FixedUpdate");
			Physics.Simulate(FrameTime);
			RunStarts();
			Message("Update");
			RunRoutines();
			RunInvokes();
			Message("LateUpdate");
			RunDestroys();
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadSceneNow(s); }
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Report(e); }
		}
		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string[] lines = (e.StackTrace ?? "").Split('\n');
			string where = lines.Length > 0 ? lines[0].Trim() : "";
			Output("Exception " + e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " " + where : ""));
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabledFlag && b.go.activeInHierarchy; }

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				for (int i = 0, n = behaviours.Count; i < n && i < behaviours.Count; i++)
				{
					MonoBehaviour b = behaviours[i];
					if (!b.started && Live(b)) { b.started = true; any = true; Send(b, "Start", NoArgs); }
				}
				if (!any) return;
			}
		}
		// The frame messages go only to behaviours whose type has the method (most of a scene's widgets have none).
		static readonly string[] frameMessages = { "FixedUpdate", "Update", "LateUpdate" };
		static void Message(string method)
		{
			int bit = 1 << Array.IndexOf(frameMessages, method);
			// By index: behaviours only leave the list in RunDestroys and scene loads, never during a message.
			for (int i = 0, n = behaviours.Count; i < n && i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if ((FrameMask(b) & bit) != 0 && b.started && Live(b)) Send(b, method, NoArgs);
			}
		}
		static int FrameMask(MonoBehaviour b)
		{
			if (b.frameMask < 0)
			{
				b.frameMask = 0;
				for (int i = 0; i < frameMessages.Length; i++)
					if (FindMethod(b.GetType(), frameMessages[i], 0) != null) b.frameMask |= 1 << i;
			}
			return b.frameMask;
		}

		// ---- messages by reflection (any access level, inherited; cached per type) ----
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo>();
			string key = name + "/" + argc;
			MethodInfo found;
			if (byName.TryGetValue(key, out found)) return found;
			MethodInfo any = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argc) { found = m; break; }
					if (n == 0 && any == null) any = m;
				}
				if (found != null) break;
			}
			byName[key] = found = found ?? any;
			return found;
		}
		// Calls the method if the behaviour has it (with args, or without if it takes none); false when it has none.
		internal static bool Send(MonoBehaviour b, string method, object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), method, args.Length);
			if (m == null) return false;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
			catch (Exception e) { Report(e); }
			return true;
		}

		internal static void SyncActive(GameObject go)
		{
			if (suppress > 0 || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).SyncState();
			Transform t = go.transform;
			List<Transform> kids = new List<Transform>();
			for (int i = 0; i < t.childCount; i++) kids.Add(t.GetChild(i));
			foreach (Transform k in kids) if (!k.destroyed) SyncActive(k.gameObject);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour b, string method, float delay)
		{
			invokes.Add(new Timer { target = b, method = method, due = now + delay });
		}
		internal static void CancelInvokes(MonoBehaviour b, string method)
		{
			invokes.RemoveAll(t => t.target == (object)b && (method == null || t.method == method));
		}
		static void RunInvokes()
		{
			foreach (Timer t in invokes.ToArray())
			{
				if (t.due > now + 1e-6 || !invokes.Contains(t)) continue;
				invokes.Remove(t);
				if (t.target.destroyed) continue;
				if (!Send(t.target, t.method, NoArgs))
					Output("Error Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			Routine r = new Routine { owner = owner, handle = new Coroutine(), lastFrame = frame };
			r.stack.Push(e);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines) if (r.owner == (object)owner) r.handle.done = true;
			routines.RemoveAll(r => r.owner == (object)owner);
		}
		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); r.stack.Clear(); break; }
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.wait = y;
				if (y is WaitForSeconds) r.due = now + ((WaitForSeconds)y).seconds;
				return;
			}
			r.handle.done = true;
			routines.Remove(r);
			// a routine waiting on this one (yield return StartCoroutine(...)) resumes in the same frame
			foreach (Routine w in routines.ToArray())
				if (w.wait == (object)r.handle && !w.handle.done) { w.lastFrame = frame; Advance(w); }
		}
		static bool Ready(Routine r)
		{
			object w = r.wait;
			if (w is WaitForSeconds) return now + 1e-6 >= r.due;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}
		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.handle.done || r.lastFrame == frame || !routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { r.handle.done = true; routines.Remove(r); continue; }
				if (!Ready(r)) continue;
				r.lastFrame = frame;
				Advance(r);
			}
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object obj, float delay) { destroys.Add(new Timer { obj = obj, due = now + delay }); }
		static void RunDestroys()
		{
			foreach (Timer t in destroys.ToArray())
			{
				if (t.due > now + 1e-6) continue;
				destroys.Remove(t);
				DestroyNow(t.obj);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) EndBehaviour((MonoBehaviour)c);
				go.transform.AttachTo(null);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) Forget(c);
					objects.Remove(g);
				}
			}
			else if (obj is Transform) Output("Error Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component)
			{
				Component c = (Component)obj;
				if (c is MonoBehaviour) EndBehaviour((MonoBehaviour)c);
				Forget(c);
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is Collider) colliders.Remove((Collider)c);
			if (c is Rigidbody) bodies.Remove((Rigidbody)c);
		}
		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, all);
		}
		static void EndBehaviour(MonoBehaviour b)
		{
			if (b.destroyed) return;
			if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable", NoArgs); }
			if (b.awoken) Send(b, "OnDestroy", NoArgs);
			b.destroyed = true;
			behaviours.Remove(b);
			StopCoroutines(b);
			CancelInvokes(b, null);
		}

		// ---- scenes ----
		internal static void LoadLevel(string name) { pendingScene = name; }
		internal static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			if (!scenes.ContainsKey(name)) { SceneMissing(name); op.isDone = true; return op; }
			pendingAsync = op; pendingAsyncScene = name;
			return op;
		}
		// Progress rises by 0.3 a frame to 0.9, the next frame the scene loads and the operation is done.
		static void AdvanceAsyncLoad()
		{
			if (pendingAsync == null) return;
			AsyncOperation op = pendingAsync;
			if (op.progress < 0.9f - 1e-4f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return; }
			string s = pendingAsyncScene;
			pendingAsync = null; pendingAsyncScene = null;
			LoadSceneNow(s);
			op.progress = 1f; op.isDone = true;
		}
		static void SceneMissing(string name)
		{
			Output("Error Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}
		static void LoadSceneNow(string name)
		{
			Action build;
			// Scenes are host callbacks registered with RegisterScene and run in-process, not
			// scene files; a name never registered only logs Unity's build-settings error and
			// leaves the current objects alive.
			if (!scenes.TryGetValue(name, out build)) { SceneMissing(name); return; }
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.asset && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
			destroys.RemoveAll(t => t.obj.destroyed);
			Guard(build);
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get; internal set; } = 0.02f;
	}

	// Host input: Input.SetKey(KeyCode, bool down) holds or releases a key; Input.SetMouse(int button, bool down, Vector3 position)
	// sets a mouse button and the pointer position (screen pixels). State stays until changed; Engine.Reset clears it.
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3];
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Key and button state comes only from SetKey and SetMouse called by the host; no device
		/// is read, unlike Unity.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return button >= 0 && button < buttons.Length && buttons[button]; }
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void SetMouse(int button, bool down, Vector3 position) { buttons[button] = down; mousePosition = position; }
		internal static void Clear() { keys.Clear(); Array.Clear(buttons, 0, buttons.Length); mousePosition = Vector3.zero; }
	}

	public static class Application
	{
		/// <summary>
		/// Only writes the URL to Output; nothing is opened, unlike Unity, which hands it to the
		/// system browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Output("OpenURL " + url); }
		/// <summary>
		/// The process keeps running after this; the host must check QuitRequested, whereas a Unity
		/// player closes.
		/// </summary>
		public static void Quit() { Engine.Output("Quit"); Engine.QuitRequested = true; }
		// The scene registered with Engine.RegisterScene replaces the current one at the end of the frame.
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.LoadLevelAsync(levelName); }
	}

	public static class Debug
	{
		/// <summary>
		/// The message goes to Engine.Output with a "Log " prefix, not to Unity's console or log
		/// file, and carries no stack trace.
		/// </summary>
		public static void Log(object message) { Engine.Output("Log " + (message == null ? "Null" : message.ToString())); }
	}

	public static class Resources
	{
		// The prefab the host registered, else a blank placeholder asset named `path` (missing art).
		public static Object Load(string path)
		{
			GameObject p;
			if (Engine.prefabs.TryGetValue(path, out p) && !p.destroyed) return p;
			p = new GameObject(path);
			Engine.RegisterPrefab(path, p);
			return p;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
