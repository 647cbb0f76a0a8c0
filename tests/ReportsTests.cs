/*
 * Checks the report builders: the hard-constraints HTML report, run once through the program and
 * once directly on two schedules into Word, the float distribution sheet in Excel, the task
 * worksheet writer, and the unique sheet naming. NewTask and TasksOf build tasks in memory under
 * one project key, so the Excel tests need no schedule file. Results are read back from the active
 * Excel workbook or Word document that a new Application object reaches, so each assertion reads
 * what the report call just left open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Reports;
using SAL;
using SPACommon;
using SPACommon.Objects;
using SPAInternal;
using Xunit;
using static SPA.Tests.TestFiles;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace SPA.Tests
{
    [Collection("MS Project")]
    public class ReportsTests
    {
        /// <summary>
        /// Each task from NewTask gets this status date and starts its ID in days after it; task
        /// "5" starts on 6 March 2024.
        /// </summary>
        static readonly DateTime StatusDate = new DateTime(2024, 3, 1);

        /// <summary>
        /// The id must parse as an integer. Slack is stored at 480 per day, so 0.5 days becomes
        /// 240. Actual dates at MinValue leave a task unstarted, as only task 1, given a real
        /// ActualStart, counts as started.
        /// </summary>
        static BelrovelTask NewTask(string id, double slackDays)
        {
            return new BelrovelTask
            {
                ID = id, UniqueID = "Plan|" + id, Name = "Task " + id, Start = StatusDate.AddDays(int.Parse(id)), StatusDate = StatusDate,
                ActualStart = DateTime.MinValue, ActualFinish = DateTime.MinValue, TotalSlack = slackDays * 480
            };
        }

        static Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> TasksOf(params IBelrovelTask[] tasks)
        {
            // One key named Plan.xml holds every task, matching the "Plan|" prefix of the unique
            // IDs.
            var key = new ExtractedTaskInformation { ProjectItemData = new ProjectItemData { Name = "Plan.xml" } };
            return new Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> { { key, tasks.ToList() } };
        }

        static string Cell(Excel.Worksheet sheet, int row, int column)
        {
            // Value2 as string gives null for a blank or non-text cell, which the blank-cell
            // checks below rely on.
            return ((Excel.Range)sheet.Cells[row, column]).Value2 as string;
        }

        [Fact]
        public void HardConstraintsReportPutsEachTaskInItsGroupsTable()
        {
            // The schedule is copied into a new folder because the report writes its HTML beside
            // the schedule, named after it with "-hard-constraints.html".
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string schedule = Path.Combine(folder, "constraints.xml");
            File.Copy(Data("constraints.xml"), schedule);
            string output;
            Assert.Equal(0, RunProgram(out output, "report", "hard-constraints", schedule));
            // The program prints only the report path; Trim drops the line end.
            string file = output.Trim();
            Assert.Equal(Path.Combine(folder, "constraints-hard-constraints.html"), file);
            string html = File.ReadAllText(file);
            // The folder is deleted once the HTML is read, before the assertions, so a failing
            // check leaves no folder behind.
            Directory.Delete(folder, true);
            Assert.Contains("<p>Hard Constraints Report</p>\n<p>Project Filename: " + schedule + "</p>\n<p>Project Status Date:"
                + new DateTime(2024, 3, 1).ToShortDateString() + "</p>", html);
            // Splitting on "<table" and skipping the text before the first table leaves five
            // pieces: the summary table, then the four group tables.
            string[] tables = html.Split(new[] { "<table" }, StringSplitOptions.None).Skip(1).ToArray();
            Assert.Equal(5, tables.Length);
            // A summary row gives the constraint type, a link to its group table and the task
            // count; table4 holds 2 tasks.
            Assert.Contains("<td>Must Finish On (Date)</td><td><a href=\"#table1\">1</a>", tables[0]);
            Assert.Contains("<td>Finish No Later Than (Date)</td><td><a href=\"#table4\">2</a>", tables[0]);
            // the rows of each group's table: name, ID, unique ID, and the finish for the finish constraints, else the start
            string[] names = { "Works", "Pour slab", "Erect frame", "Roof", "Clad", "Glaze", "Landscape", "Handover" };
            // groups[g] lists the IDs expected in table g+1; the unique ID of each task is its ID
            // plus 9, so Handover, ID 8, is 17.
            int[][] groups = { new[] { 2 }, new[] { 3 }, new[] { 4 }, new[] { 5, 6 } };
            for (int g = 0; g < 4; g++)
            {
                Assert.StartsWith(" id=\"table" + (g + 1) + "\"", tables[g + 1]);
                for (int id = 1; id <= 8; id++)
                {
                    // Every ID from 1 to 8 is checked against every group, so a task shows only in
                    // its listed table and tasks 1, 7 and 8 in none.
                    Assert.Equal(groups[g].Contains(id), tables[g + 1].Contains("<td>" + names[id - 1] + "</td><td>" + id + "</td><td>" + (9 + id) + "</td>"));
                }
            }
            Assert.Contains("<td>Pour slab</td><td>2</td><td>11</td><td>" + new DateTime(2024, 3, 8).ToShortDateString() + "</td>", tables[1]);
            Assert.Contains("<td>Roof</td><td>4</td><td>13</td><td>" + new DateTime(2024, 3, 18).ToShortDateString() + "</td>", tables[3]);

            // two schedules give two documents, each naming its own file
            Dictionary<string, ProjectInformation> projectInfo;
            Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks;
            // Both schedules are extracted in one call and the report runs on them directly, with
            // null for its other two arguments.
            Assert.Null(AnalyzeCommand.ExtractTasks(new[] { Data("constraints.xml"), Data("analyze.xml") }, out projectInfo, out tasks));
            Assert.True(new HardContraintsReport().RunReport(tasks, null, null));
            // Word's SaveAs takes the file name by reference as an object, hence the object
            // variable.
            object saved = Path.GetTempFileName();
            new Word.Application().ActiveDocument.SaveAs(ref saved);
            // The active document names analyze.xml, the second schedule passed.
            Assert.Contains("<p>Project Filename: " + Data("analyze.xml") + "</p>", File.ReadAllText((string)saved));
            File.Delete((string)saved);
        }

        [Fact]
        public void FloatDistributionCountsTasksIntoTheirSlackRanges()
        {
            var started = NewTask("1", 0);
            started.ActualStart = StatusDate.AddDays(-5);
            var late = NewTask("2", 45);
            late.Start = StatusDate.AddDays(120);
            var summary = NewTask("9", 0);
            // The summary task appears in no count: the totals below come to 7 of the 8 tasks.
            summary.Summary = true;
            var tasks = TasksOf(started, NewTask("3", -2), NewTask("4", 0.5), NewTask("5", 10),
                NewTask("6", 11), NewTask("7", 44), late, summary);

            var report = new FloatDistribution();
            // LastError is shown as the failure message if the run fails.
            Assert.True(report.RunReport(tasks, null, null), report.LastError);
            Assert.True(report.DisplayReport(), report.LastError);

            Excel.Workbook workbook = new Excel.Application().ActiveWorkbook;
            // Single() checks that the workbook holds only the report's sheet.
            Excel.Worksheet sheet = workbook.Sheets.Cast<Excel.Worksheet>().Single();
            Assert.Equal("Float Distribution", sheet.Name);
            // Row by slack: task 3 at -2 days is "< 0", started task 1 is "0", tasks 4 at 0.5 and
            // 5 at 10 are "1 - 10", and task 2 at 45 days is "> 44" and starts 120 days out, after
            // 90 days.
            string[][] expected =
            {
                new[] { "Total Slack (days)", "Started", "Not Finished", "Starting in 90 Days", "Starting after 90 Days" },
                new[] { "< 0", "0", "1", "1", "0" },
                new[] { "0", "1", "1", "0", "0" },
                new[] { "1 - 10", "0", "2", "2", "0" },
                new[] { "11 - 20", "0", "1", "1", "0" },
                new[] { "21 - 44", "0", "1", "1", "0" },
                new[] { "> 44", "0", "1", "0", "1" },
                new[] { "Total", "1", "7", "5", "1" },
            };
            for (int row = 0; row < expected.Length; row++)
            {
                Assert.Equal(expected[row], Enumerable.Range(1, 5).Select(c => Cell(sheet, row + 1, c)));
            }
            // Both are shares of 7 to one decimal: 2 of 7 is 28.6 and 1 of 7 is 14.3.
            Assert.Equal("28.6", Cell(sheet, 4, 7));
            Assert.Equal("14.3", Cell(sheet, 8, 6));
        }

        [Fact]
        public void TaskSheetHasAHeaderRowAndOneRowPerTaskWithNAForAnUnsetDate()
        {
            Excel._Application app = new Excel.Application();
            // The sheet writer is handed an application that already has a workbook to put the
            // sheet in.
            app.Workbooks.Add(Type.Missing);
            var start = new DateTime(2024, 1, 2);
            // Durations are minutes over DayDuration hours: 960 / 60 / 8 gives "2 days" and 480
            // gives "1 days". The ID "3|Plan" shows as "3", and a MinValue date shows as "N/A".
            var tasks = new List<TaskInformation>
            {
                new TaskInformation { TaskId = "3|Plan", TaskName = "Design", Duration = 960, DayDuration = 8, StartDate = start,
                    FinishDate = DateTime.MinValue, Predecessors = "1", ResourceNames = "Ann" },
                new TaskInformation { TaskId = "4", TaskName = "Build", Duration = 480, DayDuration = 8, StartDate = DateTime.MinValue,
                    FinishDate = start }
            };

            Excel.Worksheet sheet = new ReportUtils().CreateExcelTaskWorksheet(app, tasks, "Late/Tasks");

            // The '/' in "Late/Tasks" is dropped from the sheet name.
            Assert.Equal("LateTasks", sheet.Name);
            Func<int, string[]> row = r => Enumerable.Range(1, 7).Select(c => Cell(sheet, r, c)).ToArray();
            Assert.Equal(new[] { "Task ID", "Name", "Duration", "Start", "Finish", "Predecessors", "Resource Names" }, row(1));
            Assert.Equal(new[] { "3", "Design", "2 days", start.ToShortDateString(), "N/A", "1", "Ann" }, row(2));
            // Unset Predecessors and ResourceNames leave blank cells, read back as null.
            Assert.Equal(new[] { "4", "Build", "1 days", "N/A", start.ToShortDateString(), null, null }, row(3));
            // Row 4 is empty: the sheet holds one header row and then one row per task.
            Assert.Equal(new string[7], row(4));
        }

        [Fact]
        public void UniqueSheetNameCountsOnTheRootWithinExcelsLength()
        {
            Excel.Workbook workbook = new Excel.Application().Workbooks.Add(Type.Missing);
            ((Excel.Worksheet)workbook.ActiveSheet).Name = "Tasks";
            ((Excel.Worksheet)workbook.Sheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing)).Name = "Tasks 1";
            // "Tasks" and "Tasks 1" are taken, so the next number on the root is 2.
            Assert.Equal("Tasks 2", ReportUtils.GetUniqueTaskSheetName(workbook, "Tasks"));
            // A 40-character name is cut to 31 characters, the sheet name length Excel allows,
            // with no number added since no sheet has that name.
            Assert.Equal(new string('a', 31), ReportUtils.GetUniqueTaskSheetName(workbook, new string('a', 40)));
        }
    }
}
