using System.Collections.Generic;
using UnityEngine;

public class DecorChunksBlock : ChunksBlock
{
	[System.Serializable]
	public class DecorLocation
	{
		[SerializeField] private DecorLocationType locationType;
		[SerializeField] private List<ChunkResourceLink> chunks = new List<ChunkResourceLink>();
		[SerializeField] private List<ChunkResourceLink> disabledToSpawnFirst = new List<ChunkResourceLink>();

		public DecorLocationType LocationType { get { return locationType; } }
		public List<ChunkResourceLink> Chunks { get { return chunks; } }
		public List<ChunkResourceLink> DisabledToSpawnFirst { get { return disabledToSpawnFirst; } }
	}

	[System.Serializable]
	public class DecorLocationsData
	{
		[SerializeField] private List<DecorLocation> locations = new List<DecorLocation>();

		public List<DecorLocation> Locations { get { return locations; } }

		public List<DecorLocationType> GetAvailibleLocations()
		{
			return locations.ConvertAll(l => l.LocationType);
		}
	}

	[SerializeField]
	private DecorLocationsData locationsData = new DecorLocationsData();

	public DecorLocationsData LocationsData { get { return locationsData; } }

	public DecorLocation CurrentLocation
	{
		get { return locationsData.Locations.Count > 0 ? locationsData.Locations[0] : null; }
	}

	public override int TotalChunks { get { return CurrentLocation != null ? CurrentLocation.Chunks.Count : 0; } }

	public override AssetLink GetChunk()
	{
		List<ChunkResourceLink> chunks = CurrentLocation.Chunks;
		return chunks[Random.Range(0, chunks.Count)];
	}

	public ChunkResourceLink GetChunkExceptDisabledToSpawnFirst()
	{
		List<ChunkResourceLink> chunks = CurrentLocation.Chunks.FindAll(c => !CurrentLocation.DisabledToSpawnFirst.Contains(c));
		return chunks[Random.Range(0, chunks.Count)];
	}
}
