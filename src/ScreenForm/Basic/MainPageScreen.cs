/*
 * Screen that closes itself when its assigned button is clicked; the click is wired through
 * UIEventListener in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPageScreen : BaseUI
{
    [SerializeField]
    public GameObject button;

    void Start()
    {
        UIEventListener.Get(button).onClick = OnClick;
    }

    private void OnClick(GameObject go)
    {
        Close();
    }

    public override void UpdateUI()
    {
    }
}
