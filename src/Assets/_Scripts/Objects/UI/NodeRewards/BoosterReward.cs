/*
 * A node reward that grants boosters. Its text, popup position, rotation, camera fov and popup
 * object are all chosen by RewardType. Each of the four known types maps to a localisation key, a
 * DailyBonusManager reward config and a NodeRewardType. Any other type falls back to the base
 * values, except the popup object, which logs an error and is null. Collecting adds Amount
 * boosters of that type to BoosterManager after the base collection.
 */
using UnityEngine;

public class BoosterReward : NodeReward {

    public BoosterType RewardType { get; set; }

    public override string RewardDescription {
        get {
            string description = string.Empty;
            switch (RewardType) {
                case BoosterType.AmmoBonus:
                    description = LocalisationManager.Instance.GetTextByKey(AMMO_BOOSTER);
                    break;
                case BoosterType.BonusMultiplier:
                    description = LocalisationManager.Instance.GetTextByKey(MULTIPLIER_BOOSTER);
                    break;
                case BoosterType.Headstart:
                    description = LocalisationManager.Instance.GetTextByKey(HEADSTART_BOOSTER);
                    break;
                case BoosterType.Energy:
                    description = LocalisationManager.Instance.GetTextByKey(ENERGY_BOOSTER);
                    break;
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(description)) {
                // Amount and the text are joined with no space, so an Amount of 3 gives "+ 3"
                // followed straight by the localised text. An empty lookup falls through to the
                // base description.
                return string.Format("+ {0}{1}", Amount, description);
            }

            return base.RewardDescription;
        }
    }

    public override Vector3 PopupPosition {
        get {
            switch (RewardType) {
                case BoosterType.AmmoBonus:
                    return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.AmmoBooster).popupPosition;
                case BoosterType.BonusMultiplier:
                    return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.MultiplierBooster).popupPosition;
                case BoosterType.Headstart:
                    return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.HeadstartBooster).popupPosition;
                case BoosterType.Energy:
                    // Energy uses the EnergyBooster config here, while its popup object uses
                    // NodeRewardType.Energy.
                    return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.EnergyBooster).popupPosition;

                default:
                    break;
            }

            return base.PopupPosition;
        }
    }

    public override Quaternion PopupRotation {
        get {
            switch (RewardType) {
                case BoosterType.AmmoBonus:
                    // Configs store rotation as Euler angles, which are converted to a Quaternion.
                    return Quaternion.Euler(SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.AmmoBooster).popupRotation);
                case BoosterType.BonusMultiplier:
                    return Quaternion.Euler(SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.MultiplierBooster).popupRotation);
                case BoosterType.Headstart:
                    return Quaternion.Euler(SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.HeadstartBooster).popupRotation);
                case BoosterType.Energy:
                    return Quaternion.Euler(SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.EnergyBooster).popupRotation);

                default:
                    break;
            }

            return base.PopupRotation;
        }
    }

    public override float CameraFov {
        get {
            switch (RewardType) {
                case BoosterType.AmmoBonus:
                    return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.AmmoBooster).modelRenderCameraFov;
                case BoosterType.BonusMultiplier:
                    return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.MultiplierBooster).modelRenderCameraFov;
                case BoosterType.Headstart:
                    return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.HeadstartBooster).modelRenderCameraFov;
                case BoosterType.Energy:
                    return SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardConfigForType(DailyRewardType.EnergyBooster).modelRenderCameraFov;

                default:
                    break;
            }

            return base.CameraFov;
        }
    }

    public override GameObject RewardObject {
        get {
            // The inherited field is overwritten on every get, so a non-null base object always
            // wins over the popup object.
            rewardObject = base.RewardObject;
            if (rewardObject == null) {
                rewardObject = NodeRewardPopupObject;
            }

            return rewardObject;
        }
    }

    public override GameObject NodeRewardPopupObject {
        get {
            switch (RewardType) {
                case BoosterType.AmmoBonus:
                    return UIManager.Instance.NodeRewardPopupObject(NodeRewardType.BoosterAmmo);
                case BoosterType.BonusMultiplier:
                    return UIManager.Instance.NodeRewardPopupObject(NodeRewardType.BoosterMultiplier);
                case BoosterType.Headstart:
                    return UIManager.Instance.NodeRewardPopupObject(NodeRewardType.BoosterHeadstart);
                case BoosterType.Energy:
                    return UIManager.Instance.NodeRewardPopupObject(NodeRewardType.Energy);

                default:
                    CustomDebug.LogError("NodeRewardPopupObject not set!");
                    // With an unknown type this makes RewardObject null as well, when the base has
                    // none.
                    return null;
            }
        }
    }
    
    public override void CollectReward() {
        base.CollectReward();
        BoosterManager.Instance.AddCount(RewardType, Amount);
    }

    /// <summary>
    /// Localisation keys for the four booster descriptions.
    /// </summary>
    private const string AMMO_BOOSTER = "gui.popup.nodereward.bAmmo";
    private const string MULTIPLIER_BOOSTER = "gui.popup.nodereward.bMultiplier";
    private const string HEADSTART_BOOSTER = "gui.popup.nodereward.bHeadstart";
    private const string ENERGY_BOOSTER = "gui.popup.nodereward.bEnergy";
}
