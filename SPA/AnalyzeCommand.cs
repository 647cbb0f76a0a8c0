using System;
using System.Collections.Generic;
using System.Linq;
using SAL;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using SPAInternal.Objects;

namespace SPA
{
    /// <summary>
    /// analyze &lt;schedule&gt;...: puts the schedules in one project set, extracts their tasks
    /// through the MS Project task provider, scores them against every criteria plug-in with its
    /// default scoring and prints each criteria's result per file. The steps are the methods below.
    /// </summary>
    public static class AnalyzeCommand
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SPA.exe analyze <schedule> [<schedule>...]");
                return 2;
            }
            List<Criteria> criteria;
            Dictionary<string, ProjectInformation> projectInfo;
            Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks;
            ScoringEngine engine = ExtractAndScore(args.Skip(1), out criteria, out projectInfo, out tasks);
            if (engine == null)
            {
                return 1;
            }

            foreach (KeyValuePair<ExtractedTaskInformation, Dictionary<string, Score>> project in engine.Scores)
            {
                ProjectInformation info = projectInfo[project.Key.ProjectItem.FileName];
                Console.WriteLine("{0}: {1} tasks, {2} hours a day, status date {3}", project.Key.ProjectItem.FileName, tasks[project.Key].Count,
                    info.DayDuration, info.StatusDate == DateTime.MinValue ? "none" : info.StatusDate.ToString("yyyy-MM-dd"));
                foreach (Criteria c in criteria)
                {
                    Score score = project.Value[c.FilterId];
                    string value = c.ScoreType == ScoreType.Percentage ? ScoringHelper.GetScoringValue(c, score).ToString("0.0") + "%"
                        : ScoringHelper.GetScoringValue(c, score).ToString(c.ScoreType == ScoreType.RawValue ? "0.00" : "0");
                    Console.WriteLine("  {0,-52}{1,9}  {2,8}  {3}", c.Name, score.Matched + "/" + score.Total, value,
                        string.IsNullOrEmpty(score.ErrorText) ? ScoringHelper.GetScoreColor(c, score).Name : score.ErrorText);
                }
            }
            return 0;
        }

        /// <summary>
        /// The job's steps below, one after the other: the engine holding the scores, or null, with
        /// the error told, when a file cannot be read or the scoring fails.
        /// </summary>
        public static ScoringEngine ExtractAndScore(IEnumerable<string> files, out List<Criteria> criteria,
            out Dictionary<string, ProjectInformation> projectInfo, out Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks)
        {
            criteria = null;
            string error = ExtractTasks(files, out projectInfo, out tasks);
            if (error != null)
            {
                Console.Error.WriteLine(error);
                return null;
            }
            criteria = CreateCriteria();
            ScoringEngine engine = Score(criteria, tasks, projectInfo);
            if (!string.IsNullOrEmpty(engine.LastError))
            {
                Console.Error.WriteLine("scoring failed: " + engine.LastError);
                return null;
            }
            return engine;
        }

        /// <summary>
        /// Builds one project set of the files for the MS Project task provider and extracts it:
        /// each file's project information by file name, and its tasks. Returns null, or the error
        /// when a file cannot be read.
        /// </summary>
        public static string ExtractTasks(IEnumerable<string> files, out Dictionary<string, ProjectInformation> projectInfo,
            out Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks)
        {
            ProjectSetItem projectSet = new ProjectSetItem { Name = "Schedules", TaskProviderId = Globals.ProjectTaskProviderId };
            projectSet.ProjectFiles.AddRange(files.Select(f => new ProjectFileSet { FileName = f, Identifier = f }));

            TaskAbstracter abstracter = new TaskAbstracter();
            projectInfo = abstracter.GetProjectInformation(projectSet);
            tasks = new Dictionary<ExtractedTaskInformation, List<IBelrovelTask>>();
            if (abstracter.ErrorList.Count == 0 && abstracter.WarningList.Count == 0)
            {
                abstracter.ExtractTasks(tasks, projectInfo, new List<ProjectSetItem> { projectSet });
            }
            List<string> errors = abstracter.ErrorList.Concat(abstracter.WarningList).ToList();
            // ProjectUtils adds the stack trace to MS Project's message: only the first line is told
            return errors.Count == 0 ? null : string.Join(Environment.NewLine, errors.Select(e => e.Split('\r', '\n')[0]));
        }

        /// <summary>
        /// One criteria per criteria plug-in with the plug-in's default scoring, by name.
        /// </summary>
        public static List<Criteria> CreateCriteria()
        {
            List<Criteria> criteria = new List<Criteria>();
            foreach (ISPACriteria plugin in CriteriaPluginManager.Instance.GetCriteriaList())
            {
                ScoringStructure scoring = plugin.GetDefaultScoring();
                criteria.Add(new Criteria
                {
                    Name = plugin.CriteriaName(),
                    Description = plugin.Description(),
                    CriteriaId = plugin.id(),
                    ScoringSource = ScoringSource.BelrovelLibrary,
                    ScoreType = plugin.CriteriaScoreType(),
                    Grading = scoring.GradeType,
                    LeftValue = scoring.Left,
                    MiddleValue = scoring.Middle,
                    EndValue = scoring.Right,
                    ScaleLeft = scoring.ScaleLeft,
                    ScaleRight = scoring.ScaleRight,
                    ScoreColorCount = scoring.ColorCount
                });
            }
            return criteria.OrderBy(c => c.Name).ToList();
        }

        /// <summary>
        /// Scores the extracted tasks against the criteria, all named by one report of one report
        /// set. The engine's Scores hold the results by project and criteria FilterId; its
        /// LastError is set when scoring failed.
        /// </summary>
        public static ScoringEngine Score(List<Criteria> criteria, Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks,
            Dictionary<string, ProjectInformation> projectInfo)
        {
            ReportItem report = new ReportItem();
            report.ReportItems.AddRange(criteria.Select(c => new ReportItemInformation { CriteriaId = c.FilterId }));
            ReportSetItem reportSet = new ReportSetItem { Name = "Analysis" };
            reportSet.ReportItems.Add(report);

            ScoringEngine engine = new ScoringEngine();
            engine.PerformScore(new ScoringInputItems
            {
                ReportItems = new List<ReportSetItem> { reportSet },
                CriteriaList = criteria,
                ExtractedTasksByProject = tasks,
                ProjectInfo = projectInfo
            });
            return engine;
        }
    }
}
