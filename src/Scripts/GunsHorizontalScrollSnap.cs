/*
 * Snaps a horizontal ScrollRect of gun slots to one slot at a time. Start builds a fixed target x
 * for each child and moves to the slot the switch controller maps for BuddyGun. Drags are measured
 * from where they began and, on release, turned into a target index. SetCurrentNumber clamps that
 * index to the controller's scrollOrder, stores it and turns on easing. Update then runs the
 * easing each frame and resizes the center image's children. Paging and UpdateCurrentNumber go
 * through the same SetCurrentNumber path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Extensions/GunsHorizontalScrollSnap"), RequireComponent (typeof(ScrollRect))]
	public class GunsHorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		private Transform _screensContainer;

		private int _screens = 1;
		private int _startingScreen = 1;
		/// <summary>
		/// True while a drag is in progress; Update counts frames into _fastSwipeCounter as long as
		/// it holds.
		/// </summary>
		private bool _fastSwipeTimer = false;
		private int _fastSwipeCounter = 0;
		private int _fastSwipeTarget = 30;

		public bool UseFastSwipe = true;
		public int FastSwipeThreshold = 10;

		/// <summary>
		/// True when the next OnDrag should start a new measurement; OnEndDrag sets it back.
		/// </summary>
		private bool _startDrag = true;
		private Vector3 _startPosition = Vector3.zero;
		private List<Vector3> _positions;
		private ScrollRect _scroll_rect;
		private Vector3 _lerp_target;
		private bool _lerp;
		private int _containerSize;

		[SerializeField]
		private MainMenuWeaponSwitchControl switchControl;   // Weapon switch controller;
		[SerializeField]
		private GunCenterImage centerImage;
		[SerializeField]
		private ScrollRect scrollRect;

		public ScrollRect SRect{ get { return scrollRect; }}

		/// <summary>
		/// Slot spacing and the container x of the first slot, used to build _positions.
		/// </summary>
		private float _itemX = 115f;
		private float _offsetX = 570f;

		private int currentNumber;
		private bool isStart = false;
		private bool fastSwipe;
		void Start ()
		{
			_scroll_rect = gameObject.GetComponent<ScrollRect>();
			_screensContainer = _scroll_rect.content;

			_screens = _screensContainer.childCount;

			_lerp = false;

			_positions = new List<Vector3>();
			if (_screens > 0)
			{
				for (var i = 0; i < _screens; i++)
				{
					// Slot i sits at x = 570 - 115*i, so slot 0 is at 570, slot 1 at 455 and slot
					// 2 at 340. Dragging the content left lowers x and moves to higher indices.
					_positions.Add(new Vector3(-i * _itemX + _offsetX, 0, 0));
				}
			}

			// With _startingScreen at 1 this puts the scroll at its left end.
			_scroll_rect.horizontalNormalizedPosition = (float)(_startingScreen - 1) / (float)(_screens - 1);

			_containerSize = (int)_screensContainer.gameObject.GetComponent<RectTransform>().offsetMax.x;

			isStart = true;
			// SetCurrentNumber returns early while _positions is null, so it is called only after
			// the list is filled.
			currentNumber = switchControl.GetGunNumber(GunID.BuddyGun);
			SetCurrentNumber(currentNumber, true);
			ChangeBulletsInfo (currentNumber);
		}

		void OnEnable ()
		{
		}

		private void Update()
		{
			if (_lerp)
			{
				// The factor is 10*deltaTime, so at 60 fps each frame covers about a sixth of the
				// remaining gap and the motion eases out. Easing stops once the content is within
				// 0.001.
				_screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerp_target, 10 * Time.deltaTime);
				if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 0.001f)
				{
					_lerp = false;
				}

				// Runs on every easing frame so children rescale as they pass the center.
				centerImage.UpdateChildSize ();
			}

			// If we are currently holding the mouse down, increase the time
			if (_fastSwipeTimer)
			{
				_fastSwipeCounter++;
			}
		}

		/// <summary>
		/// Every move goes through here. A value above scrollOrder.Count-1 or below 0 is clamped,
		/// then becomes the lerp target and the current index. With setInfo the displayed weapon
		/// also switches to that index.
		/// </summary>
		public void SetCurrentNumber(int value = 0, bool setInfo = false)
		{
			if (_positions == null)
			{
				return;
			}

			if (value > switchControl.scrollOrder.Count-1)
			{
				value = switchControl.scrollOrder.Count-1;
			}

			if(value < 0)
			{
				value = 0;
			}

			_lerp = true;
			_lerp_target = _positions[value];
			currentNumber = value;
			ChangeBulletsInfo (value);
			if (setInfo) 
			{
				switchControl.SwitchWeapon(false, currentNumber, 1f);
			}
		}

		public void UpdateCurrentNumber()
		{
			// Re-syncs the snap to the gun the view controller currently holds, without calling
			// SwitchWeapon.
			currentNumber = switchControl.GetGunNumber(GunViewController.Instance.CurrentGunID);
			SetCurrentNumber(currentNumber, false);
		}
			
		public void NextScreen()
		{
			// Can't go past the last screen
			if (currentNumber < _screens - 1)
			{
				SetCurrentNumber(currentNumber + 1, true);
			}
		}

		public void PreviousScreen()
		{
			// Can't go before the first screen
			if (currentNumber > 0)
			{
				SetCurrentNumber (currentNumber - 1, true);
			}
		}
			
		private void NextScreenCommand()
		{
			if (currentNumber < _screens - 1)
			{
				SetCurrentNumber(currentNumber + 1, true);
			}
		}

		private void PrevScreenCommand()
		{
			if (currentNumber > 0)
			{
				SetCurrentNumber(currentNumber - 1, true );
			}
		}

		/// <summary>
		/// Picks the slot nearest start, steps add slots further and clamps only the upper end; a
		/// result of -1 is raised to 0 later by SetCurrentNumber. Example: content released at x
		/// 370 after a left drag is nearest 340 (index 2), and add +1 gives 3, capped at
		/// scrollOrder.Count-1.
		/// </summary>
		private int FindClosestFrom(Vector3 start, List<Vector3> positions, int add = 0)
		{

			int result = currentNumber;
			float distance = float.PositiveInfinity;

			for (int i = 0; i < _positions.Count; i++)
			{

				if (Vector3.Distance(start, _positions[i]) < distance)
				{
					distance = Vector3.Distance(start, _positions[i]);
					result = i;
				}
			}
			result += add;

			if (result > switchControl.scrollOrder.Count-1)
			{
				result = switchControl.scrollOrder.Count-1;
			}

			return result;
		}

		/// <summary>
		/// For changing bullets info. 
		/// </summary>
		/// <param name="currentScreen">Current screen.</param>
		private void ChangeBulletsInfo(int currentScreen)
		{
		}

		//***********************
		//DRAGGING
		//***********************

		public void OnBeginDrag(PointerEventData eventData)
		{
			// Records where the content sat when the drag began; OnEndDrag measures the swipe
			// against it.
			_startPosition = _screensContainer.localPosition;

			_fastSwipeCounter = 0;
			_fastSwipeTimer = true;
		}
			
		public void OnEndDrag(PointerEventData eventData)
		{
			_startDrag = true;

			if (UseFastSwipe)
			{
				fastSwipe = false;
				_fastSwipeTimer = false;

				// A move of more than FastSwipeThreshold (10 by default) counts as a fast swipe.
				if (Math.Abs (_startPosition.x - _screensContainer.localPosition.x)  > FastSwipeThreshold) 
				{
					fastSwipe = true;
				}

				if (fastSwipe)
				{
					// Swipes shorter than one slot width page exactly one slot. A positive
					// start-minus-current x means the content moved left, so it goes to the next
					// slot; for example 570 to 500 is +70, giving next.
					if (Math.Abs(_startPosition.x - _screensContainer.localPosition.x) < _itemX)
					{
						if (_startPosition.x - _screensContainer.localPosition.x > 0)
						{
							NextScreenCommand();
						} 
						else 
						{
							PrevScreenCommand();
						}
					}
					else
					{
						// Longer swipes go to the nearest slot plus one more in the swipe
						// direction; a zero difference counts as -1.
						SetCurrentNumber(FindClosestFrom(_screensContainer.localPosition, _positions, _startPosition.x - _screensContainer.localPosition.x > 0 ? 1 : -1), true);
					}
				}
				else
				{
					SetCurrentNumber(FindClosestFrom(_screensContainer.localPosition, _positions,_startPosition.x - _screensContainer.localPosition.x > 0 ? 1 : -1), true); 
				}
			}
			else
			{
				SetCurrentNumber(FindClosestFrom(_screensContainer.localPosition, _positions, _startPosition.x - _screensContainer.localPosition.x > 0 ? 1 : -1), true);
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			// Dragging cancels any easing so Update does not move the content under the finger.
			_lerp = false;

			if (_startDrag)
			{
				// Restarts the measurement on the first drag event after an end, whether or not a
				// begin event arrived.
				OnBeginDrag(eventData);
				_startDrag = false;
			}
		}
	}
}
