using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Microsoft.Office.Interop.MSProject;
using pculib;
using SPAInternal;

namespace SPA
{
    /// <summary>
    /// The start: creates the project's classes and sets each job going, doing the part
    /// that the MS Project host and the main application would do. Each command lives in
    /// a file of its own beside this one.
    /// </summary>
    public static class Program
    {
        const string Usage =
            "usage: SPA.exe <command> [arguments]\n" +
            "commands:\n" +
            "  analyze <schedule> [<schedule>...]   score the schedules against every criteria plug-in\n" +
            "  dcma <schedule>                 DCMA 14 point assessment of a schedule\n" +
            "  scorecard <schedule>            show the schedule's scores in a scorecard window\n" +
            "  longest-path <schedule> [--to <task id>] [--baseline] [--one-path] [--mark [<path>]]\n" +
            "                                  driving path(s) of a schedule or a task\n" +
            "  report <hard-constraints|float-distribution> <schedule>  the report of a schedule, saved; prints the file\n" +
            "  compare <schedule1> <schedule2> [--field1 <field>] [--field2 <field>] [--filter <category>]\n" +
            "                                  schedule compare: each category and its tasks\n" +
            "  window <longest-path [<schedule>]|compare|excel-analyzer <schedule>>  open the tool's window (Windows only)\n";

        public static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0] : "";
            switch (command)
            {
                case "analyze": return AnalyzeCommand.Run(args);
                case "dcma": return DcmaCommand.Run(args);
                case "scorecard": return ScorecardCommand.Run(args);
                case "longest-path": return LongestPathCommand.Run(args);
                case "report": return ReportCommand.Run(args);
                case "compare": return CompareCommand.Run(args);
                case "window": return WindowCommand.Run(args);
                default:
                    Console.Error.Write(Usage);
                    return command.Length == 0 || command == "help" ? 0 : 2;
            }
        }

        /// <summary>
        /// Opens the schedule in the running MS Project, as the tools' windows do; null, with the
        /// error told, when it cannot be opened.
        /// </summary>
        internal static Application OpenSchedule(string file)
        {
            Application app = new PCUtil().LaunchProject();
            string error = ProjectUtils.TryOpenFile(app, Path.GetFullPath(file), false);
            if (!string.IsNullOrEmpty(error))
            {
                Console.Error.WriteLine("cannot open " + file + ": " + error);
                return null;
            }
            return app;
        }

        /// <summary>
        /// Runs the work on a worker, as the tools' windows do, and waits until it has completed.
        /// </summary>
        internal static RunWorkerCompletedEventArgs RunOnWorker(Func<BackgroundWorkerEx, object> work)
        {
            BackgroundWorkerEx worker = new BackgroundWorkerEx { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            RunWorkerCompletedEventArgs result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            worker.DoWork += (s, e) => e.Result = work(worker);
            worker.RunWorkerCompleted += (s, e) => { result = e; done.Set(); };
            worker.RunWorkerAsync();
            done.WaitOne();
            return result;
        }
    }
}
