/*
 * Drives task extraction for project sets through task-provider plugins. GetProjectInformation
 * finds the provider for one project set and collects information for each of its files.
 * ExtractTasks walks several sets, has each set's provider convert tasks into the caller's
 * dictionaries, and stops at the first failure. Both calls clear and then refill ErrorList and
 * WarningList, so those lists describe the latest call. CreateInstance launches a Project
 * application through PCUtil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAL;
using SPACommon;
using SPACommon.Objects;
using SPAInternal.Objects;
using Microsoft.Office.Interop.MSProject;
using PluginManager;
using System.Windows.Forms;
using MSProject = Microsoft.Office.Interop.MSProject;
using pculib;

namespace SPAInternal
{
    public class TaskAbstracter
    {
        private _MSProject app;
        private PCUtil pcUtil;

        private List<String> errorList;
        public List<String> ErrorList
        {
            get
            {
                // Created on first read so callers never get null.
                if (null == errorList)
                {
                    errorList = new List<string>();
                }
                return errorList;
            }
        }

        private List<String> warningList;
        public List<String> WarningList
        {
            get
            {
                if (null == warningList)
                {
                    warningList = new List<string>();
                }
                return warningList;
            }
        }

        // extraction
        public EventHandler<TaskExtractionArgs> TaskExtractionEvent;
        object missing = Type.Missing;
        Dictionary<string, string> projectFilesExtracted = new Dictionary<string,string>();

        public TaskAbstracter()
        {
            pcUtil = new PCUtil();
        }

        public void CreateInstance()
        {
            // Launches only once. A failed launch leaves app null so a later call tries again, and
            // the message and stack trace go to ErrorList instead of propagating.
            if (null == app)
            {
                try
                {
                    app = pcUtil.LaunchProject();
                }
                catch (Exception x)
                {
                    this.ErrorList.Add(string.Format("{0}{1}{2}", x.Message, Environment.NewLine, x.StackTrace));
                }
            }
        }

        /// <summary>
        /// Get project information and populate
        /// project info list
        /// </summary>
        /// <param name="projectSetItem"></param>
        /// <returns></returns>
        public Dictionary<string, ProjectInformation> GetProjectInformation(ProjectSetItem projectSetItem)
        {
            // Stays null until a file yields information, so the caller gets null rather than an
            // empty dictionary when the provider is missing or no file succeeds.
            Dictionary<string, ProjectInformation> projectInfo = null;
            ProjectInformation currentItem;

            List<SPACommon.ITaskProvider> providers = SPAInternal.Objects.TaskProviderPluginManager.Instance.GetTaskProviderList();
            SPACommon.ITaskProvider provider = (from p in providers
                                                where p.Id == projectSetItem.TaskProviderId
                                                select p).FirstOrDefault();
            // Clearing comes before any message is added, so the lists hold this call's results
            // only.
            this.ErrorList.Clear();
            this.WarningList.Clear();

            if (provider == null)
            {
                this.ErrorList.Add("Could not find a task extract provider for project set: " + projectSetItem.Name);
            }
            else
            {
                // loop through the list of task files in the project set doing extraction
                foreach (ProjectFileSet pf in projectSetItem.ProjectFiles)
                {
                    currentItem = provider.GetProjectInformation(pf.CreateProjectItemData());
                    if (currentItem != null)
                    {
                        if (projectInfo == null)
                        {
                            projectInfo = new Dictionary<string, ProjectInformation>();
                        }
                        // Keyed by file name, so Add throws if two project files in the set share
                        // a name.
                        projectInfo.Add(pf.FileName, currentItem);
                    }
                    else
                    {
                        // A file without information is only a warning, and the remaining files
                        // are still processed.
                        this.WarningList.Add("Project information could not be found for: " + pf.FileName + ".  " + provider.LastError);
                    }
                }
            }
            return projectInfo;
        }

        /// <summary>
        /// Perform extraction method of the taskAbstracter class
        /// </summary>
        /// <param name="tasksByFile"></param>
        public bool ExtractTasks(Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasksByFile, Dictionary<string, ProjectInformation> projectInfo, List<ProjectSetItem> projectSets)
        {
            this.projectFilesExtracted.Clear();

            this.ErrorList.Clear();
            this.WarningList.Clear();

            List<SPACommon.ITaskProvider> providers = SPAInternal.Objects.TaskProviderPluginManager.Instance.GetTaskProviderList();

            foreach (ProjectSetItem projectSetItem in projectSets)
            {
                // A set with no provider id gets the default one, and this change is written back
                // onto the set object.
                if (string.IsNullOrEmpty(projectSetItem.TaskProviderId))
                {
                    projectSetItem.TaskProviderId = Globals.ProjectTaskProviderId;
                }
                SPACommon.ITaskProvider provider = SPAInternal.Objects.TaskProviderPluginManager.Instance.GetTaskProviderById(projectSetItem.TaskProviderId, true);
            
                if (provider == null)
                {
                    this.ErrorList.Add("Could not find a task extract provider for project set: " + projectSetItem.Name);
                    return false;
                }
                // Hands the current TaskExtractionEvent delegate to the provider; handlers
                // subscribed afterwards are not seen by this provider.
                provider.ExtractionUpdate = TaskExtractionEvent;

                Globals.Log.WriteLogLine(LogType.Informational, "Project Name: " + projectSetItem.Name);
                Globals.Log.WriteLogLine(LogType.Informational, "Calling ConvertTasks");

                // Every set writes into the same tasksByFile and projectInfo dictionaries. A
                // failed conversion records the provider's LastError and returns false, which
                // keeps the sets already converted and skips the rest.
                if (!provider.ConvertTasks(tasksByFile, projectInfo, projectSetItem.ToProjectSetPackage()))
                {
                    this.ErrorList.Add(provider.LastError);
                    return false;
                }
                // The counts are cumulative over the sets processed so far, and null task lists
                // count as zero.
                Globals.Log.WriteLogLine(LogType.Informational, "ConvertTasks completed: Converted " + tasksByFile.Count + " projects containing " + tasksByFile.Sum(p => p.Value == null ? 0 : p.Value.Count) + " tasks");
            }

            return true;
        }

        /// <summary>
        /// Re-raises an extraction update with this object as the sender when anyone is subscribed.
        /// </summary>
        private void TaskExtractionUpdate(object sender, TaskExtractionArgs args)
        {
            if (this.TaskExtractionEvent != null)
            {
                this.TaskExtractionEvent(this, args);
            }
        }
    }
}
