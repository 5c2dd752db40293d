// The engine's part: the Landing and Multiplayer scenes built in code, with every object the
// scripts find by name or are handed in a public field, blank sprites and no layout, and one blank
// prefab per building name for Resources.Load.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes for Host. Register must run before Host.LoadScene, because it stores both
/// the building prefabs that Landing fetches through Resources.Load and the scene builders Host
/// looks up by name.
/// </summary>
public static class Scenes
{
	// The eight businesses that ChooseBuilding buys at once, with their prices.
	static string[] assets = { "Helicopter", "Factory", "Power Station", "Yacht", "Airline", "Refinery", "Dock", "Airport" };
	/// <summary>
	/// Parallel to assets by index: Helicopter costs 500000 and Airport 10000000.
	/// </summary>
	static int[] assetCosts = { 500000, 1000000, 1000000, 1000000, 5000000, 2000000, 3000000, 10000000 };
	/// <summary>
	/// Squares makes Ground0 to Ground47 from this count.
	/// </summary>
	const int squares = 48;

	public static void Register()
	{
		// One prefab per GameManager.itemArray entry, named after it; AddPrefab takes it out of
		// the scene's object list, so scene loads leave it alone and Resources.Load(name) still
		// finds it.
		foreach (string item in GameManager.itemArray) {
			GameObject prefab = Make(item);
			prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(item);
			prefab.AddComponent<PolygonCollider2D>();
			Host.AddPrefab(prefab);
		}
		// Host.LoadScene runs these builders with Awake held back until the whole scene exists, so
		// a script's Awake can find any object of its scene.
		Host.AddScene("Landing", Landing);
		Host.AddScene("Multiplayer", Multiplayer);
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		if (tag != null) {
			go.tag = tag;
		}
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	// A hidden panel whose first Text takes its message; tagged Panel when it waits for an answer.
	static GameObject Panel(string name, bool waits = true, string text = "")
	{
		// Panels are scene roots that start hidden; only those that wait get the Panel tag, which
		// Commands.Look reports as open panels.
		GameObject panel = Make(name, null, false, waits ? "Panel" : null);
		// The message label is named after its panel, e.g. ConfirmPanel Text.
		Label(name + " Text", panel, text);
		return panel;
	}

	/// <summary>
	/// A new object carrying one component of type T, which is returned.
	/// </summary>
	static T With<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	static Animator Animated(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<SpriteRenderer>();
		return go.AddComponent<Animator>();
	}

	// The parts both scenes share, handed to their game manager's fields of the same names.
	class Hud
	{
		/// <summary>
		/// Each field name must match a public field of the scene's manager, because Common copies
		/// them across by name.
		/// </summary>
		public Text moneyText, rateText, bailoutsText;
		public GameObject playerNameText, messageBox, confirmPanel, adhocPanel, adPanel, loadingPanel, userNamePanel, actionPanel;
		public InputField inputNameField;
	}

	static void Common(MonoBehaviour gm, string[] options)
	{
		Hud hud = new Hud();
		hud.moneyText = With<Text>("MoneyText");
		hud.moneyText.gameObject.AddComponent<Animator>();
		hud.rateText = With<Text>("RateText");
		hud.rateText.gameObject.AddComponent<Animator>();
		hud.bailoutsText = With<Text>("BailoutsText");
		hud.playerNameText = With<Text>("PlayerName").gameObject;
		Action action = With<Action>("ActionLogo");
		// Index 0 is the off sprite and 1 the on sprite.
		action.actionImages = new Sprite[] { new Sprite("action off"), new Sprite("action on") };
		action.gameObject.AddComponent<Image>();
		action.gameObject.AddComponent<Animator>();
		hud.messageBox = Panel("Messages", false);
		hud.confirmPanel = Panel("ConfirmPanel");
		hud.adhocPanel = Panel("Adhoc Panel");
		With<Image>("adhocImage", hud.adhocPanel);
		With<Button>("adhoc - NO", hud.adhocPanel);
		With<Button>("adhoc - YES", hud.adhocPanel);
		hud.adPanel = Panel("Ad Panel");
		// The loading panel starts hidden and untagged, so it never counts as an open panel.
		hud.loadingPanel = Panel("Loading", false, "Loading...");
		hud.userNamePanel = Panel("Username Panel", true, "Choose a username");
		hud.inputNameField = With<InputField>("Name Field", hud.userNamePanel);
		hud.actionPanel = Panel("Action Panel");
		With<Image>("ActionImage", hud.actionPanel);
		// Each option becomes a button named option + "Option" inside the action panel, holding a
		// label option + "Text": Sell gives SellOption and SellText.
		foreach (string option in options) {
			Label(option + "Text", With<Button>(option + "Option", hud.actionPanel).gameObject);
		}
		// Copies each Hud field into the manager's field of the same name; if the manager lacks
		// one, GetField gives null and SetValue throws, so both GameManager and MultiGameManager
		// need all twelve.
		foreach (System.Reflection.FieldInfo field in typeof(Hud).GetFields()) {
			gm.GetType().GetField(field.Name).SetValue(gm, field.GetValue(hud));
		}
	}

	static void Squares<T>() where T : Component, new()
	{
		for (int i = 0; i < squares; i++) {
			// The last three squares, 45 to 47, are tagged Water and six fixed squares
			// Skyscrapers; none of the six is above 44, so no square gets both tags.
			string tag = i >= squares - 3 ? "Water" : null;
			if (i == 16 || i == 22 || i == 28 || i == 34 || i == 39 || i == 44) {
				tag = "Skyscrapers";
			}
			GameObject square = Make("Ground" + i, null, true, tag);
			square.AddComponent<SpriteRenderer>();
			square.AddComponent<PolygonCollider2D>();
			// T is the per-square script: LoadSector in Landing, MultiLoadSector in Multiplayer.
			square.AddComponent<T>();
		}
	}

	static void Landing()
	{
		GameManager gm = With<GameManager>("GameManager");
		Common(gm, new string[] { "Sell", "Upgrade", "Insure" });
		// Panel made the username panel hidden; Landing shows it at once so a name can be typed
		// first.
		gm.userNamePanel.SetActive(true);
		gm.splashPanel = Panel("Splash", false, "Welcome");
		gm.multiPanel = Panel("MultiPanel");
		With<Image>("MultiImage", gm.multiPanel);
		gm.volumeImages = new Sprite[] { new Sprite("sound on"), new Sprite("sound off") };
		// The sound button starts on volumeImages[0], the sound-on sprite.
		With<Image>("Sound").sprite = gm.volumeImages[0];
		foreach (string logo in new string[] { "BuildingsLogo", "MoneyLogo", "BailoutsLogo", "RateLogo", "MultiplayerLogo" }) {
			With<AudioSource>(logo);
		}
		With<Animator>("Plus");
		gm.ArrowUp = Animated("ArrowUp").gameObject;
		gm.ArrowDown = Animated("ArrowDown").gameObject;
		gm.ArrowLeft = Animated("ArrowLeft").gameObject;
		gm.ArrowRight = Animated("ArrowRight").gameObject;
		gm.ActionArrowUp = Animated("ActionArrowUp").gameObject;
		gm.ActionArrowDown = Animated("ActionArrowDown").gameObject;
		gm.ActionArrowLeft = Animated("ActionArrowLeft").gameObject;
		gm.ActionArrowRight = Animated("ActionArrowRight").gameObject;
		gm.skipDemoButton = Label("Skip Demo", null, "Skip tutorial").gameObject;

		gm.buildingPanel = Panel("Buildings Panel");
		// Indices below itemArray.Length are item prefabs and the rest the eight assets: with N
		// items, i = N is Helicopter at 500000.
		for (int i = 0; i < GameManager.itemArray.Length + assets.Length; i++) {
			bool asset = i >= GameManager.itemArray.Length;
			string label = asset ? assets[i - GameManager.itemArray.Length] : GameManager.itemNameArray[i];
			// An item whose display name is also an asset is skipped here, so its button is made
			// once, in the asset pass, with no building prefab.
			if (!asset && System.Array.IndexOf(assets, label) >= 0) {
				continue;
			}
			ChooseBuilding button = With<ChooseBuilding>("Buy " + label, gm.buildingPanel);
			button.gameObject.AddComponent<Button>();
			// Resources.Load returns the prefab Register stored under this item name; assets get
			// null.
			button.building = asset ? null : (GameObject)Resources.Load(GameManager.itemArray[i]);
			button.buildingCost = asset ? assetCosts[i - GameManager.itemArray.Length] : GameManager.itemCostArray[i];
			button.panel = gm.buildingPanel;
			Label(label + " Label", button.gameObject, label);
			// n0 writes the cost with group separators and no decimals in the current culture,
			// e.g. 1000000 as 1,000,000.
			button.costText = Label(label + " Cost", button.gameObject, button.buildingCost.ToString("n0")).gameObject;
		}

		GameObject gift = Panel("Gift Panel");
		Gift giftSections = gift.AddComponent<Gift>();
		giftSections.referSection = Make("Refer Section", gift);
		gm.referEmail = With<InputField>("Email Field", giftSections.referSection);
		giftSections.giftSection = Make("Gift Section", gift);
		gm.friend = With<InputField>("Friend Field", giftSections.giftSection);
		giftSections.responseSection = Make("Response Section", gift);
		Label("Response Text", giftSections.responseSection);

		Scenarios scenarios = With<Scenarios>("Scenarios");
		scenarios.scenarioPanel = Panel("Scenario Panel");
		With<Image>("ScenarioImage", scenarios.scenarioPanel);
		scenarios.scenarioImageNO = With<Image>("Scenario NO", scenarios.scenarioPanel);
		scenarios.followUpPanel = Panel("FollowUp Panel");
		With<Image>("FollowUpImage", scenarios.followUpPanel);
		scenarios.freeCashPanel = Make("Free Panel", null, false);
		Label("Free Text", scenarios.freeCashPanel, "Free cash!").gameObject.AddComponent<Animator>();
		scenarios.prereqSprites = new Sprite[160];
		for (int i = 0; i < scenarios.prereqSprites.Length; i++) {
			scenarios.prereqSprites[i] = new Sprite("event " + i);
		}

		foreach (string name in new string[] { "Boat", "Cargo Ship", "red copter", "red copter 1" }) {
			Animated(name);
		}
		// Each blank is made under its blanks name and then renamed to the matching blankNames
		// entry; only PowerStation changes, becoming Power Station.
		string[] blanks = { "Airport", "Refinery", "Factory", "PowerStation" };
		string[] blankNames = { "Airport", "Refinery", "Factory", "Power Station" };
		for (int i = 0; i < blanks.Length; i++) {
			Blank tile = With<Blank>(blanks[i]);
			tile.name = blankNames[i];
			tile.gameObject.AddComponent<SpriteRenderer>();
			tile.gameObject.AddComponent<PolygonCollider2D>();
		}
		Squares<LoadSector>();
		// Greens sit on squares 3, 9 and 20; Squares must already have run, or GameObject.Find
		// would give null.
		foreach (int square in new int[] { 3, 9, 20 }) {
			Greens greens = With<Greens>("Greens " + square);
			greens.gameObject.AddComponent<SpriteRenderer>();
			greens.square = GameObject.Find("Ground" + square);
		}
		Cars cars = With<Cars>("Cars");
		cars.carSprites = new Sprite[] { new Sprite("red car"), new Sprite("blue car"), new Sprite("taxi") };
		cars.gameObject.AddComponent<SpriteRenderer>();
		With<SpriteRenderer>("Car 1", cars.gameObject);
		With<SpriteRenderer>("Car 2", cars.gameObject);
		With<MusicPlayer>("Music").gameObject.AddComponent<AudioSource>();
	}

	static void Multiplayer()
	{
		// Both scenes name their manager GameManager, so a lookup by that name works in either.
		MultiGameManager gm = With<MultiGameManager>("GameManager");
		Common(gm, new string[] { "TakeOver", "Sabotage", "JointVenture" });
		// The go-back panel starts hidden and untagged.
		gm.goBackPanel = Panel("GoBack Panel", false);
		Squares<MultiLoadSector>();
	}
}
