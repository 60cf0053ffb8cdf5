using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class MapNodeRewardControl : MonoBehaviour
{
	[SerializeField]
	private List<NodeRewardType> rewardTypes;

	[SerializeField]
	private List<GameObject> rewardObjects;

	public GameObject GetObjectForType(NodeRewardType type)
	{
		int index = rewardTypes.IndexOf(type);
		return index >= 0 ? rewardObjects[index] : null;
	}

	public static CompleteNodeRewardData GetRewardParamsFromJson(string json)
	{
		return Json.Deserialize<CompleteNodeRewardData>(json);
	}
}
