public class DecorChunkType
{
	private readonly DecorLocationType locationType;

	public DecorChunkType(DecorLocationType locationType)
	{
		this.locationType = locationType;
	}

	public bool TryGetLocationType(out DecorLocationType locationType)
	{
		locationType = this.locationType;
		return locationType != DecorLocationType.Joint && locationType != DecorLocationType.None && locationType != DecorLocationType.Undefined;
	}
}
