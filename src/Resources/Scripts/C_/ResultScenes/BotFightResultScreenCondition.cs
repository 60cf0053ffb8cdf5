/*
 * Adds a node check to the mission condition: the scene may show only when the profile's current
 * node equals nodeId.
 */
using UnityEngine;
using ResultScenes;

namespace ResultScenes
{
	public class BotFightResultScreenCondition : SimpleMissionCompletedResultSceneCondition 
	{
		[SerializeField]
		int nodeId;
		[SerializeField]
		int numberOfAnimationsToPlayBotAudio = 0;
		int currentNumberOfAnimations;
		
		public override bool CanBeShown 
		{
			get
			{
				return base.CanBeShown && Profile.Instance.CurrentNode == nodeId;
			}
		}
		
		/// <summary>
		/// Counts non-empty sound requests and plays one every numberOfAnimationsToPlayBotAudio
		/// requests: with 3, the counter starts at 0, so calls 1, 4 and 7 play; with 0, every call
		/// plays.
		/// </summary>
		void PlaySound(string soundKey)
		{
			if (!string.IsNullOrEmpty(soundKey))
			{
				currentNumberOfAnimations--;
				if (currentNumberOfAnimations <= 0)
				{
					currentNumberOfAnimations = numberOfAnimationsToPlayBotAudio;
					SoundsManager.Play(soundKey);
				}
			}
		}	
	}
}
