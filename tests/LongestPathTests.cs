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
