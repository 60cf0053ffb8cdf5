/*
 * Fills the map's gift slots, one per tranButtons entry. CheckGift runs on enable and each time
 * the gift popup closes. It picks one gift per slot from GiftManager, and CreateGiftButton reuses
 * or instantiates a button named after that gift's id. Clicking a slot opens the gift popup for
 * the slot's gift and logs the click. Start wires exactly four slots, so tranButtons needs at
 * least four entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapGiftButtonManager : MonoBehaviour
{
	[SerializeField]
	private Transform[] tranButtons;

	[SerializeField]
	private List<GameObject> buttonPrfabs;

	private GiftDatas[] currentGds;

	private GameObject[] gOs;

	private int giftCount;

	private void Awake()
	{
		// The two arrays share the slot count, so a slot index addresses the transform, the chosen
		// gift and its button alike.
		giftCount = tranButtons.Length;
		currentGds = new GiftDatas[giftCount];
		gOs = new GameObject[giftCount];
	}

	private void Start()
	{
		UIEventListener.Get(tranButtons[0].gameObject).onClick += ButtonGift1;
		UIEventListener.Get(tranButtons[1].gameObject).onClick += ButtonGift2;
		UIEventListener.Get(tranButtons[2].gameObject).onClick += ButtonGift3;
		UIEventListener.Get(tranButtons[3].gameObject).onClick += ButtonGift4;
	}

	private void ButtonGift3(GameObject go)
	{
		OpenGiftPopup(currentGds[2]);
		if (currentGds[2] != null)
		{
			DlogManager.DlogButtonOnClick(UIScreens.MapUI, currentGds[2].giftName);
		}
	}

	private void ButtonGift4(GameObject go)
	{
		OpenGiftPopup(currentGds[3]);
		if (currentGds[3] != null)
		{
			DlogManager.DlogButtonOnClick(UIScreens.MapUI, currentGds[3].giftName);
		}
	}

	private void ButtonGift2(GameObject go)
	{
		OpenGiftPopup(currentGds[1]);
		if (currentGds[1] != null)
		{
			DlogManager.DlogButtonOnClick(UIScreens.MapUI, currentGds[1].giftName);
		}
	}

	private void ButtonGift1(GameObject go)
	{
		OpenGiftPopup(currentGds[0]);
		if (currentGds[0] != null)
		{
			DlogManager.DlogButtonOnClick(UIScreens.MapUI, currentGds[0].giftName);
		}
	}

	private void OpenGiftPopup(GiftDatas gds)
	{
		if (gds != null)
		{
			// The popup opens only when the prefab path from GiftManager loads.
			string text = GiftManager.Instance.GiftUIPrefabs(gds);
			Object @object = Resources.Load(text);
			if (@object != null)
			{
				GiftPopup giftPopup = UIManager.Get(UIScreens.GiftPopup) as GiftPopup;
				if (giftPopup != null)
				{
					giftPopup.GetPrfabspath(gds, text, @object);
					// The handler is added on each open and removed in CloseGiftPopo, so handlers
					// do not accumulate.
					giftPopup.OnClose += CloseGiftPopo;
					giftPopup.Open();
				}
			}
		}
	}

	private void CloseGiftPopo(BaseUI obj)
	{
		obj.OnClose -= CloseGiftPopo;
		StartCoroutine(CheckGift());
	}

	private void OnEnable()
	{
		StartCoroutine(CheckGift());
	}

	private IEnumerator CheckGift()
	{
		yield return new WaitForSeconds(0.2f);
		for (int i = 0; i < giftCount; i++)
		{
			// Existing buttons are only hidden, so CreateGiftButton can reuse one whose name still
			// matches.
			DestroyButton(i, false);
			currentGds[i] = null;
		}
		int n = 0;
		int count2 = GiftManager.Instance.GD.Count;
		while (n < count2)
		{
			GiftDatas gds = GiftManager.Instance.GD[n];
			// A gift qualifies when its type is not 6, homeIconStatus is 1, it can be bought, and
			// giftAreaWeight is below the slot count.
			if (gds.giftType != 6 && gds.homeIconStatus == 1 && gds.CanBuy && gds.giftAreaWeight < giftCount)
			{
				if (currentGds[gds.giftAreaWeight] == null)
				{
					currentGds[gds.giftAreaWeight] = gds;
				}
				else if (gds.giftIndex < currentGds[gds.giftAreaWeight].giftIndex || gds.BuyNum < currentGds[gds.giftAreaWeight].BuyNum)
				{
					currentGds[gds.giftAreaWeight] = gds;
				}
			}
			n++;
		}
		for (int j = 0; j < giftCount; j++)
		{
			CreateGiftButton(currentGds[j], j);
		}
	}

	private void CreateGiftButton(GiftDatas gds, int index)
	{
		if (gds != null && gds.CanBuy)
		{
			// A button is rebuilt under the slot's transform only when the slot is empty or the
			// names differ.
			if (gOs[index] == null || gOs[index].name != gds.id)
			{
				DestroyButton(index);
				GameObject ins = Utils.GetIns(GiftManager.Instance.giftButton(gds.giftType), tranButtons[index]);
				ins.name = gds.id;
				gOs[index] = ins;
			}
			gOs[index].SetActive(true);
			Text componentInChildren = gOs[index].GetComponentInChildren<Text>();
			if (componentInChildren != null)
			{
				componentInChildren.text = gds.giftName;
			}
		}
		else
		{
			DestroyButton(index, false);
		}
	}

	private void DestroyButton(int index, bool isDel = true)
	{
		if (gOs[index] != null)
		{
			gOs[index].SetActive(false);
			// With isDel false the button is only hidden and kept for reuse.
			if (isDel)
			{
				Object.Destroy(gOs[index]);
				gOs[index] = null;
			}
		}
	}
}
