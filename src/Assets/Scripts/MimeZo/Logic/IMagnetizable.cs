using UnityEngine;

public interface IMagnetizable
{
	Vector3 Position { get; }
	bool IsMagnetize { get; }
	void Magnetize(Transform target);
}
