// Stand-in for NGUI: widgets and controls as components holding what would be drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }

	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int lineWidth;
	/// <summary>The key of the label's text, as its prefab gives it (NGUI's UILocalize key); none for a label the code writes.</summary>
	public string key;

	/// <summary>The project's addition: a label with a key gets that key's text in Localization's current language.</summary>
	public void RefreshLocalize() { if (!string.IsNullOrEmpty(key)) text = Localization.Get(key); }
}

/// <summary>NGUI's Localization: the current language's texts by key, as the game sets them.</summary>
public static class Localization
{
	static Dictionary<string, string> texts = new Dictionary<string, string>();

	public static void Set(string languageName, Dictionary<string, string> dictionary) { texts = dictionary; }

	/// <summary>The key's text, or the key itself when the language has none.</summary>
	public static string Get(string key) { string value; return texts.TryGetValue(key, out value) ? value : key; }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	/// <summary>Native size of the sprite from its atlas, scale one.</summary>
	public void MakePixelPerfect()
	{
		UISpriteData sp = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sp != null) SetDimensions(sp.width, sp.height);
		transform.localScale = Vector3.one;
	}
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIToggle : MonoBehaviour
{
	public bool isChecked;
}

public class UIScrollView : MonoBehaviour
{
	public bool enableMove = true;
	public UIProgressBar verticalScrollBar;
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIButton : MonoBehaviour { }

public class UIGrid : MonoBehaviour { }

public class UIPanel : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
}

/// <summary>Sends functionName to target when its button is clicked, with the button as the argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick() { target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}
