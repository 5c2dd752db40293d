/*
 * Runs a single-player city-building economy screen in Unity. It loads the player's money, rate,
 * bailouts, level, net worth, map, ad clicks and messages from a web backend through parallel
 * coroutines. Each frame it adds the rate to money, awards milestone bailouts, advances a tutorial
 * driven by PlayerPrefs keys and refreshes the UI. Buying, upgrading, insuring and selling go
 * through confirm and action panels, whose choices travel through static flags such as selling,
 * isConfirmed, itemReady, mapReady and removeSold that Update turns into upload coroutines. Stat
 * uploads carry a hex MD5 of name, value and a stored key, and are sent every 150 seconds, on
 * losing focus and on quit.
 */
using UnityEngine;
using UTNotifications;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.UI;

/// <summary>
/// Start calls SetActive and GetComponent on every public panel, text and arrow reference without
/// null checks, so all of them must be assigned in the inspector; it also expects an active scene
/// object named MoneyText.
/// </summary>
public class GameManager : MonoBehaviour {

	private const string m_webServerAddressOptionName = "_UT_NOTIFICATIONS_SAMPLE_SERVER_ADDRESS";
	public Sprite[] volumeImages;
	public Animator moneyAnimator;
	public int NumItems=0;
	/// <summary>
	/// Parallel to itemNameArray and itemCostArray: index i of each describes one business, and
	/// ReturnName and ReturnCost map a key by its position. All three hold 17 entries and must stay
	/// in the same order when any one is edited.
	/// </summary>
	public static string[] itemArray = {"GasStation","Farm","SmallOffice","Windmills","TVHQ","ResidentialApartments","ResidentialHighRise","SolarField","Factory","PowerStation","Boat","Refinery","Skyscraper1","Skyscraper2","Skyscraper3","Skyscraper4","Skyscraper5"};
	public static string[] itemNameArray = {"Gas Station","Farm","Technology","Wind Farm","TV Station","Residential Apartments","Residential High-rise","Solar Panel Field","Factory","Power Station","Yacht","Refinery","Skyscraper 1","Skyscraper 2","Skyscraper 3","Skyscraper 4","Skyscraper 5"};
	/// <summary>
	/// Purchase prices. Farm at index 1 costs 50,000, so ActivateActionPanel offers 40,000 for a
	/// sale, 17,500 for an upgrade and 150,000 for insurance.
	/// </summary>
	public static int[] itemCostArray = {50000,50000,100000,100000,100000,300000,750000,750000,1000000,1000000,1000000,2000000,1000000,2000000,5000000,10000000,20000000};
	public static Color color;
	/// <summary>
	/// Holds the tokens of the last FillMap reply, split on the delimits characters. FillMap sets
	/// it to null while a request is pending, so readers must allow null.
	/// </summary>
	public static string[] buildingsDB = new string[]{};
	/// <summary>
	/// Sent to the backend by AddData and AddNumberofItems; nothing in this class changes it.
	/// </summary>
	public static int items = 0;


	/// <summary>
	/// Turns a business's value into earning rate. A 50,000 Farm upgrade costs 17,500 and adds
	/// 17,500 / 20,000 = 0.875 to rate; selling that Farm removes 50,000 / 20,000 = 2.5.
	/// </summary>
	public static float dividingRate = 20000;
	public string myURL;
	public GameObject messageBox;
	/// <summary>
	/// Tokens of the player's backend message, filled by GetMessage. Index 0 is the event kind, 1
	/// the other player and 2 the building object name. Update opens MultiPanel once the array
	/// holds more than two tokens.
	/// </summary>
	private string[] messageArray;
	int numberOfClicks = 0;
	public GameObject playerNameText;
	public static string squareName;
	/// <summary>
	/// While true, each Update starts AddItem for itemName with value 100, and only a successful
	/// AddItem lowers it again.
	/// </summary>
	public static bool itemReady;
	/// <summary>
	/// While true, each Update starts AddToMap and FillMap, until a successful AddToMap lowers it.
	/// </summary>
	public static bool mapReady;
	public static string sellingBuilding;
	public static GameObject sellingGameObject;
	public float sellingBuildingAmount;
	public float sellingRate;
	public string sellingBuildingSquare;
	/// <summary>
	/// When set, the next Update clears the sold building's item and map cell on the backend,
	/// reloads the map and lowers the flag in that same frame, so it is acted on once.
	/// </summary>
	public static bool removeSold;
	/// <summary>
	/// True from ActivateConfirmPanelForBuildingSale until the sale ends or No is pressed. It makes
	/// Confirm call SellBuilding and keeps InactivateConfirmPanel from tinting a square.
	/// </summary>
	public static bool selling;
	public static bool isConfirmed;
	public bool resetGame;
	public static string targetPlayerName;
	public static string itemName;
	public static string mapName;
	public GameObject confirmPanel;
	public GameObject buildingPanel;
	public GameObject loadingPanel;
	public GameObject multiPanel;
	public GameObject adhocPanel;
	public GameObject adPanel;
	public GameObject splashPanel;
	public double money;
	public float mon;
	public int timeDiff;
	public float rate;
	/// <summary>
	/// Rate recorded at the last 20-second check; if rate has not changed by the next check, the ad
	/// incentive is offered.
	/// </summary>
	public float oldRate;
	public double netWorth;
	public int bailouts;
	public int level;
	/// <summary>
	/// Count of load requests that succeeded; Update shows the loading panel while it is below 6.
	/// GetTargetUser, GetMoney, GetRate, GetNetWorth, GetLevel, GetBailouts, FillMap and GetMessage
	/// each add one on success, and FillMap and GetMessage add again on every later call.
	/// </summary>
	int numberLoaded=0;
	public int adClicks;
	/// <summary>
	/// Reward computed by ActivateAdPanel and paid by AdCallbackhandler when an ad finishes.
	/// </summary>
	public float amtToGet;
	public int quantity;
	public Text moneyText;
	public Text bailoutsText;
	public Text rateText;

	//arrows
	public GameObject ArrowUp;
	public GameObject ArrowDown;
	public GameObject ArrowLeft;
	public GameObject ArrowRight;
	public GameObject ActionArrowUp;
	public GameObject ActionArrowDown;
	public GameObject ActionArrowLeft;
	public GameObject ActionArrowRight;

	//skip button
	public GameObject skipDemoButton;

	public string tentativeName;
	public InputField inputNameField;
	public InputField referEmail;
	public InputField friend;
	public GameObject userNamePanel;
	public GameObject actionPanel;
	/// <summary>
	/// Username handshake. GetUser sets unique and then isDone; Update reads them once and clears
	/// isDone; addingUser keeps a second AddUser from starting while one is pending.
	/// </summary>
	bool unique;
	bool isDone=false;
	bool addingUser=false;
	/// <summary>
	/// False while an ad is showing. While it is false, ActivateMessageBox does not show its text,
	/// and the next GetTimeDiff skips the away reward and sets it back to true.
	/// </summary>
	bool adFinished = true;
	/// <summary>
	/// FillMap and GetMessage split replies on space, newline, tab and underscore, so a name
	/// containing any of these becomes several tokens.
	/// </summary>
	char[] delimits = new char[] {' ','\n','\t','_' };
	/// <summary>
	/// Null or empty means there is no account yet; Update then shows the username panel. Most
	/// requests put this name in their query.
	/// </summary>
	public static string playerName;
	public string value;
	/// <summary>
	/// Time.time stamps for the 4-second UI refresh, the 150-second upload and the 20-second rate
	/// check in Update. Start sets the last two, so the first UI refresh fires on the first frame.
	/// </summary>
	public float lastUpdate=0;
	public float lastLongUpdate=0;
	public float lastRateUpdate=0;


	//  Set to your secret key
	string secretKey = "mySecretKey";
	public string addValueURL = "http://www.game-server.example/";


	/// <summary>
	/// The sale and confirmation flags are static, so they are cleared here; otherwise they would
	/// carry into the Multiplayer scene.
	/// </summary>
	public void LoadMulti(){
		selling = false;
		isConfirmed = false;
		Application.LoadLevel("Multiplayer");
	}

	/// <summary>
	/// Starts five independent uploads at once; they run in parallel and can finish in any order.
	/// </summary>
	public void AddData() {
		StartCoroutine(AddMoney(playerName, money));
		StartCoroutine(AddRate(playerName, rate));
		StartCoroutine(AddBailouts(playerName, bailouts));
		StartCoroutine(AddNetWorth(playerName, netWorth));
		StartCoroutine(AddNumberofItems(playerName,items));
	}

	void Awake () {
	

	}

