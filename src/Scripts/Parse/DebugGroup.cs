public enum DebugGroup
{
    All,
    UI,
    Chunks,
    Social,
    Purchases,
    Missions
}
