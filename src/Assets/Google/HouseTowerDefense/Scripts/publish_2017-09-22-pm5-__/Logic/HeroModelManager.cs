/*
 * Shows one hero model, with a chosen outfit and gun, in front of a dedicated UI camera and
 * removes it again. ShowHeroModel first destroys any model already shown and records the outfit
 * and gun. It then asks the Actor's rig controller to build the model under the camera, places it
 * for one of three layouts, and moves it onto the camera's layer. The static Instance is whichever
 * component ran Awake last.
 */
using UnityEngine;

public class HeroModelManager : MonoBehaviour
{
    [SerializeField]
    private Camera CurrentCamera;
    [SerializeField]
    private CharacterRigController rigController;

    public bool isDebug;
    private BuddyRig currentRig;
    private static HeroModelManager instance;

    private bool modelShowOnUI;

    private GunID currentGunId = GunID.Rambo;
    private OutfitID currentHeroId = OutfitID.Rambo;

    public GunID debugGunId = GunID.Rambo;
    public OutfitID debugHeroId = OutfitID.Rambo;

    public static HeroModelManager Instance
    {
        get
        {
            return instance;
        }
    }

    public Animator Animator
    {
        get
        {

            // Reads through CurrentRig, so a model has to be shown; with none this fails with a
            // null reference.
            return CurrentRig.Animator;
        }
    }

    public BuddyRig CurrentRig
    {
        get { return currentRig; }
        set { currentRig = value; }
    }
    public GunID CurrentGunId
    {
        get { return currentGunId; }
        set { currentGunId = value; }
    }
    public OutfitID CurrentHeroId
    {
        get { return currentHeroId; }
        set { currentHeroId = value; }
    }

    public bool ModelShowOnUI
    {
        get { return modelShowOnUI; }
        set { modelShowOnUI = value; }
    }


    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    void Update()
    {
    }

    public void ShowHeroModel(OutfitID outfitID, GunID gunID, HeroModelType heroModelType = HeroModelType.Doll)
    {
        Debug.LogError("heroModel outfitID:"+ outfitID.ToString()+" gunId:"+ gunID.ToString());
        HideHeroModel();
        modelShowOnUI = true;
        CurrentGunId = gunID;
        CurrentHeroId = outfitID;
        // SetPosition and Utils.SetLayer below dereference currentRig, and this method never
        // assigns it. It must therefore be set through CurrentRig before they run.
        SingletonMonoBehaviour<Actor>.Instance.RigController.CreateHeroGunById(outfitID, gunID, CurrentCamera.transform);
        SetPosition(heroModelType);
        Utils.SetLayer(currentRig.gameObject, CurrentCamera.gameObject);
        SingletonMonoBehaviour<BuddyHomeAnimationController>.Instance.HeroModelActive();
    }

    private void SetPosition(HeroModelType heroModelType)
    {
        // Gift and Doll share a field of view of 50 and one rotation, and differ only in x offset
        // (-0.12 against -0.68). PhotoWall uses a field of view of 62 and its own pose. Any other
        // type leaves both the camera and the model untouched.
        if (heroModelType == HeroModelType.Gift)
        {
            CurrentCamera.fieldOfView = 50;
            currentRig.gameObject.transform.localPosition = new Vector3(-0.12f, -1.05f, -0.65f);
            currentRig.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(-1.1f, 103.1f, -5.8f));
        }
        else if (heroModelType == HeroModelType.Doll)
        {
            CurrentCamera.fieldOfView = 50;
            currentRig.gameObject.transform.localPosition = new Vector3(-0.68f, -1.05f, -0.65f);
            currentRig.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(-1.1f, 103.1f, -5.8f));
        }
        else if (heroModelType == HeroModelType.PhotoWall)
        {
            CurrentCamera.fieldOfView = 62;
            currentRig.gameObject.transform.localPosition = new Vector3(-0.339f, -0.9365f, -0.676f);
            currentRig.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(352.23f, 93.585f, 2.095f));
        }
    }

    public void HideHeroModel()
    {
        if (currentRig != null)
        {
            // Destroy takes effect at the end of the frame, but the reference is cleared at once,
            // so later calls treat no model as shown.
            Destroy(currentRig.gameObject);
        }
        currentRig = null;
        modelShowOnUI = false;
    }
}
