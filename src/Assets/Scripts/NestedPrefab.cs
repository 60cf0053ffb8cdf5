using UnityEngine;

public class NestedPrefab : MonoBehaviour
{
	public string prefabGuid;
}
