using UnityEngine;
using UnityEngine.UI;

public class Greens : MonoBehaviour {
	public GameObject square;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// A GameManager component means single-player; otherwise the square is read as
		// multiplayer. Once inactive, this Update stops, so nothing here reactivates it.
		if(GameObject.Find ("GameManager").GetComponent<GameManager>()){
			if(!square.GetComponent<LoadSector>().isEmpty){

				gameObject.SetActive(false);
			}
		} else if (!square.GetComponent<MultiLoadSector>().isEmpty) {
			gameObject.SetActive(false);
				}
	}


}
