/*
 * Handles a placed building on the multiplayer map. A click asks MultiGameManager for the action
 * panel when action mode is on, and otherwise shows a hint. GetMultiItem, run as a coroutine,
 * fetches a value for the target player read at Start and sets isInsured from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MultiBuilding : MonoBehaviour {
	public GameObject square;
	public string buildingName;
	public GameObject gmanager;
	public bool isBeingSold;
	public string targetPlayer;
	public bool isInsured; 

	// Use this for initialization
	void Start () {

		targetPlayer = PlayerPrefs.GetString ("target");
		gmanager = GameObject.Find ("GameManager");
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnMouseDown() {
		if (Action.ActionOn) {
				print(gameObject.name);
			gmanager.GetComponent<MultiGameManager> ().ActivateActionPanel (gameObject, gameObject.name, square.name);
				}  else {
			gmanager.GetComponent<MultiGameManager> ().ActivateMessageBox ("Click the Action icon above to do an action", 3);
				}


	}


	public IEnumerator GetMultiItem(string itemName) {
		string value = itemName;
		// The player name is URL-escaped, while the item name goes into the column parameter as
		// given.
		string myURL = "http://www.game-server.example/getItem.php?name=" + WWW.EscapeURL (targetPlayer) + "&column=" + value;
		WWW hs_get = new WWW (myURL);
		yield return hs_get;
		
		if (hs_get.error != null) {
			print ("There was an error getting data " + hs_get.error);
				} else {
			print ("Insure: " + hs_get.text);
			// The response must parse as an integer, and only values above 100 count as insured; a
			// failed request leaves isInsured unchanged.
			if(int.Parse(hs_get.text) > 100){
				isInsured = true;
			} else { isInsured = false; }
		}
		print (isInsured);                       
	}


}