	/// <summary>
	/// Invoked 10 seconds after the ad incentive is offered. GameObject.Find sees only active
	/// objects, so nothing happens if the panel is already closed.
	/// </summary>
	void RemoveFreeCash(){
		if (GameObject.Find ("Free Panel")) {
			GameObject.Find ("Free Panel").SetActive (false);
		}
	}

	/// <summary>
	/// Reads the attacker's name from token 1 of the current message, so it must run while
	/// messageArray is still set. NullifyMessage then clears the message locally and on the backend
	/// before the scene changes.
	/// </summary>
	public void SetRevenge(){
		PlayerPrefs.SetString ("target", messageArray [1]);
		NullifyMessage ();
		LoadMulti ();
	}

	/// <summary>
	/// Hooks the two notification events (OnDestroy removes them), shows the splash for 3 seconds,
	/// restores the saved name and hides every tutorial arrow. If a name exists, it then starts all
	/// load coroutines in parallel.
	/// </summary>
	void Start () {
		UTNotifications.Manager.Instance.OnSendRegistrationId += SendRegistrationId;
		UTNotifications.Manager.Instance.OnNotificationsReceived += OnNotificationsReceived;

		// UTNotifications is set up only when m_webServerAddress is non-empty.
		if(!string.IsNullOrEmpty(m_webServerAddress)) {
			Initialize();
		}

		splashPanel.SetActive (true);
		Invoke ("DeActivateSplash", 3f);

		// Restores the name that AddUser saved. An empty stored name leaves playerName empty,
		// which sends Update into the username flow.
		if (PlayerPrefs.GetString ("pName") != null||PlayerPrefs.GetString("pName")!=string.Empty) {
			playerName = PlayerPrefs.GetString ("pName");
			playerNameText.GetComponent<Text> ().text = playerName;
		}
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID",false);

		ArrowUp.SetActive (false);
		ArrowDown.SetActive (false);
		ArrowLeft.SetActive (false);
		ArrowRight.SetActive (false);
		ActionArrowUp.SetActive (false);
		ActionArrowDown.SetActive (false);
		ActionArrowLeft.SetActive (false);
		ActionArrowRight.SetActive (false);

		// Starts the 150-second and 20-second timers at scene start instead of at zero.
		lastLongUpdate = Time.time;
		lastRateUpdate = Time.time;
		tentativeName = null;
	

		print ("screen single, before getting data, rate is :" + rate);
		// Each request runs to its first yield and finishes on a later frame. The fields and
		// numberLoaded are therefore filled after Start returns, and Update keeps the loading
		// panel in step.
		if(playerName != null && playerName != string.Empty)
		{
			loadingPanel.SetActive(true);
			StartCoroutine (GetMoney ());
			StartCoroutine (GetRate ());
			StartCoroutine (GetBailouts ());
			StartCoroutine (GetLevel ());
			StartCoroutine (GetNetWorth ());
			StartCoroutine (FillMap ());
			StartCoroutine (GetAdClicks ());
			StartCoroutine (GetTimeDiff ());
			StartCoroutine (AddOnline (playerName, 1));
			StartCoroutine (GetMessage ());
			// The referral bonus is requested only until GetReferred stores Referred = 1.
			if (PlayerPrefs.GetInt ("Referred") != 1) {
				StartCoroutine (GetReferred ());
			}
			if(numberLoaded >= 6){
				loadingPanel.SetActive(false);
				print ("game loaded");
				print ("STart: " + netWorth);
			}
		}
		// Replaces any inspector value with the Animator on MoneyText; purchases and sales fire
		// its Blink trigger.
		moneyAnimator = GameObject.Find ("MoneyText").GetComponent<Animator> ();

		// Starts even without a player name, and sends netWorth as it stands now, before
		// GetNetWorth has replied.
		StartCoroutine (GetTargetUser ());
	}

	/// <summary>
	/// Detaches the same two handlers Start attached, so the notification manager stops calling
	/// into this component once it is destroyed.
	/// </summary>
	void OnDestroy() {
		UTNotifications.Manager.Instance.OnSendRegistrationId -= SendRegistrationId;
		UTNotifications.Manager.Instance.OnNotificationsReceived -= OnNotificationsReceived;
	}

	protected void Initialize() {
		Manager manager = Manager.Instance;
		bool rc = manager.Initialize(true, 0, false);
		Debug.Log("UTNotifications Initialize: " + rc);
		// The return value of Initialize is only logged; the enabled state is read separately
		// here.
		m_notificationsEnabled = manager.NotificationsEnabled();
	}

	protected string m_webServerAddress = "http://203.0.113.10";
	/// <summary>
	/// OnNotificationsReceived appends to this list; nothing in this class removes entries.
	/// </summary>
	List<ReceivedNotification> m_receivedNotifications = new List<ReceivedNotification>();
	protected void OnNotificationsReceived(IList<ReceivedNotification> receivedNotifications) {
		m_receivedNotifications.AddRange(receivedNotifications);
	}

	bool m_notificationsEnabled;



	/// <summary>
	/// Hands off to a coroutine because the upload has to wait on a WWW request.
	/// </summary>
	protected void SendRegistrationId(string providerName, string registrationId) {
		StartCoroutine(_SendRegistrationId(providerName, registrationId));
	}

	/// <summary>
	/// Toggles only between exactly 1 and 0 and swaps the Sound icon to sprite 1 or 0 to match. Any
	/// other volume level is left unchanged.
	/// </summary>
	public void Volume(){
		if (AudioListener.volume == 1) {
			AudioListener.volume = 0;
			GameObject.Find ("Sound").GetComponent<Image> ().sprite = volumeImages [1];
		} else if(AudioListener.volume == 0){
			AudioListener.volume = 1;
			GameObject.Find ("Sound").GetComponent<Image> ().sprite = volumeImages [0];
		}
	}

	/// <summary>
	/// Storing skip makes every later Update, including in later sessions, hide the skip button and
	/// bypass the tutorial chain.
	/// </summary>
	public void SkipDemo(){
		PlayerPrefs.SetString ("skip", "skip");
		ArrowUp.SetActive (false);
		ArrowDown.SetActive (false);
		ArrowRight.SetActive (false);
		ArrowLeft.SetActive (false);
		ActionArrowUp.SetActive (false);
		ActionArrowDown.SetActive (false);
		ActionArrowRight.SetActive (false);
		ActionArrowLeft.SetActive (false);
	}

	/// <summary>
	/// Sets adFinished to false before showing, and back to true at once if no ad is ready. The
	/// outcome arrives later in AdCallbackhandler.
	/// </summary>
	public void ShowAd(string zone = "")
	{
		if (string.Equals(zone, ""))
		{
			zone = null;   // If zone is the empty string, change it to null to use the default zone.
		}

		ShowOptions options = new ShowOptions();
		// Set up options to receive the diposition of the ad when it has finished,
		// so that we can determine the ad diposition and react to it appropriately.
		options.resultCallback = AdCallbackhandler;
		adFinished = false;

		if (Advertisement.isReady(zone)) {
			Advertisement.Show(zone, options);
		} else {
			adFinished = true;
		}
	}

	// Implement a function for acting on the value returned from the unity ad
	private void AdCallbackhandler(ShowResult result)
	{
		switch (result)
		{
			// Only a finished ad pays. Money grows by amtToGet from the last ActivateAdPanel, and
			// adClicks rises, which raises later offers until the multiplier cap of 5.
			case ShowResult.Finished:
			print ("Reward");
			money += amtToGet;
			ActivateAdhocPanel ("Good Job! you earned: $"+amtToGet.ToString("n2"),false,true,false);
			adClicks++;
			GameObject.Find ("Scenarios").GetComponent<Scenarios>().DeActivateAdIncentive();
			Debug.Log("Ad finished reward player");
			break;
			case ShowResult.Skipped:
			Debug.Log("Ad skipped Don't reward player");
			break;

			case ShowResult.Failed:
			Debug.Log("Ad failed don't reward player");
			break;
		}
	}
	
	/// <summary>
	/// A stored adClicks below 1 is raised to 1, and the multiplier is capped at 5. Below a rate of
	/// 25 the offer is a flat 10,000 × rate; otherwise it is multiplier × rate × 1000. Rate 10
	/// gives 100,000; rate 30 gives 90,000 with 3 clicks and 150,000 with 8.
	/// </summary>
	public void ActivateAdPanel(int multiplier){
		adPanel.SetActive (true);
		if (adClicks < 1) {
			adClicks = 1;
		}
		if (adClicks > 5) {
			amtToGet = 5;
		}  else {
			amtToGet = adClicks;
		}
		if (rate < 25) {
			amtToGet = 10000*rate;
		} else
			amtToGet = amtToGet * rate *1000;
		adPanel.GetComponentInChildren<Text>().text = "Watch an Ad to get $"+ amtToGet.ToString("n2");
	}

