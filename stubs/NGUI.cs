// Stand-in for the NGUI plug-in: only the widgets, font and event listener members the game's scripts use.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
}

public class UIButton : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars;
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	public int size = 16;

	/// <summary>
	/// NGUI measures the font's glyphs, but this stub makes each character half the size wide and
	/// ignores the other arguments, so "abcd" at 16 gives (32, 16).
	/// </summary>
	public Vector2 CalculatePrintedSize(string a_text, bool a_encoding, SymbolStyle a_symbolStyle)
	{
		int length = a_text == null ? 0 : a_text.Length;
		return new Vector2(length * size * 0.5f, size);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void StringDelegate(GameObject go, string text);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public StringDelegate onInput;

	public static UIEventListener Get(GameObject a_go)
	{
		UIEventListener listener = a_go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = a_go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
