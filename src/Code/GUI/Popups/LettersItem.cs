/*
 * Shows one letter as a prefab loaded from Resources, with the path built from a fixed prefix plus
 * the character. SetLetters loads a new model only when the character changes: it destroys the old
 * instance and loads the new one in a coroutine. For the same character it only swaps the
 * material. The MeshRenderer is looked up after loading and cached.
 */
using UnityEngine;
using System.Collections;

public class LettersItem : MonoBehaviour
{
    private const string LettersPath = "Letters/BabyCube_";
    private bool isActive;

    private GameObject objLetters;

    [SerializeField]
    private Transform tranLetters;

    private MeshRenderer latterMat;

    /// <summary>
    /// Starts as '@', so the first call with any other character triggers a load.
    /// </summary>
    private char letters = '@';

    private void Awake ()
    {
        if (tranLetters == null)
            tranLetters = transform;
    }

    internal void SetLetters (char _letters, bool _isActive, Material mat = null)
    {
        if (letters != _letters) {
            if (objLetters != null) {
                objLetters.SetActive (false);
                // The object is detached before Destroy because Destroy runs at the end of the
                // frame, while detaching removes it from the hierarchy at once.
                objLetters.transform.parent = null;
                Destroy (objLetters);
                objLetters = null;
            }
            letters = _letters;
            string letterPath = GetLettersPath (letters);
            StartCoroutine (LoadAsync (letterPath, mat));
        } else {
            SetMaterial (mat);
        }
    }

    IEnumerator LoadAsync (string letterPath, Material mat)
    {
        // Polls once per frame until the asynchronous load finishes; the material is applied only
        // after the instance exists.
        var req = Resources.LoadAsync (letterPath, typeof(GameObject));
        while (!req.isDone) {
            yield return null;
        }


        GameObject dailyLetter = req.asset as GameObject;

        objLetters = Instantiate (dailyLetter) as GameObject;
        objLetters.transform.parent = tranLetters;

        objLetters.transform.localPosition = Vector3.zero;
        objLetters.transform.localScale = Vector3.one;
        objLetters.transform.localEulerAngles = Vector3.one;
        // The copy takes its parent's layer so cameras cull it the same way as the slot.
        objLetters.layer = tranLetters.gameObject.layer;

        SetMaterial (mat);
    }

    private void SetMaterial (Material mat)
    {
        if (mat == null)
            return;
        // Unity's overloaded == treats a destroyed renderer as null, so after a letter swap the
        // cache is fetched again from the new instance.
        if (latterMat == null&&objLetters!=null) {
            latterMat = objLetters.GetComponent <MeshRenderer> ();
        }
        if (latterMat != null) {
            latterMat.material = mat;
        }
    }

    private string GetLettersPath (char letters)
    {
        // For example, 'A' gives "Letters/BabyCube_A".
        return LettersPath + "" + letters;
    }
}
