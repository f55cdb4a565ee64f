// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UITexture): components that hold what
// they show (alpha, depth, size, sprite name and atlas, text, texture). Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	/// <summary>Sizes the widget to its art. A widget without art keeps its size.</summary>
	public void MakePixelPerfect()
	{
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// <summary>
	/// The size the text takes when printed: each character is fontSize wide and each line
	/// fontSize high, lines wrap at the widget's width.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			if (mText.Length == 0) return Vector2.zero;
			int perLine = System.Math.Max(1, mWidth / mFontSize);
			int lines = 0;
			int longest = 0;
			foreach (string line in mText.Split('\n'))
			{
				lines += System.Math.Max(1, (line.Length + perLine - 1) / perLine);
				longest = System.Math.Max(longest, System.Math.Min(line.Length, perLine));
			}
			return new Vector2(longest * mFontSize, lines * mFontSize);
		}
	}
}
