/*
 * Shows a price before and after a 20% discount, with a strike line sized to the original price.
 * Update compares the mirrored copy with salePercentText and calls SetText whenever they differ.
 */
using UnityEngine;
using UnityEngine.UI;

public class SalePercentValue : MonoBehaviour {

    [SerializeField]
    public Text salePercentText;

    [SerializeField]
    Text beforeTheDiscount;

    [SerializeField]
    Text afterTheDiscount;

    [SerializeField]
    Image discountLine;
	
	// Update is called once per frame
    void Update()
    {
        if (beforeTheDiscount.text != salePercentText.text)
        {
            SetText();
        }

    }

    // set the two text
    public void SetText()
    {
        beforeTheDiscount.text = salePercentText.text;
        // Commas are removed before parsing, so "1,250" becomes 1250 * 0.8 = 1000, shown as
        // "1000!"; non-numeric text makes int.Parse throw.
        afterTheDiscount.text = ((int)(int.Parse(salePercentText.text.Replace(",", string.Empty)) * 0.8f)).ToString() + "!";

        // The line is as wide as the summed glyph advances plus 5, and 6 high.
        discountLine.rectTransform.sizeDelta = new Vector2(GetTextX(beforeTheDiscount) + 5, 6);
    }

    private float GetTextX(Text price)
    {
        float width = 0;
        CharacterInfo ci;
        // Glyphs must be requested into the font texture before GetCharacterInfo returns their
        // metrics.
        price.font.RequestCharactersInTexture(price.text, price.fontSize, price.fontStyle);
        for (int i = 0; i < price.text.Length; i++)
        {
            price.font.GetCharacterInfo(price.text[i], out ci, price.fontSize);
            width += ci.advance;
        }
        return width;
    }
}
