/*
 * In-game message variant that exposes its price-with-icon widget and text label, both set in the
 * inspector, for callers to fill in.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameMessageAchievement : InGameMessageInfo
{
    [SerializeField]
    private GUIPriceWithIconNew priceWithIcon;
    [SerializeField]
    private Text message;

    public GUIPriceWithIconNew PriceWithIcon
    {
        get
        {
            return priceWithIcon;
        }
    }
    public Text Message
    {
        get
        {
            return message;
        }
    }
}
