// Stand-ins for the third-party plug-ins that the game's scripts call, which no package registry
// serves: CNJoystick (touch joystick), iTween (tweening), JSONObject (JSON parsing, handed to
// System.Text.Json), GoogleAnalyticsV3 (analytics: not rebuilt, it prints what it would send) and the
// MaterialUI types that src/MaterialUI names. Called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>Returns the stick position that the host sets.</summary>
public class CNJoystick : MonoBehaviour
{
	public Vector2 stick;

	public float GetAxis(string axisName)
	{
		return axisName == "Horizontal" ? stick.x : axisName == "Vertical" ? stick.y : 0f;
	}
}

/// <summary>Moves an object to "position" over "time" seconds, linearly, then calls "oncomplete" on "oncompletetarget".</summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Vector3 from, to;
	float time, elapsed;
	string oncomplete;
	GameObject target;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.to = (Vector3)args["position"];
		tween.time = Convert.ToSingle(args["time"]);
		tween.oncomplete = args["oncomplete"] as string;
		tween.target = args["oncompletetarget"] as GameObject ?? target;
	}

	void Start() { from = transform.position; }

	void Update()
	{
		elapsed += Time.deltaTime;
		transform.position = Vector3.Lerp(from, to, elapsed / time);
		if (elapsed < time) return;
		Destroy(this);
		if (oncomplete == null) return;
		foreach (Component c in target.components.ToList())
			c.GetType().GetMethod(oncomplete, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(c, null);
	}
}

/// <summary>A parsed JSON value: list holds an array's items, str a string's value.</summary>
public class JSONObject
{
	readonly JsonElement json;
	public List<JSONObject> list = new List<JSONObject>();
	public string str;

	public JSONObject(string text) : this(Parse(text)) { }

	JSONObject(JsonElement json)
	{
		this.json = json;
		if (json.ValueKind == JsonValueKind.Array) list = json.EnumerateArray().Select(e => new JSONObject(e)).ToList();
		if (json.ValueKind == JsonValueKind.String) str = json.GetString();
	}

	public JSONObject GetField(string name)
	{
		return json.ValueKind == JsonValueKind.Object && json.TryGetProperty(name, out JsonElement field) ? new JSONObject(field) : null;
	}

	public override string ToString() { return json.ValueKind == JsonValueKind.Undefined ? "null" : json.GetRawText(); }

	static JsonElement Parse(string text)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(text)) return document.RootElement.Clone();
		}
		catch (JsonException)
		{
			return default(JsonElement);
		}
	}
}

/// <summary>Analytics is not rebuilt: each call prints what it would send.</summary>
public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() { Console.WriteLine("analytics: start session"); }
	public void LogScreen(string title) { Console.WriteLine("analytics: screen " + title); }
}

namespace MaterialUI
{
	public class OptionDataList { }
	public class RippleData { }
	public class MaterialInputField { }
}
