/*
 * Home-screen gift button bound to one gift id set in the inspector; CanShow decides whether it is
 * visible, and OnClick opens the gift popup with that gift's prefab.
 */
using UnityEngine;
using UnityEngine.UI;
public class MapGiftButton : MonoBehaviour
{
    [SerializeField]
    private string m_giftDataId;

    [SerializeField] private Image m_icon;

    /// <summary>
    /// Requires the gift to exist with homeIconStatus 1. Character-weapon gifts show while an
    /// unbought hero is available, and reading the property also swaps the icon to that hero's
    /// avatar.
    /// </summary>
    public bool CanShow
    {
        get
        {
            var giftData = GiftManager.Instance.GetGiftData(m_giftDataId);
            if (giftData != null && giftData.homeIconStatus == 1)
            {
                if (giftData.GiftType == GiftName.CharacterWeapon)
                {
                    OutfitID outfit;
                    GunID gun;
                    bool isExist = GiftManager.Instance.GetCharacterWeapon(out outfit, out gun);

                    if (isExist && null != m_icon)
                    {
                        m_icon.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(ResourcesSpriteManager.SpriteType.Avatar, outfit.ToString());
                    }

                    return isExist;
                }
                

                return giftData.CanBuy;
            }

            return false;
        }
    }

    public void OnClick()
    {
        // An unset id, an unknown gift or a missing popup prefab opens nothing.
        if (m_giftDataId == string.Empty)
                return;

        var giftData = GiftManager.Instance.GetGiftData(m_giftDataId);

        if (giftData != null)
        {
            string path = GiftManager.Instance.GiftUIPrefabs(giftData);
            UnityEngine.Object prefabs = Resources.Load(path);
            if (prefabs != null)
            {
                GiftPopup gp = (UIManager.Get(UIScreens.GiftPopup)) as GiftPopup;
                if (gp != null)
                {
                    gp.GetPrfabspath(giftData, path, prefabs);
                    // The handler removes itself on close, so repeated clicks do not stack
                    // subscriptions.
                    gp.OnClose += CloseGiftPopo;
                    gp.Open();
                }
            }
        }
    }

    private void CloseGiftPopo(BaseUI obj)
    {
        obj.OnClose -= CloseGiftPopo;
    }
}