	/// <summary>
	/// Completes tutorial stage 1; Update moves to the ArrowRight stage once this key is stored.
	/// </summary>
	public void SetArrowUp(){
		PlayerPrefs.SetString ("ArrowUp", "ArrowUp");
	}

	/// <summary>
	/// Each frame, in order: rating prompts, tutorial stage, loading panel, building animations,
	/// username flow, timed uploads, rate check, UI refresh, money tick, message panel, then queued
	/// item and map uploads.
	/// </summary>
	void Update () {
		// Each prompt fires once per install, because its Rate50 or Rate100 key is stored right
		// after. It waits until no object tagged Panel is open.
		if (PlayerPrefs.GetString ("Rate50") != "Rate50" && rate > 50 && !GameObject.FindGameObjectWithTag ("Panel")) {
			ActivateAdhocPanel("If you like the game, a 5 star rating would be greatly appreciated",false,true,false);
			PlayerPrefs.SetString("Rate50","Rate50");
		}
		if (PlayerPrefs.GetString ("Rate100") != "Rate100" && rate > 100 && !GameObject.FindGameObjectWithTag ("Panel")) {
			ActivateAdhocPanel("If you like the game, a 5 star rating would be greatly appreciated",false,true,false);
			PlayerPrefs.SetString("Rate100","Rate100");
		}

		//Demo
		if(PlayerPrefs.GetString("demofinished")=="demofinished" || PlayerPrefs.GetString("skip")=="skip"){
			// Once the tutorial is finished or skipped, the stage chain below is not evaluated at
			// all.
			skipDemoButton.SetActive (false);
		}

		else if (GameObject.Find ("Username Panel") == false) {

			// The tutorial runs only while the username panel is closed. Each branch below is one
			// stage, picked by which PlayerPrefs keys already hold their own name as value; the
			// first missing key wins. Each stage re-shows its arrow and message every frame until
			// its key is written.
			skipDemoButton.SetActive(true);

			// Stage 1 waits for SetArrowUp.
			if(PlayerPrefs.GetString("ArrowUp") !="ArrowUp"){
				ArrowUp.SetActive (true);
				ArrowUp.GetComponent<Animator> ().SetBool ("Up", true);
				ActivateMessageBox ("Buying Tutorial: Click the Home icon to view Businesses for sale", 10);
			} 
			else if(PlayerPrefs.GetString("ArrowRight") !="ArrowRight" && PlayerPrefs.GetString("ArrowUp") =="ArrowUp"){
				// Stage 2 waits for the ArrowRight key.
				ArrowUp.SetActive(false);
				ArrowRight.SetActive(true);
				ArrowRight.GetComponent<Animator>().SetBool("Up", true);
				ActivateMessageBox ("Click the Gas Station icon", 10);
			}
			else if(PlayerPrefs.GetString("ArrowDown") !="ArrowDown" && PlayerPrefs.GetString("ArrowUp") =="ArrowUp"&& PlayerPrefs.GetString("ArrowRight") =="ArrowRight"){
				// Stage 3 waits for ActivateConfirmPanel on Ground37, which writes ArrowDown.
				ArrowUp.SetActive(false);
				ArrowRight.SetActive(false);
				ArrowDown.SetActive(true);
				ArrowDown.GetComponent<Animator>().SetBool("Down", true);
				ActivateMessageBox ("Click on this square", 10);
			}
			else if(PlayerPrefs.GetString("ArrowLeft") !="ArrowLeft" && PlayerPrefs.GetString("ArrowUp") =="ArrowUp" && PlayerPrefs.GetString("ArrowRight") =="ArrowRight"
			   && PlayerPrefs.GetString("ArrowDown")=="ArrowDown"){
				// Stage 4 waits for Confirm, which writes ArrowLeft.
				ArrowUp.SetActive(false);
				ArrowDown.SetActive(false);
				ArrowRight.SetActive(false);
				ArrowLeft.SetActive(true);
				ArrowLeft.GetComponent<Animator>().SetBool("Up", true);
				ActivateMessageBox ("Click check mark for confirmation", 10);
			}
			else if(PlayerPrefs.GetString("ActionArrowUp") !="ActionArrowUp"&& PlayerPrefs.GetString("ArrowLeft") =="ArrowLeft" && PlayerPrefs.GetString("ArrowUp") =="ArrowUp" && PlayerPrefs.GetString("ArrowRight") =="ArrowRight"
			        && PlayerPrefs.GetString("ArrowDown")=="ArrowDown"){
				// Stage 5 waits for the ActionArrowUp key.
				ArrowUp.SetActive(false);
				ArrowDown.SetActive(false);
				ArrowRight.SetActive(false);
				ArrowLeft.SetActive(false);
				ActionArrowUp.SetActive(true);
				ActionArrowUp.GetComponent<Animator>().SetBool("Up", true);
				ActivateMessageBox ("Action Tutorial: Click the List icon to activate Action Mode. The icon should change.", 10);
			}
			else if(PlayerPrefs.GetString("ActionArrowDown") !="ActionArrowDown" && PlayerPrefs.GetString("ActionArrowUp") =="ActionArrowUp" &&PlayerPrefs.GetString("ArrowLeft") =="ArrowLeft" && PlayerPrefs.GetString("ArrowUp") =="ArrowUp" && PlayerPrefs.GetString("ArrowRight") =="ArrowRight"
			        && PlayerPrefs.GetString("ArrowDown")=="ArrowDown"){
				// Stage 6 waits for the ActionArrowDown key.
				ArrowUp.SetActive(false);
				ArrowDown.SetActive(false);
				ArrowRight.SetActive(false);
				ArrowLeft.SetActive(false);
				ActionArrowUp.SetActive(false);
				ActionArrowDown.SetActive(true);
				ActionArrowDown.GetComponent<Animator>().SetBool("Down", true);
				ActivateMessageBox("Select the Gas Station we have just placed", 10);
				
			}
			else if(PlayerPrefs.GetString("ActionArrowRight") !="ActionArrowRight"&& PlayerPrefs.GetString("ActionArrowDown") =="ActionArrowDown"  && PlayerPrefs.GetString("ActionArrowUp") =="ActionArrowUp"&& PlayerPrefs.GetString("ArrowLeft") =="ArrowLeft" && PlayerPrefs.GetString("ArrowUp") =="ArrowUp" && PlayerPrefs.GetString("ArrowRight") =="ArrowRight"
			        && PlayerPrefs.GetString("ArrowDown")=="ArrowDown"){
				// Stage 7 waits for ActivateConfirmPanelForBuildingSale, which writes
				// ActionArrowRight.
				ArrowUp.SetActive(false);
				ArrowDown.SetActive(false);
				ArrowRight.SetActive(false);
				ArrowLeft.SetActive(false);
				ActionArrowUp.SetActive(false);
				ActionArrowDown.SetActive(false);
				ActionArrowRight.SetActive(true);
				ActionArrowRight.GetComponent<Animator>().SetBool("Up", true);
				ActivateMessageBox("Select the Sell option", 10);
				
			}
			else if(PlayerPrefs.GetString("ActionArrowLeft") !="ActionArrowLeft"&& PlayerPrefs.GetString("ActionArrowRight") =="ActionArrowRight"&& PlayerPrefs.GetString("ActionArrowDown")=="ActionArrowDown"  && PlayerPrefs.GetString("ActionArrowUp") =="ActionArrowUp"&& PlayerPrefs.GetString("ArrowLeft") =="ArrowLeft" && PlayerPrefs.GetString("ArrowUp") =="ArrowUp" && PlayerPrefs.GetString("ArrowRight") =="ArrowRight"
			        && PlayerPrefs.GetString("ArrowDown")=="ArrowDown"){
				// Stage 8 waits for SellBuilding, which writes ActionArrowLeft.
				ArrowUp.SetActive(false);
				ArrowDown.SetActive(false);
				ArrowRight.SetActive(false);
				ArrowLeft.SetActive(false);
				ActionArrowUp.SetActive(false);
				ActionArrowDown.SetActive(false);
				ActionArrowRight.SetActive(false);
				ActionArrowLeft.SetActive(true);
				ActionArrowLeft.GetComponent<Animator>().SetBool("Up", true);
				ActivateMessageBox("Click check mark for confirmation", 10);
				
			}
			else if(PlayerPrefs.GetString("ActionArrowLeft") =="ActionArrowLeft"&& PlayerPrefs.GetString("ActionArrowRight") =="ActionArrowRight"&& PlayerPrefs.GetString("ActionArrowDown")=="ActionArrowDown"  && PlayerPrefs.GetString("ActionArrowUp") =="ActionArrowUp"&& PlayerPrefs.GetString("ArrowLeft") =="ArrowLeft" && PlayerPrefs.GetString("ArrowUp") =="ArrowUp" && PlayerPrefs.GetString("ArrowRight") =="ArrowRight"
			        && PlayerPrefs.GetString("ArrowDown")=="ArrowDown"){
				// With all eight keys present, every arrow is hidden and demofinished is stored.
				// From then on, ActivateMessageBox schedules its messages to hide.
				ArrowUp.SetActive(false);
				ArrowDown.SetActive(false);
				ArrowRight.SetActive(false);
				ArrowLeft.SetActive(false);
				ActionArrowUp.SetActive(false);
				ActionArrowDown.SetActive(false);
				ActionArrowRight.SetActive(false);
				ActionArrowLeft.SetActive(false);
				PlayerPrefs.SetString("demofinished","demofinished");
				skipDemoButton.SetActive(false);

			}
		}

		// The panel shows until six loads have succeeded, but when a name is set, the username
		// branch below hides it again in the same frame.
		if(numberLoaded >= 6){
			loadingPanel.SetActive(false);
		}
		else
			loadingPanel.SetActive(true);

		// Animations
		if (PlayerPrefs.GetString ("Boat") == "Boat"){
			// Each animation is switched on every frame while its key is stored. GameObject.Find
			// needs the named object to be active in the scene.
			GameObject.Find("Boat").GetComponent<Animator>().SetBool("Boat", true);
		}

		if (PlayerPrefs.GetString ("Dock") == "Dock"){
			GameObject.Find("Cargo Ship").GetComponent<Animator>().SetBool("Cargo", true);
		}

		if (PlayerPrefs.GetString ("Copter") == "Copter"){
			GameObject.Find("red copter").GetComponent<Animator>().SetBool("Copter", true);
			GameObject.Find("red copter 1").GetComponent<Animator>().SetBool("Copter", true);
		}

		// Stores an empty name, which returns the player to the username panel on every frame
		// while resetGame stays set.
		if (resetGame) {
			playerName = null;
			PlayerPrefs.SetString ("pName", playerName);		
		}
		if (playerName == null||playerName == string.Empty) {
			userNamePanel.SetActive (true);
			// GetUser is started on every frame while tentativeName is non-null, so several checks
			// can be in flight before isDone is read.
			if (tentativeName != null) {
				StartCoroutine (GetUser (tentativeName));
			}
			// isDone is cleared after one read, so each finished check is acted on once. A unique
			// name starts AddUser unless one is already running.
			if (isDone) {
				if (unique == false) {
					print ("user is not unique");
					userNamePanel.GetComponentInChildren<Text> ().text = "Username taken, choose another...";
					ActivateMessageBox ("Username is taken, choose another...",10);
				} else {
					print ("user is unique");
					if (!addingUser) {
						StartCoroutine (AddUser (tentativeName));
					}
				}
				isDone = false;
			}
		} else {
			userNamePanel.SetActive (false);
			loadingPanel.SetActive(false);
		}

		if (playerName != null && playerName != string.Empty) {
			//LongUpdate for numbers
			if(Time.time - lastLongUpdate >= 150){
				if(rate !=0){
					print("Update: Money is " + money);
					StartCoroutine(AddMoney(playerName, money));
					print("Update: Rate is " + rate);
					if(rate != 0){
						StartCoroutine(AddRate(playerName, rate));
					}
					StartCoroutine(AddBailouts(playerName, bailouts));
					StartCoroutine(AddNetWorth(playerName, netWorth));
					StartCoroutine(AddLevel(playerName, level));
				}
				lastLongUpdate = Time.time;
			}
			//Check rate and change bool in game manager
			if(Time.time - lastRateUpdate >= 20){
				// Every 20 seconds: an unchanged rate offers the ad incentive and closes the Free
				// Panel 10 seconds later, while any change withdraws the incentive.
				if(rate == oldRate)
				{
					GameObject.Find ("Scenarios").GetComponent<Scenarios>().ActivateAdIncentive();
					Invoke ("RemoveFreeCash", 10f);
				} else
					GameObject.Find ("Scenarios").GetComponent<Scenarios>().DeActivateAdIncentive();
				oldRate = rate;
				lastRateUpdate = Time.time;
			}
			//Update UI
			if(Time.time - lastUpdate >= 4){
				double shownMoney = money;
				if(money >= 1000000000){
					shownMoney=shownMoney/1000000000;
					moneyText.text = shownMoney.ToString ("n2") + "Bill";
				} else if(money >= 1000000){
					shownMoney = shownMoney/1000000;
					moneyText.text = shownMoney.ToString ("n2") + "Mill";
				} else
					moneyText.text = money.ToString ("n0");
				bailoutsText.text = bailouts.ToString ();
				rateText.text = rate.ToString ("n2");
				lastUpdate = Time.time;
			}
			//Calculate Money/Check Milestones and Goal
			calcMoney ();
			// Check for Notifications
			if(messageArray != null&& !GameObject.FindGameObjectWithTag("Panel") && messageArray.Length >2 && multiPanel.activeInHierarchy == false){
				MultiPanel();

			}

		}
		// Starts another AddItem each frame while itemReady is true, since only a successful reply
		// clears the flag.
		if (itemReady == true) {
			print (itemName + " called from if item ready");
			if (itemName != null) {
				StartCoroutine (AddItem (playerName, itemName, 100));
			}
		}

		// The coroutines receive sellingBuilding and mapName as arguments when they start, so
		// clearing the fields right after does not change those requests.
		if (removeSold == true) {
			isConfirmed = false;
			StartCoroutine (AddItem (playerName, sellingBuilding, 0));
			StartCoroutine (AddToMap (playerName, mapName, ""));
			StartCoroutine (FillMap ());

			sellingBuilding = null;
			mapName = null;
			removeSold = false;
		}

		// mapReady stays set until AddToMap succeeds, so a map upload and a FillMap start every
		// frame until then.
		if (mapReady == true) {
			StartCoroutine (AddToMap (playerName, mapName, itemName));
			StartCoroutine (FillMap ());
		}
	}

