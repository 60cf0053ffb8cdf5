using System.Collections.Generic;
using UnityEngine;

public class SRPopupTouchBlocker : SingletonMonoBehaviour<SRPopupTouchBlocker>
{
    [SerializeField]
    private GameObject blocker;

    private readonly List<GUIPopup> blockingPopups = new List<GUIPopup>();

    public bool IsTouchBlocked
    {
        get { return blockingPopups.Count > 0; }
    }

    public void IncreaseTouchBlock(GUIPopup popup)
    {
        blockingPopups.Add(popup);
        UpdateBlocker();
    }

    public void DecreaseTouchBlock(GUIPopup popup)
    {
        blockingPopups.Remove(popup);
        UpdateBlocker();
    }

    private void UpdateBlocker()
    {
        if (blocker != null)
        {
            blocker.SetActive(IsTouchBlocked);
        }
    }
}
