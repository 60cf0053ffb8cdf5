// Stand-in for 2D Toolkit's tk2dTextMesh (in the studio's extended copy, with CurrentMeshBounds, MaxTextLength and
// GetBounds). It keeps the text and colour the scripts set and draws nothing. No font is loaded, so every character
// counts as a cell of one unit square: the bounds are the longest line by the number of lines, centred, and a text wider
// than MaxTextLength (when set) is shrunk to that width.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] float maxTextLength;

	public string text { get { return _text; } set { _text = value ?? ""; } }
	public Color color { get { return _color; } set { _color = value; } }
	public float MaxTextLength { get { return maxTextLength; } set { maxTextLength = value; } }

	public Bounds CurrentMeshBounds
	{
		get
		{
			string[] lines = _text.Split('\n');
			float width = 0f;
			foreach (string line in lines)
			{
				width = Mathf.Max(width, line.Length);
			}
			float height = _text.Length == 0 ? 0f : lines.Length;
			if (maxTextLength > 0f && width > maxTextLength)
			{
				height *= maxTextLength / width;
				width = maxTextLength;
			}
			return new Bounds(Vector3.zero, new Vector3(width, height, 0f));
		}
	}

	public Bounds GetBounds()
	{
		return CurrentMeshBounds;
	}
}
