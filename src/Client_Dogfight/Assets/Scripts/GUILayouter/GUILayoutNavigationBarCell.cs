/*
 * Layout cell that adds a serialized screen ID and no behaviour.
 */
using UnityEngine;


public class GUILayoutNavigationBarCell : GUILayoutCell
{
    [SerializeField]
    private UIScreenIDEnum screenID;


    void Awake()
    {

    }

}