	/// <summary>
	/// Maps a building key to its display name by position in the parallel arrays. SmallOffice
	/// returns Technology, and an unknown key returns null.
	/// </summary>
	public string ReturnName(string buildingName){

		for (int i = 0; i < itemArray.Length; i++) {

			if(buildingName == itemArray[i]){

				return itemNameArray[i];
			}

		}
		
		return null;

	}
	/// <summary>
	/// Needs an active scene object named by token 2 with a SpriteRenderer; its sprite is copied to
	/// MultiImage. A kind other than TakeOver, Sabotage or JointVenture leaves the text as it was.
	/// </summary>
	void MultiPanel(){
		multiPanel.SetActive(true);
		print("selling building is" +messageArray[2]);
		GameObject.Find("MultiImage").GetComponent<Image>().sprite = GameObject.Find(messageArray[2]).GetComponent<SpriteRenderer>().sprite;
		
		if(messageArray[0]=="TakeOver"){
			multiPanel.GetComponentInChildren<Text>().text =ReturnName(messageArray[2].Trim())+ " was taken over by "+messageArray[1]+"! While you made some money from the sale your earning rate decreased.  Take Revenge?";
			// TakeOver reads token 3 as the name of the square whose LoadSector removes the
			// building.
			GameObject.Find(messageArray[3]).GetComponent<LoadSector>().RemoveBuilding();
		}
		else if(messageArray[0]=="Sabotage")
			multiPanel.GetComponentInChildren<Text>().text =ReturnName(messageArray[2])+ " was sabotaged by "+messageArray[1]+"! This decreased your earnings rate. Take Revenge?";
		else if (messageArray[0] == "JointVenture")
			multiPanel.GetComponentInChildren<Text>().text = messageArray[1]+ " gave you an investment boost for "+ReturnName(messageArray[2])+ "! This increased your earnings rate. Would you like to visit " + messageArray[1] +"?";
	}
	/// <summary>
	/// Clears the message locally so Update stops reopening the panel, and blanks it on the backend
	/// so the next GetMessage does not bring it back.
	/// </summary>
	public void NullifyMessage(){
		messageArray = null;
		StartCoroutine(AddMessage(playerName));
	}

	/// <summary>
	/// Text is not shown while an ad is playing. During the tutorial no hide is scheduled, so each
	/// message stays until replaced; after demofinished it hides after dur seconds, and earlier
	/// Invokes are not cancelled.
	/// </summary>
	public void ActivateMessageBox(string message, int dur =10){
		if (adFinished) {
			messageBox.SetActive(true);
			messageBox.GetComponentInChildren<Text>().text = message;
		}
		if (PlayerPrefs.GetString("demofinished")=="demofinished") {
			Invoke ("InactivateMessageBox", dur);
		}
	}

