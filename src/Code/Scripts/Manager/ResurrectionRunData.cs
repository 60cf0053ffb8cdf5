public class ResurrectionRunData
{
    public int currentUseCostsIndex;
    public uint usedRessurectionCount;
    public bool isFreeRessurectionUsed;
}
