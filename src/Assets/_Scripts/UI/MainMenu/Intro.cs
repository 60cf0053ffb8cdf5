using UnityEngine;

/// <summary>
/// The lobby scene root: its position is tweened when heroes/guns switch; holds the buy effect.
/// </summary>
public class Intro : SingletonMonoBehaviour<Intro>
{
	[SerializeField]
	private GameObject root;
	[SerializeField]
	private GunBuyEffectControl gunBuyEffect;
	[SerializeField]
	private bool dollHouseOpen;

	public GameObject Root
	{
		get { return root; }
	}

	public bool DollHouseOpen
	{
		get { return dollHouseOpen; }
	}

	public void PlayGunBuyEffect()
	{
		gunBuyEffect.ShowOneTime();
	}

	public void EffectHide()
	{
		gunBuyEffect.gameObject.SetActive(false);
	}
}
