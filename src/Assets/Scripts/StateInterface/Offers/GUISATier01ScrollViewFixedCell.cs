/*
 * Base scroll-view cell. It caches its Transform on first access but looks up GUILayouter on every
 * access. It reports itself inactive unless a subclass overrides IsCellActive, and shows or hides
 * its GameObject through a write-only property.
 */
using UnityEngine;

public class GUIScrollViewFixedCell : MonoBehaviour, IFixedCell
{
    private Transform cachedTransform;
	
    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = gameObject.GetComponent<Transform>();
            }

            return cachedTransform;
        }    
    }
	public GUILayouter FixedCellLayouter
	{
        get
        {
            return gameObject.GetComponent<GUILayouter>();
        }
	} 

    public virtual bool IsCellActive 
    {
        get
        {
            return false;
        }
    }
	
    public bool IsCellGameObjectActive
	{
        set
        {
            gameObject.SetActive(value);
        }
	}
}
