using System;
using System.Collections.Generic;
using System.IO;
using PluginManager;
using SAL;
using SPACommon;
using SPACommon.Objects;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace SPA
{
    /// <summary>
    /// report &lt;hard-constraints|float-distribution&gt; &lt;schedule&gt;: extracts the schedule's tasks
    /// as analyze does, runs the report plug-in (found as the host finds plug-ins) and shows its
    /// document, then saves that document as the user would, beside the schedule (hard constraints:
    /// Word, as HTML; float distribution: Excel, as CSV), and prints its path.
    /// </summary>
    public static class ReportCommand
    {
        static readonly Dictionary<string, string> ReportIds = new Dictionary<string, string>
        {
            { "hard-constraints", "{08BFEAF5-42F8-417f-89F9-E2ADED28D437}" },
            { "float-distribution", "{3E12ECB2-79A5-4b81-9E04-7207ED0D2008}" }
        };

        public static int Run(string[] args)
        {
            if (args.Length != 3 || !ReportIds.ContainsKey(args[1]))
            {
                Console.Error.WriteLine("usage: SPA.exe report <hard-constraints|float-distribution> <schedule>");
                return 2;
            }
            Dictionary<string, ProjectInformation> projectInfo;
            Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks;
            string error = AnalyzeCommand.ExtractTasks(new[] { args[2] }, out projectInfo, out tasks);
            if (error != null)
            {
                Console.Error.WriteLine(error);
                return 1;
            }
            ISPAReport report = new PluginLoader().GetPluginList<ISPAReport>(typeof(ISPAReport)).Find(r => r.Id == ReportIds[args[1]]);
            if (report == null)
            {
                Console.Error.WriteLine("no report plug-in " + ReportIds[args[1]] + " beside the program");
                return 1;
            }
            if (!report.RunReport(tasks, null, null) || report.HadError || !report.DisplayReport())
            {
                Console.Error.WriteLine(report.ReportName + ": " + report.LastError);
                return 1;
            }

            string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[2])), Path.GetFileNameWithoutExtension(args[2]) + "-" + args[1]);
            if (args[1] == "hard-constraints")
            {
                object fileName = file += ".html";
                new Word.Application().ActiveDocument.SaveAs(ref fileName);
            }
            else
            {
                new Excel.Application().ActiveWorkbook.SaveAs(file += ".csv");
            }
            Console.WriteLine(file);
            return 0;
        }
    }
}
