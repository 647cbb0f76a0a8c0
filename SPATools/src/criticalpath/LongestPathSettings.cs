/*
 * Carries longest-path options as plain auto-properties with no logic or validation, so each
 * starts at its type default until a caller assigns it.
 */
namespace SPA.Tools.criticalpath
{
    using System;
    using Microsoft.Office.Interop.MSProject;

    public class LongestPathSettings
    {
        public bool LongestPathUseBaseline { get; set; }
        public bool LongestPathShowOnePath { get; set; }
        /// <summary>
        /// Defaults to DateTime.MinValue; nothing here checks it against the end date.
        /// </summary>
        public DateTime LongestPathStartDate { get; set; }
        public DateTime LongestPathEndDate { get; set; }
        public Boolean LongestPathUseProjectStart { get; set; }
        public Boolean LongestPathUseProjectEnd { get; set; }
        public Boolean LongestPathUseSelectedTask { get; set; }

        // ReSharper disable InconsistentNaming

        public string ApplicationDirectory { get; set; }
        public string ApplicationTitle { get; set; }
        public string ApplicationFolder { get; set; }

    }
}
