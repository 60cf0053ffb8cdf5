/*
 * Keeps one letters object as a child of this cell and re-initializes it from another layout
 * cell's rect and this cell's offsets. This happens whenever the cell is enabled or repositioned.
 * Disabling destroys the instance, so the next access instantiates a fresh one.
 */
using UnityEngine;

public class GUILettersCameraCell : MonoBehaviour, ILayoutCellHandler
{
    [SerializeField]
    private float topOffset;
    [SerializeField]
    private float bottomOffset;
    [SerializeField]
    private float leftOffset = 20;
    [SerializeField]
    private float rightOffset = 20;
    
    [SerializeField]
    private GUILayoutCell cellWithLetters;
    [SerializeField]
    [ResourceLink(typeof(GUIRenderLettersControl))]
    private AssetLink lettersPrefab;
    [SerializeField]
    private float distanceBetweenLetters = 0.05f;

    private GameObject letterInstance;
    private bool isRectSet = false; 

    /// <summary>
    /// Lazily instantiates the prefab the first time it is needed or after OnDisable cleared it.
    /// The new object is parented under this cell at local origin with unit scale.
    /// </summary>
    GameObject LetterInstance
    {
        get 
        {
            if (letterInstance == null)
            {
                letterInstance = Instantiate(lettersPrefab.asset) as GameObject;
                letterInstance.transform.parent        = transform;
                letterInstance.transform.localPosition = Vector3.zero;
                letterInstance.transform.localScale    = Vector3.one;
            }
            return letterInstance;
        }
    }
    public void RepositionForCell(LayoutCellInfo info)
    {
        RecreateLetters();
    }

    void OnEnable()
    {
        RecreateLetters();
    }

    void OnDisable()
    {
        Destroy(letterInstance);
        letterInstance = null;
    }

    public void RecreateLetters()
    {
        if (LetterInstance != null)
        {
            // Reads the field directly, since the property access just above guarantees it is set.
            var rc = letterInstance.GetComponent<GUIRenderLettersControl>();

            var off  = new Offsets(topOffset, bottomOffset, leftOffset,rightOffset);

            // A spacing of exactly 0 is passed as float.MinValue rather than 0. Any other value,
            // such as the default 0.05, passes through unchanged.
            rc.Initialize(cellWithLetters.RecievedRect, off, distanceBetweenLetters == 0 ? float.MinValue : distanceBetweenLetters);
        }
    }
}
