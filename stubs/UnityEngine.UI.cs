// Stand-in for Unity's UI assembly (UnityEngine.UI), written from the game's scripts: the widgets
// hold their values, and nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public Image image;
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}
}
