/*
 * Title view for a navigation bar: it exposes its title transform, back button, label text and
 * screen ID, and toggles the title's visibility. Start hides the title and caches the label's
 * TweenColor, so FadeTween stays null until Start runs. TitleWillAppear and TitleDisappeared can
 * be overridden, and they show and hide the title.
 */
using UnityEngine;

public class GUINavigationBarTitle : MonoBehaviour 
{
    [SerializeField]
    private Transform title;
    [SerializeField]
    private GUIControl backButton;
    [SerializeField]
    protected tk2dTextMesh titleLabel;
    [SerializeField]
    private UIScreenIDEnum screenID;

    private TweenColor fadeTween;
    
    public Transform Title
    {
        get
        {
            return title;
        }
    }
    
    public string TitleLabel
    {
        get
        {
            return titleLabel.text;
        }
        set
        {
            titleLabel.text = value;
        }
    }
    
    public GUIControl BackButton
    {
        get
        {
            return backButton;
        }
    }
    
    public UIScreenIDEnum ScreenID
    {
        get
        {
            return screenID;
        }
    }

    public TweenColor FadeTween
    {
        get
        {
            return fadeTween;
        }
    }

	private void Start () 
    {
        fadeTween = titleLabel.GetComponent<TweenColor>();

        title.gameObject.SetActive(false);
	}

    public virtual void TitleWillAppear()
    {
        title.gameObject.SetActive(true);
    }

    public virtual void TitleDisappeared()
    {
        title.gameObject.SetActive(false);
    }
}
