/*
 * Mission-accomplished result scene whose one-time effects are exactly those of the base class.
 */
namespace ResultScenes
{
	public class BossFightResultScene : MissionAccomplishedResultScene 
	{	
		protected override void PlayOneTimeFx ()
		{
			base.PlayOneTimeFx ();
		}		
	}
}
