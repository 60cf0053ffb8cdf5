// Stand-in for UnityEngine.Font, FontStyle, CharacterInfo and TextAnchor. No glyphs are rasterised: a font answers
// fixed metrics (a glyph advances about half the font size, a space a third), enough for scripts that lay out text.
namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public struct CharacterInfo
	{
		public int index;
		public int size;
		public FontStyle style;
		public int advance;
	}

	public sealed class Font : Object
	{
		public int fontSize = 16;

		public Font() { }
		public Font(string name) { this.name = name; }

		public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }

		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
		{
			if (size <= 0) size = fontSize;
			int advance = Mathf.CeilToInt(size * (ch == ' ' ? 0.33f : 0.5f) * (style == FontStyle.Bold || style == FontStyle.BoldAndItalic ? 1.1f : 1f));
			info = new CharacterInfo { index = ch, size = size, style = style, advance = advance };
			return true;
		}
	}
}
