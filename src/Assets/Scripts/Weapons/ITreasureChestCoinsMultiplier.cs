public interface ITreasureChestCoinsMultiplier
{
    float TreasureChestCoinsMultiplier { get; set; }

    bool IsTreasureChestCoinsMultiplierEnabled { get; set; }
}
