public static class Tags
{
    public const string FloorTag = "Floor";
    public const string WallTag = "Wall";
    public const string SlopeTag = "Slope";
    public const string PlayerTag = "Player";
    public const string IgnoreHorizontalMovement = "IgnoreHorizontalMovement";
}
