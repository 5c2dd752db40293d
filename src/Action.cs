/*
 * Swaps this button between an off sprite and an on sprite and keeps a shared static flag that
 * building clicks check before opening an action. Each frame the flag is forced off while a
 * Panel-tagged object exists or GameManager is confirming, selling or holding a square name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Action : MonoBehaviour {

	public Sprite[] actionImages;

	public static bool ActionOn = false;
	// Use this for initialization
	void Start () {
        gameObject.GetComponent<Image>().sprite = actionImages[0];
	}
	
	// Update is called once per frame
	void Update () {


        if ((GameObject.FindGameObjectWithTag("Panel")) || (GameManager.isConfirmed) || (GameManager.selling) || (GameManager.squareName != null))
        {
            ActionOn = false;
            gameObject.GetComponent<Image>().sprite = actionImages[0];
        }
    }

    public void ToggleAction() {

        // actionImages needs at least two sprites: index 0 is shown when off and index 1 when on.
        if (!ActionOn)
        {
            ActionOn = true;
			PlayerPrefs.SetString ("ActionArrowUp","ActionArrowUp");
            print("Action is on");
            gameObject.GetComponent<Image>().sprite = actionImages[1];

        }
        else if (ActionOn)
        {
            ActionOn = false;
            print("Action is off");
            gameObject.GetComponent<Image>().sprite = actionImages[0];
        }









    }
}
