/*
 * Makes a placed building clickable. On start, each instance adds one to GameManager.items. A
 * click while Action.ActionOn is set passes the object, its name and its square's name to
 * GameManager's action panel.
 */
using UnityEngine.UI;
using UnityEngine;

public class Building : MonoBehaviour {

    public GameObject square;
    public string buildingName;
    public GameObject gmanager;

    public bool isBeingSold = false;

	// Use this for initialization
	void Start () {

        gmanager = GameObject.Find("GameManager");
        GameManager.items++;

    }
	
	// Update is called once per frame
	void Update () {
        // While an ActionArrowDown object exists, only the building on Ground37 keeps its
        // collider, so no other building can be clicked.
        if (GameObject.Find("ActionArrowDown")) {

			

			if (square.name != "Ground37") {
				GetComponent<PolygonCollider2D>().enabled = false;
			} else {
				GetComponent<PolygonCollider2D>().enabled = true;
			}
		
		
		} else {
			GetComponent<PolygonCollider2D>().enabled = true;
		}
	}

    void OnMouseDown()
    {
        if (Action.ActionOn)
        {
            print(gameObject.name);

			if (square.name == "Ground37") {
				
				PlayerPrefs.SetString ("ActionArrowDown","ActionArrowDown");
			}

            gmanager.GetComponent<GameManager>().ActivateActionPanel(gameObject, gameObject.name, square.name);

        }
        else
        {
			gmanager.GetComponent<GameManager>().ActivateMessageBox("Click the Action icon above to do an action",3);
            GameObject.Find("ActionLogo").GetComponent<Animator>().SetTrigger("ActionBlink");
        }

    }
}
