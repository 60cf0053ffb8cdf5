/*
 * Pauses the game through the pause control when the tk2d UI item on the same object is clicked,
 * and listens only while the component is enabled.
 */
using UnityEngine;

public class GUIPauseButton : MonoBehaviour
{
    private void OnEnable()
    {
        this.GetComponent<tk2dUIItem>().OnClick += this.PauseButton_OnClick;
    }

    private void OnDisable()
    {
        this.GetComponent<tk2dUIItem>().OnClick -= this.PauseButton_OnClick;
    }

    private void PauseButton_OnClick()
    {
        SingletonMonoBehaviour<GUIPauseControl>.Instance.PauseGame(false);
    }
}
