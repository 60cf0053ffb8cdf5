/*
 * Adds a coin window to the mission condition: the scene may show only when the profile's current
 * coins are at least the minimum and below the maximum, so with 100 and 200 a total of 100
 * qualifies and 200 does not.
 */
using UnityEngine;
using ResultScenes;

namespace ResultScenes
{
	public class CollectCoinsResultSceneCondition : SimpleMissionCompletedResultSceneCondition 
	{
		[SerializeField]
		int minAmountOfCoinsToCollect;
		[SerializeField]
		int maxAmountOfCoinsToCollect;

		bool IsTargetCoinsCollected
		{
			get
			{
				return Profile.Instance.CurrentCoins >= minAmountOfCoinsToCollect && Profile.Instance.CurrentCoins < maxAmountOfCoinsToCollect;
			}
		}

		public override bool CanBeShown 
		{
			get
			{
				return base.CanBeShown && IsTargetCoinsCollected;
			}
		}
	}
}
