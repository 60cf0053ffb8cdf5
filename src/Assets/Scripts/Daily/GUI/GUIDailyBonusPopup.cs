/*
 * Shows the daily bonus calendar and a countdown to local midnight. Each reward slot is drawn as
 * completed, today's or pending, based on DailyBonusManager. Awake picks the timer text key, and
 * PreShowActions fills the slots. Start and Update then refresh the timer about once a second.
 * Whenever the manager reports an updated bonus, the letters are rebuilt and every slot is reset
 * and redrawn.
 */
using UnityEngine;
using System;

public class GUIDailyBonusPopup : GUIPopup
{
	private const string DAILY_TIMER_TEMPLATE_KEY = "gui.daily.timerTemplate";
	protected const string NEXT_TIMER_TEMPLATE = "gui.daily.timerNextTemplate";
	
	[SerializeField]
	private GUICustomizableBar progress;
	
	[SerializeField]
	private tk2dTextMesh timerLabel;
	
	[SerializeField]
	private GUIDailyReward[] guiRepresentations;

	[SerializeField]
	private Transform rewardsFX;

	[SerializeField]
	private GUILettersCameraCell lettersCell;

	private const float secondsInDay = 24 * 60 * 60;

	private float lastUpdateTime;
	
	protected string timerLabelTemplate;

	private void Awake()
	{
		// Uses the next-timer key when today's bonus is already complete, otherwise the daily key.
		// The chosen key is localised again on every timer refresh.
		timerLabelTemplate = SingletonMonoBehaviour<DailyBonusManager>.Instance.IsDailyBonusComplete ? NEXT_TIMER_TEMPLATE : DAILY_TIMER_TEMPLATE_KEY;

		if (tk2dSystem.IsRetina && rewardsFX != null)
		{
			rewardsFX.localScale = 2.0f * Vector3.one;
		}
	}

	protected override void PreShowActions()
	{
		base.PreShowActions();
		SingletonMonoBehaviour<DailyBonusManager>.Instance.IsCurrentDailyBonusUpdated();
		UpdateDailyVisual();
	}

	private void ResetDailyStates()
	{
		for (int i = 0; i < this.guiRepresentations.Length; i++)
		{
			GUIDailyReward guiDailyReward = this.guiRepresentations[i];
			guiDailyReward.SetDefaultState();
		}
	}

	private void UpdateDailyVisual()
	{
		for (int i = 0; i < this.guiRepresentations.Length; i++)
		{
			GUIDailyReward guiDailyReward = this.guiRepresentations[i];
			guiDailyReward.SetRewardInfo(SingletonMonoBehaviour<DailyBonusManager>.Instance.GetRewardInfoForDay(i));
			// Slots before DailyBonusLevel are completed, and so is the level's own slot once the
			// bonus is complete. For example, level 2 not yet complete gives slots 0 and 1
			// completed, slot 2 today and slots 3 onward default.
			if (i < SingletonMonoBehaviour<DailyBonusManager>.Instance.DailyBonusLevel || (i == SingletonMonoBehaviour<DailyBonusManager>.Instance.DailyBonusLevel && SingletonMonoBehaviour<DailyBonusManager>.Instance.IsDailyBonusComplete))
			{
				guiDailyReward.SetCompletedState();
			}
			else if (i == SingletonMonoBehaviour<DailyBonusManager>.Instance.DailyBonusLevel)
			{
				guiDailyReward.SetTodayState();
			}
			else
			{
				guiDailyReward.SetDefaultState();
			}
		}
	}

	private void Start()
	{
		HandleTimerChagedEvent();
	}

	private void Update()
	{
		// Refreshes only after more than one second of game time has passed since the last
		// refresh, so the label changes about once per second rather than every frame.
		if (this.lastUpdateTime + 1f < Time.time)
		{
			HandleTimerChagedEvent();
		}
	}

	private void HandleTimerChagedEvent()
	{
		if (SingletonMonoBehaviour<DailyBonusManager>.Instance.IsCurrentDailyBonusUpdated())
		{
			lettersCell.RecreateLetters();
			ResetDailyStates();
			UpdateDailyVisual();
		}

		timerLabel.text = LocalisationManager.Instance.GetTextByKey(timerLabelTemplate) + Format(DateTime.Now);
		lastUpdateTime = Time.time;

		DateTime now = DateTime.Now;
		// Fraction of the local day already elapsed. secondsInDay is a float, so the division is
		// not truncated; 12:00:00 gives 43200 / 86400 = 0.5.
		progress.Progress = (now.Hour * 60 * 60 + now.Minute * 60 + now.Second) / secondsInDay;
	}

	private string Format(DateTime time)
	{
		// Time left until local midnight, zero-padded to two digits; at 14:05:30 this yields "09h
		// 54m 29s".
		int hours = 23 - time.Hour;
		int mins = 59 - time.Minute;
		int sec = 59 - time.Second;

		string hourStr = (hours < 10 ? "0": "") + hours.ToString();
		string minutesStr = (mins < 10 ? "0": "") + mins.ToString();
		string secondsStr = (sec < 10 ? "0": "") + sec.ToString();
	
		return hourStr + "h " +  minutesStr + "m " + secondsStr + "s";
	}
}
