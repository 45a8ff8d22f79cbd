/*
 * Builds the game's scenes in code and registers them with Player in build order: Splash 0, Menu
 * 1, Play 2, Store 3, which are the indexes that Load and the host's scene command use. Each
 * builder creates objects, wires components to each other and fills their inspector fields;
 * because Player.Load runs the builders with building raised, every field is set before any Awake.
 * Make, Label, Off, Circle and Art are the shared helpers, and StoreUI builds the store for both
 * Play and Store. Children are made in the order the summaries number them, so adding one earlier
 * shifts the indexes that follow.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The build list, each scene laid out as ../shared/SCENES.md says: the objects, components, inspector
/// values, prefabs and Resources that the scripts use, and no others. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The order links each name to its sprite in CharacterInit and to its store price of 0, 30 or
	/// 60.
	/// </summary>
	public static readonly string[] Characters = { "Köstebek", "Tavşan", "Sincap" };
	/// <summary>
	/// These are the full lists, level 0 included, as the store's name lists use them.
	/// </summary>
	public static readonly string[] ArmorNames = { "Zırh yok", "Bez Zırh", "Bakır Zırh", "Demir Zırh", "Çelik Zırh" };
	public static readonly string[] WeaponNames = { "Eldiven yok", "Tahta Eldiven", "Bakır Eldiven", "Demir Eldiven", "Çelik Eldiven" };

	public static void Register()
	{
		// Clearing first keeps a second Register from listing the scenes twice.
		Player.scenes.Clear();
		Player.scenes.Add(("Splash", SplashScene));
		Player.scenes.Add(("Menu", MenuScene));
		Player.scenes.Add(("Play", PlayScene));
		Player.scenes.Add(("Store", StoreScene));
	}

	static void SplashScene()
	{
		Make("GAv3").AddComponent<GoogleAnalyticsV3>();
		GameObject splash = Make("Splash");
		// One clip serves both the Splash script and the AudioSource.
		AudioClip bubble = Art<AudioClip>("Bubble");
		splash.AddComponent<Splash>().Bubble = bubble;
		splash.AddComponent<Animator>();
		splash.AddComponent<AudioSource>().clip = bubble;
	}

	static void MenuScene()
	{
		EventSystem events = Make("EventSystem").AddComponent<EventSystem>();
		Button more = Make("MoreButton").AddComponent<Button>();
		QuestionManager questions = Make("QuestionManager").AddComponent<QuestionManager>();
		questions.up = Make("Up", null, 0, 4).transform;
		questions.down = Make("Down", null, 0, -4).transform;
		// QuestionPanel starts inactive under QuestionManager and holds the Box at local y -4.
		GameObject box = Make("Box", Off(Make("QuestionPanel", questions.transform)).transform, 0, -4);
		questions.question = Label("Question", box.transform);
		questions.textList = new List<Text>();
		// Three answer Buttons, Answer0 to Answer2, each get a Text child; textList keeps their
		// labels in that order.
		for (int i = 0; i < 3; i++)
			questions.textList.Add(Label("Text", Make("Answer" + i, box.transform).AddComponent<Button>().transform));
		// MoreButton opens the question panel, not the more-games panel.
		more.onClick.AddListener(questions.openPanel);
		questions.moreGamesPanel = Off(Make("MoreGamesPanel"));

		MoreGamesChecker checker = Make("MoreGames").AddComponent<MoreGamesChecker>();
		checker.eventSystem = events;
		checker.moreButton = more.gameObject;
		checker.uiPanel = Make("Content", questions.moreGamesPanel.transform);
		checker.uiObjects = new List<GameObject>();
		// Entry is taken out of the scene, so the frame loop and show skip it and it serves as the
		// template, with its Button, Frame/Icon and Name.
		checker.uiPrefab = Player.Prefab(Make("Entry"));
		checker.uiPrefab.AddComponent<Button>();
		Make("Icon", Make("Frame", checker.uiPrefab.transform).transform).AddComponent<RawImage>();
		Label("Name", checker.uiPrefab.transform);
		checker.defImage = Make("DefaultImage", checker.transform).AddComponent<RawImage>();
		checker.defImage.texture = Art<Texture2D>("default");

		LoadingScreenScript loading = Make("Loading").AddComponent<LoadingScreenScript>();
		loading.lerpingTime = 2;
		GameObject panel = Off(Make("LoadingPanel", loading.transform));
		loading.filledImage = Make("Fill", panel.transform).AddComponent<Image>();
		// Cursor is made with a RectTransform rather than through Make; SetParent with false keeps
		// its local values.
		loading.loadingCursor = new GameObject("Cursor", typeof(RectTransform));
		loading.loadingCursor.transform.SetParent(panel.transform, false);
	}

	static void StoreScene()
	{
		// Only the analytics object and the store UI are built here; the links that Play adds
		// after StoreUI are not made.
		Make("GAv3").AddComponent<GoogleAnalyticsV3>();
		StoreUI();
	}

	static void PlayScene()
	{
		// The player starts at y 3.4, the centre of the Home circle.
		GameObject player = Make("Player", null, 0, 3.4f);
		Make("Nose", player.transform, 0, 0.3f);
		GameObject character = Make("Char", player.transform);
		character.AddComponent<SpriteRenderer>();
		CharacterInit init = character.AddComponent<CharacterInit>();
		init.characterNames = Characters;
		init.characterSprites = Characters.Select(Art<Sprite>).ToArray();
		GameObject walker = Make("Walker", character.transform);
		GameObject digger = Make("Digger", character.transform);
		foreach (GameObject part in new[] { walker, digger })
		{
			part.AddComponent<Animator>();
			part.AddComponent<SpriteRenderer>();
		}
		// FootL is made before FootR, because the left side of the assignment is evaluated first,
		// so FootL is the digger's first foot child.
		Make("FootL", digger.transform).AddComponent<ReverseBone>().otherFoot = Make("FootR", digger.transform).transform;
		Make("EffectPoint", player.transform, 0, 0.3f);

		PlayerController controller = player.AddComponent<PlayerController>();
		controller.arrow = Make("Arrow", player.transform, 0, -0.4f).transform;
		controller.healthValue = 10;
		controller.speed = 90;
		controller.movementSpeed = 1;
		controller.extraSpeed = 0.1f;
		controller.threshHoldMode = 0.5f;
		PowerController power = player.AddComponent<PowerController>();
		// Each holder gets five children named 0 to 4, one per level.
		power.weaponHolder = Levels("WeaponLevels", player.transform);
		power.armorHolder = Levels("ArmorLevels", player.transform);
		player.AddComponent<PlayerProperties>();
		// The host's joy command finds this root by the name Joystick.
		controller.movementJoy = Make("Joystick").AddComponent<CNJoystick>();
		Make("CanvasWorld");

		Transform canvas = Make("MainCanvas").transform;
		controller.mapCountText = Label("MapCount", canvas);
		controller.playerDiamondText = Label("Diamond", canvas);
		controller.playerGoldText = Label("Gold", canvas);
		controller.energyBar = Make("EnergyBar", canvas).AddComponent<Image>();
		Make("EnergyBg", canvas).AddComponent<Animator>();
		controller.healthImage = Make("Hearts", canvas);
		// There are five hearts, each with a Full and then a Half image in that child order.
		for (int i = 0; i < 5; i++)
		{
			Transform heart = Make("Heart" + i, controller.healthImage.transform).transform;
			Make("Full", heart).AddComponent<Image>();
			Make("Half", heart).AddComponent<Image>();
		}
		controller.healthCountDown = Make("HealthCountDown", canvas).AddComponent<Image>();
		controller.coalImage = Make("Coal", canvas).AddComponent<Image>();
		controller.meteorImage = Make("Meteor", canvas).AddComponent<Image>();
		controller.rubyImage = Make("Ruby", canvas).AddComponent<Image>();
		Button pause = Make("PauseButton", canvas).AddComponent<Button>();
		pause.onClick.AddListener(controller.PauseResume);

		// Each holder stays active with an inactive child named Panel, so
		// GameObject.Find("PausePanel") below finds the holder and GetChild(0) reaches the panel.
		foreach (string name in new[] { "PausePanel", "WinPanel", "GameOverPanel" }) Off(Make("Panel", Make(name).transform));
		// The tutorial panel is the canvas's child 0 and starts inactive.
		Off(Make("HealthTutorial", Make("TutorialCanvas").AddComponent<TutorialManagerHealth>().transform));
		GameObject gate = Make("Gate", Make("ParentConf").transform);
		gate.AddComponent<parentConfirmation>();
		// The gate's image, its text and the exit image start fully transparent, with alpha 0.
		gate.AddComponent<Image>().color = new Color(1, 1, 1, 0);
		Label("Text", gate.transform).color = new Color(1, 1, 1, 0);
		GameObject exit = Make("Exit", gate.transform);
		exit.AddComponent<Image>().color = new Color(1, 1, 1, 0);
		exit.AddComponent<Button>();

		Transform sounds = Make("S&M").transform;
		Make("Music", sounds).AddComponent<AudioSource>();
		GameObject pickups = Make("Sounds", sounds);
		// The clip order sets each PlaySound index, from 0 Snake through 4 Map.
		pickups.AddComponent<SoundManager>().clips = new[] { "Snake", "Diamond", "Gold", "Heart", "Map" }.Select(Art<AudioClip>).ToArray();
		pickups.AddComponent<AudioSource>();
		Make("Dig", sounds).AddComponent<AudioSource>();
		GameObject other = Make("Other", sounds);
		other.AddComponent<OtherSounds>().clips = new[] { "Click", "Purchase" }.Select(Art<AudioClip>).ToArray();
		other.AddComponent<AudioSource>();

		// Concentric circles: each layer's top lies under the one before, so a deeper layer is inside the ones above.
		float[] tops = { 3.2f, -1f, -3f, -5f };
		// Each ground circle is centred at y -100 with radius 100 + top, so its top lies at top:
		// layer "1" has radius 103.2 and reaches y 3.2.
		for (int i = 0; i < tops.Length; i++) Circle((i + 1).ToString(), "Ground", null, 0, -100, 100 + tops[i]);
		// Home is a circle of radius 1 around the player's start.
		Circle("Home", "Home", null, 0, 3.4f, 1f);
		Transform found = Make("Pickups").transform;
		string[] tags = { "Diamond", "Gold", "Coal", "Ruby", "Meteor", "Root", "Snake", "Heart", "Map", "Map", "Map", "Map" };
		float[] depths = { 2f, 1.6f, 1.2f, 0.8f, 0.4f, 0f, -0.4f, -0.8f, -2f, -4f, -6f, -7f };
		// Pickups have radius 0.15 and lie lower in list order; the four Map entries, at i 8 to
		// 11, are named Map1 to Map4, so "Map1" sits at y -2.
		for (int i = 0; i < tags.Length; i++) Circle(tags[i] + (tags[i] == "Map" ? (i - 7).ToString() : ""), tags[i], found, 0, depths[i], 0.15f);

		controller.allMarkers = Make("Markers").transform;
		// Marker and Effect are taken out of the scene as prefabs; Marker keeps its tagged
		// collider of radius 0.3.
		controller.marker = Player.Prefab(Circle("Marker", "Marker", null, 0, 0, 0.3f)).transform;
		controller.effect = Player.Prefab(Make("Effect")).transform;
		foreach (string name in new[] { "GoldText", "DiamondText" })
		{
			// The prefab is stored under its own name, which is what Resources.Load looks up; the
			// Text added next goes on that same object.
			Player.resources[name] = Player.Prefab(Make(name));
			Player.resources[name].AddComponent<Text>();
		}

		StoreManager store = StoreUI();
		store.mainCanvas = canvas;
		store.CNcamera = controller.movementJoy.transform;
		store.pauseButton = pause.transform;
		// PausePanel is found by name, and StoreCanvas is found while still active and only then
		// turned off, since GameObject.Find reaches active objects.
		store.pausePanel = GameObject.Find("PausePanel").transform.GetChild(0);
		store.storeCanvas = Off(GameObject.Find("StoreCanvas")).transform;
	}

	/// <summary>The store UI on "StoreManager" and "StoreCanvas".</summary>
	static StoreManager StoreUI()
	{
		StoreManager store = Make("StoreManager").AddComponent<StoreManager>();
		Transform canvas = Make("StoreCanvas").transform;
		store.playerGoldText = Label("Gold", canvas);
		store.playerDiamondText = Label("Diamond", canvas);
		int[] prices = { 100, 200, 300, 400 };
		// Characters cost 0, 30 and 60 in row order, so the first is free.
		store.contentPanel = Rows("Characters", canvas, Characters, new[] { 0, 30, 60 });
		// Both upgrade lists drop the no-item entry, so their four rows pair with the four prices.
		store.contentPanelArmor = Rows("Armors", canvas, ArmorNames.Skip(1).ToArray(), prices);
		store.contentPanelWeapon = Rows("Weapons", canvas, WeaponNames.Skip(1).ToArray(), prices);
		store.weaponObject = Upgrade("Weapon", canvas);
		store.armorObject = Upgrade("Armor", canvas);
		store.weaponPrices = prices;
		store.armorPrices = prices;
		store.weaponNames = WeaponNames;
		store.armorNames = ArmorNames;
		// Take(4) gives sprites for levels 0 to 3 only.
		store.weaponSprites = WeaponNames.Take(4).Select(Art<Sprite>).ToArray();
		store.armorSprites = ArmorNames.Take(4).Select(Art<Sprite>).ToArray();
		store.carrotObject = Item("Carrot", canvas, store);
		store.cakeObject = Item("Cake", canvas, store);
		store.helmetObject = Item("Helmet", canvas, store);
		store.radarObject = Item("Radar", canvas, store);
		return store;
	}

	/// <summary>One row a name: 0 Label, 1 Picture, 2 Button (0 Text, 1 PriceIcon), with its Unit.</summary>
	static Transform Rows(string name, Transform parent, string[] names, int[] prices)
	{
		Transform panel = Make(name, parent).transform;
		for (int i = 0; i < names.Length; i++)
		{
			// Each row is named after its item and carries a Unit with that name and price.
			GameObject row = Make(names[i], panel);
			Unit unit = row.AddComponent<Unit>();
			unit.unitName = names[i];
			unit.price = prices[i];
			Label("Label", row.transform);
			Make("Picture", row.transform).AddComponent<Image>();
			PriceButton(row.transform);
		}
		return panel;
	}

	/// <summary>The upgrade panel: 0 Image, 1 Text, 2 Button (0 Text, 1 PriceIcon).</summary>
	static Transform Upgrade(string name, Transform parent)
	{
		Transform upgrade = Make(name, parent).transform;
		Make("Image", upgrade).AddComponent<Image>();
		Label("Text", upgrade);
		PriceButton(upgrade);
		return upgrade;
	}

	static void PriceButton(Transform parent)
	{
		// The Button becomes the parent's next child, with Text at 0 and PriceIcon at 1.
		Transform button = Make("Button", parent).AddComponent<Button>().transform;
		Label("Text", button);
		Make("PriceIcon", button);
	}

	/// <summary>A consumable: a Button that buys it; 0 Picture, 1 Label, 2 Badge (0 Count).</summary>
	static Transform Item(string name, Transform parent, StoreManager store)
	{
		Button item = Make(name, parent).AddComponent<Button>();
		// The lambda captures this call's name, so each Button buys its own item.
		item.onClick.AddListener(() => store.BuyItem(name));
		Make("Picture", item.transform).AddComponent<Image>();
		Label("Label", item.transform, name);
		Label("Count", Make("Badge", item.transform).transform);
		return item.transform;
	}

	/// <summary>Children "0" to "4", one a level.</summary>
	static Transform Levels(string name, Transform parent)
	{
		Transform holder = Make(name, parent).transform;
		for (int i = 0; i < 5; i++) Make(i.ToString(), holder);
		return holder;
	}

	static GameObject Circle(string name, string tag, Transform parent, float x, float y, float radius)
	{
		GameObject circle = Make(name, parent, x, y);
		circle.tag = tag;
		circle.AddComponent<CircleCollider2D>().radius = radius;
		return circle;
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// A null parent leaves the object at the root; with false, the local position set next is
		// relative to the parent.
		if (parent) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Placeholder assets are empty objects that carry only the asset's name, which is what Show
	/// prints.
	/// </summary>
	static T Art<T>(string name) where T : Object, new()
	{
		return new T { name = name };
	}
}
