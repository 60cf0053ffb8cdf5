/*
 * Animates task rewards on a game-over panel. SetTaskData fills the front slots with completed
 * task missions and starts each slot's fly-to-coins move, staggered in time. Each finished slot
 * adds its coins to tempCoins through onFinished. That starts a short scale pulse, which shows the
 * profile's coins plus tempCoins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TaskGameOver : MonoBehaviour {

	[SerializeField]
	private TaskItemSimplified[] taskItems;

	[SerializeField]
	private float duration;
	[SerializeField]
	private float delay;
	[SerializeField]
	private float delayWait;
	[SerializeField]
	private Text textCoins;
	[SerializeField]
	private GameObject aniTarget;
	[SerializeField]
	private Transform tranCoins;
	[SerializeField]
	private AnimationCurve purchaseAnimationSpeedCurve;
	/// <summary>
	/// Stays true while a pulse runs, so a second finish in that window adds its coins but starts
	/// no new coroutine.
	/// </summary>
	private bool hasCoinsAmi = false;

	int tempCoins;
	void TestTaskButton(){

		if (false == hasCoinsAmi) {
			hasCoinsAmi = true;
			if (gameObject.activeInHierarchy) {
				StartCoroutine (CreateCoinsAni ());	
			}
		}
	}
	IEnumerator CreateCoinsAni(){
		// Old TweenScale components are destroyed first so the new grow and shrink tweens do not
		// stack on earlier ones.
		TweenScale[] ts = aniTarget.GetComponents<TweenScale>();
		if (null != ts) {
			for (int i = 0, imax = ts.Length; i < imax; i++) {
				Destroy (ts [i]);
			}
		}

		Vector3 vTarget = new Vector3 (1.15f, 1.15f, 1.0f);
		Utils.CreateTweenScale (aniTarget, Vector3.one, vTarget, 0.2f, 0);
		Utils.CreateTweenScale (aniTarget, vTarget, Vector3.one, 0.1f, 0.2f);
		yield return new WaitForSeconds (0.2f);
		// The text is set at the peak of the pulse, using whatever tempCoins holds at that moment.
		textCoins.text = (CurrentLevelConins + tempCoins).ToString ();


		yield return new WaitForSeconds (0.1f);
		hasCoinsAmi = false;

	}
	public void SetTaskData(){
		tempCoins = 0;
		// k packs completed missions into slots 0, 1, … even when earlier task indexes are
		// incomplete.
		int k = 0;
		hasCoinsAmi = false;
		for (int i = 0, imax = taskItems.Length; i < imax; i++) {
			TaskMission tm = TaskManager.Instance.GetTaskMissionByIndex (i, false);

			if (tm && tm.Missiondata.AttachedMission.IsComplete) {
				taskItems [k].MD = tm;
				// Start times are staggered: with delayWait 0.5 and delay 0.2, the third completed
				// slot (k = 2) starts after 0.9 seconds.
				taskItems [k].CreateMove (tranCoins, purchaseAnimationSpeedCurve, delayWait+k * delay);	
				taskItems[k].CallBack += onFinished;
				k++;
			}
		}

	}

	public void onFinished(TaskItemSimplified tis){
		if (null != tis) {
			// The handler is removed before the coins are counted, so each slot adds its reward
			// once per SetTaskData.
			tis.CallBack -= onFinished;
			tempCoins += tis.RewardCoins;
			TestTaskButton ();
		}
	}

	public int CurrentLevelConins{
		get{
			return Profile.Instance.CurrentCoins;
		}
	}
	void OnDisable () {

		for (int i = 0, imax = taskItems.Length; i < imax; i++) {
			taskItems [i].MD = null;
		}
		hasCoinsAmi = false;
		StopCoroutine (CreateCoinsAni ());
	}
}
