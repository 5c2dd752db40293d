/*
 * Each board square uses this component to tint itself while a building is selected, open the
 * confirm panel when clicked, and spawn, charge for and record a building once placement is
 * confirmed. State is shared through static fields on ChooseBuilding (selected prefab, cost, rate)
 * and GameManager (squareName, isConfirmed, color and the item/map flags). The order is:
 * OnMouseDown sends ActivateConfirmPanel with this square's name; while GameManager.squareName
 * equals that name, Update calls PlaceBuilding every frame; once isConfirmed is true, AddBuilding
 * runs and clears squareName, which ends the loop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MultiLoadSector : MonoBehaviour
{
    /// <summary>
    /// Holds the building most recently instantiated by any of the three add methods;
    /// RemoveBuilding destroys only this one.
    /// </summary>
    GameObject building;//reference infront of any class thats on a object
    public GameObject gameManager;
    public GameObject confirmPanel;
    public GameObject buildingPanel;

    Color currColor;
    /// <summary>
    /// Captured from the sprite in Start and restored whenever no building is selected or a
    /// placement finishes.
    /// </summary>
    Color origColor;

    public Animator moneyAnimator;
    private string myCurrBuilding;
    public string buildingPlaced;
    /// <summary>
    /// Cleared by the add methods here and by MakeFull on another square; OnMouseDown and
    /// AddBuilding both require it to be true.
    /// </summary>
    public bool isEmpty = true;

    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("GameManager");
        moneyAnimator = GameObject.Find("MoneyText").GetComponent<Animator>();
        origColor = gameObject.GetComponent<SpriteRenderer>().color;
        // Every square runs this in its own Start, so the "Skyscraper" key is cleared once per
        // square.
        PlayerPrefs.SetString("Skyscraper", string.Empty);
    }

    /// <summary>
    /// buildingPlaced is set at the top of AddBuilding, before the water and empty checks, so this
    /// reports the last name attempted on this square.
    /// </summary>
    public bool MyBuildingPlaced(string building)
    {
        if (buildingPlaced == building)
        {
            return true;
        }
        return false;
    }


    public void RemoveBuilding()
    {
        Destroy(building);
    }


    // Update is called once per frame
    void Update()
    {
        // Skyscraper prefabs show green only on squares tagged "Skyscrapers", and red elsewhere.
        // Other buildings show red on those squares and green on the rest. Water squares keep
        // their original color.
        if (ChooseBuilding.currentBuilding && gameObject.tag != "Water")
        {
            if (ChooseBuilding.currentBuilding.name.Contains("Skyscraper"))
            {
                if (gameObject.tag == "Skyscrapers")
                {
                    gameObject.GetComponent<SpriteRenderer>().color = Color.green;
                }
                else { gameObject.GetComponent<SpriteRenderer>().color = Color.red; }
            }
            else if (gameObject.tag == "Skyscrapers")
            {
                gameObject.GetComponent<SpriteRenderer>().color = Color.red;
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().color = Color.green;
            }
        }
        else { gameObject.GetComponent<SpriteRenderer>().color = origColor; }

        //check the name of this square against the selected square name, if they match, place the building
        if (GameManager.squareName == gameObject.name)
        {
            // This runs after the tint step, so yellow overrides it each frame while this square
            // is pending. PlaceBuilding does nothing until isConfirmed becomes true.
            gameObject.GetComponent<SpriteRenderer>().color = Color.yellow;
            PlaceBuilding();
        }
    }

    //When square is clicked
    void OnMouseDown()
    {
        confirmPanel = GameObject.Find("ConfirmPanel");
        buildingPanel = GameObject.Find("Buildings Panel");
        // GameObject.Find only returns active objects, so a hidden panel counts as closed here.
        if (!confirmPanel && !buildingPanel)//if no confirm panel and no building panel is open
        {
            //if a building is selected and this square is empty
            if (ChooseBuilding.currentBuilding && isEmpty && gameObject.GetComponent<SpriteRenderer>().color != Color.red
                && gameObject.GetComponent<SpriteRenderer>().color != Color.yellow)
            {
                // The color checks above reject red squares, which hold the wrong building type,
                // and yellow squares, which are already pending.
                currColor = Color.yellow;
                gameObject.GetComponent<SpriteRenderer>().color = currColor;
                GameManager.color = origColor;//set default color to ground color
                // SendMessage invokes ActivateConfirmPanel on the GameManager object's components,
                // passing this square's name.
                gameManager.SendMessage("ActivateConfirmPanel", gameObject.name);//Activate Confirm panel with name sent
            }
        }
    }

    void PlaceBuilding()
    {//if the placement is confirmed
        if (GameManager.isConfirmed)
        {
            AddBuilding(ChooseBuilding.currentBuilding.name, ChooseBuilding.currentBuildingCost, ChooseBuilding.currentBuildingRate);
        }
    }

    /// <summary>
    /// Some squares also occupy a fixed neighbour. For example, a building on Ground16 marks
    /// Ground6 not empty without spawning anything there. Other squares mark nothing.
    /// </summary>
    void MakeFull()
    {
        if (gameObject.name == "Ground16")
        {
            GameObject.Find("Ground6").GetComponent<MultiLoadSector>().isEmpty = false;
        }

        if (gameObject.name == "Ground22")
        {
            GameObject.Find("Ground12").GetComponent<MultiLoadSector>().isEmpty = false;
        }
        if (gameObject.name == "Ground28")
        {
            GameObject.Find("Ground17").GetComponent<MultiLoadSector>().isEmpty = false;
        }
        if (gameObject.name == "Ground34")
        {
            GameObject.Find("Ground23").GetComponent<MultiLoadSector>().isEmpty = false;
        }
        if (gameObject.name == "Ground39")
        {
            GameObject.Find("Ground29").GetComponent<MultiLoadSector>().isEmpty = false;
        }
        if (gameObject.name == "Ground44")
        {
            GameObject.Find("Ground35").GetComponent<MultiLoadSector>().isEmpty = false;
        }
    }

    void AddBuildingFromStart(string buildingName)
    {        //display square name and building name
        print(gameObject.name + " has " + buildingName);
        // Restoring a saved building charges no money and writes nothing to PlayerPrefs. The
        // sorting order +20 draws it above the square.
        building = Instantiate(Resources.Load(buildingName), transform.position, Quaternion.identity) as GameObject;

        building.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder + 20;
        building.SetActive(true);
        //Create gameObject with type prefab
        building.name = buildingName;//give name to clone
        building.AddComponent<Building>();
        building.GetComponent<Building>().square = this.gameObject;
        isEmpty = false;
        MakeFull();
    }

    /// <summary>
    /// Unlike the other add methods, this attaches MultiBuilding, skips MakeFull and leaves money
    /// untouched.
    /// </summary>
    public void AddMultiBuilding(string buildingName)
    {
        building = Instantiate(Resources.Load(buildingName), transform.position, Quaternion.identity) as GameObject;
        building.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder + 20;
        building.SetActive(true);

        //Create gameObject with type prefab
        building.name = buildingName;//give name to clone
        building.AddComponent<MultiBuilding>();
        building.GetComponent<MultiBuilding>().square = this.gameObject;
        isEmpty = false;
    }

    void AddBuilding(string buildingName, int buildingCost, float buildingRate)//If add building is called send building selected
    {
        buildingPlaced = buildingName;
        gameObject.GetComponent<SpriteRenderer>().color = origColor;
        if (gameObject.tag != "Water" && isEmpty)//if its not water and is empty
        {
            // Saves the building name under the square's name, the same key used to restore it.
            PlayerPrefs.SetString(gameObject.name, buildingName);

            building = Instantiate(Resources.Load(buildingName), transform.position, Quaternion.identity) as GameObject;
            building.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder + 20;
            building.SetActive(true);
            //Create gameObject with type prefab
            building.name = buildingName;//give name to clone
            building.AddComponent<Building>();
            building.GetComponent<Building>().square = this.gameObject;
            isEmpty = false;//make empty false
            MakeFull();

            //Display Message
            gameManager.GetComponent<GameManager>().ActivateMessageBox("You have purchased a building. Money: -" + buildingCost.ToString("n0") + ", Earning Rate: +" + buildingRate.ToString("n2"), 10);
            //remove money.
            gameManager.GetComponent<GameManager>().money -= buildingCost;
            moneyAnimator.SetTrigger("Blink");

            //add networth
            gameManager.GetComponent<GameManager>().netWorth += buildingCost;
            // Money drops by the cost while netWorth rises by the same amount. For a cost of 1500
            // and a rate of 2.5, the message reads "Money: -1,500, Earning Rate: +2.50" under
            // n0/n2 formatting in an invariant-style culture.
            gameManager.GetComponent<GameManager>().rate += buildingRate;
            GameManager.itemReady = true;
            GameManager.mapReady = true;
            // itemName must be read here, before currentBuilding is set to null below.
            GameManager.itemName = ChooseBuilding.currentBuilding.name;
            GameManager.mapName = gameObject.name;
            // Clearing squareName stops Update from calling PlaceBuilding again. Clearing the
            // selection returns every square to its original tint.
            GameManager.squareName = null;
            ChooseBuilding.currentBuilding = null;
            ChooseBuilding.currentBuildingCost = 0;
            ChooseBuilding.currentBuildingRate = 0.00f;
            GameManager.isConfirmed = false;
        }
        else
        {
            // A refused placement, on water or an occupied square, still clears these fields so
            // Update stops retrying.
            GameManager.squareName = null;
            GameManager.isConfirmed = false;
        }
    }
}
