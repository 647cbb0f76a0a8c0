using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.MSProject;
using pculib;
using SPA.Tools.criticalpath;
using SPAInternal;
using Xunit;
using static SPA.Tests.TestFiles;

namespace SPA.Tests
{
    // CriticalPath reads the active project of the shared MS Project stand-in
    [Collection("MS Project")]
    public class LongestPathTests
    {
        static CriticalPath Open(string file)
        {
            _MSProject app = new PCUtil().LaunchProject();
            Assert.Equal("", ProjectUtils.TryOpenFile(app, Data(file), false) ?? "");
            return new CriticalPath(app.ActiveProject, Path.GetTempPath(), null);
        }

        static Task Row(int id)
        {
            return new PCUtil().LaunchProject().ActiveProject.Tasks.Cast<Task>().First(t => t != null && t.ID == id);
        }

        static string[] Paths(CriticalPath cp)
        {
            return cp.CriticalPaths.Select(path => string.Join(" ", path)).ToArray();
        }

        [Fact]
        public void TwoTiedDrivingPathsAreFoundInOrderAndATaskIsTracedToItsDriver()
        {
            CriticalPath cp = Open("longestpath.xml");
            Assert.Equal(0, cp.calculatePath(new DateTime(2024, 1, 1, 8, 0, 0), new DateTime(2024, 1, 10, 17, 0, 0)));

            // Survey's SS+2 days lag ties Groundwork with Build; the Handover milestone ends both paths
            Assert.Equal(2, cp.TotalPaths);
            Assert.Equal(3840, cp.LongestPathLength);
            Assert.Equal(new[] { "11 12 13 17", "11 14 15 17" }, Paths(cp));
            Assert.Equal(new[] { "Kick-off", "Design", "Build", "Handover" }, cp.taskListFromPath(cp.CriticalPaths[0]).Select(t => t.Name));
            Assert.False(File.Exists(@"C:\path.txt"));

            // Build (ID 4) is driven by Design, not by Permit
            cp = Open("longestpath.xml");
            Assert.Equal(0, cp.calculatePath(new DateTime(2024, 1, 1, 8, 0, 0), Row(4)));
            Assert.Equal(1, cp.TotalPaths);
            Assert.Equal(new[] { "11 12 13" }, Paths(cp));

            // traced again to the project end: the new paths alone, however often they are read
            Assert.Equal(0, cp.calculatePath(new DateTime(2024, 1, 1, 8, 0, 0), new DateTime(2024, 1, 10, 17, 0, 0)));
            Assert.Equal(Paths(cp), Paths(cp));
            Assert.Equal(new[] { "11 12 13 17", "11 14 15 17" }, Paths(cp));
        }

        [Fact]
        public void LinksToASubprojectSFLinksAndFFLinksCountAsTheirTypesSay()
        {
            // Assemble's own 8 days outweigh its FF link: one path, not the two that drive Review
            CriticalPath cp = Open("longestpath-links.xml");
            Assert.Equal(0, cp.calculatePath(new DateTime(2024, 1, 1, 8, 0, 0), new DateTime(2024, 1, 12, 17, 0, 0)));
            Assert.Equal(1, cp.TotalPaths);
            Assert.Equal(new[] { "38" }, Paths(cp));

            // Order drives Deliver across the subproject link (2 days + 3 days lag + 2 days); Sign ends when Deliver starts
            cp = Open("longestpath-links.xml");
            Assert.Equal(0, cp.calculatePath(new DateTime(2024, 1, 1, 8, 0, 0), Row(4)));
            Assert.Equal(new[] { "31 33 34" }, Paths(cp));
            Assert.Equal(2400, cp.LongestPathLength);
        }

