using UnityEngine;

public interface IFixedCell
{
	Transform CachedTransform { get; }

	GUILayouter FixedCellLayouter { get; }

	bool IsCellActive { get; }

	bool IsCellGameObjectActive { set; }
}
