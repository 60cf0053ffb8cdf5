/*
 * Mission-accomplished result scene: Show and Hide run the base and then toggle the view and its
 * animator together, firing the show trigger each time it is shown. Awake runs the base Awake
 * before hiding it.
 */
using UnityEngine;

namespace ResultScenes
{
	public class MissionAccomplishedResultScene : BaseResultScene
	{
		#region Constants
		
		readonly int ShowMissionAccomplishedHash = Animator.StringToHash("ShowMissionAccomplished");
		
		#endregion
		
		
		#region Fields
		
		[SerializeField]
		protected Animator animator;
		
		[SerializeField]
		GameObject view;
		
		bool isShown;
		
		#endregion
		
		
		#region Properties
		
		bool IsShown
		{
			get 
			{
				return isShown;
			}
			set 
			{
				// The view is activated before the trigger is set and the animator enabled; hiding
				// turns both off.
				isShown = value;

				view.SetActive (value);

				if (value)
				{
					animator.SetTrigger(ShowMissionAccomplishedHash);
				}

				animator.enabled = value;				
			}
		}
		
		#endregion
		
		
		#region Base implementation
		
		protected override void Awake ()
		{	
			base.Awake ();

			IsShown = false;
		}
		
		public override void Show ()
		{
			base.Show();
			
			IsShown = true;
		}
		
		public override void Hide ()
		{
			base.Hide();
			
			IsShown = false;
		}
		
		#endregion
	}
}
