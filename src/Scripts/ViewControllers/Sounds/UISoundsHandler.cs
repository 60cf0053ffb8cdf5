/*
 * Plays a UI click sound for each tk2dUIItem click while this component is enabled. It listens to
 * the static OnStaticClick event, skips clicks tagged UISoundType.None and maps the other types to
 * SoundKeys.UI keys passed to SoundsManager.Play.
 */
using UnityEngine;

public class UISoundsHandler : MonoBehaviour
{
    #region MonoBehaviour

    private void OnEnable()
    {
        tk2dUIItem.OnStaticClick += this.tk2dUIItem_OnStaticClick;
    }

    private void OnDisable()
    {
        // Pairs with OnEnable, so re-enabling does not add a second handler and a disabled or
        // destroyed component gets no clicks; each enabled instance plays its own copy of the
        // sound.
        tk2dUIItem.OnStaticClick -= this.tk2dUIItem_OnStaticClick;
    }

    #endregion

    private void PlaySound(UISoundType soundType)
    {
        // A type with no case below plays nothing.
        switch (soundType)
        {
            case UISoundType.Button:
                SoundsManager.Play(SoundKeys.UI.BUTTON_CLICK);
                break;

            case UISoundType.OkButton:
                SoundsManager.Play(SoundKeys.UI.OK_BUTTON_CLICK);
                break;

            case UISoundType.CancelButton:
                SoundsManager.Play(SoundKeys.UI.CANCEL_BUTTON_CLICK);
                break;

            case UISoundType.BackButton:
                SoundsManager.Play(SoundKeys.UI.BACK_BUTTON_CLICK);
                break;

            case UISoundType.MenuButton:
                SoundsManager.Play(SoundKeys.UI.MENU_BUTTON_CLICK);
                break;

            case UISoundType.MissionButton:
                SoundsManager.Play(SoundKeys.UI.MISSION_BUTTON_CLICK);
                break;

            case UISoundType.SendChallenge:
                // SendChallenge plays the BUY_COINS key, not SEND_CHALLENGE.
                SoundsManager.Play(SoundKeys.UI.BUY_COINS);
                break;

            case UISoundType.NodeReward:
                // The literal has the same value as SoundKeys.UI.NODE_REWARD.
                SoundsManager.Play("NodeReward");
                break;

            case UISoundType.SkipSaveMe:
                SoundsManager.Play(SoundKeys.UI.SKIP_SAVE_ME_BUTTON_CLICK);
                break;
        }
    }

    private void tk2dUIItem_OnStaticClick(UISoundType soundType)
    {
        if (soundType != UISoundType.None)
        {
            this.PlaySound(soundType);
        }
    }
}
