/*
 * Runs in edit mode too; each enabled instance overwrites the static Instance, so the last one
 * enabled wins.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ClipSlicer : MonoBehaviour
{

    public static ClipSlicer Instance;

    public RuntimeAnimatorController controller;
    public int Layer;
    public string SubstateMachine;
    public string stateName;

    public void OnEnable()
    {
        Instance = this;
    }
}
