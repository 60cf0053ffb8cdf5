/*
 * Decides whether the obstacle death scene fits the last death by matching the actor's last
 * collided obstacle against the configured entries. Besides the base outfit check, an entry must
 * share the obstacle's component type, and then either list no hit types, which matches any death,
 * or list the actor's death hit type.
 */
using System;
using UnityEngine;
using ResultScenes;

namespace ResultScenes
{
	public class ObstacleDeathResultSceneCondition : ResultSceneShowCondition
    {
        public override bool CanBeShown
        {
            get
            {
                if (!base.CanBeShown)
                {
                    return false;
                }

				// No last collided obstacle means no match.
				LevelComponentObstacle lastObstacle = SingletonMonoBehaviour<Actor>.Instance.lastCollided;
				if (lastObstacle != null)
                {
                    var lastObstacleType = lastObstacle.ComponentType;

                    var actorDeathHitType = SingletonMonoBehaviour<Actor>.Instance.DeathHitType;

                    // Entries are scanned in order, and the first full match returns true. An
                    // entry with the right type but other hit types does not stop the scan, so a
                    // later entry of the same type can still match; an entry for type A with hit
                    // type X followed by an entry for A with no hit types accepts any death on A.
                    foreach (var currentObstacleInfo in obstaclesInfo)
                    {
                        if (lastObstacleType == currentObstacleInfo.componentType)
                        {                            
                            if (currentObstacleInfo.hitTypes.Length > 0)
                            {
                                foreach (var hitType in currentObstacleInfo.hitTypes)
                                {
                                    if (actorDeathHitType == hitType)
                                    {
                                        return true;
                                    }
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }


        #region Nested types

		[Serializable]
		public class ObstacleInfo
		{
			public LevelComponentType componentType;
			
			public ObstacleHitType[] hitTypes;
		}

        [SerializeField]
        private ObstacleInfo[] obstaclesInfo;

        #endregion
    }
}
