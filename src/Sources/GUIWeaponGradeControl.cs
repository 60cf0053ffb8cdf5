/*
 * Lobby panel for the weapon currently held by GunViewController. It shows the weapon's name and
 * sets the upgrade and play buttons by the weapon's level. Show refreshes the panel before the
 * base show runs. The upgrade button's click subscription exists only while the panel is enabled.
 * The text fields receive the key strings held in the constants as they are.
 */
using System;
using TinyTeam.UI;
using UnityEngine;

public class GUIWeaponGradeControl : GUIControl
{
    #region Nested classes

    private const string BUY_KEY = "gui.lobby.button.buy";
    private const string NO_OUTFIT = "gui.lobby.button.noOutfit";
    private const string UPGRADE = "gui.lobby.button.upgrade";
    private const string PLAY = "gui.lobby.button.play";

    [SerializeField] private tk2dUIItem upgradeButton;
    [SerializeField] private tk2dTextMesh upgradeButtonText;
    [SerializeField] private tk2dSprite playButtonBackground;
    [SerializeField] private tk2dTextMesh playButtonText;
    [SerializeField] private Color activePlayButtonColor;
    [SerializeField] private Color lockedPlayButtonColor;
    [SerializeField] private Color lockedPlayButtonTextColor;
    [SerializeField] private TweenColor upgradeButtonTweenColor;

    [SerializeField] private tk2dTextMesh outfitName;

    #endregion

    #region Overrided API

    private void OnEnable()
    {
        // The handler is added while enabled and removed in OnDisable, so handlers do not pile up
        // across enable cycles.
        upgradeButton.OnClick += UpgradeButtonClicked;
    }

    private void OnDisable()
    {
        upgradeButton.OnClick -= UpgradeButtonClicked;
    }

    public override void Show(Action<GUIControl> onFinished = null, bool immediately = false,
        float delay = 0, bool callInvokes = true)
    {
        // Labels and colors are set before the base Show, so the panel appears already up to date.
        UpdateWeaponInfo();

        base.Show(onFinished, immediately, delay, callInvokes);
    }

    #endregion

    #region Public API

    public void UpdateWeaponInfo()
    {
        var currentGunData = GunViewController.Instance.CurrentWeapon;
        outfitName.text = currentGunData.GunName;

        int currentLevel = currentGunData.Level;

        // A level below 0 means the gun is not owned: the button shows the buy key and the play
        // button is locked. Levels 0..2 keep the upgrade button; level 3 or higher hides it.
        if (currentLevel < 0)
        {
            upgradeButton.gameObject.SetActive(true);
            upgradeButtonText.text = BUY_KEY;
            upgradeButtonTweenColor.SetEndState();
            playButtonBackground.color = lockedPlayButtonColor;
            playButtonText.text = NO_OUTFIT;
            playButtonText.color = lockedPlayButtonTextColor;
        }
        else if (currentLevel < 3)
        {
            upgradeButton.gameObject.SetActive(true);
            upgradeButtonText.text = UPGRADE;
            upgradeButtonTweenColor.SetBeginState();
            playButtonBackground.color = activePlayButtonColor;
            playButtonText.text = PLAY;
            playButtonText.color = Color.white;
        }
        else
        {
            upgradeButton.gameObject.SetActive(false);
            playButtonBackground.color = activePlayButtonColor;
            playButtonText.text = PLAY;
            playButtonText.color = Color.white;
        }
    }

    #endregion

    #region Private methods

    private void UpgradeButtonClicked()
    {
    }

    /// <summary>
    /// Acts only while the weapon is unowned (level below 0). Because &amp;&amp; short-circuits,
    /// TryToUpgradeLevel runs only in that case, and the panel redraws when the upgrade succeeds.
    /// </summary>
    private void BuyForCoinsClicked()
    {
        var weaponControl = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;

        if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.Level < 0 && weaponControl.TryToUpgradeLevel())
        {
            UpdateWeaponInfo();
        }
    }

    /// <summary>
    /// Same flow as BuyForCoinsClicked: an unowned weapon tries to upgrade and the panel redraws on
    /// success.
    /// </summary>
    private void BuyForGemsClicked()
    {
        var weaponControl = SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon;
        if (SingletonMonoBehaviour<GunViewController>.Instance.CurrentWeapon.Level < 0 && weaponControl.TryToUpgradeLevel())
        {
            UpdateWeaponInfo();
        }
    }

    private void HideWeaponInfoButtonClicked()
    {
        Hide();
    }

    private void ToyButtonClicked()
    {
        Show();
    }
    #endregion
}
