/*
 * Declares what a task source must supply: identity and error state, project selection, activation
 * and naming, named filters, settings with defaults and an optional custom form, custom criteria
 * fields, and conversion of grouped extracted tasks into project data.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using SAL;

using SPACommon.Objects;

namespace SPACommon
{
    public interface ITaskProvider
    {
        string Id { get; }
        string ProviderName { get; }
        string LastError { get; }
        bool HadError { get; }
        /// <summary>
        /// This is a settable delegate property, not an event, so assigning it replaces any handler
        /// it already holds, and outside code can also invoke it.
        /// </summary>
        EventHandler<TaskExtractionArgs> ExtractionUpdate { get; set; }
        List<ErrorTask> ErrorTasks { get; }

        bool ConvertTasks(Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasksByProject, Dictionary<string, ProjectInformation> projectInfo, ProjectSetPackage projectSet);
        ProjectInformation GetProjectInformation(ProjectItemData projectItem);
        /// <summary>
        /// The list is passed by ref, so an implementation may hand the caller a new list rather
        /// than only editing the one given.
        /// </summary>
        bool SelectProjects(ref List<ProjectItemData> projects);
        bool PerformFilterOnTasks(List<string> tasks);
        bool SetActiveProject(ProjectItemData projectItem);
        bool RunFilter(ProjectItemData projectItem, string filterName);
        List<string> GetFilterList(ProjectItemData projectItem);
        int CountByFilter(string filterName, List<string> filteredIds);
        bool IsConfigured(Dictionary<string, string> settings);
        bool HasCustomSettings { get; }
        /// <summary>
        /// The settings are passed by ref, so the caller's dictionary reference itself may be
        /// replaced.
        /// </summary>
        bool ShowCustomSettingsForm(ref Dictionary<string, string> settings);
        string RenderItemName(ProjectItemData projectItemData);
        string RenderItemShortName(ProjectItemData projectItemData);
        bool HasDefaultSettings { get; }
        Dictionary<string, string> GetDefaultSettings();
        List<CriteriaFieldDefinition> GetCustomFields();
        object GetFieldValue(CriteriaFieldDefinition fieldDefinition, IBelrovelTask task);
        bool Initialize(Dictionary<string, string> settings);
        string ImageFilename { get; }
    }
}
