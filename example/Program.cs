/*
 * Plays the game headless from standard input: after building the first scene it turns each line
 * into one engine action, such as loading a scene, stepping frames, setting input, clicking a
 * Button, invoking a component method or printing the active hierarchy. Each command runs inside
 * one try block, so a bad argument or a failing script prints a single message and reading goes
 * on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part and no more: loads Splash, then takes one command a line from standard input
/// (# begins a comment) and plays the game's scripts through the engine stand-in's player loop.
/// </summary>
public static class Host
{
	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		// Load indexes the build list, so the list must be filled first.
		Scenes.Register();
		Player.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null) Command(line);
	}

	public static void Command(string line)
	{
		// Text from the first # on is dropped and runs of spaces vanish: "wait 1.5  # settle"
		// gives ["wait", "1.5"], and a blank line gives no words.
		string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = string.Join(" ", words.Skip(1));
		try
		{
			switch (words[0])
			{
				case "scene":
					// A number is taken as a build index and other text as a scene name: "scene
					// Play" and "scene 2" both load index 2, while an unknown name gives -1.
					int index = int.TryParse(rest, out int number) ? number : Player.scenes.FindIndex(s => s.name == rest);
					if (index < 0 || index >= Player.scenes.Count) throw new ArgumentException("no scene " + rest);
					Player.Load(index);
					break;
				// Run steps round(seconds / 0.02) frames, so "wait 1" runs 50.
				case "wait": Player.Run(Number(rest)); break;
				// keysDown is cleared at the end of the next Step; release only drops the held
				// key.
				case "key": Player.Press(Enum.Parse<KeyCode>(rest)); break;
				case "release": Player.keys.Remove(Enum.Parse<KeyCode>(rest)); break;
				case "joy": Find("Joystick").GetComponent<CNJoystick>().stick = new Vector2(Number(words[1]), Number(words[2])); break;
				case "touch": Player.SetTouches(words.Skip(1).Select(p => p.Split(',')).Select(p => new Vector2(Number(p[0]), Number(p[1]))).ToArray()); break;
				case "click": Player.Click(Find(rest).GetComponent<Button>()); break;
				case "call": Call(Find(words[1]), words[2], words[3], words.Skip(4).ToArray()); break;
				// All words but the last form the path, and the last is the z angle in degrees.
				case "turn": Find(string.Join(" ", words.Skip(1).SkipLast(1))).transform.localEulerAngles = new Vector3(0, 0, Number(words.Last())); break;
				case "show":
					// Without a path every root is printed; prefabs are no longer roots, so they
					// are left out.
					foreach (GameObject go in words.Length > 1 ? new[] { Find(rest) } : Player.roots.ToArray()) Show(go, 0);
					break;
				case "prefs":
					if (words.Length == 3) PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
					else foreach (var pref in Player.prefs) Console.WriteLine(pref.Key + " = " + pref.Value);
					break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			// Reflection wraps a handler's exception, so its inner message is the one shown.
			Console.WriteLine((e.InnerException ?? e).Message);
		}
	}

	/// <summary>Object names joined by /: the first an active object, the rest children of the one before.</summary>
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		GameObject go = GameObject.Find(names[0]);
		foreach (string name in names.Skip(1))
			go = go ? Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild).FirstOrDefault(t => t.gameObject.name == name)?.gameObject : null;
		if (!go) throw new ArgumentException("not found: " + path);
		return go;
	}

	/// <summary>Calls a public handler with its arguments, as a button or touch event wired in the scene would.</summary>
	static void Call(GameObject go, string component, string method, string[] args)
	{
		Component target = go.components.FirstOrDefault(c => c.GetType().Name == component) ?? throw new ArgumentException("not found: " + component);
		// Overloads are told apart by parameter count only, and the first match wins.
		MethodInfo handler = target.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length)
			?? throw new ArgumentException("not found: " + method);
		// Each argument string is converted to its parameter's type with the invariant culture;
		// string parameters take it as is.
		handler.Invoke(target, handler.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
	}

	/// <summary>Prints an active object and its active children: position and angle where not zero, then what its components show.</summary>
	static void Show(GameObject go, int depth)
	{
		if (!go.activeSelf) return;
		var line = new StringBuilder(new string(' ', depth * 2) + go.name);
		Vector3 p = go.transform.position;
		if (p != Vector3.zero) line.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y));
		if (go.transform.localEulerAngles.z != 0f) line.Append(string.Format(CultureInfo.InvariantCulture, " {0:0.#}°", go.transform.localEulerAngles.z));
		foreach (Component c in go.components)
		{
			if (c is Text text) line.Append(" \"" + text.text + "\"");
			if (c is Image image) line.Append(string.Format(CultureInfo.InvariantCulture, " fill {0:0.##}", image.fillAmount) + (image.sprite ? " sprite " + image.sprite.name : ""));
			if (c is RawImage raw && raw.texture) line.Append(" texture " + raw.texture.name);
			if (c is SpriteRenderer sprite && sprite.sprite) line.Append(" sprite " + sprite.sprite.name);
			if (c is Button button) line.Append(button.interactable ? " interactable" : " not interactable");
			if (c is Animator animator) line.Append(" animator " + animator);
			// Text, Image and RawImage colours come through Graphic, and a SpriteRenderer's
			// directly; white is left out.
			Color? color = (c as Graphic)?.color ?? (c as SpriteRenderer)?.color;
			if (color.HasValue && !color.Value.Equals(Color.white))
				line.Append(string.Format(CultureInfo.InvariantCulture, " colour {0:0.##} {1:0.##} {2:0.##} {3:0.##}", color.Value.r, color.Value.g, color.Value.b, color.Value.a));
		}
		Console.WriteLine(line);
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
	}

	static float Number(string text)
	{
		// A comma decimal or other text throws, and Command prints the message.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
