/*
 * Describes a report to the host through the ISPAReport members, using fixed values only.
 * RunReport and DisplayReport return true without reading their arguments or any state. The error
 * properties read two private fields that start as false and an empty string. No workbook is built
 * here; SupportedRenderers names a single renderer id.
 */
using System.Collections.Generic;
using SPACommon;
using SPACommon.Objects;
using SAL;
using Microsoft.Office.Interop.Word;
using SPAInternal;
using Microsoft.Office.Interop.Excel;

namespace Reports
{
    public class ExcelAnalyzerReport : ISPAReport
    {
        public string Id
        {
            get { return "{BB8C54F1-B229-466b-AC29-BA078ECA14B8}"; }
        }

        public string ReportName
        {
            get { return "Excel Analyzer Scorecard"; }
        }

        public string ReportDescription
        {
            get {
                return "An Excel based report where the criteria and scores are formatted similarly to the Scorecard.";
            }
        }

        public bool RunReport(Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks, Dictionary<ExtractedTaskInformation, List<Score>> scores, object data)
        {
            return true;
        }

        public bool HadError
        {
            get {
                return hadError;
            }
        }

        public string LastError
        {
            get {
                return lastError;
            }
        }

        public bool NeedsReportSettings
        {
            get {
                return true;
            }
        }

        /// <summary>
        /// Returns false, which sets this report apart from FloatDistribution, whose
        /// BuiltInRenderer returns true.
        /// </summary>
        public bool BuiltInRenderer
        {
            get {
                return false;
            }
        }


        /// <summary>
        /// Builds a new one-element list on every read, so changes a caller makes to it are not
        /// kept.
        /// </summary>
        public List<string> SupportedRenderers
        {
            get {
                return new List<string> { "{19400320-6CD8-41a6-B720-46D93CD36491}" };
            }
        }

        public bool DisplayReport()
        {
            return true;
        }

        /// <summary>
        /// Returns a new empty list on every get, so anything a caller adds to it is lost on the
        /// next read.
        /// </summary>
        public List<OutputDefinition> FinalOutputs
        {
            get { return new List<OutputDefinition>(); }
        }


        private bool hadError = false;
        private string lastError = "";
    }
}
