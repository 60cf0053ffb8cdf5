/*
 * On start, copies the localisation manager's current font (when set) onto the attached UI Text,
 * runs any UpdateFont callbacks, then fills the text by key.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class LocalisationText : MonoBehaviour
{
	[SerializeField]
	private string textID;
	public Action UpdateFont;

	void Start() {
		UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text>();
		Font f =  LocalisationManager.Instance.currentFont;
		if(f != null)
			text.font = f;

		if (UpdateFont != null) {
			UpdateFont ();
		}

		// An unset key leaves the authored text unchanged.
		if (string.IsNullOrEmpty (textID))
			return;
		if (text != null) {
			text.text = LocalisationManager.Instance.GetTextByKey (textID);
		}
	}
}
