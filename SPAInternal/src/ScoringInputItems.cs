using System.Collections.Generic;
using SAL;
using SPACommon;
using SPACommon.Objects;
using SPAInternal.Objects;

namespace SPAInternal
{
    /// <summary>
    /// What ScoringEngine.PerformScore scores: the report sets naming the criteria, the criteria,
    /// each project's extracted tasks and each project's information keyed by its file name.
    /// </summary>
    public class ScoringInputItems
    {
        public List<ReportSetItem> ReportItems { get; set; }

        public List<Criteria> CriteriaList { get; set; }

        public Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> ExtractedTasksByProject { get; set; }

        public Dictionary<string, ProjectInformation> ProjectInfo { get; set; }
    }
}
