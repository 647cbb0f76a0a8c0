/*
 * Checks the schedule comparison both through the program's "compare" command, by exit code and
 * printed text, and directly through ScheduleCompareTool.Calculate and the key lists it fills.
 * Schedule turns a data file into a ProjectSetItem read by the project task provider. One test
 * writes a modified copy of a fixture to a temporary file, so its schedule 2 differs from schedule
 * 1 only in status date and actuals. The class shares a named collection with other tests, so it
 * never runs beside them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SPA.Tools.filecompare;
using SPACommon;
using SPAInternal;
using SPAInternal.Objects;
using Xunit;
using static SPA.Tests.TestFiles;

namespace SPA.Tests
{
    // compare1.xml and compare2.xml: Training removed, Handover added, Docs starts (and so finishes) two days
    // later, Deploy is a day longer (and so finishes later), Test's link from Build is now start-to-start
    // (and so Build's successors read differently)
    [Collection("MS Project")]
    public class CompareTests
    {
        static ProjectSetItem Schedule(string name)
        {
            // The data path serves as both the display name and the identifier.
            return new ProjectHistoryItem { FriendlyName = Data(name), ProjectIdentifier = Data(name), TaskProviderId = Globals.ProjectTaskProviderId }.ToProjectSetItem();
        }

        [Fact]
        public void CompareCommandPrintsEachCategoryAndFiltersScheduleOne()
        {
            string output;
            // Exit code 0 means success. Each category prints a padded count, and "--filter" then
            // lists schedule 1's tasks in that category by ID and name, with Docs (ID 3) on the
            // last line.
            Assert.Equal(0, RunProgram(out output, "compare", Data("compare1.xml"), Data("compare2.xml"), "--filter", "StartChanged"));
            Assert.Contains("AddedTasks                 1", output);
            Assert.Contains("RemovedTasks               1", output);
            Assert.Contains("DurationChanged            1", output);
            Assert.Contains("ResourceChanged            0", output);
            Assert.Contains("Filter StartChanged in compare1", output);
            Assert.EndsWith("3  Docs" + Environment.NewLine, output);

            // schedules keyed on different fields: schedule 1's tasks are scanned with schedule 1's field
            Assert.Equal(0, RunProgram(out output, "compare", Data("n1.xml"), Data("n2.xml"), "--field1", "Number3", "--field2", "Number5", "--filter", "DidNotFinish"));
            Assert.EndsWith("Filter DidNotFinish in n1.xml:" + Environment.NewLine + "    2  Beta" + Environment.NewLine, output);

            // a duplicate identifier (Number1 is 0 in every task) and an unreadable file: the tool's error
            Assert.Equal(1, RunProgram(out output, "compare", Data("compare1.xml"), Data("compare2.xml"), "--field1", "Number1"));
            Assert.Contains("Key field for task: Build", output);
            // An unreadable schedule gives exit code 1 and names the file in the output.
            Assert.Equal(1, RunProgram(out output, "compare", Data("compare1.xml"), Data("missing.xml")));
            Assert.Contains("missing.xml", output);
        }

        [Fact]
        public void EachDifferenceLandsInItsCategoryAndNothingElse()
        {
            // Both schedules are keyed on UniqueID.
            ScheduleCompareTool tool = new ScheduleCompareTool(Schedule("compare1.xml"), Schedule("compare2.xml"), CriteriaFieldType.UniqueID, CriteriaFieldType.UniqueID, null);
            // On failure, Calculate returns false and LastError becomes the assertion's message.
            Assert.True(tool.Calculate(), tool.LastError);

            // Keys are looked up in schedule 2's tasks to get names.
            Func<List<object>, string> names = keys => string.Join(",", keys.Select(k => tool.P2Tasks[k].Name));
            Assert.Equal(new[] { 6, 6 }, new[] { tool.P1Tasks.Count, tool.P2Tasks.Count });
            Assert.Equal("Handover", string.Join(",", tool.AddedTasks.Values.Select(t => t.Name)));
            Assert.Equal("Training", string.Join(",", tool.RemovedTasks.Values.Select(t => t.Name)));
            Assert.Equal("Docs", names(tool.StartChangedKeys));
            // Docs appears here as well as under start changes, so one difference can land in more
            // than one category.
            Assert.Equal("Docs,Deploy", names(tool.FinishChangedKeys));
            Assert.Equal("Deploy", names(tool.DurationChangedKeys));
            Assert.Equal("Test", names(tool.PredecessorChanges));
            // A changed link type shows on both ends: as a predecessor change on Test and a
            // successor change on Build.
            Assert.Equal("Build", names(tool.SuccessorChanges));
            // Every category that the fixture differences do not touch must stay empty.
            Assert.All(new[] { tool.DidNotStartKeys, tool.DidNotFinishKeys, tool.ShouldNotHaveStartedKeys, tool.ShouldNotHaveFinishedKeys,
                tool.ResourceChanges, tool.WorkHourChanges, tool.BaselineStartChanges, tool.BaselineFinishChanges, tool.BaselineCostChanges,
                tool.BaselineDurationChanges, tool.ActualStartChanges, tool.ActualFinishChanges }, Assert.Empty);
        }

        [Fact]
        public void StatusDateCategoriesWeighScheduleOnePlanAgainstScheduleTwoActuals()
        {
            // schedule 2: compare1.xml updated on 10 January; Build started on time, Docs not at all,
            // Test and Deploy (planned from 22 January) already started, Deploy even finished
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // Each Replace depends on the exact attribute text in compare1.xml. If that text
            // changes, the replacement silently does nothing and only the later assertions fail.
            File.WriteAllText(file, File.ReadAllText(Data("compare1.xml")).Replace("2024-01-05T17:00\" HoursPerDay", "2024-01-10T17:00\" HoursPerDay")
                .Replace("Name=\"Build\"", "Name=\"Build\" ActualStart=\"2024-01-08T08:00\"")
                .Replace("Name=\"Test\"", "Name=\"Test\" ActualStart=\"2024-01-10T08:00\"")
                .Replace("Name=\"Deploy\"", "Name=\"Deploy\" ActualStart=\"2024-01-09T08:00\" ActualFinish=\"2024-01-10T17:00\""));
            // The temporary file is deleted even when an assertion throws.
            try
            {
                ProjectSetItem schedule2 = new ProjectHistoryItem { FriendlyName = file, ProjectIdentifier = file, TaskProviderId = Globals.ProjectTaskProviderId }.ToProjectSetItem();
                ScheduleCompareTool tool = new ScheduleCompareTool(Schedule("compare1.xml"), schedule2, CriteriaFieldType.UniqueID, CriteriaFieldType.UniqueID, null);
                Assert.True(tool.Calculate(), tool.LastError);

                Func<List<object>, string> names = keys => string.Join(",", keys.Select(k => tool.P2Tasks[k].Name));
                // Docs and Training have no actual start in schedule 2 although schedule 1 plans
                // them before its status date.
                Assert.Equal("Docs,Training", names(tool.DidNotStartKeys));
                Assert.Equal("Docs,Training", names(tool.DidNotFinishKeys));
                // Test and Deploy have actuals in schedule 2 though schedule 1 plans them after
                // the status date.
                Assert.Equal("Test,Deploy", names(tool.ShouldNotHaveStartedKeys));
                Assert.Equal("Deploy", names(tool.ShouldNotHaveFinishedKeys));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
