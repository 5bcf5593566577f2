// Stand-in for the Unity engine's player loop (UnityEngine): the little driver the host needs to
// register scenes, run frames, press keys and touches and report trigger contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float at; }

		internal static List<GameObject> all = new List<GameObject>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingLevel;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static int frame;
		static bool loading;

		public const float FrameTime = 0.02f;

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		public static GameObject[] Objects { get { return all.ToArray(); } }
		public static Component[] Components(GameObject go) { return go.components.ToArray(); }

		internal static void Print(string line) { Console.WriteLine(line); }

		// Keeps a built object out of the scene, as a prefab asset.
		public static GameObject Prefab(GameObject go)
		{
			all.Remove(go);
			foreach (Transform child in go.transform) Prefab(child.gameObject);
			return go;
		}

		// Destroys all but DontDestroyOnLoad objects, builds the named scene and wakes it.
		public static void LoadLevel(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject g in all.ToArray())
				if (g.transform.parent == null && !kept.Contains(g)) DestroyNow(g);
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			loading = true;
			try { build(); } finally { loading = false; }
			Print("Loaded scene: " + name);
			foreach (GameObject g in all.ToArray())
				if (g.transform.parent == null) Refresh(g);
		}

		public static void Frame()
		{
			frame++;
			// Each frame advances exactly 0.02 seconds times timeScale, and FixedUpdate runs
			// exactly once per frame. Unity instead uses the measured frame time and runs
			// FixedUpdate as often as its fixed step fits.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			RunStarts();
			Broadcast("FixedUpdate");
			Broadcast("Update");
			foreach (Invocation i in invokes.ToArray())
				if (Time.time >= i.at && invokes.Remove(i) && i.target) Call(i.target, i.method);
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && frame >= co.resumeFrame && Time.time >= co.resumeAt) Step(co);
			coroutines.RemoveAll(co => co.done);
			Broadcast("LateUpdate");
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			Input.down = Input.up = KeyCode.None;
			Input.touches = new Touch[0];
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		// Runs frames for that many seconds of unscaled time.
		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Frame();
		}

		// Pressed for one frame, released the next.
		public static void Press(KeyCode key)
		{
			Input.down = key;
			Frame();
			Input.up = key;
			Frame();
		}

		public static void Touches(params Touch[] touches)
		{
			Input.touches = touches;
			Frame();
		}

		public static void Trigger(GameObject trigger, GameObject other)
		{
			RunStarts();
			// OnTriggerEnter is sent directly, with no physics overlap or trigger-flag check.
			// Unity raises it only from the physics step.
			trigger.SendMessage("OnTriggerEnter", other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
		}

		// Clears the scene, time, PlayerPrefs and the ad services for a fresh start.
		public static void Reset()
		{
			foreach (GameObject g in all.ToArray())
				if (g.transform.parent == null) DestroyNow(g);
			all.Clear(); kept.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear();
			pendingLevel = null;
			PlayerPrefs.DeleteAll();
			Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0;
			Time.timeScale = 1;
			AudioListener.pause = false;
			Advertisement.Clear();
			AdColony.Configure("", "");
			AdColony.OnV4VCResult = null;
		}

		static void RunStarts()
		{
			foreach (GameObject g in all.ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour b && b && !b.started && b.enabled && g.wasActive) {
						b.started = true;
						Call(b, "Start");
					}
		}

		static void Broadcast(string method)
		{
			foreach (GameObject g in all.ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour b && b && b.started && b.enabled && g.wasActive) Call(b, method);
		}

		// Awake then OnEnable when an object first becomes active; OnDisable when it stops being so.
		internal static void Refresh(GameObject go)
		{
			if (loading || !go) return;
			bool now = go.activeInHierarchy;
			if (now && !go.wasActive) {
				go.wasActive = true;
				foreach (Component c in go.components.ToArray()) Wake(c);
			} else if (!now && go.wasActive) {
				go.wasActive = false;
				Disable(go);
			}
			foreach (Transform child in go.transform) Refresh(child.gameObject);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (!b || !b.gameObject.wasActive) return;
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b && b.enabled && b.gameObject.wasActive) Call(b, "OnEnable");
		}

		static void Disable(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b && b.enabled) Call(b, "OnDisable");
			foreach (Coroutine co in coroutines)
				if (co.owner.gameObject == go) co.done = true;
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			if (go.wasActive) Disable(go);
			Transform parent = go.transform.parent;
			if (parent != null) parent.children.Remove(go.transform);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			all.Remove(go);
			kept.Remove(go);
		}

		internal static void Step(Coroutine co)
		{
			if (!co.owner || !co.owner.gameObject.activeInHierarchy) {
				co.done = true;
				return;
			}
			bool more = false;
			try { more = co.routine.MoveNext(); } catch (Exception e) { Report(e); }
			if (!more) {
				co.done = true;
				return;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait != null ? Time.time + wait.seconds : 0;
			co.resumeFrame = frame + 1;
		}

		// Calls a method of that name (any visibility, none or one argument); false when there is none.
		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo m = Method(c.GetType(), name, value != null);
			if (m == null) return false;
			try {
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator routine && c is MonoBehaviour b) b.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
			return true;
		}

		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || (m.GetParameters().Length == 1) == withArg))
						found = m;
			return methods[key] = found;
		}

		// As in Unity, a script's exception is logged and the game goes on.
		internal static void Report(Exception e)
		{
			// Only the first stack-trace line is printed, unlike Unity's log, which keeps the
			// whole trace.
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}
	}
}
