/*
 * Plays the Play scene frame by frame and checks the digger's movement, energy, health, pickups,
 * menus and parental swipe gate against fixed numbers. Each test starts from Game.Load with a
 * fresh save, optionally with preferences such as Weapon and Armor. Game.At moves the digger and
 * plays one frame, so several tests drop it straight into a layer or onto a pickup. The helpers
 * read state back through the scene hierarchy: Dig measures half a second of digging, Hearts
 * spells out the heart row, and Open, Fingers, Direction and Swipe operate the gate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
	[Fact]
	public void DiggingWalksTheSurfaceGoesThroughTheLayersAndMovesFreelyInTheTunnel()
	{
		Game.Load("Play", ("Weapon", 4));
		PlayerController digger = Game.Digger;
		// Pushing right on the surface makes the digger walk, facing 270 degrees, with the walker
		// animation at normal speed.
		Game.Do("wait 0.02", "joy 1 0.5", "wait 0.5");
		Assert.True(digger.transform.position.x > 1f);
		Assert.Equal(270f, digger.transform.eulerAngles.z);
		Assert.Equal(1f, Game.Get<Animator>("Player/Char/Walker").speed);

		// Steering downward takes it underground: the Digger child switches on and positionIndex
		// becomes 1.
		Game.Do("joy 0.3 -1", "wait 1");
		Assert.True(Host.Find("Player/Char/Digger").activeSelf);
		Assert.Equal(1, digger.positionIndex);
		Game.Do("joy 0 0", "key UpArrow");
		// Only increases are recorded, so the expected 1, 2, 3, 4 shows that no layer was skipped
		// on the way down.
		var layers = new List<int> { 1 };
		Game.Until(() =>
		{
			if (digger.positionIndex > layers.Last()) layers.Add(digger.positionIndex);
			return layers.Last() == 4;
		});
		Assert.Equal(new[] { 1, 2, 3, 4 }, layers);
		Assert.True(digger.energyPower < 100f);
		int markers = digger.allMarkers.childCount;
		Assert.True(markers > 5);

		Game.Do("release UpArrow", "call Player PlayerController LeftButton true", "wait 2", "call Player PlayerController LeftButton false",
			"call Player PlayerController DigButton true", "wait 0.3");
		// After 2 s of turning, the digger heads back through tunnel it has already dug. Over the
		// next half second it must spend no energy, leave no new markers and cover 1.2 units,
		// which is 2.4 a second.
		float energy = digger.energyPower;
		Vector3 start = digger.transform.position;
		Game.Do("wait 0.5");
		Assert.False(digger.isActive);
		Assert.Equal(energy, digger.energyPower);
		Assert.Equal(1.2f, Vector3.Distance(start, digger.transform.position), 1);
		Assert.Equal(markers, digger.allMarkers.childCount);
	}

	[Fact]
	public void MoveFollowsTheLayerWeaponAndArmourTable()
	{
		Game.Load("Play");
		Game.Do("wait 0.02");
		// Layer 2, weapon too weak: extraSpeed only, no energy.
		Assert.Equal((0.06f, 0f), Dig(-5, 0, 0));
		// Weapon 2 digs at 1.2 x (2 + 0.1) a second and spends 4 x 2 energy a second.
		Assert.Equal((1.26f, 4f), Dig(5, 2, 0));
		// Armour 3, above layer 2, digs for free.
		Assert.Equal((1.26f, 0f), Dig(7, 2, 3));
	}

	/// <summary>Half a second of digging down through layer 2, away from other tunnels: the distance and the energy spent.</summary>
	static (float, float) Dig(float x, int weapon, int armor)
	{
		PlayerController digger = Game.Digger;
		// y -1.5 lies in layer 2, as the assertion below confirms.
		Game.At(x, -1.5f);
		digger.weapon = weapon;
		digger.armor = armor;
		digger.energyPower = 100f;
		Vector3 start = digger.transform.position;
		Game.Do("call Player PlayerController DigButton true", "wait 0.5", "call Player PlayerController DigButton false");
		Assert.Equal(2, digger.positionIndex);
		// Rounding lets the table compare exactly. Weapon 2 digs 1.2 × (2 + 0.1) = 2.52 units a
		// second, which is 1.26 in half a second, and spends 4 × 2 = 8 energy a second, which is
		// 4.
		return ((float)System.Math.Round(Vector3.Distance(start, digger.transform.position), 2), (float)System.Math.Round(100f - digger.energyPower, 1));
	}

	[Fact]
	public void EnergyRunsOutCostsHeartsWithTheTutorialAndRefillsAtHome()
	{
		Game.Load("Play");
		PlayerController digger = Game.Digger;
		Game.Do("wait 0.02");
		Game.At(5, 0);
		digger.energyPower = 0f;
		// With no energy, health holds at 10 for 4.9 s while the countdown empties. The first loss
		// waits until the tutorial is closed, then takes one half heart: 9 shows four full hearts
		// and one half.
		Game.Do("wait 4.9");
		Assert.Equal(10, digger.healthValue);
		Assert.True(Host.Find("TutorialCanvas/HealthTutorial").activeSelf);
		Assert.True(Game.Get<Animator>("MainCanvas/EnergyBg").parameters["Anim"]);
		Assert.InRange(Game.Get<Image>("MainCanvas/HealthCountDown").fillAmount, 0f, 0.05f);
		Host.Find("TutorialCanvas/HealthTutorial").SetActive(false);
		Game.Do("wait 0.2");
		Assert.Equal(9, digger.healthValue);
		Assert.Equal("FFFFH", Hearts());
		Assert.False(Host.Find("TutorialCanvas/HealthTutorial").activeSelf);

		// y 3.4 is home. One second there refills 20 energy, and the bar shows energy over 100, so
		// 20 gives 0.2.
		Game.At(0, 3.4f);
		Game.Do("wait 1");
		Assert.Equal(20f, digger.energyPower, 0);
		Assert.False(Game.Get<Animator>("MainCanvas/EnergyBg").parameters["Anim"]);
		Assert.Equal(0.2f, Game.Get<Image>("MainCanvas/EnergyBar").fillAmount, 1);

		Game.At(5, 0);
		digger.energyPower = 0f;
		digger.healthValue = 1;
		// Health 1 drops to 0 once the countdown runs out again, which opens game over and stops
		// time.
		Game.Do("wait 5.1");
		Assert.Equal(0, digger.healthValue);
		Assert.True(Host.Find("GameOverPanel/Panel").activeSelf);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void HealthCountsHalfHeartsWithinZeroToTen()
	{
		Game.Load("Play");
		// From 10 health, -3 leaves 7: three full hearts, one half and one empty. The later +5
		// would make 12 and is held at 10, while -12 is held at 0.
		Game.Do("wait 0.02", "call Player PlayerController ChangeHealth -3");
		Assert.Equal("FFFH-", Hearts());
		Game.Do("call Player PlayerController ChangeHealth 5");
		Assert.Equal(10, Game.Digger.healthValue);
		Assert.Equal("FFFFF", Hearts());
		Assert.False(Host.Find("GameOverPanel/Panel").activeSelf);
		Game.Do("call Player PlayerController ChangeHealth -12");
		Assert.Equal(0, Game.Digger.healthValue);
		Assert.Equal("-----", Hearts());
		Assert.True(Host.Find("GameOverPanel/Panel").activeSelf);
	}

	/// <summary>Each heart: F full, H half, - empty.</summary>
	static string Hearts()
	{
		// Each heart's first child is its full image and its second child is its half image.
		Transform hearts = Game.Digger.healthImage.transform;
		return string.Concat(Enumerable.Range(0, 5).Select(i => hearts.GetChild(i).GetChild(0).gameObject.activeSelf ? 'F' : hearts.GetChild(i).GetChild(1).gameObject.activeSelf ? 'H' : '-'));
	}

	[Fact]
	public void DiggingDownPicksEverythingUpAndTheFourthMapWins()
	{
		Game.Load("Play", ("Weapon", 4), ("Armor", 4));
		PlayerController digger = Game.Digger;
		// The digger walks left for a second, then digs down with the strongest weapon and armour.
		Game.Do("wait 0.02", "key LeftArrow", "wait 1", "release LeftArrow", "key UpArrow");
		Game.Until(() => PlayerPrefs.GetInt("Diamond") == 10);
		// The pickup's reward floats as a text on CanvasWorld, which is cleared again by the third
		// map.
		Assert.Equal("+10", GameObject.Find("CanvasWorld").transform.GetChild(0).GetComponent<Text>().text);
		Game.Until(() => digger.mapCount == 3);
		Assert.Equal(3, PlayerPrefs.GetInt("MapCount"));
		Assert.Equal(0, GameObject.Find("CanvasWorld").transform.childCount);
		Game.Until(() => digger.mapCount == 4);
		// The fourth map resets the saved map count to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("MapCount"));
		Assert.Equal(25, PlayerPrefs.GetInt("Gold"));
		Assert.Equal(10, digger.healthValue);
		Assert.Equal(90f, digger.energyPower);
		Assert.True(digger.coalMode && digger.rubyMode && digger.meteorMode);
		Assert.Equal(new[] { "Diamond", "Gold", "Snake", "Map", "Map", "Map", "Map" }, Game.Printed.Split('\n').Where(l => l.StartsWith("sound ")).Select(l => l.Substring(6)));
		// The win panel opens between 1.9 and 2.1 s after the fourth map, and it pauses time.
		Game.Do("wait 1.9");
		Assert.Equal("4/4", Game.Get<Text>("MainCanvas/MapCount").text);
		Assert.False(Host.Find("WinPanel/Panel").activeSelf);
		Game.Do("wait 0.2");
		Assert.True(Host.Find("WinPanel/Panel").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0, GameObject.Find("Pickups").transform.childCount);
	}

	[Fact]
	public void CoalLowersAndRubyDoublesTheNextGoldAndAMeteorRaisesTheNextDiamond()
	{
		Game.Load("Play");
		Game.Do("wait 0.02");
		// Each placement plays one frame on a pickup near home. Gold ends at 40, with both the
		// coal mode and the ruby mode used up.
		Game.At(0, 1.2f);
		Game.At(0, 0.8f);
		Game.At(0, 1.6f);
		Assert.Equal(40, PlayerPrefs.GetInt("Gold"));
		Assert.False(Game.Digger.coalMode || Game.Digger.rubyMode);
		Game.At(0, 0.4f);
		Assert.True(Game.Digger.meteorMode);
		// The meteor's raised diamond gives 15, and meteorMode is cleared by it.
		Game.At(0, 2f);
		Assert.Equal(15, PlayerPrefs.GetInt("Diamond"));
		Assert.False(Game.Digger.meteorMode);
	}

	[Fact]
	public void PauseResumeRestartAndBack()
	{
		Game.Load("Play");
		Game.Do("wait 0.02", "click MainCanvas/PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Host.Find("PausePanel/Panel").activeSelf);
		// Pausing mutes the dig sound through its volume.
		Assert.Equal(0f, Game.Get<AudioSource>("S&M/Dig").volume);
		Game.Do("call Player PlayerController PauseResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Host.Find("PausePanel/Panel").activeSelf);

		GameObject before = Host.Find("Player");
		Game.Do("call Player PlayerController Restart", "wait 0.02");
		Assert.Equal("Play", Application.loadedLevelName);
		Assert.NotSame(before, Host.Find("Player"));
		Game.Do("call Player PlayerController Back", "wait 0.02");
		Assert.Equal("Menu", Application.loadedLevelName);
		// The pause button, PauseResume, Restart and Back each play the click sound once.
		Assert.Equal(4, Game.Printed.Split("sound Click").Length - 1);
	}

	[Fact]
	public void SwipeGateOpensOnSAndFadesOnTheSwipeOnWOnExitAndByItself()
	{
		Game.Load("Play");
		Image gate = Game.Get<Image>("ParentConf/Gate");
		Open();
		Assert.True(gate.raycastTarget);
		Swipe(Fingers(), Direction());
		Game.Do("wait 1");
		Assert.Equal(0f, gate.color.a);
		Assert.False(gate.raycastTarget);
		Open();
		Swipe(Fingers(), Direction(), true);
		Game.Do("wait 1");
		Assert.Equal(0f, gate.color.a);

		// Besides the swipe, the gate closes on W, through its Exit button, or on its own after 10
		// s.
		foreach (string close in new[] { "key W", "click ParentConf/Gate/Exit", "wait 10" })
		{
			Open();
			Game.Do(close, "wait 1", "release W");
			Assert.Equal(0f, gate.color.a);
			Assert.False(gate.raycastTarget);
		}
	}

	[Fact]
	public void SwipeGateRefusesTheWrongDirectionOrFingerCount()
	{
		Game.Load("Play");
		Open();
		// 5 - Fingers() swaps 2 and 3, giving a plausible but wrong count.
		Swipe(5 - Fingers(), Direction());
		Swipe(Fingers(), Direction() * -1);
		Game.Do("wait 1");
		Assert.True(Game.Get<Image>("ParentConf/Gate").color.a > 0.95f);
	}

	static void Open()
	{
		Game.Do("key S", "wait 0.02", "release S", "wait 2");
		Assert.True(Game.Get<Image>("ParentConf/Gate").color.a > 0.95f);
	}

	/// <summary>
	/// The instruction asks for two fingers when it contains " iki " (Turkish for two), and
	/// otherwise for three.
	/// </summary>
	static int Fingers() { return Game.Get<Text>("ParentConf/Gate/Text").text.Contains(" iki ") ? 2 : 3; }

	static Vector3 Direction()
	{
		string text = Game.Get<Text>("ParentConf/Gate/Text").text;
		// sağa, sola and yukarı are Turkish for right, left and up; anything else is taken as
		// down.
		return text.Contains("sağa") ? new Vector3(1, 0) : text.Contains("sola") ? new Vector3(-1, 0) : text.Contains("yukarı") ? new Vector3(0, 1) : new Vector3(0, -1);
	}

	/// <summary>Staggered fingers touch down one a frame; read from the screen's corner, no finger's swipe goes the asked way.</summary>
	static void Swipe(int fingers, Vector3 direction, bool staggered = false)
	{
		// Squaring makes across perpendicular to the direction with positive parts: (1, 0) or (-1,
		// 0) gives (0, 1), and (0, -1) gives (1, 0).
		Vector3 across = new Vector3(direction.y * direction.y, direction.x * direction.x);
		// Fingers sit 100 apart along across and start back from (300, 300) against the direction.
		// Moving from 200 back to 150 back is a 50-pixel stroke the asked way; for (1, 0), for
		// example, the first finger goes from (100, 300) to (150, 300).
		string Points(int count, float back) => string.Join(" ", Enumerable.Range(0, count).Select(i => new Vector3(300, 300) - direction * back + across * 100 * i).Select(p => p.x + "," + p.y));
		// Staggered touches add one finger a frame before the full set. Otherwise down starts at
		// fingers, and the loop does not run.
		for (int down = staggered ? 1 : fingers; down < fingers; down++) Game.Do("touch " + Points(down, 200), "wait 0.02");
		// The final bare touch lifts every finger.
		Game.Do("touch " + Points(fingers, 200), "wait 0.02", "touch " + Points(fingers, 150), "wait 0.02", "touch");
	}

	[Fact]
	public void TurningOneFootTurnsTheOtherTheOtherWay()
	{
		Game.Load("Play");
		Game.Do("wait 0.02");
		Game.At(5, 0);
		Game.Do("wait 0.02", "turn Player/Char/Digger/FootR 25", "wait 0.02");
		// The right foot turned by 25 should leave the left at -25, which is 335 in the 0 to 360
		// range.
		Assert.Equal(335f, Host.Find("Player/Char/Digger/FootL").transform.localEulerAngles.z, 2);
	}

	[Fact]
	public void SetPowersDigsWithTheWeaponItAssigns()
	{
		Game.Load("Menu");
		// scenes[2] is Play. Wrapping its build sets setPowers and weaponType on PlayerProperties
		// right after the scene's own build.
		System.Action play = Player.scenes[2].build;
		Player.scenes[2] = ("Play", () =>
		{
			play();
			PlayerProperties properties = GameObject.Find("Player").GetComponent<PlayerProperties>();
			properties.setPowers = true;
			properties.weaponType = 4;
		});
		Game.Do("scene Play", "wait 0.02");
		Assert.Equal(4, Game.Digger.weapon);
		Assert.True(Host.Find("Player/WeaponLevels/4").activeSelf);
		Game.At(5, -6);
		Vector3 start = Game.Digger.transform.position;
		Game.Do("call Player PlayerController DigButton true", "wait 0.5");
		Assert.Equal(4, Game.Digger.positionIndex);
		// Weapon 4 in layer 4 covers the same 1.26 as weapon 2 in layer 2 does in Dig.
		Assert.Equal(1.26f, Vector3.Distance(start, Game.Digger.transform.position), 1);
	}
}
