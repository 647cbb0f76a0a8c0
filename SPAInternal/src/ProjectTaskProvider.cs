/*
 * The MS Project task provider (id Globals.ProjectTaskProviderId). It opens each schedule file of a
 * project set in MS Project through ProjectUtils and turns every task row into a BelrovelTask whose
 * UniqueID is "<file>|<unique id>": the fields ProjectUtils.GetProjectFieldValue reads go into the
 * BelrovelTask property of the same name, the rest (duration, outline, resources, status date) are
 * set here. Filters run in MS Project on the active project and leave their rows selected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SAL;
using SPACommon;
using SPACommon.Objects;
using pc = Microsoft.Office.Interop.MSProject;
using pculib;

namespace SPAInternal
{
    public class ProjectTaskProvider : ITaskProvider
    {
        /// <summary>
        /// One per name in a task's ResourceNames; the criteria count them.
        /// </summary>
        private class AssignedResource : IResource
        {
        }

        private static Dictionary<CriteriaFieldType, CriteriaInputType> fieldInputTypes;

        /// <summary>
        /// The criteria fields that BelrovelTask has a property of the same name for.
        /// </summary>
        private static List<KeyValuePair<CriteriaFieldType, PropertyInfo>> taskProperties;

        private pc._MSProject app;
        private List<ErrorTask> errorTasks = new List<ErrorTask>();

        public string Id
        {
            get { return Globals.ProjectTaskProviderId; }
        }

        public string ProviderName
        {
            get { return "Microsoft Project"; }
        }

        public string LastError { get; private set; }

        public bool HadError { get; private set; }

        public EventHandler<TaskExtractionArgs> ExtractionUpdate { get; set; }

        /// <summary>
        /// The tasks of the last ConvertTasks that could not be read.
        /// </summary>
        public List<ErrorTask> ErrorTasks
        {
            get { return errorTasks; }
        }

        public bool HasCustomSettings
        {
            get { return false; }
        }

        public bool HasDefaultSettings
        {
            get { return false; }
        }

        public string ImageFilename
        {
            get { return @"/assets/images/005-folder_doc.gif"; }
        }

        private pc._MSProject App
        {
            get
            {
                if (app == null)
                {
                    app = new PCUtil().LaunchProject();
                }
                return app;
            }
        }

        /// <summary>
        /// Adds the tasks of every file of the set under ExtractedTaskInformation.FromProject; stops
        /// at the first file that cannot be opened.
        /// </summary>
        public bool ConvertTasks(Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasksByProject, Dictionary<string, ProjectInformation> projectInfo, ProjectSetPackage projectSet)
        {
            ResetError();
            errorTasks.Clear();
            foreach (ProjectFileSet fileSet in projectSet.ProjectItems)
            {
                pc.Project project = OpenProject(fileSet.FileName);
                if (project == null)
                {
                    return false;
                }
                DateTime statusDate = ProjectUtils.ParseProjectDate(project.StatusDate);
                SendUpdate(new TaskExtractionArgs { ProjectFile = fileSet.FileName, NewFile = true, StatusText = "Extracting tasks from " + fileSet.FileName });

                List<IBelrovelTask> tasks = new List<IBelrovelTask>();
                foreach (pc.Task task in project.Tasks)
                {
                    if (task == null)
                    {
                        continue;
                    }
                    try
                    {
                        tasks.Add(ConvertTask(task, fileSet.FileName, statusDate));
                    }
                    catch (Exception x)
                    {
                        HadError = true;
                        LastError = x.Message;
                        errorTasks.Add(new ErrorTask(task.ID.ToString(), project.Name, task.Name));
                    }
                    SendUpdate(new TaskExtractionArgs { ProjectFile = fileSet.FileName, TaskExtracted = true, TaskCount = tasks.Count, StatusText = task.Name });
                }
                AddOutlineChildren(tasks);
                tasksByProject.Add(ExtractedTaskInformation.FromProject(fileSet, Id), tasks);
            }
            SendUpdate(new TaskExtractionArgs { LastTask = true, HadError = HadError, StatusText = "Extraction completed" });
            return true;
        }

        /// <summary>
        /// The project's hours per day and status date (MinValue when it has none), or null when
        /// the file cannot be opened.
        /// </summary>
        public ProjectInformation GetProjectInformation(ProjectItemData projectItem)
        {
            ResetError();
            pc.Project project = OpenProject(projectItem.Name);
            if (project == null)
            {
                return null;
            }
            return new ProjectInformation
            {
                DayDuration = ProjectUtils.ParseProjectDouble(project.HoursPerDay),
                StatusDate = ProjectUtils.ParseProjectDate(project.StatusDate),
                TaskProvider = this
            };
        }

        /// <summary>
        /// Adds the schedule files the user picks; false when the dialog is cancelled.
        /// </summary>
        public bool SelectProjects(ref List<ProjectItemData> projects)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Select projects";
                dialog.Filter = "Project files (*.mpp)|*.mpp|All files (*.*)|*.*";
                dialog.Multiselect = true;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                foreach (string fileName in dialog.FileNames)
                {
                    projects.Add(new ProjectItemData { Name = fileName, ProjectData = fileName });
                }
            }
            return true;
        }

        /// <summary>
        /// Shows only the given tasks ("file|uid", all of one file) in that file: they are marked and
        /// the marked-tasks filter is applied.
        /// </summary>
        public bool PerformFilterOnTasks(List<string> tasks)
        {
            ResetError();
            if (tasks.Count > 0 && !SetActiveProject(new ProjectItemData { Name = tasks[0].Substring(0, tasks[0].LastIndexOf('|')) }))
            {
                return false;
            }
            pc.Project project = ProjectUtils.TryGetActiveProject(App);
            if (project == null)
            {
                return Fail("No project is open in MS Project.");
            }
            List<string> uids = tasks.Select(t => t.Substring(t.LastIndexOf('|') + 1)).ToList();
            foreach (pc.Task task in project.Tasks)
            {
                if (task != null)
                {
                    task.Marked = uids.Contains(task.UniqueID.ToString());
                }
            }
            ProjectUtils.RunMarkedTaskFilter(App);
            return true;
        }

        public bool SetActiveProject(ProjectItemData projectItem)
        {
            ResetError();
            return OpenProject(projectItem.Name) != null;
        }

        public bool RunFilter(ProjectItemData projectItem, string filterName)
        {
            if (!SetActiveProject(projectItem))
            {
                return false;
            }
            string error = ProjectUtils.TryFilterApply(App, filterName, false, "", "");
            return error == "" || Fail(error);
        }

        public List<string> GetFilterList(ProjectItemData projectItem)
        {
            return new ProjectUtils().GetFilterList(projectItem.Name);
        }

        /// <summary>
        /// Applies the named filter to the active project, which leaves its rows selected, and counts
        /// the selected tasks whose unique id is in filteredIds; -1 when the filter fails.
        /// </summary>
        public int CountByFilter(string filterName, List<string> filteredIds)
        {
            ResetError();
            string error = ProjectUtils.TryFilterApply(App, filterName, false, "", "");
            if (error != "")
            {
                Fail(error);
                return -1;
            }
            int count = 0;
            pc.Selection selection = ProjectUtils.TryGetActiveSelection(App);
            if (selection != null && selection.Tasks != null)
            {
                foreach (pc.Task task in selection.Tasks)
                {
                    if (task != null && filteredIds.Contains(task.UniqueID.ToString()))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// MS Project needs no settings.
        /// </summary>
        public bool IsConfigured(Dictionary<string, string> settings)
        {
            return true;
        }

        public bool ShowCustomSettingsForm(ref Dictionary<string, string> settings)
        {
            return false;
        }

        public string RenderItemName(ProjectItemData projectItemData)
        {
            return projectItemData.Name;
        }

        public string RenderItemShortName(ProjectItemData projectItemData)
        {
            return Path.GetFileName(projectItemData.Name);
        }

        public Dictionary<string, string> GetDefaultSettings()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// MS Project's custom fields: Text, Flag, Number, Cost, Date, Duration, Start, Finish and
        /// Outline Code.
        /// </summary>
        public List<CriteriaFieldDefinition> GetCustomFields()
        {
            return new ProjectCriteriaManager().GetUserFields();
        }

        /// <summary>
        /// The task's value of the field, typed as MS Project holds the field; null for a field the
        /// task does not have.
        /// </summary>
        public object GetFieldValue(CriteriaFieldDefinition fieldDefinition, IBelrovelTask task)
        {
            double doubleVal;
            string stringVal;
            bool boolVal;
            int intVal;
            DateTime dateTimeVal;
            if (!new CriteriaUtils().GetFieldValue(fieldDefinition.FieldType, task, out doubleVal, out stringVal, out boolVal, out intVal, out dateTimeVal))
            {
                return null;
            }
            if (fieldInputTypes == null)
            {
                fieldInputTypes = new ProjectCriteriaManager().CriteriaFields.ToDictionary(f => f.FieldType, f => f.InputType);
            }
            switch (fieldInputTypes[fieldDefinition.FieldType])
            {
                case CriteriaInputType.Double:
                    return doubleVal;
                case CriteriaInputType.Boolean:
                    return boolVal;
                case CriteriaInputType.Integer:
                    return intVal;
                case CriteriaInputType.DateTime:
                    return dateTimeVal;
                default:
                    return stringVal;
            }
        }

        public bool Initialize(Dictionary<string, string> settings)
        {
            return true;
        }

        private BelrovelTask ConvertTask(pc.Task task, string fileName, DateTime statusDate)
        {
            if (taskProperties == null)
            {
                taskProperties = Enum.GetValues(typeof(CriteriaFieldType)).Cast<CriteriaFieldType>()
                    .Select(f => new KeyValuePair<CriteriaFieldType, PropertyInfo>(f, typeof(BelrovelTask).GetProperty(f.ToString())))
                    .Where(p => p.Value != null).ToList();
            }
            BelrovelTask belrovelTask = new BelrovelTask();
            foreach (KeyValuePair<CriteriaFieldType, PropertyInfo> field in taskProperties)
            {
                double doubleVal;
                string stringVal;
                bool boolVal;
                int intVal;
                DateTime dateTimeVal;
                PropertyInfo property = field.Value;
                if (!ProjectUtils.GetProjectFieldValue(field.Key, task, out doubleVal, out stringVal, out boolVal, out intVal, out dateTimeVal))
                {
                    continue;
                }
                Type type = property.PropertyType;
                property.SetValue(belrovelTask, type == typeof(double) ? doubleVal : type == typeof(string) ? stringVal : type == typeof(bool) ? boolVal
                    : type == typeof(DateTime) ? dateTimeVal : type.IsEnum ? Enum.ToObject(type, intVal) : (object)intVal);
            }

            // fields that GetProjectFieldValue does not read
            belrovelTask.UniqueID = fileName + "|" + task.UniqueID;
            belrovelTask.Duration = ProjectUtils.ParseProjectDouble(task.Duration);
            belrovelTask.Cost = ProjectUtils.ParseProjectDouble(task.Cost);
            belrovelTask.OutlineLevel = ProjectUtils.ParseProjectInt(task.OutlineLevel);
            belrovelTask.PercentComplete = ProjectUtils.ParseProjectDouble(task.PercentComplete);
            belrovelTask.PercentWorkComplete = ProjectUtils.ParseProjectDouble(task.PercentWorkComplete);
            belrovelTask.ExternalTask = ProjectUtils.ParseProjectBool(task.ExternalTask);
            belrovelTask.StatusDate = statusDate;
            belrovelTask.TaskProvider = Id;
            belrovelTask.OutlineChildren = new List<IBelrovelTask>();
            foreach (string resourceName in belrovelTask.ResourceNames.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                belrovelTask.Resources.Add(new AssignedResource());
            }
            return belrovelTask;
        }

        /// <summary>
        /// Each task goes to the OutlineChildren of the nearest task above it with a lower outline
        /// level.
        /// </summary>
        private static void AddOutlineChildren(List<IBelrovelTask> tasks)
        {
            List<IBelrovelTask> parents = new List<IBelrovelTask>();
            foreach (IBelrovelTask task in tasks)
            {
                parents.RemoveAll(p => p.OutlineLevel >= task.OutlineLevel);
                if (parents.Count > 0)
                {
                    parents[parents.Count - 1].OutlineChildren.Add(task);
                }
                parents.Add(task);
            }
        }

        private pc.Project OpenProject(string fileName)
        {
            string error = ProjectUtils.TryOpenFile(App, fileName, true);
            if (error != "")
            {
                Fail(error);
                return null;
            }
            pc.Project project = ProjectUtils.TryGetActiveProject(App);
            if (project == null)
            {
                Fail("MS Project has no active project after opening " + fileName);
            }
            return project;
        }

        private void SendUpdate(TaskExtractionArgs args)
        {
            if (ExtractionUpdate != null)
            {
                ExtractionUpdate(this, args);
            }
        }

        private bool Fail(string error)
        {
            HadError = true;
            LastError = error;
            return false;
        }

        private void ResetError()
        {
            HadError = false;
            LastError = "";
        }
    }
}
