/*
 * Batches animator bool changes and applies them at most once every updateDelta seconds of level
 * time. Requests go into stateQueue unless the controller is immutable or the animator's isDead
 * bool is set. When the window has passed, Update writes the queued bools. LateUpdate in the same
 * frame copies the queue into lastQueue, clears it, resets every clearableStates bool to false,
 * schedules the next window and lifts immutability.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class StateChangeAction {
    public string stateName;
    public bool value;

    public StateChangeAction(string n, bool val){
        stateName = n;
        value = val;
    }
}

public class AnimatorController : MonoBehaviour {

    /// <summary>
    /// Set by SetImmutable to freeze the queue; cleared again when the next window opens in
    /// LateUpdate.
    /// </summary>
    public bool markedImmutable = false;
    public Animator animator;
    public string[] clearableStates;
    public List<StateChangeAction> stateQueue = new List<StateChangeAction>();
    public List<StateChangeAction> lastQueue = new List<StateChangeAction>();
    public float nextUpdate = 0f;
    public float updateDelta;
    public bool isDebug = false;
    public void EnqueueStateChange(string state, bool val){
        if (!markedImmutable && !animator.GetBool("isDead")) {
            stateQueue.Add(new StateChangeAction(state, val));
        }
    }

    public void ClearQueue(){
        if(!markedImmutable)
            stateQueue.Clear();
    }

    public void SetImmutable(){
        this.markedImmutable = true;
    }
	
    void Update () {
        // A coroutine runs synchronously up to its first yield, so the bools are written during
        // Update, before LateUpdate clears the queue.
        StartCoroutine(AnimationStateUpdate());
	}

    IEnumerator AnimationStateUpdate()
    {
        if (Time.timeSinceLevelLoad > nextUpdate)
        {
            foreach (StateChangeAction sc in stateQueue)
            {
                animator.SetBool(sc.stateName, sc.value);
            }

        }
        yield return null;
    }

    
    public void LateUpdate(){
        if (Time.timeSinceLevelLoad > nextUpdate) {
            if (stateQueue.Count > 0) {
                lastQueue.Clear();
                lastQueue.AddRange(stateQueue);
                if(isDebug){
                    CustomDebug.Log("///////////////////////", DebugGroup.All);

                    foreach(StateChangeAction act in stateQueue){
                        CustomDebug.Log(act.stateName + " "  + act.value, DebugGroup.All);
                    }
                }
            } 
            stateQueue.Clear();

            //Disable flags to not recast flags
            foreach(string state in clearableStates)
            {
                animator.SetBool(state, false);
            }

            nextUpdate = Time.timeSinceLevelLoad + updateDelta;
            markedImmutable = false;
        }
    }
}
