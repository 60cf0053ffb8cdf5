// Stand-in for uGUI's ScrollRect (UnityEngine.UI.dll): holds its settings and content; a normalized position
// moves the content within the viewport as in Unity. No inertia or elasticity is simulated: velocity keeps what was set.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] MovementType m_MovementType = MovementType.Elastic;
		[SerializeField] bool m_Inertia = true;
		[SerializeField] float m_DecelerationRate = 0.135f;
		[SerializeField] Scrollbar m_HorizontalScrollbar;
		[SerializeField] Scrollbar m_VerticalScrollbar;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
		public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Vector2 velocity { get; set; }

		RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

		// Content bounds in the viewport's space (the content is a child of the viewport, unscaled).
		float ContentMin(int axis) { return m_Content.localPosition[axis] + m_Content.rect.min[axis]; }

		// 0 = left/bottom, 1 = right/top, with Unity's formulas.
		float GetNormalized(int axis)
		{
			if (m_Content == null || viewRect == null) return 0f;
			float viewMin = viewRect.rect.min[axis], contentMin = ContentMin(axis);
			float hidden = m_Content.rect.size[axis] - viewRect.rect.size[axis];
			if (hidden <= 0f) return viewMin > contentMin ? 1f : 0f;
			return (viewMin - contentMin) / hidden;
		}

		void SetNormalized(float value, int axis)
		{
			if (m_Content == null || viewRect == null) return;
			float hidden = m_Content.rect.size[axis] - viewRect.rect.size[axis];
			float delta = viewRect.rect.min[axis] - value * hidden - ContentMin(axis);
			if (Mathf.Abs(delta) <= 0.01f) return;
			Vector2 p = m_Content.anchoredPosition;
			p[axis] += delta;
			m_Content.anchoredPosition = p;
			velocity = Vector2.zero;
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }
		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
		}


		public virtual void OnBeginDrag(PointerEventData eventData) { velocity = Vector2.zero; }

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (m_Content == null) return;
			Vector2 d = eventData.delta;
			if (!m_Horizontal) d.x = 0f;
			if (!m_Vertical) d.y = 0f;
			if (d == Vector2.zero) return;
			m_Content.anchoredPosition += d;
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
