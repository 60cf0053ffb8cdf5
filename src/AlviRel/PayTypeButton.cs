using UnityEngine;
using UnityEngine.UI;

public class PayTypeButton : MonoBehaviour
{
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private GameObject selectedSprite;

    public EPayType payType;

    public void Init(PayTypeInfo info)
    {
        payType = info.payType;
        nameText.text = info.payTypeName;
    }

    public void SetSpriteEnable(bool isEnable)
    {
        selectedSprite.SetActive(isEnable);
    }
}
