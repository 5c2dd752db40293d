/*
 * Runs a visit to another player's map in a Unity scene. Coroutines load both players' money, rate
 * and net worth, and the target's buildings, from a web server. The player can then take over,
 * sabotage or join a venture with a target building, each priced as a fraction of that building's
 * list cost. Money grows every frame by the rate, and both players' changed values are written
 * back through hashed requests when the visit ends, the app loses focus or it quits. Update polls
 * static flags to start server writes, and numberLoaded counts finished loads so that the loading
 * panel and offline earnings wait for six.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;
using System.Text;

public class MultiGameManager : MonoBehaviour {

	public Animator moneyAnimator;

	/// <summary>
	/// Parallel to itemCostArray: the building name at index i costs itemCostArray[i], so both
	/// arrays must keep the same 17-entry order; ReturnCost relies on this pairing.
	/// </summary>
	public static string[] itemArray = new string[]{"GasStation","Farm","SmallOffice","Windmills","TVHQ","ResidentialApartments","ResidentialHighRise","SolarField","Factory","PowerStation","Boat","Refinery","Skyscraper1","Skyscraper2","Skyscraper3","Skyscraper4","Skyscraper5"};
	/// <summary>
	/// List costs in whole money units; every action price below is a fraction of these (80%, 35%
	/// or 25%).
	/// </summary>
	public static int[] itemCostArray = new int[]{50000,50000,100000,100000,100000,300000,750000,750000,1000000,1000000,1000000,2000000,1000000,2000000,5000000,10000000,20000000};

	public static string squareName;
	public static Color color;
	public string myURL;
	public GameObject messageBox, confirmPanel, goBackPanel, buildingPanel, loadingPanel, adPanel, adhocPanel, playerNameText;
	private int numberOfClicks;

	public static bool itemReady;
	public static bool mapReady;

	public static string sellingBuilding, targetPlayerName;
	public string tentativeName, value;
	public static GameObject sellingGameObject;
	public float sellingBuildingAmount, sellingRate;
	public string sellingBuildingSquare;

	public bool resetGame;


	public static string itemName, sqName, mapName;
	public double money, targetMoney, targetNetWorth;
	public int timeDiff;
	public float rate;
	private double netWorth;
	public int bailouts, level, adClicks, quantity;
	private int numberLoaded;
	/// <summary>
	/// Converts a money amount into a rate change: an amount of 800,000 divided by 20000 adds or
	/// removes 40 of rate.
	/// </summary>
	public static float dividingRate = 20000;

	public Text moneyText, bailoutsText, rateText;
	public InputField inputNameField;
	public GameObject userNamePanel, actionPanel;

	/// <summary>
	/// Holds one entry per map square of the target, in the order FillMap received them; an empty
	/// entry keeps its index so later squares line up with their Ground number.
	/// </summary>
	public static string[] targetBuildingsDB = new string[]{};
	
	public static bool removeSold = false;
	public static bool selling = false;
	public static bool isConfirmed = false;

	private bool unique, isDone, addingUser;

	public static string playerName;
	 

	public float targetRate;
	public bool isInsured;
	private bool gotItemInsurance;

	/// <summary>
	/// Space, newline and tab separate the target's map entries in the server reply to FillMap.
	/// </summary>
	private char[] delimits = {' ', '\n', '\t'};

	/// <summary>
	/// Time.time of the last text refresh in Update; the money, bailouts and rate texts are redrawn
	/// at most every four seconds.
	/// </summary>
	public float lastUpdate = 0;
	public float lastLongUpdate = 0;

	private string secretKey = "mySecretKey";
	public string addValueURL = "http://game-server.example/"; 
	private bool adFinished = true;

	void Awake(){
		// Restores the saved player name before Start runs, so Start can decide whether to load
		// the game.
		if(PlayerPrefs.GetString("pName")!=null&&PlayerPrefs.GetString("pName")!=string.Empty){
			playerName = PlayerPrefs.GetString("pName");
		}
	}

	void Start () {
		gotItemInsurance = false;
		tentativeName = null;

		// The visited player is read from PlayerPrefs under "target"; all Get/Add calls for the
		// target use this name.
		targetPlayerName = PlayerPrefs.GetString("target").Trim();
		Advertisement.Initialize("GAME_ID_PLACEHOLDER",false);

		// Loading only starts for a known player; without a name none of the requests below run
		// and Update skips the money logic.
		if(playerName != null && playerName != string.Empty){
			loadingPanel.SetActive(true);
			print("loading game");
			print("Multi Start: "+PlayerPrefs.GetString("NetWorth"));
			StartCoroutine(this.GetMoney());
			StartCoroutine(this.GetBailouts());
			StartCoroutine(this.GetLevel());
			StartCoroutine(this.GetNetWorth());
			StartCoroutine(this.GetRate());
			StartCoroutine(this.FillMap());
			StartCoroutine(this.GetAdClicks());
			StartCoroutine(this.GetTimeDiff());
			StartCoroutine(this.AddOnline(playerName,1));
			StartCoroutine(this.GetTargetMoney());
			StartCoroutine(this.GetTargetRate());
			StartCoroutine(this.GetTargetNetWorth());
			// Each coroutine yields on its web request first, so at this point none of them has
			// returned; Update hides the panel once the count reaches six.
			if(numberLoaded>=6){
				loadingPanel.SetActive(false);
				print("game loaded");
			}
		}
		moneyAnimator = GameObject.Find("MoneyText").GetComponent<Animator>();


	}//start
	
	// Update is called once per frame
	void Update () {
		// Six is the number of loads that increment numberLoaded and are started from Start:
		// money, bailouts, level, net worth, rate and the map.
		if(numberLoaded>=6){
			loadingPanel.SetActive(false);
		}
		// While set, this clears the stored name every frame, which also stops the money and
		// display branch below.
		if(resetGame){
			playerName = null;
			PlayerPrefs.SetString("pName",playerName);
		}
		if(playerName!=null&&playerName!=string.Empty){
			// Formats money in three bands, e.g. 2,500,000 shows as "2.50Mill" and 1,234,567,890
			// as "1.23Bill"; below a million it shows the whole number with separators.
			if(Time.time-lastUpdate>=4){
				double shownMoney = money;
				if(money>=1000000000){
					shownMoney = shownMoney/1000000000;
					moneyText.text = (shownMoney.ToString("n2")+"Bill");
				}else if(money>=1000000){
					shownMoney = shownMoney/1000000;
					moneyText.text = (shownMoney.ToString("n2")+"Mill");
				}else{
					moneyText.text = (money.ToString("n0"));
				}

				bailoutsText.text = (bailouts.ToString());
				rateText.text = (rate.ToString("n2"));
				lastUpdate = Time.time;
			}
			// Runs every frame, so money rises by the full rate once per frame rather than per
			// second.
			calcMoney();
		}
		// Stays set until AddItem's request succeeds, so a request is started every frame until
		// then.
		if(itemReady){
			print(itemName+ " called from if item ready");
			if(itemName!=null){
				// Quantity 100 is the plain owned value; GetMultiItem treats only values above 100
				// as insured.
				StartCoroutine(this.AddItem(playerName,itemName,100));
			}
		}
		// Clears the sold building on the server in two places, item count 0 and an empty map
		// square, then reloads the map; the fields are reset at once so this runs once per flag.
		if(removeSold){
			isConfirmed = false;
			StartCoroutine(this.AddItem(playerName,sellingBuilding,0));
			StartCoroutine(this.AddToMap(playerName,mapName,string.Empty));
			StartCoroutine(this.FillMap());
			sellingBuilding = null;
			mapName = null;
			removeSold = false;

		}
		// Like itemReady, mapReady is cleared only inside AddToMap after a successful request, so
		// the write and map reload repeat each frame until one succeeds.
		if(mapReady){
			StartCoroutine(this.AddToMap(playerName,mapName,itemName));
			StartCoroutine(this.FillMap());
			
			
		}
			
	}//update

	/// <summary>
	/// The box hides itself after dur seconds through Invoke.
	/// </summary>
	public void ActivateMessageBox(string message, int dur = 10){
		messageBox.SetActive(true);
		messageBox.GetComponentInChildren<Text>().text = message;
		Invoke("InactivateMessageBox",dur);
	}

	private void MakeInteractable(){
		// Re-enables the three action buttons that ActivateActionPanel disables for its first
		// second.
		GameObject.Find("TakeOverOption").GetComponent<Button>().interactable = true;
		GameObject.Find("SabotageOption").GetComponent<Button>().interactable = true;
		GameObject.Find("JointVentureOption").GetComponent<Button>().interactable = true;

	}

	/// <summary>
	/// Prepares an action on one target building: stores the building, square and object in fields
	/// that TakeOver, Sabotage, JointVenture and the other actions read later. Example with a
	/// Factory (1,000,000): take over 800,000, sabotage 350,000, joint venture 250,000; each price
	/// turns red when it exceeds money.
	/// </summary>
	public void ActivateActionPanel(GameObject sellGameObject, string buildingName, string squareName){
		actionPanel.SetActive(true);

		// The buttons are blocked for one second so a click cannot reach an action before the
		// panel is set up.
		GameObject.Find("TakeOverOption").GetComponent<Button>().interactable = false;
		GameObject.Find("SabotageOption").GetComponent<Button>().interactable = false;
		GameObject.Find("JointVentureOption").GetComponent<Button>().interactable = false;
		Invoke("MakeInteractable",1);


		selling = false;
		isConfirmed = false;
		sellingBuilding = buildingName;
		

		sellingBuildingSquare = squareName;
		sellingGameObject = sellGameObject;
		// Started before the next line but yields on its request, so the building's own isInsured
		// flag is used first and the server's answer overwrites it when it arrives.
		StartCoroutine(this.GetMultiItem(sellingBuilding));
		isInsured = sellGameObject.GetComponent<MultiBuilding>().isInsured;


		GameObject.Find("ActionImage").GetComponent<Image>().sprite = sellingGameObject.GetComponent<SpriteRenderer>().sprite;

		GameObject.Find("TakeOverText").GetComponent<Text>().text = ("Take over this business for: "+(ReturnCost(buildingName)*0.8).ToString("n0"));
		if(ReturnCost(buildingName)*0.8>money){
			GameObject.Find("TakeOverText").GetComponent<Text>().color = Color.red;
		}else{
			GameObject.Find("TakeOverText").GetComponent<Text>().color = Color.black;		
		}
		GameObject.Find("SabotageText").GetComponent<Text>().text = ("Sabotage this business for: "+(ReturnCost(buildingName)*0.35).ToString("n0"));
		if(ReturnCost(buildingName)*0.35>money){
			GameObject.Find("SabotageText").GetComponent<Text>().color = Color.red;
		}else{
			GameObject.Find("SabotageText").GetComponent<Text>().color = Color.black;		
		}
		GameObject.Find("JointVentureText").GetComponent<Text>().text = ("Do a joint venture for: "+(ReturnCost(buildingName)*0.25).ToString("n0"));
		if(ReturnCost(buildingName)*0.25>money){
			GameObject.Find("JointVentureText").GetComponent<Text>().color = Color.red;
		}else{
			GameObject.Find("JointVentureText").GetComponent<Text>().color = Color.black;		
		}

	}
	
	/// <summary>
	/// Exits early without GoBack when funds are short; otherwise GoBack runs in both the insured
	/// and uninsured branch.
	/// </summary>
	public void TakeOver(){
		print("Insurance: "+isInsured);
		if(ReturnCost(sellingBuilding)*0.80>money){
			ActivateMessageBox("Sorry you don't have enough money for this",10);
			return;
		}
		else if(!isInsured){
			GameObject.Find("Action Panel").SetActive(false);
			// The 80% price moves from this player to the target: money and net worth drop here,
			// while the target's money and net worth rise by the same amount.
			money = money - (ReturnCost(sellingBuilding)*0.8);
			netWorth = netWorth - (ReturnCost(sellingBuilding)*0.8);
			targetMoney = targetMoney + (ReturnCost(sellingBuilding)*0.8);
			targetNetWorth = targetNetWorth + (ReturnCost(sellingBuilding)*0.8);
			// The price also shifts rate, e.g. a Factory gives 800,000 / 20000 = 40 rate to this
			// player and takes 40 from the target.
			rate = rate + (ReturnCost(sellingBuilding)*0.8f)/dividingRate;
			targetRate = targetRate - (ReturnCost(sellingBuilding)*0.8f)/dividingRate;
			// Removes the building from the target on the server (item count 0, empty map square)
			// and from the shown map.
			StartCoroutine(this.AddItem(targetPlayerName,sellingBuilding,0));
			StartCoroutine(this.AddToMap(targetPlayerName,sellingBuildingSquare, string.Empty));

			GameObject.Find(sellingBuildingSquare).GetComponent<MultiLoadSector>().RemoveBuilding();

			ActivateMessageBox(targetMoney.ToString(),10);
			ActivateMessageBox("You took over a business! Well done!",10);
			StartCoroutine(this.AddMessage(targetPlayerName,"TakeOver",playerName,sellingBuilding,sellingBuildingSquare));
			GameObject.Find("MoneyText").GetComponent<Animator>().SetTrigger("Blink");
			GameObject.Find("RateText").GetComponent<Animator>().SetTrigger("Blink");
		}else{
			ActivateMessageBox("You spent a lot of money ("+(ReturnCost(sellingBuilding)*0.8).ToString("n2")+") but management of the business succeeded in fighting off your take over bid.",10);
			
			// An insured target keeps its building, and only this player's money is charged; net
			// worth and rates stay unchanged.
			money = money - (ReturnCost(sellingBuilding)*0.8);
		}
		GoBack();
	}//takeover

	/// <summary>
	/// Like TakeOver at 35% of the cost, but the target loses only rate; no money, net worth or
	/// building moves to anyone.
	/// </summary>
	public void Sabotage(){
		print("Insurance: "+isInsured);
		if(ReturnCost(sellingBuilding)*0.35>money){
			ActivateMessageBox("Sorry you don't have enough money for this",10);
			return;
		}
		else if(!isInsured){
			GameObject.Find("Action Panel").SetActive(false);
			money = money - (ReturnCost(sellingBuilding)*0.35);
			netWorth = netWorth - (ReturnCost(sellingBuilding)*0.35);
			rate = rate + (ReturnCost(sellingBuilding)*0.35f)/dividingRate;
			targetRate = targetRate - (ReturnCost(sellingBuilding)*0.35f)/dividingRate;
			ActivateMessageBox("You sabotaged a business! How could you?!",10);
			StartCoroutine(this.AddMessage(targetPlayerName,"Sabotage",playerName,sellingBuilding,sellingBuildingSquare));
			StartCoroutine(this.AddVisited(targetPlayerName));
			GameObject.Find("MoneyText").GetComponent<Animator>().SetTrigger("Blink");
			GameObject.Find("RateText").GetComponent<Animator>().SetTrigger("Blink");
		}else{
			ActivateMessageBox("You spent a lot of money ("+(ReturnCost(sellingBuilding)*0.35).ToString("n2")+") but failed because the business was insured",10);
			
			money = money - (ReturnCost(sellingBuilding)*0.35);
		}
		GoBack();
	}//sabotage
	
	/// <summary>
	/// No insurance check applies here: both players gain the same rate, e.g. a Factory costs
	/// 250,000 and adds 12.5 rate to each. GoBack runs only when the venture is paid.
	/// </summary>
	public void JointVenture(){
		if(ReturnCost(sellingBuilding)*0.25>money){
			ActivateMessageBox("Sorry you don't have enough money for this",10);
		}else{
			GameObject.Find("Action Panel").SetActive(false);
			money = money - (ReturnCost(sellingBuilding)*0.25);
			netWorth = netWorth - (ReturnCost(sellingBuilding)*0.25);
			rate = rate + (ReturnCost(sellingBuilding)*0.25f)/dividingRate;
			targetRate = targetRate + (ReturnCost(sellingBuilding)*0.25f)/dividingRate;
			ActivateMessageBox("You entered a Joint Venture increasing your earnings rate by: "+(ReturnCost(sellingBuilding)*0.25f)/dividingRate,10);
			StartCoroutine(this.AddMessage(targetPlayerName,"JointVenture",playerName,sellingBuilding,sellingBuildingSquare));
			StartCoroutine(this.AddVisited(targetPlayerName));
			GameObject.Find("MoneyText").GetComponent<Animator>().SetTrigger("Blink");
			GameObject.Find("RateText").GetComponent<Animator>().SetTrigger("Blink");
			GoBack();
		}
	}//jointventure
	public void ActivateAdPanel(){
		adPanel.SetActive(true);
		// The reward grows with each finished ad: the stored click count, at least 1, times 20000,
		// e.g. 3 clicks offer $60,000.
		adClicks = PlayerPrefs.GetInt("clicks");
		if(adClicks < 1){
			adClicks = 1;
		}
		adPanel.GetComponentInChildren<Text>().text = "Watch an Ad to get $"+(adClicks*dividingRate).ToString("n0");
	}//activatead
	
	public void ActivateAdhocPanel(string text, bool activateImage = false, bool activateYes = true, bool activateNo = true){
		adhocPanel.SetActive(true);
		adhocPanel.transform.Find("adhocImage").gameObject.SetActive(activateImage);
		adhocPanel.GetComponentInChildren<Text>().text = text;
		adhocPanel.transform.Find("adhoc - NO").gameObject.SetActive(activateNo);
		adhocPanel.transform.Find("adhoc - YES").gameObject.SetActive(activateYes);
	}//activateadhoc

	/// <summary>
	/// An empty zone is turned into null so the ad library uses its default placement; nothing is
	/// shown when that zone is not ready.
	/// </summary>
	public void ShowAd(string zone = ""){
		if(string.Equals(zone,string.Empty)){
			zone = null;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackhandler;
		adFinished = false;
		if(Advertisement.isReady(zone)){
			Advertisement.Show(zone,options);
		}
	}
	/// <summary>
	/// Pays only for a finished ad, then raises the click count so the next reward is 20000 larger,
	/// and stores it under the same "clicks" key that ActivateAdPanel reads.
	/// </summary>
	private void AdCallbackhandler(ShowResult result){
		switch(result){
		case ShowResult.Finished:
			print("Reward");
			money = money + adClicks*dividingRate;

			ActivateAdhocPanel("Good Job! you earned: $"+(adClicks*dividingRate).ToString("n0"),false,true,false);
			adClicks++;
			PlayerPrefs.SetInt("clicks",adClicks);

			Debug.Log("Ad finished reward player");
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped Don't reward player");
			break;
		case ShowResult.Failed:
			Debug.Log("Ad failed don't reward player");
			break;
		}//switch
	}//callback
	/// <summary>
	/// Ends the visit: takes a 3% fee (1,000,000 becomes 970,000), pushes this player's money, net
	/// worth and rate, then calls LoadLanding after five seconds.
	/// </summary>
	private void GoBack(){
		goBackPanel.SetActive(true);
		goBackPanel.GetComponentInChildren<Text>().text = "Going back in a few seconds...Your account has been deducted a 3% visitation fee. Thank you for visiting!";
		money -= money*3f/100f;
		StartCoroutine(this.AddMoney(playerName,money));
		StartCoroutine(this.AddNetWorth(playerName,netWorth));
		StartCoroutine(this.AddRate(playerName,rate));
		Invoke("LoadLanding",5);
	}

	/// <summary>
	/// Charges 35% of the building cost and adds the same amount divided by dividingRate to the
	/// rate; the upgrade mark is kept only in PlayerPrefs under the building name plus "Upgrade".
	/// </summary>
	public void UpgradeBuilding(){
		if(ReturnCost(sellingBuilding)*0.35>money){
			ActivateMessageBox("Sorry you don't have enough money for this",10);
		}else{
			PlayerPrefs.SetInt(sellingBuilding+"Upgrade",1);
			money = money - (ReturnCost(sellingBuilding)*0.35);
			moneyAnimator.SetTrigger("Blink");
			rate = rate + (ReturnCost(sellingBuilding)*0.35f)/dividingRate;
			ActivateMessageBox("You have upgraded the building. Money: -"+(ReturnCost(sellingBuilding)*0.35).ToString("n2")+" Rate: +"+(ReturnCost(sellingBuilding)*0.35/dividingRate).ToString("n2"),10);
		}
	}//upgradebuilding

	/// <summary>
	/// The PlayerPrefs mark under the building name plus "Insurance" blocks buying twice.
	/// </summary>
	public void InsureBuilding(){
		if(PlayerPrefs.GetInt(sellingBuilding+"Insurance")==1){
			ActivateMessageBox("You have already insured this building.",10);
		}
		else if(ReturnCost(sellingBuilding)*0.25>money){
			ActivateMessageBox("Sorry you don't have enough money for this",10);
		}else{
			GameObject.Find("Action Panel").SetActive(false);
			PlayerPrefs.SetInt(sellingBuilding+"Insurance",1);
			money = money - (ReturnCost(sellingBuilding)*0.25);
			moneyAnimator.SetTrigger("Blink");
			ActivateMessageBox("You have purchased insurance. Money: -"+(ReturnCost(sellingBuilding)*0.25).ToString("n2"),10);
			// Item value 200 on the server marks the building insured, since GetMultiItem reads
			// values above 100 as insured.
			StartCoroutine(this.AddItem(playerName,sellingBuilding,200));
		}
	}//insure building
	public void InActivateActionPanel(){
		actionPanel.SetActive(false);
	}
	private void InactivateMessageBox(){
		messageBox.SetActive(false);
	}//inactmsgbox
	/// <summary>
	/// Stores the item and target square that Update's itemReady and mapReady branches send to the
	/// server.
	/// </summary>
	public void ItemAndMap(string item, string map){
		itemName = item;
		mapName = map;
	}

	/// <summary>
	/// Writes both players' values before leaving for the "Landing" scene; the target's money and
	/// rate are sent only when above zero, its net worth always.
	/// </summary>
	public void LoadLanding(){
		StartCoroutine(this.AddMoney(playerName,money));
		print("screen multiplayer, rate is :"+rate);
		StartCoroutine(this.AddRate(playerName,rate));
		StartCoroutine(this.AddBailouts(playerName,bailouts));
		StartCoroutine(this.AddNetWorth(playerName,netWorth));
		if(targetMoney>0)
			StartCoroutine (this.AddMoney(targetPlayerName,targetMoney));
		StartCoroutine( this.AddVisited(targetPlayerName));
		if(targetRate>0)
			StartCoroutine (this.AddRate(targetPlayerName,targetRate));
		StartCoroutine (this.AddNetWorth(targetPlayerName,targetNetWorth));
		Application.LoadLevel("Landing");
	}
	
	
	

	/// <summary>
	/// The server answers 111 when the name was created; only then is the name stored in
	/// PlayerPrefs and the name panel closed. The reply must be an integer, or int.Parse throws.
	/// </summary>
	public IEnumerator AddUser(string tentUser){

		addingUser = true;

		myURL = "http://game-server.example/addUser.php?Name="+WWW.EscapeURL(tentUser);
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		} else if(int.Parse(hs_get.text)==111){
			print("user created");
			playerName = tentUser;
			tentUser = null;
			userNamePanel.SetActive(false);
			PlayerPrefs.SetString("pName",playerName);

		}else{
			print("user not created");
		}

	}//adduser
	/// <summary>
	/// A reply of 1 means the name is already taken. isDone is set even after a request error, in
	/// which case unique keeps its earlier value.
	/// </summary>
	public IEnumerator GetUser(string tentUser){
		value = "Money";
		myURL = "http://game-server.example/checkUser.php?Name="+ WWW.EscapeURL(tentUser) + "&Value=" + value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			print (hs_get.text);
			if((int.Parse(hs_get.text))==1){
				print ("not unique");
				unique = false;
				
			}else{
				print ("unique");
				unique = true;
				
			}
		}//else
		isDone = true;
	}//getuser
	/// <summary>
	/// Asks the server for a target, sending this player's net worth; the reply "NOUSER" means none
	/// was found, any other text is taken as the target's name.
	/// </summary>
	public IEnumerator GetTargetUser(){
		myURL = "http://game-server.example/getTarget.php?networth="+netWorth+"&Value="+WWW.EscapeURL(playerName);
		moneyText.text = "Loading...";
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
			moneyText.text = "ERROR";
		}else if(hs_get.text == "NOUSER"){
			ActivateMessageBox("No user found",10);
		}else{
			targetPlayerName = hs_get.text;
			playerNameText.GetComponent<Text>().text = targetPlayerName;
			numberLoaded++;
		}
	}
	public double ReturnMoney(){
		return money;
	}
	public int ReturnBailouts(){
		return bailouts;
	}//returnbais

	/// <summary>
	/// Negative money and rate are raised to zero before the rate is added, so this frame's gain is
	/// never negative.
	/// </summary>
	private void calcMoney(){
		if(money<=0){
			money = 0;
		}
		if(rate<=0){
			rate = 0;
		}
		money += rate;
	}//calcmoney
	public void AssignTentativeName(){
		tentativeName = inputNameField.text;
	}
	/// <summary>
	/// Losing focus saves every stat and marks the player offline (0); regaining focus reloads the
	/// time difference, which adds offline earnings.
	/// </summary>
	void OnApplicationFocus(bool focusStatus){
		if(!focusStatus){
			StartCoroutine(this.AddMoney(playerName,money));
			StartCoroutine(this.AddRate(playerName,rate));
			StartCoroutine(this.AddBailouts(playerName,bailouts));
			StartCoroutine(this.AddNetWorth(playerName,netWorth));
			StartCoroutine(this.AddLevel(playerName,level));
			StartCoroutine(this.AddAdClicks(playerName,adClicks));
			StartCoroutine(this.AddOnline(playerName,0));
		}else{
			StartCoroutine(this.GetTimeDiff());
		}//else
	}//appfocus
	/// <summary>
	/// Sends the same writes as losing focus, including the offline mark.
	/// </summary>
	void OnApplicationQuit()
	{
		StartCoroutine(this.AddMoney(playerName,money));
		StartCoroutine(this.AddRate(playerName,rate));
		StartCoroutine(this.AddBailouts(playerName,bailouts));
		StartCoroutine(this.AddNetWorth(playerName,netWorth));
		StartCoroutine(this.AddLevel(playerName,level));
		StartCoroutine(this.AddAdClicks(playerName,adClicks));
		StartCoroutine(this.AddOnline(playerName,0));
	}//appquit

	/// <summary>
	/// Sends the event as one text joined by underscores, e.g.
	/// "TakeOver_&lt;actor&gt;_Factory_Ground3", to the target's messages.
	/// </summary>
	private IEnumerator AddMessage(string name, string action, string actor, string business, string square){
		string post_url = "http://game-server.example/addMessage.php?Name=" + WWW.EscapeURL(name) +"&message="+ WWW.EscapeURL(action + "_" +actor+ "_" +business+ "_" +square);
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the message: " + hs_post.error);
		}//fi
	}
	
	/// <summary>
	/// Caps money at 10^12 before sending. The hash covers the name, the value's text and the key,
	/// in the same order the server gets them.
	/// </summary>
	private IEnumerator AddMoney(string name, double money){
if(money>1000000000000){
	money = 1000000000000;
}
		string hash = Md5Sum(name+money+secretKey);
		string post_url = "http://game-server.example/addMoney.php?Name=" + WWW.EscapeURL(name) + "&Value=" + money + "&hash=" + hash; 
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the money: " + hs_post.error);
		}else if(name!=targetPlayerName){

			StartCoroutine(this.AddLast(name));

		}else if(name==targetPlayerName){
			StartCoroutine(this.AddVisited(name));
		}
	}//addmoney
	
	private IEnumerator AddLast(string name){
		string post_url = "http://game-server.example/addLast.php?Name=" + WWW.EscapeURL(name);
				
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the rate: " + hs_post.error);
		}//fi
	}

	private IEnumerator AddVisited(string name){
		string post_url = "http://game-server.example/addVisited.php?Name=" + WWW.EscapeURL(name);
		
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the rate: " + hs_post.error);
		}//fi
	}
	
	
	/// <summary>
	/// Rate is capped at 9,000,000 before it is hashed and sent.
	/// </summary>
	private IEnumerator AddRate(string name, float rate){
		if(rate > 9000000)
			rate = 9000000;
		string hash = Md5Sum(name+rate+secretKey);
		string post_url = "http://game-server.example/addRate.php?Name=" + WWW.EscapeURL(name) + "&Value=" + rate + "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the rate: " + hs_post.error);
		}//fi
	}//addrate
	
	
	/// <summary>
	/// Net worth is capped at 10^12, like money.
	/// </summary>
	private IEnumerator AddNetWorth(string name, double netWorth){
		if(netWorth>1000000000000){
			netWorth = 1000000000000;
		}
		string hash = Md5Sum(name+netWorth+secretKey);
		string post_url = "http://game-server.example/addNetWorth.php?Name=" + WWW.EscapeURL(name) + "&Value=" + netWorth + "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the networth: " + hs_post.error);
		}//fi
	}//addnetworth
	
	private IEnumerator AddBailouts(string name, int bailouts){
		string hash = Md5Sum(name+bailouts+secretKey);
		string post_url = "http://game-server.example/addBailouts.php?Name=" + WWW.EscapeURL(name) + "&Value=" + bailouts+ "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the bailouts: " + hs_post.error);
		}//fi
	}
	private IEnumerator AddAdClicks(string name, int adClicks){
		string hash = Md5Sum(name+adClicks+secretKey);
		string post_url = "http://game-server.example/addAdClicks.php?Name=" + WWW.EscapeURL(name) + "&Value=" + adClicks+ "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the adclicks: " + hs_post.error);
		}//fi
	}//addadclicks
	
	private IEnumerator AddOnline(string name, int online){
		string hash = Md5Sum(name+online+secretKey);
		string post_url = "http://game-server.example/addOnline.php?Name=" + WWW.EscapeURL(name) + "&Value=" + online+ "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the online: " + hs_post.error);
		}
		
	}//add online

	private IEnumerator AddLevel(string name, int level){
		string hash = Md5Sum(name+level+secretKey);
		string post_url = "http://game-server.example/addLevel.php?Name=" + WWW.EscapeURL(name) + "&Value=" + level+ "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the level: " + hs_post.error);
		}
		
	}//add level



	/// <summary>
	/// The value sets the item's state on the server: 0 removes it, 100 owns it, 200 insures it. A
	/// successful write clears itemReady and quantity, which stops Update from repeating the call.
	/// </summary>
	private IEnumerator AddItem(string name, string columnName, int value){
		print("add item called");
		string hash = Md5Sum(name+rate+secretKey);
		string post_url = "http://game-server.example/addItem.php?Name=" + WWW.EscapeURL(name) +"&Column="+ columnName + "&Value=" + value + "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the rate: " + hs_post.error);
		}else{
			itemReady = false;
			quantity = 0;
		}//else
	}//additem

	/// <summary>
	/// An empty value clears the square; success clears mapReady so Update stops repeating the
	/// write.
	/// </summary>
	private IEnumerator AddToMap(string name, string columnName, string value){

		string hash = Md5Sum(name+rate+secretKey);
		string post_url = "http://game-server.example/addToMap.php?Name=" + WWW.EscapeURL(name) +"&Column="+ columnName + "&Value=" + value + "&hash=" + hash;
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		
		if(hs_post.error != null){
			print("There was an error posting the rate: " + hs_post.error);
		}else{
			mapReady = false;

		}//else
	}//addtomap
	
	/// <summary>
	/// Sets money from the server and counts as one of the six start loads; on error the text shows
	/// "ERROR" and the count is not raised.
	/// </summary>
	public IEnumerator GetMoney(){
		value="Money";
		myURL = "http://game-server.example/displayValues.php?name="+WWW.EscapeURL(playerName) + "&value="+ value;
		moneyText.text = "Loading...";
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
			moneyText.text = "ERROR";
		}else{
			money = double.Parse(hs_get.text);
			moneyText.text = hs_get.text;
			numberLoaded++;
		}//else
	}//getmoney

	/// <summary>
	/// Only fills targetMoney; it does not count toward numberLoaded.
	/// </summary>
	public IEnumerator GetTargetMoney(){
		value="Money";
		myURL = "http://game-server.example/displayValues.php?name="+WWW.EscapeURL(targetPlayerName) + "&value="+ value;
		moneyText.text = "Loading...";
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			targetMoney = double.Parse(hs_get.text);
		}//else
	}//gettargetmoney

	/// <summary>
	/// The server returns the time since the player's "Last" value as an integer.
	/// </summary>
	public IEnumerator GetTimeDiff(){
		value="Last";
		myURL = "http://game-server.example/getTimeDiff.php?name="+WWW.EscapeURL(playerName) + "&value="+ value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			timeDiff = int.Parse(hs_get.text);
			// Waits for the six loads of the start, money and rate among them, which would undo the earnings.
			while(numberLoaded<6){
				yield return null;
			}
			// Offline earnings are a tenth of rate per unit of time difference, e.g. 600 at rate
			// 40 gives 2,400. On later calls numberLoaded is already at least six, so this runs at
			// once.
			money = money+timeDiff*rate*0.10;
			
		}//else
	}//gettimediff

	/// <summary>
	/// Counts toward the six start loads, like GetMoney.
	/// </summary>
	public IEnumerator GetRate(){
		value ="Rate";
		myURL = "http://game-server.example/displayValues.php?name="+WWW.EscapeURL(playerName) + "&value="+ value;

		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			rate = float.Parse(hs_get.text);
			rateText.text = rate.ToString("n2");
			numberLoaded++;
		}//else
	}//getrate

	public IEnumerator GetTargetRate(){
		value ="Rate";
		myURL = "http://game-server.example/displayValues.php?name="+WWW.EscapeURL(targetPlayerName) + "&value="+ value;
		
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			targetRate = float.Parse(hs_get.text);
		}//else
	}//gettargetrate

	/// <summary>
	/// Counts toward the six start loads; this is the net worth the actions lower and GoBack sends.
	/// </summary>
	public IEnumerator GetNetWorth(){
		value = "NetWorth";
		myURL = "http://game-server.example/displayValues.php?name="+WWW.EscapeURL(playerName) + "&value="+ value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			netWorth = double.Parse(hs_get.text);
			numberLoaded++;
		}//else
	}//getnetWorth

	public IEnumerator GetTargetNetWorth(){
		value = "NetWorth";
		myURL = "http://game-server.example/displayValues.php?name="+WWW.EscapeURL(targetPlayerName) + "&value="+ value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			targetNetWorth = double.Parse(hs_get.text);
		}//else
	}//gettargetnetWorth


	/// <summary>
	/// Counts toward the six start loads.
	/// </summary>
	public IEnumerator GetLevel(){
		value ="Level";
		myURL = "http://game-server.example/displayValues.php?name="+WWW.EscapeURL(playerName) + "&value="+ value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			level = int.Parse(hs_get.text);
			numberLoaded++;
		}//else
		
	}
	
	/// <summary>
	/// Counts toward the six start loads and shows the value at once.
	/// </summary>
	public IEnumerator GetBailouts(){
		
		value ="Bailouts";
		myURL = "http://game-server.example/displayValues.php?name="+WWW.EscapeURL(playerName) + "&value="+ value;
		bailoutsText.text = "Loading...";
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			bailouts = int.Parse(hs_get.text);
			bailoutsText.text = hs_get.text;
			numberLoaded++;
		}//else
	}//getbailouts

	/// <summary>
	/// Copies the server count into PlayerPrefs so ActivateAdPanel and the ad reward use it.
	/// </summary>
	public IEnumerator GetAdClicks(){
		value = "Adclicks";
		myURL = "http://game-server.example/displayValues.php?name="+WWW.EscapeURL(playerName) + "&value="+ value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			adClicks = int.Parse(hs_get.text);
			PlayerPrefs.SetInt("clicks",adClicks);
		}
	}

	/// <summary>
	/// Asks for the target's value of this building; above 100 means insured (InsureBuilding writes
	/// 200). On a request error isInsured keeps its earlier value, and gotItemInsurance is set in
	/// either case.
	/// </summary>
	public IEnumerator GetMultiItem(string itemName){
		value = itemName;
		myURL = "http://game-server.example/getItem.php?name="+WWW.EscapeURL(targetPlayerName) + "&column="+ value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{

			print("Insure: "+hs_get.text);
			if((int.Parse(hs_get.text))>100){
				isInsured = true;
			}else{
				isInsured = false;
			}//else

		}//else
		print(isInsured);
		gotItemInsurance = true;
	}//getmultiitem

	/// <summary>
	/// Reads this player's own value of the item into quantity.
	/// </summary>
	public IEnumerator GetItem(string itemName){
		value = itemName;
		myURL = "http://game-server.example/getItem.php?name="+WWW.EscapeURL(playerName) + "&column="+ value;
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			quantity = int.Parse(hs_get.text);
		}//else
	}//getitem


	/// <summary>
	/// Returns the MD5 of the UTF-8 bytes as lowercase hex, two digits per byte; MD5 always gives
	/// 16 bytes, so the result is 32 characters before the final padding.
	/// </summary>
	public string Md5Sum(string strToEncrypt){
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		string hashString = string.Empty;
		
		for( int x=0; x < hashBytes.Length; x++){
			hashString += System.Convert.ToString(hashBytes[x],16).PadLeft(2,'0');
		}//for
		return hashString.PadLeft(32,'0');
	}

	//CONFIRMPANEL
	public void ActivateConfirmPanel (string nameOfGameObject){
		confirmPanel.SetActive(true);
		confirmPanel.GetComponentInChildren<Text>().text = "Are you sure you want to place it here?";
		// Remembers the square; InactivateConfirmPanel colors it later if the choice was
		// confirmed.
		squareName = nameOfGameObject;
	}//activatecp


	/// <summary>
	/// Pays sellingBuildingAmount and lowers net worth by that amount plus amount / 0.8. With
	/// 800,000 that is 1,000,000 + 800,000, and rate drops by 800,000 / 0.8 / 20000 = 50.
	/// </summary>
	public void SellBuilding(){
		money += sellingBuildingAmount;
		netWorth -= (sellingBuildingAmount/0.8f)+sellingBuildingAmount;
		moneyAnimator.SetTrigger("Blink");
		sellingRate = sellingBuildingAmount /0.8f/dividingRate;
		rate -= sellingRate;
		ActivateMessageBox("You just sold a building! Money: -"+sellingBuildingAmount.ToString("n0")+ " Rate: -"+sellingRate.ToString("n2"),10);
		// Clears the local name, upgrade and insurance marks and the square, then the server item
		// and map square, so both stores show the building as gone.
		PlayerPrefs.SetString(sellingBuilding,string.Empty);
		PlayerPrefs.SetInt(sellingBuilding+"Upgrade",0);
		PlayerPrefs.SetInt(sellingBuilding+"Insurance",0);
		PlayerPrefs.SetString(sellingBuildingSquare,string.Empty);
		StartCoroutine(this.AddItem(playerName,sellingBuilding,0));
		StartCoroutine(this.AddToMap(playerName,sellingBuildingSquare,string.Empty));

		print(sellingGameObject);
		Destroy(sellingGameObject);
		print(sellingBuildingSquare);
		GameObject.Find(sellingBuildingSquare).GetComponent<LoadSector>().isEmpty = true;
		selling = false;
		isConfirmed = false;
		
		
	}//sell building
	/// <summary>
	/// Looks up the list cost by exact name, e.g. "Factory" at index 8 gives 1,000,000. An unknown
	/// name returns 0, which makes every price built on it 0.
	/// </summary>
	public float ReturnCost(string building){
		print("return cost called");
		print(itemArray.Length);
		for(int i=0;i<itemArray.Length;i++){
			print(itemArray[i]);
			if(building==itemArray[i]){
				return itemCostArray[i];
			}
		}
		return 0;
	}//returncost
	
	public void InactivateConfirmPanel (){
		confirmPanel.SetActive(false);
		// Colors the square only for a confirmed placement; a sale or a cancel leaves it as is.
		if(!selling && isConfirmed)
		{
			GameObject.Find(squareName).GetComponent<SpriteRenderer>().color=color;
			print(squareName);
			print(color);
		}
		
		
	}
	/// <summary>
	/// The "No" answer clears both flags so neither a sale nor a placement goes ahead.
	/// </summary>
	public void InactivateConfirmPanelByNo (){
		confirmPanel.SetActive(false);
		selling = false;
		isConfirmed = false;
	}
	/// <summary>
	/// Confirming during a sale sells at once; a placement is finished later in
	/// InactivateConfirmPanel.
	/// </summary>
	public void Confirm(){
		print("location confirmed");
		isConfirmed = true;
		if(selling){
			print("sell building called");
			SellBuilding();
		}
	}
	/// <summary>
	/// Clears the chosen building only while the buildings panel is found in the scene.
	/// </summary>
	public void ResetBuilding(){
		buildingPanel = GameObject.Find("Buildings Panel");
		if(buildingPanel){
			print("reset should be called");
			ChooseBuilding.currentBuilding = null;
			ChooseBuilding.currentBuildingCost = 0;
			ChooseBuilding.currentBuildingRate = 0;
			isConfirmed = false;
		}
	}//reset
	public IEnumerator FillMap(){
		
		playerNameText.GetComponent<Text>().text = "Targetplayer: "+targetPlayerName;
		print(targetPlayerName + netWorth);
		myURL = "http://game-server.example/fillMap.php?name="+WWW.EscapeURL(targetPlayerName);
		WWW hs_get = new WWW(myURL);
		yield return hs_get;
		
		if(hs_get.error != null){
			print("There was an error getting data "+hs_get.error);
		}else{
			// Split keeps empty entries between neighbouring delimiters, so "Farm  Factory" gives
			// ["Farm", "", "Factory"]: Farm goes on Ground0, Ground1 stays empty and Factory goes
			// on Ground2.
			targetBuildingsDB = hs_get.text.Split(delimits);
			print("targetbuildingsDB has " + targetBuildingsDB.Length+" elements");
			// Each successful fill raises the load count, including the reloads started from
			// Update.
			numberLoaded++;
			print(playerName);
			print(targetPlayerName);
			for(int i=0;i<targetBuildingsDB.Length;i++){
				// Squares with no Ground object of that number in the scene are skipped.
				if(targetBuildingsDB[i]!=string.Empty){
					if(GameObject.Find("Ground"+i)){
						GameObject.Find("Ground"+i).GetComponent<MultiLoadSector>().AddMultiBuilding(targetBuildingsDB[i]);
						
						print(targetBuildingsDB[i]+" at Ground"+i);
					}
					
				}//if
			}//for
			
		}//else
		
	}//fillmap
	
}//cls
