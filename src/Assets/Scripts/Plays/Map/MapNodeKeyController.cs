/*
 * Shows a node's row of key images and keeps it turned toward a camera target as the map moves.
 * SetStarsConfig places the row under a given parent and resets every image to the unearned
 * sprite. Setting CurrentKeys afterwards repaints the first three images by the earned count. Each
 * OnMapStuffPositionChange broadcast recomputes the tilt and passes its angle and distance to
 * selectionLevel subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class MapNodeKeyController : MonoBehaviour
{
	public event Action<float, float> selectionLevel;

	[SerializeField] private List<Image> keys = null;
	[SerializeField] private Transform target = null;

	public Transform tranStar;
	private int currentKeys;
	private Transform cachedTransform;

	public Transform Target
	{
		get { return target; }
		set { target = value; }
	}

	public int CurrentKeys
	{
		get { return currentKeys; }

		set 
		{
			// Repaints only on a change, so assigning 0 to a fresh instance, whose count already
			// starts at 0, leaves the images as they are.
			if (currentKeys != value)
			{
				currentKeys = value;
				UpdateCurrentStars();
			}
		}
	}

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}

			return cachedTransform;
		}
	}

	#region MonoBehaviourMethods

	private void OnEnable()
	{
		GUIMapLevelsControllerNew.OnMapStuffPositionChange += UpdateStarsOrientation;
	}

	private void OnDisable()
	{
		GUIMapLevelsControllerNew.OnMapStuffPositionChange -= UpdateStarsOrientation;
	}

	#endregion

	public void SetStarsConfig(Transform cameraTarget, Transform positionTransform, Vector3 position)
	{
		Target = cameraTarget;

		CachedTransform.parent = positionTransform;
		CachedTransform.localPosition = position;

		UpdateStarsColor();
	}

	private void UpdateStarsColor()
	{
		foreach (var key in keys)
		{
			key.sprite = ResourcesSpriteManager.Instance.GetSpriteByName(
				ResourcesSpriteManager.SpriteType.Task, SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.KeyControl.GetMapStarSpriteName(false));
		}
	}

	private void UpdateStarsOrientation()
	{
		// Tilts only while the target lies at a lower world z than this row; otherwise subscribers
		// get angle 0 and distance 1000.
		if (Target != null && Target.position.z < CachedTransform.position.z)
		{
			var direction = Target.position - CachedTransform.position;
			// Zeroing x keeps the direction in the y-z plane, so the row only pitches, and
			// LookRotation of the negated direction points its forward axis away from the target.
			direction.x = 0;
			CachedTransform.rotation = Quaternion.LookRotation(direction * -1f);
			float distance = Vector3.Distance(Target.position, CachedTransform.position);
			selectionLevel(CachedTransform.localEulerAngles.x, distance);
		}
		else
		{
			selectionLevel(0, 1000);
		}
	}

	private void UpdateCurrentStars()
	{
		// Image i gets the earned sprite when i is below CurrentKeys: with 2 keys, images 0 and 1
		// are earned and image 2 is not, and keys must hold at least three entries.
		for (int i = 0; i < 3; i ++)
		{
			keys[i].sprite = ResourcesSpriteManager.Instance.GetSpriteByName(
				ResourcesSpriteManager.SpriteType.Task, SingletonMonoBehaviour<GUIMapLevelsControllerNew>.Instance.KeyControl.GetMapStarSpriteName(i < CurrentKeys));
		}
	}
}
