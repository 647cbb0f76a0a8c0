/*
 * A stored report set: the reports it runs, each naming the criteria it shows by their FilterId.
 * ScoringEngine scores every criteria that a report of the set names.
 */
using System;
using System.Collections.Generic;

namespace SPAInternal.Objects
{
    [Serializable]
    public class ReportSetItem : SetBase
    {
        private List<ReportItem> reportItems;
        private string id;

        public List<ReportItem> ReportItems
        {
            get
            {
                if (reportItems == null)
                {
                    reportItems = new List<ReportItem>();
                }
                return reportItems;
            }
            set
            {
                reportItems = value;
            }
        }

        #region SetBase Overrides

        public override string Name { get; set; }

        public override string Description { get; set; }

        /// <summary>
        /// Returns the Id of the set, creating a new one when none is set
        /// </summary>
        public override string Id
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }

        public override bool Singleton { get; set; }

        public override bool TopMost { get; set; }

        public override SetItemType SetType
        {
            get { return SetItemType.ReportSet; }
        }

        public override SetBase Clone()
        {
            return (SetBase)this.MemberwiseClone();
        }

        public override string ImageName
        {
            get { return @"/assets/images/005-folder_doc.gif"; }
        }
        #endregion
    }

    /// <summary>
    /// One report of a report set and the criteria it shows.
    /// </summary>
    [Serializable]
    public class ReportItem
    {
        private List<ReportItemInformation> reportItems;

        public List<ReportItemInformation> ReportItems
        {
            get
            {
                if (reportItems == null)
                {
                    reportItems = new List<ReportItemInformation>();
                }
                return reportItems;
            }
            set
            {
                reportItems = value;
            }
        }
    }

    /// <summary>
    /// A criteria shown by a report; CriteriaId holds the criteria's FilterId.
    /// </summary>
    [Serializable]
    public class ReportItemInformation
    {
        public string CriteriaId { get; set; }
    }
}