	/// <summary>
	/// Re-enables the three action buttons that ActivateActionPanel disabled one second earlier.
	/// </summary>
	void MakeInteractable(){
		(GameObject.Find ("SellOption").GetComponent<Button>()).interactable = true;
		(GameObject.Find ("UpgradeOption").GetComponent<Button>()).interactable = true;
		(GameObject.Find ("InsureOption").GetComponent<Button>()).interactable = true;
	}

	/// <summary>
	/// Keeps the tapped building, square and object for a later sale, upgrade or insurance, and
	/// prices each option from ReturnCost: sale 80%, upgrade 35%, insurance 300%. A Farm at 50,000
	/// shows 40,000, 17,500 and 150,000. Unaffordable options turn red, and an insured building's
	/// insurance text turns grey regardless.
	/// </summary>
	public void ActivateActionPanel(GameObject sellGameObject, string buildingName, string squareName){

		actionPanel.SetActive (true);
		(GameObject.Find ("SellOption").GetComponent<Button>()).interactable = false;
		(GameObject.Find ("UpgradeOption").GetComponent<Button>()).interactable = false;
		(GameObject.Find ("InsureOption").GetComponent<Button>()).interactable = false;
		// The buttons start disabled and are enabled again after one second by MakeInteractable.
		Invoke ("MakeInteractable", 1f);

		sellingBuilding = buildingName;
		sellingBuildingSquare = squareName;
		sellingGameObject = sellGameObject;

		GameObject.Find ("ActionImage").GetComponent<Image> ().sprite = sellingGameObject.GetComponent<SpriteRenderer> ().sprite;
		GameObject.Find ("SellText").GetComponent<Text> ().text = "Sell this business for: " + (ReturnCost (buildingName) * .80).ToString("n0");
		GameObject.Find ("UpgradeText").GetComponent<Text> ().text = "Upgrade this business for: " + (ReturnCost (buildingName) * .35).ToString("n0");
		if (ReturnCost (buildingName) * .35 > money) {
			GameObject.Find ("UpgradeText").GetComponent<Text> ().color = Color.red;
		} else {
			GameObject.Find ("UpgradeText").GetComponent<Text> ().color = Color.black;
		}
		GameObject.Find ("InsureText").GetComponent<Text> ().text = "Insure this business for: " + (ReturnCost (buildingName) * 3).ToString("n0");
		if (ReturnCost (buildingName) * 3 > money) {
			GameObject.Find ("InsureText").GetComponent<Text> ().color = Color.red;
		} else {
			GameObject.Find ("InsureText").GetComponent<Text> ().color = Color.black;
		}
		if(PlayerPrefs.GetInt(buildingName +"Insurance")==1){
			GameObject.Find ("InsureText").GetComponent<Text> ().color = Color.grey;
		}

	}

	void DeActivateSplash(){
		splashPanel.SetActive (false);
	}

	/// <summary>
	/// Works on the building stored by ActivateActionPanel. Money and net worth drop by 35% of the
	/// price, and rate rises by that amount / dividingRate, so a 1,000,000 Factory costs 350,000
	/// and adds 17.5. The Upgrade key is stored, but nothing here stops the same building being
	/// upgraded again.
	/// </summary>
	public void UpgradeBuilding(){

		if (ReturnCost (sellingBuilding) * .35 > money) {
			ActivateMessageBox("Sorry you don't have enough money for this",10);
		} else {
				GameObject.Find ("Action Panel").SetActive (false);
				PlayerPrefs.SetInt(sellingBuilding+"Upgrade",1);
				money = money - (ReturnCost (sellingBuilding) * .35);
				netWorth = netWorth - (ReturnCost (sellingBuilding) * .35);
				moneyAnimator.SetTrigger("Blink");
				rate = rate + (ReturnCost (sellingBuilding) * .35f / dividingRate);
				ActivateMessageBox ("You have upgraded the business. Money: -" + (ReturnCost (sellingBuilding) * .35).ToString("n2") + " Rate: +" + (ReturnCost (sellingBuilding) * .35 / dividingRate).ToString ("n2"),10);

		}
	}

	/// <summary>
	/// Refuses if the building key already has Insurance = 1; otherwise it charges three times the
	/// price, stores the flag and sends 200 to the building's item column. The flag is keyed by
	/// building type, so it covers every copy; SellBuilding clears it once no copy remains.
	/// </summary>
	public void InsureBuilding(){

		if(PlayerPrefs.GetInt(sellingBuilding+"Insurance")==1){
			ActivateMessageBox("You have already insured this business.");
		}
		else if (ReturnCost (sellingBuilding) * 3 > money) {
			ActivateMessageBox("Sorry you don't have enough money for this",10);
		} else {
			GameObject.Find ("Action Panel").SetActive (false);
			PlayerPrefs.SetInt(sellingBuilding+"Insurance",1);
			money = money - (ReturnCost (sellingBuilding) * 3);
			netWorth = netWorth - (ReturnCost (sellingBuilding) * 3);
			moneyAnimator.SetTrigger("Blink");
			ActivateMessageBox ("You have purchased insurance. Money: -" + (ReturnCost (sellingBuilding) * 3).ToString("n2"),10);
			StartCoroutine (AddItem (playerName, sellingBuilding, 200));
			
		}
	}
	
	public void InActivateActionPanel(){

		actionPanel.SetActive (false);
	}

	void InactivateMessageBox(){
		messageBox.SetActive(false);
	}

	/// <summary>
	/// Sets the item and map names that the itemReady and mapReady branches of Update upload.
	/// </summary>
	public void ItemAndMap(string item, string map){

		itemName = item;
		mapName = map;
	}


