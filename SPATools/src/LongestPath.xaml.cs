/*
 * Drives a window that runs a longest-path calculation on a chosen project file in the background
 * and shows the result as an HTML report. Window_Loaded restores the user's earlier choices from
 * LongestPathSettings and notes whether exactly one task is selected in the running application.
 * Calculate copies the UI choices back into settings and starts a BackgroundWorkerEx; DoWork fills
 * the cp field, ProgressChanged moves the bar, and RunWorkerCompleted stores cp.CriticalPaths in
 * paths and writes the report. A click on a path link in the report is caught in
 * WebBrowserResults_Navigating, which marks that path's tasks and applies a filter on marked
 * tasks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;

using Microsoft.Office.Interop.MSProject;
using SPAInternal;
using SPAInternal.Objects;
using SPA.Tools.criticalpath;
using SPA.Tools.Controls;
using SPA.Tools.Properties;
using pculib;

using Application = Microsoft.Office.Interop.MSProject.Application;

using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls; 
using ActiproSoftware.Windows.Controls.Calendar;


namespace SPA.Tools
{
    /// <summary>
    /// Interaction logic for LongestPath.xaml
    /// </summary>
    public partial class LongestPath : System.Windows.Window
    {
        /// <summary>
        /// Application the window talks to. It stays null when the settings-only constructor is
        /// used until Window_Loaded fills it, and buttonCalculate_Click replaces it with the result
        /// of LaunchProject before each run.
        /// </summary>
        Application app = null;
        /// <summary>
        /// UniqueID of the single task selected when the window loaded, or -1 if none. DoWork uses
        /// it to find the same task in the project it works on.
        /// </summary>
        int activeUniqueId = -1;        
        LongestPathSettings settings;
        SPLog log;
        /// <summary>
        /// haveActiveTask is true only when exactly one task was selected at load time. It decides
        /// whether the third end-point option (index 2) can be chosen.
        /// </summary>
        Task activeTask = null;
        bool haveActiveTask = false;
        /// <summary>
        /// Filled on the worker thread by DoWork. ProgressChanged, RunWorkerCompleted, buildReport
        /// and filter all read it afterwards, so none of them may run before a calculation has
        /// started.
        /// </summary>
        CriticalPath cp = null;
        /// <summary>
        /// Copied from cp.CriticalPaths only when fewer than 1000 paths were found. filter indexes
        /// it with the one-based path number taken from a report link.
        /// </summary>
        List<List<string>> paths = null;
        /// <summary>
        /// A new worker is created for each run in calculate. The cancel handler and
        /// WebBrowserResults_Navigating read IsBusy on this field, so they assume at least one
        /// calculation has been started.
        /// </summary>
        BackgroundWorkerEx backgroundWorkerCriticalPathCalculation;
        /// <summary>
        /// Set when Cancel is clicked so that a second click does not call StopImmediately again,
        /// and so that later progress updates are ignored. buttonCalculate_Click clears it before
        /// each run.
        /// </summary>
        bool cancelling = false;

        public LongestPath(Application app, LongestPathSettings settings)
        {
            this.app = app;
            this.settings = settings;            
            Owner = System.Windows.Application.Current.MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Leaves app null on purpose, so that Window_Loaded obtains an Application through
        /// PCUtil.LaunchProject.
        /// </summary>
        public LongestPath(LongestPathSettings settings)
        {
            app = null;
            this.settings = settings;
            Owner = System.Windows.Application.Current.MainWindow;
            InitializeComponent();
        }      

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The log is only created here, so ButtonHelp_Click depends on the window having
            // loaded first.
            log = new SPLog(Path.Combine(settings.ApplicationFolder, "cp.log"), LogType.Informational);

            if (app == null)
            {
                PCUtil util = new PCUtil();
                app = util.LaunchProject();
            }

            buttonPrint.IsEnabled = false;
            buttonCopyToClipboard.IsEnabled = false;

            // Each step's saved choice is restored into its control. Index 0 of the step 1 and
            // step 2 radio lists means project start or end. Index 1 means the date in the
            // matching picker.
            checkBoxStep3_1.IsChecked = settings.LongestPathUseBaseline;
            checkBoxStep3_2.IsChecked = settings.LongestPathShowOnePath;

            try
            {
                if (settings.LongestPathUseProjectStart)
                {
                    radioButtonListStep1.SelectedIndex = 0;
                }
                else
                {
                    radioButtonListStep1.SelectedIndex = 1;
                    // If the saved date cannot be assigned to the picker, the inner catch shows
                    // the current time instead. The outer catch falls back to the project-start
                    // option.
                    try
                    {
                        dateTimePickerStep1.Value = settings.LongestPathStartDate;
                    }
                    catch (Exception)
                    {
                        dateTimePickerStep1.Value = DateTime.Now;
                    }
                }
            }
            catch (Exception)
            {
                radioButtonListStep1.SelectedIndex = 0;
            }

            try
            {
                if (settings.LongestPathUseProjectEnd)
                {
                    radioButtonListStep2.SelectedIndex = 0;
                }
                else
                {
                    radioButtonListStep2.SelectedIndex = 1;
                    try
                    {
                        dateTimePickerStep2.Value = settings.LongestPathEndDate;
                    }
                    catch (Exception)
                    {
                        dateTimePickerStep2.Value = DateTime.Now;
                    }
                }
            }
            catch (Exception)
            {
                radioButtonListStep2.SelectedIndex = 0;
            }

            // Only a selection of exactly one task counts. The foreach just takes the first item
            // of that collection and stops.
            haveActiveTask = false;

            Selection selection = ProjectUtils.TryGetActiveSelection(app);

            if (selection != null && selection.Tasks != null && selection.Tasks.Count == 1)
            {
                haveActiveTask = true;

                foreach (Task task in selection.Tasks)
                {
                    activeTask = task;
                    activeUniqueId = activeTask.UniqueID;
                    break;
                }

                // The third item of the step 2 list is the selected-task option. It is enabled or
                // disabled to match haveActiveTask before the saved choice is applied below.
                ListBoxItem lbi = radioButtonListStep2.ItemContainerGenerator.ContainerFromIndex(2) as ListBoxItem;
                lbi.IsEnabled = true;

                labelStep2_3.IsEnabled = true;
                labelStep2_Task.IsEnabled = true;
                labelStep2_Task.Content = activeTask.Name;
            }
            else
            {
                ListBoxItem lbi = radioButtonListStep2.ItemContainerGenerator.ContainerFromIndex(2) as ListBoxItem;
                lbi.IsEnabled = false;
                labelStep2_Task.Content = "(no task selected)";
                labelStep2_3.IsEnabled = false;
                labelStep2_Task.IsEnabled = false;
            }

            buttonSelectedTaskHelp.IsEnabled = true;

            try
            {
                // The saved selected-task choice is honoured only when a task is selected now.
                // Otherwise the list falls back to project end, replacing the value set above.
                if (haveActiveTask && settings.LongestPathUseSelectedTask)
                {
                    radioButtonListStep2.SelectedIndex = 2;
                }
                else
                {
                    radioButtonListStep2.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                radioButtonListStep2.SelectedIndex = 0;
            }

            // Check if the LongestPath related entry is null, if so then create empty StringCollection
            if (Settings.Default.LongestPathMRU == null)
                Settings.Default.LongestPathMRU = new StringCollection();

            // assign the file history from Settings to the file history control
            fileHistoryControl.FileNameHistory = new ObservableCollection<string>(Settings.Default.LongestPathMRU.ToList<string>().ToObservableCollection());

            // The active project becomes the preselected file unless its name is exactly
            // "Project1".
            if (app.ActiveProject != null && app.ActiveProject.Name != "Project1")
            {
                fileHistoryControl.SelectedFile = app.ActiveProject.FullName;
            }

            this.Activate();
        }

        private void buttonCalculate_Click(object sender, RoutedEventArgs e)
        {
            // The progress bar is cleared before the file is reopened, so an earlier result is not
            // left showing.
            animatedProgressBar1.Value = 0;
            animatedProgressBar1.State = OperationState.Normal;

            try
            {
                PCUtil util = new PCUtil();
                // The Application is fetched again on every click, so app may point to a different
                // instance than the one used at load time.
                app = util.LaunchProject();

                ProjectUtils.TryOpenFile(app, fileHistoryControl.SelectedFile, false);
                ProjectUtils.TryShowAllTasks(app);

                // The wait cursor only lasts until the finally block just below, which runs before
                // calculate is called.
                Cursor = Cursors.Wait;
                cancelling = false;
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }

            calculate(false);
        }

        private void buttonCalculate_ClickCancel(object sender, RoutedEventArgs e)
        {
            // Cancel goes through only while the worker is running and no cancel is already under
            // way. This stops StopImmediately from being called twice.
            if (backgroundWorkerCriticalPathCalculation.IsBusy && !backgroundWorkerCriticalPathCalculation.CancellationPending && !cancelling)
            {
                cancelling = true;
                Globals.Log.WriteLogLine(LogType.Informational, "Cancel clicked during LongestPath calculation");
                backgroundWorkerCriticalPathCalculation.StopImmediately();
            }
        }

        /// <summary>
        /// Starts one background run. fromProjectToolbar is true only through calculateToTask,
        /// which forces the selected-task option when a task was selected at load time.
        /// </summary>
        public void calculate(bool fromProjectToolbar)
        {            
            // The file may already be open from buttonCalculate_Click. A non-empty return string
            // is an error message, and it stops the run before any worker is created.
            string rc = ProjectUtils.TryOpenFile(app, fileHistoryControl.SelectedFile, false);

            if (!string.IsNullOrEmpty(rc))
            {
                System.Windows.MessageBox.Show("Unable to open file: " + fileHistoryControl.SelectedFile + ". " + rc);
                return;
            }

            backgroundWorkerCriticalPathCalculation = new BackgroundWorkerEx();
            backgroundWorkerCriticalPathCalculation.WorkerReportsProgress = true;
            backgroundWorkerCriticalPathCalculation.WorkerSupportsCancellation = true;
            backgroundWorkerCriticalPathCalculation.DoWork += new DoWorkEventHandler(backgroundWorkerCriticalPathCalculation_DoWork);
            backgroundWorkerCriticalPathCalculation.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerCriticalPathCalculation_RunWorkerCompleted);
            backgroundWorkerCriticalPathCalculation.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerCriticalPathCalculation_ProgressChanged);

            Globals.Log.WriteLogLine(LogType.Informational, "Initializing Worker threads");

            if (fromProjectToolbar)
            {
                if (haveActiveTask)
                {
                    radioButtonListStep2.SelectedIndex = 2;
                }
            }

            // The UI state is written back into settings before the worker starts, because DoWork
            // reads these flags and dates. A picker with no value is stored as the current time.
            settings.LongestPathUseBaseline = checkBoxStep3_1.IsChecked == true;
            settings.LongestPathShowOnePath = checkBoxStep3_2.IsChecked == true;

            settings.LongestPathStartDate = dateTimePickerStep1.Value == null ? DateTime.Now : (DateTime)dateTimePickerStep1.Value;
            settings.LongestPathEndDate = dateTimePickerStep2.Value == null ? DateTime.Now : (DateTime)dateTimePickerStep2.Value;
            settings.LongestPathUseProjectStart = radioButtonListStep1.SelectedIndex == 0;
            settings.LongestPathUseProjectEnd = radioButtonListStep2.SelectedIndex == 0;
            settings.LongestPathUseSelectedTask = radioButtonListStep2.SelectedIndex == 2;

            animatedProgressBar1.Value = 5;

            textBoxProgress.AppendText(DateTime.Now + "\r\n");
            textBoxProgress.AppendText("Calculating . . .\r\n");
            textBoxProgress.ScrollToEnd();

            // The Calculate button becomes Cancel by swapping its Click handler.
            // ResetCalculateButton swaps it back when the run ends, whether it finished, was
            // cancelled or failed.
            buttonCalculate.Click -= new RoutedEventHandler(buttonCalculate_Click);
            buttonCalculate.Click += new RoutedEventHandler(buttonCalculate_ClickCancel);
            buttonCalculate.Content = "Cancel";

            LPSettings lpSettings = new LPSettings();
            lpSettings.ApplicationFolder = settings.ApplicationFolder;
            lpSettings.Settings = settings;
            // UseSettingsEndDate is true only for the second step 2 option. DoWork uses it to tell
            // a fixed end date apart from the selected-task option when project end is not chosen.
            lpSettings.UseSettingsEndDate = (radioButtonListStep2.SelectedIndex == 1);

            backgroundWorkerCriticalPathCalculation.RunWorkerAsync(lpSettings);
        }

        /// <summary>
        /// The bar runs from 5 at start to 100 at completion. This handler covers the 15–95 band,
        /// treating ProgressPercentage as the number of items still left. Example:
        /// TotalProcessCount 200 gives perNode round(80/200, 2) = 0.4; with 50 left, 150 are done,
        /// 150 × 0.4 = 60, and the bar reads 75.
        /// </summary>
        void backgroundWorkerCriticalPathCalculation_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!backgroundWorkerCriticalPathCalculation.CancellationPending && !cancelling)
            {
                double progressRange = 80;

                int total = cp.TotalProcessCount;
                double perNode = Math.Round(progressRange / total, 2);

                int nodesLeft = e.ProgressPercentage;
                int nodesDone = total - nodesLeft;
                double doneProgress = nodesDone * perNode;

                animatedProgressBar1.Value = 15 + doneProgress;


                // UserState carries a status line from the calculation, which is appended to the
                // log box.
                textBoxProgress.AppendText(e.UserState.ToString() + "\r\n");
                textBoxProgress.ScrollToEnd();
            }
        }

        /// <summary>
        /// The cancel handler is removed after the calculate handler is added back, so the button
        /// never runs both handlers on one click.
        /// </summary>
        private void ResetCalculateButton()
        {
            buttonCalculate.Content = "Calculate";
            buttonCalculate.Click += new RoutedEventHandler(buttonCalculate_Click);
            buttonCalculate.Click -= new RoutedEventHandler(buttonCalculate_ClickCancel);
        }

        void backgroundWorkerCriticalPathCalculation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            try
            {
                // Both e.Cancelled and CancellationPending are checked, since StopImmediately may
                // end the run without the first flag being set.
                if (!e.Cancelled && !backgroundWorkerCriticalPathCalculation.CancellationPending)
                {
                    int rc = Convert.ToInt32(e.Result);

                    animatedProgressBar1.Value = 100;

                    long total = cp.TotalPaths;

                    // A result of -1 from calculatePath means no paths were produced, and
                    // cp.CalcError holds the reason shown to the user.
                    if (rc == -1)
                    {
                        textBoxProgress.AppendText("0 paths calculated." + "\r\n");
                        textBoxProgress.AppendText(cp.CalcError);
                        textBoxProgress.ScrollToEnd();
                    }
                    else
                    {
                        string addS = "";
                        // Gives "Found 1 path." for one path and "Found 1,234 paths." otherwise.
                        // The format {0:#,#} adds thousands separators.
                        if (total != 1)
                            addS = "s";
                        textBoxProgress.AppendText("Found " + String.Format("{0:#,#}", (total)) + " path" + addS + "." + "\r\n");
                        textBoxProgress.ScrollToEnd();

                        // Reports are built only for fewer than 1000 tied paths. For larger counts
                        // the user is asked to rerun with only one path shown, and paths keeps its
                        // earlier value.
                        if (total < 1000)
                        {
                            paths = cp.CriticalPaths;

                            String fullpath = buildReport(settings.LongestPathShowOnePath);

                            // If writeFile fails it returns an empty string. Constructing a Uri
                            // from that throws, and the catch below then shows "Error
                            // encountered".
                            WebBrowserResults.Navigate(new Uri(fullpath));

                            buttonPrint.IsEnabled = true;
                            buttonCopyToClipboard.IsEnabled = true;

                            textBoxProgress.AppendText(DateTime.Now + "\r\n");
                            textBoxProgress.ScrollToEnd();
                        }
                        else
                        {
                            textBoxProgress.AppendText(DateTime.Now + "\r\n");
                            textBoxProgress.ScrollToEnd();

                            String was = "were";
                            if (total == 1)
                                was = "was";

                            string str = "There " + was + " " + String.Format("{0:#,#}", (total)) + " path" + addS + " that were tied for the longest path." + "\r\n";
                            str = str + "Please recalculate with the \"Show One Path Only\" option checked.";
                            System.Windows.MessageBox.Show(str);
                        }
                    }
                }
                else
                {
                    textBoxProgress.AppendText("Cancelled\r\n");
                    textBoxProgress.ScrollToEnd();

                    animatedProgressBar1.Value = 0;
                    // Navigating to a null Uri clears the results view.
                    // WebBrowserResults_Navigating lets a null Uri through so this reset can
                    // happen.
                    WebBrowserResults.Navigate((Uri)null);
                }

                ResetCalculateButton();
            }
            catch (Exception)
            {
                textBoxProgress.AppendText("Error encountered\r\n");
                textBoxProgress.ScrollToEnd();

                animatedProgressBar1.Value = 0;
                WebBrowserResults.Navigate((Uri)null);
                ResetCalculateButton();
            }
        }

        /// <summary>
        /// Runs on the worker thread. It opens its own Application through LaunchProject and builds
        /// cp on that application's active project, passing the worker so the calculation can
        /// report progress.
        /// </summary>
        void backgroundWorkerCriticalPathCalculation_DoWork(object sender, DoWorkEventArgs e)
        {
            LPSettings lpSettings = e.Argument as LPSettings;

            PCUtil util = new PCUtil();
            Application hiddenApp = util.LaunchProject();

            cp = new CriticalPath(hiddenApp.ActiveProject, lpSettings.ApplicationFolder, backgroundWorkerCriticalPathCalculation);

            DateTime StartDate;
            DateTime EndDate;

            // The start is either the project's start or the saved date. Which one depends on the
            // flags that calculate wrote from the UI.
            if (lpSettings.Settings.LongestPathUseProjectStart)
            {
                StartDate = Convert.ToDateTime(hiddenApp.ActiveProject.Start);
            }
            else
            {
                StartDate = lpSettings.Settings.LongestPathStartDate;
            }


            
            Task selectedTask = null;
            // The end is the project finish, the saved date, or the finish of the task whose
            // UniqueID was captured at load time. EndDate starts at DateTime.MaxValue in case that
            // task is not found.
            if (lpSettings.Settings.LongestPathUseProjectEnd)
            {
                EndDate = (DateTime)hiddenApp.ActiveProject.Finish;
            }
            else if (lpSettings.UseSettingsEndDate)
            {
                EndDate = lpSettings.Settings.LongestPathEndDate;
            }
            else
            {
                EndDate = DateTime.MaxValue;
                
                if (activeUniqueId != -1)
                {
                    foreach (Task task in hiddenApp.ActiveProject.Tasks)
                    {
                        if (task.UniqueID == activeUniqueId)
                        {
                            selectedTask = task;
                            EndDate = (DateTime)selectedTask.Finish;
                            break;
                        }
                    }
                }
            }
            
            // These two flags are read from the window's settings field, not from lpSettings, but
            // both refer to the same object that calculate filled.
            cp.ShowOnePath = settings.LongestPathShowOnePath;
            cp.UseBaseline = settings.LongestPathUseBaseline;

            // These calls act on the window's app rather than hiddenApp.
            app.SelectAll();
            ProjectUtils.TryShowAllTasks(app);

            // In selected-task mode the task itself is passed to calculatePath. Otherwise the
            // computed end date is passed. The returned value becomes e.Result, which
            // RunWorkerCompleted turns into an int.
            if (settings.LongestPathUseSelectedTask)
            {
                e.Result = cp.calculatePath(StartDate, selectedTask);
            }
            else
            {
                e.Result = cp.calculatePath(StartDate, EndDate);
            }
        }

        /// <summary>
        /// Public entry for starting a run aimed at the selected task. It passes true so calculate
        /// switches step 2 to the selected-task option when one is available.
        /// </summary>
        public void calculateToTask()
        {
            calculate(true);
        }

        /// <summary>
        /// Builds the HTML results page from paths and cp. Each path gets a heading and a table of
        /// its tasks, and the page is written to disk through writeFile. Returns the file path to
        /// navigate to, or an empty string if writing failed.
        /// </summary>
        private string buildReport(bool showOnePath)
        {
            StringBuilder sb = new StringBuilder();
            string rundate = DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString();

            sb.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            sb.AppendLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
            sb.AppendLine("<head>");
            sb.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
            sb.AppendLine("<title>Belrovel Project Analyzer - Trace Tool</title>");
            sb.AppendLine("<script type=\"text/javascript\"> ");
            // printPage and copy_to_clipboard are the script functions that buttonPrint_Click and
            // buttonCopyToClipboard_Click call through InvokeScript.
            sb.AppendLine("function printPage() { window.print(); } ");
            sb.AppendLine("function copy_to_clipboard() ");
            sb.AppendLine("{ ");
            sb.AppendLine("document.execCommand(\"SelectAll\") ");
            sb.AppendLine("document.execCommand(\"Copy\") ");
            sb.AppendLine("document.execCommand(\"Unselect\") ");
            sb.AppendLine("} ");
            sb.AppendLine("</script> ");
            sb.AppendLine("<style type=\"text/css\"> ");
            sb.AppendLine("<!-- ");
            sb.AppendLine("body  {font: 80% Verdana, Arial, Helvetica, sans-serif; background: white; margin: 0; padding: 0; text-align: center; color: #000000;}");
            sb.AppendLine(".twoColElsLtHdr #container { width: 51em; background: #FFFFFF; margin: 0 auto; border: 1px solid #000000; text-align: left;} ");
            sb.AppendLine(".twoColElsLtHdr #header { background: #DDDDDD; padding: 0 10px; } ");
            sb.AppendLine(".twoColElsLtHdr #header h1 { margin: 0; padding: 10px 0; }");
            sb.AppendLine(".twoColElsLtHdr #mainContent {margin: 0 1em 0 1em; } ");
            sb.AppendLine("--> ");
            sb.AppendLine("</style>");
            sb.AppendLine("<!-- saved from url=(0014)about:internet -->");
            sb.AppendLine("</head>");
            sb.AppendLine("<body class=\"twoColElsLtHdr\">");
            sb.AppendLine("<div id=\"container\">");
            sb.AppendLine(" <div id=\"header\"><h1>Trace Tool</h1></div>");
            sb.AppendLine("<div id=\"mainContent\">");
            sb.AppendLine("<h2>Results</h2>");
            sb.AppendLine("<p>Date: <strong>" + rundate + "</strong><br />Project: <strong>" + System.Net.WebUtility.HtmlEncode(app.ActiveProject.Name) + "</strong></p>");
            // The path count shows every path found, even when showOnePath limits the tables to
            // the first one.
            sb.AppendLine("<p>Paths Found: <strong>" + paths.Count + "</strong>");

            float pathLength = cp.LongestPathLengthInDays;
            sb.AppendLine("<br />Duration of Longest Path: <strong>" + pathLength.ToString("f2") + "</strong>");
            if (showOnePath)
            {
                sb.AppendLine("<p>(Only showing first path)");
            }
            sb.AppendLine("</p>");

            int pathNum = 1;
            foreach (List<string> path in paths)
            {
                var result = cp.taskListFromPath(path);

                string plural = "";

                if (result.Count == 1)
                {
                    plural = "";
                }
                else
                {
                    plural = "s";
                }

                if (result.Count > 0)
                {
                    // The link target is a data: URI ending in the path number.
                    // WebBrowserResults_Navigating reads the number after the 29-character prefix
                    // "data:text/html;charset=utf-8,", so this prefix must stay exactly as
                    // written. A path with no tasks gets plain text instead of a link.
                    sb.AppendLine("<p><strong>Path #" + pathNum + ":</strong>  <a href=\"data:text/html;charset=utf-8," + pathNum + "\">" + result.Count + " task" + plural + "</a></p>");
                }
                else
                {
                    sb.AppendLine("<p><strong>Path #" + pathNum + ":</strong>  " + result.Count + " task" + plural + "</p>");
                }

                sb.AppendLine("<table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Project</strong></td>");
                sb.AppendLine("<td><strong>ID</strong></td>");
                sb.AppendLine("<td><strong>UID</strong></td>");
                sb.AppendLine("<td><strong>Name</strong></td>");
                sb.AppendLine("<td><strong>Duration</strong></td>");
                sb.AppendLine("</tr>");

                // The default of 8 hours per day is kept if reading HoursPerDay from the active
                // project throws.
                double hoursPerDay = 8;

                try
                {
                    hoursPerDay = app.ActiveProject.HoursPerDay;
                }
                catch (Exception)
                {
                }

                double totalDays = 0;
                foreach (var task in result)
                {
                    double days = cp.getDuration(task.UniqueID.ToString());

                    // The value from getDuration is divided by hoursPerDay × 60. Example: 960 with
                    // 8 hours per day gives 960 / 480 = 2.00.
                    days /= hoursPerDay * 60;

                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(task.Project) + "</td>");
                    sb.AppendLine("<td>" + task.ID + "</td>");
                    sb.AppendLine("<td>" + task.UniqueID + "</td>");
                    sb.AppendLine("<td>" + System.Net.WebUtility.HtmlEncode(task.Name) + "</td>");
                    sb.AppendLine("<td>" + days.ToString("n2") + "</td>");
                    sb.AppendLine("</tr>");

                    totalDays += days;
                }

                sb.AppendLine("</table>");

                // With showOnePath, the loop stops after the first table, so pathNum never passes
                // 1.
                if (showOnePath)
                {
                    break;
                }
                pathNum++;
            }
            sb.AppendLine("<br/>");
            sb.AppendLine("</div>");
            sb.AppendLine("</div>");
            sb.AppendLine("</BODY>");
            sb.AppendLine("</HTML>");

            return writeFile(sb.ToString(), settings.ApplicationFolder, settings.ApplicationTitle);
        }

        /// <summary>
        /// Writes the page to longestpath.html in dataFolder, overwriting any earlier report. On
        /// failure to open or write, it shows a message box titled appTitle and returns an empty
        /// string. Otherwise it returns the full path. The writer is closed in the finally block
        /// whether or not the write succeeded.
        /// </summary>
        static private string writeFile(string html, String dataFolder, string appTitle)
        {
            String fullpath = dataFolder + "\\longestpath.html";

            StreamWriter streamWriter;
            try
            {
                streamWriter = new StreamWriter(fullpath);
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("Could not create or open the trace results file.", appTitle);
                return "";
            }

            try
            {
                streamWriter.WriteLine(html);
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("Could not write to the trace results file.", appTitle);
                return "";
            }
            finally
            {
                streamWriter.Close();
            }

            return fullpath;
        }

        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Help failures are only logged to the window's log and are not shown to the user.
                string helpName = Win32Helper.GetLocalPath("help\\tools\\longestpath\\default.htm");
                System.Windows.Forms.Help.ShowHelp(null, helpName);
            }
            catch (Exception ex)
            {
                log.WriteLogLine(LogType.Error, "Exception in ButtonHelp_Click");
                log.WriteLogLine(LogType.Error, ex.Message);
                log.WriteLogLine(LogType.Error, ex.StackTrace);
            }
        }

        /// <summary>
        /// Decides which navigations the results browser may perform. A null Uri, used to clear the
        /// view, is allowed. Non-data URIs are allowed only when they end in .html, which covers
        /// the report file. Data links from path headings are always cancelled and turned into a
        /// call to filter.
        /// </summary>
        private void WebBrowserResults_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            if (e.Uri == null)
            {
                e.Cancel = false;
                return;
            }

            Uri uri = e.Uri;
            string uriString = uri.OriginalString;

            if (!uriString.StartsWith("data"))
            {
                if (!uriString.EndsWith(".html"))
                    e.Cancel = true;
            }

            if (!uriString.StartsWith("data"))
            {
                return;
            }

            // Example: "data:text/html;charset=utf-8,3" yields "3", so path 3 is marked.
            // Int32.Parse throws if anything but digits follows the prefix.
            String pathNumberInStr = uriString.Substring(29);
            int pathNumber = Int32.Parse(pathNumberInStr);

            // Marking is skipped while a calculation is running, since paths and cp may be
            // replaced by that run.
            if (!backgroundWorkerCriticalPathCalculation.IsBusy)
                filter(pathNumber);

            e.Cancel = true;
        }

        /// <summary>
        /// Marks the tasks of one path in the active project and shows only those tasks. Automatic
        /// calculation is turned off while Marked flags change, and turned back on in the finally
        /// block only if it was automatic before. Every task outside subprojects is unmarked first,
        /// so only the chosen path stays marked.
        /// </summary>
        void filter(int pathNum)
        {
            this.Cursor = Cursors.Wait;

            List<ErrorTasks> error_list = new List<ErrorTasks>();

            PjCalculation savedCal = ProjectUtils.GetCalculationSetting(app);

            try
            {                
                ProjectUtils.ToggleAutoCalculation(app, false);

                foreach (Task task in app.ActiveProject.Tasks)
                {
                    if (task != null && task.Subproject.Length <= 0)
                    {
                        try
                        {
                            task.Marked = false;
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }

                // pathNum is one-based, so link number 1 selects paths[0].
                List<string> path = paths[pathNum - 1];
                var tasksToMark = cp.taskListFromPath(path);

                foreach (Task task in tasksToMark)
                {
                    if (task != null && task.Subproject.Length <= 0)
                    {
                        try
                        {
                            task.Marked = true;
                        }
                        catch (COMException)
                        {
                            // Tasks whose Marked flag cannot be set are collected and shown
                            // together in ErrorMarkingForm once marking is done.
                            error_list.Add(new ErrorTasks(task.UniqueID, task.Project, task.Name));
                        }
                    }
                }

                OfficeUtils.ForceProjectToForeground(app);
            }
            finally
            {
                if (savedCal == PjCalculation.pjAutomatic)
                {
                    ProjectUtils.ToggleAutoCalculation(app, true);
                }
            }

            if (error_list.Count > 0)
            {
                ErrorMarkingForm error = new ErrorMarkingForm(error_list);
                error.ShowDialog();
            }

            RunMarkedTaskFilter();
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Applies a filter named "SPA: Marked Tasks". The first attempt ignores any exception, for
        /// example when the filter is missing. The filter is then created if needed, showing tasks
        /// whose Marked field equals 1, and applied again.
        /// </summary>
        void RunMarkedTaskFilter()
        {
            string filter_name = "SPA: Marked Tasks";

            try
            {
                app.FilterApply(filter_name, false, "", "");
            }
            catch (Exception) 
            {
            }

            if (!ProjectUtils.FilterExists(app, filter_name))
            {
                app.FilterEdit(filter_name, true, true, true, false, "", "Marked", "", "equals", 1, "And", false, false);
            }

            app.FilterApply(filter_name, false, "", "");
        }

        private void buttonPrint_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserResults.InvokeScript("printPage");
        }

        private void buttonCopyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserResults.InvokeScript("copy_to_clipboard");
        }

        /// <summary>
        /// Replaces the saved recent-file list with the control's current history and saves the
        /// settings, so Window_Loaded shows the same list next time.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {            
            Settings.Default.LongestPathMRU.Clear();
            foreach (string item in fileHistoryControl.FileNameHistory)
                Settings.Default.LongestPathMRU.Add(item);
            Settings.Default.Save();
        }

        /// <summary>
        /// Calculate is enabled only when a file name is selected and that file exists on disk.
        /// </summary>
        private void fileHistoryControl_FileSelectionChanged(object sender, RoutedEventArgs e)
        {
            buttonCalculate.IsEnabled = false;

            if (!string.IsNullOrEmpty(fileHistoryControl.SelectedFile))
            {
                buttonCalculate.IsEnabled = File.Exists(fileHistoryControl.SelectedFile);
            }
        }

        private void buttonSelectedTaskHelp_Click(object sender, RoutedEventArgs e)
        {
            // StaysOpen is set false after opening, so the popup closes when the user clicks
            // elsewhere. buttonWhatHelpClose_Click closes it explicitly.
            popupSelectedTaskHelp.Placement = PlacementMode.Relative;
            popupSelectedTaskHelp.PlacementTarget = this.buttonSelectedTaskHelp;
            popupSelectedTaskHelp.IsOpen = true;
            popupSelectedTaskHelp.StaysOpen = false;
        }

        private void buttonWhatHelpClose_Click(object sender, RoutedEventArgs e)
        {
            popupSelectedTaskHelp.IsOpen = false;
        }
    }
}
