/*
 * One upgrade pip: an Image that starts gray and is lit by clearing its material.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour 
{
	private Image itemSprite;

	void Awake()
	{
		itemSprite = GetComponent<Image>();
		UpdateSpirte();
	}

	public void UpdateSpirte(bool isLight = false)
	{
		if (isLight) 
		{
			itemSprite.material = null;
		}else 
		{
			// Loads the gray material from Resources on every unlit call. Lighting removes the
			// material, so the Image draws with its default.
			itemSprite.material = Resources.Load ("Materials/ColoredGray",typeof(Material)) as Material;
		}
	}
}
