/*
 * Counts down a linked offer's availability using durations in minutes read from
 * TextParserManager: first an increasing list, then a cyclic list repeated without end. The step
 * number and start date are kept in player preferences under fixed keys, so the schedule survives
 * restarts. RunUpdate activates the timer, either starting a new step from now or resuming from
 * the stored start. Update then checks twice a second and resets the linked offer once FinishDate
 * has passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class OfferTimer : MonoBehaviour
{
	private const string INCREASING_STAPS_KEY = "offer.gift.increasing.steps";
	private const string CUCLIC_STAPS_KEY = "offer.gift.cyclic.steps";
	private static string START_DATE_KEY_PREFIX = "start.data.key.prefix.";
	private static string LAST_STEP_KEY_PREFIX = "last.step.key.prefix.";

	public static event Action<DateTime> OnRegisterOfferGiftNotigficationEvent;

	[SerializeField]
	private Offer linkedOffer;

    public DateTime FinishDate { get; set; }

    private List<float> TimeSteps {
        get {
            return SingletonMonoBehaviour<TextParserManager>.Instance.GetOfferGiftTimeSteps(INCREASING_STAPS_KEY);
        }
    }

    private List<float> TimeCycleSteps {
        get {
            return SingletonMonoBehaviour<TextParserManager>.Instance.GetOfferGiftTimeSteps(CUCLIC_STAPS_KEY);
        }
    }

    private float CurrentTimeStep {
        get {
            return TimerByStepNumber(TimeStepNumber);
        }
    }

    private float PreventTimeStep {
        get {
            return TimerByStepNumber(Mathf.Max(TimeStepNumber - 1, 0));
        }
    }

    private int TimeStepNumber {
    	get {
    		// The stored value is clamped to zero or more, and with nothing stored it reads 0.
    		return CustomPlayerPrefs.GetInt(LAST_STEP_KEY_PREFIX, 0);
    	} set {
    		CustomPlayerPrefs.SetInt(LAST_STEP_KEY_PREFIX, Mathf.Max(value, 0), true);
    	}
    }

	private float timeStep;
	
	private enum OfferTimerState {
		Inactive,
		Active
	}

	private OfferTimerState currentState;
	/// <summary>
	/// Setting through this property always counts as a new step when becoming active; RunUpdate
	/// lets callers resume instead.
	/// </summary>
	private OfferTimerState CurrentState {
		get {
			return currentState;
		}
		set {
			SetCurrentState(value, true);	
		}
	}
	
	private Offer LinkedOffer {
		get {
			// Falls back to the Offer on the same GameObject when none was assigned.
			if (linkedOffer == null) {
				linkedOffer = gameObject.GetComponent<Offer>();
			}
			return linkedOffer;
		}
	}

	private bool IsFinishDatePass {
        get {
            return DateTime.Compare(DateTime.Now, FinishDate) >= 0;
        }
    }

	public bool IsTimerMustBeActive {
		get {
			// True only when a start date is stored and that date plus the current step's minutes
			// is still ahead.
			var result = false;
			var startDateStr = CustomPlayerPrefs.GetString(START_DATE_KEY_PREFIX);
			if (startDateStr != string.Empty) {
				DateTime startDate = DateTime.Parse(startDateStr);
				var prevFinishDate = startDate.AddMinutes(CurrentTimeStep);
				result = DateTime.Compare(DateTime.Now, prevFinishDate) < 0;
			}
			return result;
		}
	}

	public TimeSpan LeftTime {
		get {
			if (CurrentState == OfferTimerState.Active && !IsFinishDatePass) {
				return FinishDate.Subtract(DateTime.Now);
			}
			return TimeSpan.Zero;
		}
	}

	private void Update() {
        if (CurrentState == OfferTimerState.Active) {
            timeStep += Time.deltaTime;
            if (timeStep >= 0.5f) {
                // The half-second budget is reduced rather than cleared, so leftover frame time
                // carries over.
                timeStep -= 0.5f;
                if (IsFinishDatePass && LinkedOffer != null) {
                    LinkedOffer.Reset();
                }
            }
        }
    }

	public void RunUpdate(bool isIncreaseTimerStep) {
		SetCurrentState(OfferTimerState.Active, isIncreaseTimerStep);
	}

	public void Reset() {
		CurrentState = OfferTimerState.Inactive;
	}

	public void RegisterOfferNotification() {
		if (Profile.Instance.IsLocalNotificationsEnable) {
			if (OnRegisterOfferGiftNotigficationEvent != null) {
				OnRegisterOfferGiftNotigficationEvent(FinishDate);
			}
		}
	}

	private void SetCurrentState(OfferTimerState newState, bool isIncreaseTimerStep) {
		// Repeating the current state does nothing. On activation, a new step bumps the counter
		// and stores now as the start, while a resume parses the stored start instead. Either way
		// FinishDate is the start plus the step's minutes, and then a notification is requested.
		if (newState != currentState) {
			currentState = newState;
			
			switch(currentState) {
				case OfferTimerState.Inactive:
				break;
				case OfferTimerState.Active:
					DateTime nowDate = isIncreaseTimerStep ? DateTime.Now : DateTime.Parse(CustomPlayerPrefs.GetString(START_DATE_KEY_PREFIX));
					if (isIncreaseTimerStep) {
						TimeStepNumber ++;
						var date = nowDate.ToString();
						CustomPlayerPrefs.SetString(START_DATE_KEY_PREFIX, date, true);
					}
					
					FinishDate = nowDate.AddMinutes(CurrentTimeStep);
					RegisterOfferNotification();
				break;
			}
		}
	}
	
	private float TimerByStepNumber(int stepNumber){
		// A stepNumber of zero or below yields 0. Otherwise the stored step indexes the increasing
		// list and, past its end, wraps into the cyclic list. With increasing 5, 10 and cyclic 30,
		// 60, step 3 gives index 1 and so 60 minutes. Debug mode divides by 60, turning those 60
		// minutes into one.
		float result = 0;
		if (stepNumber > 0) {
			if (TimeStepNumber < TimeSteps.Count) {
				result = TimeSteps[TimeStepNumber];
			}
			else {
				var index = TimeStepNumber - TimeSteps.Count;
				if (TimeCycleSteps.Count > 0) {
					var cycledIndex = index % TimeCycleSteps.Count;
					result = TimeCycleSteps[Mathf.Clamp(cycledIndex, 0, TimeCycleSteps.Count - 1)];
				}
				else {
					CustomDebug.LogError("OfferTimer error: TimeCycleSteps list is empty");
				}
			}
		}

		if (GameSettings.IsOfferTimerDebugEnabled) {
			result = result / 60;
		}

		return result;
	}
}
