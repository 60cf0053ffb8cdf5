using UnityEngine;

public class GUIMainGoalHudControl : MonoBehaviour
{
    [SerializeField]
    private GUICustomizableBar progressBar;

    public void UpdateBarState()
    {
        Mission mission = MissionManager.Instance.CurrentMission;
        progressBar.Progress = mission != null ? mission.ProgressValue : 0f;
    }
}
