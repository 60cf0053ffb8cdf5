/*
 * Holds a set of voiceover clip names that can be flagged for preloading; when flagged, each pick
 * from GetNextItem is also kept in PreloadedItemName so the chosen clip can be read back later.
 */
namespace Voiceovers
{
    public class VoiceoverGroup : VoiceoverItem
    {
        #region Constructors

        private const string GROUP_PREFS_KEY = "VoiceoverGroup_";

        public VoiceoverGroup(string idParam, bool isPreloadedParam, string[] itemsNamesParam) : base(idParam, itemsNamesParam)
        {
            this.IsPreloaded = isPreloadedParam;
            // Counted from the names array passed in, e.g. one name gives false and two give true.
            this.IsContainsMoreThanOneItem = itemsNamesParam.Length > 1;
        }

        #endregion

        #region VoiceoverItem implementation

        protected override string PrefsKey
        {
            get
            {
                return GROUP_PREFS_KEY;
            }
        }

        #endregion

        #region Public properties

        public bool IsPreloaded
        {
            get;
            private set;
        }

        public bool IsContainsMoreThanOneItem
        {
            get;
            private set;
        }

        /// <summary>
        /// Stays null until GetNextItem runs on a preloaded group, and is never set for a group
        /// that is not preloaded.
        /// </summary>
        public string PreloadedItemName
        {
            get;
            private set;
        }

        #endregion

        #region Public API

        public override string GetNextItem()
        {
            if (this.IsPreloaded)
            {
                // The base picks the name; storing it before returning keeps PreloadedItemName
                // equal to the latest pick.
                this.PreloadedItemName = base.GetNextItem();
                return this.PreloadedItemName;
            }
            else
            {
                return base.GetNextItem();
            }
        }

        #endregion
    }
}
