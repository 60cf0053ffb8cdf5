/*
 * Turns CSV text into lookup tables of voiceover groups and events keyed by id. Each method splits
 * the text with CSVReader.SplitCsvGrid into a grid indexed [column, row]. It reads one record per
 * row whose first cell is non-empty, collects the non-empty name cells after the fixed columns,
 * and builds a VoiceoverGroup or VoiceoverEvent from them. Rows with no names, or with an id
 * already seen, are logged as warnings and left out, so the first row for an id wins. The two
 * methods share no state and can be called in any order.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Voiceovers
{
    /// <summary>
    /// The event data parser used to get events from csv
    /// </summary>
    public static class VoiceoverDataParser
    {
        #region Public members

        /// <summary>
        /// Gets the dictionary of groups
        /// </summary>
        /// <returns>The dictionary of groups</returns>
        public static Dictionary<string, VoiceoverGroup> GetGroupsDictionary(string text)
        {
            Dictionary<string, VoiceoverGroup> result = new Dictionary<string, VoiceoverGroup>();
            // The grid's first index is the column and the second is the row, so itemsTable[0,
            // rowIndex] is the id cell of that row.
            string[,] itemsTable = CSVReader.SplitCsvGrid(text);

            // Rows are read while rowIndex stays below GetUpperBound(1), the highest row index of
            // the grid, so that index itself is not visited; the column loop below is bounded the
            // same way on dimension 0.
            for (int rowIndex = 0; rowIndex < itemsTable.GetUpperBound(1); rowIndex++)
            {
                string id = itemsTable[0, rowIndex];

                // A row with an empty id is skipped without a warning.
                if (!string.IsNullOrEmpty(id))
                {
                    List<string> itemsNames = new List<string>();
                    // Column 1 holds the preload flag, so clip names start at column 2; empty
                    // cells are dropped, e.g. cells 'a', '', 'b' give the names a and b.
                    for (int columnIndex = 2; columnIndex < itemsTable.GetUpperBound(0); columnIndex++)
                    {
                        string itemName = itemsTable[columnIndex, rowIndex];
                        if (!string.IsNullOrEmpty(itemName))
                        {
                            itemsNames.Add(itemName);
                        }
                    }

                    if (itemsNames.Count > 0)
                    {
                        // A later row repeating an id is only warned about; the entry from the
                        // first row stays in the dictionary.
                        if (result.ContainsKey(id))
                        {
                            Debug.LogWarning(string.Format("Group with id : {0} is alreasy exist in the dictionaty", id));
                        }
                        else
                        {
                            // The preload cell is parsed only here, once the row is known to be
                            // kept; any integer above zero means preloaded, so '1' gives true and
                            // '0' gives false, while a non-integer cell makes int.Parse throw and
                            // ends the whole parse.
                            bool isPreloaded = (int.Parse(itemsTable[1, rowIndex]) > 0);
                            VoiceoverGroup newGroup = new VoiceoverGroup(id, isPreloaded, itemsNames.ToArray());
                            result.Add(id, newGroup);
                        }
                    }
                    else
                    {
                        Debug.LogWarning(string.Format("Group with id : {0} doesnn't have any audio clip name", id));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the dictionary of events
        /// </summary>
        /// <returns>The dictionary of events</returns>
        public static Dictionary<string, VoiceoverEvent> GetEventsDictionary(string text)
        {
            Dictionary<string, VoiceoverEvent> result = new Dictionary<string, VoiceoverEvent>();
            string[,] itemsTable = CSVReader.SplitCsvGrid(text);

            for (int rowIndex = 0; rowIndex < itemsTable.GetUpperBound(1); rowIndex++)
            {
                string id = itemsTable[0, rowIndex];

                if (!string.IsNullOrEmpty(id))
                {
                    // Parsing with the invariant culture reads '0.5' the same on any device
                    // locale; both numbers are parsed before the names are checked, so a bad
                    // number throws even on a row that would be skipped for having no groups.
                    float rate = float.Parse(itemsTable[1, rowIndex], System.Globalization.CultureInfo.InvariantCulture);
                    float probability = float.Parse(itemsTable[2, rowIndex], System.Globalization.CultureInfo.InvariantCulture);

                    List<string> itemsNames = new List<string>();
                    // Group names start at column 3, after id, rate and probability.
                    for (int columnIndex = 3; columnIndex < itemsTable.GetUpperBound(0); columnIndex++)
                    {
                        string itemName = itemsTable[columnIndex, rowIndex];
                        if (!string.IsNullOrEmpty(itemName))
                        {
                            itemsNames.Add(itemName);
                        }
                    }

                    if (itemsNames.Count > 0)
                    {
                        if (result.ContainsKey(id))
                        {
                            Debug.LogWarning(string.Format("Event with id : {0} is alreasy exist in the dictionaty", id));
                        }
                        else
                        {
                            VoiceoverEvent newEvent = new VoiceoverEvent(id, rate, probability, itemsNames.ToArray());
                            result.Add(id, newEvent);
                        }
                    }
                    else
                    {
                        Debug.LogWarning(string.Format("Event with id : {0} doesnn't have any group", id));
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
