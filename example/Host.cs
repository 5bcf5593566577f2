/*
 * Reads typed commands and turns them into calls on the engine and on the game's own components.
 * Boot registers the scene builders and loads the first scene. Run splits each line into words and
 * switches on the first word. Commands that act on objects look them up by name, call methods by
 * reflection, set physics values or feed touches, then let one or more frames run. The show and
 * prefs commands print state instead. Failures of the kinds caught in Run are printed as a line
 * starting "Can't:", and reading goes on with the next line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: starts the game at its bootstrap scene and turns typed commands into clicks,
/// keys, touches, trigger contacts and time. Every result comes from the game's own classes.
/// </summary>
public static class Host
{
	/// <summary>
	/// Every number is parsed with the invariant culture, so "0.5" always uses a dot whatever the
	/// machine's locale is.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void Boot(string scene = "start")
	{
		Scenes.Register();
		// Scenes must be registered first, because LoadLevel looks the name up and only logs an
		// error for a name it doesn't know.
		Engine.LoadLevel(scene);
	}

	public static void Run(string line)
	{
		// Tabs and runs of spaces both separate words; a blank line or one starting with # does
		// nothing.
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		try {
			switch (w[0]) {
			// Form: click <object> <method> [arg]. When a fourth word is present, it becomes the
			// method's single argument.
			case "click": Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); Frame(); break;
			case "key": Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
			case "touch":
				// Numbers come in fours per touch: x, y, dx, dy. Integer division drops any
				// leftover, so six numbers give one touch.
				float[] n = w.Skip(1).Select(s => float.Parse(s, inv)).ToArray();
				Touch[] touches = new Touch[n.Length / 4];
				for (int i = 0; i < touches.Length; i++)
					touches[i] = new Touch { position = new Vector2(n[4 * i], n[4 * i + 1]), deltaPosition = new Vector2(n[4 * i + 2], n[4 * i + 3]), phase = TouchPhase.Moved };
				Engine.Touches(touches);
				break;
			case "enter": Engine.Trigger(Find(w[1]), Find(w[2])); Frame(); break;
			case "velocity":
				Rigidbody body = Find(w[1]).GetComponent<Rigidbody>();
				if (!body) throw new HostException(w[1] + " has no Rigidbody");
				body.velocity = new Vector3(float.Parse(w[2], inv), float.Parse(w[3], inv), float.Parse(w[4], inv));
				Frame();
				break;
			case "wait": Engine.Wait(float.Parse(w[1], inv)); break;
			// With an object name this describes that object; without one it lists the whole
			// scene.
			case "show": Console.Write(w.Length > 1 ? Describe(Find(w[1])) : Show()); break;
			case "prefs":
				// Sorting by key keeps the printout in the same order from run to run.
				foreach (var p in PlayerPrefs.All.OrderBy(p => p.Key)) Console.WriteLine(p.Key + " = " + p.Value);
				break;
			default: throw new HostException("unknown command " + w[0]);
			}
		} catch (HostException e) {
			Console.WriteLine("Can't: " + e.Message);
		} catch (IndexOutOfRangeException) {
			Console.WriteLine("Can't: missing words in '" + line + "'");
		} catch (FormatException) {
			Console.WriteLine("Can't: bad number in '" + line + "'");
		} catch (ArgumentException e) {
			Console.WriteLine("Can't: " + e.Message);
		}
	}

	// One frame, and one more after a scene load so that the new scene has started.
	static void Frame()
	{
		string scene = Application.loadedLevelName;
		Engine.Frame();
		// A click that starts a scene load switches scenes at the end of the first frame, so the
		// new objects have only been woken. The second frame runs their Start. Reloading the scene
		// that is already current keeps the same name, so no second frame runs.
		if (scene != Application.loadedLevelName) Engine.Frame();
	}

	class HostException : Exception { public HostException(string m) : base(m) { } }

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (!go) throw new HostException("no active object " + name);
		return go;
	}

	// A button's click: the public method on one of the object's components (or Component.Method), or on the object itself.
	static void Click(GameObject go, string method, string arg)
	{
		Button button = go.GetComponent<Button>();
		// Objects without a Button can still be clicked; only a Button that is present and not
		// interactable refuses.
		if (button && !button.interactable) throw new HostException(go.name + " is not interactable");
		// "TuningController.SaveConfig" gives type "TuningController" and method "SaveConfig".
		// With no dot, IndexOf returns -1, so Substring(0) keeps the whole name.
		string type = method.Contains('.') ? method.Split('.')[0] : null;
		method = method.Substring(method.IndexOf('.') + 1);
		// Components are tried in their order, then the GameObject itself; the first one with a
		// matching method wins.
		foreach (object target in Engine.Components(go).Concat(new object[] { go })) {
			if (type != null && target.GetType().Name != type) continue;
			// Overloads are told apart only by the parameter count, 0 or 1; the first match in
			// GetMethods order is used.
			MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null) continue;
			object[] args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			try {
				m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				// An exception thrown inside the game's method is printed, and the click still
				// counts as done.
				Console.WriteLine("Error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			return;
		}
		throw new HostException("no method " + method + (arg == null ? "()" : "(arg)") + " on " + go.name);
	}

	static object Convert(string arg, Type type)
	{
		if (type == typeof(string)) return arg;
		if (type == typeof(bool)) return bool.Parse(arg);
		if (type.IsEnum) return Enum.Parse(type, arg);
		if (type == typeof(GameObject)) return Find(arg);
		if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponent(type) ?? throw new HostException(arg + " has no " + type.Name);
		// Any other parameter type is converted with the invariant culture, so "2.5" becomes a
		// float.
		return System.Convert.ChangeType(arg, type, inv);
	}

	// The active objects, indented under their parents, with their texts, images, buttons, toggles and renderers.
	static string Show()
	{
		StringBuilder sb = new StringBuilder("Scene " + Application.loadedLevelName + ":\n");
		foreach (GameObject go in Engine.Objects)
			if (go.transform.parent == null) Show(go.transform, sb, "");
		return sb.ToString();
	}

	static void Show(Transform t, StringBuilder sb, string indent)
	{
		// An inactive object hides its whole subtree.
		if (!t.gameObject.activeInHierarchy) return;
		sb.Append(indent).Append(t.name).Append(Summary(t.gameObject)).Append('\n');
		foreach (Transform child in t) Show(child, sb, indent + "  ");
	}

	static string Summary(GameObject go)
	{
		StringBuilder sb = new StringBuilder();
		Text text = go.GetComponent<Text>();
		// A caption equal to the object's name is left out, so buttons captioned with their own
		// name don't repeat it.
		if (text && text.text != go.name) sb.Append(" \"" + text.text + "\"");
		Image image = go.GetComponent<Image>();
		if (image && image.sprite) sb.Append(" image=" + image.sprite.name);
		// Colours are compared by their printed text. White, the default, is left out.
		if (image && image.color.ToString() != Color.white.ToString()) sb.Append(" colour " + image.color);
		Button button = go.GetComponent<Button>();
		if (button) sb.Append(button.interactable ? " [button]" : " [button, not interactable]");
		Toggle toggle = go.GetComponent<Toggle>();
		if (toggle) sb.Append(toggle.isOn ? " [on]" : " [off]");
		Renderer r = go.GetComponent<Renderer>();
		if (r) {
			Material m = r.sharedMaterial;
			sb.Append(" renderer " + (r.enabled ? "shown" : "hidden"));
			if (m != null && m.color.ToString() != Color.white.ToString()) sb.Append(" " + m.name + " " + m.color);
			if (m != null && m.mainTexture) sb.Append(" texture=" + m.mainTexture.name);
		}
		return sb.ToString();
	}

	// One object's transform and components, then it and its children as show lists them.
	static string Describe(GameObject go)
	{
		Transform t = go.transform;
		StringBuilder sb = new StringBuilder(go.name + " tag=" + go.tag + " position " + t.position + " rotation " + t.eulerAngles
			+ " local " + t.localPosition + " scale " + t.localScale + "\n  components: "
			+ string.Join(", ", Engine.Components(go).Select(c => c.GetType().Name)) + "\n");
		// The object's own line repeats as the head of its tree; for an inactive object nothing
		// follows the components line.
		Show(t, sb, "");
		return sb.ToString();
	}
}
