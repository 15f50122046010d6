// Stand-in for NGUI's UILabel (with this game's extra line gap and thin-to-fit flag): a text widget
// that keeps its text and colours and measures its text in characters; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = string.Empty;
	[SerializeField] UIFont mFont = new UIFont();
	[SerializeField] int mLineWidth;

	public Color effectColor = Color.black;
	// Squeezes the text to fit its width instead of wrapping it.
	public bool thinToFit;
	// Extra space between characters (x) and lines (y).
	public Vector2 m_Gap = Vector2.zero;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}

	// The width in pixels at which the text wraps; 0 does not wrap.
	public int lineWidth
	{
		get { return mLineWidth; }
		set { mLineWidth = value; }
	}

	// The size of the text in units of the font's height: x the longest line, y the number of lines.
	public Vector2 relativeSize
	{
		get
		{
			float scale = transform.localScale.x;
			float maxWidth = (mLineWidth > 0 && !thinToFit && scale > 0f) ? mLineWidth / scale : 0f;
			string[] lines = UIFont.Wrap(mText, maxWidth, 0).Split('\n');
			float width = 0f;
			foreach (string line in lines) width = Mathf.Max(width, line.Length);
			return new Vector2(width, lines.Length);
		}
	}
}
