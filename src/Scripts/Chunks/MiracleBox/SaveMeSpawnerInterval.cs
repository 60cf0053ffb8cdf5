using UnityEngine;

[System.Serializable]
public class SaveMeSpawnerInterval
{
    [SerializeField]
    private int bonusAmount;
    [SerializeField]
    private int easyAmount;
    [SerializeField]
    private int mediumAmount;

    public int BonusAmount { get { return bonusAmount; } }
    public int EasyAmount { get { return easyAmount; } }
    public int MediumAmount { get { return mediumAmount; } }
}
