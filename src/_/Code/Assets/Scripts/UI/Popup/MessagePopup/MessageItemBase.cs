/*
 * Base for message list rows. It finds its MessagePopup parent in Start, shows message in
 * messageText, and removes itself from the popup's list when handled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageItemBase : MonoBehaviour
{


    public Text messageText;
    [HideInInspector]
    public string message = string.Empty;
    public MessagePopup messagePopup;

    public virtual void Start()
    {
        // Stays null when the row is not under a MessagePopup, and then removal in OnItemEvent is
        // skipped.
        messagePopup = GetComponentInParent<MessagePopup>();
    }
    public virtual void UpdateData()
    {

        messageText.text = message;
    }
    public virtual void OnItemEvent()
    {
        if (messagePopup)
        {
            messagePopup.messageListData.Remove(this);
        }
    }
   
}
