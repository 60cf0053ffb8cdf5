/*
 * Base for UI screens kept in UIManager's stack. Open activates the object, refreshes it with
 * UpdateUI, moves it to the front and raises OnUpdate and OnOpen. CloseAndNoOpenPreWind removes
 * the screen, can set the previous window as current, and deactivates the object only when there
 * is no close animation. Close does that and then calls Close on the previous window, which
 * repeats the same step. OnEnable and OnDisable forward Unity's enable state to OnShow and OnHide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseUI : MonoBehaviour
{
    public UIScreens ID;

    private bool isShow = false;
    //是否出现时显示NavigaitonBar
    public bool showNavigationBar;

    public Action<BaseUI> OnOpen;
    public Action<BaseUI> OnClose;
    //弹出UIScreen，被推前一层
    public Action<BaseUI> OnFront;
    //UIScreen移除，本层显示
    public Action<BaseUI> OnBehind;
    public Action<BaseUI> OnUpdate;
    //当绘制本UIScreen
    public Action<BaseUI> OnShow;
    //当本UIScreen不再绘制
    public Action<BaseUI> OnHide;

    //面板关闭时候的事件
    public Action CloseEvent = null;

    //默认拥有关闭动画
    [SerializeField]
    private bool hasCloseAnimation = true;


    public bool IsShow {get {return isShow;}}
    public virtual void Open(bool isClosePreScreen = false)
    {
        gameObject.SetActive(true);
        try
        {
            // Exceptions from UpdateUI are caught and discarded here so the screen still opens;
            // MoveFront does not catch them.
            UpdateUI();
        }
        catch (Exception)
        {
        }

        if (OnUpdate != null)
        {
            OnUpdate(this);
        }

        // isClosePreScreen is passed through to UIManager, which decides what happens to the
        // screen below.
        UIManager.Instance.MoveFront(this,isClosePreScreen);
        if (OnOpen != null)
        {
            OnOpen(this);
        }

        // isShow is set only after the callbacks, so OnOpen handlers still see IsShow false.
        isShow = true;
    }
    
    public virtual void Close()
    {
        CloseAndNoOpenPreWind();
        BaseUI preUI = UIManager.Instance.GetPreWindow();
        if (null != preUI)
        {
            preUI.Close();
        }
    }

    public virtual void CloseAndNoOpenPreWind(bool isSetCurrent = true)
    {
        UIManager.Remove(this);
        
        if (isSetCurrent)
        {
            // With isSetCurrent false, UIManager's current screen is left unchanged.
            UIManager.Instance.CurrentScreen = UIManager.Instance.GetPreWindow();
        }

        // With a close animation, the object stays active here and is not deactivated by this
        // class.
        if (!hasCloseAnimation)
        {
            gameObject.SetActive(false);
        }

        if (OnClose != null)
        {
            OnClose(this);
        }
        isShow = false;
    }

    public virtual void MoveFront()
    {
        UpdateUI();

        if (OnUpdate != null)
        {
            OnUpdate(this);
        }
        UIManager.Instance.MoveFront(this,false);
        if (OnFront != null)
        {
            OnFront(this);
        }
    }
    
    public virtual void MoveBehind()
    {
        UIManager.MoveBehind(this);
        if (OnBehind != null)
        {
            OnBehind(this);
        }
    }

    public virtual void OnEnable()
    {
        if (OnShow != null)
        {
            OnShow(this);
        }
    }

    public virtual void OnDisable()
    {
        if (OnHide != null)
        {
            OnHide(this);
        }
    }

    public abstract void UpdateUI();

    public virtual string GetNavigationbarTitle() {
        // The key is "gui.navigationbar.title." followed by the enum name of ID.
        return LocalisationManager.Instance.GetTextByKey("gui.navigationbar.title." + ID.ToString());
    }
}
