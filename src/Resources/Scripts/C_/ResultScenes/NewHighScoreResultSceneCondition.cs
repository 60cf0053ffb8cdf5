/*
 * Shows the scene when a run beats an existing top score. Each run start stores the current top
 * score and clears the flag. A later top-score change sets the flag only if that stored score was
 * above zero, so a first score after 0 does not count, while beating 500 does.
 */
using UnityEngine;
using ResultScenes;

namespace ResultScenes
{
	public class NewHighScoreResultSceneCondition : ResultSceneShowCondition
	{
		#region Constants
		
		const int DEFAULT_HIGH_SCORE = 0;

		#endregion

		#region Fields

		bool canBeShown;

		int prevHighScore;

		#endregion

		#region Properties
		
		public override bool CanBeShown 
		{
			get
			{
				return base.CanBeShown && canBeShown;
			}
		}

		#endregion


		void OnEnable ()
		{
			Profile.OnTopScoreChanged += Profile_OnTopScoreChanged;
			Actor.InitRunEvent += Actor_InitRunEvent;
		}
		
		void OnDisable ()
		{
			Actor.InitRunEvent -= Actor_InitRunEvent;
			Profile.OnTopScoreChanged -= Profile_OnTopScoreChanged;
		}

		void Actor_InitRunEvent ()
		{
			prevHighScore = Profile.Instance.TopScore;
			canBeShown = false;
		}

		void Profile_OnTopScoreChanged ()
		{
			canBeShown = prevHighScore > DEFAULT_HIGH_SCORE;
		}
	}
}
