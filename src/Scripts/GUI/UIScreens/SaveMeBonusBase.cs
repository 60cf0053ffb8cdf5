using UnityEngine;
using UnityEngine.UI;

// A bonus offered with the save-me: coins, given when the player saves the run.
public class SaveMeBonusBase : MonoBehaviour
{
    [SerializeField] protected SaveMeControlTypes type;
    [SerializeField] protected int amount;
    [SerializeField] protected Text amountLabel;

    public SaveMeControlTypes Type { get { return type; } }

    public SaveMeBonusType BonusType { get; set; }

    public virtual void SetBonusParams()
    {
        if (amountLabel != null)
        {
            amountLabel.text = "+" + amount;
        }
    }

    public void DisplayBonus(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public virtual void CollectBonus()
    {
        Profile.Instance.Coins += amount;
    }
}
