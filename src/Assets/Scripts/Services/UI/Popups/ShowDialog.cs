/*
 * Short timed message. Start remembers the parent and hides the object. Show sets text, lifts the
 * object to the parent's parent and replays colour and position tweens, then after 1.2 seconds
 * returns it to the original parent and hides it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShowDialog : MonoBehaviour
{

    Transform ParentObj;
    [SerializeField]
    Text DialogText;

    // Use this for initialization
    void Start ()
    {
        ParentObj = transform.parent;
        gameObject.SetActive(false);
	}

    /// <summary>
    /// Ids 0, 1 and 2 pick the sent, failed and enter-all-information texts, and any other id keeps
    /// the previous text. Relies on Start having already set ParentObj.
    /// </summary>
    public void Show(int _ShowId)
    {
        switch(_ShowId)
        {
            case 0: DialogText.text = LocalisationManager.Instance.GetTextByKey("gui.FeedbackPopup.send"); break;
            case 1: DialogText.text = LocalisationManager.Instance.GetTextByKey("gui.genericPopup.failed"); break;
            case 2: DialogText.text = LocalisationManager.Instance.GetTextByKey("gui.FeedbackPopup.EnterAllInformation"); break;
        }
        
        transform.parent = ParentObj.parent;
        gameObject.SetActive(true);

        // Each call starts its own coroutine, so the first one to finish restores the parent and
        // hides the object.
        StartCoroutine(ShowDialogStart());
    }

    IEnumerator ShowDialogStart()
    {
        UITweenColor uiColor = GetComponent<UITweenColor>();
        UITweenColor textColor = DialogText.GetComponent<UITweenColor>();
        UITweenPosition uiPos = GetComponent<UITweenPosition>();

        textColor.ResetToBeginning();
        textColor.PlayForward();

        uiColor.ResetToBeginning();
        uiPos.ResetToBeginning();
        uiColor.PlayForward();
        uiPos.PlayForward();

        yield return new WaitForSeconds(1.2f);

        transform.parent = ParentObj;
        gameObject.SetActive(false);
    }
}
