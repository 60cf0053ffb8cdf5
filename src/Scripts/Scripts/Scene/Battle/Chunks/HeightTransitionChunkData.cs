using UnityEngine;

public class HeightTransitionChunkData : MonoBehaviour, IPoolCallback
{
	public void OnCreateFromPool()
	{
		AirStrikeAbility.AirstrikeDisabledRetainCount++;
	}

	public void OnReturnToPool()
	{
	}

	public void OnPop()
	{
	}

	public void OnPush()
	{
	}
}
