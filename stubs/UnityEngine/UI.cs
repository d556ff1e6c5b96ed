// Stand-in for UnityEngine.UI: Text, Image, Button and InputField keep what they show; the host's
// show command prints active Texts.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		[SerializeField] float m_FillAmount = 1;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool preserveAspect;
	}

	/// <summary>The host's click command does what a press does: it calls the handler by name.</summary>
	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}
