/*
 * Checks the shared task rules and helpers. CriteriaUtils tells task kinds apart and converts
 * slack and duration into working days. TaskDependencyHelper reads successor text into links with
 * their types. Convert copies a task, and the Criteria copy constructor copies a criteria object.
 * SerializableDictionary survives an XML round trip. Each test builds fresh tasks with NewTask and
 * changes only the fields it checks, so the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SAL;
using SPACommon;
using Xunit;

namespace SPA.Tests
{
    public class CommonRulesTests
    {
        /// <summary>
        /// Defaults give an open, linked, non-summary task: 480 minutes is one 8-hour day, with
        /// predecessor "1" and successor "3". MinValue actual dates count as not started and not
        /// finished. UniqueID joins project and ID with "|", which is the key form
        /// TaskDependencyHelper's dictionaries use.
        /// </summary>
        static BelrovelTask NewTask(string id, double minutes = 480, string preds = "1", string succs = "3")
        {
            return new BelrovelTask
            {
                ID = id, UniqueID = "Main|" + id, Project = "Main", Name = "Task " + id,
                Duration = minutes, Predecessors = preds, Successors = succs,
                Subproject = "", ActualStart = DateTime.MinValue, ActualFinish = DateTime.MinValue
            };
        }

        [Fact]
        public void EffortAndMilestoneTasksAreToldApartBySummaryAndDuration()
        {
            var utils = new CriteriaUtils();
            // 960 minutes is two days at the 8 hours per day passed below.
            var work = NewTask("1", 960);
            var milestone = NewTask("2", 0);
            var summary = NewTask("3", 960);
            summary.Summary = true;

            Assert.True(utils.IsEffortTask(work, 8));
            Assert.False(utils.IsEffortTask(milestone, 8));
            // A summary task is not effort even with a non-zero duration.
            Assert.False(utils.IsEffortTask(summary, 8));
            Assert.True(utils.IsMilestoneTask(milestone));
            Assert.False(utils.IsMilestoneTask(work));
            Assert.True(utils.IsIncompleteTask(work));
            // A zero-length task is not reported as incomplete even though its ActualFinish is
            // unset.
            Assert.False(utils.IsIncompleteTask(milestone));
        }

        [Fact]
        public void ConstrainedTasksAreOpenNonSummaryTasksWithAConstraintOtherThanAsap()
        {
            var utils = new CriteriaUtils();
            var task = NewTask("1");
            // The constraint a fresh task has by default does not count as constrained.
            Assert.False(utils.IsConstrainedTask(task));

            task.ConstraintType = ConstraintType.MustStartOn;
            Assert.True(utils.IsConstrainedTask(task));

            // An actual finish takes the task out of the rule, even though MustStartOn is still
            // set.
            task.ActualFinish = new DateTime(2026, 1, 5);
            Assert.False(utils.IsConstrainedTask(task));
        }

        [Fact]
        public void MissingLogicCountsOnlyOpenNonSummaryTasks()
        {
            var utils = new CriteriaUtils();
            // Empty link text means no links at all.
            var open = NewTask("1", preds: "", succs: "");
            Assert.True(utils.IsMissingPredecessors(open));
            Assert.True(utils.IsMissingSuccessors(open));

            var linked = NewTask("2");
            Assert.False(utils.IsMissingPredecessors(linked));
            Assert.False(utils.IsMissingSuccessors(linked));

            var done = NewTask("3", preds: "", succs: "");
            done.ActualFinish = new DateTime(2026, 1, 5);
            // Finished tasks and summaries are never reported as missing links.
            Assert.False(utils.IsMissingPredecessors(done));

            var summary = NewTask("4", preds: "", succs: "");
            summary.Summary = true;
            Assert.False(utils.IsMissingSuccessors(summary));
            // A start-to-start link with lag counts as non-finish-to-start. A bare "1" and an
            // explicit "2FS" are both finish-to-start, so the second task is not flagged.
            Assert.True(utils.WithNonFinishToStartPredecessors(NewTask("5", preds: "1SS+2 days")));
            Assert.False(utils.WithNonFinishToStartPredecessors(NewTask("6", preds: "1,2FS")));
        }

        [Fact]
        public void SlackAndDurationAreComparedInWorkingDays()
        {
            var utils = new CriteriaUtils();
            var task = NewTask("1", 10 * 8 * 60);
            // Slack is in minutes: 45 × 480 = 21600, which is 45 days at 8 hours.
            task.TotalSlack = 45 * 480;

            Assert.True(CriteriaUtils.SlackConditionMet(task, 44, CriteriaOperatorType.GreaterThan, 8));
            Assert.False(CriteriaUtils.SlackConditionMet(task, 45, CriteriaOperatorType.LessThan, 8));
            Assert.True(CriteriaUtils.SlackConditionMet(task, 45, CriteriaOperatorType.EqualTo, 8));
            // 45 × 600 minutes at 10-hour days is again 45 days, so the day length passed in is
            // the divisor.
            task.TotalSlack = 45 * 600;
            Assert.True(CriteriaUtils.SlackConditionMet(task, 45, CriteriaOperatorType.EqualTo, 10));

            // 4800 minutes / 480 = 10 days, and 4800 / 60 = 80 hours; 6 is the decimal precision.
            Assert.Equal(10, utils.DurationValueIn(DurationUnits.Days, task, 8), 6);
            Assert.Equal(80, utils.DurationValueIn(DurationUnits.Hours, task, 8), 6);
            Assert.True(utils.DurationEvaluation(task, DurationUnits.Days, CriteriaOperatorType.GreaterThan, 5, 8));
            Assert.False(utils.DurationEvaluation(task, DurationUnits.Days, DurationEvalutator.LessThan, 10, 8));
            task.BaselineDuration = 4 * 480;
            // The trailing true compares the baseline duration (1920 / 480 = 4 days) instead of
            // Duration, which is still 10 days.
            Assert.True(utils.DurationEvaluation(task, DurationUnits.Days, DurationEvalutator.EqualTo, 4, 8, true));
        }

        [Fact]
        public void SuccessorTextsGiveLinksWithTheirTypes()
        {
            // Links come only from successor text. A suffix gives the type and a sign gives a lag,
            // and no suffix means finish-to-start. Task 4's own predecessor text "1" plays no
            // part.
            var tasks = new List<IBelrovelTask>
            {
                NewTask("1", succs: "2FS+2 days,3SS,4FF-1 day"),
                NewTask("2", succs: "4SF"),
                NewTask("3", succs: "4"),
                NewTask("4", succs: ""),
            };
            var helper = new TaskDependencyHelper(tasks, 8);

            Assert.Equal(new[] { "Main|2", "Main|3", "Main|4" }, helper.Successors["Main|1"]);
            // Predecessors are the reverse of the parsed successors, listed in task-list order.
            Assert.Equal(new[] { "Main|1", "Main|2", "Main|3" }, helper.Predecessors["Main|4"]);
            Assert.Equal(TaskRelationship.FinishToStart, helper.getTaskRelationship("Main|1", "Main|2"));
            Assert.Equal(TaskRelationship.StartToStart, helper.getTaskRelationship("Main|1", "Main|3"));
            Assert.Equal(TaskRelationship.FinishToFinish, helper.getTaskRelationship("Main|1", "Main|4"));
            Assert.Equal(TaskRelationship.StartToFinish, helper.getTaskRelationship("Main|2", "Main|4"));
            Assert.Equal(TaskRelationship.FinishToStart, helper.getTaskRelationship("Main|3", "Main|4"));
            // A link asked for in the reverse direction has no relationship.
            Assert.Equal(TaskRelationship.None, helper.getTaskRelationship("Main|4", "Main|1"));
        }

        [Fact]
        public void SuccessorsInAnotherFileAreFoundWithTheirLinkType()
        {
            var sub = NewTask("5", succs: "");
            sub.Project = "Sub";
            sub.UniqueID = "Sub|5";
            var tasks = new List<IBelrovelTask>
            {
                NewTask("1", succs: @"C:\plans\Sub.mpp\5SS+1 day,C:\plans\Sub.mpp\9"),
                sub
            };
            var helper = new TaskDependencyHelper(tasks, 8);

            Assert.Equal(new[] { "Sub|5" }, helper.Successors["Main|1"]);
            Assert.Equal(TaskRelationship.StartToStart, helper.getTaskRelationship("Main|1", "Sub|5"));
        }

        [Fact]
        public void CopiesCarryTheirSourcesValuesAndOwnTheirLists()
        {
            var converted = new BelrovelTask();
            // Convert returns true on success and takes the project name and a dictionary of extra
            // values.
            Assert.True(converted.Convert(NewTask("7", 960), "Main", new Dictionary<string, string>()));
            Assert.Equal("Task 7", converted.Name);
            Assert.Equal(960, converted.Duration);

            var criteria = new SPACommon.Objects.Criteria();
            criteria.CriteriaInputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 5));
            criteria.Filters.Add(new SPACommon.Objects.Filter { Name = "LOE" });
            // The copy constructor copies inputs and filters. Its PrerequisiteCriteria list is its
            // own, so adding to the copy leaves the original empty.
            var copy = new SPACommon.Objects.Criteria(criteria);
            Assert.Equal("Days", Assert.Single(copy.CriteriaInputs).InputName);
            Assert.Equal("LOE", Assert.Single(copy.Filters).Name);
            copy.PrerequisiteCriteria.Add(new SPACommon.Objects.PrerequisiteCriteriaItem());
            Assert.Empty(criteria.PrerequisiteCriteria);
        }

        /// <summary>
        /// The field after the dictionary checks that reading the dictionary element does not
        /// swallow the sibling that follows it.
        /// </summary>
        public class Holder
        {
            public SerializableDictionary<string, int> Counts;
            public string After;
        }

        [Fact]
        public void SerializableDictionaryRoundTripsThroughXml()
        {
            var serializer = new XmlSerializer(typeof(Holder));
            // Both a populated and an empty dictionary must read back equal and leave After
            // intact.
            foreach (var counts in new[] { new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }, new Dictionary<string, int>() })
            {
                var writer = new StringWriter();
                serializer.Serialize(writer, new Holder { Counts = new SerializableDictionary<string, int>(counts), After = "tail" });
                var back = (Holder)serializer.Deserialize(new StringReader(writer.ToString()));

                Assert.Equal(counts, back.Counts);
                Assert.Equal("tail", back.After);
            }
        }
    }
}
