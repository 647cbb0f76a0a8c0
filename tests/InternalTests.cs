/*
 * Checks internal services. ScoringHelper picks a score colour and a graded value from a
 * Criteria's grading settings. BackgroundWorkerEx can be stopped at once, plug-in managers look up
 * drivers and criteria, and SetComparer and TreeSetItem handle sets. OutputSettingsManager and
 * TaskProviderSettingsManager save and load settings as XML. The settings tests use temporary
 * files or a temporary configuration folder and remove them in finally blocks. The provider test
 * changes a process environment variable, so it sits in its own non-parallel collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using SPAInternal.Objects;
using Xunit;

namespace SPA.Tests
{
    /// <summary>
    /// Tests that change process-wide environment variables must not run beside others.
    /// </summary>
    [CollectionDefinition("AppData", DisableParallelization = true)]
    public class AppDataCollection
    {
    }

    public class InternalTests
    {
        /// <summary>
        /// The meaning of left, middle and end depends on the grading kind, as the calls below
        /// show. colors sets ScoreColorCount.
        /// </summary>
        static Color ColorOf(GradingType grading, double left, double middle, double end, float percent, int colors = 3)
        {
            var c = new Criteria { Grading = grading, LeftValue = left, MiddleValue = middle, EndValue = end, ScoreColorCount = colors };
            return ScoringHelper.GetScoreColor(c, new Score { Percent = percent });
        }

        [Fact]
        public void ScoreColourFollowsTheGradingKind()
        {
            // the default criteria grades higher as better: 25 and 75 bound red, yellow and green
            Assert.Equal(Color.Red, ColorOf(GradingType.HigherIsBetter, 25, 75, 0, 10));
            Assert.Equal(Color.Yellow, ColorOf(GradingType.HigherIsBetter, 25, 75, 0, 50));
            Assert.Equal(Color.Green, ColorOf(GradingType.HigherIsBetter, 25, 75, 0, 80));
            // With two colours the yellow band goes away: 50 falls to red here, and 15 in the
            // lower-is-better case goes to green.
            Assert.Equal(Color.Red, ColorOf(GradingType.HigherIsBetter, 25, 75, 0, 50, colors: 2));

            // For lower-is-better, 5 is below 10 and green, 15 lies between 10 and 20 and is
            // yellow, and 25 is above 20 and red.
            Assert.Equal(Color.Green, ColorOf(GradingType.LowerIsBetter, 10, 20, 0, 5));
            Assert.Equal(Color.Yellow, ColorOf(GradingType.LowerIsBetter, 10, 20, 0, 15));
            Assert.Equal(Color.Red, ColorOf(GradingType.LowerIsBetter, 10, 20, 0, 25));
            Assert.Equal(Color.Green, ColorOf(GradingType.LowerIsBetter, 10, 20, 0, 15, colors: 2));

            // ideal: green within 5 of 50, yellow 10 further either side, red beyond
            Assert.Equal(Color.Green, ColorOf(GradingType.Ideal, 50, 5, 10, 54));
            // 62 and 38 are each 12 from 50: past the green 5 but within 5 + 10 = 15, so yellow.
            // 70 is 20 away and red.
            Assert.Equal(Color.Yellow, ColorOf(GradingType.Ideal, 50, 5, 10, 62));
            Assert.Equal(Color.Yellow, ColorOf(GradingType.Ideal, 50, 5, 10, 38));
            Assert.Equal(Color.Red, ColorOf(GradingType.Ideal, 50, 5, 10, 70));

            // In boolean grading a percent of 0 is green and 1 is red.
            Assert.Equal(Color.Green, ColorOf(GradingType.BooleanGrade, 0, 1, 0, 0));
            Assert.Equal(Color.Red, ColorOf(GradingType.BooleanGrade, 0, 1, 0, 1));

            var failedPrerequisite = new Score { Percent = 80, PrerequisitesSatisfied = false };
            // An unmet prerequisite gives gray regardless of the percent of 80.
            Assert.Equal(Color.Gray, ScoringHelper.GetScoreColor(new Criteria(), failedPrerequisite));
        }

        [Fact]
        public void ScoreTypeChoosesTheValueThatIsGraded()
        {
            var score = new Score { Matched = 3, Raw = 0.9f, Percent = 30 };
            var criteria = new Criteria { Grading = GradingType.LowerIsBetter, LeftValue = 5, MiddleValue = 10 };

            criteria.ScoreType = ScoreType.TaskCount;
            // Under the same thresholds of 5 and 10, a count of 3 is green while a percentage of
            // 30 is red.
            Assert.Equal(3, ScoringHelper.GetScoringValue(criteria, score));
            Assert.Equal(Color.Green, ScoringHelper.GetScoreColor(criteria, score));
            criteria.ScoreType = ScoreType.RawValue;
            Assert.Equal(0.9, ScoringHelper.GetScoringValue(criteria, score), 5);
            criteria.ScoreType = ScoreType.Percentage;
            Assert.Equal(30, ScoringHelper.GetScoringValue(criteria, score));
            Assert.Equal(Color.Red, ScoringHelper.GetScoreColor(criteria, score));
        }

        [Fact]
        public void StopImmediatelyEndsTheWorkAsCancelled()
        {
            var worker = new BackgroundWorkerEx();
            var started = new ManualResetEvent(false);
            // Each WaitOne on this auto-reset event consumes one completion, so the two runs are
            // counted apart.
            var completed = new AutoResetEvent(false);
            bool cancelled = false, finished = false;
            // The 10-second sleep outlasts every 5-second wait, so completing in time shows the
            // stop does not wait for the work.
            worker.DoWork += (s, e) => { started.Set(); Thread.Sleep(10000); finished = true; };
            worker.RunWorkerCompleted += (s, e) => { cancelled = e.Cancelled; completed.Set(); };

            // stopped while working, and stopped before the work has started
            worker.RunWorkerAsync(null);
            Assert.True(started.WaitOne(5000));
            worker.StopImmediately();
            Assert.True(completed.WaitOne(5000));
            Assert.True(cancelled);

            started.Reset();
            worker.RunWorkerAsync(null);
            // Stopping right after RunWorkerAsync still reports Cancelled, and finished stays
            // false across both runs.
            worker.StopImmediately();
            Assert.True(completed.WaitOne(5000));
            Assert.True(cancelled);
            Assert.False(finished);
        }

        [Fact]
        public void PluginManagersReturnWhatTheLoaderFindsBesideTheProgram()
        {
            // the task class of SPACommon is found once, its abstract base not at all
            List<SAL.IBelrovelTask> drivers = TaskDriverPluginManager.Instance.GetTaskDriverList();
            Assert.Single(drivers.OfType<BelrovelTask>());
            // Repeated calls return the same list instance.
            Assert.Same(drivers, TaskDriverPluginManager.Instance.GetTaskDriverList());

            // An unknown id gives null rather than throwing.
            Assert.Null(CriteriaPluginManager.Instance.GetCriteriaById("no such criteria"));
        }

        [Fact]
        public void SetsWithOneIdAreOneAndATreeNodeKeepsItsParent()
        {
            var plan = new ProjectSetItem { Id = "S1", Name = "Plan" };
            SetBase[] sets = { plan, new ProjectSetItem { Id = "S1", Name = "Plan 2" }, new ProjectSetItem { Id = "S1" } };
            // SetComparer treats sets with the same Id as one, whatever their names.
            Assert.Single(sets.Distinct(new SetComparer()));

            var root = new TreeSetItem(plan, null);
            Assert.Same(root, new TreeSetItem(sets[1], root).Parent);
        }

        [Fact]
        public void OutputSettingsSurviveTheXmlRoundTrip()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var manager = OutputSettingsManager.Instance;
            try
            {
                // A file that does not exist yet loads as an empty list.
                Assert.Empty(manager.LoadOutputSettings(file));

                var settings = new SerializableDictionary<string, string> { { "Folder", @"C:\out" }, { "Open", "true" } };
                manager.SaveOutputSettings(new List<OutputSettings> { new OutputSettings { RendererId = "R1", RendererSettings = settings }, new OutputSettings { RendererId = "R2" } }, file);
                // The second save replaces the file's content, so only R1 remains.
                manager.SaveOutputSettings(new List<OutputSettings> { new OutputSettings { RendererId = "R1", RendererSettings = settings } }, file);

                List<OutputSettings> loaded = manager.LoadOutputSettings(file);
                Assert.Equal("R1", loaded.Single().RendererId);
                Assert.Equal(@"C:\out", loaded[0].RendererSettings["Folder"]);
                Assert.Equal("true", loaded[0].RendererSettings["Open"]);

                File.WriteAllText(file, "<NotSettings />");
                // XML with another root element makes loading throw instead of returning an empty
                // list.
                Assert.Throws<InvalidOperationException>(() => manager.LoadOutputSettings(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    [Collection("AppData")]
    public class TaskProviderSettingsTests
    {
        [Fact]
        public void ProviderSettingsSurviveTheXmlRoundTripUnderAppData()
        {
            // The settings live under the user's application data; here that is a fresh folder.
            string saved = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string appData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string folder = appData + @"\Belrovel Software\Belrovel Project Analyzer";
            // Application data for this process now resolves under the temporary folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            try
            {
                var manager = new TaskProviderSettingsManager();
                // A missing settings file gives false with an empty LastError, which tells absence
                // apart from a read failure.
                Assert.False(manager.LoadProviderSettings());
                Assert.Equal("", manager.LastError);
                Assert.Empty(manager.ProviderSettings);

                Directory.CreateDirectory(folder);
                manager.ProviderSettings.Add("P1", new Dictionary<string, string> { { "Server", "http://pwa" }, { "Port", "80" } });
                manager.ProviderSettings.Add("P2", new Dictionary<string, string>());
                // P2 with no entries must still come back as an empty dictionary.
                manager.SaveProviderSettings();

                var reloaded = new TaskProviderSettingsManager();
                Assert.True(reloaded.LoadProviderSettings());
                Assert.Equal(new[] { "P1", "P2" }, reloaded.ProviderSettings.Keys.OrderBy(k => k));
                Assert.Equal("http://pwa", reloaded.ProviderSettings["P1"]["Server"]);
                Assert.Equal("80", reloaded.ProviderSettings["P1"]["Port"]);
                Assert.Empty(reloaded.ProviderSettings["P2"]);

                File.WriteAllText(Path.Combine(folder, "TaskProviderSettings.xml"), "not xml");
                // A file that is not XML gives false and a non-empty LastError.
                Assert.False(reloaded.LoadProviderSettings());
                Assert.NotEqual("", reloaded.LastError);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", saved);
                // Only folders that exist are deleted; the inner one goes first, then its parent.
                foreach (string created in new[] { folder, appData }.Where(Directory.Exists))
                {
                    Directory.Delete(created, true);
                }
            }
        }
    }
}
