using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tile whose tint shows ownership; ownership is a PlayerPrefs string under the object's name whose
/// value equals that name.
/// </summary>
public class Blank : MonoBehaviour   
{
		public string 		   name;				// Name of the building
		Color         		   colorLessAlpha = Color.grey;

		// Start is called before the first frame update
		void Start() 
		{
			colorLessAlpha.a = 105 / 255f;

			// If building not bought, then indicate by darkening the color;
			gameObject.GetComponent<SpriteRenderer>().color = colorLessAlpha;

			if (PlayerPrefs.GetString(gameObject.name.Trim()) == gameObject.name.Trim())
			{
				colorLessAlpha.a = 255;
				colorLessAlpha = Color.white;
        		gameObject.GetComponent<SpriteRenderer>().color = colorLessAlpha;
			}
		}

		// Update is called once per frame
		void Update() 
		{
            
		}

		// Show the individual settings page for the building. 
		void OnMouseDown() 
		{	
			// GameObject.Find returns only active objects, so an open panel blocks the message.
			if (Action.ActionOn && GameObject.Find("Buildings Panel") == false) 
			{
				if (PlayerPrefs.GetString(gameObject.name.Trim()) != gameObject.name.Trim())
				{
					GameObject.Find("GameManager").GetComponent<GameManager>().ActivateMessageBox("You do not own the " + name + " yet.", 10);
				}
				else
				{
					GameObject.Find("GameManager").GetComponent<GameManager>().ActivateMessageBox("No action available for the " + name + ".", 10);
				}
			}
		}
}
