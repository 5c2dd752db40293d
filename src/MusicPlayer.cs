using UnityEngine;

/// <summary>
/// Keeps one music object alive across scene loads. Later copies destroy themselves.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    private static MusicPlayer instance = null;
    // Use this for initialization
    void Start()
    {
        // A copy that comes from a reloaded scene finds the first instance already stored and
        // removes itself, so the music does not restart.
        if (instance != null)
        {
            Destroy(gameObject);//destroys the duplicate
            //If they attempt to create another incarnation of the object, simply destroy that copy, so there will only be one
        }
        else
        {//if not storing an instance
            instance = this;//store this as the instance

            //This is useful for items which you would like to carry through to next level instead of
            //recreating again like a music player, player object, or a game manager.
            DontDestroyOnLoad(gameObject);//Will normally be destroyed when a new scene is loaded
            //will not destroy it.
        }


    }

    // Update is called once per frame
    void Update()
    {

    }
}
