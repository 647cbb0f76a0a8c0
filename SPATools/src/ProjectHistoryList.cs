/*
 * Wraps a list of project history items that is created empty the first time it is read.
 */
using System.Collections.Generic;
using SPAInternal.Objects;

namespace SPA.Tools
{
    public class ProjectHistoryList
    {
        List<ProjectHistoryItem> historyItems;

        public List<ProjectHistoryItem> HistoryItems
        {
            get {
                // This also replaces a null stored through the setter, so reads never return null.
                if (historyItems == null)
                {
                    historyItems = new List<ProjectHistoryItem>();
                }
                return historyItems; 
            }
            set { historyItems = value; }
        }
    }
}
