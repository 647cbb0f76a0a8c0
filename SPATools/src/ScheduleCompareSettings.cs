using SPACommon;

namespace SPA.Tools
{
    /// <summary>
    /// What the schedule compare worker is given: the field that identifies a task in each schedule.
    /// </summary>
    public class ScheduleCompareSettings
    {
        public CriteriaFieldType UniqueFieldType1 { get; set; }
        public CriteriaFieldType UniqueFieldType2 { get; set; }
    }
}
