/*
 * Checks the analyze command against the schedule analyze.xml: task and project-information
 * extraction, the scores of the built-in criteria, a criteria counted by a filter stored in the
 * schedule, prerequisite grading during PerformScore, and the error text for files that are
 * missing or cannot be read. The first three tests go through Extract. Scoring then takes the task
 * lists keyed by ExtractedTaskInformation, together with the project information keyed by file
 * path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SAL;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using SPAInternal.Objects;
using Xunit;
using static SPA.Tests.TestFiles;

namespace SPA.Tests
{
    /// <summary>
    /// xUnit runs the test classes of one named collection one after another, so these tests never
    /// run in parallel with other classes in the "MS Project" collection.
    /// </summary>
    [Collection("MS Project")]
    public class AnalyzeTests
    {
        /// <summary>
        /// Extracts one file and fails the test if ExtractTasks returns an error, since null means
        /// success; info is the entry of projectInfo under the same path string that was passed in.
        /// </summary>
        static Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> Extract(string file, out ProjectInformation info)
        {
            Dictionary<string, ProjectInformation> projectInfo;
            Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks;
            Assert.Null(AnalyzeCommand.ExtractTasks(new[] { file }, out projectInfo, out tasks));
            info = projectInfo[file];
            return tasks;
        }

        [Fact]
        public void AnalyzeScoresTheScheduleAgainstEveryCriteria()
        {
            string file = Data("analyze.xml");
            ProjectInformation info;
            var tasks = Extract(file, out info);
            Assert.Equal(7.5, info.DayDuration);
            Assert.Equal(new DateTime(2024, 2, 15, 17, 0, 0), info.StatusDate);
            List<IBelrovelTask> extracted = tasks.Single().Value;
            Assert.Equal(6, extracted.Count);   // the blank row is left out
            // A task's UniqueID is its file path, a '|', and its UniqueID in the schedule, so the
            // first task read is 100 of analyze.xml.
            Assert.Equal(file + "|100", extracted[0].UniqueID);

            List<Criteria> criteria = AnalyzeCommand.CreateCriteria();
            ScoringEngine engine = AnalyzeCommand.Score(criteria, tasks, new Dictionary<string, ProjectInformation> { { file, info } });
            Assert.Equal("", engine.LastError);
            Dictionary<string, Score> scores = engine.Scores.Single().Value;
            // Scores holds one entry here, mapping each criteria's FilterId to its Score; the
            // count check shows that no criteria was skipped.
            Assert.Equal(criteria.Count, scores.Count);
            // Finds a score by criteria name; Single throws, failing the test, if no criteria or
            // more than one has that name.
            Func<string, Score> score = name => scores[criteria.Single(c => c.Name == name).FilterId];

            // Pour started before the status date but has no actual start
            Assert.Equal(new[] { 1f, 4 }, new[] { score("Delinquent Tasks").Matched, score("Delinquent Tasks").Total });
            // Phase A's children: Dig's baseline starts before it, Pour's finishes after it, none starts with it
            Assert.Equal(3, score("Baseline Vertical Schedule Integration Error").Matched);
            Assert.Equal(6, score("Baseline Vertical Schedule Integration Error").Total);
            // Phase A has a resource; Dig, Pour and Cure are effort tasks
            Assert.Equal(new[] { 1f, 3 }, new[] { score("Summary Tasks With Resources").Matched, score("Summary Tasks With Resources").Total });
            // at 7.5 hours a day Pour lasts 24 days and Cure 22 (at 8 hours Cure would be 20)
            Assert.Equal(new[] { 2f, 2, 100 }, new[] { score("Duration > 20 Days").Matched, score("Duration > 20 Days").Total, score("Duration > 20 Days").Percent });
            // BCWP / BCWS read through the provider: (1000 + 500) / (1000 + 3000); Pour is behind
            Assert.Equal(new[] { 1f, 3, 0.375f }, new[] { score("Performance Index").Matched, score("Performance Index").Total, score("Performance Index").Raw });
            // of Pour, Cure and Done (not finished): Done has no successor, Cure is Start No Earlier Than
            Assert.Equal(new[] { 1f, 3 }, new[] { score("Missing Successors").Matched, score("Missing Successors").Total });
            Assert.Equal(new[] { 1f, 3 }, new[] { score("Tasks With Constrained Dates").Matched, score("Tasks With Constrained Dates").Total });
            Assert.Equal(new[] { file + "|104" }, score("Tasks With Constrained Dates").MatchedIds);
        }

        [Fact]
        public void FilterCriteriaCountTheRowsOfTheScheduleFilter()
        {
            string file = Data("analyze.xml");
            ProjectInformation info;
            var tasks = Extract(file, out info);
            // This criteria is scored from the schedule's filter named by FilterName, so
            // ScoreCriteria also gets the ProjectItemData kept on the extraction key.
            var criteria = new Criteria { ScoringSource = ScoringSource.ProjectFile, FilterName = "Crew tasks" };
            Score score = new ScoringEngine().ScoreCriteria(criteria, tasks.Single().Value, info, tasks.Single().Key.ProjectItemData);
            // Dig and Pour of the six rows that "All Tasks" shows
            Assert.Equal(2, score.Matched);
            Assert.Equal(6, score.Total);
            // a project without tasks counts none
            score = new ScoringEngine().ScoreCriteria(criteria, new List<IBelrovelTask>(), info, tasks.Single().Key.ProjectItemData);
            Assert.Equal(0, score.Matched);
        }

        [Fact]
        public void APrerequisiteOutsideTheReportIsGraded()
        {
            string file = Data("analyze.xml");
            ProjectInformation info;
            var tasks = Extract(file, out info);
            // the filter criteria scores 2 of 6, yellow; the report's criteria needs it green
            var crew = new Criteria { ScoringSource = ScoringSource.ProjectFile, FilterName = "Crew tasks" };
            List<Criteria> all = AnalyzeCommand.CreateCriteria();
            Criteria late = all.Single(c => c.Name == "Delinquent Tasks");
            // crew is only in CriteriaList, not in the report, yet late's prerequisite needs its
            // color, so PerformScore grades crew too; late ends unsatisfied because crew is
            // yellow.
            late.PrerequisiteCriteria.Add(new PrerequisiteCriteriaItem { FilterId = crew.FilterId, IsEqual = true, ScoreCardColor = ScorecardColors.ScorecardGreen });
            // a pass/fail prerequisite is graded as the scorecard shows it: the schedule has a status date, green
            Criteria incomplete = all.Single(c => c.Name == "Incomplete Tasks"), status = all.Single(c => c.Name == "Project Has Status Date");
            incomplete.PrerequisiteCriteria.Add(new PrerequisiteCriteriaItem { FilterId = status.FilterId, IsEqual = true, ScoreCardColor = ScorecardColors.ScorecardGreen });
            // Only late and incomplete are report items; crew and status enter the scoring solely
            // as prerequisites through CriteriaList.
            var report = new ReportItem();
            report.ReportItems.Add(new ReportItemInformation { CriteriaId = late.FilterId });
            report.ReportItems.Add(new ReportItemInformation { CriteriaId = incomplete.FilterId });
            var reportSet = new ReportSetItem();
            reportSet.ReportItems.Add(report);

            var engine = new ScoringEngine();
            Assert.True(engine.PerformScore(new ScoringInputItems { ReportItems = new List<ReportSetItem> { reportSet },
                CriteriaList = new List<Criteria> { late, crew, incomplete, status }, ExtractedTasksByProject = tasks,
                ProjectInfo = new Dictionary<string, ProjectInformation> { { file, info } } }));
            Assert.False(engine.Scores.Single().Value[late.FilterId].PrerequisitesSatisfied);
            Assert.True(engine.Scores.Single().Value[incomplete.FilterId].PrerequisitesSatisfied);
        }

        [Fact]
        public void AMissingOrUnreadableScheduleIsNamedInTheError()
        {
            // A GUID file name in the temp folder keeps separate runs from sharing the file.
            string bad = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(bad, "<Project>\n  <Task UniqueID=\"1\" Duration=\"two days\" />\n</Project>\n");
            try
            {
                Dictionary<string, ProjectInformation> projectInfo;
                Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks;
                // One good, one missing and one unreadable file: the error names both failures,
                // and no tasks are returned at all, not even those of analyze.xml.
                string error = AnalyzeCommand.ExtractTasks(new[] { Data("analyze.xml"), "missing.xml", bad }, out projectInfo, out tasks);
                Assert.Contains("missing.xml could not be located", error);
                Assert.Contains(bad + ", line 2", error);
                Assert.Empty(tasks);
                // Run from the command line, analyze of a missing file exits with code 1.
                Assert.Equal(1, Program.Main(new[] { "analyze", "missing.xml" }));
            }
            finally
            {
                // In finally, so the temp file is removed even when an assert fails.
                File.Delete(bad);
            }
        }
    }
}
