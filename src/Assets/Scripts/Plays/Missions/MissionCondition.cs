/*
 * Base mission condition; subclasses must override IsSatisfied, which throws
 * NotImplementedException here.
 */
using UnityEngine;

public class MissionCondition : MonoBehaviour
{
    public virtual bool IsSatisfied()
    {
        throw new System.NotImplementedException();
    }
}
