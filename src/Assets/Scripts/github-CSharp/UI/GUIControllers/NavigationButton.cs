/*
 * A carousel button for one gun. Every tap, unless the parent HeroesUI is locked, scrolls the gun
 * carousel to this button's slot and logs the screen, the current gun and the slot number. SetTick
 * shows the "new" badge when one is assigned, shows the tick when the gun is bought, and colours
 * the tick green for the profile's equipped gun and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class NavigationButton : MonoBehaviour
{
    [SerializeField] private Button selectButton;
    [SerializeField] private Transform centerPoint;
    [SerializeField] private Image icon;
    [SerializeField] private int num;
    [SerializeField] private GunsHorizontalScrollSnap  horizontalScrollSnap;
    [SerializeField] private GunID gunid;
    [SerializeField] private Image tickObj;
    [SerializeField] private Image newRig;
    [SerializeField] private HeroesUI MParnt;
    private Vector3 orScale = new Vector3(1f, 1f, 1f);

    // Use this for initialization
    void Start()
    {
        selectButton.onClick.AddListener(SelectButtonClick);
    }

    private void SelectButtonClick()
    {
        if (MParnt != null && MParnt.LockSceneOperation)
            return;

        horizontalScrollSnap.SetCurrentNumber(num, true);
        if (UIManager.Instance.CurrentScreen != null)
            DlogManager.DlogButtonOnClick(string.Format("{0}-{1}.{2}-OnClick", UIManager.Instance.CurrentScreen.ID,
                SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, num));
    }

    public void SetTick()
    {
        // The badge image is optional, so it is updated only when one has been assigned.
        if (newRig != null)
        {
            newRig.gameObject.SetActive(NewRigControl.Instance.IsNewRig(gunid));
        }
        tickObj.gameObject.SetActive(SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(gunid).IsBought);
        if (Profile.Instance.GetCurrentGunID() == gunid)
        {
            tickObj.color = new Color(0.03f, 0.8f, 0f);
        }
        else
        {
            tickObj.color = Color.white;
        }
    }
}
