using UnityEngine;

namespace Voiceovers
{
    public abstract class VoiceoverItem
    {
        #region Constructor

        protected VoiceoverItem(string idParam, string[] itemsNamesParam)
        {
            this.Id = idParam;
            this.ItemsNames = itemsNamesParam;
        }

        #endregion

        #region Abstract members

        protected abstract string PrefsKey { get; }

        #endregion

        #region Public properties

        public string Id
        {
            get;
            private set;
        }

        public string[] ItemsNames
        {
            get;
            private set;
        }

        #endregion

        #region Public API

        /// <summary>
        /// Gets the items one after another, the position is kept in prefs between sessions
        /// </summary>
        public virtual string GetNextItem()
        {
            string key = PrefsKey + Id;
            int index = PlayerPrefs.GetInt(key, 0) % ItemsNames.Length;
            PlayerPrefs.SetInt(key, (index + 1) % ItemsNames.Length);
            return ItemsNames[index];
        }

        #endregion
    }
}
