/*
 * Lists the player's messages by reusing a pool of MessageUIItem rows. Open shows the empty-inbox
 * text when LLparseMessageManager has no data, then runs CloneMessage. CloneMessage refills the
 * pooled rows from the data, clones the hidden messageItem template for any extra messages, and
 * hides rows beyond the data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageUIPopup : BaseUI
{
    public GameObject parentObj;
    public GameObject returnButton;
    public Button messageItem;
    public Text messageTime;
    public Text textTip;
    [SerializeField]
    private Text noMessageText;
    public List<MessageUIItem> ItemObj = new List<MessageUIItem>();
    void Awake()
    {
        // The template stays hidden; only its clones are shown.
        messageItem.gameObject.SetActive(false);

    }
    void Start()
    {
        UIEventListener.Get(returnButton).onClick = this.ReturnPopupClick;
    }
    public override void Open(bool isClosePreScreen = false)
    {
        base.Open(isClosePreScreen);

        noMessageText.gameObject.SetActive(LLparseMessageManager.Instance.rewardItemData.Count == 0);
        CloneMessage();
    }
    public override void UpdateUI()
    {
    }
    private void ReturnPopupClick(GameObject obj = null)
    {
        CloseAndNoOpenPreWind();
    }

    private void ReturnPopupClick2()
    {
        CloseAndNoOpenPreWind();
    }
   /// <summary>
   /// When the message count is above zero and at least the pool size, every pooled row is refilled
   /// and the shortfall is cloned. For example, 5 messages with 3 rows refills rows 0 to 2, clones
   /// rows for indexes 3 and 4, and hides textTip. Otherwise, rows past the data are hidden and
   /// textTip is shown; 2 messages with 3 rows hides row 2.
   /// </summary>
   public void CloneMessage()
    {
        var _rewardItemData = LLparseMessageManager.Instance.rewardItemData;
        int itemCount = _rewardItemData.Count - ItemObj.Count;
        if ( itemCount >= 0 && _rewardItemData.Count>0)
        {
            for (int i = 0; i < ItemObj.Count; i++)
            {
                ItemObj[i].IniteMessageItem(_rewardItemData[i]);
                ItemObj[i].gameObject.SetActive(true);
            }
            int _cloneOldNum = ItemObj.Count;
            for (int i = 0; i < itemCount; i++)
            {
                var item = Instantiate(messageItem.gameObject);
                // Scale and position are reset after reparenting, so each clone starts at the
                // origin of parentObj at unit scale.
                item.transform.parent = parentObj.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.SetActive(true);
                MessageUIItem _messageUIItem = item.GetComponent<MessageUIItem>();
                _messageUIItem.IniteMessageItem(_rewardItemData[i + _cloneOldNum]);
                ItemObj.Add(_messageUIItem);
                 
            }
            textTip.gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0; i < ItemObj.Count; i++)
            {
                if (i < _rewardItemData.Count)
                {
                    ItemObj[i].IniteMessageItem(_rewardItemData[i]);
                    ItemObj[i].gameObject.SetActive(true);
                }
                else
                {
                    ItemObj[i].gameObject.SetActive(false);
                }
            }
            textTip.gameObject.SetActive(true);
        }
    }

}
