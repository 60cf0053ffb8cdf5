/*
 * Popup that suggests a gun outfit chosen by GunID, which must be set before Show. Show resolves
 * the gun to set the preload icon and name label. PreShowActions resolves it again to build the
 * localised description and the button label. The select button makes that gun current in
 * GunViewController and hides the popup.
 */
using UnityEngine;

public class GUIOutfitSuggestionPopup : GUIPopup
{
    [SerializeField]
    tk2dTextMesh description;
    [SerializeField]
    GUICustomizableButton selectButton;
    [SerializeField]
    tk2dTextMesh outfitNameLabel;
    [SerializeField]
    GunID gunID;
    public GunID GunID {
        get { return gunID; }
        set { gunID = value; }
    }
	
    const string DESCRIPTION_LOCALISATION_KEY = "gui.popup.outfit.description";
    const string BUY_LOCALISATION_KEY = "gui.popup.outfit.buy";
    const string SHOOSE_PLAY_LOCALISATION_KEY = "gui.popup.outfit.choosePlay";
    
    protected override void OnEnable ()
    {
        base.OnEnable ();
        selectButton.Button.OnClick += SelectButtonClicked;
    }
    
    protected override void OnDisable ()
    {
        base.OnDisable ();
        selectButton.Button.OnClick -= SelectButtonClicked;
    }
    
    /// <summary>
    /// A gun that cannot be found skips the icon and label, but base.Show still runs.
    /// </summary>
    public override void Show ()
    {
        Gun targetGun = SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(this.GunID);
        if (targetGun != null) {
            iconToPreloadName = targetGun.PopupIconName;
            outfitNameLabel.text = targetGun.GunName;
        }
        
        base.Show ();
    }
    
    /// <summary>
    /// GunID must resolve to a gun at this point, because SetUpContent reads its fields with no
    /// null check.
    /// </summary>
    protected override void PreShowActions ()
    {
        base.PreShowActions ();
        SetUpContent(SingletonMonoBehaviour<GunViewController>.Instance.GetGunByID(this.GunID));
    }
    
    void SetUpContent(Gun targetGun) 
    {
        // The localised gun name is coloured blue, and grey is restored after it, so the rest of
        // the description stays grey.
        description.text = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(DESCRIPTION_LOCALISATION_KEY)
                            .Replace("%tag_target%", "<color=\"#0EB0EAAA\">" + LocalisationManager.Instance.GetTextByKey(targetGun.GunName) + "<color=\"#666666FF\">");
        
        // A bought gun gets the choose-and-play label; otherwise the label is the buy text.
        selectButton.LabelTextMesh.text = targetGun.IsBought ? LocalisationManager.Instance.GetTextByKey(SHOOSE_PLAY_LOCALISATION_KEY) :
                                                    LocalisationManager.Instance.GetTextByKey(BUY_LOCALISATION_KEY);
    }
    
    void SelectButtonClicked ()
    {
        // The gun becomes current whether or not it is bought.
        SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID = this.GunID;
        Hide ();
    }
}
