/*
 * Bonus that shows the daily bonus manager's current character and stays registered with that
 * manager while out of the pool. Collecting it plays the pick-up effect, reports the character and
 * a mission collect event, runs the common bonus handling and raises the static OnCollected.
 */
using UnityEngine;
using System;

public class LetterBonus : BonusBase
{	
	[SerializeField] private Letter letterCube;
	
	public static event Action OnCollected;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	public override void OnCreateFromPool()
	{
		base.OnCreateFromPool();
		
		letterCube.GenerateCharacterWithMaterial(SingletonMonoBehaviour<DailyBonusManager>.Instance.GetCurrentCharacter(), null);
		SingletonMonoBehaviour<DailyBonusManager>.Instance.LetterCreated(this);
	}
	
	public override void OnReturnToPool()
	{
		base.OnReturnToPool();
		SingletonMonoBehaviour<DailyBonusManager>.Instance.LetterRemove(this);
	}
	
	protected override void BonusCollect()
	{
		PlayPickUpFx();
		// Reads the character back from the cube, where it was set when the bonus left the pool.
		SingletonMonoBehaviour<DailyBonusManager>.Instance.CharacterCollected(letterCube.Character);
		
		SingletonMonoBehaviour<MissionManager>.Instance.LogEvent(MissionEventType.Collect, 1, MissionKey);
		BonusCollected();
		FireOnCollected();
	}

	private void FireOnCollected()
	{
		if (OnCollected != null)
		{
			OnCollected();
		}
	}
}
