using UnityEngine;

[System.Serializable]
public class PowerUpLinkWeight
{
	[SerializeField] private LevelComponentType powerUpType;
	[SerializeField] private float weight;

	public LevelComponentType PowerUpType { get { return powerUpType; } }
	public float Weight { get { return weight; } }
}
