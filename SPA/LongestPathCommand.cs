/*
 * Parses the options, opens the schedule, and finds the --to task by its ID. It then builds the
 * same settings the window uses, runs CriticalPath on a worker, and prints each path's tasks. When
 * --mark is given, Mark runs afterwards on the same MS Project application and active project. Bad
 * arguments return 2, failures return 1, and success returns 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.Office.Interop.MSProject;
using SPA.Tools.criticalpath;
using SPAInternal;

namespace SPA
{
    /// <summary>
    /// longest-path &lt;schedule&gt; [--to &lt;task id&gt;] [--baseline] [--one-path] [--mark [&lt;path&gt;]]: opens the
    /// schedule in MS Project and runs the trace as the longest path window does (from the project start to
    /// the project end, or to the task; --baseline and --one-path are the window's Use Baseline and Show One
    /// Path Only), prints the paths found, and with --mark marks a path's tasks and applies the marked tasks
    /// filter as the window's path link does.
    /// </summary>
    public static class LongestPathCommand
    {
        public static int Run(string[] args)
        {
            // A value of -1 in toId or markPath means the option was not given.
            int toId = -1, markPath = -1, number, i;
            bool useBaseline = false, showOnePath = false;
            // Options follow the schedule path at index 1. The first argument that matches none of
            // them ends the loop, and the i it leaves behind fails the check below.
            for (i = 2; i < args.Length; i++)
            {
                // --to consumes its value only when the value parses as an integer. Otherwise --to
                // falls through to the final else, parsing stops, and the usage text is shown.
                if (args[i] == "--to" && i + 1 < args.Length && int.TryParse(args[i + 1], out toId))
                    i++;
                else if (args[i] == "--baseline")
                    useBaseline = true;
                else if (args[i] == "--one-path")
                    showOnePath = true;
                else if (args[i] == "--mark")
                {
                    // --mark on its own marks path 1, and a following integer picks another path,
                    // so --mark 3 marks the third. A non-number after --mark is parsed as the next
                    // option.
                    markPath = 1;
                    if (i + 1 < args.Length && int.TryParse(args[i + 1], out number))
                    {
                        markPath = number;
                        i++;
                    }
                }
                else
                    break;
            }
            // An i below args.Length means parsing stopped at an argument it did not recognise.
            if (args.Length < 2 || i < args.Length || !File.Exists(args[1]))
            {
                Console.Error.WriteLine(args.Length < 2 || i < args.Length
                    ? "usage: SPA.exe longest-path <schedule> [--to <task id>] [--baseline] [--one-path] [--mark [<path number>]]" : "no such file: " + args[1]);
                return 2;
            }
            Application app = Program.OpenSchedule(args[1]);
            if (app == null)
            {
                return 1;
            }
            ProjectUtils.TryShowAllTasks(app);

            // the window's options: project start, and the project end or the selected task
            Task selectedTask = null;
            // Null entries in the task collection are skipped; if several tasks carry the ID, the
            // last one wins.
            foreach (Task task in app.ActiveProject.Tasks)
                if (task != null && task.ID == toId)
                    selectedTask = task;
            // When --to names an ID that is not in the project, the run stops with 1 rather than
            // tracing to the project end.
            if (toId != -1 && selectedTask == null)
            {
                Console.Error.WriteLine("no task with ID " + toId + " in " + args[1]);
                return 1;
            }
            LongestPathSettings settings = CreateSettings(selectedTask != null, useBaseline, showOnePath);

            // the window's worker
            CriticalPath cp = null;
            RunWorkerCompletedEventArgs result = Program.RunOnWorker(worker =>
            {
                // The trace always starts at the project start, and the settings decide the
                // one-path and baseline options.
                cp = new CriticalPath(app.ActiveProject, settings.ApplicationFolder, worker);
                cp.ShowOnePath = settings.LongestPathShowOnePath;
                cp.UseBaseline = settings.LongestPathUseBaseline;
                DateTime start = Convert.ToDateTime(app.ActiveProject.Start);
                app.SelectAll();
                ProjectUtils.TryShowAllTasks(app);
                // The trace ends at the selected task when --to found one, otherwise at the
                // project's finish date.
                return settings.LongestPathUseSelectedTask ? cp.calculatePath(start, selectedTask)
                    : cp.calculatePath(start, (DateTime)app.ActiveProject.Finish);
            });
            if (result.Error != null)
            {
                Console.Error.WriteLine("the trace failed: " + result.Error.ToFormattedExceptionString());
                return 1;
            }
            // calculatePath returns -1 when no path was calculated, and CalcError then holds the
            // reason.
            if ((int)result.Result == -1)
            {
                Console.Error.WriteLine("0 paths calculated. " + cp.CalcError);
                return 1;
            }

            Console.WriteLine("Paths found: {0}  length: {1:f2} days", cp.TotalPaths, cp.LongestPathLengthInDays);
            // With 1000 or more tied paths the listing is skipped, and --mark is ignored as well,
            // since the method returns before reaching it.
            if (cp.TotalPaths >= 1000)
            {
                Console.WriteLine("Too many tied paths to list; the window asks for \"Show One Path Only\".");
                return 0;
            }
            List<List<string>> paths = cp.CriticalPaths;
            for (int n = 0; n < paths.Count; n++)
            {
                Console.WriteLine("Path #{0}:", n + 1);
                // taskListFromPath turns a path's entries back into the project's tasks, in the
                // order printed.
                foreach (Task task in cp.taskListFromPath(paths[n]))
                    Console.WriteLine("  {0,4}  {1,-30} {2:yyyy-MM-dd HH:mm}  {3:yyyy-MM-dd HH:mm}", task.ID, task.Name, task.Start, task.Finish);
            }
            if (markPath != -1)
                return Mark(app, cp, paths, markPath);
            return 0;
        }

        /// <summary>
        /// The window's settings: from the project start, to the project end or the selected task.
        /// </summary>
        internal static LongestPathSettings CreateSettings(bool toSelectedTask, bool useBaseline, bool showOnePath)
        {
            // The start is always the project start, and exactly one of UseProjectEnd and
            // UseSelectedTask is true.
            return new LongestPathSettings
            {
                ApplicationFolder = Globals.AppDataFolder, ApplicationTitle = Globals.ApplicationTitle,
                LongestPathUseProjectStart = true, LongestPathUseProjectEnd = !toSelectedTask, LongestPathUseSelectedTask = toSelectedTask,
                LongestPathUseBaseline = useBaseline, LongestPathShowOnePath = showOnePath
            };
        }

        // the window's path link: mark the path's tasks alone, then the marked tasks filter
        static int Mark(Application app, CriticalPath cp, List<List<string>> paths, int pathNum)
        {
            // pathNum is 1-based, as printed, so path #1 is paths[0].
            if (pathNum < 1 || pathNum > paths.Count)
            {
                Console.Error.WriteLine("no path #" + pathNum);
                return 1;
            }
            // The calculation mode is saved so that it can be restored after the marking loops,
            // which run with automatic calculation off.
            PjCalculation savedCal = ProjectUtils.GetCalculationSetting(app);
            try
            {
                ProjectUtils.ToggleAutoCalculation(app, false);
                // Every mark is cleared first so that only this path stays marked. Tasks with a
                // non-empty Subproject are skipped in both loops.
                foreach (Task task in app.ActiveProject.Tasks)
                    if (task != null && task.Subproject.Length <= 0)
                        task.Marked = false;
                foreach (Task task in cp.taskListFromPath(paths[pathNum - 1]))
                    if (task != null && task.Subproject.Length <= 0)
                        task.Marked = true;
                OfficeUtils.ForceProjectToForeground(app);
            }
            finally
            {
                // Automatic calculation is switched back on only if it was on before, and this
                // happens even when marking throws.
                if (savedCal == PjCalculation.pjAutomatic)
                    ProjectUtils.ToggleAutoCalculation(app, true);
            }
            // The marked-task filter runs only after the calculation mode has been restored.
            ProjectUtils.RunMarkedTaskFilter(app);

            Console.WriteLine("Marked path #{0}; the filter \"SPA: Marked Tasks\" selects:", pathNum);
            Selection selection = ProjectUtils.TryGetActiveSelection(app);
            if (selection != null && selection.Tasks != null)
                foreach (Task task in selection.Tasks)
                    Console.WriteLine("  {0,4}  {1}", task.ID, task.Name);
            return 0;
        }
    }
}
