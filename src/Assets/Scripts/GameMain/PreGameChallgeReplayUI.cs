/*
 * Shows a short pre-game screen for a challenge replay. Opening it loads one task mission into
 * each task slot. A later UpdateUI call zeroes the run's current coins, resets the third-person
 * camera, waits perGameTime seconds, then hides this object and opens the game screen. The wait
 * runs as a coroutine on this object, so it moves on only while the object stays active.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using RamboHero;

public class PreGameChallgeReplayUI : BaseUI
{
	[SerializeField]
	TaskItemSimplified[] taskItems;
	
	/// <summary>
	/// Seconds the screen waits before switching to the game UI, counted down by frame delta time.
	/// </summary>
	[SerializeField]
	private float perGameTime = 2.0f;
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		OnOpen += OpenThisScreen;
	}
	
	public override void OnDisable ()
	{
		base.OnDisable ();
		OnOpen -= OpenThisScreen;
	}
	
	void OpenThisScreen(BaseUI ui)
	{
	}

	public override void Open (bool isClosePreScreen = false)
	{
		base.Open (isClosePreScreen);
		// Slot ind gets mission index ind. InitTaskMissionData runs only for a non-null mission,
		// but a null result is still assigned to MD.
		for (int ind = 0, len = taskItems.Length; ind < len; ind++) 
		{
			var task = TaskManager.Instance.GetTaskMissionByIndex(ind, false);
			if (task != null)
			{
				task.InitTaskMissionData(false);
			}
			taskItems[ind].MD = task;
		}
	}

	public override void UpdateUI()
	{
		Profile.Instance.CurrentCoins = 0;
		StartCoroutine(UpdateProgress());
	}
	
	IEnumerator UpdateProgress()
	{
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CachedTransform.position = Vector3.zero;
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.CachedTransform.localEulerAngles = Vector3.zero;
		SingletonMonoBehaviour<ThirdPersonCameraControl>.Instance.RestCamera();
		float maxTime = perGameTime;
		while (maxTime > 0)
		{
			maxTime -= Time.deltaTime;
			yield return 0;
		}
		
		gameObject.SetActive(false);
		UIManager.Get(UIScreens.GameUI).Open(true); 
	}
}
