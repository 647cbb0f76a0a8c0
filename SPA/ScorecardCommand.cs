using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renderers;
using SAL;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using SPAInternal.Objects;

namespace SPA
{
    /// <summary>
    /// scorecard &lt;schedule&gt;: scores the schedule as analyze does, puts the scores in a report
    /// output and shows it in a ScorecardPanel in a window until the window is closed. A strip's
    /// filter link filters the schedule on that criteria's matched tasks, as the host would.
    /// </summary>
    public static class ScorecardCommand
    {
        public static int Run(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: SPA.exe scorecard <schedule>");
                return 2;
            }
            ReportOutput reportOutput = ScoreSchedule(args[1]);
            if (reportOutput == null)
            {
                return 1;
            }
            ScorecardPanel panel = new ScorecardPanel { Dock = DockStyle.Fill };
            Form form = new Form { Text = Globals.ApplicationTitle + " - Scorecard", Width = 560, Height = 640 };
            form.Controls.Add(panel);
            panel.FilterLinkClicked += FilterOnMatchedTasks;
            panel.RenderScorecard(reportOutput, reportOutput.ProjectKeys[0]);
            Console.WriteLine("{0}: {1} criteria scored, shown until the window is closed", args[1], reportOutput.OutputItems.Count);
            Application.Run(form);
            return 0;
        }

        /// <summary>
        /// The schedule scored as analyze scores it, in a report output; null, with the error told,
        /// when it cannot be scored.
        /// </summary>
        internal static ReportOutput ScoreSchedule(string file)
        {
            List<Criteria> criteria;
            Dictionary<string, ProjectInformation> projectInfo;
            Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks;
            ScoringEngine engine = AnalyzeCommand.ExtractAndScore(new[] { file }, out criteria, out projectInfo, out tasks);
            return engine == null ? null : CreateReportOutput(criteria, engine.Scores);
        }

        /// <summary>
        /// One output item per criteria, in the criteria's order, holding its score for every
        /// project under the very key the engine stored it by.
        /// </summary>
        public static ReportOutput CreateReportOutput(List<Criteria> criteria, Dictionary<ExtractedTaskInformation, Dictionary<string, Score>> scores)
        {
            ReportOutput reportOutput = new ReportOutput { ReportName = "Scorecard", RunDate = DateTime.Now, ProjectKeys = scores.Keys.ToList() };
            for (int i = 0; i < criteria.Count; i++)
            {
                ReportOutputItem item = new ReportOutputItem { Criteria = criteria[i], RowNumber = i, SortOrder = i };
                item.Score = new SerializableDictionary<ExtractedTaskInformation, Score>();
                foreach (KeyValuePair<ExtractedTaskInformation, Dictionary<string, Score>> project in scores)
                {
                    item.Score.Add(project.Key, project.Value[criteria[i].FilterId]);
                }
                reportOutput.OutputItems.Add(item);
            }
            return reportOutput;
        }

        /// <summary>
        /// A strip's filter link: the project's task provider filters on the criteria's matched tasks.
        /// </summary>
        public static void FilterOnMatchedTasks(object sender, RendererEventArgs e)
        {
            ITaskProvider provider = TaskProviderPluginManager.Instance.GetTaskProviderById(e.Key.TaskProviderId);
            if (provider.PerformFilterOnTasks(e.Score.MatchedIds))
            {
                Console.WriteLine("filter {0}: {1} tasks", e.Criteria.Name, e.Score.MatchedIds.Distinct().Count());
            }
            else
            {
                Console.Error.WriteLine("filter {0} failed: {1}", e.Criteria.Name, provider.LastError);
            }
        }
    }
}
