/*
 * Draws a fading scrollbar thumb whose length and position follow a scroll offset. SetScrollRect
 * must be called first to store the track borders and the total content length.
 * UpdatePositionAndSize then works out the thumb length and a 0 to 1 position, and it shrinks the
 * thumb during overscroll. Each update that is not a reset shows the thumb through a TweenColor
 * and schedules it to hide one second later, restarting that timer on every scroll.
 */
using System;
using UnityEngine;

public class GUIScrollbar : MonoBehaviour
{
	private struct Borders
	{
		public float upper;

		public float bottom;

		public float xOffset;

		public Borders(float u, float b, float xo)
		{
			upper = u;
			bottom = b;
			xOffset = xo;
		}

		public override string ToString()
		{
			return string.Format("upper = {0}, bottom = {1}, xOffset = {2}", upper, bottom, xOffset);
		}
	}

	private const float DEFAULT_Z_POSITION = -100f;

	private const float DEFAULT_HIDE_DELAY = 1f;

	[SerializeField]
	private Vector2 offset = new Vector2(-10f, -20f);

	[SerializeField]
	private float minimumLenght = 32f;

	private double normalizedPosition;

	/// <summary>
	/// Holds the total content height minus the border inset, so contentLength minus
	/// ScrollviewHeight equals the contentDelta passed to SetScrollRect.
	/// </summary>
	private float contentLength;

	private Borders scrollBorders = new Borders(0f, 0f, 0f);

	private tk2dSlicedSprite scrollbarImage;

	private Transform scrollBarImageTransform;

	private TweenColor tweenColor;

	private bool visible;

	private float length;

	public Vector2 Offset
	{
		get
		{
			return offset;
		}
		set
		{
			offset = value;
		}
	}

	private tk2dSlicedSprite ScrollbarImage
	{
		get
		{
			if (scrollbarImage == null)
			{
				scrollbarImage = GetComponent<tk2dSlicedSprite>();
			}
			return scrollbarImage;
		}
	}

	private Transform ScrollBarImageTransform
	{
		get
		{
			if (scrollBarImageTransform == null)
			{
				scrollBarImageTransform = ScrollbarImage.transform;
			}
			return scrollBarImageTransform;
		}
	}

	private TweenColor ColorTween
	{
		get
		{
			if (tweenColor == null)
			{
				tweenColor = GetComponent<TweenColor>();
			}
			return tweenColor;
		}
	}

	private bool Visible
	{
		get
		{
			return visible;
		}
		set
		{
			if (value != visible)
			{
				// Snaps the tween to its start or end state, then plays forward to show or
				// backward to hide; the finished callback set in Start keeps visible in step.
				if (ColorTween.IsRun)
				{
					ColorTween.ResetTween();
				}
				if (value)
				{
					ColorTween.SetBeginState();
				}
				else
				{
					ColorTween.SetEndState(0f);
				}
				ColorTween.Play(value);
				visible = value;
			}
		}
	}

	private float ScrollviewHeight => Mathf.Abs(scrollBorders.bottom - scrollBorders.upper);

	private float Length
	{
		get
		{
			return length;
		}
		set
		{
			if (value != length)
			{
				Vector2 dimensions = ScrollbarImage.dimensions;
				length = value;
				// Sprite dimensions are in unscaled units, so the world length is divided by the
				// sprite's y scale.
				ScrollbarImage.dimensions = new Vector2(dimensions.x, length / ScrollbarImage.scale.y);
			}
		}
	}

	private double NormalizedPosition
	{
		get
		{
			return normalizedPosition;
		}
		set
		{
			normalizedPosition = Clamp(value, 0.0, 1.0);
			// Example: a 500 track and a 250 thumb leave 250 of travel; position 0 puts the
			// thumb's top at the upper border, and position 1 puts its bottom at the lower border.
			float num = ScrollviewHeight - Length;
			float num2 = upperPosition.y - Length / 2f;
			ScrollBarImageTransform.SetLocalPositionY((float)((double)num2 - (double)num * normalizedPosition + (double)offset.y));
		}
	}

