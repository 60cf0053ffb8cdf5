/*
 * A carousel button for one hero outfit. Tapping an outfit that is not selected scrolls the hero
 * carousel to this button's slot and logs the tap. Tapping the outfit that is already selected
 * equips it through HeroesUI, but only if it has been bought. SetTick refreshes the bought marker.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class HeroNavigationButton : MonoBehaviour
{
    [SerializeField] private Button selectButton;
    [SerializeField] private Transform centerPoint;
    [SerializeField] private Image icon;
    [SerializeField] private int num;
    [SerializeField] private HerosHorizontalScrollSnap horizontalScrollSnap;
    [SerializeField]
    public OutfitID gunid;
    [SerializeField] private Image tickObj;
    [SerializeField] private Image newRig;
    [SerializeField] private HeroesUI MParnt;
    private Vector3 orScale = new Vector3(1f, 1f, 1f);

    // Use this for initialization
    void Start()
    {
        selectButton.onClick.AddListener(SelectButtonClick);
    }

    public void SelectButtonClick()
    {
        // Taps are ignored while the parent screen locks scene operations.
        if (MParnt != null && MParnt.LockSceneOperation)
            return;

        if (OutfitViewController.Instance.CurrentOutfitID != gunid)
        {
            horizontalScrollSnap.SetCurrentNumber(num, true);
            if (UIManager.Instance.CurrentScreen != null)
                DlogManager.DlogButtonOnClick(
                    string.Format("{0}-{1}.{2}-OnClick", UIManager.Instance.CurrentScreen.ID, OutfitViewController.Instance.CurrentOutfitID, num));
        }
        else
        {
            if (OutfitViewController.Instance.GetHeroOutfitByID(gunid).IsBought)
            {
                MParnt.SelectionHero();
            }
        }
    }

    /// <summary>
    /// The tick shows only for bought outfits. It is green when this is the profile's equipped
    /// outfit and white otherwise.
    /// </summary>
    public void SetTick()
    {
        tickObj.gameObject.SetActive(OutfitViewController.Instance.GetHeroOutfitByID(gunid).IsBought);
        if (Profile.Instance.GetCurrentOutfitID() == gunid)
        {
            tickObj.color = new Color(0.03f, 0.8f, 0f);
        }
        else
        {
            tickObj.color = Color.white;
        }
    }
}
