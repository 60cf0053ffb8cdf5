using UnityEngine;

public interface IScrollViewData
{
	int GetCellsCount();

	Transform CellForIndex(int cellIndex);

	void ReturnCellToPool(Transform cell);

	int GetLockedCellIndex();
}
