/*
 * Drives one square of the building map. Start restores any building saved in PlayerPrefs under
 * the square's object name. A click with a building chosen asks GameManager to confirm. While
 * GameManager.squareName names this square, Update turns it yellow and polls PlaceBuilding until
 * GameManager.isConfirmed lets AddBuilding spawn and charge for the building. RemoveBuilding
 * undoes a placement; both share GameManager's static counters and ChooseBuilding's current
 * selection.
 */
using UnityEngine;

public class LoadSector : MonoBehaviour {
	private GameObject building;
	public GameObject gameManager;
	public bool isEmpty = true;
	public GameObject confirmPanel;
	public GameObject buildingPanel;
	private Color currColor;
	private Color origColor;
	public Animator moneyAnimator;
	private string myCurrBuilding;
	public string buildingPlaced;


	// Use this for initialization
	void Start () {

		gameManager = GameObject.Find ("GameManager");
		moneyAnimator = GameObject.Find ("MoneyText").GetComponent<Animator> ();
		origColor = gameObject.GetComponent<SpriteRenderer> ().color;
		// An empty saved string means the square starts empty.
		myCurrBuilding = PlayerPrefs.GetString(gameObject.name);
		// Cleared here; MakeFull writes it back when a building lands on one of its listed
		// squares.
		PlayerPrefs.SetString ("Skyscraper", string.Empty);
		if (myCurrBuilding.Length > 0) {
			AddBuildingFromStart(myCurrBuilding);
			buildingPlaced = myCurrBuilding;
		}

	}

	public void RemoveBuilding(){
		string prevBuilding = buildingPlaced;
		// Hidden first, since Destroy waits for the end of the frame and Find would still see it.
		if (building) {
			building.SetActive (false);
		}
		Destroy (building);
		PlayerPrefs.SetString (gameObject.name, null);
		// GameObject.Find sees only active objects, so the insurance setting for this building
		// name is zeroed only when no other active building carries that name.
		if(!GameObject.Find (prevBuilding)){
			PlayerPrefs.SetInt(prevBuilding+"Insurance",0);
		}
		isEmpty = true;

		GameManager.items--;

	}

	public bool MyBuildingPlaced(string building){
		if(buildingPlaced == building){
			return true;
		} 
		return false;

	}

	// Update is called once per frame
	void Update () {

		// Squares stop taking clicks while action mode is on or the buildings panel is open, so
		// OnMouseDown cannot fire under them.
		if (Action.ActionOn || GameObject.Find("Buildings Panel")) {
			GetComponent<PolygonCollider2D>().enabled = false;
				} else {
			GetComponent<PolygonCollider2D>().enabled = true;
				}

		// While the ArrowDown object exists, only Ground37 stays clickable, overriding the check
		// above.
		if (GameObject.Find ("ArrowDown")) {
			if(gameObject.name != "Ground37"){
				GetComponent<PolygonCollider2D>().enabled = false;
			} else { GetComponent<PolygonCollider2D>().enabled = true; }
				}
				
		// The tint shows where the chosen building may go. A Skyscraper turns Skyscrapers-tagged
		// squares green and all others red. Any other building turns Skyscrapers squares red,
		// empty squares green and occupied squares red. Water squares keep their original tint
		// here.
		if (ChooseBuilding.currentBuilding && gameObject.tag != "Water") {
			if(ChooseBuilding.currentBuilding.name.Contains("Skyscraper")){
				if(gameObject.tag == "Skyscrapers"){
				gameObject.GetComponent<SpriteRenderer>().color = Color.green;
				} else { gameObject.GetComponent<SpriteRenderer>().color = Color.red; }
				
			} else if(gameObject.tag == "Skyscrapers"){
				
				gameObject.GetComponent<SpriteRenderer>().color = Color.red; //not a skyscraper
			} else if( isEmpty )
		   	{
					gameObject.GetComponent<SpriteRenderer>().color = Color.green;
						
			} else {
			
					gameObject.GetComponent<SpriteRenderer>().color = Color.red;
			}
		
		} else {
			gameObject.GetComponent<SpriteRenderer>().color = origColor;
		
		}
		// Yellow overrides the tint above each frame while this is the selected square.
		if ((GameManager.squareName == gameObject.name)) {
			gameObject.GetComponent<SpriteRenderer>().color = Color.yellow;
			PlaceBuilding ();
		}

	}

	void OnMouseDown() {
		confirmPanel = GameObject.Find("ConfirmPanel");
		buildingPanel = GameObject.Find ("Buildings Panel");
		// The Update tint doubles as the validity check: red squares and the already selected
		// yellow one ignore clicks, as do occupied squares, open panels or an empty choice.
		if (!confirmPanel && !buildingPanel && ChooseBuilding.currentBuilding && isEmpty && gameObject.GetComponent<SpriteRenderer>().color != Color.red && gameObject.GetComponent<SpriteRenderer>().color != Color.yellow) {
			currColor = Color.yellow;
			gameObject.GetComponent<SpriteRenderer>().color = currColor;

					GameManager.color = origColor;
					// SendMessage calls ActivateConfirmPanel on the GameManager object's
					// components with this square's name.
					gameManager.SendMessage("ActivateConfirmPanel", gameObject.name);

	
		}

	}

