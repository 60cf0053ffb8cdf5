/*
 * Drives a friend-invite button. Setting FriendState shows the localized label for that state.
 * Every state except 1 also gets the "+20" suffix and shows the effect object. The label is then
 * moved under the anchor that matches the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendInvit : MonoBehaviour {

    [SerializeField]
    private Text textInfo;
    [SerializeField]
    private GameObject objEffect;
    [SerializeField]
    private RectTransform[] transform;

    private byte firendState;

    private string[] infoKey = new string[] { "gui.achievement.button.invite", "gui.achievement.button.sent", "gui.achievement.button.get" };
    private string sname = "+20";

    public byte FriendState
    {
        get { return firendState; }
        set {

            firendState = value;
            if (firendState != 1)
            {
                objEffect.SetActive(true);

                textInfo.text = LocalisationManager.Instance.GetTextByKey( infoKey[value]) + sname;
            }
            else
            {
                objEffect.SetActive(false);
                textInfo.text = LocalisationManager.Instance.GetTextByKey(infoKey[value]);
            }

            // The state is clamped so that it indexes a valid anchor, and the getter returns the
            // clamped value; e.g. 5 with three anchors becomes 2.
            firendState = (byte)Mathf.Clamp(firendState , 0 , (transform.Length - 1));

            textInfo.transform.parent = transform[firendState];
            textInfo.transform.localPosition = Vector3.zero;
        }
    }
}
