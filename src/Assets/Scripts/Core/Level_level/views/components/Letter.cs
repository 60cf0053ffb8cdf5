/*
 * Shows a single letter cube under cubeRoot, loading its prefab from Resources asynchronously.
 * Each call first removes the previous letter. Then, only while this object is active, it loads
 * the prefab, parents it, resets its local position and scale, applies the stored material and
 * runs the callback.
 */
using UnityEngine;
using System.Collections;

public class Letter : MonoBehaviour
{
    private const string RESOURCE_LETTERS_FOLDER = "Letters/";
    private const string LETTERS_PREFIX = "BabyCube_";

    [SerializeField]
	private Transform cubeRoot;

	private char character = 'a';
	private GameObject currentLetter;

	private Material mat;

	#region properties

	public char Character {
		get {
			return character;
		}
	}

	public Transform CubeRoot {
		get {
			return cubeRoot;
		}
	}

	public GameObject View {
		get {
			return currentLetter;
		}
	}

	#endregion

	public void GenerateCharacterWithMaterial(char charToSet, Material material, System.Action action = null) {

		mat = material;
        character = charToSet.ToString()[0];

		// Detaching first takes the old letter out of cubeRoot at once, because Destroy only
		// removes it at the end of the frame.
		if (currentLetter != null) {
			currentLetter.transform.parent = null;
			Destroy(currentLetter);
		}

		if (gameObject.activeInHierarchy) {
			// For example, 'a' becomes Letters/BabyCube_A.
			string path = RESOURCE_LETTERS_FOLDER + LETTERS_PREFIX + char.ToUpper(character);
			StartCoroutine(LoadAsync(path, action));
		}
	}

	IEnumerator LoadAsync(string letterPath, System.Action action = null) {

		ResourceRequest req = Resources.LoadAsync(letterPath, typeof(GameObject));

		while (!req.isDone) {
			yield return null;
		}

        GameObject dailyLetter = req.asset as GameObject;
		dailyLetter = Instantiate(dailyLetter) as GameObject;

		dailyLetter.transform.parent = cubeRoot;

		dailyLetter.transform.localPosition = Vector3.zero;
		dailyLetter.transform.localScale = Vector3.one;

		currentLetter = dailyLetter;

		if (mat != null) {
			currentLetter.GetComponent<MeshRenderer>().material = mat;
		}

		if (action != null) {
			action();
		}
	}
}
