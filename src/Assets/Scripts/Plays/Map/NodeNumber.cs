/*
 * Exposes the Text that shows a map node's number.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodeNumber : MonoBehaviour
{
	[SerializeField]
	private Text number;

	public Text Number
	{
		get { return number; }
	}
}
