/*
 * Death result scene for hitting a chest. Show runs the base scene, triggers the hat animator when
 * the character wears a hat, and enables the animator and one of two views; Hide reverses this.
 * The view is picked from the actor's last collided object, which is cached in collidedChest until
 * the scene is hidden.
 */
using UnityEngine;

namespace ResultScenes
{
    public class ChestDeathResultScene : BaseResultScene
    {
        #region Fields

        [SerializeField]
        private Animator animator;

        [SerializeField]
        private GameObject coinView;

        [SerializeField]
        private GameObject bonusView;

		bool isShown = false;
		TreasureChest collidedChest = null;

		#endregion

        #region Properties

        /// <summary>
        /// Hiding deactivates the same view that was shown, because collidedChest is cleared only
        /// after View has been read.
        /// </summary>
        private bool IsShown
        {
            get
            {
                return isShown;
            }
            set
            {
                isShown = value;
                if (value)
                {
                    animator.SetTrigger(ShowResultSceneHash);
                    animator.enabled = true;

					View.SetActive(true);
                }
                else
                {
                    animator.enabled = false;

					View.SetActive(false);

					collidedChest = null;
                }
            }
        }

		private GameObject View
		{
			get
			{
				if(collidedChest == null)
				{
					collidedChest = SingletonMonoBehaviour<Actor>.Instance.lastCollided as TreasureChest;
				}

				// A chest that spawns a bonus after destruction, or no chest at all, selects
				// bonusView; any other chest selects coinView.
				return collidedChest != null ? (collidedChest.IsShouldSpawnBonusAfterDestroy ? bonusView : coinView) : bonusView;
			}
		}

        #endregion


        #region Base implementation

        /// <summary>
        /// Starts with the animator off and both views hidden.
        /// </summary>
        protected override void Awake()
        {
            animator.enabled = false;
            coinView.SetActive(false);
			bonusView.SetActive(false);
        }

        public override void Show()
        {
            base.Show();

            // The hat gets the same scene id and show trigger as the buddy, but only when a hat is
            // present.
            if (character.Hat != null)
            {
                character.Hat.SetInteger(ResultSceneIdHash, BuddyAnimationId);                
                character.Hat.SetTrigger(ShowResultSceneHash);
            }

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
