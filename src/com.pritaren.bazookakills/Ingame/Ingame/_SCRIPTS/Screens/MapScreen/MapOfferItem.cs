/*
 * Drives a map offer button that toggles a timer panel. Each click flips isOpenMax and shows or
 * hides offerTime, and opening it schedules a second click 5 seconds later that closes it.
 * GUIOfferTimer events also set the panel directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MapOfferItem : MonoBehaviour
{
	[SerializeField]
	private GameObject offerTime;

	[SerializeField]
	private Button offerButton;

	[SerializeField]
	private GUIOfferTimer guiOfferTime;

	private bool isOpenMax;

	private void Awake()
	{
		offerTime.SetActive(false);
	}

	private void Start()
	{
		offerButton.onClick.AddListener(OnChick);
		guiOfferTime.EventAction += SetRewardState;
	}

	private void SetRewardState(bool isOpen)
	{
		offerTime.SetActive(isOpen);
	}

	public void OnChick()
	{
		// While the offer is in Proposal state, a click counts only on the map screen, where it
		// chooses the offer and reverses the black overlay except for the two outfit offer types;
		// elsewhere the click is ignored.
		if (SingletonMonoBehaviour<OfferManager>.Instance.GiftOffer.CurrentState == OfferState.Proposal)
		{
			if (UIManager.Instance.CurrentScreen.ID == UIScreens.MapUI)
			{
				SingletonMonoBehaviour<OfferManager>.Instance.GiftOffer.ChooseOffer();
				if (SingletonMonoBehaviour<OfferManager>.Instance.GiftOffer.OfferType != OfferType.OutfitSupperBuy && SingletonMonoBehaviour<OfferManager>.Instance.GiftOffer.OfferType != OfferType.OutfitTest)
				{
					UIManager.Instance.excessiveBlack.PlayReverse();
				}
			}
			else
			{
				return;
			}
		}
		isOpenMax = !isOpenMax;
		SetRewardState(isOpenMax);
		if (isOpenMax)
		{
			StartCoroutine(SetRewardStateIE());
		}
	}

	private IEnumerator SetRewardStateIE()
	{
		yield return new WaitForSeconds(5f);
		// A panel already closed by hand is not reopened by the delayed click.
		if (isOpenMax)
		{
			OnChick();
		}
	}
}
