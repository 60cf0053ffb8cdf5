/*
 * Sets rotateRoot's world yaw to 90 degrees for Horizontal or 0 for Vertical, and zeroes the other
 * axes.
 */
using UnityEngine;

public enum NodeRotateParams
{
	Horizontal,
	Vertical
}

public class NodeRotate : MonoBehaviour
{
	private static int horizontal = 90;
	private static int vertical = 0;

	[SerializeField]
	private Transform rotateRoot;

	public void Rotate(NodeRotateParams rotate)
	{
		rotateRoot.eulerAngles = new Vector3(0, rotate == NodeRotateParams.Horizontal ? horizontal : vertical, 0);
	}
}
