/*
 * Exercises the store screen end to end through the Game harness: each test loads a scene with
 * starting balances, performs clicks or calls through Game.Do, then checks PlayerPrefs, button
 * labels and interactability, and the Printed log. The first four tests cover consumables,
 * affordability gating, diamond characters, and armour and weapon levels on the Store scene. The
 * last test opens the store over the Play scene and checks that the choices reach the player after
 * closing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Reads a button's caption from its Text child, for example "Kullan" or "Yükselt 100".
	/// </summary>
	static string Label(string path) { return Game.Get<Text>(path + "/Text").text; }
	static bool Interactable(string path) { return Game.Get<Button>(path).interactable; }

	[Fact]
	public void ConsumablesAreBoughtWithGoldAndCounted()
	{
		// Carrot and Cake together use up exactly 150 Gold, since the balance ends at 0.
		Game.Load("Store", ("Gold", 150));
		// The short wait lets the scene start, so the analytics line and the button states exist
		// before they are checked.
		Game.Do("wait 0.02");
		Assert.Contains("analytics: screen Store", Game.Printed);
		Game.Do("click StoreCanvas/Carrot", "click StoreCanvas/Cake", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("Carrot"));
		Assert.Equal(1, PlayerPrefs.GetInt("Cake"));
		Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
		Assert.Equal("0", Game.Get<Text>("StoreCanvas/Gold").text);
		Assert.Equal("1", Game.Get<Text>("StoreCanvas/Carrot/Badge/Count").text);
		// Helmet was not bought, so its count badge stays hidden.
		Assert.False(Host.Find("StoreCanvas/Helmet/Badge").activeSelf);
	}

	[Fact]
	public void ButtonsTheBalanceCannotPayForAreNotInteractable()
	{
		// 99 Gold affords Carrot but not Cake, so Carrot costs at most 99 and Cake at least 100.
		// With the 150 total above, Carrot costs at most 50. With 29 Diamonds, Köstebek is
		// affordable and Tavşan is not.
		Game.Load("Store", ("Gold", 99), ("Diamond", 29));
		Game.Do("wait 0.02");
		Assert.True(Interactable("StoreCanvas/Carrot"));
		Assert.False(Interactable("StoreCanvas/Cake") || Interactable("StoreCanvas/Helmet") || Interactable("StoreCanvas/Radar"));
		Assert.False(Interactable("StoreCanvas/Armors/Bez Zırh/Button") || Interactable("StoreCanvas/Weapons/Tahta Eldiven/Button"));
		Assert.False(Interactable("StoreCanvas/Weapon/Button") || Interactable("StoreCanvas/Armor/Button"));
		Assert.True(Interactable("StoreCanvas/Characters/Köstebek/Button"));
		Assert.False(Interactable("StoreCanvas/Characters/Tavşan/Button"));
		// Clicks on non-interactable buttons must not charge anything or grant anything.
		Game.Do("click StoreCanvas/Cake", "click StoreCanvas/Characters/Tavşan/Button");
		Assert.Equal(0, PlayerPrefs.GetInt("Cake"));
		Assert.Equal(29, PlayerPrefs.GetInt("Diamond"));
	}

	[Fact]
	public void CharactersAreBoughtWithDiamondsOnceThenEquipped()
	{
		Game.Load("Store", ("Diamond", 100));
		Game.Do("wait 0.02");
		Game.Do("click StoreCanvas/Characters/Tavşan/Button");
		// 100 - 70 gives Tavşan a price of 30. Buying a character also equips it.
		Assert.Equal(70, PlayerPrefs.GetInt("Diamond"));
		Assert.Equal("Tavşan", PlayerPrefs.GetString("Unit"));
		Assert.Equal("Kullanılıyor", Label("StoreCanvas/Characters/Tavşan/Button"));
		Assert.False(Interactable("StoreCanvas/Characters/Tavşan/Button"));
		Game.Do("click StoreCanvas/Characters/Sincap/Button");
		// Sincap costs 60 (70 - 10). Equipping it moves Tavşan back to "Kullan".
		Assert.Equal(10, PlayerPrefs.GetInt("Diamond"));
		Assert.Equal("Kullan", Label("StoreCanvas/Characters/Tavşan/Button"));
		// An owned character is re-equipped for free, so the Diamond balance stays at 10.
		Game.Do("click StoreCanvas/Characters/Tavşan/Button");
		Assert.Equal("Tavşan", PlayerPrefs.GetString("Unit"));
		Assert.Equal(10, PlayerPrefs.GetInt("Diamond"));
	}

	[Fact]
	public void ArmourAndWeaponsAreBoughtEquippedAndUpgradedOnTheUpgradePanel()
	{
		Game.Load("Store", ("Gold", 1000));
		Game.Do("wait 0.02");
		Assert.Equal("Tahta Eldiven", Game.Get<Text>("StoreCanvas/Weapon/Text").text);
		Assert.Equal("Yükselt 100", Label("StoreCanvas/Weapon/Button"));
		// Both upgrades from level 0 cost 100 each: 1000 - 200 = 800.
		Game.Do("click StoreCanvas/Weapon/Button", "click StoreCanvas/Armor/Button");
		Assert.Equal(1, PlayerPrefs.GetInt("Weapon"));
		Assert.Equal(1, PlayerPrefs.GetInt("Armor"));
		Assert.Equal(800, PlayerPrefs.GetInt("Gold"));
		Assert.Equal("Kullanılıyor", Label("StoreCanvas/Weapons/Tahta Eldiven/Button"));
		// After the upgrade, the panel image shows the equipped item while its text and price move
		// on to the next level.
		Assert.Equal("Tahta Eldiven", Game.Get<Image>("StoreCanvas/Weapon/Image").sprite.name);
		Assert.Equal("Bakır Eldiven", Game.Get<Text>("StoreCanvas/Weapon/Text").text);
		Assert.Equal("Yükselt 200", Label("StoreCanvas/Weapon/Button"));
		Assert.Equal("Bakır Zırh", Game.Get<Text>("StoreCanvas/Armor/Text").text);

		// A next level already owned is only equipped by the upgrade button.
		Game.Do("click StoreCanvas/Armors/Bakır Zırh/Button", "click StoreCanvas/Armors/Bez Zırh/Button", "click StoreCanvas/Armor/Button");
		Assert.Equal(2, PlayerPrefs.GetInt("Armor"));
		// Only the Bakır Zırh purchase costs Gold here (800 - 600 = 200), because the later
		// upgrade click just equips the owned level 2.
		Assert.Equal(600, PlayerPrefs.GetInt("Gold"));
		Assert.Equal("Kullanılıyor", Label("StoreCanvas/Armors/Bakır Zırh/Button"));
		Assert.False(Host.Find("StoreCanvas/Armors/Bakır Zırh/Button/PriceIcon").activeSelf);

		// Buying Çelik Eldiven directly jumps the weapon to level 4 and costs 400 (600 - 200).
		Game.Do("click StoreCanvas/Weapons/Çelik Eldiven/Button");
		Assert.Equal(4, PlayerPrefs.GetInt("Weapon"));
		// Level 4 is the top weapon level, so the upgrade button is disabled.
		Assert.Equal("Maksimum", Label("StoreCanvas/Weapon/Button"));
		Assert.False(Interactable("StoreCanvas/Weapon/Button"));
		Assert.Equal("Kullan", Label("StoreCanvas/Weapons/Tahta Eldiven/Button"));
		Game.Do("click StoreCanvas/Weapons/Tahta Eldiven/Button");
		// Going back to the owned level 1 equips it without any charge.
		Assert.Equal(1, PlayerPrefs.GetInt("Weapon"));
		Assert.Equal(200, PlayerPrefs.GetInt("Gold"));
	}

	[Fact]
	public void TheStoreOpensOverTheLevelAndItsChoicesTakeEffectOnClose()
	{
		Game.Load("Play", ("Gold", 700), ("Diamond", 100));
		PlayerController digger = Game.Digger;
		Game.Do("wait 0.02");
		Game.At(5, 0);
		digger.energyPower = 50f;
		// One full open-and-close cycle comes first, so the checks below run on a second opening.
		Game.Do("call StoreManager StoreManager OpenStoreCanvas", "call StoreManager StoreManager CloseStoreCanvas", "wait 0.2");
		Game.Do("call StoreManager StoreManager OpenStoreCanvas");
		// While the store is open, MainCanvas and Joystick are not findable as active objects.
		Assert.Null(GameObject.Find("MainCanvas") ?? GameObject.Find("Joystick"));
		Game.Do("click StoreCanvas/Characters/Tavşan/Button", "click StoreCanvas/Weapons/Demir Eldiven/Button", "click StoreCanvas/Armors/Bez Zırh/Button");
		// After a second opening, one click on the upgrade button still buys one level.
		Game.Do("click StoreCanvas/Armor/Button");
		// Counts the "sound Purchase" occurrences: the three item clicks plus the single upgrade
		// give 4.
		Assert.Equal(4, Game.Printed.Split("sound Purchase").Length - 1);
		Game.Do("call StoreManager StoreManager CloseStoreCanvas", "wait 0.2");
		Assert.Null(GameObject.Find("StoreCanvas"));
		Assert.True(Host.Find("MainCanvas").activeSelf && Host.Find("Joystick").activeSelf);
		// Gold 700 - 100 = 600 was spent. Bez Zırh 100 and Bakır Zırh 200 leave 300 for Demir
		// Eldiven, which is level 3.
		Assert.Equal(3, digger.weapon);
		Assert.Equal(2, digger.armor);
		Assert.True(Host.Find("Player/WeaponLevels/3").activeSelf && Host.Find("Player/ArmorLevels/2").activeSelf);
		Assert.False(Host.Find("Player/WeaponLevels/0").activeSelf);
		Assert.Equal("Tavşan", Game.Get<SpriteRenderer>("Player/Char/Walker").sprite.name);
		// Closing the store must keep the energyPower that was set before opening it.
		Assert.Equal(50f, digger.energyPower, 0);
		Assert.Equal("100", Game.Get<Text>("MainCanvas/Gold").text);
		Assert.Equal("70", Game.Get<Text>("MainCanvas/Diamond").text);
	}
}
