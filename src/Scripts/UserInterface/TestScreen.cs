/*
 * Minimal BaseUI screen with one button; its click handler and UpdateUI do nothing.
 */
using UnityEngine;

public class TestScreen : BaseUI
{
    [SerializeField]
    public GameObject button;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(button).onClick = OnClick;
    }


    void OnClick(GameObject go)
    {
    }

    public override void UpdateUI()
    {
    }
}
