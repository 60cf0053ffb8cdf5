/*
 * Positions a price text and an icon side by side along x, re-running the layout whenever the
 * text's vertices are dirtied. GetTextX measures the text from its glyph advances, and
 * OnValueChanged adds the icon width and the gap before placing both by the anchor.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceLayout : MonoBehaviour
{
    [SerializeField]
    private Text price;

    [SerializeField]
    private Image ico;

    [Button]
    public string ButtonFun = "OnValueChanged";

    private enum Anchor
    {
        Left,
        Center,
        Right
    }
    [SerializeField]
    private Anchor anchor = Anchor.Center;

    [SerializeField]
    private float interval = 10f;

    /// <summary>
    /// Registering here and unregistering in OnDisable keeps OnValueChanged running on text
    /// rebuilds only while this component is enabled.
    /// </summary>
    private void OnEnable()
    {
        price.RegisterDirtyVerticesCallback(OnValueChanged);
    }

    private void OnDisable()
    {
        price.UnregisterDirtyVerticesCallback(OnValueChanged);
    }

    private void OnValueChanged()
    {
        if (price == null)
        {
            price = GetComponentInChildren<Text>();
        }
        if (ico == null)
        {
            ico = GetComponentInChildren<Image>();
        }

        var textX = GetTextX();
        var icoX = ico.rectTransform.sizeDelta.x;
        // Center example with textX 60, icoX 20 and interval 10: totalX is 90, the icon goes to x
        // -35 and the text to x 15, so with centred pivots the pair spans -45 to 45.
        var totalX = textX + icoX + interval;

        switch (anchor)
        {
            case Anchor.Center:
                {
                    ico.rectTransform.SetLocalPositionX((totalX - icoX) / -2f);
                    price.rectTransform.SetLocalPositionX((totalX - textX) / 2f);
                }
                break;
            // Left puts the text first from x 0 and the icon after it; the same numbers give text
            // x 30 and icon x 80.
            case Anchor.Left:
                {
                    ico.rectTransform.SetLocalPositionX(textX + interval + icoX / 2);
                    price.rectTransform.SetLocalPositionX(textX / 2);
                }
                break;
        }
    }

    private float GetTextX()
    {
        float size = 0;
        // Glyphs are requested into the font texture first so GetCharacterInfo reports their
        // advances; empty text gives width 0.
        price.font.RequestCharactersInTexture(price.text, price.fontSize, price.fontStyle);
        CharacterInfo charInfo;
        for (int i = 0; i < price.text.Length; i++)
        {
            price.font.GetCharacterInfo(price.text[i], out charInfo, price.fontSize);
            size += charInfo.advance;
        }
        return size;
    }
}
