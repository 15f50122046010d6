// Stand-in for NGUI's UISprite (as this game extended it: atlas name and path, gray state, fill size)
// and UIFilledSprite. A sprite keeps the atlas and sprite name it is given; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	// A sprite of a prefab is always cut from an atlas, as a label always has its font.
	[SerializeField] UIAtlas mAtlas = new UIAtlas();
	[SerializeField] string mSpriteName = string.Empty;
	[SerializeField] float mFillWidth = -1f;
	[SerializeField] float mFillHeight = -1f;
	[SerializeField] bool mGray;
	[SerializeField] float mFillAmount = 1f;

	// The name of the atlas the sprite was loaded from, and the folder it was loaded from.
	public string atlasName = string.Empty;
	public string atlasPath = string.Empty;
	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = Vector2.one;
	// The sliced border of the sprite in the atlas (left, bottom, right, top).
	public Vector4 border = Vector4.zero;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? string.Empty; }
	}

	// A sprite is valid once it names a sprite.
	public bool isValid { get { return !string.IsNullOrEmpty(mSpriteName); } }

	// The drawn width and height: the whole sprite (its scale) until a part of it is set.
	public float FillWidth
	{
		get { return mFillWidth < 0f ? transform.localScale.x : mFillWidth; }
		set { mFillWidth = value; }
	}

	public float FillHeight
	{
		get { return mFillHeight < 0f ? transform.localScale.y : mFillHeight; }
		set { mFillHeight = value; }
	}

	// The part of the sprite shown, 0 to 1.
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	// Shows this sprite's picture in the other sprite.
	public void CopySprite(UISprite other)
	{
		other.mAtlas = mAtlas;
		other.mSpriteName = mSpriteName;
		other.atlasName = atlasName;
		other.atlasPath = atlasPath;
	}

	// Drawn in gray (locked, not reached) or in its own colours.
	public void ChangeGray() { mGray = true; }

	public void ChangeParentColor() { mGray = false; }
}

public class UIFilledSprite : UISprite
{
	public FillDirection fillDirection = FillDirection.Radial360;
	public bool invert;
}
