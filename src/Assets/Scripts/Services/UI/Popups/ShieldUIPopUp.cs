/*
 * Lazily found singleton whose methods show or hide its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShieldUIPopup : MonoBehaviour {
    private static ShieldUIPopup instance;
    public static ShieldUIPopup Instance {
        get {
            // An existing component is searched for first, and a new empty ShieldUIPopup object is
            // made only if none is found. FindObjectOfType skips inactive objects, so the first
            // access must happen while the shield is active.
            if (null == instance) {
                instance = FindObjectOfType<ShieldUIPopup> ();
                if (null == instance) {
                    instance = new GameObject ("ShieldUIPopup").AddComponent<ShieldUIPopup> ();
                }
            }
            return instance;
        }
    }

    public void ShowShieldPopup()
    {
        gameObject.SetActive(true);
    }

    public void HideShieldPopup()
    {
        gameObject.SetActive(false);
    }
}
