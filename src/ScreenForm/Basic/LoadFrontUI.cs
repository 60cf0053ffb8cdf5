/*
 * Component with empty Start and Update; it does nothing.
 */
using UnityEngine;

public class LoadFrontUI : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
