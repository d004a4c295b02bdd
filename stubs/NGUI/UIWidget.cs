// Stands in for the NGUI UI library's widgets: the UIWidget base and UILabel, UISprite, UISlicedSprite,
// UIFilledSprite and UITexture. Nothing renders: a widget keeps what it would show (colour, text, font,
// sprite name, material), and a copy made by Instantiate keeps it too.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>The alpha of color.</summary>
	public float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			mColor = c;
		}
	}

	/// <summary>Asks for the widget to be drawn again; nothing is drawn here, so there is nothing to redo.</summary>
	public virtual void MarkAsChanged()
	{
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = string.Empty;
	[SerializeField] UIFont mFont;

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

/// <summary>A sprite drawn as nine slices.</summary>
public class UISlicedSprite : UISprite
{
}

/// <summary>A sprite drawn partly filled.</summary>
public class UIFilledSprite : UISprite
{
}

public class UITexture : UIWidget
{
	[SerializeField] Material mMaterial;

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}
}
