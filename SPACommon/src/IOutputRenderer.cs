/*
 * Contract for a pluggable output renderer. Besides its descriptive properties, it takes a
 * string-keyed settings dictionary through Initialize, either from GetDefaultSettings for a report
 * type or as edited by ShowCustomSettingsForm. It renders a ReportOutput in RenderOutput and
 * exposes the results as FinalOutputs, each of which can be shown as a WPF UserControl or written
 * with DoOutputFile.
 */
using System;
using System.Collections.Generic;

using SPACommon.Objects;

using System.Windows;
using System.Windows.Controls;

namespace SPACommon
{
    public interface IOutputRenderer
    {
        event OutputRequestDelegate OutputRequest;

        string LastError
        {
            get;
        }

        string ImageFileName
        {
            get;
        }

        string SmallImageFileName
        {
            get;
        }

        string RendererName
        {
            get;
        }

        string Author
        {
            get;
        }

        string Company
        {
            get;
        }

        string Version
        {
            get;
        }

        bool RequiresOutput
        {
            get;
        }

        bool CanCopy
        {
            get;
        }

        bool CanPrint
        {
            get;
        }

        string Id
        {
            get;
        }

        List<OutputDefinition> FinalOutputs
        {
            get;
        }

        void DoCopy();
        void DoPrint();
        bool HasCustomSettings { get; }
        /// <summary>
        /// The dictionary is passed by ref, so an implementation may replace the caller's instance
        /// as well as change its entries.
        /// </summary>
        bool ShowCustomSettingsForm(ref Dictionary<string, string> settings);
        bool HasDefaultSettings { get; }
        Dictionary<string, string> GetDefaultSettings(string reportTypeId);
        bool Initialize(Dictionary<string, string> settings);
        bool RenderOutput(ReportOutput reportOutput, FinalReportOutputInformation finalOutputInformation);
        UserControl DoOutputDisplay(OutputDefinition outputDefinition);
        bool DoOutputFile(OutputDefinition outputDefinition);


    }
}
