using System.Collections.Generic;
using UnityEngine;

public interface IPowerUpLink
{
	LevelComponentType ForcedType { get; set; }
	Transform TransformToSpawn { get; }
	bool IsContainsCustomWeights { get; }
	List<PowerUpLinkWeight> Weights { get; }
}
