/*
 * Turns reward item identifiers into the matching reward popup. A string id is parsed as the
 * integer value of eItemType and passed to the enum overload. That overload opens the profile's
 * reward UI on the current screen with the matching BoosterType and count, passing callbackFinish
 * through.
 */
using UnityEngine;

public class ItemManager
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static ItemManager m_instance = null;
    public static ItemManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ItemManager();
            }
            return m_instance;
        }
    }

    public void OpenRewardGUI(eItemType type, int count, System.Action callbackFinish = null)
    {
        // Energy and any value not listed below open nothing, so callbackFinish is not passed on
        // and will not run from here.
        switch (type)
        {
            case eItemType.Gems:
                Profile.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID, BoosterType.Gems, count, callbackFinish);
                break;

            case eItemType.Energy:
                break;
            case eItemType.Coins:
                Profile.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID, BoosterType.Coins, count, callbackFinish);
                break;
            case eItemType.Heroes_RamBo:
                Profile.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID, BoosterType.Heroes_RamBo, count, callbackFinish);
                break;
            case eItemType.Headstart:
                Profile.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID, BoosterType.Headstart, count, callbackFinish);
                break;
            case eItemType.AmmoBonus:
                Profile.Instance.OpenFreeEnergysRewardUI(UIManager.Instance.CurrentScreen, UIManager.Instance.CurrentScreen.ID, BoosterType.AmmoBonus, count, callbackFinish);
                break;
        }
    }

    public void OpenRewardGUI(string itemId, int count, System.Action callbackFinish = null)
    {
        // Only the empty string is caught here; null or non-numeric text makes int.Parse throw,
        // e.g. "abc" raises FormatException.
        if (itemId == string.Empty)
        {
            return;
        }

        eItemType type = (eItemType)(int.Parse(itemId));

        OpenRewardGUI(type, count, callbackFinish);
    }

    public eItemType GetTypeByID(string itemId)
    {
        // Same parse as OpenRewardGUI: "5" casts to the eItemType with value 5 even if no member
        // has that value, and empty gives None.
        if (itemId != string.Empty)
        {
            return (eItemType)(int.Parse(itemId));
        }

        return eItemType.None;
    }
}
