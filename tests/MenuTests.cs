using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MoreGamesListsTheOtherGamesAndHidesWithoutInternet()
	{
		// The try/finally frees the listener even when an assertion fails, because the second half
		// of the test starts another server.
		HttpListener server = Serve(Game.Web);
		try
		{
			Game.Load("Menu");
			Game.Do("wait 0.04");
			Assert.True(Host.Find("MoreButton").activeSelf);
			Transform content = Game.Get<MoreGamesChecker>("MoreGames").uiPanel.transform;
			// Each child of the panel's content is one entry; its second child carries the title.
			Assert.Equal(new[] { "BALIK AVI", "ŞİRİN ÇİFTLİK" }, Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetChild(1).GetComponent<Text>().text));
			// Before any icon has downloaded, every entry shows the texture named default.
			Assert.All(Enumerable.Range(0, 2), i => Assert.Equal("default", content.GetChild(i).GetChild(0).GetChild(0).GetComponent<RawImage>().texture.name));
			Game.Do("wait 0.1");
			Assert.Equal("13.png", content.GetChild(1).GetChild(0).GetChild(0).GetComponent<RawImage>().texture.name);
			Player.Click(content.GetChild(1).GetComponent<Button>());
			Assert.Contains("open http://games.example/android/13", Game.Printed);
		}
		finally
		{
			server.Stop();
		}
		server = Serve(Directory.CreateTempSubdirectory().FullName);
		Game.Load("Menu");
		Game.Do("wait 0.04");
		server.Stop();
		Assert.Null(GameObject.Find("MoreButton"));
	}

	/// <summary>Starts the games-server stand-in on a free port with the folder, and points the proxies at it.</summary>
	static HttpListener Serve(string folder)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		// Port 0 lets the system choose a free port; the probe is then stopped so that GamesServer
		// can bind to the same number.
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// GetHtmlFromUri goes through WebRequest, which took its proxy when it was first used.
		WebRequest.DefaultWebProxy = HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		return GamesServer.Start(port, folder);
	}
}

public class MenuFlowTests
{
	[Fact]
	public void SplashPlaysItsSoundThreeTimesLogsAndOpensTheMenu()
	{
		Game.Load("Splash");
		Game.Do("wait 2.2");
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.True(Game.Get<Animator>("Splash").parameters["Splash"]);
		// Splitting on a text yields one more part than it has occurrences, so Length - 1 counts
		// the plays.
		Assert.Equal(3, Game.Printed.Split("sound Bubble").Length - 1);
		Assert.Contains("analytics: start session\nanalytics: screen Splash", Game.Printed);
		Game.Do("wait 0.2");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingScreenPausesFillsByRealTimeThenLoadsTheTarget()
	{
		Game.Load("Menu");
		Game.Do("call Loading LoadingScreenScript LoadScene Play", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		// With timeScale at 0, deltaTime is 0, so the fill can advance only on real time; it is
		// half full after 1 s, and the target loads once 2 s have passed.
		Assert.Equal(0.5f, Game.Get<Image>("Loading/LoadingPanel/Fill").fillAmount, 1);
		Assert.InRange(((RectTransform)Host.Find("Loading/LoadingPanel/Cursor").transform).anchoredPosition.x, -15f, 15f);
		Game.Do("wait 1.02");
		Assert.Equal("Play", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void QuestionGateOpensMoreGamesOnlyForTheRightSum()
	{
		Game.Load("Menu");
		int right = Ask();
		// (right + 1) % 3 picks a wrong answer; for example, a right answer of 2 clicks Answer0.
		Game.Do("click QuestionManager/QuestionPanel/Box/Answer" + (right + 1) % 3, "wait 0.6");
		Assert.False(Host.Find("QuestionManager/QuestionPanel").activeSelf);
		Assert.Equal(-4f, Host.Find("QuestionManager/QuestionPanel/Box").transform.position.y, 2);
		Assert.Null(GameObject.Find("MoreGamesPanel"));

		Game.Do("click QuestionManager/QuestionPanel/Box/Answer" + Ask());
		Assert.True(Host.Find("MoreGamesPanel").activeSelf);
		Assert.False(Host.Find("QuestionManager/QuestionPanel").activeSelf);
	}

	/// <summary>Opens the panel, lets the box rise, and returns the index of the right answer.</summary>
	static int Ask()
	{
		Game.Do("call QuestionManager QuestionManager openPanel", "wait 1.1");
		Assert.Equal(4f, Host.Find("QuestionManager/QuestionPanel/Box").transform.position.y, 2);
		// The question reads "a + b", so splitting on " + " gives the two addends.
		int[] sum = Game.Get<Text>("QuestionManager/QuestionPanel/Box/Question").text.Split(" + ").Select(int.Parse).ToArray();
		string[] answers = Enumerable.Range(0, 3).Select(i => Game.Get<Text>("QuestionManager/QuestionPanel/Box/Answer" + i + "/Text").text).ToArray();
		// Three distinct answers mean that IndexOf finds the right sum in exactly one place.
		Assert.Equal(3, answers.Distinct().Count());
		return System.Array.IndexOf(answers, (sum[0] + sum[1]).ToString());
	}
}
