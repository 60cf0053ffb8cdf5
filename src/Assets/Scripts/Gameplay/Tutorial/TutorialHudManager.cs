using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialHudManager : SingletonMonoBehaviour<TutorialHudManager>
{
    [SerializeField]
    private GameObject messageRoot;
    [SerializeField]
    private Text messageText;
    [SerializeField]
    private List<TutorialHintType> hintTypes;
    [SerializeField]
    private List<GameObject> hintObjects;
    [SerializeField]
    private float defaultShowTime = 3f;

    private string currentMessage;

    public static event Action<TutorialMessageEventArgs> OnMessageShown;

    public void ShowHint(TutorialHintType type)
    {
        for (int i = 0; i < hintObjects.Count; i++)
        {
            hintObjects[i].SetActive(hintTypes[i] == type);
        }
    }

    public void HideHint()
    {
        foreach (GameObject hint in hintObjects)
        {
            hint.SetActive(false);
        }
    }

    public void ShowMessage(string message)
    {
        currentMessage = message;
        messageText.text = LocalisationManager.Instance.GetTextByKey(message);
        messageRoot.SetActive(true);
    }

    public void HideMessage()
    {
        currentMessage = null;
        messageRoot.SetActive(false);
    }

    public void ShowMessageByTime(string message, float delay, float showTime = -1f)
    {
        StartCoroutine(ShowMessageByTimeCoroutine(message, delay, showTime < 0f ? defaultShowTime : showTime));
    }

    private IEnumerator ShowMessageByTimeCoroutine(string message, float delay, float showTime)
    {
        yield return new WaitForSeconds(delay);

        // a message already on screen is not covered by another
        bool isShown = currentMessage == null;
        if (isShown)
        {
            ShowMessage(message);
        }
        if (OnMessageShown != null)
        {
            OnMessageShown(new TutorialMessageEventArgs(message, isShown));
        }
        if (isShown)
        {
            yield return new WaitForSeconds(showTime);
            if (currentMessage == message)
            {
                HideMessage();
            }
        }
    }
}
