using UnityEngine.UI;
using UnityEngine;

public class Cars : MonoBehaviour {

	public Sprite[] carSprites;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ChangeSprite() {

        // Includes this object's own renderer, so every part gets its own independent random pick.
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer sprite in sprites) {

            // Int Range excludes the upper bound, so any index is valid; an empty array throws.
            sprite.sprite = carSprites [Random.Range (0, carSprites.Length)];

        }
    }
}
