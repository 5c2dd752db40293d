/*
 * Sets up three UI sections at start: both input sections are shown with prompt text, the response
 * text is cleared, and the gift section is hidden when a referrer is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gift : MonoBehaviour {
	public GameObject referSection;
	public GameObject giftSection;
	public GameObject responseSection;
	// Use this for initialization
	void Start () {
		referSection.SetActive (true);
		referSection.GetComponentInChildren<InputField> ().text = "Enter friend's email here";
		giftSection.SetActive (true);
		giftSection.GetComponentInChildren<InputField> ().text = "Enter friend's name here";
		// A stored referrer of even one character hides the gift section.
		if (PlayerPrefs.GetString ("Referrer").Length >= 1) {
			giftSection.SetActive(false);
		}
		responseSection.GetComponentInChildren<Text> ().text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
