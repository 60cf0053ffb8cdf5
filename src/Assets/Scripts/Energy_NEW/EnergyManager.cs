using System;
using System.Globalization;
using UnityEngine;

// Energy to start runs: a run costs EnergyAmountForPlay; below full, one energy comes back per period of real time
// (EnergyTimer), also while the game is closed.
public class EnergyManager : SingletonMonoBehaviour<EnergyManager>
{
	private const string ENERGY_AMOUNT_KEY = "energy.amount";

	public static event Action OnEnergyAmountWasChanged;
	public static event Action OnEnergyAmountWasAdded;
	public static event Action OnEnergyFullAmountWasRegenerate;

	[SerializeField] private int energyAmountForPlay = 1;
	[SerializeField] private float secondsForOneEnergy = 600f;

	private EnergyTimer timer;
	private float lastCallDownTime;

	// the Energy booster's value at its level
	public float EnergyFullAmount { get { return SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Energy).CurrentBoostValue; } }

	public int EnergyAmountForPlay { get { return energyAmountForPlay; } }

	public float EnergyAmount
	{
		get
		{
			string saved = CustomPlayerPrefs.GetString(ENERGY_AMOUNT_KEY, string.Empty);
			return saved == string.Empty ? EnergyFullAmount : float.Parse(saved, CultureInfo.InvariantCulture);
		}
		private set
		{
			CustomPlayerPrefs.SetString(ENERGY_AMOUNT_KEY, value.ToString(CultureInfo.InvariantCulture), true);
			if (OnEnergyAmountWasChanged != null)
			{
				OnEnergyAmountWasChanged();
			}
			UpdateTimerState();
		}
	}

	public string TimerString { get { return Timer.TimerString; } }

	private EnergyTimer Timer
	{
		get
		{
			if (timer == null)
			{
				timer = new EnergyTimer(secondsForOneEnergy);
			}
			return timer;
		}
	}

	private void Start()
	{
		UpdateTimerState();
		Regenerate();
	}

	private void Update()
	{
		Regenerate();
		if (Timer.IsActive && Time.realtimeSinceStartup - lastCallDownTime >= 1f)
		{
			lastCallDownTime = Time.realtimeSinceStartup;
			Timer.CallDown();
		}
	}

	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			Regenerate();
		}
	}

	public void AddEnergyAmount(int amount)
	{
		EnergyAmount += amount;
		if (OnEnergyAmountWasAdded != null)
		{
			OnEnergyAmountWasAdded();
		}
	}

	public void SubEnergyAmount(int amount)
	{
		EnergyAmount = Mathf.Max(0f, EnergyAmount - amount);
	}

	public void ChangeEnergyAmountToValue(float value)
	{
		EnergyAmount = value;
	}

	private void UpdateTimerState()
	{
		if (EnergyAmount < EnergyFullAmount)
		{
			Timer.Activate();
		}
		else
		{
			Timer.Stop();
		}
	}

	private void Regenerate()
	{
		int regenerated = Timer.TakeRegenerated();
		if (regenerated <= 0)
		{
			return;
		}
		float amount = Mathf.Min(EnergyFullAmount, EnergyAmount + regenerated);
		int added = Mathf.RoundToInt(amount - EnergyAmount);
		EnergyAmount = amount;
		for (int i = 0; i < added; i++)
		{
			Timer.FireOneEnergyRegenerated();
		}
		if (amount >= EnergyFullAmount && OnEnergyFullAmountWasRegenerate != null)
		{
			OnEnergyFullAmountWasRegenerate();
		}
	}
}
