// Stand-in for Unity's UI components (UnityEngine.UI): the fields that BREAK PRO's scripts read and set.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color32 color;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	public class Toggle : Behaviour
	{
		/// <summary>
		/// Setting isOn here raises no onValueChanged, unlike Unity's Toggle.
		/// </summary>
		public bool isOn = false;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
