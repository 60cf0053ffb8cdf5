/*
 * Holds one perk row's inspector-assigned default icon, selected icon and title, exposed read-only
 * so HeroUpgradeControl can fill them in. Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroUpgradeItem : MonoBehaviour
{
    [SerializeField]
    private Image defultIcon;

    [SerializeField]
    private Image selectIcon;

    [SerializeField]
    private Text title;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public Image DefultIcon
    {
        get
        {
            return defultIcon;
        }
    }

    public Image SelectIcon
    {
        get
        {
            return selectIcon;
        }
    }

    public Text Title
    {
        get
        {
            return title;
        }
    }
}
