// Stand-in for the Unity engine (UnityEngine): objects, components, the script lifecycle, time, input,
// scenes and PlayerPrefs, with only the members that src/ uses. No physics, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// Unity's null rule: a destroyed object is false and equals null.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Gives only the name; Unity's ToString adds the type in brackets after it.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = src.Clone(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Refresh(copy);
			// For a component original this returns the clone's Transform, whereas Unity returns
			// the clone's component of the original's type.
			return original is GameObject ? copy : (Object)copy.transform;
		}

		// Destroy waits for the end of the frame; DestroyImmediate acts at once.
		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) { Engine.kept.Add(obj as GameObject ?? ((Component)obj).gameObject); }

		internal Object CloneMembers() { return (Object)MemberwiseClone(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool wasActive;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.all.Add(this);
			foreach (Type t in types)
				if (t != typeof(RectTransform)) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return this && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { active = value; Engine.Refresh(this); }

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (wasActive) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T t && c) return t;
			return null;
		}
		public Component GetComponent(Type t) { return components.Find(c => t.IsInstanceOfType(c) && c); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && c)
						received |= Engine.Call(c, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver on " + name + "!");
		}

		// Active objects only, as in Unity.
		public static GameObject Find(string name) { return Engine.all.Find(g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.all.Find(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.all.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

		// Copies this object, its components with their field values, and its children.
		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : ""), transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = tag;
			copy.active = active;
			Transform t = copy.transform;
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			if (parent != null) t.SetParent(parent, false);
			foreach (Component c in components) {
				if (c is Transform) continue;
				Component cc = (Component)c.CloneMembers();
				cc.gameObject = copy;
				// Fields are copied shallowly, so references still point at the original's objects
				// and lists are shared, whereas Unity copies serialized data and remaps references
				// to objects inside the copy.
				cc.awoken = cc.started = false;
				copy.components.Add(cc);
			}
			foreach (Transform child in transform)
				child.gameObject.Clone(t);
			return copy;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(method, value, options);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Invocation { target = this, method = method, at = Time.time + time }); }
		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.target == (object)this && i.method == method); }

		public Coroutine StartCoroutine(string method, object value = null)
		{
			MethodInfo m = Engine.Method(GetType(), method, value != null);
			return StartCoroutine((IEnumerator)m.Invoke(this, value != null ? new[] { value } : null));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.Step(co);
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }

		public Vector3 position
		{
			// The parent's scale is ignored here, unlike Unity, which scales local positions by
			// the parents' scale.
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
			Engine.Refresh(gameObject);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) == null) return null;
			return t;
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void Translate(Vector3 v) { position = position + rotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void LookAt(Vector3 point) { rotation = Quaternion.LookRotation(point - position); }
		public void LookAt(Transform target) { LookAt(target.position); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform { }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		// The scene changes at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.Print("Application quit"); }
		public static void OpenURL(string url) { Engine.Print("Open URL: " + url); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
		public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// Keys and touches as the host pressed them for the current frame.
	public static class Input
	{
		internal static KeyCode down, up;
		internal static Touch[] touches = new Touch[0];
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && down == key; }
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && up == key; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message + ""); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public static class Resources
	{
		// Gives a blank placeholder clip named after the path.
		public static Object Load(string path) { return new AudioClip { name = path }; }
	}

	public class AudioClip : Object { }

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		/// <summary>
		/// Only prints the clip's name and plays no sound, unlike Unity.
		/// </summary>
		public void Play() { Engine.Print("Sound: " + (clip ? clip.name : "none")); }
	}

	public class Texture : Object { }
	public class Sprite : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
		/// <summary>
		/// Only _Color is stored and any other property name is ignored, unlike Unity, which sets
		/// it on the shader.
		/// </summary>
		public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		bool own;
		// As in Unity, the first read gives the renderer its own copy of a shared material.
		public Material material
		{
			get { if (mat != null && !own) { mat = new Material(mat); own = true; } return mat; }
			set { mat = value; own = false; }
		}
		public Material sharedMaterial { get { return mat; } }
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }
	public class MeshFilter : Component { }
	public class Collider : Component { }
	public class Camera : Behaviour { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool freezeRotation;
	}

	/// <summary>
	/// The min and max are dropped here, while Unity keeps them in its min and max fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspectorAttribute : Attribute { }
}
