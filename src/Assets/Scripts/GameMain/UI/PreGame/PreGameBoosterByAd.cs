/*
 * Lets the player watch a rewarded video to activate one random, not-yet-activated pre-game
 * booster, and pauses the game while the ad plays.
 */
using UnityEngine;

public class PreGameBoosterByAd : MonoBehaviour 
{
	PreGameBooster[] preGameBoosters;

	GameObject goObj;


	void Awake()
	{
		goObj = transform.Find("Object").gameObject;
		
		preGameBoosters = transform.parent.GetComponentsInChildren<PreGameBooster>();

		UIEventListener.Get(goObj).onClick = PlayAD;
	}

	public void PlayAD(GameObject obj) 
	{
		if (!IRonAD.instance.CanPlayVideoAd()) 
		{
			return;
		}
		
		// The game is set back to running inside the reward callback below.
		GameStateMachine.Instance.CurrentState = GameState.IsPaused;

		IRonAD.instance.ShowRewardedVideo(()=> 
		{
			GameStateMachine.Instance.CurrentState = GameState.IsRunning;
			
			// The filter runs after the ad, so boosters activated in the meantime are skipped; if
			// every booster is already active, the ad grants nothing.
			PreGameBooster[] unusedBoosters = System.Array.FindAll(preGameBoosters, booster => !booster.BoosterInfo.IsBoosterActivated);
			if (unusedBoosters.Length == 0) 
			{
				return;
			}
			
			int index = Random.Range(0, unusedBoosters.Length);
			
			unusedBoosters[index].BuyByAD();
		});
	}

}