    /// <summary>
    /// Only a reply that parses to 111 creates the account: the name is saved in PlayerPrefs and
    /// starting money is set to 250,000. addingUser is cleared at the end so Update can try again.
    /// </summary>
    public IEnumerator AddUser(string tentUser) {
		addingUser = true;
		myURL = "http://www.game-server.example/addUser.php?Name="+ WWW.EscapeURL(tentUser);
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			if(int.Parse(hs_get.text.Trim())==111){
				print ("user created");
				playerName = tentUser;
				playerNameText.GetComponent<Text> ().text = playerName;
				tentUser = null;
				userNamePanel.SetActive (false);
				loadingPanel.SetActive(false);
				PlayerPrefs.SetString ("pName", playerName);
				money = 250000;
			} else {
				print ("user not created");
			}
		}
		addingUser = false;
	}

	/// <summary>
	/// A reply of 1 means the name is taken and sets unique to false; any other number means
	/// unique. isDone is set even after a network error, in which case unique keeps its previous
	/// value.
	/// </summary>
	public IEnumerator GetUser(string tentUser){
		value = "Money";
		myURL = "http://www.game-server.example/checkUser.php?Name="+ WWW.EscapeURL(tentUser) + "&Value=" + value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			print (hs_get.text);
			if(int.Parse(hs_get.text.Trim())==1){
				print ("not unique");

				userNamePanel.GetComponentInChildren<Text> ().text = "Username taken, choose another...";
				unique = false;
			} else {
				print ("unique");
				unique = true;
			}
		}
		isDone = true;
	}

	/// <summary>
	/// Sends the current net worth and receives an opponent name, stored as target for the
	/// multiplayer scene. A NOUSER reply shows a message and does not count toward numberLoaded.
	/// </summary>
	public IEnumerator GetTargetUser(){
		myURL = "http://www.game-server.example/getTarget.php?networth="+ netWorth + "&Value=" + WWW.EscapeURL(playerName);
		moneyText.text = "Loading...";
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
			moneyText.text = "ERROR";
			
		} else if(hs_get.text == "NOUSER"){
			ActivateMessageBox ("No user found",10);
		} else {
			targetPlayerName = hs_get.text;
			PlayerPrefs.SetString("target",targetPlayerName);
			numberLoaded++;
		}
	}

	public double ReturnMoney(){
		return money;
	}

	public int ReturnBailouts(){
		return bailouts;
	}

	/// <summary>
	/// Called once per Update while a name is set. The else-if chain tests only the highest
	/// threshold money has reached, and each milestone grants one bailout once per install through
	/// its PlayerPrefs key. Crossing several thresholds in one jump awards only the highest while
	/// money stays above it.
	/// </summary>
	void calcMoney(){
		if (money >= 10000000000) {
			if(PlayerPrefs.GetInt("10Bill") != 1){
				bailouts = bailouts + 1;
				PlayerPrefs.SetInt("10Bill",1);
				ActivateAdhocPanel ("You've reached $10 Billion and you've earned 1 Bailout",false,true,false);
			}
		} else if (money >= 5000000000) {
			if(PlayerPrefs.GetInt("5Bill") != 1){
				bailouts = bailouts + 1;
				PlayerPrefs.SetInt("5Bill",1);
				ActivateAdhocPanel ("You've reached $5 Billion and you've earned 1 Bailout",false,true,false);
			}
		} else if (money >= 1000000000) {
			if(PlayerPrefs.GetInt("1Bill") != 1){
				bailouts = bailouts + 1;
				PlayerPrefs.SetInt("1Bill",1);
				ActivateAdhocPanel ("You've reached $1 Billion and you've earned 1 Bailout",false,true,false);
			}
		} else if (money >= 500000000) {
			if(PlayerPrefs.GetInt("500Mill") != 1){
				bailouts = bailouts + 1;
				PlayerPrefs.SetInt("500Mill",1);
				ActivateAdhocPanel ("You've reached $500 Million and you've earned 1 Bailout",false,true,false);
			}
		} else if (money >= 100000000) {
			if(PlayerPrefs.GetInt("100Mill") != 1){
				bailouts = bailouts + 1;
				PlayerPrefs.SetInt("100Mill",1);
				ActivateAdhocPanel ("You've reached $100 Million and you've earned 1 Bailout",false,true,false);
			}
		
		} else if (money >= 50000000) {
			if(PlayerPrefs.GetInt("50Mill") != 1){
				bailouts = bailouts + 1;
				PlayerPrefs.SetInt("50Mill",1);
				ActivateAdhocPanel ("You've reached $50 Million and you've earned 1 Bailout",false,true,false);
			}
		} else if (money >= 10000000) {
			if(PlayerPrefs.GetInt("10Mill") != 1){
				bailouts = bailouts + 1;
				PlayerPrefs.SetInt("10Mill",1);
				ActivateAdhocPanel ("You've reached $10 Million and you've earned 1 Bailout",false,true,false);
			}
		} else if (money >= 5000000) {
			if(PlayerPrefs.GetInt("5Mill") != 1){
				bailouts = bailouts + 1;
				PlayerPrefs.SetInt("5Mill",1);
				ActivateAdhocPanel ("You've reached $5 Million and you've earned 1 Bailout",false,true,false);
			}
		}
		// A negative balance spends one bailout for +1,000,000 before the rate is added. With no
		// bailouts left, money stays negative and only the rate moves it.
		if (money < 0 && bailouts >= 1) {
			bailouts--;
			ActivateAdhocPanel ("You've run out of money and the goverment has stepped in to bail you out!",false,true,false);
			money = money + 1000000;
		}
		// Rate is added once per call, that is once per frame, so income per second depends on
		// frame rate.
		money = money + rate;
	}

	/// <summary>
	/// Finds the children adhocImage, adhoc - NO and adhoc - YES by these exact names. The defaults
	/// show YES and NO without the image.
	/// </summary>
	public void ActivateAdhocPanel(string text, bool activateImage=false,bool activateYes=true, bool activateNo= true){
		adhocPanel.SetActive (true);
		adhocPanel.transform.Find ("adhocImage").gameObject.SetActive (activateImage);
		adhocPanel.GetComponentInChildren<Text> ().text = text;
		adhocPanel.transform.Find ("adhoc - NO").gameObject.SetActive (activateNo);
		adhocPanel.transform.Find ("adhoc - YES").gameObject.SetActive (activateYes);
	}

	//invoked in Edit Inspector setup to Button 'Submit User => AssignTentativeName()-> Called in GetUser(String)=> Activates Panel or AddUser(String)
	public void AssignTentativeName(){
		// Only records the name; Update picks it up on the next frame and starts GetUser.
		tentativeName = inputNameField.text;
	}

	/// <summary>
	/// Losing focus uploads all stats (skipped when rate is 0) and marks the player offline.
	/// Regaining focus marks them online, pays away-earnings through GetTimeDiff and checks
	/// messages again.
	/// </summary>
	void OnApplicationFocus(bool focusStatus) {
		if (focusStatus == false) {
			if (rate != 0) {
				StartCoroutine (AddMoney (playerName, money));
				StartCoroutine (AddRate (playerName, rate));
				StartCoroutine (AddBailouts (playerName, bailouts));
				StartCoroutine (AddNetWorth (playerName, netWorth));
				StartCoroutine (AddLevel (playerName, level));
				StartCoroutine (AddAdClicks	(playerName, adClicks));
				StartCoroutine (AddNumberofItems	(playerName, items));
			}
			StartCoroutine (AddOnline (playerName, 0));
			// Copies money into a float through its string form, so digits beyond a float's
			// precision are dropped.
			mon = float.Parse (money.ToString ());
		} else {
			StartCoroutine (GetTimeDiff ());	
			StartCoroutine (AddOnline (playerName, 1));
			StartCoroutine (GetMessage ());
		}
	}

	/// <summary>
	/// Sends the same uploads as losing focus, and also keeps float copies of money and rate in
	/// PlayerPrefs.
	/// </summary>
	void OnApplicationQuit(){
		if (rate != 0) {
			StartCoroutine (AddMoney (playerName, money));
			StartCoroutine (AddRate (playerName, rate));
			StartCoroutine (AddBailouts (playerName, bailouts));
			StartCoroutine (AddNetWorth	(playerName, netWorth));
			StartCoroutine (AddLevel	(playerName, level));
			StartCoroutine (AddAdClicks	(playerName, adClicks));
			StartCoroutine (AddNumberofItems	(playerName, items));
		}
		StartCoroutine (AddOnline(playerName, 0));
		mon = float.Parse (money.ToString ());
		PlayerPrefs.SetFloat ("money", mon);
		PlayerPrefs.SetFloat ("rate", rate);
	}

    /// <summary>
    /// Caps money at 1,000,000,000,000 before hashing, so the hash matches the value sent. The hash
    /// is the hex MD5 of the name, the value and the stored key.
    /// </summary>
    IEnumerator AddMoney(string name, double money) {
        
		if (money > 1000000000000) {
			money = 1000000000000;
		}
		string hash = Md5Sum(name + money + secretKey);
        string post_url = "http://www.game-server.example/addMoney.php?Name="+ WWW.EscapeURL(name) + "&Value="+money + "&hash="+hash;
        WWW hs_post = new WWW(post_url);
        yield return hs_post;
       
		if (hs_post.error != null) {
			print("There was an error posting the money: " + hs_post.error);
		} else {
			// AddLast follows only a successful money upload.
			StartCoroutine(AddLast(name));
		}
	}

	/// <summary>
	/// Rate is capped at 9,000,000 before it is put into the query.
	/// </summary>
	IEnumerator AddRate(string name, float rate) {
		string hash = Md5Sum(name + rate + secretKey);
		print("Adding rate: " + rate);
		if (rate > 9000000) {
			rate = 9000000;
		}
		string post_url = "http://www.game-server.example/addRate.php?Name="+ WWW.EscapeURL(name) + "&Value="+rate + "&hash="+hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;

		if (hs_post.error != null) {
			print("There was an error posting the rate: " + hs_post.error);
		} 
	}

	/// <summary>
	/// Sends only the name, with no hash; GetTimeDiff later asks the backend for the Last value.
	/// </summary>
	IEnumerator AddLast(string name){
		string post_url = "http://www.game-server.example/addLast.php?Name="+ WWW.EscapeURL(name);
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the rate: " + hs_post.error);
		} 
	}

	/// <summary>
	/// Uses the same cap and hashing as AddMoney, without the AddLast follow-up.
	/// </summary>
	IEnumerator AddNetWorth(string name, double netWorth) {
		if (netWorth > 1000000000000) {
			netWorth = 1000000000000;
		}
		string hash = Md5Sum(name + netWorth + secretKey);
		string post_url = "http://www.game-server.example/addNetWorth.php?Name="+ WWW.EscapeURL(name) + "&Value="+netWorth + "&hash="+hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the networth: " + hs_post.error);
		} 
	}

	/// <summary>
	/// Follows the usual pattern: hash of name, value and key, one GET request, errors only
	/// printed.
	/// </summary>
	IEnumerator AddBailouts(string name, int bailouts) {
		string hash = Md5Sum(name + bailouts  + secretKey);
		string post_url = "http://www.game-server.example/addBailouts.php?Name="+ WWW.EscapeURL(name) + "&Value="+bailouts+ "&hash="+hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the bailouts: " + hs_post.error);
		} 
	}

	IEnumerator AddNumberofItems(string name, int items) {
		string hash = Md5Sum(name + items  + secretKey);
		string post_url = "http://www.game-server.example/addNumberofItems.php?Name="+ WWW.EscapeURL(name) + "&Value="+items+ "&hash="+hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the number of items: " + hs_post.error);
		} 
	}

	IEnumerator AddAdClicks(string name, int adClicks) {
		string hash = Md5Sum(name + adClicks  + secretKey);
		string post_url = "http://www.game-server.example/addAdClicks.php?Name="+ WWW.EscapeURL(name) + "&Value="+adClicks+ "&hash="+hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the adclicks: " + hs_post.error);
		} 
	}

	/// <summary>
	/// Sends 1 from Start and on regaining focus, and 0 on losing focus and on quit.
	/// </summary>
	IEnumerator AddOnline(string name, int online){
		string hash = Md5Sum (name + online + secretKey);
		string post_url = "http://www.game-server.example/addOnline.php?Name=" + WWW.EscapeURL (name) + "&Value=" + online + "&hash=" + hash;
		WWW hs_post = new WWW (post_url);
		yield return hs_post;

		if (hs_post.error != null) {
			print ("There was an error posting the online: " + hs_post.error);
		} 
	}

	IEnumerator AddLevel(string name, int level){
		string hash = Md5Sum (name + level + secretKey);
		string post_url = "http://www.game-server.example/addLevel.php?Name=" + WWW.EscapeURL (name) + "&Value=" + level + "&hash=" + hash;
		WWW hs_post = new WWW (post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print ("There was an error posting the level: " + hs_post.error);
		} 
	}

	/// <summary>
	/// Writes value into the named item column for the player; callers send 100 on placement, 0 on
	/// sale and 200 on insurance. The hash is built from the name, the current rate and the key.
	/// Success clears itemReady and quantity, which ends the per-frame restarts in Update.
	/// </summary>
	IEnumerator AddItem(string name, string columnName, int value){
		print ("add item called");
		string hash = Md5Sum(name + rate + secretKey);
		string post_url = "http://www.game-server.example/addItem.php?Name="+ WWW.EscapeURL(name) + "&Column=" + columnName + "&Value="+value + "&hash="+hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;

		if (hs_post.error != null) {
			print("There was an error posting the rate: " + hs_post.error);
		} else{
			itemReady = false;
			quantity=0;
		}
	}

	/// <summary>
	/// Sets a map cell column to a building name, or to an empty string to clear it. Success clears
	/// mapReady.
	/// </summary>
	IEnumerator AddToMap(string name, string columnName, string value){
		string hash = Md5Sum(name + rate + secretKey);
		string post_url = "http://www.game-server.example/addToMap.php?Name="+ WWW.EscapeURL(name) + "&Column=" + columnName + "&Value="+value + "&hash="+hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the rate: " + hs_post.error);
		} else{
			mapReady=false;
		}
	}

	/// <summary>
	/// Replaces money with the backend value as a whole, so money earned locally before this reply
	/// arrives is overwritten.
	/// </summary>
	public IEnumerator GetMoney() {
		value = "Money";
		myURL = "http://www.game-server.example/displayValues.php?name="+ WWW.EscapeURL(playerName) + "&value=" + value;
		moneyText.text = "Loading...";
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
			moneyText.text = "ERROR";
			
		} else {
			string mon = hs_get.text;
			print ("mon = " + mon);
			// double.Parse uses the current culture, so the reply's number format must match it.
			money = double.Parse(mon);
			moneyText.text = hs_get.text;
			numberLoaded++;
		}
	}

	/// <summary>
	/// Away-earnings are timeDiff × rate × 0.10; with timeDiff 3,600 and rate 2 that is 720. If an
	/// ad is running, the reward is skipped this once and adFinished is reset.
	/// </summary>
	public IEnumerator GetTimeDiff() {
		value = "Last";
		myURL = "http://www.game-server.example/getTimeDiff.php?name="+ WWW.EscapeURL(playerName) + "&value=" + value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			timeDiff = int.Parse(hs_get.text.Trim());
			if(adFinished){
				ActivateMessageBox("Welcome Back!, you've earned $"+(timeDiff*rate*.10).ToString("n2")+" while you were away",10);
				money = money + (timeDiff*rate*.10);
			} else adFinished = true;
		}
	}

	public IEnumerator GetRate() {
		value = "Rate";
		myURL = "http://www.game-server.example/displayValues.php?name="+ WWW.EscapeURL(playerName) + "&value=" + value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			rate = float.Parse(hs_get.text.Trim());
			numberLoaded++;
			// Setting oldRate here makes the first 20-second check compare against the loaded
			// rate.
			oldRate = rate;
		}
	}

	public IEnumerator GetNetWorth() {
		value = "NetWorth";
		myURL = "http://www.game-server.example/displayValues.php?name="+ WWW.EscapeURL(playerName) + "&value=" + value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			netWorth = double.Parse(hs_get.text.Trim());
			print ("screen single, after getting data rate is :" + rate);
			numberLoaded++;
		}
	}

	public IEnumerator GetLevel() {
		value = "Level";
		myURL = "http://www.game-server.example/displayValues.php?name="+ WWW.EscapeURL(playerName) + "&value=" + value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			level = int.Parse(hs_get.text.Trim());
			numberLoaded++;
		}
	}

	public IEnumerator GetBailouts() {
		value = "Bailouts";
		myURL = "http://www.game-server.example/displayValues.php?name="+ WWW.EscapeURL(playerName) + "&value=" + value;
		bailoutsText.text = "Loading...";
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			bailouts = int.Parse(hs_get.text.Trim());
			bailoutsText.text = hs_get.text;
			numberLoaded++;
		}
	}

	/// <summary>
	/// Mirrors the count into the PlayerPrefs key clicks; this load does not count toward
	/// numberLoaded.
	/// </summary>
	public IEnumerator GetAdClicks() {
		value = "Adclicks";
		myURL = "http://www.game-server.example/displayValues.php?name="+ WWW.EscapeURL(playerName) + "&value=" + value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			adClicks = int.Parse(hs_get.text.Trim());
			PlayerPrefs.SetInt("clicks",adClicks);
		}
	}

	/// <summary>
	/// Reads one item column into quantity; a successful AddItem resets quantity to 0.
	/// </summary>
	public IEnumerator GetItem(string itemName) {
		value = itemName;
		myURL = "http://www.game-server.example/getItem.php?name="+ WWW.EscapeURL(playerName) + "&column=" + value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			quantity = int.Parse(hs_get.text.Trim());
		}
	}
	
	/// <summary>
	/// Hex-encodes each hash byte with Convert.ToString in base 16, padding each to two digits so a
	/// byte of 10 becomes 0a rather than a. Sixteen bytes give 32 lowercase characters, so the
	/// final pad adds nothing.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// Picking square Ground37 completes tutorial stage 3. The square is kept in squareName so that
	/// InactivateConfirmPanel can tint it after a confirmed placement.
	/// </summary>
	public void ActivateConfirmPanel(string nameOfGameObject) {
		if (nameOfGameObject == "Ground37") {
			PlayerPrefs.SetString ("ArrowDown", "ArrowDown");
		}
			confirmPanel.SetActive (true);
			confirmPanel.GetComponentInChildren<Text> ().text = "Are you sure you want to place it here?";
			squareName=nameOfGameObject;
	}

	/// <summary>
	/// Pays sellingBuildingAmount (80% of price), removes the full price from net worth and adds
	/// the refund back, and removes price / dividingRate from rate. For a Farm: money +40,000, net
	/// worth −50,000 + 40,000 = −10,000, rate −2.5.
	/// </summary>
	public void SellBuilding(){

		PlayerPrefs.SetString ("ActionArrowLeft", "ActionArrowLeft");
		money = money + sellingBuildingAmount;
		netWorth = netWorth - sellingBuildingAmount/.8f + sellingBuildingAmount;
		moneyAnimator.SetTrigger("Blink");
		sellingRate = sellingBuildingAmount / .8f / dividingRate;
		rate = rate - sellingRate;
		ActivateMessageBox ("You just sold a business! Money: " + sellingBuildingAmount.ToString ("n0") + " Rate: -" + sellingRate.ToString ("n2"),10);
		// Clears the local building and square keys and the upgrade flag, then the backend item
		// and map cell.
		PlayerPrefs.SetString (sellingBuilding, "");
		PlayerPrefs.SetInt (sellingBuilding +"Upgrade", 0);
		PlayerPrefs.SetString (sellingBuildingSquare, "");
		StartCoroutine (AddItem (playerName, sellingBuilding, 0));
		StartCoroutine (AddToMap (playerName, sellingBuildingSquare, ""));
		print (sellingGameObject);
		// The object is deactivated first because Destroy takes effect at frame end and
		// GameObject.Find skips inactive objects, so the check below sees only the remaining
		// copies.
		sellingGameObject.SetActive (false);
		Destroy (sellingGameObject);
		print(sellingBuildingSquare);
		if (!GameObject.Find (sellingBuilding)) {
			PlayerPrefs.SetInt (sellingBuilding +"Insurance", 0);
		}
		// Marks the square as empty so it can be built on again.
		GameObject.Find (sellingBuildingSquare).GetComponent<LoadSector> ().isEmpty = true;
		selling = false;
		isConfirmed = false;
	}

	/// <summary>
	/// Setting selling makes the next Confirm go to SellBuilding; the 80% refund it will pay is
	/// computed and shown here.
	/// </summary>
	public void ActivateConfirmPanelForBuildingSale(){
		PlayerPrefs.SetString ("ActionArrowRight", "ActionArrowRight");
		confirmPanel.SetActive (true);
		selling = true;
		print ("building being sold: is " + sellingBuilding);
		sellingBuildingAmount = ReturnCost (sellingBuilding);
		sellingBuildingAmount =  sellingBuildingAmount * .8f;
		confirmPanel.GetComponentInChildren<Text> ().text = "Are you sure you want to sell this building? You will get "+ sellingBuildingAmount.ToString("n0") +" back";
	}

	/// <summary>
	/// Searches the keys in order; an unknown or null key returns 0, which makes sale, upgrade and
	/// insurance cost nothing.
	/// </summary>
	public float ReturnCost(string building){
		print ("return cost called");
		print (itemArray.Length);
		for(int i = 0; i < itemArray.Length; i++)
		  {
			print (itemArray[i]);
			if(building == itemArray[i]){
				return itemCostArray[i];
			}
		  }
		return 0;
	}

	/// <summary>
	/// Tints the square with the shared color only after a confirmed placement, and not during a
	/// sale.
	/// </summary>
	public void InactivateConfirmPanel() {
		confirmPanel.SetActive(false);
		if(selling == false && isConfirmed == true){
			GameObject.Find(squareName).GetComponent<SpriteRenderer>().color = color;
			print(squareName);
			print(color.ToString());
		}
	}

	/// <summary>
	/// Clears both flags, so a later Confirm neither sells nor counts as a placement.
	/// </summary>
	public void InactivateConfirmPanelByNo(){
		confirmPanel.SetActive (false);
		selling = false;
		isConfirmed = false;
	}

	/// <summary>
	/// Completes tutorial stage 4 and sets isConfirmed. During a sale it sells at once; otherwise
	/// the placement flow reads isConfirmed.
	/// </summary>
	public void Confirm(){
		print ("location confirmed");
		isConfirmed = true;
		PlayerPrefs.SetString("ArrowLeft","ArrowLeft");
		if (selling == true) {
			print ("sell building called");
			SellBuilding();
		}
	}

	/// <summary>
	/// Clears the chosen building in ChooseBuilding only when an active Buildings Panel is found,
	/// and stores that lookup in buildingPanel.
	/// </summary>
	public void ResetBuilding(){
		buildingPanel = GameObject.Find ("Buildings Panel");
		if (buildingPanel) {
			print ("reset should be called");
			ChooseBuilding.currentBuilding = null;
			ChooseBuilding.currentBuildingCost = 0;
			ChooseBuilding.currentBuildingRate = 0;
			isConfirmed = false;
		}
	}

	/// <summary>
	/// buildingsDB is null while the request is in flight and stays null after an error.
	/// </summary>
	public IEnumerator FillMap() {
		buildingsDB = null;
		myURL = "http://www.game-server.example/fillMap.php?name=" + WWW.EscapeURL(playerName);
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
			
		} else {
			buildingsDB = hs_get.text.Split(delimits);
			numberLoaded++;
		}
	}

	/// <summary>
	/// messageArray is null until the reply arrives, so Update cannot show an old message
	/// meanwhile. An empty reply splits into one empty token, below the three needed.
	/// </summary>
	public IEnumerator GetMessage() {
		messageArray = null;
		myURL = "http://www.game-server.example/displayValues.php?name=" + WWW.EscapeURL(playerName) + "&value=Message";
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			messageArray = hs_get.text.Split(delimits);
			print ("messageArray has "+ messageArray.Length + " elements");
			numberLoaded++;
		}
	}

	public IEnumerator GetReferred() {
		myURL = "http://www.game-server.example/displayValues.php?name=" + WWW.EscapeURL(playerName) + "&value=Referred";
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null)
		{
			print("There was an error getting data " + hs_get.error);
		} else {
			string referred = hs_get.text;
			// Any reply longer than one character is taken as the referring friend's name. 250,000
			// is granted, Referred is stored so Start stops asking, and the backend field is
			// blanked.
			if(referred.Length > 1){
					PlayerPrefs.SetInt ("Referred",1);
					money = money + 250000;
					StartCoroutine(AddReferredBlank(playerName));
					ActivateAdhocPanel("Congratulations! Your friend " + referred +" has sent you $250,000", false, true, false);
			}
		}
	}

	IEnumerator AddReferredBlank(string name){ 
		string post_url = "http://www.game-server.example/addReferredBlank.php?Name="+ WWW.EscapeURL(name) + "&referred=";
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the referred: " + hs_post.error);
		} 
	}
	/// <summary>
	/// Sends the friend's name as this player's referrer unless it equals playerName. Both branches
	/// hide the gift and refer sections and show a response.
	/// </summary>
	public void AddRef(){
		string friendStr = friend.text;
		if (friendStr != playerName) {
			StartCoroutine(AddReferrer(friendStr));
			GameObject.Find ("Gift Section").SetActive(false);
			GameObject.Find ("Refer Section").SetActive(false);
			GameObject.Find ("Response Section").GetComponentInChildren<Text>().text = "Thanks, we've sent the gift to your friend. They will be well pleased!";
		} else {
			GameObject.Find ("Gift Section").SetActive(false);
			GameObject.Find ("Refer Section").SetActive(false);
			GameObject.Find ("Response Section").GetComponentInChildren<Text>().text = "Can't refer yourself buddy!";
		}

	}

	IEnumerator AddReferrer(string name){ 
		string post_url = "http://www.game-server.example/setReferrer.php?referrer="+ WWW.EscapeURL(name) + "&name=" + WWW.EscapeURL(playerName);
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the referrer: " + hs_post.error);
		} else {
			if (
				GameObject.Find ("Gift Section")) {
				GameObject.Find ("Gift Section").SetActive(false);
			}
			// Stored only after the backend accepted the referrer.
			PlayerPrefs.SetString ("Referrer", name);
		}
	}

	/// <summary>
	/// Blanks the player's backend message; NullifyMessage calls it.
	/// </summary>
	IEnumerator AddMessage(string name){ 
		string post_url = "http://www.game-server.example/addMessageBlank.php?Name="+ WWW.EscapeURL(name) + "&message=";
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the message: " + hs_post.error);
		} 
	}

	public void Refer(){
		// Treats the unchanged placeholder text as no email; any other text, even empty, is sent.
		if (referEmail.text != "Enter friend's email here") {
			string email = referEmail.text;
			StartCoroutine (ReferFriend (email));
			GameObject.Find ("Gift Section").SetActive(false);
			GameObject.Find ("Refer Section").SetActive(false);
			GameObject.Find ("Response Section").GetComponentInChildren<Text>().text = "Thanks, we've sent the invite to your friend. Once they join they will need to enter your name to send $250K ingame money your way.";
		} else {
			GameObject.Find ("Gift Section").SetActive(false);
			GameObject.Find ("Refer Section").SetActive(false);
			GameObject.Find ("Response Section").GetComponentInChildren<Text>().text = "Please enter a valid email.";
		}
	}

	IEnumerator ReferFriend(string email){ 
		string post_url = "http://www.game-server.example/mailFriend.php?em="+ WWW.EscapeURL(email) + "&name=" + WWW.EscapeURL(playerName);
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error referring friend: " + hs_post.error);
		} 
	}

	/// <summary>
	/// Sends the provider and registration id with the current playerName, which is still empty if
	/// registration arrives before an account exists.
	/// </summary>
	IEnumerator _SendRegistrationId(string providerName, string regId) {
		string post_url = "http://www.game-server.example/addRegId.php?Name="+ WWW.EscapeURL(playerName) + "&Value=" + regId + "&Provider=" + providerName;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if (hs_post.error != null) {
			print("There was an error posting the message: " + hs_post.error);
		} 
	}
}
