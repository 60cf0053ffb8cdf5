/*
 * Moves the finger hint off the map and onto the store.
 */
using UnityEngine;

public class MapFingerHintsStore : MapFingerHints
{
    [SerializeField] private Transform storeTransform;
    [SerializeField] private GUIBounceControl bounce;

    private static readonly Vector3 begin = new Vector3(30f, 40f, 0f);
    private static readonly Vector3 end = new Vector3(30f, 20f, 0f);

    public void MoveToStore()
    {
		SetAlpha(1f, true);
        // MainCamera is cleared and the hint is reparented under storeTransform at its local
        // origin, while the finger tween is set to move between y 40 and y 20.
        MainCamera = null;
        fingerTransform.localPosition = new Vector3(0f, fingerTransform.localPosition.y, storeOffset);
        fingerTween.from = begin;
        fingerTween.to = end;
        CachedTransform.parent = storeTransform;
        CachedTransform.localPosition = Vector3.zero;
        gameObject.SetActive(true);

        if (bounce != null)
        {
            bounce.Show();
        }
    }
}
