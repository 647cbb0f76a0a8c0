using System.Windows.Controls;

namespace SPACommon.Objects
{
    /// <summary>
    /// Includes the information necessary to generate the final output (excel or msp formats)
    ///  from a user control, it includes the filename and the data necessary
    /// </summary>
    public class FinalReportOutputInformation
    {
        /// <summary>
        /// The name to write the excel or msp file out as.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The control that holds the report data
        /// </summary>
        public UserControl OutputControl { get; set; }        

        /// <summary>
        /// The report data 
        /// </summary>
        public object ReportData { get; set; }
    }
}
