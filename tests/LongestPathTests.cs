using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Office.Interop.MSProject;
using pculib;
using SPA.Tools.criticalpath;
using SPAInternal;
using Xunit;

namespace SPA.Tests
{
    // CriticalPath reads the active project of the shared MS Project stand-in
    [Collection("MS Project")]
    public class LongestPathTests
    {
        static string Data(string name, [CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "data", name);
        }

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

        static string Run(out int rc, params string[] args)
        {
            TextWriter saved = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                rc = LongestPathCommand.Run(new[] { "longest-path" }.Concat(args).ToArray());
            }
            finally
            {
                Console.SetOut(saved);
            }
            return output.ToString();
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
            int rc;
            string text = Run(out rc, Data("longestpath.xml"), "--mark", "2");
            Assert.Equal(0, rc);
            Assert.Contains("Paths found: 2  length: 8.00 days", text);
            Assert.Contains("Path #2:\n     2  Kick-off                       2024-01-01 08:00  2024-01-01 08:00\n     5  Survey  ",
                text.Replace("\r", ""));
            Assert.EndsWith("Marked path #2; the filter \"SPA: Marked Tasks\" selects:\n     2  Kick-off\n     5  Survey\n     6  Groundwork\n     8  Handover\n",
                text.Replace("\r", ""));

            text = Run(out rc, Data("longestpath.xml"), "--to", "4");
            Assert.Equal(0, rc);
            Assert.Contains("Paths found: 1  length: 8.00 days", text);
            Assert.DoesNotContain("Handover", text);
        }

        [Fact]
        public void LongestPathCommandReportsALoopAMissingTaskAndABadFile()
        {
            TextWriter saved = Console.Error;
            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            int loop, missing, file;
            try
            {
                Run(out loop, Data("longestpath-loop.xml"), "--to", "4");
                Run(out missing, Data("longestpath.xml"), "--to", "99");
                Run(out file, Data("missing.xml"));
            }
            finally
            {
                Console.SetError(saved);
            }

            Assert.Equal(new[] { 1, 1, 2 }, new[] { loop, missing, file });
            Assert.Contains("A longest path could not be calculated for the selected task.", errors.ToString());
            Assert.Contains("no task with ID 99", errors.ToString());
        }
    }
}
