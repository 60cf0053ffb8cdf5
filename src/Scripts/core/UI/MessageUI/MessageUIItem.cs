/*
 * One row of the message list. IniteMessageItem fills its title, receiver and date from a
 * RewardItem, then shows the row as read or unread. Clicking the row opens the MessageContent
 * popup, calling Open before OpenContent, and records the id through SaveRewardPointData. It then
 * redraws the row and raises the static MessageOnClicItem so that listeners can react.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MessageUIItem: MonoBehaviour
{
    public static System.Action MessageOnClicItem;
    public Text MessageTitle;
    public Text messageTo;
    public Text messageTime;
    private Button ThisItmeButton;
    public int ItemId ;
    public GameObject ItemEmail;
    public GameObject ItemOpen;
    public bool IsOpen;
    public RewardItem rewardItem ;
    void Start()
	{
        ThisItmeButton = GetComponent<Button>();
        ThisItmeButton.onClick.AddListener(MessageItemClick);
    }

    void MessageItemClick()
    {
        MessageUIContent messageContent = UIManager.Get(UIScreens.MessageContent) as MessageUIContent;
        (messageContent).Open(false);
        (messageContent).OpenContent(rewardItem);
        LLparseMessageManager.Instance.SaveRewardPointData(rewardItem.id);
        OpenEmail(false);
        if (MessageOnClicItem != null)
        {
            MessageOnClicItem();
        }

    }

    public void IniteMessageItem(RewardItem _rewardItem)
    {
        rewardItem = _rewardItem;
        if (_rewardItem.type.Equals("1"))
        {
            MessageTitle.text = LocalisationManager.Instance.GetTextByKey("gui.text.new.friendMessageTitle");
        }
        else if (_rewardItem.type.Equals("2"))
        {
            MessageTitle.text = LocalisationManager.Instance.GetTextByKey("gui.text.new.friendInviteTitle");
        }
        else if (_rewardItem.type.Equals("3"))
        {
            MessageTitle.text = _rewardItem.title;
        }


        messageTo.text = LocalisationManager.Instance.GetTextByKey("gui.text.new.messageReceiverTitle")+":" + LocalisationManager.Instance.GetTextByKey("gui.text.new.messageReceiver");
        // startTime is read as seconds since 1970-01-01 with no time-zone shift, so "86400" gives
        // 1970-1-2. If parsing fails, the error is logged and the current local time is shown
        // instead. Date parts are not zero-padded, for example 2021-3-7.
        DateTime time = DateTime.Now;
        try{
          var   startTime = int.Parse(_rewardItem.startTime);
            DateTime dateTimeStart = new DateTime(1970, 1, 1);
       time = dateTimeStart.AddSeconds(startTime);
        }
        catch (Exception ex)
        {
            Debug.LogError("------ex-----" + ex);
        }
           
        string stringTime = time.Year + "-" + time.Month + "-" + time.Day;
        messageTime.text = stringTime;
        OpenEmail();
    }

    public void OpenEmail(bool isOpen = false)
    {
        // The read state depends only on whether RewardPoint holds this id. The click handler
        // calls this again after SaveRewardPointData so the row reflects the click.
        IsOpen = LLparseMessageManager.Instance.RewardPoint.Contains(this.rewardItem.id);
        if (LLparseMessageManager.Instance.RewardPoint.Contains(this.rewardItem.id))
        {
            ItemEmail.SetActive(false);
            ItemOpen.SetActive(true);
        }
        else
        {
            ItemEmail.SetActive(true);
            ItemOpen.SetActive(false);
        }
    }


}
