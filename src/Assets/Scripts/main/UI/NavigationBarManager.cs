using System;
using UnityEngine;
using UnityEngine.UI;

public class NavigationBarManager : MonoBehaviour
{
	public Text title;
	public GameObject upBackButton;

	[SerializeField]
	private Transform energyTransform;
	[SerializeField]
	private UITweener energyTween;
	[SerializeField]
	private UIScreens[] functionScreens;
	[SerializeField]
	private GameObject[] functionMarks;
	[SerializeField]
	private GameObject[] function2Marks;

	private int functionIndex = -1;
	private int functionIndex2 = -1;

	public Action<NavigationBarManager> OnOpen;
	public Action<NavigationBarManager> OnClose;

	public UIScreens CurrentScreenId { get; set; }

	public Transform EnergyTransform
	{
		get { return energyTransform; }
	}

	// opens the screen of the function button and marks the button
	public int FunctionIndex
	{
		get { return functionIndex; }
		set
		{
			functionIndex = value;
			Mark(functionMarks, value);
			if (value >= 0 && value < functionScreens.Length && functionScreens[value] != CurrentScreenId)
			{
				UIManager.Get(functionScreens[value]).Open(true);
			}
		}
	}

	// marks the tab of the screen shown under the bar
	public int FunctionIndex2
	{
		get { return functionIndex2; }
		set
		{
			functionIndex2 = value;
			Mark(function2Marks, value);
		}
	}

	void Awake()
	{
		OnClose += Hide;
		UIEventListener.Get(upBackButton).onClick = OnBackClick;
	}

	private void Hide(NavigationBarManager bar)
	{
		gameObject.SetActive(false);
	}

	private void OnBackClick(GameObject obj)
	{
		SoundsManager.Play(SoundKeys.UI.NAVIGATION_BACK);
		UIManager.Instance.OpenPreScreen();
	}

	private static void Mark(GameObject[] marks, int index)
	{
		for (int i = 0; i < marks.Length; i++)
		{
			marks[i].SetActive(i == index);
		}
	}

	// the way back stays closed until the first game guide is done
	public void CheckGuide()
	{
		upBackButton.SetActive(GuideManager.Instance.IsFinish(GuideManager.Instance.FIRST_GAME_GUIDE_ID));
	}

	public void PlayEnergyAnimation()
	{
		energyTween.ResetToBeginning();
		energyTween.PlayForward();
	}
}
