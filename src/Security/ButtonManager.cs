using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

/// <summary>
/// Класс, которые работает с клавишами и совершает полезный функционал по ним.
/// </summary>
public class ButtonManager : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Типы звуков для кнопки.
    /// </summary>
    public enum AudioSoundType
    {
        /// <summary>
        /// Values start at 1. None, and any value without a case in PlaySound, plays nothing.
        /// </summary>
        None = 1,
        Button,
        OkButton,
        CancelButton,
        SendChallenge,
        BackButton,
        MenuButton,
        MissionButton,
        NodeReward,
        SkipSaveMe
    }
    /// <summary>
    /// Событие на кнопке (для DLog).
    /// </summary>
    [SerializeField]
    private string eventName = null;
    /// <summary>
    /// Обекты компонентов.
    /// </summary>
    private Button button;
    /// <summary>
    /// Слушатель пользовательского интерфейса.
    /// </summary>
    private UIEventListener listener;
    /// <summary>
    /// Тип звука.
    /// </summary>
    [SerializeField]
    private ButtonManager.AudioSoundType soundType = AudioSoundType.Button;
    /// <summary>
    /// Время, через которое прослушатель событий пользовательского интфейса снова станет активным.
    /// </summary>
    [SerializeField]
    private float delayActiveTime = 0.5f;
    /// <summary>
    /// Переключать ли режим игры на бесконечный при нажатии.
    /// </summary>
    [SerializeField]
    private bool setEndlessMode = false;

    /// <summary>
    /// Обработка включения.
    /// </summary>
    private void OnEnable()
    {
        // Re-enables a listener left off when the object was disabled before OpenListener
        // finished, since disabling stops its coroutines.
        if (listener != null)
        {
            listener.enabled = true;
        }
    }

    /// <summary>
    /// Метод делает прослушивание нажатий на кнопка опять активным через определенное время.
    /// </summary>
    private IEnumerator OpenListener()
    {
        // WaitForSeconds uses scaled time, so at time scale 0 the listener stays off until time
        // resumes.
        yield return new WaitForSeconds(delayActiveTime);
        if (listener != null)
        {
            listener.enabled = true;
        }
    }

    /// <summary>
    /// Проигрывает определенные звуки в зависимости от выбранного типа.
    /// </summary>
    /// <param name="soundType">Тип звука.</param>
    public void PlaySound(AudioSoundType soundType)
    {
        switch (soundType)
        {
            case AudioSoundType.Button:
                SoundsManager.Play("ButtonClick");
                break;
            case AudioSoundType.OkButton:
                SoundsManager.Play("OkButtonClick");
                break;
            case AudioSoundType.CancelButton:
                SoundsManager.Play("CancelButtonClick");
                break;
            case AudioSoundType.BackButton:
                SoundsManager.Play("BackButtonClick");
                break;
            case AudioSoundType.MenuButton:
                SoundsManager.Play("MenuButtonClick");
                break;
            case AudioSoundType.MissionButton:
                SoundsManager.Play("MissionButtonClick");
                break;
			case AudioSoundType.SendChallenge:
				SoundsManager.Play("BuyCoins");
				break;
			case AudioSoundType.NodeReward:
                SoundsManager.Play("NodeReward");
                break;
            case AudioSoundType.SkipSaveMe:
                SoundsManager.Play("SkipSaveMeButtonClick");
                break;
        }
    }

    #region IPointerClickHandler implementation

    /// <summary>
    /// Each click disables the UIEventListener for delayActiveTime (0.5 s by default) so the
    /// control cannot fire again at once. The listener is looked up only while none is cached.
    /// </summary>
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (listener == null)
        {
            listener = GetComponent<UIEventListener>();
        }

        if (listener != null)
        {
            listener.enabled = false;
        }

        // Every click starts its own timer, so the first one to finish re-enables the listener.
        StartCoroutine(OpenListener());

        if (setEndlessMode)
        {
            // Only ever sets endless; a click never switches the mode back.
            GameModeManager.Instance.gameMode = GameModeManager.GameMode.endless;
        }

        if (!string.IsNullOrEmpty(eventName))
        {
            // Logged only when eventName is set, under the current screen's ID.
            DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, eventName);
        }

        PlaySound(this.soundType);
    }

    #endregion
}
