using System;
using System.Threading;
using Microsoft.Office.Interop.MSProject;
using pculib;
using Reports;
using SPA.Tools;
using SPACommon.Objects;
using SPAInternal;

namespace SPA
{
    /// <summary>
    /// window &lt;longest-path [&lt;schedule&gt;]|compare|excel-analyzer &lt;schedule&gt;&gt;: opens the tool's WPF window
    /// as the host would, on an STA thread under a WPF Application, until it is closed. WPF runs on
    /// Windows only: under Mono the command says so.
    /// </summary>
    public static class WindowCommand
    {
        public static int Run(string[] args)
        {
            string window = args.Length > 1 ? args[1] : "";
            if (!(window == "longest-path" && args.Length <= 3 || window == "compare" && args.Length == 2 || window == "excel-analyzer" && args.Length == 3))
            {
                Console.Error.WriteLine("usage: SPA.exe window <longest-path [<schedule>]|compare|excel-analyzer <schedule>>");
                return 2;
            }
            if (Type.GetType("Mono.Runtime") != null)
            {
                Console.Error.WriteLine("WPF is not available here (Mono): the windows open on Windows only.");
                return 1;
            }

            Application app = null;
            ReportOutput reportOutput = null;
            if (window == "longest-path")
            {
                app = args.Length == 3 ? Program.OpenSchedule(args[2]) : new PCUtil().LaunchProject();
                if (app == null)
                {
                    return 1;
                }
            }
            else if (window == "excel-analyzer")
            {
                reportOutput = ScorecardCommand.ScoreSchedule(args[2]);
                if (reportOutput == null)
                {
                    return 1;
                }
            }

            Thread thread = new Thread(() => WpfWindows.Show(window, app, reportOutput));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            return 0;
        }

        /// <summary>
        /// The WPF calls, in a class of their own: a class that names WPF types cannot be loaded
        /// where WPF is missing, and the other commands must still run there.
        /// </summary>
        static class WpfWindows
        {
            public static void Show(string window, Application app, ReportOutput reportOutput)
            {
                System.Windows.Application wpf = new System.Windows.Application();
                System.Windows.Window shown;
                if (window == "longest-path")
                {
                    shown = new LongestPath(app, LongestPathCommand.CreateSettings(false, false, false));
                }
                else if (window == "compare")
                {
                    shown = new ScheduleCompare(Globals.AppDataFolder, Globals.ApplicationTitle);
                }
                else
                {
                    shown = new ExcelAnalyzerTable(reportOutput);
                }
                wpf.Run(shown);
            }
        }
    }
}