	void PlaceBuilding (){

		if (GameManager.isConfirmed) {
				AddBuilding (ChooseBuilding.currentBuilding.name, ChooseBuilding.currentBuildingCost, ChooseBuilding.currentBuildingRate);
		}
	}

	/// <summary>
	/// Six listed squares each mark one partner square occupied once built on, and store the
	/// Skyscraper flag. For example, a building on Ground16 makes Ground6 non-empty. Other squares
	/// do nothing here.
	/// </summary>
	void MakeFull(){  //for skyscrapers
		if (gameObject.name == "Ground16") {
			PlayerPrefs.SetString("Skyscraper","Skyscraper");
			GameObject.Find ("Ground6").GetComponent<LoadSector> ().isEmpty = false;
				}
		if (gameObject.name == "Ground22") {
			PlayerPrefs.SetString("Skyscraper","Skyscraper");
			GameObject.Find ("Ground12").GetComponent<LoadSector> ().isEmpty = false;
		}
		if (gameObject.name == "Ground28") {
			PlayerPrefs.SetString("Skyscraper","Skyscraper");
			GameObject.Find ("Ground17").GetComponent<LoadSector> ().isEmpty = false;
		}
		if (gameObject.name == "Ground34") {
			PlayerPrefs.SetString("Skyscraper","Skyscraper");
			GameObject.Find ("Ground23").GetComponent<LoadSector> ().isEmpty = false;
		}
		if (gameObject.name == "Ground39") {
			PlayerPrefs.SetString("Skyscraper","Skyscraper");
			GameObject.Find ("Ground29").GetComponent<LoadSector> ().isEmpty = false;
		}
		if (gameObject.name == "Ground44") {
			PlayerPrefs.SetString("Skyscraper","Skyscraper");
			GameObject.Find ("Ground35").GetComponent<LoadSector> ().isEmpty = false;
		}
	}

	void AddBuildingFromStart(string buildingName){ //add building from the start, regenerated from user prefs
		
		// Unlike AddBuilding, a restored building is parented to the square and costs nothing; the
		// square's sort order plus 20 draws it above the tile.
		if (gameObject.name != "Ground") {
			building = Instantiate (Resources.Load (buildingName), transform.position, Quaternion.identity) as GameObject;
			building.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder + 20;
			building.transform.parent = gameObject.transform;
			building.SetActive (true);
			building.name = buildingName;
			building.AddComponent<Building>();
			building.GetComponent<Building>().square = gameObject;
			isEmpty = false;
			MakeFull();

		}
	}

	void AddBuilding (string buildingName, int buildingCost, float buildingRate){

		// The sound and buildingPlaced are set before the checks below, so they also happen when a
		// placement is refused.
		GameObject.Find ("MoneyLogo").GetComponent <AudioSource>().Play ();
		buildingPlaced = buildingName;
		gameObject.GetComponent<SpriteRenderer>().color = origColor; 

		// Water squares, occupied squares and the square named Ground are refused; the name is
		// saved first so Start can restore it later.
		if (gameObject.tag != "Water" && isEmpty && gameObject.name != "Ground") {
			PlayerPrefs.SetString (gameObject.name, buildingName);
			building = Instantiate (Resources.Load (buildingName), transform.position, Quaternion.identity) as GameObject;
			building.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder + 20;
			building.SetActive (true);
			building.name = buildingName;
			building.AddComponent<Building>();
			building.GetComponent<Building>().square = gameObject;
			isEmpty = false;
			MakeFull ();

			// For example, cost 1500 and rate 2.5 show "Money: -1,500, Earning Rate: +2.50" with
			// culture-dependent separators, take 1500 from money, add 1500 to netWorth and add 2.5
			// to rate.
			gameManager.GetComponent<GameManager> ().ActivateMessageBox ("You have purchased a " +gameManager.GetComponent<GameManager>().ReturnName(buildingName)+". Money: -" + buildingCost.ToString ("n0") + ", Earning Rate: +" + buildingRate.ToString ("n2"),10);
		 	GameManager.items++;
			gameManager.GetComponent<GameManager>().money -= buildingCost;
			moneyAnimator.SetTrigger("Blink");
			GameObject.Find ("RateText").GetComponent<Animator>().SetTrigger("goodBlink");
			gameManager.GetComponent<GameManager>().netWorth += buildingCost;
			gameManager.GetComponent<GameManager>().rate += buildingRate;
			GameManager.itemReady = true;
			GameManager.mapReady = true;
			// The chosen building's name must be read before the selection is cleared below.
			GameManager.itemName = ChooseBuilding.currentBuilding.name;
			GameManager.mapName = gameObject.name;
			GameManager.squareName = null;
			ChooseBuilding.currentBuilding = null;
			ChooseBuilding.currentBuildingCost = 0;
			ChooseBuilding.currentBuildingRate = 0.0f;
			GameManager.isConfirmed = false;

		} else {
			// Clearing the selection and the confirmation stops Update from calling PlaceBuilding
			// again.
			GameManager.squareName = null;
			GameManager.isConfirmed = false;
		}
				
			}
			}
