/*
 * Runs the criteria plug-ins the way the scoring engine does. Each criterion is fetched by id from
 * CriteriaPluginManager and run on a few hand-built tasks against one ProjectInformation with
 * 8-hour days and a fixed status date. Results are read through marked tasks, totals, matched
 * counts, scores and the additional information text. The manager hands back the same instance for
 * an id, so inputs set in one test stay on it, and each run must replace the previous results;
 * several tests run twice to check this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAL;
using SPACommon;
using SPAInternal.Objects;
using Xunit;

namespace SPA.Tests
{
    // The plug-in manager loads its single instances on first use without a lock, and these
    // tests set inputs on those instances: run them apart from the other test classes.
    [CollectionDefinition("CriteriaPlugins", DisableParallelization = true)]
    public class CriteriaPluginsCollection
    {
    }

    /// <summary>
    /// Joins the non-parallel collection defined above.
    /// </summary>
    [Collection("CriteriaPlugins")]
    public class CriteriaTests
    {
        /// <summary>
        /// Criteria convert minutes to days with DayDuration, and tasks copy this status date in
        /// NewTask.
        /// </summary>
        static readonly ProjectInformation Info = new ProjectInformation { DayDuration = 8, StatusDate = new DateTime(2020, 3, 2) };

        /// <summary>
        /// Durations are given in days and stored in minutes: 10 days is 4800.
        /// </summary>
        static BelrovelTask NewTask(string id, double days = 10, string preds = "", string succs = "")
        {
            return new BelrovelTask
            {
                ID = id, UniqueID = "Main|" + id, Project = "Main", Name = "Task " + id,
                Duration = days * 480, Predecessors = preds, Successors = succs, Subproject = "",
                ActualStart = DateTime.MinValue, ActualFinish = DateTime.MinValue, StatusDate = Info.StatusDate
            };
        }

        // Loaded as the scoring engine loads them: by id, from the plug-in loader's single instances.
        static ISPACriteria Run(string id, params IBelrovelTask[] tasks)
        {
            // An unknown id gives null here, so a mistyped id fails on the next line with a
            // NullReferenceException.
            ISPACriteria criteria = CriteriaPluginManager.Instance.GetCriteriaById(id);
            // PerformCalculation returns false when a criterion fails, so the test stops here
            // rather than reading stale results.
            Assert.True(criteria.PerformCalculation(tasks.ToList(), Info));
            return criteria;
        }

        [Fact]
        public void AllThirtySevenCriteriaLoadWithDistinctIds()
        {
            // Only plug-ins from the assembly holding OpenFloat are counted, so other loaded
            // plug-ins do not change the number.
            var loaded = CriteriaPluginManager.Instance.GetCriteriaList()
                .Where(c => c.GetType().Assembly == typeof(SPACriteria.OpenFloat).Assembly).ToList();

            Assert.Equal(37, loaded.Count);
            Assert.Equal(37, loaded.Select(c => c.id()).Distinct().Count());
            // Each id is a braced 36-character GUID text.
            Assert.All(loaded, c => Assert.Matches("^\\{[0-9A-Fa-f-]{36}\\}$", c.id()));
        }

        [Fact]
        public void MissingPredecessorsArePercentOfOpenNonSummaryTasks()
        {
            var done = NewTask("4");
            done.ActualFinish = new DateTime(2020, 1, 10);
            var summary = NewTask("5");
            summary.Summary = true;

            // Of five tasks, the finished task and the summary are excluded, leaving 3. Only task
            // 1 lacks a predecessor, so the score is 1 / 3 × 100 ≈ 33.333.
            var c = Run("{B024FB4D-97D7-4ad7-8DEC-870A5289E562}", NewTask("1"), NewTask("2", preds: "1"), NewTask("3", preds: "1"), done, summary);

            Assert.Equal(new[] { "Main|1" }, c.GetMarkedTasks());
            Assert.Equal(3, c.GetTotal());
            Assert.Equal(100f / 3, c.GetScore(), 3);
        }

        [Fact]
        public void IndexesAreRatiosOverWorkTasks()
        {
            var behind = NewTask("1");
            behind.BCWP = 50; behind.BCWS = 100;
            var onPlan = NewTask("2");
            onPlan.BCWP = 100; onPlan.BCWS = 100;
            var milestone = NewTask("3", 0);
            milestone.BCWS = 500;

            var spi = Run("{EF5E8FF5-0B33-430f-A5BD-AA07E3C2D237}", behind, onPlan, milestone);
            // (50 + 100) / (100 + 100) = 0.75. The milestone's BCWS of 500 is ignored, or the
            // result would be 150 / 700. Task 1, whose own ratio is 0.5, is marked.
            Assert.Equal(0.75f, spi.GetScore(), 3);
            Assert.Equal(new[] { "Main|1" }, spi.GetMarkedTasks());

            // BEI: finished / due by the status date; a task due later or without a baseline finish is left out.
            behind.BaselineFinish = new DateTime(2020, 2, 1);
            behind.ActualFinish = new DateTime(2020, 2, 3);
            onPlan.BaselineFinish = new DateTime(2020, 2, 15);
            var later = NewTask("4");
            later.BaselineFinish = new DateTime(2020, 4, 1);
            // Tasks 1 and 2 are due before the status date, task 4 after it, and task 5 has no
            // baseline finish. One finished of two due gives 0.5. The unfinished but due task 2 is
            // marked, and task 5 is named in the text.
            var bei = Run("{a773c2bf-a100-4363-ad83-2438027a02f3}", behind, onPlan, later, NewTask("5"));
            Assert.Equal(0.5f, bei.GetScore(), 3);
            Assert.Equal(new[] { "Main|2" }, bei.GetMarkedTasks());
            Assert.Contains("Main|5", bei.AdditionalInformation());
        }

        [Fact]
        public void NegativeLagCountsTasksWithANegativeLink()
        {
            // Only the negative lag on task 2 counts. The score here is that count, 1, not a
            // percentage of the total of 3.
            var c = Run("{BEC3DA93-7E15-42bb-A548-A8274D3C1424}", NewTask("1"), NewTask("2", preds: "1FS-2 days"), NewTask("3", preds: "1SS+1 day"));

            Assert.Equal(new[] { "Main|2" }, c.GetMarkedTasks());
            Assert.Equal(1f, c.GetScore());
            Assert.Equal(3, c.GetTotal());
        }

        [Fact]
        public void CircularPathIsFoundAndForgottenOnTheNextProject()
        {
            const string id = "{BD96B8FD-CFE1-410e-8374-58D5F7C3BECD}";
            var c = Run(id, NewTask("1", succs: "2"), NewTask("2", preds: "1,3", succs: "3"), NewTask("3", preds: "2", succs: "2"));

            // The loop 2 → 3 → 2 is listed with its first task repeated to close it. The text
            // shows each task as UniqueID then name in brackets.
            Assert.Equal(new[] { "Main|2", "Main|3", "Main|2" }, c.GetMarkedTasks());
            Assert.Contains("Main|3 (Task 3)", c.AdditionalInformation());

            // An acyclic set on the same instance must clear the earlier marks and text.
            c = Run(id, NewTask("1", succs: "2"), NewTask("2", preds: "1"));
            Assert.Equal(0, c.GetMatched());
            Assert.Equal("", c.AdditionalInformation());

            // links with a type or lag close a loop too
            c = Run(id, NewTask("1", succs: "2"), NewTask("2", preds: "1,3SS", succs: "3FS+1 day"), NewTask("3", preds: "2FS+1 day", succs: "2SS"));
            Assert.Equal(new[] { "Main|2", "Main|3", "Main|2" }, c.GetMarkedTasks());
        }

        [Fact]
        public void VarianceJudgesPlannedAgainstActualAtTheProjectStatusDate()
        {
            var onTime = NewTask("1");
            onTime.BaselineStart = onTime.ActualStart = new DateTime(2020, 1, 6);
            onTime.BaselineFinish = onTime.ActualFinish = new DateTime(2020, 1, 10);
            var late = NewTask("2");
            late.BaselineStart = new DateTime(2020, 2, 3);
            late.BaselineFinish = new DateTime(2020, 4, 3);
            late.ActualStart = new DateTime(2020, 2, 5);
            var future = NewTask("3");
            future.Start = new DateTime(2020, 5, 4);
            future.Finish = new DateTime(2020, 5, 8);

            // Task 1 matches its baseline, and task 3 lies wholly after the status date. Task 2
            // started later than its baseline start, so it alone is marked: 1 of 3.
            var c = Run("{5DC8F2AE-FD88-46ec-902C-DA15D5997830}", onTime, late, future);

            Assert.Equal(new[] { "Main|2" }, c.GetMarkedTasks());
            Assert.Equal(100f / 3, c.GetScore(), 3);
        }

        [Fact]
        public void InputsChooseTheDurationAndFloatTested()
        {
            var done = NewTask("5", 5);
            done.ActualFinish = new DateTime(2020, 1, 10);
            // Durations are 10, 30, 20 and 0 days, plus a finished 5-day task.
            var tasks = new IBelrovelTask[] { NewTask("1", 10), NewTask("2", 30), NewTask("3", 20), NewTask("4", 0), done };

            // With the default inputs the 10- and 20-day tasks are marked. The milestone and the
            // finished task are left out of the total of 3.
            ISPACriteria durations = Run("{18824EA7-67BE-4894-8419-DE20FE4C5454}", tasks);
            Assert.Equal(new[] { "Main|1", "Main|3" }, durations.GetMarkedTasks());
            Assert.Equal(3, durations.GetTotal());

            List<CriteriaInput> inputs = durations.GetInputs();
            // inputs[1] is the comparison operator. SetInputs stores it on the shared instance
            // that Run fetches again by id.
            inputs[1].InputValue = CriteriaOperatorType.GreaterThan;
            durations.SetInputs(inputs);
            durations = Run(durations.id(), tasks);
            Assert.Equal(new[] { "Main|2" }, durations.GetMarkedTasks());

            // Float between 0 and 20 days; a second run must not add to the first.
            ((BelrovelTask)tasks[0]).TotalSlack = 5 * 480;
            ((BelrovelTask)tasks[1]).TotalSlack = 30 * 480;
            ((BelrovelTask)tasks[2]).TotalSlack = -2 * 480;
            // Between 0 and 20 days inclusive: task 1 (5 days) is in range, while task 2 (30) and
            // task 3 (−2) are out. The total of 3 again excludes the milestone and the finished
            // task, giving 1 / 3.
            ISPACriteria openFloat = CriteriaPluginManager.Instance.GetCriteriaById("{3F6EB95E-4A6D-4c51-B0CC-3C793B7E4D49}");
            openFloat.SetInputs(new List<CriteriaInput>
            {
                new CriteriaInput("Days", CriteriaInputType.Integer, 0, CriteriaSubType.Between),
                new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.GreaterThanOrEqualTo, CriteriaSubType.Between),
                new CriteriaInput("Days", CriteriaInputType.Integer, 20, CriteriaSubType.Between),
                new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.LessThanOrEqualTo, CriteriaSubType.Between)
            });
            Run(openFloat.id(), tasks);
            // Running twice checks that marks and totals are replaced, not added to.
            Run(openFloat.id(), tasks);
            Assert.Equal(new[] { "Main|1" }, openFloat.GetMarkedTasks());
            Assert.Equal(3, openFloat.GetTotal());
            Assert.Equal(100f / 3, openFloat.GetScore(), 3);

            ISPACriteria state = CriteriaPluginManager.Instance.GetCriteriaById("{03A1384F-98B4-4cfc-BC28-839A4C97FC29}");
            // The first input is changed in place on the returned list, without SetInputs.
            state.GetInputs()[0].InputValue = true;
            ((BelrovelTask)tasks[1]).ActualStart = new DateTime(2020, 2, 3);
            Run(state.id(), tasks);
            Run(state.id(), tasks);
            Assert.Equal(new[] { "Main|2" }, state.GetMarkedTasks());
            Assert.Equal(5, state.GetTotal());
            // This criterion counts all five tasks, so one marked task gives 1 / 5 = 20%.
            Assert.Equal(20f, state.GetScore(), 3);
        }

        [Fact]
        public void CountCriteriaScoreThePercentageTheyDescribe()
        {
            var future = NewTask("1");
            // The fixture gives each task one oddity: an actual start far past the status date, a
            // finish before its start, equal baseline dates, and a summary with a link and a null
            // resource.
            future.ActualStart = new DateTime(2999, 1, 4);
            var finishedEarly = NewTask("2");
            finishedEarly.ActualStart = new DateTime(2020, 2, 10);
            finishedEarly.ActualFinish = new DateTime(2020, 2, 5);
            var baselined = NewTask("3");
            baselined.BaselineStart = baselined.BaselineFinish = new DateTime(2020, 2, 3);
            var summary = NewTask("4", preds: "3");
            summary.Summary = true;
            summary.Resources = new List<IResource> { null };
            var plainSummary = NewTask("5");
            plainSummary.Summary = true;
            var tasks = new IBelrovelTask[] { future, finishedEarly, baselined, summary, plainSummary };

            // Each criterion marks exactly one task. A score of 50 means one of two counted, and
            // 33.3 one of three.
            foreach (var expected in new Dictionary<string, float> {
                { "{DAFC5796-91F5-4409-9BB8-D9B29874AEFE}", 50 }, { "{B16177D2-4704-4030-B48E-B5ACC76BFD6D}", 50 },
                { "{412F29BA-5A84-48e0-8717-0EBD2BECE04F}", 100f / 3 }, { "{A10B0F77-090A-40f5-9793-3436AC061766}", 100f / 3 },
                { "{0EB8EC48-5FDF-4373-B22E-D6B14800C4AB}", 100f / 3 } })
            {
                ISPACriteria c = Run(expected.Key, tasks);
                Assert.Equal(1, c.GetMatched());
                Assert.Equal(expected.Value, c.GetScore(), 3);
            }
        }

        [Fact]
        public void ANotStartedTaskWhosePredecessorsAreFinishedShouldStart()
        {
            var done = NewTask("1", succs: "2");
            done.Start = done.ActualStart = new DateTime(2020, 1, 6);
            done.ActualFinish = new DateTime(2020, 1, 17);
            var next = NewTask("2", preds: "1");
            // The successor has not started, and its only predecessor is finished; both tasks are
            // marked.
            next.Start = new DateTime(2020, 3, 9);

            ISPACriteria c = Run("{648D90A5-B09D-4931-9C9F-CAF10F850995}", done, next);
            Assert.Equal(new[] { "Main|1", "Main|2" }, c.GetMarkedTasks());
        }

        [Fact]
        public void OutOfSequenceLinksAreListedOncePerRun()
        {
            var started = NewTask("2", preds: "1");
            started.ActualStart = new DateTime(2020, 2, 3);
            var startedSS = NewTask("3", preds: "1SS");
            startedSS.ActualStart = new DateTime(2020, 2, 3);
            // Tasks 2 and 3 started while their predecessor has no actual start, through a
            // finish-to-start and a start-to-start link. The finish-to-finish link to the
            // unstarted task 4 is not marked.
            var tasks = new IBelrovelTask[] { NewTask("1", succs: "2,3SS,4FF"), started, startedSS, NewTask("4", preds: "1FF") };

            Run("{92F70415-1188-4453-B6F3-EF7A0A4778A6}", tasks);
            ISPACriteria c = Run("{92F70415-1188-4453-B6F3-EF7A0A4778A6}", tasks);

            Assert.Equal(new[] { "Main|2", "Main|3" }, c.GetMarkedTasks());
            Assert.Equal(3, c.GetTotal());
            // Two "out of sequence" lines after two runs shows the second run does not append to
            // the first.
            Assert.Equal(2, c.AdditionalInformation().Split('\n').Count(l => l.Contains("out of sequence")));
        }

        [Fact]
        public void DanglingActivitiesNeedATiedStartAndFinishEvenWithARepeatedTask()
        {
            // Task 2 appears twice in the list but is marked neither time. Task 1 has no
            // predecessor, task 3's only successor link is start-to-start, and task 4's only
            // predecessor link is start-to-start.
            var tied = NewTask("2", preds: "1", succs: "3");
            var c = Run("{F8C3FD5B-5278-4413-9F0E-4B4DA36F0283}",
                NewTask("1", succs: "2"), tied, NewTask("3", preds: "2", succs: "4SS"), NewTask("4", preds: "3SS"), tied);

            Assert.Equal(new[] { "Main|1", "Main|3", "Main|4" }, c.GetMarkedTasks());
        }
    }
}
