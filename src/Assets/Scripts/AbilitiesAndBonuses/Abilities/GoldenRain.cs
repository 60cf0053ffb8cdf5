/*
 * Golden rain ability. Use raises the global coin type by one and enlarges and retypes the coins
 * present, and Stop lowers it by one and resets the coins present then. Use and Stop therefore
 * have to pair up. Duration and shop text follow the per-level duration array.
 */
using UnityEngine;

public class GoldenRain : Ability
{
    private const string GOLDENRAIN_DESCRIPTION = "ability.goldenrain.desc";
    [SerializeField]
    private float[] duration;
    [SerializeField]
    private int coinsFromObstacles;
    [SerializeField]
    private int coinsBuffUp;
    [SerializeField]
    private float coinScale;

    public override float Duration
    {
        get
        {
            return base.Duration + duration[Level];
        }
    }

    public int CoinsFromObstacles
    {
        get { return coinsFromObstacles; }
    }

    public int CoinsBuffUp
    {
        get { return coinsBuffUp; }
    }

    public float CoinScale
    {
        get { return coinScale; }
    }

    public override string UpdateShopDescription()
    {
        string description = LocalisationManager.Instance.GetTextByKey(GOLDENRAIN_DESCRIPTION).Replace("%tag_target%", duration[Level].ToString());
        return CanMakeUpgrade ? description : LocalisationManager.Instance.GetTextByKey(BOOSTER_MAXED) + description;
    }

    protected override void Use()
    {
        base.Use();

        // Both the global coin type and every coin already in AllCoins move up by one, with the
        // golden scale applied to each coin.
        CoinTypeControl.ChangeGlobalCoinsTypeByValue(1);
        foreach (Coin coin in Coin.AllCoins)
        {
            coin.GoldenRainCoinUpdate(CoinScale, true);
            CoinTypeControl.UpdateTypeForCoin(coin, 1);
        }
    }

    protected override void Stop()
    {
        base.Stop();

        // Undoes Use with -1, applied to the coins present at stop time.
        CoinTypeControl.ChangeGlobalCoinsTypeByValue(-1);
        foreach (Coin coin in Coin.AllCoins)
        {
            coin.GolderRainCoinReset(CoinScale);
            CoinTypeControl.UpdateTypeForCoin(coin, -1);
        }
    }
}
