/*
 * Shows the current weapon's name panel, switching between a coming-soon view and a name view
 * colored by ownership. UpdateState reads GunViewController's current weapon on each call. While
 * isTimerActive is set, Update runs a once-per-second countdown that writes the remaining time
 * into the header label. When the end time passes, it falls back to UpdateState.
 */
using UnityEngine;
using System;

public class GUIOutfitNameWithHeader : MonoBehaviour
{
	[SerializeField] tk2dBaseSprite background;

	[SerializeField] tk2dTextMesh outfitName;

	[SerializeField] tk2dBaseSprite headerBackground;

	[SerializeField] tk2dTextMesh headerLabel;

	[SerializeField] GameObject headerTickIcon;

	[SerializeField] Color defaultLabelColor;

	[SerializeField] Color ownedLabelColor;

	[SerializeField] Color defaultColor;

	[SerializeField] Color discountColor;

	[SerializeField] Color ownedColor;

	[SerializeField] Color headerDiscountColor;

	[SerializeField] Color headerOwnedColor;

	[SerializeField] GameObject outfitNameRoot;

	[SerializeField] GameObject comingSoonRoot;

	[SerializeField] GUIBounceControl bounce;

	public GUIBounceControl Bounce { get { return bounce; } }

	/// <summary>
	/// Compared with DateTime.UtcNow in UpdateTimer.
	/// </summary>
	private DateTime discountEndTime;

	private float lastUpdateTime;

	private bool isTimerActive = false;

	private void Update()
	{
		// Limits the countdown to about once per second of game time.
		if (isTimerActive && lastUpdateTime + 1 < Time.time)
		{
			UpdateTimer();
		}
	}

	public void UpdateState()
	{
		if (GunViewController.Instance.CurrentWeapon.IsComingSoonGun)
		{
			comingSoonRoot.SetActive(true);
			outfitNameRoot.SetActive(false);
		}
		else
		{
			comingSoonRoot.SetActive(false);
			outfitNameRoot.SetActive(true);

			var shootingGunInfo = GunViewController.Instance.CurrentWeapon;
			outfitName.text = shootingGunInfo.GunName;

			// Stops any countdown; both branches below leave the timer off.
			isTimerActive = false;

			if (shootingGunInfo.IsBought)
			{
				background.color = ownedColor;
				headerBackground.color = headerOwnedColor;
				outfitName.color = ownedLabelColor;
				headerBackground.gameObject.SetActive(true);
				headerLabel.gameObject.SetActive(true);
				headerLabel.text = "gui.guns.owned";
				headerTickIcon.SetActive(true);
				// Places the tick just right of the label text: the label position plus 1.15 times
				// its rendered width, with a Z offset of -3.
				headerTickIcon.transform.localPosition = headerLabel.transform.localPosition + new Vector3(headerLabel.CurrentMeshBounds.size.x * 1.15f, 0, -3);
			}
			else
			{
				background.color = defaultColor;
				outfitName.color = defaultLabelColor;
				headerBackground.gameObject.SetActive(false);
				headerLabel.gameObject.SetActive(false);
				headerTickIcon.SetActive(false);
			}
		}
	}

	private void UpdateTimer()
	{
		lastUpdateTime = Time.time;

		if (discountEndTime.CompareTo(DateTime.UtcNow) > 0)
		{
			TimeSpan timeLeft = discountEndTime.Subtract(DateTime.UtcNow);
			// Days, hours and minutes are left out when zero; seconds are always shown. Example: 1
			// hour, 0 minutes and 5 seconds left prints "1h 5s".
			string dayStr = timeLeft.Days > 0 ? timeLeft.Days + "d " : string.Empty;
			string hourStr = timeLeft.Hours > 0 ? timeLeft.Hours + "h " : string.Empty;
			string minutesStr = timeLeft.Minutes > 0 ? timeLeft.Minutes + "m " : string.Empty;
			string secondsStr = timeLeft.Seconds + "s";
			headerLabel.text = dayStr + hourStr + minutesStr + secondsStr;
		}
		else
		{
			// Once expired, the panel is rebuilt, which also switches the timer off.
			UpdateState();
		}
	}
}
