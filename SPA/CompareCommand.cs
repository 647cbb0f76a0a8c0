/*
 * Parses the arguments and checks the identifier fields against the ones the window offers. It
 * then turns both paths into project sets, runs the comparison on a worker and waits for it.
 * Afterwards it prints every category from the same tool instance. Only when --filter is given
 * does it go on to filter schedule 1's tasks through the task provider and read back MS Project's
 * selection. Argument and filter problems return 2, comparison failures return 1, and success
 * returns 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using pculib;
using SAL;
using SPA.Tools.filecompare;
using SPACommon;
using SPAInternal;
using SPAInternal.Objects;

namespace SPA
{
    /// <summary>
    /// compare &lt;schedule1&gt; &lt;schedule2&gt; [--field1 f] [--field2 f] [--filter category]: runs
    /// ScheduleCompareTool on a worker as the ScheduleCompare window does and prints each category
    /// with its tasks. --filter does what a summary link of the window does: the category's tasks of
    /// schedule 1 are filtered in its task provider, and MS Project's selection is printed.
    /// </summary>
    public static class CompareCommand
    {
        // the names of the window's summary links
        static readonly string[] Categories =
        {
            "AddedTasks", "RemovedTasks", "DidNotStart", "DidNotFinish", "ShouldNotHaveStarted", "ShouldNotHaveFinished",
            "StartChanged", "FinishChanged", "DurationChanged", "ResourceChanged", "WorkChanged", "BaselineStartChanged",
            "BaselineFinishChanged", "BaselineCostChanged", "BaselineDurationChanged", "PredecessorsChanged", "SuccessorsChanged",
            "ActualStartChanged", "ActualFinishChanged"
        };

        const string Usage = "usage: SPA.exe compare <schedule1> <schedule2> [--field1 <field>] [--field2 <field>] [--filter <category>]";

        public static int Run(string[] args)
        {
            // the identifier fields the window offers
            List<CriteriaFieldType> fields = new List<CriteriaFieldType> { CriteriaFieldType.UniqueID };
            // The accepted identifiers are UniqueID plus the Text and Number fields that
            // ProjectUtils reports as user-definable; each is matched by its enum name.
            fields.AddRange(ProjectUtils.GetUserDefinableFieldsOfFieldType("Text"));
            fields.AddRange(ProjectUtils.GetUserDefinableFieldsOfFieldType("Number"));
            // By default both schedules are matched on UniqueID and there is no filter; a null
            // filter makes the category printout the end of the run.
            Dictionary<string, string> options = new Dictionary<string, string> { { "--field1", "UniqueID" }, { "--field2", "UniqueID" }, { "--filter", null } };
            // Options start after the two schedule paths and come in name/value pairs. For
            // example, with compare a.mpp b.mpp --field1 Text1, index 3 is the name and index 4
            // its value. A repeated option keeps its last value.
            for (int i = 3; i < args.Length; i += 2)
            {
                // An unknown option name, or a name in last place with no value after it, fails
                // with the usage text.
                if (!options.ContainsKey(args[i]) || i + 1 == args.Length)
                    return Fail(Usage);
                options[args[i]] = args[i + 1];
            }
            // The argument count is checked after the loop. With fewer than three arguments the
            // loop never ran, and the usage text is shown instead of the field list.
            if (args.Length < 3 || !fields.Any(f => f.ToString() == options["--field1"]) || !fields.Any(f => f.ToString() == options["--field2"]))
                return Fail(args.Length < 3 ? Usage : "an identifier field is one of: " + string.Join(", ", fields));
            // Enum.Parse cannot fail here, because the check above already found a field with this
            // name.
            CriteriaFieldType field1 = (CriteriaFieldType)Enum.Parse(typeof(CriteriaFieldType), options["--field1"]);
            CriteriaFieldType field2 = (CriteriaFieldType)Enum.Parse(typeof(CriteriaFieldType), options["--field2"]);
            string filter = options["--filter"];
            if (filter != null && !Categories.Contains(filter))
                return Fail("a filter category is one of: " + string.Join(", ", Categories));

            // the window turns the two picked history entries into project sets
            ProjectSetItem project1 = Schedule(args[1]), project2 = Schedule(args[2]);
            ScheduleCompareTool tool = null;
            // tool is captured so that its results can be read after RunOnWorker returns the
            // completion arguments.
            RunWorkerCompletedEventArgs result = Program.RunOnWorker(worker =>
            {
                tool = new ScheduleCompareTool(project1, project2, field1, field2, worker);
                return tool.Calculate();
            });
            // An exception from Calculate comes back in result.Error. A false result means
            // Calculate ended normally but left its reason in LastError.
            if (result.Error != null)
            {
                Console.Error.WriteLine("An error occurred during comparison: " + result.Error.ToFormattedExceptionString());
                return 1;
            }
            if (!(bool)result.Result)
            {
                Console.Error.WriteLine(tool.LastError);
                return 1;
            }

            // the categories in the order of Categories
            List<object>[] categoryKeys =
            {
                tool.AddedTasks.Keys.ToList(), tool.RemovedTasks.Keys.ToList(), tool.DidNotStartKeys, tool.DidNotFinishKeys,
                tool.ShouldNotHaveStartedKeys, tool.ShouldNotHaveFinishedKeys, tool.StartChangedKeys, tool.FinishChangedKeys,
                tool.DurationChangedKeys, tool.ResourceChanges, tool.WorkHourChanges, tool.BaselineStartChanges, tool.BaselineFinishChanges,
                tool.BaselineCostChanges, tool.BaselineDurationChanges, tool.PredecessorChanges, tool.SuccessorChanges,
                tool.ActualStartChanges, tool.ActualFinishChanges
            };
            Console.WriteLine("Schedule 1: {0}, {1} tasks, status date {2}", args[1], tool.P1Tasks.Count, StatusDate(tool.Project1Information));
            Console.WriteLine("Schedule 2: {0}, {1} tasks, status date {2}", args[2], tool.P2Tasks.Count, StatusDate(tool.Project2Information));
            // categoryKeys must keep the order of Categories, since both are walked by the same
            // index and the filter looks up keys by a category's position.
            for (int i = 0; i < Categories.Length; i++)
            {
                Console.WriteLine("{0,-24}{1,4}", Categories[i], categoryKeys[i].Count);
                foreach (object key in categoryKeys[i])
                {
                    // as the report: a removed task as schedule 1 has it, any other as schedule 2 has it
                    IBelrovelTask task = i == 1 ? tool.P1Tasks[key] : tool.P2Tasks[key];
                    // Index 1 is RemovedTasks, whose keys belong to schedule 1. They are looked up
                    // in P1Tasks and printed with field1; every other category uses P2Tasks and
                    // field2.
                    Console.WriteLine("    {0}  {1}", tool.GetUniqueFieldTypeValue(i == 1 ? field1 : field2, task), task.Name);
                }
            }
            if (filter == null)
                return 0;

            // the window's filter: the schedule 1 tasks whose identifier is in the category, by UniqueID
            List<object> keys = categoryKeys[Array.IndexOf(Categories, filter)];
            // The category keys are identifier values. Each schedule 1 task is therefore matched
            // by its field1 value and passed on by its UniqueID, which is what the task provider
            // filters on.
            List<string> uids = tool.P1Tasks.Values.Where(t => t != null && keys.Contains(tool.GetUniqueFieldTypeValue(field1, t))).Select(t => t.UniqueID).ToList();
            ITaskProvider taskProvider = TaskProviderPluginManager.Instance.GetTaskProviderById(project1.TaskProviderId);
            // A missing provider or a failed filter exits with code 2, giving the provider's
            // LastError when there is one.
            if (taskProvider == null || !taskProvider.PerformFilterOnTasks(uids))
                return Fail("the filter failed: " + (taskProvider == null ? "no task provider" : taskProvider.LastError));
            // The selection printed below is read from the application that PCUtil.LaunchProject
            // returns, after the provider's filter has run.
            _MSProject app = new PCUtil().LaunchProject();
            Selection selection = ProjectUtils.TryGetActiveSelection(app);
            Console.WriteLine("Filter {0} in {1}:", filter, ProjectUtils.TryGetActiveProject(app).Name);
            if (selection != null && selection.Tasks != null)
                foreach (Task task in selection.Tasks)
                    if (task != null)
                        Console.WriteLine("    {0}  {1}", task.UniqueID, task.Name);
            return 0;
        }

        /// <summary>
        /// The path is made absolute and used as both the friendly name and the identifier of the
        /// history item.
        /// </summary>
        static ProjectSetItem Schedule(string file)
        {
            string path = Path.GetFullPath(file);
            return new ProjectHistoryItem { FriendlyName = path, ProjectIdentifier = path, TaskProviderId = Globals.ProjectTaskProviderId }.ToProjectSetItem();
        }

        static string StatusDate(ProjectInformation info)
        {
            return info.StatusDate == DateTime.MinValue ? "N/A" : info.StatusDate.ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// Exit code 2 covers bad arguments and a failed filter; failures of the comparison itself
        /// return 1.
        /// </summary>
        static int Fail(string message)
        {
            Console.Error.WriteLine(message);
            return 2;
        }
    }
}
