/*
 * Registers an empty click handler on the assigned button, replacing any delegate the listener's
 * onClick already held.
 */
using UnityEngine;

public class ButtonTest : MonoBehaviour
{
    public GameObject button;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(button).onClick = OnClick;
    }


    void OnClick(GameObject go)
    {

    }
}
