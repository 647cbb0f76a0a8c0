using System.Collections.Generic;

using SAL;

using SPACommon.Objects;

namespace SPACommon
{
    public interface ISPAReport
    {
        string Id { get; }
        string ReportName { get; }
        string ReportDescription { get; }
        /// <summary>
        /// Run report on current score settings
        /// </summary>
        /// <param name="tasks">BelrovelTask lists, per task file</param>
        /// <param name="scores">List of scores per project File</param>
        /// <param name="data">Report Specific data</param>
        /// <returns></returns>
        bool RunReport(Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks, Dictionary<ExtractedTaskInformation, List<Score> > scores, object data);

        bool HadError { get; }
        string LastError { get; }
        bool NeedsReportSettings{get;}
        
        bool BuiltInRenderer { get; }

        List<OutputDefinition> FinalOutputs { get; }

        List<string> SupportedRenderers { get; }

        bool DisplayReport();
    }
}
