using UnityEngine;

// A save-me bonus of boosters; the popup picks which booster it gives.
public class SaveMeBonusBooster : SaveMeBonusBase
{
    [SerializeField] private GameObject ammoIcon;
    [SerializeField] private GameObject multiplierIcon;

    private BoosterType boosterType = BoosterType.AmmoBonus;

    public void SetBoosterByType(BoosterType booster)
    {
        boosterType = booster;
    }

    public override void SetBonusParams()
    {
        base.SetBonusParams();
        if (ammoIcon != null)
        {
            ammoIcon.SetActive(boosterType == BoosterType.AmmoBonus);
        }
        if (multiplierIcon != null)
        {
            multiplierIcon.SetActive(boosterType == BoosterType.BonusMultiplier);
        }
    }

    public override void CollectBonus()
    {
        BoosterManager.Instance.AddCount(boosterType, amount);
    }
}
