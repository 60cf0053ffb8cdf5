using System;
using UnityEngine;

// Counts real time while energy is below full: one energy per period, from a start time saved in prefs.
public class EnergyTimer
{
	private const string START_TIME_KEY = "energy.timer.start";

	public static event Action OnTimerWasActivatedEvent;
	public static event Action<string> OnTimerCallDownEvent;
	public static event Action OnOneEnergyRegenerated;

	private readonly float secondsForOneEnergy;

	public EnergyTimer(float secondsForOneEnergy)
	{
		this.secondsForOneEnergy = secondsForOneEnergy;
	}

	public bool IsActive
	{
		get { return CustomPlayerPrefs.HasKey(START_TIME_KEY); }
	}

	private DateTime StartTime
	{
		get { return new DateTime(long.Parse(CustomPlayerPrefs.GetString(START_TIME_KEY)), DateTimeKind.Utc); }
		set { CustomPlayerPrefs.SetString(START_TIME_KEY, value.Ticks.ToString(), true); }
	}

	public string TimerString
	{
		get
		{
			if (!IsActive)
			{
				return string.Empty;
			}
			double seconds = Math.Max(0d, secondsForOneEnergy - (DateTime.UtcNow - StartTime).TotalSeconds);
			TimeSpan left = TimeSpan.FromSeconds(Math.Ceiling(seconds));
			return string.Format("{0:00}:{1:00}", (int)left.TotalMinutes, left.Seconds);
		}
	}

	public void Activate()
	{
		if (IsActive)
		{
			return;
		}
		StartTime = DateTime.UtcNow;
		if (OnTimerWasActivatedEvent != null)
		{
			OnTimerWasActivatedEvent();
		}
	}

	public void Stop()
	{
		CustomPlayerPrefs.DeleteKey(START_TIME_KEY);
	}

	// whole energies the passed time gave; the timer keeps the part of a period that is left over
	public int TakeRegenerated()
	{
		if (!IsActive)
		{
			return 0;
		}
		int count = Mathf.FloorToInt((float)((DateTime.UtcNow - StartTime).TotalSeconds / secondsForOneEnergy));
		if (count > 0)
		{
			StartTime = StartTime.AddSeconds(count * secondsForOneEnergy);
		}
		return count;
	}

	public void FireOneEnergyRegenerated()
	{
		if (OnOneEnergyRegenerated != null)
		{
			OnOneEnergyRegenerated();
		}
	}

	public void CallDown()
	{
		if (OnTimerCallDownEvent != null)
		{
			OnTimerCallDownEvent(TimerString);
		}
	}
}
