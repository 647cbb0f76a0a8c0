/*
 * Checks the arguments and opens the schedule through Program.OpenSchedule. It then builds
 * DCMATool on the active project inside a worker and waits for it to finish. After a successful
 * run, it reads the tool's counts and scores check by check, one line each. A wrong argument count
 * or a missing file returns 2, an open or assessment failure returns 1, and success returns 0.
 */
using System;
using System.ComponentModel;
using System.IO;
using Microsoft.Office.Interop.MSProject;
using SPA.Tools.dcma;
using SPAInternal;

namespace SPA
{
    /// <summary>
    /// dcma &lt;schedule&gt;: opens the schedule in MS Project, runs the DCMA 14 point assessment
    /// with the default settings on a worker, and prints each check's count and score.
    /// </summary>
    public static class DcmaCommand
    {
        public static int Run(string[] args)
        {
            // Exactly two arguments are required: the command name and one schedule path.
            if (args.Length != 2 || !File.Exists(args[1]))
            {
                Console.Error.WriteLine(args.Length != 2 ? "usage: SPA.exe dcma <schedule>" : "no such file: " + args[1]);
                return 2;
            }
            Application app = Program.OpenSchedule(args[1]);
            // A null application means the schedule was not opened; nothing more is printed here.
            if (app == null)
            {
                return 1;
            }

            DCMATool tool = null;
            // tool is assigned inside the worker and read only after RunOnWorker returns, so every
            // line below depends on the worker having finished.
            RunWorkerCompletedEventArgs result = Program.RunOnWorker(worker =>
            {
                tool = new DCMATool(ProjectUtils.TryGetActiveProject(app), new DCMASettings(), worker);
                return tool.calculate();
            });
            if (result.Error != null)
            {
                Console.Error.WriteLine("the assessment failed: " + result.Error.ToFormattedExceptionString());
                return 1;
            }
            // A false result from calculate carries its reasons in the tool's Messages rather than
            // in an exception, so those are printed as the error.
            if (!(bool)result.Result)
            {
                foreach (string message in tool.Messages)
                    Console.Error.WriteLine(Plain(message));
                return 1;
            }

            Console.WriteLine("Total tasks: {0}  complete: {1}  incomplete: {2}  baselined as complete: {3}  links: {4}",
                tool.numTotalTasks(), tool.numCompleteTasks(), tool.numIncompleteTasks(), tool.numBaselineTasks(), tool.numTotalLinks());
            // Print pads the check name to 44 columns and the count to 4, then shows the score
            // with one decimal. A count of 3 with a score of 2.5 ends in "   3     2.5%".
            Print(" 1 Logic (missing predecessor or successor)", tool.MissingLogicTasks.Count, tool.MissingLogicScore);
            Print(" 2 Leads", tool.numTotalLeads(), tool.HaveLeadScore);
            Print(" 3 Lags", tool.numTotalLags(), tool.HaveLagScore);
            // Check 4 has no single score: FS, combined FF and SS, and SF each have their own
            // percentage, so this line is written directly instead of through Print.
            Console.WriteLine(" 4 Relationship types: FS {0} ({1:f1}%)  FF {2} SS {3} ({4:f1}%)  SF {5} ({6:f1}%)  tasks with a non-FS link: {7}",
                tool.getLinksByType("FS"), tool.FSScore, tool.getLinksByType("FF"), tool.getLinksByType("SS"), tool.FFSSScore,
                tool.getLinksByType("SF"), tool.SFScore, tool.RelTypeTasks.Count);
            Print(" 5 Hard constraints", tool.HardConstraintTasks.Count, tool.HardConstraintScore);
            // The hard-constraint total above is broken down here by constraint type, without
            // scores.
            Console.WriteLine("      MFO {0}  MSO {1}  SNLT {2}  FNLT {3}", tool.getCountByConstraint("MFO"), tool.getCountByConstraint("MSO"),
                tool.getCountByConstraint("SNLT"), tool.getCountByConstraint("FNLT"));
            Print(" 6 High float (over 44 days)", tool.HighFloatTasks.Count, tool.HighFloatScore);
            Print(" 7 Negative float", tool.NegativeFloatTasks.Count, tool.NegativeFloatScore);
            Print(" 8 High duration (over 44 days)", tool.HighDurationTasks.Count, tool.HighDurationScore);
            Print(" 9 Invalid forecast dates", tool.InvalidForecastDatesTasks.Count, tool.InvalidForecastDatesScore);
            // Check 9 has two parts, forecast dates and actual dates, each with its own count and
            // score.
            Print(" 9 Invalid actual dates", tool.InvalidActualDatesTasks.Count, tool.InvalidActualDatesScore);
            Print("10 Resources (no baseline work or cost)", tool.NoAssignedResourcesTasks.Count, tool.NoAssignedResourcesScore);
            Print("11 Missed tasks", tool.MissedTasks.Count, tool.MissedTasksScore);
            // When LatestFinishTask is null, only the date is printed, with no task suffix.
            Console.WriteLine("13 CPLI: {0:f2}  critical path length {1:f1} days  float {2:f1} days  latest finish {3}{4}",
                tool.CpliScore, tool.CpliLengthInDays, tool.CpliFloatInDays, tool.LatestFinish,
                tool.LatestFinishTask == null ? "" : " (task " + tool.LatestFinishTask.UniqueID + " " + tool.LatestFinishTask.Name + ")");
            // CPLIErrorText is printed only when the tool set one.
            if (!string.IsNullOrEmpty(tool.CPLIErrorText))
                Console.WriteLine("      " + Plain(tool.CPLIErrorText));
            Console.WriteLine("14 BEI: traditional {0:f2}  revised {1:f2}", tool.TraditionalBEIScore, tool.RevisedBEIScore);
            // The tool's messages are printed even after a successful run.
            foreach (string message in tool.Messages)
                Console.WriteLine("Message: " + Plain(message));
            return 0;
        }

        static void Print(string check, int count, float score)
        {
            Console.WriteLine("{0,-44}{1,4}  {2,6:f1}%", check, count, score);
        }

        // the tool's messages are HTML fragments
        static string Plain(string html)
        {
            // Only <p> and &nbsp; become spaces; any other markup stays in the text.
            return html.Replace("<p>", " ").Replace("&nbsp;", " ");
        }
    }
}
