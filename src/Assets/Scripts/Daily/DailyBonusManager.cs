using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The daily word: each day the runs spawn its letters in order; the whole word gives the reward of the day level.
// A day passed with the word complete moves the level on by one day, a missed day starts again at the first.
// Level, day and letters are kept in prefs.
public class DailyBonusManager : SingletonMonoBehaviour<DailyBonusManager>
{
	private const string LEVEL_KEY = "daily.bonus.level";
	private const string DATE_KEY = "daily.bonus.date";
	private const string COLLECTED_KEY = "daily.bonus.collected";
	private const string REWARDED_KEY = "daily.bonus.rewarded";
	private const string DATE_FORMAT = "yyyy-MM-dd";

	public static event Action CharacterCollectedEvent;

	[SerializeField] private List<string> words = new List<string>();
	[SerializeField] private List<string> rewardKeys = new List<string>();
	[SerializeField] private List<DailyRewardConfig> rewardsConfig = new List<DailyRewardConfig>();

	private readonly List<Component> lettersOnRoad = new List<Component>();

	public int DailyBonusLevel
	{
		get { return CustomPlayerPrefs.GetInt(LEVEL_KEY, 0); }
		private set { CustomPlayerPrefs.SetInt(LEVEL_KEY, value, true); }
	}

	public string CurrentWord
	{
		get { return words.Count > 0 ? words[DailyBonusLevel % words.Count].ToUpper() : string.Empty; }
	}

	public string CollectedWord
	{
		get { return CustomPlayerPrefs.GetString(COLLECTED_KEY, string.Empty); }
		private set { CustomPlayerPrefs.SetString(COLLECTED_KEY, value, true); }
	}

	public bool IsDailyBonusComplete
	{
		get { return CurrentWord.Length > 0 && CollectedWord.Length >= CurrentWord.Length; }
	}

	private bool IsRewarded
	{
		get { return CustomPlayerPrefs.GetBool(REWARDED_KEY); }
		set { CustomPlayerPrefs.SetBool(REWARDED_KEY, value, true); }
	}

	private int DaysCount
	{
		get { return Mathf.Max(1, rewardKeys.Count); }
	}

	protected override void Awake()
	{
		base.Awake();
		IsCurrentDailyBonusUpdated();
	}

	// moves the bonus to today if the day has changed; true when it did
	public bool IsCurrentDailyBonusUpdated()
	{
		DateTime today = DateTime.Now.Date;
		string savedDate = CustomPlayerPrefs.GetString(DATE_KEY, string.Empty);
		if (savedDate == today.ToString(DATE_FORMAT, CultureInfo.InvariantCulture))
		{
			return false;
		}

		bool isNextDay = savedDate != string.Empty && (today - DateTime.ParseExact(savedDate, DATE_FORMAT, CultureInfo.InvariantCulture)).Days == 1;
		DailyBonusLevel = (isNextDay && IsRewarded) ? (DailyBonusLevel + 1) % DaysCount : 0;
		CollectedWord = string.Empty;
		IsRewarded = false;
		CustomPlayerPrefs.SetString(DATE_KEY, today.ToString(DATE_FORMAT, CultureInfo.InvariantCulture), true);
		return true;
	}

	public RewardInfo GetRewardInfoForDay(int day)
	{
		return SingletonMonoBehaviour<TextParserManager>.Instance.GetDailyRewardInfoByKey(rewardKeys[day]);
	}

	public DailyRewardConfig GetRewardConfigForType(DailyRewardType type)
	{
		DailyRewardConfig config = rewardsConfig.Find(x => x.type == type);
		if (config == null)
		{
			CustomDebug.LogError("No reward config for type! = " + type);
			return rewardsConfig[0];
		}
		return config;
	}

	// the next letter to put on the road: the first one neither collected nor already there
	public char GetCurrentCharacter()
	{
		string word = CurrentWord;
		return word[Mathf.Min(CollectedWord.Length + lettersOnRoad.Count, word.Length - 1)];
	}

	public void LetterCreated(Component letter)
	{
		lettersOnRoad.Add(letter);
	}

	public void LetterRemove(Component letter)
	{
		lettersOnRoad.Remove(letter);
	}

	public void CharacterCollected(char character)
	{
		if (IsDailyBonusComplete || char.ToUpper(character) != CurrentWord[CollectedWord.Length])
		{
			return;
		}
		CollectedWord += CurrentWord[CollectedWord.Length];
		if (CharacterCollectedEvent != null)
		{
			CharacterCollectedEvent();
		}
	}

	// gives the reward of the day once the word is complete
	public void CheckDailyReward(bool isShowPopup)
	{
		if (!IsDailyBonusComplete || IsRewarded)
		{
			return;
		}
		IsRewarded = true;
		ApplyReward(GetRewardInfoForDay(DailyBonusLevel));
		if (isShowPopup)
		{
			UIManager.Get(UIScreens.DailyBonusPopup).Open(false);
		}
	}

	private void ApplyReward(RewardInfo reward)
	{
		switch (reward.type)
		{
			case DailyRewardType.Coins:
				Profile.Instance.Coins += reward.amount;
				break;
			case DailyRewardType.Gems:
				Profile.Instance.Gems += reward.amount;
				break;
			case DailyRewardType.AmmoBooster:
				BoosterManager.Instance.AddCount(BoosterType.AmmoBonus, reward.amount);
				break;
			case DailyRewardType.MultiplierBooster:
				BoosterManager.Instance.AddCount(BoosterType.BonusMultiplier, reward.amount);
				break;
			case DailyRewardType.HeadstartBooster:
				BoosterManager.Instance.AddCount(BoosterType.Headstart, reward.amount);
				break;
			case DailyRewardType.EnergyBooster:
				EnergyManager.Instance.AddEnergyAmount(reward.amount);
				break;
			case DailyRewardType.Heroes_RamBo:
				BoosterManager.Instance.AddCount(BoosterType.Heroes_RamBo, reward.amount);
				break;
		}
	}
}
