using UnityEngine;

public class BuddyHomeAnimationController : SingletonMonoBehaviour<BuddyHomeAnimationController>
{
    private static readonly int GunIdHash = Animator.StringToHash("GunId");
    private static readonly int InShopHash = Animator.StringToHash("InShop");

    public void UpdateAnimationForWeapon(ShootingGun weapon)
    {
        if (weapon == null)
        {
            return;
        }
        BuddyRig rig = SingletonMonoBehaviour<Actor>.Instance.RigController.CurrentRig;
        if (rig != null)
        {
            rig.SetIntAnimatorParam(GunIdHash, (int)weapon.GunId);
        }
    }

    public void HeroModelActive()
    {
        BuddyRig rig = HeroModelManager.Instance.CurrentRig;
        rig.Animator.SetInteger(GunIdHash, (int)HeroModelManager.Instance.CurrentGunId);
        rig.Animator.SetBool(InShopHash, true);
    }
}
