using System;
using UnityEngine;

public class CharacterRigController : MonoBehaviour
{
    private static readonly int FatalityHash = Animator.StringToHash("Fatality");
    private static readonly int FatalityIdHash = Animator.StringToHash("FatalityId");
    private static readonly int FatalityFlippedHash = Animator.StringToHash("FatalityFlipped");

    [SerializeField]
    private BuddyOutfitCreator outfitCreator;
    [SerializeField]
    private Transform rigRoot;

    private Vector3 savedRigPosition;

    public event Action OnNewRigCreated;

    public BuddyRig CurrentRig { get; private set; }

    public void CreateOutfitForID(OutfitID outfitID)
    {
        if (CurrentRig != null)
        {
            Destroy(CurrentRig.gameObject);
        }
        CurrentRig = outfitCreator.CreateBuddyForID(outfitID, rigRoot).GetComponent<BuddyRig>();
        if (OnNewRigCreated != null)
        {
            OnNewRigCreated();
        }
    }

    public void CreateHeroGunById(OutfitID outfitID, GunID gunID, Transform root)
    {
        BuddyRig rig = outfitCreator.CreateBuddyForID(outfitID, root).GetComponent<BuddyRig>();
        rig.SetGunByID(gunID);
        HeroModelManager.Instance.CurrentRig = rig;
    }

    public void SetRig(bool active)
    {
        CurrentRig.gameObject.SetActive(active);
    }

    public void ChangeRigpos(Vector3 position)
    {
        savedRigPosition = CurrentRig.transform.position;
        CurrentRig.transform.position = position;
    }

    public void RestoreRigPos()
    {
        CurrentRig.transform.position = savedRigPosition;
    }

    public void PlayFatality(ObstacleHitType hitType, bool isFlipped)
    {
        CurrentRig.SetIntAnimatorParam(FatalityIdHash, (int)hitType);
        CurrentRig.SetBoolAnimatorParam(FatalityFlippedHash, isFlipped);
        CurrentRig.SetTriggerAnimatorParam(FatalityHash);
    }
}
