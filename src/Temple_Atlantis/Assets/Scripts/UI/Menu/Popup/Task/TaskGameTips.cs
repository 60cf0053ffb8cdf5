/*
 * Shows an in-game tip for one unfinished task mission. InitTask looks up the mission by index. If
 * it exists and is not complete, InitTask subscribes to task updates and to the mission's
 * completion, shows the description and optionally plays the enter tween. Otherwise it hides
 * itself. When the mission completes, a tick is shown, the tween plays back, and the object hides
 * after the tween's delay plus duration.
 */
using UnityEngine;

using UnityEngine.UI;
using DbMissions;

public class TaskGameTips : MonoBehaviour
{

	[SerializeField]
	private UITweenPosition m_tween;

	[SerializeField]
	private GameObject m_finishTick;
	
	[SerializeField]
	private Text m_taskDesc;


	private TaskMission m_task;
	private int m_taskId;

	/// <summary>
	/// 初始化任务。
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="enterAnim">If set to <c>true</c> enter animation.</param>
    public void InitTask(int index, bool enterAnim = true)
    {
		// Unsubscribing first means repeated InitTask calls never register the update handler
		// twice.
		TaskManager.OnTaskUpdateEvent -= OnTaskUpdateEvent;
        m_taskId = index;
		m_task = TaskManager.Instance.GetTaskMissionByIndex (index,false);

		if (null != m_task && !m_task.Missiondata.AttachedMission.IsComplete) {
			TaskManager.OnTaskUpdateEvent += OnTaskUpdateEvent;
			// Remove-then-add keeps exactly one completion subscription on the mission.
			m_task.Missiondata.AttachedMission.MissionCompleteEvent -= HandleMissionCompleteEvent;
			m_task.Missiondata.AttachedMission.MissionCompleteEvent += HandleMissionCompleteEvent;
			gameObject.SetActive (true);

			if (null != m_finishTick) {
				m_finishTick.SetActive (false);
			}

			m_taskDesc.text = TaskManager.Instance.GetFinalMissionDesc (m_task);


			if (null != m_tween && enterAnim) {
				m_tween.enabled = true;
				m_tween.ResetToBeginning ();
				m_tween.Play (false);
			}
		} else {
			gameObject.SetActive (false);
		}
    }

	private void OnTaskUpdateEvent(int taskId)
	{
		if (m_taskId == taskId) {
			// A task update for this index refreshes the tip in place, without replaying the enter
			// animation.
			InitTask (m_taskId, false);
		}
	}

	private void HandleMissionCompleteEvent (Mission mission, bool isReward)
	{
		if (null != m_task) {
			// The handler detaches itself, so a completion is handled once per InitTask.
			m_task.Missiondata.AttachedMission.MissionCompleteEvent -= HandleMissionCompleteEvent;
		}
		
		if (null != m_finishTick && null != m_tween) {
			m_finishTick.SetActive (true);
			m_tween.enabled = true;
			m_tween.Play (true);
			
			// Hiding is delayed until the reverse tween has had its full delay plus duration to
			// finish.
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay (this, () => {
				m_tween.enabled = false;

				gameObject.SetActive (false);
			}, m_tween.delay + m_tween.duration);
		}

	}
    
    public void OnEnable()
    {
        if (null != m_tween)
        {
            m_tween.ResetToBeginning();
        }
    }

    private void OnDestroy()
    {
        // The update event is static, so the subscription is dropped before the object is
        // destroyed.
        TaskManager.OnTaskUpdateEvent -= OnTaskUpdateEvent;
    }
}
