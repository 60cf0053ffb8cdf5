using System;
using UnityEngine;
using UnityEngine.EventSystems;

// drags the map content along its length, between two bounds
public class MapScrollView : MonoBehaviour, IDragHandler
{
	[SerializeField]
	private Transform content;

	[SerializeField]
	private float pixelsToDistance = 0.05f;

	[SerializeField]
	private float minPosition;

	[SerializeField]
	private float maxPosition;

	public event Action OnContentPositionChange;

	public void OnDrag(PointerEventData eventData)
	{
		if (!enabled)
		{
			return;
		}
		Vector3 position = content.localPosition;
		position.z = Mathf.Clamp(position.z - eventData.delta.y * pixelsToDistance, minPosition, maxPosition);
		content.localPosition = position;

		if (OnContentPositionChange != null)
		{
			OnContentPositionChange();
		}
	}
}