        [Fact]
        public void ABaselineTraceWeighsBaselineDatesAndAFractionalLagCounts()
        {
            // from 3 January on the baseline: Survey (baseline to 5 January) is in range, though it now ends on the 2nd
            CriticalPath cp = Open("longestpath-baseline.xml");
            cp.UseBaseline = true;
            Assert.Equal(0, cp.calculatePath(new DateTime(2024, 1, 3, 8, 0, 0), new DateTime(2024, 1, 5, 17, 0, 0)));
            Assert.Equal(new[] { "3 4" }, Paths(cp));

            // Survey's lag of 2.5 days makes Groundwork the one driver of Handover
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(file, File.ReadAllText(Data("longestpath.xml")).Replace("SS+2 days", "SS+2.5 days"));
            try
            {
                cp = Open(file);
                Assert.Equal(0, cp.calculatePath(new DateTime(2024, 1, 1, 8, 0, 0), new DateTime(2024, 1, 10, 17, 0, 0)));
                Assert.Equal(new[] { "11 14 15 17" }, Paths(cp));
                Assert.Equal(4080, cp.LongestPathLength);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData("tiedchain.xml", new[] { "2 3", "2 4 5 6 7" })] // (unique ids) an end that runs on into another tied end is dropped, whatever its row
        [InlineData("ffcount.xml", new[] { "7 8" })] // a longer FF link that the task's own duration outweighs counts one path
        [InlineData("tie0.xml", new[] { "1 2 4", "2 4" })] // a tie with a task's own duration counts a path
        public void ThePathCountIsThePathsListed(string file, string[] paths)
        {
            CriticalPath cp = Open(file);
            Project project = new PCUtil().LaunchProject().ActiveProject;
            Assert.Equal(0, cp.calculatePath((DateTime)project.Start, (DateTime)project.Finish));
            Assert.Equal(paths, Paths(cp));
            Assert.Equal(paths.Length, cp.TotalPaths);
        }

        [Fact]
        public void LongestPathCommandPrintsThePathsAndMarksOne()
        {
            string text;
            Assert.Equal(0, RunProgram(out text, "longest-path", Data("longestpath.xml"), "--mark", "2"));
            Assert.Contains("Paths found: 2  length: 8.00 days", text);
            Assert.Contains("Path #2:\n     2  Kick-off                       2024-01-01 08:00  2024-01-01 08:00\n     5  Survey  ",
                text.Replace("\r", ""));
            Assert.EndsWith("Marked path #2; the filter \"SPA: Marked Tasks\" selects:\n     2  Kick-off\n     5  Survey\n     6  Groundwork\n     8  Handover\n",
                text.Replace("\r", ""));

            Assert.Equal(0, RunProgram(out text, "longest-path", Data("longestpath.xml"), "--to", "4"));
            Assert.Contains("Paths found: 1  length: 8.00 days", text);
            Assert.DoesNotContain("Handover", text);
        }

        [Fact]
        public void LongestPathCommandTracesOnTheBaselineAndShowsOnePath()
        {
            string text;
            Assert.Equal(0, RunProgram(out text, "longest-path", Data("longestpath-baseline.xml")));
            Assert.Contains("Design", text);
            Assert.Equal(0, RunProgram(out text, "longest-path", Data("longestpath-baseline.xml"), "--baseline"));
            Assert.Contains("Survey", text);
            Assert.DoesNotContain("Design", text);
            Assert.Equal(1, RunProgram(out text, "longest-path", Data("longestpath.xml"), "--baseline"));
            Assert.Contains("The project baseline start date was not set.", text);

            Assert.Equal(0, RunProgram(out text, "longest-path", Data("longestpath.xml"), "--one-path"));
            Assert.Contains("Paths found: 1  length: 8.00 days", text);
            Assert.DoesNotContain("Path #2", text);
        }

        [Fact]
        public void LongestPathCommandReportsALoopAMissingTaskAndABadFile()
        {
            string loop, missing, file;
            Assert.Equal(new[] { 1, 1, 2 }, new[]
            {
                RunProgram(out loop, "longest-path", Data("longestpath-loop.xml"), "--to", "4"),
                RunProgram(out missing, "longest-path", Data("longestpath.xml"), "--to", "99"),
                RunProgram(out file, "longest-path", Data("missing.xml"))
            });
            Assert.Contains("A longest path could not be calculated for the selected task.", loop);
            Assert.Contains("no task with ID 99", missing);
        }
    }
}
