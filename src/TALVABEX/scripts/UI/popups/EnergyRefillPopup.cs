/*
 * Shows an energy refill prompt and keeps a small persisted state machine that decides how the
 * prompt moves on between appearances. The state and a run counter live in CustomPlayerPrefs, so
 * they survive restarts and are shared by the static members and every instance. Closing the popup
 * moves None or NotEnoughForPlaySecond to FirstEnergyAlertShowed. CheckEnergyState then advances
 * FirstEnergyAlertShowed to NotEnoughForPlayFirst, and ThreeRuns to NotEnoughForPlaySecond.
 * IncreaseRunsForRefill counts runs in NotEnoughForPlayFirst until it switches to ThreeRuns, which
 * closes the loop; the get button closes the popup and opens the energy screen.
 */
using UnityEngine;

	public class EnergyRefillPopup : BaseUI
	{
		#region Fields

        [SerializeField]
        private GameObject getButton;
        [SerializeField]
        private GameObject showVideoButton;
		[SerializeField]
		private GameObject closeButton;
		private static readonly string REFILL_STATE = "RefillState";
        private static readonly string RUNS_AFTER_REFILL = "RunsAfterRefill";
        private static readonly int RUNS_FOR_REFILL = 3;

        public static EnergyRefillStates CurrentState
        {
            get
            {
                // Reads the stored int, which is 0 when the key is missing, and casts it to the
                // enum. A C# enum cast does not check its range, so an int with no matching member
                // is returned unchanged.
                return (EnergyRefillStates)CustomPlayerPrefs.GetInt(REFILL_STATE, 0);
            }

            set
            {
                CustomPlayerPrefs.SetInt(REFILL_STATE, (int)value, true);
            }
        }

        public static bool ShouldShowRefillPopup
        {
            get
            {
                return false;
            }
        }

        public static int RunsAfterRefill
        {
            get
            {
                // The counter only moves while the state is NotEnoughForPlayFirst, and
                // IncreaseRunsForRefill resets it to 0 when it switches to ThreeRuns.
                return CustomPlayerPrefs.GetInt(RUNS_AFTER_REFILL, 0);
            }

            set
            {
                CustomPlayerPrefs.SetInt(RUNS_AFTER_REFILL, value, true);
            }
        }
		#endregion


		#region BaseUI

		protected void Start()
		{
            // These handlers are added once in Start and never removed. Start runs once per
            // component, so they are not doubled across enable and disable cycles.
            UIEventListener.Get(getButton).onClick += Handler_GetButton_OnClick;
            UIEventListener.Get(showVideoButton).onClick += ShowVideoClicked;
			UIEventListener.Get(closeButton).onClick += OnCloseButton;
		}
        private void OnCloseButton(GameObject obj)
        {
            CloseAndNoOpenPreWind(true);
        }
        public override void OnEnable()
        {
            base.OnEnable();

            // Paired with the removal in OnDisable, so the ad-finished callback is attached only
            // while the popup is enabled.
            FyberManager.Instance.OnVideoAdFinished += RefillEnergy;
        }

        public override void OnDisable()
        {
            base.OnDisable();

            FyberManager.Instance.OnVideoAdFinished -= RefillEnergy;
        }
		public override void CloseAndNoOpenPreWind(bool isSetCurrent = true)
		{
			base.CloseAndNoOpenPreWind(isSetCurrent);
		 
            // The transition runs after the base close. Any state not listed here stays unchanged.
            switch (CurrentState)
            {
                case EnergyRefillStates.None :
                    CurrentState = EnergyRefillStates.FirstEnergyAlertShowed;
                    break;
                case EnergyRefillStates.NotEnoughForPlaySecond :
                    CurrentState = EnergyRefillStates.FirstEnergyAlertShowed;
                    break;
            }
		}

		#endregion

        public static void CheckEnergyState()
        {
            switch (CurrentState)
            {
                case EnergyRefillStates.FirstEnergyAlertShowed :
                    CurrentState = EnergyRefillStates.NotEnoughForPlayFirst;
                    break;
                case EnergyRefillStates.ThreeRuns :
                    CurrentState = EnergyRefillStates.NotEnoughForPlaySecond;
                    break;
            }
        }

        public static void IncreaseRunsForRefill()
        {
            if (CurrentState == EnergyRefillStates.NotEnoughForPlayFirst)
            {
                // The check runs before the increment. Starting from 0, four calls take the
                // counter to 1, 2, 3 and 4; the fifth call sees 4 > 3, switches to ThreeRuns and
                // resets the counter to 0.
                if (RunsAfterRefill > RUNS_FOR_REFILL)
                {
                    CurrentState = EnergyRefillStates.ThreeRuns;
                    RunsAfterRefill = 0;
                }
                else
                {
                    RunsAfterRefill++;
                }
            }
        }

        void ShowVideoClicked(GameObject obj)
        {
            // Logging is skipped when no screen is current, because its ID is read from that
            // screen.
            if (UIManager.Instance.CurrentScreen != null)
            {
                DlogManager.DlogButtonOnClick(UIManager.Instance.CurrentScreen.ID, DlogManager.SHOW_VIDEO_AD);
            }
        }

        private void RefillEnergy(bool finished)
        {
        }

        #region BaseUI

        public override void UpdateUI()
        {
            
        }

        #endregion

        #region Event Handlers

        private void Handler_GetButton_OnClick(GameObject obj)
        {
            // Closing first runs this class's state transition before the energy screen opens.
            CloseAndNoOpenPreWind(true);
            UIManager.Get(UIScreens.EnergyUI).Open(true);
        }

        #endregion
    }
