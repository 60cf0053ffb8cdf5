/*
 * A carousel button for one gun. Tapping a gun that is not selected scrolls the gun carousel to
 * this button's slot and logs the tap. Tapping the gun that is already selected asks GunsUI to
 * equip it, but only if it has been bought. SetTick refreshes the bought marker, and Num exposes
 * the slot index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class GunNavigationButton : MonoBehaviour 
{
    [SerializeField] private Button selectButton;
    [SerializeField] private Transform centerPoint;
    [SerializeField] private Image icon;
    [SerializeField] private int num;
    [SerializeField] private GunsHorizontalScrollSnap horizontalScrollSnap;
    [SerializeField]
    public GunID gunid;
    [SerializeField] private Image tickObj;
    [SerializeField] private Image newRig;
    [SerializeField] private GunsUI MParnt;
    private Vector3 orScale = new Vector3 (1f, 1f, 1f);

	public int Num { get { return num; } }

	// Use this for initialization
	void Start () 
    {
		selectButton.onClick.AddListener(SelectButtonClick);
	}
	
	public void SelectButtonClick()
    {   
        // Taps are ignored while the parent GunsUI locks scene operations.
        if(MParnt!=null && MParnt.LockSceneOperation)
            return;

        if(SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID!=gunid)
        {
            horizontalScrollSnap.SetCurrentNumber(num, true);
            if (UIManager.Instance.CurrentScreen != null)
                DlogManager.DlogButtonOnClick(
                    string.Format("{0}-{1}.{2}-OnClick", UIManager.Instance.CurrentScreen.ID,
                        SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, num));
        }
        else
        {
            if (SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(gunid).IsBought)
            {
                MParnt.SelectionGun();
            }
        }
    }

    /// <summary>
    /// The tick shows only for bought guns. It is green when this is the profile's equipped gun and
    /// white otherwise.
    /// </summary>
    public void SetTick()
    {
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
