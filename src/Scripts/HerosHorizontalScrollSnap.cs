using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// The heroes' variant of GunsHorizontalScrollSnap: snaps the hero strip to one hero and switches to it.
	/// </summary>
	[AddComponentMenu("UI/Extensions/HerosHorizontalScrollSnap"), RequireComponent (typeof(ScrollRect))]
	public class HerosHorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public int FastSwipeThreshold = 10;

		[SerializeField]
		private MainMenuOutfitSwitchControl switchControl;
		[SerializeField]
		private CenterImage centerImage;

		private Transform _screensContainer;
		private List<Vector3> _positions;
		private Vector3 _startPosition;
		private Vector3 _lerp_target;
		private bool _lerp;
		private float _itemX = 115f;
		private float _offsetX = 570f;
		private int currentNumber;

		void Start ()
		{
			_screensContainer = GetComponent<ScrollRect>().content;
			_positions = new List<Vector3>();
			for (int i = 0; i < _screensContainer.childCount; i++)
			{
				_positions.Add(new Vector3(-i * _itemX + _offsetX, 0, 0));
			}
			SetCurrentNumber(switchControl.GetGunNumber(OutfitViewController.Instance.CurrentOutfitID), true);
		}

		private void Update()
		{
			if (_lerp)
			{
				_screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerp_target, 10 * Time.deltaTime);
				if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 0.001f)
				{
					_lerp = false;
				}
				centerImage.UpdateChildSize ();
			}
		}

		public void SetCurrentNumber(int value = 0, bool setInfo = false)
		{
			if (_positions == null)
			{
				return;
			}

			value = Mathf.Clamp(value, 0, Mathf.Min(switchControl.scrollOrder.Count, _positions.Count) - 1);
			_lerp = true;
			_lerp_target = _positions[value];
			currentNumber = value;
			if (setInfo)
			{
				switchControl.SwitchWeapon(false, currentNumber, 1f);
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			_startPosition = _screensContainer.localPosition;
		}

		public void OnDrag(PointerEventData eventData)
		{
			_lerp = false;
		}

		// a short swipe moves one hero on, a long one snaps to the hero nearest to where the strip stopped
		public void OnEndDrag(PointerEventData eventData)
		{
			float moved = _startPosition.x - _screensContainer.localPosition.x;
			if (Mathf.Abs(moved) <= FastSwipeThreshold)
			{
				SetCurrentNumber(currentNumber, true);
				return;
			}

			int closest = currentNumber;
			if (Mathf.Abs(moved) < _itemX)
			{
				closest += moved > 0 ? 1 : -1;
			}
			else
			{
				float distance = float.PositiveInfinity;
				for (int i = 0; i < _positions.Count; i++)
				{
					float d = Vector3.Distance(_screensContainer.localPosition, _positions[i]);
					if (d < distance)
					{
						distance = d;
						closest = i;
					}
				}
			}
			SetCurrentNumber(closest, true);
		}
	}
}
