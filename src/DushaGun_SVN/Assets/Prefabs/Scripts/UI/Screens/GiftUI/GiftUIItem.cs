/*
 * Extends GiftItem with serialized icon and second-description references.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftUIItem : GiftItem
{
	#region 组件变量定义区

	[SerializeField]
	private  Transform tranIcon;

	[SerializeField]
	private Text textDesc2;

	private  GameObject giftIcon;

	#endregion

	
}
