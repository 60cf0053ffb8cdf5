using System;
using UnityEngine;

public class AniCallBack : StateMachineBehaviour
{
    public string StateName;
    public int EventId;
    public event Action<string, int> actionCallBack;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (actionCallBack != null)
        {
            actionCallBack(StateName, EventId);
        }
    }
}
