/*
 * Outfit whose visible part is a separate view object, animated by an Animator that is fetched
 * from the same GameObject on first use and then cached. Show and Hide toggle both the animator
 * and the view after the base class has raised a dropped outfit. Drop freezes the animator before
 * physics takes over, and Raise restarts it before the outfit is put back.
 */
using System;
using UnityEngine;

public class AnimatedOutfit : Outfit
{
    #region Serializable fields
    [SerializeField]
    protected GameObject view;
    [SerializeField]
    private bool animatedInShop;
    [SerializeField]
    private bool isAnimatedInResultScreen;
    #endregion

    #region Private Members
    protected Animator animator;
    #endregion

    #region Properties
    public bool AnimatedInShop
    {
        get
        {
            return animatedInShop;
        }
    }
    
    public bool IsAnimatedInResultScreen
    {
        get
        {
            return isAnimatedInResultScreen;
        }
    }

    public virtual Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            return animator;
        }
    }

    public GameObject View
    {
        get
        {
            return view;
        }
    }
    #endregion

    #region Public methods
    public override void Show()
    {
        base.Show();
        Animator.enabled = true;
        view.SetActive(true);
    }

    public override void Hide()
    {
        base.Hide();
        Animator.enabled = false;
        view.SetActive(false);
    }

    public override void Drop()
    {
        Animator.enabled = false;
        base.Drop();
    }

    public override void Raise()
    {
        Animator.enabled = true;
        base.Raise();
    }

    protected override void Awake()
    {
        // The view's starting state is read before Show activates it. A physics outfit is shown so
        // the base Awake can attach physics, then hidden again if its view began inactive.
        bool activeSelfView = view.activeInHierarchy;
        if (withRigidbody)
        {
            Show();
            base.Awake();
        }

        if (!activeSelfView)
        {
            Hide();
        }
    }
    #endregion
}
