/*
 * Slides a horizontal row of gun entries so that the selected slot sits at local x = 415 − slot ×
 * 115. A drag of more than 100 pixels on the HeroesUI screen steps one slot. SetGunNumber tells
 * the weapon switch control to change weapon, clamps the slot to 0–7, and starts a one-second lerp
 * coroutine. A touch that begins inside the middle screen band sets isClick, which stops that
 * animation. On release, a touch handler can derive a slot from the row's current position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class NavigationManager : MonoBehaviour
{
    /// <summary>
    /// Slots run from 0 to MAX_GUN_NUMBER − 1, that is 0 to 7.
    /// </summary>
    private const int MAX_GUN_NUMBER = 8;

    [SerializeField] private RectTransform characterParent;
    [SerializeField] private MainMenuWeaponSwitchControl switchControl;
    private int gunNumber;
    private bool isClick;
    private float moveDis;
    private Vector3 ordPoint;
    public bool isDown = false;
    /// <summary>
    /// Remembers the touch that last caused a step, so one continuous drag moves only one slot.
    /// </summary>
    private TouchInfo lastTouchToChange;
    private float size = 115f;
    void OnEnable()
    {
        isDown = false;
        TouchManager.TouchMoveEvent += HandleTouchMoveEvent;

        // On enable the row jumps to the BuddyGun slot without switching weapons, because isSwitch
        // is false.
        gunNumber = switchControl.GetGunNumber(GunID.BuddyGun);
        SetGunNumber(gunNumber, false);
    }

    void OnDisable()
    {
        TouchManager.TouchMoveEvent -= HandleTouchMoveEvent;
    }

    void HandleTouchMoveEvent(TouchInfo touch)
    {
        if (UIManager.Instance.CurrentScreen != null && UIManager.Instance.CurrentScreen.ID == UIScreens.HeroesUI)
        {
            if (lastTouchToChange == touch)
            {
                return;
            }
            Vector2 detaPosition = touch.position - touch.startPosition;
            // A drag to the right of more than 100 pixels steps back one slot and is logged as
            // SCROLL_LEFT. A drag to the left of more than 100 pixels steps forward one slot and
            // is logged as SCROLL_RIGHT. Smaller drags do nothing.
            if (Mathf.Abs(detaPosition.x) > 100)
            {
                if (detaPosition.x > 100)
                {
                    if (UIManager.Instance.CurrentScreen != null)
                    {
                        DlogManager.DlogButtonOnClick(
                            string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID,
                                SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.SCROLL_LEFT));
                        DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID,
                            SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID - 1);
                    }
                    SetGunNumber(gunNumber - 1);
                }
                else if (detaPosition.x < 100)
                {
                    SetGunNumber(gunNumber + 1);
                    if (UIManager.Instance.CurrentScreen != null)
                    {
                        DlogManager.DlogButtonOnClick(
                            string.Format("{0}{1}.{2}", UIManager.Instance.CurrentScreen.ID,
                                SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, DlogManager.SCROLL_RIGHT));
                        DlogManager.CurrentSceneName = string.Format("{0}-{1}", UIManager.Instance.CurrentScreen.ID,
                            SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID + 1);
                    }
                }
                lastTouchToChange = touch;
            }
        }
    }

    void HandleTouchBeganEvent(TouchInfo touchInfo)
    {
        moveDis = 0;
        // Touches count as clicks only if they start between 125/910 and 375/910 of the screen
        // height. For example, on a 910-pixel-high screen that is y from 125 to 375.
        if (touchInfo.startPosition.y > Screen.height * 125f / 910f && touchInfo.startPosition.y < Screen.height * 375f / 910f)
        {
            isClick = true;
        }
        else
        {
            isClick = false;
        }
    }

    void HandleTouchEndedEvent(TouchInfo touchInfo)
    {
        if (isClick && moveDis >= 0.5f)
        {
            isClick = false;

            if (characterParent.localPosition.x < 415)
            {
                // The row's distance from x = 415 is divided by the slot width. A remainder adds
                // or subtracts one slot depending on the swipe direction. For example, x = 115
                // gives a distance of 300, which is 2 slots with 70 left over, and a left swipe
                // makes it slot 3.
                gunNumber = (int)(Mathf.Abs(characterParent.localPosition.x - 415) / size) + (Mathf.Abs(characterParent.localPosition.x - 415) % size > 0 ? (touchInfo.GetTouchMoveDirection() == TouchInfo.TouchMoveDirection.LEFT ? 1 : -1) : 0);
            }
            else
            {
                gunNumber = 0;
            }
            if (UIManager.Instance.CurrentScreen != null)
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID,
                    string.Format("{0}-{1}-ScrollView",
                        SingletonMonoBehaviour<GunViewController>.Instance.CurrentGunID, gunNumber));
            SetGunNumber(gunNumber);
        }
        else
        {
            isClick = false;
        }
    }

    public void SetGunNumber(int num, bool isSwitch = true)
    {
        if (isSwitch)
        {
            // The switch control receives num before it is clamped. Only the stored gunNumber is
            // limited to 0–7.
            switchControl.SwitchWeapon(false, num, 1f);
        }
        gunNumber = num;
        gunNumber = (gunNumber > MAX_GUN_NUMBER - 1) ? (MAX_GUN_NUMBER - 1) : gunNumber;
        gunNumber = (gunNumber < 0) ? 0 : gunNumber;
        isClick = false;
        StartCoroutine(GotoGunNumber());
    }

    /// <summary>
    /// The growing time value is used as the lerp factor, so each frame moves further toward the
    /// target until the factor reaches 1. At the end the position is set exactly, for example to
    /// 185 for slot 2. The loop stops early when isClick is set.
    /// </summary>
    IEnumerator GotoGunNumber()
    {
        float time = 0f;
        ordPoint = characterParent.localPosition;
        while (time <= 1f)
        {
            time += Time.deltaTime;
            if (time > 0.1f && isDown)
            {
                isDown = false;
            }
            if (isClick)
            {
                yield break;
            }
            // A position of exactly zero is replaced with the last recorded point before lerping.
            if (characterParent.localPosition == Vector3.zero)
            {
                characterParent.localPosition = ordPoint;
            }
            characterParent.localPosition = Vector3.Lerp(characterParent.localPosition,
                new Vector3(415 - gunNumber * size, 0f, 0f), time);
            ordPoint = characterParent.localPosition;
            yield return 0;
        }
        characterParent.localPosition = new Vector3(415 - gunNumber * size, 0f, 0f);
    }
}
