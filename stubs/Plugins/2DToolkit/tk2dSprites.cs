// Stand-in for 2D Toolkit's sprites (Unikron tk2d, in the studio's extended copy): tk2dBaseSprite, tk2dSprite,
// tk2dSlicedSprite, tk2dProgressBar, tk2dSpriteFromTexture, tk2dSpriteCollectionSize.
// They keep the sprite name, colour, scale and size the scripts set and draw nothing. No sprite collection is loaded,
// so a sprite's own size is one unit square; bounds are that square (or a sliced sprite's dimensions) times scale.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] string spriteName;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	// the name given to SetSprite (tk2d keeps an id into its collection instead)
	public string SpriteName { get { return spriteName; } }

	public void SetSprite(string spriteName)
	{
		this.spriteName = spriteName;
	}

	protected virtual Vector2 NativeSize { get { return Vector2.one; } }

	public Bounds GetBounds()
	{
		Vector2 size = NativeSize;
		return new Bounds(Vector3.zero, new Vector3(size.x * _scale.x, size.y * _scale.y, 0f));
	}

	public Bounds GetUntrimmedBounds()
	{
		return GetBounds();
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _dimensions = Vector2.one;
	[SerializeField] bool _isRoundShiftDisabled;

	public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; } }
	public bool isRoundShiftDisabled { get { return _isRoundShiftDisabled; } set { _isRoundShiftDisabled = value; } }

	protected override Vector2 NativeSize { get { return _dimensions; } }
}

public class tk2dProgressBar : tk2dSprite
{
	[SerializeField] float _fillAmount = 1f;

	public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
}

[System.Serializable]
public class tk2dSpriteCollectionSize
{
	public enum Type { Explicit, PixelsPerMeter }

	public Type type;
	public float pixelsPerMeter = 100f;
}

// Builds a sprite from a texture in tk2d; here it keeps the texture and the size settings.
public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture texture;
	public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();

	public void ForceBuild()
	{
	}

	public void Clear()
	{
	}
}
