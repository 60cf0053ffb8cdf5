/*
 * Abstract base for gear worn by the player, holding visibility flags and optional physics for
 * falling to the floor. When withRigidbody is set, Awake adds an OutfitWithPhysics component, and
 * Drop and Raise pass the work to it. The isDropped flag stops a repeated Drop or Raise from
 * acting twice. Show and Hide both raise a dropped outfit before subclasses change what is
 * visible.
 */
using System;
using UnityEngine;

/// <summary>
/// Класс отвечает за надевание на игрока какого-либо обмундирования.
/// В нем собраны общие поля для всего обмундирования.
/// </summary>
public abstract class Outfit : MonoBehaviour
{
    [Flags]
    public enum OutfitVisibility
    {
        None = 0,
        Game = 1,
        Result = 2,
        Map = 4,
        Shop = 8
    }

    /// <summary>
    /// All four flags combined, 1|2|4|8 = 15; Game|Shop would be 9 and limit the outfit to those
    /// two.
    /// </summary>
    public const OutfitVisibility DEFAULT_VISIBILITY = OutfitVisibility.Game | OutfitVisibility.Result | OutfitVisibility.Map | OutfitVisibility.Shop;

    #region Serializable fields
    /// <summary>
    /// С какими параметрами провалится на пол.
    /// </summary>
    [SerializeField]
    protected bool withRigidbody;
    [SerializeField, EnumFlags]
    protected OutfitVisibility visibility = Outfit.DEFAULT_VISIBILITY;
    #endregion

    #region Private members
    /// <summary>
    /// Будет ли провалено обмундирование.
    /// </summary>
    private bool isDropped;
    /// <summary>
    /// Дополнение обмундирования физикой.
    /// </summary>
    private OutfitWithPhysics physicsOutfit;
    #endregion

    #region Public properties
    public OutfitVisibility Visibility
    {
        get
        {
            return visibility;
        }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// physicsOutfit exists only when withRigidbody is set, which is why each method that uses it
    /// checks that flag first.
    /// </summary>
    protected virtual void Awake()
    {
        if (withRigidbody)
        {
            physicsOutfit = gameObject.AddComponent<OutfitWithPhysics>();
            physicsOutfit.Initialize();
        }
    }

    /// <summary>
    /// Runs the physics initialization again so the current parent is captured anew.
    /// </summary>
    public virtual void UpdatePosition()
    {
        if (withRigidbody)
        {
            physicsOutfit.Initialize();
        }
    }

    public virtual void Show()
    {
       if (isDropped)
       {
           Raise();
       }
    }

    public virtual void Hide()
    {
        if (isDropped)
        {
            Raise();
        }
    }

    public virtual void Drop()
    {
        if (withRigidbody && !isDropped)
        {
            physicsOutfit.Drop();
            isDropped = true;
        }
    }

    public virtual void Raise()
    {
        if (withRigidbody && isDropped)
        {
            physicsOutfit.Raise();
            isDropped = false;
        }
    }
    #endregion
}
