[System.Serializable]
public abstract class Asset
{
    public virtual Asset Copy()
    {
        return (Asset)MemberwiseClone();
    }
}
