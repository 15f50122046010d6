// Stand-in for NGUI's UIFont and its bitmap-font data: wraps text into lines. The glyph sizes are
// engine data that isn't written, so there is one font, every character one unit (the font's height)
// wide.
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class BMFont
{
	// The height of the font's characters in pixels (the line height the game's labels use).
	public int charSize = 30;
}

[Serializable]
public class UIFont
{
	public enum SymbolStyle
	{
		None,
		Uncolored,
		Colored,
	}

	[SerializeField] BMFont mFont = new BMFont();

	public BMFont bmFont { get { return mFont; } }

	// The text with line breaks put in so that no line is wider than maxWidth (in units of the
	// font's height; 0 = no limit) and, when maxLineCount > 0, cut after that many lines.
	public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding, SymbolStyle symbolStyle, Vector2 gap)
	{
		float size = mFont.charSize > 0 ? mFont.charSize : 1f;
		float charWidth = 1f + gap.x / size;
		return Wrap(text, maxWidth / charWidth, maxLineCount);
	}

	internal static string Wrap(string text, float maxWidth, int maxLineCount)
	{
		if (string.IsNullOrEmpty(text)) return string.Empty;
		StringBuilder sb = new StringBuilder();
		int lines = 1;
		int width = 0;
		foreach (char c in text.Replace("\r\n", "\n"))
		{
			bool newLine = c == '\n';
			if (!newLine && maxWidth > 0f && width > 0 && width + 1 > maxWidth) newLine = true;
			if (newLine)
			{
				if (maxLineCount > 0 && lines == maxLineCount) break;
				sb.Append('\n');
				lines++;
				width = 0;
				if (c == '\n') continue;
			}
			sb.Append(c);
			width++;
		}
		return sb.ToString();
	}
}
