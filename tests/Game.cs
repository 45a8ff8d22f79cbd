using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene on a fresh save, as a player would, and drives it through the example's commands.</summary>
static class Game
{
	static StringWriter output = new StringWriter();

	/// <summary>No test reaches past this machine: until one serves the games-server stand-in, the proxy is a closed port here.</summary>
	static Game()
	{
		WebRequest.DefaultWebProxy = HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
	}

	public static string Printed { get { return output.ToString(); } }

	public static void Load(string scene, params (string key, int value)[] prefs)
	{
		Player.prefs.Clear();
		foreach (var pref in prefs) PlayerPrefs.SetInt(pref.key, pref.value);
		Player.keys.Clear();
		Player.SetTouches();
		Time.timeScale = 1f;
		Console.SetOut(output = new StringWriter());
		Scenes.Register();
		Host.Command("scene " + scene);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Command(command);
	}

	public static T Get<T>(string path) { return Host.Find(path).GetComponent<T>(); }

	public static PlayerController Digger { get { return Get<PlayerController>("Player"); } }

	/// <summary>Puts the digger at x, y facing angle (180 is down) and plays one frame.</summary>
	public static void At(float x, float y, float angle = 180f)
	{
		Digger.transform.position = new Vector3(x, y);
		Digger.transform.eulerAngles = new Vector3(0, 0, angle);
		Player.Step();
	}

	/// <summary>Plays frames until the condition holds, at most for the given seconds.</summary>
	public static void Until(Func<bool> condition, float seconds = 20f)
	{
		for (int i = 0; i < seconds / Player.frameLength && !condition(); i++) Player.Step();
		Assert.True(condition());
	}

	public static string Web
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "example", "web"))) dir = Path.GetDirectoryName(dir);
			return Path.Combine(dir, "example", "web");
		}
	}
}
