// Stand-in for Unity's UI (UnityEngine.UI): plain holders of what the scripts read and write.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