	private Vector2 upperPosition
	{
		get
		{
			float upper = scrollBorders.upper;
			return new Vector2(scrollBorders.xOffset, upper);
		}
	}

	private Vector2 bottomPosition
	{
		get
		{
			float bottom = scrollBorders.bottom;
			return new Vector2(scrollBorders.xOffset, bottom);
		}
	}

	private void Start()
	{
		ColorTween.AddOnFinishedDelegate(delegate
		{
			visible = !ColorTween.IsBeginStateSet;
		});
		ScrollbarImage.isRoundShiftDisabled = true;
		if (tk2dSystem.IsRetina)
		{
			ScrollbarImage.dimensions *= 2f;
		}
	}

	public void SetScrollRect(Rect? scrollRect, float contentDelta)
	{
		if (!scrollRect.IsNull())
		{
			// Content longer than 100 insets the track by GUILayouter.DEFAULT_OFFSET, split evenly
			// between top and bottom.
			float num = ((contentDelta > 100f) ? GUILayouter.DEFAULT_OFFSET : 0f);
			scrollBorders = new Borders(scrollRect.GetValueOrDefault().y - num * 0.5f, scrollRect.GetValueOrDefault().y - scrollRect.GetValueOrDefault().height + num * 0.5f, scrollRect.GetValueOrDefault().width / 2f);
			ScrollBarImageTransform.SetLocalPositionY(scrollBorders.xOffset + offset.y * (float)(tk2dSystem.IsRetina ? 2 : 1));
			contentLength = contentDelta + scrollRect.GetValueOrDefault().height - num;
			ScrollBarImageTransform.SetLocalPositionX(scrollBorders.xOffset + offset.x * (float)(tk2dSystem.IsRetina ? 2 : 1));
			ScrollBarImageTransform.SetLocalPositionZ(-100f);
		}
		else
		{
			Debug.LogWarning("Initialized with null scrollrect");
		}
	}

	public void UpdatePositionAndSize(float currentOffset, bool reset)
	{
		if (!reset && !Visible)
		{
			ShowScrollbar();
		}
		// This is the scrollable range; in the scroll view's calls it is positive, because they
		// only happen when its content length is above zero.
		float num = contentLength - ScrollviewHeight;
		double num2 = (double)(1f * currentOffset) / (double)num;
		// The thumb length is the visible share of the track: 500 visible out of 1000 gives 250.
		float num3 = ScrollviewHeight / contentLength * ScrollviewHeight;
		if (num2 > 1.0 || num2 < 0.0)
		{
			// Overscroll shrinks the thumb: offset -100 gives (500-100)/500 = 0.8 and a 200 thumb,
			// and offset 600 past the end gives (1000-600)/500, which is also 0.8.
			float num4 = ((currentOffset < 0f) ? ScrollviewHeight : contentLength);
			float num5 = (num4 - Mathf.Abs(currentOffset)) / ScrollviewHeight;
			num3 *= Clamp(num5, 0f, 1f);
		}
		// Length must be set before NormalizedPosition, whose setter places the thumb using it;
		// the minimum is 32, or 64 on retina.
		Length = Mathf.Max(num3, minimumLenght * (float)((!tk2dSystem.IsRetina) ? 1 : 2));
		NormalizedPosition = num2;
	}

	private void ShowScrollbar()
	{
		// Cancels any pending hide, so rapid scrolling keeps the thumb shown until one second
		// after the last move.
		SingletonMonoBehaviour<Scheduler>.Instance.UnscheduleMethod(this, HideScrollBar);
		Visible = true;
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, HideScrollBar, 1f);
	}

	private void HideScrollBar()
	{
		Visible = false;
	}

	private static float GetFractional(float value)
	{
		// Truncates toward zero, so -1.25 gives -0.25.
		return value - (float)(int)value;
	}

	private static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
	{
		T result = value;
		// If min is greater than max, the min check runs last and wins.
		if (value.CompareTo(max) > 0)
		{
			result = max;
		}
		if (value.CompareTo(min) < 0)
		{
			result = min;
		}
		return result;
	}
}
