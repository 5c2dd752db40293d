// Stand-in for Unity's UI (UnityEngine.UI) and for the namespaces the scripts name in a using
// directive without calling into them (UnityEngine.SceneManagement, UnityEngine.EventSystems).
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.black;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement
{
	// Present so that the scripts' using directive compiles; they load scenes through Application.
	public static class SceneManager
	{
	}
}

namespace UnityEngine.EventSystems
{
	// Present so that the scripts' using directive compiles; clicks reach OnMouseDown through Host.
	public static class EventSystem
	{
	}
}
