// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UIAnchor): they hold what the scripts set; nothing is drawn. UIButtonActivate shows or hides its target on a click.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;

	/// <summary>An estimate: half the font size per character of the longest line (colour codes left out), one font size per line.</summary>
	public Vector2 printedSize
	{
		get
		{
			string[] _lines = Regex.Replace(text ?? "", @"\[([0-9a-fA-F]{6}|-)\]", "").Split('\n');
			return new Vector2(_lines.Max(l => l.Length) * fontSize * 0.5f, _lines.Length * fontSize);
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	float _fillAmount = 1f;

	/// <summary>Kept within 0 and 1, as NGUI does.</summary>
	public float fillAmount
	{
		get { return _fillAmount; }
		set { _fillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
	}
}

public class UIAnchor : MonoBehaviour
{
}

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		if(target != null) target.SetActive(state);
	}
}
