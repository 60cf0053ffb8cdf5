/*
 * Shows the boss-fight result scene with the animator's object rescaled to bearScale, and restores
 * the scale saved in Show when hidden.
 */
using UnityEngine;
using ResultScenes;

namespace ResultScenes
{
	public class BearFightResultScene : BossFightResultScene 
	{
		[SerializeField]
		Vector3 bearScale;

		Vector3 oldBearScale;
		
		public override void Show ()
		{
			base.Show ();
			oldBearScale = animator.transform.localScale;
			animator.transform.localScale = bearScale;
		}
		
		public override void Hide ()
		{
			base.Hide ();
			animator.transform.localScale = oldBearScale;
		}
	}
}
