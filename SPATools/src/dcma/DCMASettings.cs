using System;

namespace SPA.Tools.dcma
{
    /// <summary>
    /// How level-of-effort (LOE) tasks are told apart; the DCMA checks leave LOE tasks out.
    /// </summary>
    public enum MappingRelationship
    {
        /// <summary>No task is LOE.</summary>
        NoMappingEstablished,
        /// <summary>A task is LOE when its flag field LOEFieldName is set.</summary>
        FlagFieldIsSet,
        /// <summary>A task is LOE when the filter LOEFilterName shows it.</summary>
        LOEFieldIndicatesValue
    }

    /// <summary>
    /// The end of the detail planning period: the high duration check counts only the tasks
    /// whose baseline start lies within it.
    /// </summary>
    public enum DetailPlanningPeriod
    {
        /// <summary>No end: every task is within it.</summary>
        NoPlanningPeriod,
        /// <summary>Six months after the status date.</summary>
        SixMonthsFromStatus
    }

    /// <summary>
    /// The options of a DCMA 14 point assessment.
    /// </summary>
    public class DCMASettings
    {
        public string ApplicationFolder { get; set; }
        // the schedule to open when the tool is given no project
        public string ProjectFileName { get; set; }

        public MappingRelationship LOEMappingRelationship { get; set; }
        public string LOEFilterName { get; set; }
        // the name of a CriteriaFieldType member: the flag, or the field whose text is compared with LOEFieldValue
        public string LOEFieldName { get; set; }
        public string LOEFieldValue { get; set; }

        public DetailPlanningPeriod PlanningPeriod { get; set; }
        // the end of the detail planning period when it is neither of the DetailPlanningPeriod ends
        public DateTime DetailPeriodEndDate { get; set; }
    }
}
