/*
 * Popup that fills a nickname field with a random entry when its random button is pressed. Names
 * come from a CSV text asset, parsed once on first use into a dictionary that maps each row's
 * first cell to that row's other non-empty cells.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class InputNickNamePopup : BaseUI
{

	[SerializeField]
	private Button randomButton;
	[SerializeField]
	private InputField nickNameInput;
	[SerializeField]
	private TextAsset nickNameTextAsset;
	private Dictionary<string, string[]> nickNameDictionary;

	/// <summary>
	/// Lazy getter: the grid is parsed only on first access, and rows with an empty first cell are
	/// skipped.
	/// </summary>
	private Dictionary<string, string[]> NickNameDictionary
	{
		get
		{
			if (this.nickNameDictionary == null)
			{
				this.nickNameDictionary = new Dictionary<string, string[]>();
				var sArray = CSVReader.SplitCsvGrid(nickNameTextAsset.text);


				for (int i = 0; i < sArray.GetUpperBound(1); ++i)
				{
					if (!string.IsNullOrEmpty(sArray[0, i]))
					{
						List<string> list = new List<string>();
						for (int j = 1; j < sArray.GetUpperBound(0); ++j)
						{

							if (!string.IsNullOrEmpty(sArray[j, i]))
							{
								list.Add(sArray[j, i]);
							}
						}
						nickNameDictionary.Add(sArray[0, i], list.ToArray());
					}
				}
			}

			return this.nickNameDictionary;
		}
	}

	private void Start()
	{
		randomButton.onClick.AddListener(OnRandomName);

	}

	void OnRandomName()
	{
		// Keys must be the strings "0" to Count-1, and each row needs at least two values. For
		// example, with Count 50 and Random.value 0.37, key "18" is used and its second value is
		// shown.
		nickNameInput.text = NickNameDictionary[((int)(UnityEngine.Random.value * NickNameDictionary.Count)).ToString()][1];

	}
	public override void UpdateUI()
	{

	}
}
