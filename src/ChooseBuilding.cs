/*
 * Buys one building type from a shop panel. A click goes through only if GameManager's money
 * covers buildingCost. For a type not yet stored in PlayerPrefs, it takes the money, adds to net
 * worth and rate, and writes the ownership key. Each frame the cost label turns red when money
 * falls short.
 */
using UnityEngine.UI;
using UnityEngine;

public class ChooseBuilding : MonoBehaviour {

    public GameObject building;
    public static GameObject currentBuilding;
    public GameObject panel;

    public static int currentBuildingCost;
    public static float currentBuildingRate;
    public static string currentArrayBuildingName;

	/// <summary>
	/// These arrays are parallel: the display name at index i maps to the storage key at the same
	/// index.
	/// </summary>
	string[] names = new string[] {"Helicopter","Factory","Power Station","Yacht","Airline","Refinery","Dock","Airport"};
	string[] dbNames = new string[]  {"Copter","Factory","PowerStation","Boat","Airline","Refinery","Dock","Airport"};

    public int buildingCost;

    float buildingRate;

    GameObject gmanager;

    public GameObject costText;

    public string buildingNameText;

    float dividingRate;

    public GameObject SellLogo;

	// Use this for initialization
	void Start () {

        dividingRate = GameManager.dividingRate;
        gmanager = GameObject.Find("GameManager");

		buildingNameText = GetComponentInChildren<Text> ().text;

	}

	/// <summary>
	/// Scans the names in order, so "Yacht" returns "Boat"; a name with no match returns null.
	/// </summary>
	public string ReturndbName(string name) {

		for (int i = 0; i < names.Length; i++) {

			if (name == names [i]) {
				return dbNames [i];
			}

		}

		return null;
	}

	// Update is called once per frame
	void Update () {
		

	if (gmanager.GetComponent<GameManager> ().ReturnMoney () < buildingCost) {

		costText.GetComponent<Text> ().color = Color.red;

	} else {
		costText.GetComponent<Text> ().color = Color.black;
	}

	}

    public void setBuilding() {

        GameObject.Find("BuildingsLogo").GetComponent<AudioSource>().Play();
		PlayerPrefs.SetString ("ArrowRight","ArrowRight");

		if (gmanager.GetComponent<GameManager> ().ReturnMoney () >= buildingCost) {
			
	    	currentBuilding = building;

		    currentBuildingCost = buildingCost;
		    // This is a float division by the dividingRate read in Start. For example, a cost of
		    // 1000 with a dividingRate of 100 gives a rate of 10.
		    buildingRate = buildingCost / dividingRate;
		    currentBuildingRate = buildingRate;

		    currentArrayBuildingName = buildingNameText;

		for(int i = 0; i < names.Length; i++) {

		if (currentArrayBuildingName.Trim() == names[i]) {

		// A key whose value equals its own name marks the building as owned, so buying it again
		// only shows a message and charges nothing.
		if (PlayerPrefs.GetString(dbNames[i]) != dbNames[i]) {

		if (dbNames[i] == "Airport" || dbNames[i] == "Refinery" || dbNames[i] == "Factory" || dbNames[i] == "PowerStation") {

			GameObject.Find (dbNames [i]).GetComponent<SpriteRenderer> ().color = Color.white;


		}


		GameManager.itemName = dbNames[i];

		print ("" + dbNames [i] + " from set building arrays");

		GameManager.itemReady = true;

		PlayerPrefs.SetString (dbNames [i], dbNames [i]);

		if (dbNames [i] == "Boat") 
			PlayerPrefs.SetString ("Yacht", "Yacht");

		print (dbNames [i] + " added to playerprefs");


       gmanager.GetComponent<GameManager>().money -= buildingCost;

        gmanager.GetComponent<GameManager>().netWorth += buildingCost;

        gmanager.GetComponent<GameManager>().rate += buildingRate;

        gmanager.GetComponent<GameManager>().ActivateMessageBox
        ("You just bought " + names[i] + " for " + buildingCost.ToString("n0") + ". This increases your rate by " + buildingRate, 10);

        ResetBuildings();

		}

		else {

		print (dbNames[i] + " is already owned");

        gmanager.GetComponent<GameManager>().ActivateMessageBox(names[i] + " is already owned",10);

		}

		}
		}

        print(buildingNameText);

        // The panel closes only when there was enough money, even if the label matched none of the
        // names.
        panel.SetActive(false);

		}
    }

    public void ResetBuildings() {

        currentBuilding = null;

        currentBuildingCost = 0;

        currentBuildingRate = 0;

        GameManager.isConfirmed = false;

        print("currentBuilding is " + currentBuilding);
    }
}
