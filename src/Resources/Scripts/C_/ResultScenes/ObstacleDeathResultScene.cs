/*
 * Death result scene for obstacle hits: Show and Hide run the base and then toggle the animator
 * and the view together, firing the show trigger on each show. Awake runs the base Awake and
 * starts the scene hidden.
 */
using UnityEngine;

namespace ResultScenes
{
	public class ObstacleDeathResultScene : BaseResultScene 
	{
	    #region Fields

	    [SerializeField]
	    private Animator animator;

	    [SerializeField]
	    private GameObject view;

	    private bool isShown;

	    #endregion


	    #region Properties

	    private bool IsShown
	    {
	        get
	        {
	            return isShown;
	        }
	        set
	        {
	            // The trigger is set before the animator is enabled, and hiding turns both the
	            // animator and the view off.
	            isShown = value;
                if (value)
                {
                    animator.SetTrigger(ShowResultSceneHash);
                }
	            animator.enabled = value;
	            view.SetActive(value);
	        }
	    }

        #endregion


        #region Base implementation

        protected override void Awake()
	    {
            base.Awake();
            
            IsShown = false;
        }

	    public override void Show()
	    {
            base.Show();

            IsShown = true;
        }

	    public override void Hide()
	    {
            base.Hide();

            IsShown = false;
	    }

        #endregion
    }
}
