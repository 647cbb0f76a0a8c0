using System;
using System.Collections.Generic;
using SPACommon.Objects;

namespace SPACommon.Objects
{
    [Serializable]
    public class ReportOutput
    {
        private List<ReportOutputItem> outputItems;

        /// <summary>
        /// The type of report.
        /// </summary>
        public string ReportTypeId { get; set; }

        /// <summary>
        /// Report name
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// The date and time the report was generating.
        /// </summary>
        public DateTime RunDate { get; set; }

        /// <summary>
        /// Selection Filter that was applied when creating report
        /// </summary>
        public String Filter { get; set; }

        /// <summary>
        /// Status date of the underlying schedules 
        /// </summary>
        public DateTime StatusDate { get; set; }

        /// <summary>
        /// Name of the first task in the report
        /// </summary>
        public string FirstTaskName { get; set; }

        /// <summary>
        /// Name of last task in the report
        /// </summary>
        public string LastTaskName { get; set; }

        /// <summary>
        /// Total number of tasks in the report.
        /// </summary>
        public int TotalTasks { get; set; }

        /// <summary>
        /// Number of summary tasks within the report.
        /// </summary>
        public int SummaryTasks { get; set; }

        /// <summary>
        /// Number of non summary tasks within the report.
        /// </summary>
        public int NonSummaryTasks { get; set; }

        /// <summary>
        /// List of tasks included in the report
        /// </summary>
        public List<BelrovelTaskBase> Tasks { get; set; }

        /// <summary>
        /// The list of projects contained within the report.
        /// </summary>
        public List<ExtractedTaskInformation> ProjectKeys { get; set; }

        public List<ReportOutputItem> OutputItems
        {
            get
            {
                if (outputItems == null)
                {
                    outputItems = new List<ReportOutputItem>();
                }
                return outputItems;
            }
            set { outputItems = value; }
        }
    }
}
