/*
 * Runs the DCMA checks on dcma.xml and on small generated schedules, both through the dcma
 * command's printed report and through DCMATool's counts, task dictionaries and scores. Open
 * launches MS Project, opens the file and returns its active project. DCMATool is built on that
 * project, or with a null project on the settings' file name, and calculate() must run before any
 * count, list or score is read. MSProjectCollection defines the collection that the test classes
 * join so they never run at the same time on one application.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using pculib;
using SPA.Tools.dcma;
using SPAInternal;
using Xunit;
using static SPA.Tests.TestFiles;

namespace SPA.Tests
{
    // the MS Project stand-in is one application per process, and its active project is shared
    [CollectionDefinition("MS Project", DisableParallelization = true)]
    public class MSProjectCollection
    {
    }

    /// <summary>
    /// Joining the collection keeps these tests from running alongside the other classes that use
    /// the same application.
    /// </summary>
    [Collection("MS Project")]
    public class ToolsTests
    {
        static Project Open(string file)
        {
            _MSProject app = new PCUtil().LaunchProject();
            // A null or empty return from TryOpenFile means the file opened; any other text fails
            // the test.
            Assert.Equal("", ProjectUtils.TryOpenFile(app, file, false) ?? "");
            return ProjectUtils.TryGetActiveProject(app);
        }

        [Fact]
        public void DcmaCommandPrintsEachCheckOfTheSchedule()
        {
            string text;
            Assert.Equal(0, RunProgram(out text, "dcma", Data("dcma.xml")));
            Assert.Contains("Total tasks: 6  complete: 1  incomplete: 5", text);
            // The 20.0% is 1 of the 5 incomplete tasks.
            Assert.Contains(" 1 Logic (missing predecessor or successor)    1    20.0%", text);
            Assert.Contains("13 CPLI: 0.95", text);
            Assert.Contains("14 BEI: traditional 0.50  revised 0.33", text);
            // 1 of 6 tasks is 16.7%.
            Assert.Contains("1 tasks (16.7% of Total Tasks) were missing a baseline finish", text);
            // Run returns 2 when the schedule file cannot be opened.
            Assert.Equal(2, DcmaCommand.Run(new[] { "dcma", Data("missing.xml") }));
        }

        [Fact]
        public void DcmaChecksCountTheFaultsTheScheduleWasBuiltWith()
        {
            Project project = Open(Data("dcma.xml"));
            // The row count is taken before calculate so the checks at the end show the run leaves
            // the task count as it found it.
            int rows = project.Tasks.Count;
            DCMATool tool = new DCMATool(project, new DCMASettings(), null);

            // a second run starts afresh: the counts below are those of one run
            Assert.True(tool.calculate());
            // Repeating calculate on the same tool checks that the counts below come from a single
            // run and are not added up across runs.
            Assert.True(tool.calculate());

            Assert.Equal(new[] { 6, 1, 5, 2 }, new[] { tool.numTotalTasks(), tool.numCompleteTasks(), tool.numIncompleteTasks(), tool.numBaselineTasks() });
            Assert.Equal(new[] { 6 }, tool.MissingLogicTasks.Keys);
            // One of the 5 incomplete tasks lacks logic: 1 / 5 = 20%.
            Assert.Equal(20f, tool.MissingLogicScore);
            Assert.Equal(new[] { 5 }, tool.HaveLeadTasks.Keys);
            Assert.Equal(new[] { 4 }, tool.HaveLagTasks.Keys);
            Assert.Equal(new[] { 6, 1, 1 }, new[] { tool.numTotalLinks(), tool.numTotalLeads(), tool.numTotalLags() });
            // One lead and one lag among 6 links give 100 / 6, about 16.667%, checked to three
            // decimals.
            Assert.Equal(100f / 6, tool.HaveLeadScore, 3);
            Assert.Equal(100f / 6, tool.HaveLagScore, 3);
            // getLinksByType is passed as a method group; the 5 FS and 1 SS links make up the 6,
            // giving FSScore 500 / 6 and FFSSScore 100 / 6.
            Assert.Equal(new[] { 5, 0, 1, 0 }, new[] { "FS", "FF", "SS", "SF" }.Select(tool.getLinksByType));
            Assert.Equal(new[] { 4 }, tool.RelTypeTasks.Keys);
            Assert.Equal(500f / 6, tool.FSScore, 3);
            Assert.Equal(100f / 6, tool.FFSSScore, 3);
            Assert.Equal(0f, tool.SFScore);
            Assert.Equal(new[] { 5 }, tool.HardConstraintTasks.Keys);
            Assert.Equal(1, tool.getCountByConstraint("MSO"));
            // One hard constraint over 5 incomplete tasks is 20%.
            Assert.Equal(20f, tool.HardConstraintScore);
            Assert.Equal(new[] { 6 }, tool.HighFloatTasks.Keys);
            Assert.Equal(20f, tool.HighFloatScore);
            Assert.Equal(new[] { 7 }, tool.NegativeFloatTasks.Keys);
            Assert.Equal(new[] { 3 }, tool.HighDurationTasks.Keys);
            Assert.Empty(tool.InvalidForecastDatesTasks);
            Assert.Equal(new[] { 7 }, tool.InvalidActualDatesTasks.Keys);
            Assert.Equal(100f / 12, tool.InvalidActualDatesScore, 3);
            Assert.Equal(new[] { 6 }, tool.NoAssignedResourcesTasks.Keys);
            Assert.Equal(new[] { 3 }, tool.MissedTasks.Keys);
            Assert.Equal(50f, tool.MissedTasksScore);
            Assert.Equal(0.5f, tool.TraditionalBEIScore);
            Assert.Equal(1f / 3, tool.RevisedBEIScore, 5);

            // CPLI: 20 days from the status date to the latest critical finish (task 5), one day of negative float
            Assert.Equal(5, tool.LatestFinishTask.UniqueID);
            // Both values are in minutes at 480 a day: 9600 is 20 days to the latest critical
            // finish and -480 is one day of negative float, so CPLI is (20 - 1) / 20 = 0.95.
            Assert.Equal(new[] { 9600, -480 }, new[] { tool.CpliLength, tool.CpliFloat });
            Assert.Equal(0.95f, tool.CpliScore, 5);
            Assert.Null(tool.CPLIErrorText);
            Assert.Equal(rows, project.Tasks.Count);
            // Calculating the CPLI leaves no task named "SPA DUMMY TASK" in the project.
            Assert.DoesNotContain(project.Tasks.Cast<Task>(), t => t != null && t.Name == "SPA DUMMY TASK");
        }

        [Fact]
        public void LevelOfEffortTasksAreLeftOutByFlagOrByFilter()
        {
            DCMATool byFlag = new DCMATool(Open(Data("dcma.xml")), new DCMASettings
            {
                LOEMappingRelationship = MappingRelationship.FlagFieldIsSet, LOEFieldName = "Flag1"
            }, null);
            // With a null project the tool works from ProjectFileName in the settings.
            DCMATool byFilter = new DCMATool(null, new DCMASettings
            {
                ProjectFileName = Data("dcma.xml"), LOEMappingRelationship = MappingRelationship.LOEFieldIndicatesValue, LOEFilterName = "LOE"
            }, null);
            // the filter also on a project already open
            DCMATool byFilterOnOpen = new DCMATool(Open(Data("dcma.xml")), new DCMASettings
            {
                LOEMappingRelationship = MappingRelationship.LOEFieldIndicatesValue, LOEFilterName = "LOE"
            }, null);

            foreach (DCMATool tool in new[] { byFlag, byFilter, byFilterOnOpen })
            {
                Assert.True(tool.calculate());
                // Each way of leaving out level of effort drops one task, 5 instead of 6, and the
                // missing-logic and high-float lists both come back empty.
                Assert.Equal(5, tool.numTotalTasks());
                Assert.Empty(tool.MissingLogicTasks);
                Assert.Empty(tool.HighFloatTasks);
            }
        }

        [Fact]
        public void ANonFSLinkCountsWhereverItStandsAndNothingToCountScoresNought()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"), complete = Path.ChangeExtension(file, ".complete.xml");
            // {0} is filled with nothing or with actual dates; task 13 has an FF+2 days link from
            // 11 and a plain link from 12.
            string tasks = "<Project StatusDate=\"2024-03-01T17:00\"><Task UniqueID=\"11\" Name=\"A\" Duration=\"480\" {0} />"
                + "<Task UniqueID=\"12\" Name=\"B\" Duration=\"480\" {0} /><Task UniqueID=\"13\" Name=\"C\" Duration=\"480\" UniqueIDPredecessors=\"11FF+2 days,12\" {0} /></Project>";
            File.WriteAllText(file, string.Format(tasks, ""));
            File.WriteAllText(complete, string.Format(tasks, "ActualStart=\"2024-01-01\" ActualFinish=\"2024-01-02\""));
            try
            {
                DCMATool tool = new DCMATool(Open(file), new DCMASettings(), null);
                Assert.True(tool.calculate());
                // Task 13 counts as having a non-FS link though its other predecessor link is
                // plain.
                Assert.Equal(new[] { 13 }, tool.RelTypeTasks.Keys);

                // every task complete: no incomplete task and no link to weigh
                string text;
                // With every task complete there is no incomplete task or link to divide by, and
                // the report must print 0 and 0.0% rather than NaN.
                Assert.Equal(0, RunProgram(out text, "dcma", complete));
                Assert.DoesNotContain("NaN", text);
                Assert.Contains(" 1 Logic (missing predecessor or successor)    0     0.0%", text);
            }
            finally
            {
                File.Delete(file);
                File.Delete(complete);
            }
        }

        [Fact]
        public void DcmaNeedsAStatusDate()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // The schedule has no StatusDate attribute, so calculate fails with a single message.
            File.WriteAllText(file, "<Project><Task UniqueID=\"1\" Name=\"A\" Duration=\"480\" /></Project>");
            try
            {
                DCMATool tool = new DCMATool(Open(file), new DCMASettings(), null);
                Assert.False(tool.calculate());
                Assert.StartsWith("The project does not have a status date", Assert.Single(tool.Messages));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
