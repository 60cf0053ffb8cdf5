/*
 * Mission result condition: true only in the mark game mode, when the current mission is complete,
 * its event type is among missionEventTypes and the base outfit check passes.
 */
using ResultScenes;
using UnityEngine;

namespace ResultScenes
{
	public class SimpleMissionCompletedResultSceneCondition : ResultSceneShowCondition 
	{		
		[SerializeField]
		MissionEventType[] missionEventTypes;
		
		public override bool CanBeShown 
		{
			get
			{
				var mission = SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission;

                bool isAnEqual = false;
                // A null or empty type list leaves the result false; the loop ORs every comparison
                // instead of stopping at the first match.
                if (missionEventTypes != null && 
                    GameModeManager.Instance.gameMode == GameModeManager.GameMode.mark && 
                    mission != null && mission.IsComplete)
                {
                    foreach (var type in missionEventTypes)
                    {
                        isAnEqual |= mission.MissionEventType == type;
                    }
                }

				return isAnEqual && base.CanBeShown;
			}
		}
	}
}
