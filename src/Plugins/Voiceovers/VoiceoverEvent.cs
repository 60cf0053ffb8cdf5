/*
 * Wraps a voiceover item with a cooldown and a chance to play. IsCanBePlayed passes only when more
 * than repeatRate seconds of real time have gone by since the last SaveLastPlayedTime call and a
 * random draw falls within the probability, so callers check it and then record the play.
 */
using UnityEngine;

namespace Voiceovers
{
    public class VoiceoverEvent : VoiceoverItem
    {
        #region Fields

        private const string EVENT_PREFS_KEY = "VoiceoverEvent_";

        private float repeatRate;
        private float probability;
        private float lastPlayedTime;

        #endregion

        #region Constructor

        public VoiceoverEvent(
            string idParam, 
            float rateParam, 
            float probabilityParam, 
            string[] itemsNamesParam)
            : base(idParam, itemsNamesParam)
        {
            this.repeatRate = rateParam;
            // Clamped to 0..1, e.g. 1.5 becomes 1 so every draw passes, and -0.2 becomes 0.
            this.probability = Mathf.Clamp01(probabilityParam);
            // Starting at -repeatRate lets the first check pass at once: with a rate of 10 at time
            // 0.5, 0.5 - (-10) = 10.5 is above 10.
            this.lastPlayedTime = -repeatRate;
        }

        #endregion

        #region VoiceoverItem implementation

        protected override string PrefsKey
        {
            get
            {
                return EVENT_PREFS_KEY;
            }
        }

        #endregion

        #region Public properties

        public bool IsCanBePlayed
        {
            get 
            {
                // Each read draws a new random number and never updates lastPlayedTime, so the
                // cooldown starts only when SaveLastPlayedTime is called.
                if (Time.realtimeSinceStartup - lastPlayedTime > repeatRate)
                {
                    float randomIndex = Random.Range(0.0f, 1.0f);

                    if (randomIndex <= probability)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public float RepeatRate
        {
            get
            {
                return repeatRate;
            }
        }

        #endregion

        #region Public API

        public void SaveLastPlayedTime()
        {
            // Uses the same real-time clock as IsCanBePlayed, which keeps running while
            // Time.timeScale is zero.
            lastPlayedTime = Time.realtimeSinceStartup;
        }

        #endregion
    }

   
}
