/*
 * Drives a window that compares two schedules picked from most-recently-used lists, runs the
 * comparison on a background worker and shows the result as an HTML page in an embedded browser. A
 * Compare click stores both chosen projects and the identifier fields, then DoCompare fills the
 * shared tool field, with hadError recording any failure. The completion handler builds the report
 * only when the run was neither cancelled nor failed. DisplayResults writes the page to the app
 * data folder and loads it, and a summary link clicked in that page comes back through the
 * Navigating handler, which applies a task filter in schedule 1's task provider. The history lists
 * are read from application settings on load and written back on close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SPAInternal;
using System.Threading;
using SAL;
using SPAInternal.Objects;
using SPACommon;

namespace SPA.Tools
{
    /// <summary>
    /// Interaction logic for ScheduleCompare.xaml
    /// </summary>
    public partial class ScheduleCompare : Window
    {
        /// <summary>
        /// Created in Window_Loaded, so it is null until the window has loaded; in this window only
        /// the help handler writes to it, putting context, message and stack trace on separate
        /// lines.
        /// </summary>
        private SPLog log;
        /// <summary>
        /// Printed in the Report Details section, under each schedule, as that schedule's last
        /// modification date.
        /// </summary>
        private DateTime file1Access, file2Access;
        /// <summary>
        /// Holds the last comparison run. DoCompare replaces it on every run, and DisplayResults
        /// and filter read every task collection and key list from it, so report links act on
        /// whichever run last assigned it.
        /// </summary>
        private SPA.Tools.filecompare.ScheduleCompareTool tool;
        private string appDataFolder, appName;
        /// <summary>
        /// A new instance is made for each Compare click. The cancel handler checks and stops it,
        /// and DoCompare hands it to the comparison tool, so it must be assigned before
        /// RunWorkerAsync starts the run.
        /// </summary>
        private BackgroundWorkerEx backgroundWorker;
        /// <summary>
        /// Set by the first Cancel click so that further clicks during the same run do nothing;
        /// cleared again at the start of every Compare.
        /// </summary>
        private bool cancelling = false;
        /// <summary>
        /// Written by DoCompare during the run and read by the completion handler; true means a
        /// message has already been shown and no report may be built from the tool's contents.
        /// </summary>
        private bool hadError = false;
        /// <summary>
        /// Converted from the two selected history entries when Compare is clicked. Selection
        /// changes made later do not reach the running compare, the names printed in the report, or
        /// the provider that filter uses.
        /// </summary>
        private ProjectSetItem project1;
        private ProjectSetItem project2;

        /// <summary>
        /// Owner is set to the application's main window before InitializeComponent so the XAML's
        /// CenterOwner startup location has a window to center on. appDataFolder is where the log
        /// and the report file are written.
        /// </summary>
        public ScheduleCompare(string appDataFolder, string appName)
        {
            this.appDataFolder = appDataFolder;
            this.appName = appName;
            this.Owner = Application.Current.MainWindow;
            InitializeComponent();
        }

        /// <summary>
        /// Sets up everything that needs loaded controls and settings. The selection handlers are
        /// attached before LoadMRU, so any selection the history controls raise while filling their
        /// lists still reaches UpdateCompareButton.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            log = new SPLog(appDataFolder, "schedulecompare.log", LogType.Verbose);
            
            // All three actions start disabled: Compare waits until both sides have a selected
            // project, and Print and Copy wait until DisplayResults has written and loaded a
            // report.
            buttonCompare.IsEnabled = false;
            buttonPrint.IsEnabled = false;
            buttonCopyToClipboard.IsEnabled = false;

            

            // Add these values as they pertain to a unique identifier
            List<CriteriaFieldType> uniqueFieldComboBoxValues = new List<CriteriaFieldType>();
            // UniqueID comes first, followed by the user-definable Text and Number fields, so
            // tasks can be matched on their built-in unique ID or on a custom text or number field
            // chosen for each schedule.
            uniqueFieldComboBoxValues.Add(CriteriaFieldType.UniqueID);
            uniqueFieldComboBoxValues.AddRange(ProjectUtils.GetUserDefinableFieldsOfFieldType("Text"));
            uniqueFieldComboBoxValues.AddRange(ProjectUtils.GetUserDefinableFieldsOfFieldType("Number"));

            // Both combo boxes share one list instance. With no SelectedValuePath, SelectedValue
            // is the item itself, which is why an enum value can be assigned below and cast
            // straight back to CriteriaFieldType later.
            comboBoxFile1.ItemsSource = uniqueFieldComboBoxValues;
            comboBoxFile2.ItemsSource = uniqueFieldComboBoxValues;

            // Both sides default to UniqueID, so the casts in buttonCompare_Click, DisplayResults
            // and filter find a value even if the user never opens the combo boxes.
            comboBoxFile1.SelectedValue = CriteriaFieldType.UniqueID;
            comboBoxFile2.SelectedValue = CriteriaFieldType.UniqueID;

            // A null history list would make the HistoryItems reads below throw, so an empty list
            // is put in its place; these lists are replaced by new ones in Window_Closing.
            if (Properties.Settings.Default.CompareHistory1 == null)
            {
                Properties.Settings.Default.CompareHistory1 = new ProjectHistoryList();
            }

            if (Properties.Settings.Default.CompareHistory2 == null)
            {
                Properties.Settings.Default.CompareHistory2 = new ProjectHistoryList();
            }


            // Any selection change on either side re-evaluates whether Compare can be enabled.
            projectHistoryControlLeft.SelectedItemChanged += new EventHandler<EventArgs>(projectHistoryControlLeft_SelectedItemChanged);
            projectHistoryControlRight.SelectedItemChanged += new EventHandler<EventArgs>(projectHistoryControlRight_SelectedItemChanged);

            // Each control is filled from its own stored list, so the left and right sides keep
            // separate histories between sessions.
            projectHistoryControlLeft.LoadMRU(Properties.Settings.Default.CompareHistory1.HistoryItems);
            projectHistoryControlRight.LoadMRU(Properties.Settings.Default.CompareHistory2.HistoryItems);


            this.Activate();
        }

        private void projectHistoryControlRight_SelectedItemChanged(object sender, EventArgs e)
        {
            UpdateCompareButton();
        }

        private void projectHistoryControlLeft_SelectedItemChanged(object sender, EventArgs e)
        {
            UpdateCompareButton();
        }

        /// <summary>
        /// Opens the local help page through Windows Forms help. Any exception is caught and logged
        /// with message and stack trace, so a help failure never ends the window.
        /// </summary>
        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string helpFileName = Win32Helper.GetLocalPath(@"help\tools\scheduleCompare\default.htm");
                System.Windows.Forms.Help.ShowHelp(null, helpFileName);
            }
            catch (Exception ex)
            {
                log.WriteLogLine(LogType.Error, "Exception in ButtonHelp_Click");
                log.WriteLogLine(LogType.Error, ex.Message);
                log.WriteLogLine(LogType.Error, ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts one comparison run. It re-checks both selections, resets the progress bar and the
        /// flags, turns Compare into Cancel by swapping the button's Click handler, and starts a
        /// new worker; the completion handler reverses the swap, so after each run the button is
        /// back on its Compare handler.
        /// </summary>
        private void buttonCompare_Click(object sender, RoutedEventArgs e)
        {
            if (!ReadyForCompare())
                return;

            // The bar goes back to 0 here only; the progress handler ignores reports of 0, so
            // nothing else can move it back during a run.
            animatedProgressBar1.Value = 0;
            this.animatedProgressBar1.IsEnabled = true;

            // The handler is removed before the cancel handler is added, so a click during the run
            // goes only to buttonCancelCompare_Click; the label follows the attached handler.
            buttonCompare.Click -= buttonCompare_Click;
            buttonCompare.Click += buttonCancelCompare_Click;
            buttonCompare.Content = "Cancel";
            // Both flags are reset for the new run; a true value left from an earlier run would
            // block cancelling or hide the new report.
            cancelling = false;

            hadError = false;

            var p1 = projectHistoryControlLeft.SelectedProject;
            var p2 = projectHistoryControlRight.SelectedProject;

            // The selected history entries are converted once and kept in fields, because
            // DoCompare, the report details and the filter all use these same two projects.
            project1 = p1.ToProjectSetItem();
            project2 = p2.ToProjectSetItem();
            file1Access = File.GetLastWriteTime(p1.ProjectIdentifier);
            file2Access = File.GetLastWriteTime(p2.ProjectIdentifier);

            // A new worker is built for each run, so handlers from an earlier run are never
            // attached to it; progress and completion go to this window's handlers.
            backgroundWorker = new BackgroundWorkerEx();
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);

            // The identifier fields are read from the combo boxes here and passed as the worker
            // argument, so DoWork reads no controls. DisplayResults and filter read the combo
            // boxes again when they run, so a field changed after Compare is the one those two
            // use.
            ScheduleCompareSettings settings = new ScheduleCompareSettings();
            settings.UniqueFieldType1 = (CriteriaFieldType)comboBoxFile1.SelectedValue; 
            settings.UniqueFieldType2 = (CriteriaFieldType)comboBoxFile2.SelectedValue;  

            // RunWorkerAsync returns at once; the work happens in backgroundWorker_DoWork and ends
            // in backgroundWorker_RunWorkerCompleted.
            backgroundWorker.RunWorkerAsync(settings);

        }

        /// <summary>
        /// Requests a stop at most once per run: the worker must still be busy, no cancellation may
        /// be pending, and this handler must not have fired since the run began.
        /// </summary>
        private void buttonCancelCompare_Click(object sender, RoutedEventArgs e)
        {
            if (backgroundWorker.IsBusy && !backgroundWorker.CancellationPending && !cancelling)
            {
                cancelling = true;
                // This message goes to the application-wide log, not to this window's
                // schedulecompare.log.
                Globals.Log.WriteLogLine(LogType.Informational, "Cancel clicked during Schedule Compare");
                backgroundWorker.StopImmediately();
            }
        }

        /// <summary>
        /// Reports of zero or less are ignored, so the bar never drops back during a run; any
        /// positive percentage replaces the current value.
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage > 0)
                animatedProgressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs when the worker ends, whether it finished, was cancelled or failed. Only a run that
        /// was neither cancelled nor flagged by DoCompare builds a report; otherwise the browser is
        /// cleared and the bar disabled. In every case the bar is set to 100 and the button goes
        /// back to Compare.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled && !hadError)
            {
                DisplayResults();
            }
            else
            {
                // Navigating to a null Uri blanks the browser, so an old report is not left on
                // screen after a failed or cancelled run; WebBrowserResults_Navigating lets a null
                // Uri through rather than treating it as a filter link.
                this.WebBrowserResults.Navigate((Uri)null);
                animatedProgressBar1.IsEnabled = false;
            }

            animatedProgressBar1.Value = 100;
            // Adding before removing mirrors the swap in buttonCompare_Click; the next click goes
            // to buttonCompare_Click again and the label reads Compare.
            buttonCompare.Click += buttonCompare_Click;
            buttonCompare.Click -= buttonCancelCompare_Click;
            buttonCompare.Content = "Compare";
        }

        /// <summary>
        /// Unwraps the settings built by the Compare click. The as-cast gives null for any other
        /// argument type, and DoCompare would then fail reading its fields inside its try block,
        /// which sets hadError and shows a message.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            
            var settings = e.Argument as ScheduleCompareSettings;

            DoCompare(settings);
        }

        /// <summary>
        /// Calls the printPage function that DisplayResults embeds in the report, which opens the
        /// browser's print dialog through window.print; the button is enabled only after a report
        /// has loaded.
        /// </summary>
        private void buttonPrint_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserResults.InvokeScript("printPage");
        }

        /// <summary>
        /// Returns true only when both history controls have a selected project; nothing else is
        /// checked, and both the Compare click and UpdateCompareButton rely on it.
        /// </summary>
        private bool ReadyForCompare()
        {
            if (projectHistoryControlLeft.SelectedProject == null || projectHistoryControlRight.SelectedProject == null)
            {
                return false;
            }

            return true;
        }

        private void UpdateCompareButton()
        {
            // Keeps the Compare button's enabled state in step with ReadyForCompare after every
            // selection change.
            buttonCompare.IsEnabled = ReadyForCompare();
        }

        /// <summary>
        /// Builds a new comparison tool over the two stored projects and the chosen identifier
        /// fields, then runs Calculate. A false result or any exception sets hadError and shows a
        /// message, which stops the completion handler from building a report from partial results;
        /// a ThreadAbortException is caught without setting hadError or showing anything.
        /// </summary>
        private void DoCompare(ScheduleCompareSettings scSettings)
        {
            try
            {
                // The tool field is replaced before Calculate runs, so after a failed run it holds
                // the failed tool, not the last successful one.
                tool = new filecompare.ScheduleCompareTool(project1, project2, scSettings.UniqueFieldType1, scSettings.UniqueFieldType2, backgroundWorker);
                if (!tool.Calculate())
                {
                    // The flag is set before the message box, so the completion handler already
                    // sees it as failed when it runs.
                    hadError = true;
                    MessageBox.Show(tool.LastError);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                //Ignore
            }
            catch (Exception ex)
            {
                hadError = true;
                MessageBox.Show("An error occurred during comparison: " + ex.ToFormattedExceptionString());
            }
        }

        /// <summary>
        /// Renders the tool's results as one XHTML page: a sidebar of links to non-empty sections,
        /// report details, a summary table with one row per category, then a detail table for each
        /// non-empty category. The page is written to schedulecompare.html in the app data folder,
        /// replacing any earlier report, and then loaded into the browser; Print and Copy are
        /// enabled only after the write succeeds.
        /// </summary>
        private void DisplayResults()
        {
            this.Activate();
            // Schedule 2's field labels every task that exists in schedule 2, including all
            // matched tasks; schedule 1's field is used only for the removed tasks.
            CriteriaFieldType p1FieldType = (CriteriaFieldType)comboBoxFile1.SelectedValue;                    
            CriteriaFieldType p2FieldType = (CriteriaFieldType)comboBoxFile2.SelectedValue;                    
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            sb.AppendLine("<html xmlns=\"http://www.w3.org/1999/xhtml\">");
            sb.AppendLine("<head>");
            sb.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
            sb.AppendLine("<title>Belrovel Project Analyzer - Schedule Comparison Tool</title>");
            
            // printPage and copy_to_clipboard are the names that buttonPrint_Click and
            // buttonCopyToClipboard_Click invoke through InvokeScript, so renaming a function here
            // breaks its button.
            sb.AppendLine("<script type=\"text/javascript\"> ");
            sb.AppendLine("function printPage() { window.print(); } ");

            // Selecting the whole document before Copy puts the entire report on the clipboard,
            // whatever the user had selected; Unselect then clears the selection again.
            sb.AppendLine("function copy_to_clipboard() ");
            sb.AppendLine("{ ");
            sb.AppendLine("document.execCommand(\"SelectAll\") "); 
            sb.AppendLine("document.execCommand(\"Copy\") "); 
            sb.AppendLine("document.execCommand(\"Unselect\") "); 
            sb.AppendLine("} ");

            sb.AppendLine("</script> ");

            // The HTML comment markers around the CSS are the old idiom for hiding style text from
            // browsers that do not understand style elements; the twoColElsLtHdr rules lay out a
            // fixed 60em container with a floated 18em sidebar.
            sb.AppendLine("<style type=\"text/css\"> ");
            sb.AppendLine("<!-- ");
            sb.AppendLine("body  {font: 80% Verdana, Arial, Helvetica, sans-serif; background: white; margin: 0; padding: 0; text-align: center; color: #000000;}");
            sb.AppendLine(".twoColElsLtHdr #container { width: 60em; background: #FFFFFF; margin: 0 auto; border: 1px solid #000000; text-align: left;} ");
            sb.AppendLine(".twoColElsLtHdr #header { background: #DDDDDD; padding: 0 10px; } ");
            sb.AppendLine(".twoColElsLtHdr #header h1 { margin: 0; padding: 10px 0; }");
            sb.AppendLine(".twoColElsLtHdr #sidebar1 {	float: left; width: 18em; background: #EBEBEB; padding: 15px 0; }");
            sb.AppendLine(".twoColElsLtHdr #sidebar1 h3, .twoColElsLtHdr #sidebar1 p {	margin-left: 10px; margin-right: 10px;}");
            // The 19em left margin is the sidebar's 18em width plus a gap, so the main column sits
            // beside the floated sidebar instead of under it.
            sb.AppendLine(".twoColElsLtHdr #mainContent {margin: 0 1.5em 0 19em; } ");
            sb.AppendLine(".twoColElsLtHdr #footer { padding: 0 10px; background:#DDDDDD;} ");
            sb.AppendLine(".twoColElsLtHdr #footer p {	margin: 0; padding: 10px 0; }");
            sb.AppendLine(".fltrt { float: right;	margin-left: 8px;}");
            sb.AppendLine(".fltlft { float: left;	margin-right: 8px;}");
            sb.AppendLine(".clearfloat { clear:both; height:0; font-size: 1px; line-height: 0px;}");
            sb.AppendLine(".style1 {color: #FF0000;font-weight: bold;}");
            sb.AppendLine(".style2 {color: #990000}");
            sb.AppendLine(".noncompliant {color: red; font-weight: bold; }");
            sb.AppendLine(".compliant {color: DarkGreen; font-weight: bold; }");
            
            
            sb.AppendLine("--> ");
            sb.AppendLine("</style>");
            // This is Internet Explorer's Mark of the Web, and the WPF WebBrowser hosts Internet
            // Explorer: it places the local report in the Internet zone so its script can run
            // without the local-file active content block. 0014 is the length of about:internet.
            sb.AppendLine("<!-- saved from url=(0014)about:internet -->");
            sb.AppendLine("</head>");
            // The body class scopes every twoColElsLtHdr rule above; without it the container,
            // header and sidebar lose their layout.
            sb.AppendLine("<body class=\"twoColElsLtHdr\">");
            sb.AppendLine("<div id=\"container\">");
            sb.AppendLine(" <div id=\"header\"><h1>Schedule Comparison Tool</h1></div>");
            // Each sidebar link appears only when its category has entries, under the same
            // condition as the matching detail section below, so every link has an anchor to jump
            // to; anchor names must match these href values exactly.
            sb.AppendLine("<div id=\"sidebar1\"><h3>Contents</h3>");
            sb.AppendLine("<p><a href=\"#details\">Report Details</a></p>");
            sb.AppendLine("<p><a href=\"#summary\">Summary</a></p>");
            if (tool.AddedTasks.Count > 0)
                sb.AppendLine("<p><a href=\"#added\">Added</a></p>");
            if (tool.RemovedTasks.Count > 0)
                sb.AppendLine("<p><a href=\"#removed\">Removed</a></p>");
            if (tool.DidNotStartKeys.Count > 0)
                sb.AppendLine("<p><a href=\"#didnotstart\">Should Have Started, Did Not</a></p>");
            if (tool.DidNotFinishKeys.Count > 0)
                sb.AppendLine("<p><a href=\"#didnotfinish\">Should Have Finished, Did Not</a></p>");
            if (tool.ShouldNotHaveStartedKeys.Count > 0)
                sb.AppendLine("<p><a href=\"#started\">Started, Should Not Have</a></p>");
            if (tool.ShouldNotHaveFinishedKeys.Count > 0)
                sb.AppendLine("<p><a href=\"#finished\">Finished, Should Not Have</a></p>");
            if (tool.StartChangedKeys.Count > 0)
                sb.AppendLine("<p><a href=\"#startchanged\">Start Date Changed</a></p>");
            if (tool.FinishChangedKeys.Count > 0)
                sb.AppendLine("<p><a href=\"#finishchanged\">Finish Date Changed</a></p>");
            if (tool.DurationChangedKeys.Count > 0)
                sb.AppendLine("<p><a href=\"#durationchanged\">Duration Changed</a></p>");
            if (tool.ResourceChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#resourcechanged\">Resource Changed</a></p>");
            if (tool.WorkHourChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#workchanged\">Work Changed</a></p>");
            if (tool.BaselineStartChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#baslinestartchanged\">Baseline Start Changed</a></p>");
            if (tool.BaselineFinishChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#baselinefinishchanged\">Baseline Finish Changed</a></p>");
            if (tool.BaselineCostChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#baselinecostchanged\">Baseline Cost Changed</a></p>");
            if (tool.BaselineDurationChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#baselinedurationchanged\">Baseline Duration Changed</a></p>");
            if (tool.PredecessorChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#predecessorchanged\">Predecessors Changed</a></p>");
            if (tool.SuccessorChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#successorchanged\">Successors Changed</a></p>");
            if (tool.ActualStartChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#actualstartchanged\">Actual Start Changed</a></p>");
            if (tool.ActualFinishChanges.Count > 0)
                sb.AppendLine("<p><a href=\"#actualfinishchanged\">Actual Finish Changed</a></p>");


            sb.AppendLine("</div>");
            sb.AppendLine("<div id=\"mainContent\">");


            sb.AppendLine("<a name=\"details\"></a>");
            sb.AppendLine("<h2>Report Details</h2>");
            // The report date comes from the local clock and uses the current culture's short date
            // format, as do all dates in the page.
            sb.AppendLine("<p>Date of Report: <strong>" + DateTime.Now.ToShortDateString() + "</strong></p>");
            // A status date equal to DateTime.MinValue counts as absent and prints N/A. Project
            // names go through HtmlText, so characters such as & or < in a name do not break the
            // markup.
            sb.AppendLine("<p>Schedule 1: <strong>" + HtmlText(project1.Name) + "</strong><br/>Status Date: <strong>" + (tool.Project1Information.StatusDate != DateTime.MinValue ? tool.Project1Information.StatusDate.ToShortDateString() : "N/A") +
                "</strong><br/>Project Last Modification Date: <strong>" + file1Access.ToShortDateString() + "</strong></p>");
            sb.AppendLine("<p>Schedule 2: <strong>" + HtmlText(project2.Name) + "</strong><br/>Status Date: <strong>" + (tool.Project2Information.StatusDate != DateTime.MinValue ? tool.Project2Information.StatusDate.ToShortDateString() : "N/A") +
                "</strong><br/>Project Last Modification Date: <strong>" + file2Access.ToShortDateString() + "</strong><br />Current Date: <strong>" + DateTime.Today.ToShortDateString() + "</strong></p>");
            // Builds the note naming the schedules without a status date: only schedule 1 missing
            // gives Schedule 1, only schedule 2 gives Schedule 2, and both give Schedule 1 and
            // Schedule 2.
            if (tool.Project1Information.StatusDate == DateTime.MinValue || tool.Project2Information.StatusDate == DateTime.MinValue)
            {
                string missingDateIn = "";
                
                if (tool.Project1Information.StatusDate == DateTime.MinValue)
                {
                    missingDateIn = "Schedule 1";
                }

                if (tool.Project2Information.StatusDate == DateTime.MinValue)
                {
                    if (missingDateIn.Length == 0)
                    {
                        missingDateIn = "Schedule 2";
                    }
                    else
                    {
                        missingDateIn += " and Schedule 2";
                    }
                }
                sb.AppendLine("<p><i>Note: " + missingDateIn + " did not have a status date. The date the file was last modified was used instead.</i></p>");
            }

            sb.AppendLine("<a name=\"summary\"></a>");
            sb.AppendLine("<h2>Summary</h2>");
            // The date printed is schedule 2's status date, or the current date when it has none.
            sb.AppendLine("<p><i>Note: The Status Date of the second schedule is used in comparisons. For example, \"Scheduled to Start\" includes tasks scheduled to start by " +
                (tool.Project2Information.StatusDate != DateTime.MinValue ? tool.Project2Information.StatusDate.ToShortDateString() : DateTime.Now.ToShortDateString()) + ".</i></p>");
            // One row per category, always present even when its count is zero. The Matched column
            // holds the count, and the two schedule columns describe what puts a task in that
            // category in each schedule.
            sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td><strong>Comparison</strong></td>");
            sb.AppendLine("<td><strong>Matched</strong></td>");
            sb.AppendLine("<td><strong>First Schedule</strong></td>");
            sb.AppendLine("<td><strong>Second Schedule</strong></td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Added</td>");
            // A non-zero count becomes a link to data:text/html;charset=utf-8, followed by a
            // category name. WebBrowserResults_Navigating cancels that navigation and passes the
            // name to filter, so each name here must equal one of the strings filter tests.
            if (tool.AddedTasks.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,AddedTasks\">" + tool.AddedTasks.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</td>");
            sb.AppendLine("<td valign=\"top\">Missing</td>");
            sb.AppendLine("<td valign=\"top\">Present</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Removed</td>");
            if (tool.RemovedTasks.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,RemovedTasks\">" + tool.RemovedTasks.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</td>");
            sb.AppendLine("<td valign=\"top\">Present</td>");
            sb.AppendLine("<td valign=\"top\">Missing</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Should Have Started, Did Not Start</td>");
            // The rows below follow the same pattern: a link only when the count is above zero,
            // with a data: suffix that must match a name in filter.
            if (tool.DidNotStartKeys.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,DidNotStart\">" + tool.DidNotStartKeys.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\">Scheduled to start</td>");
            sb.AppendLine("<td valign=\"top\">Had not started</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Should Have Finished, Did Not Finish</td>");
            if (tool.DidNotFinishKeys.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,DidNotFinish\">" + tool.DidNotFinishKeys.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\">Scheduled to finish</td>");
            sb.AppendLine("<td valign=\"top\">Had not finished</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Started, Should Not Have Started</td>");
            if (tool.ShouldNotHaveStartedKeys.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,ShouldNotHaveStarted\">" + tool.ShouldNotHaveStartedKeys.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\">Not scheduled to start</td>");
            sb.AppendLine("<td valign=\"top\">Started</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Finished, Should Not Have Finished</td>");
            if (tool.ShouldNotHaveFinishedKeys.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,ShouldNotHaveFinished\">" + tool.ShouldNotHaveFinishedKeys.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\">Not scheduled to finish</td>");
            sb.AppendLine("<td valign=\"top\">Finished</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Start Date Changed</td>");
            if (tool.StartChangedKeys.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,StartChanged\">" + tool.StartChangedKeys.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            // For the change categories one cell spans both schedule columns, since the category
            // is a difference between the schedules rather than a state in each.
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">Start date changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Finish Date Changed</td>");
            if (tool.FinishChangedKeys.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,FinishChanged\">" + tool.FinishChangedKeys.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">Finish date changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Duration Changed</td>");
            if (tool.DurationChangedKeys.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,DurationChanged\">" + tool.DurationChangedKeys.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The duration changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Resource Changed</td>");
            if (tool.ResourceChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,ResourceChanged\">" + tool.ResourceChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The resource changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Work Changed</td>");
            if (tool.WorkHourChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,WorkChanged\">" + tool.WorkHourChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The work hours changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Baseline Start Changed</td>");
            if (tool.BaselineStartChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,BaselineStartChanged\">" + tool.BaselineStartChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The baseline start date changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Baseline Finish Changed</td>");
            if (tool.BaselineFinishChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,BaselineFinishChanged\">" + tool.BaselineFinishChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The baseline finish date changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Baseline Cost Changed</td>");
            if (tool.BaselineCostChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,BaselineCostChanged\">" + tool.BaselineCostChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The baseline cost changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Baseline Duration Changed</td>");
            if (tool.BaselineDurationChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,BaselineDurationChanged\">" + tool.BaselineDurationChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The baseline duration changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Predecessors Changed</td>");
            // The link name is PredecessorsChanged with an s, the spelling filter tests; the
            // anchor name in the detail section is spelled differently and serves only the
            // sidebar.
            if (tool.PredecessorChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,PredecessorsChanged\">" + tool.PredecessorChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The predecessor relationship changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Successors Changed</td>");
            if (tool.SuccessorChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,SuccessorsChanged\">" + tool.SuccessorChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The successor relationship changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Actual Start Changed</td>");
            if (tool.ActualStartChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,ActualStartChanged\">" + tool.ActualStartChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The actual start date changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
            sb.AppendLine("<tr>");
            sb.AppendLine("<td valign=\"top\">Actual Finish Changed</td>");
            if (tool.ActualFinishChanges.Count > 0)
                sb.AppendLine("<td valign=\"top\"><a href=\"data:text/html;charset=utf-8,ActualFinishChanged\">" + tool.ActualFinishChanges.Count.ToString() + " tasks</a></td>");
            else
                sb.AppendLine("<td valign=\"top\">0 tasks</a></td>");
            sb.AppendLine("<td valign=\"top\" colspan=\"2\">The actual finish date changed from the first to second schedule.</td>");
            sb.AppendLine("</tr>");
                        
            sb.AppendLine("</table></p>");

            // Detail sections follow in the same order as the summary rows, each emitted only when
            // its category has entries.
            if (tool.AddedTasks.Count > 0)
            {
                sb.AppendLine("<a name=\"added\"></a>");
                sb.AppendLine("<h2>Added Tasks</h2>");
                sb.AppendLine("<p>The following tasks were present in the second schedule but were not present in the first schedule.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Finish</strong></td>");
                sb.AppendLine("</tr>");
                // Added and removed tasks come from keyed collections of tasks, so each row reads
                // its task straight from that collection; a finish that ParseProjectDate returns
                // as DateTime.MinValue is shown as a non-breaking space instead of a date.
                foreach (object key in tool.AddedTasks.Keys)
                {
                    IBelrovelTask task = tool.AddedTasks[key];
                    DateTime finish = ProjectUtils.ParseProjectDate(task.Finish);
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, task)) + "</td>");
                    sb.AppendLine("<td>" + (finish == DateTime.MinValue ? "&nbsp;" : finish.ToShortDateString()) + "</td>");
                    sb.AppendLine("</tr>");
                }             
                sb.AppendLine("</table></p>");
            }

            if (tool.RemovedTasks.Count > 0)
            {
                sb.AppendLine("<a name=\"removed\"></a>");
                sb.AppendLine("<h2>Removed Tasks</h2>");
                sb.AppendLine("<p>The following tasks were present in the first schedule but were not present in the second schedule.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Finish</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.RemovedTasks.Keys)
                {
                    IBelrovelTask task = tool.RemovedTasks[key];
                    DateTime finish = ProjectUtils.ParseProjectDate(task.Finish);
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(task.Name) + "</td>");
                    // Removed tasks exist only in schedule 1, so their identifier is read with
                    // schedule 1's field.
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p1FieldType, task)) + "</td>");
                    sb.AppendLine("<td>" + (finish == DateTime.MinValue ? "&nbsp;" : finish.ToShortDateString()) + "</td>");
                    sb.AppendLine("</tr>");
                }               
                sb.AppendLine("</table></p>");
            }

            if (tool.DidNotStartKeys.Count > 0)
            {
                sb.AppendLine("<a name=\"didnotstart\"></a>");
                sb.AppendLine("<h2>Should Have Started, Did Not</h2>");
                sb.AppendLine("<p>The following tasks were said to start in the first schedule by the status date of the second schedule but did not start by this date in the second schedule.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Start</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Start</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Actual Start</strong></td>");
                sb.AppendLine("</tr>");
                // These key lists name matched tasks, so each key is looked up in both schedules'
                // task collections; the row shows schedule 2's task name and identifier beside
                // both schedules' dates.
                foreach (object key in tool.DidNotStartKeys)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    DateTime p1Start = p1Task.Start;
                    DateTime p2Start = p2Task.Start;
                    DateTime p2ActualStart = p2Task.ActualStart;
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    // Absent dates, held as DateTime.MinValue, become a non-breaking space so the
                    // cell still holds content instead of a date of year one.
                    sb.AppendLine("<td>" + (p1Start == DateTime.MinValue ? "&nbsp;" : p1Start.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2Start == DateTime.MinValue ? "&nbsp;" : p2Start.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2ActualStart == DateTime.MinValue ? "&nbsp;" : p2ActualStart.ToShortDateString()) + "</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.DidNotFinishKeys.Count > 0)
            {
                sb.AppendLine("<a name=\"didnotfinish\"></a>");
                sb.AppendLine("<h2>Should Have Finished, Did Not</h2>");
                sb.AppendLine("<p>The following tasks were said to finish in the first schedule by the status date of the second schedule but did not finish by this date in the second schedule.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>");
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Finish</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Finish</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Actual Finish</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.DidNotFinishKeys)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    // The finish columns compare schedule 1's planned finish with schedule 2's
                    // finish and actual finish, all measured against schedule 2's status date as
                    // the summary note states.
                    DateTime p1Finish = ProjectUtils.ParseProjectDate(p1Task.Finish);
                    DateTime p2Finish = ProjectUtils.ParseProjectDate(p2Task.Finish);
                    DateTime p2ActualFinish = ProjectUtils.ParseProjectDate(p2Task.ActualFinish);
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + (p1Finish == DateTime.MinValue ? "&nbsp;" : p1Finish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2Finish == DateTime.MinValue ? "&nbsp;" : p2Finish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2ActualFinish == DateTime.MinValue ? "&nbsp;" : p2ActualFinish.ToShortDateString()) + "</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.ShouldNotHaveStartedKeys.Count > 0)
            {
                sb.AppendLine("<a name=\"started\"></a>");
                sb.AppendLine("<h2>Started, Should Not Have</h2>");
                sb.AppendLine("<p>The following tasks were not scheduled to start in the first schedule by the status date of the second schedule but did start by this date in the second schedule.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>");
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Start</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Start</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Actual Start</strong></td>");
                sb.AppendLine("</tr>");
                // Rows in this section and the next are built the same way as the two above; only
                // the key list that selects the tasks differs.
                foreach (object key in tool.ShouldNotHaveStartedKeys)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    DateTime p1Start = p1Task.Start;
                    DateTime p2Start = p2Task.Start;
                    DateTime p2ActualStart = p2Task.ActualStart;
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + (p1Start == DateTime.MinValue ? "&nbsp;" : p1Start.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2Start == DateTime.MinValue ? "&nbsp;" : p2Start.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2ActualStart == DateTime.MinValue ? "&nbsp;" : p2ActualStart.ToShortDateString()) + "</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.ShouldNotHaveFinishedKeys.Count > 0)
            {
                sb.AppendLine("<a name=\"finished\"></a>");
                sb.AppendLine("<h2>Finished, Should Not Have</h2>");
                sb.AppendLine("<p>The following tasks were not scheduled to finish in the first schedule by the status date of the second schedule but did finish by this date in the second schedule.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>");
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Finish</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Finish</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Actual Finish</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.ShouldNotHaveFinishedKeys)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    DateTime p1Finish = ProjectUtils.ParseProjectDate(p1Task.Finish);
                    DateTime p2Finish = ProjectUtils.ParseProjectDate(p2Task.Finish);
                    DateTime p2ActualFinish = ProjectUtils.ParseProjectDate(p2Task.ActualFinish);
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + (p1Finish == DateTime.MinValue ? "&nbsp;" : p1Finish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2Finish == DateTime.MinValue ? "&nbsp;" : p2Finish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2ActualFinish == DateTime.MinValue ? "&nbsp;" : p2ActualFinish.ToShortDateString()) + "</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.StartChangedKeys.Count > 0)
            {
                sb.AppendLine("<a name=\"startchanged\"></a>");
                sb.AppendLine("<h2>Start Date Changed</h2>");
                sb.AppendLine("<p>The following tasks have different start dates in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Start</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Start</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.StartChangedKeys)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    DateTime p1Start = p1Task.Start;
                    DateTime p2Start = p2Task.Start;
                    // The difference stays zero unless both dates are present, and only whole days
                    // are shown because Days drops any fraction toward zero. Example: a start
                    // moved later by 7 days 9 hours shows 7 days; one moved earlier by 1 day 12
                    // hours shows -1 days.
                    TimeSpan timeSpan = new TimeSpan();
                    if (p1Start != DateTime.MinValue && p2Start != DateTime.MinValue)
                    {
                        timeSpan = p2Start.Subtract(p1Start);
                    }
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + (p1Start == DateTime.MinValue ? "&nbsp;" : p1Start.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2Start == DateTime.MinValue ? "&nbsp;" : p2Start.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + timeSpan.Days + " days</td>");
                    sb.AppendLine("</tr>");
                }               
                sb.AppendLine("</table></p>");
            }

            if (tool.FinishChangedKeys.Count > 0)
            {
                sb.AppendLine("<a name=\"finishchanged\"></a>");
                sb.AppendLine("<h2>Finish Date Changed</h2>");
                sb.AppendLine("<p>The following tasks have different finish dates in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Finish</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Finish</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.FinishChangedKeys)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    DateTime p1Finish = p1Task.Finish;
                    DateTime p2Finish = p2Task.Finish;
                    // Same rule as the start difference: zero unless both finishes exist, whole
                    // days only, and a later finish in schedule 2 gives a positive number.
                    TimeSpan timeSpan = new TimeSpan();
                    if (p1Finish != DateTime.MinValue && p2Finish != DateTime.MinValue)
                    {
                        timeSpan = p2Finish.Subtract(p1Finish);
                    }
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + (p1Finish == DateTime.MinValue ? "&nbsp;" : p1Finish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2Finish == DateTime.MinValue ? "&nbsp;" : p2Finish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + timeSpan.Days + " days</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.DurationChangedKeys.Count > 0)
            {
                sb.AppendLine("<a name=\"durationchanged\"></a>");
                sb.AppendLine("<h2>Duration Changed</h2>");
                sb.AppendLine("<p>The following tasks have different durations between the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Duration</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Duration</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.DurationChangedKeys)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    // Example: 2400 minutes in schedule 1 and 3360 in schedule 2 give 5 and 7 days
                    // and a difference of 2. No format string is applied, so 510 minutes prints as
                    // 1.0625 days.
                    double p1Duration = p1Task.Duration / 480d; //480 is 8 hours * 60 minutes
                    double p2Duration = p2Task.Duration / 480d; //480 is 8 hours * 60 minutes
                    double difference = p2Duration - p1Duration;
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + p1Duration.ToString() + " days</td>");
                    sb.AppendLine("<td>" + p2Duration.ToString() + " days</td>");
                    sb.AppendLine("<td>" + difference.ToString() + " days</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.ResourceChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"resourcechanged\"></a>");
                sb.AppendLine("<h2>Resource Changed</h2>");
                sb.AppendLine("<p>The following tasks have different resources between the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Resources</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Resources</strong></td>");
                sb.AppendLine("</tr>");
                // Resource names are shown as each task holds them, encoded by HtmlText, with no
                // difference column because they are text.
                foreach (object key in tool.ResourceChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + HtmlText(p1Task.ResourceNames) + "</td>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.ResourceNames) + "</td>");
                    sb.AppendLine("</tr>");
                }                                 
                sb.AppendLine("</table></p>");                
            }

            if (tool.WorkHourChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"workchanged\"></a>");
                sb.AppendLine("<h2>Work Hours Changed</h2>");
                sb.AppendLine("<p>The following tasks have different work hours between the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Work Hours</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Work Hours</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.WorkHourChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    // Example: 450 and 600 minutes give 7.5 and 10 hours and a difference of 2.5;
                    // less work in schedule 2 gives a negative difference.
                    double p1Work = p1Task.Work / 60d; //60 minutes per hour
                    double p2Work = p2Task.Work / 60d; //60 minutes per hour
                    double difference = p2Work - p1Work;
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + p1Work.ToString() + " hour(s)</td>");
                    sb.AppendLine("<td>" + p2Work.ToString() + " hour(s)</td>");
                    sb.AppendLine("<td>" + difference.ToString() + " hours</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.BaselineStartChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"baslinestartchanged\"></a>");
                sb.AppendLine("<h2>Baseline Start Date Changed</h2>");
                sb.AppendLine("<p>The following tasks have different baseline start dates in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Baseline Start</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Baseline Start</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.BaselineStartChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    DateTime p1BaselineStart = p1Task.BaselineStart;
                    DateTime p2BaselineStart = p2Task.BaselineStart;
                    // Same difference rule as the start section: zero unless both baseline starts
                    // exist, whole days only, positive when schedule 2 is later.
                    TimeSpan timeSpan = new TimeSpan();
                    if (p1BaselineStart != DateTime.MinValue && p2BaselineStart != DateTime.MinValue)
                    {
                        timeSpan = p2BaselineStart.Subtract(p1BaselineStart);
                    }
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + (p1BaselineStart == DateTime.MinValue ? "&nbsp;" : p1BaselineStart.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2BaselineStart == DateTime.MinValue ? "&nbsp;" : p2BaselineStart.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + timeSpan.Days + " days</td>");
                    sb.AppendLine("</tr>");
                }                                 
                sb.AppendLine("</table></p>");
            }

            if (tool.BaselineFinishChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"baselinefinishchanged\"></a>");
                sb.AppendLine("<h2>Baseline Finish Date Changed</h2>");
                sb.AppendLine("<p>The following tasks have different baseline finish dates in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Baseline Finish</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Baseline Finish</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.BaselineFinishChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    DateTime p1BaselineFinish = p1Task.BaselineFinish;
                    DateTime p2BaselineFinish = p2Task.BaselineFinish;
                    // Whole-day difference, zero unless both baseline finishes exist.
                    TimeSpan timeSpan = new TimeSpan();
                    if (p1BaselineFinish != DateTime.MinValue && p2BaselineFinish != DateTime.MinValue)
                    {
                        timeSpan = p2BaselineFinish.Subtract(p1BaselineFinish);
                    }
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + (p1BaselineFinish == DateTime.MinValue ? "&nbsp;" : p1BaselineFinish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2BaselineFinish == DateTime.MinValue ? "&nbsp;" : p2BaselineFinish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + timeSpan.Days + " days</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.BaselineCostChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"baselinecostchanged\"></a>");
                sb.AppendLine("<h2>Baseline Cost Changed</h2>");
                sb.AppendLine("<p>The following tasks have different baseline costs in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Baseline Cost</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Baseline Cost</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.BaselineCostChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    // Costs use the n2 format, the current culture's number format with group
                    // separators and two decimals, so 1234.5 prints as 1,234.50 in an en-US
                    // culture; the difference is schedule 2 minus schedule 1.
                    double p1BaselineCost = p1Task.BaselineCost;
                    double p2BaselineCost = p2Task.BaselineCost;
                    double difference = p2BaselineCost - p1BaselineCost;
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + p1BaselineCost.ToString("n2") + "</td>");
                    sb.AppendLine("<td>" + p2BaselineCost.ToString("n2") + "</td>");
                    sb.AppendLine("<td>" + difference.ToString("n2") + "</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.BaselineDurationChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"baselinedurationchanged\"></a>");
                sb.AppendLine("<h2>Baseline Duration Changed</h2>");
                sb.AppendLine("<p>The following tasks have different baseline durations in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Baseline Duration</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Baseline Duration</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.BaselineDurationChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    // Baseline durations are shown in hours, not in the working days used for
                    // Duration above: 960 minutes prints as 16.00 hours with n2.
                    double p1BaselineDuration = p1Task.BaselineDuration / 60d; //60 minutes per hour
                    double p2BaselineDuration = p2Task.BaselineDuration / 60d;
                    double difference = p2BaselineDuration - p1BaselineDuration;
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + p1BaselineDuration.ToString("n2") + " hours</td>");
                    sb.AppendLine("<td>" + p2BaselineDuration.ToString("n2") + " hours</td>");
                    sb.AppendLine("<td>" + difference.ToString("n2") + "hours</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.PredecessorChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"predecessorchanged\"></a>");
                sb.AppendLine("<h2>Predecessor Changed</h2>");
                sb.AppendLine("<p>The following tasks have different predecessor relationships in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Predecessors</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Predecessors</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.PredecessorChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    // Predecessor and successor lists are shown as the text each task holds and
                    // are HTML-encoded like every other free-text value in the report.
                    string p1Predecessors = p1Task.Predecessors;
                    string p2Predecessors = p2Task.Predecessors;
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + HtmlText(p1Predecessors) + "</td>");
                    sb.AppendLine("<td>" + HtmlText(p2Predecessors) + "</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.SuccessorChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"successorchanged\"></a>");
                sb.AppendLine("<h2>Successor Changed</h2>");
                sb.AppendLine("<p>The following tasks have different successor relationships in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Sucessors</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Sucessors</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.SuccessorChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    string p1Successors = p1Task.Successors;
                    string p2Successors = p2Task.Successors;
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + HtmlText(p1Successors) + "</td>");
                    sb.AppendLine("<td>" + HtmlText(p2Successors) + "</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.ActualStartChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"actualstartchanged\"></a>");
                sb.AppendLine("<h2>Actual Start Date Changed</h2>");
                sb.AppendLine("<p>The following tasks have different actual start dates in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Actual Start</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Actual Start</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.ActualStartChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    DateTime p1ActualStart = p1Task.ActualStart;
                    DateTime p2ActualStart = p2Task.ActualStart;
                    // Whole-day difference of the actual starts, left at zero when either schedule
                    // has no actual start.
                    TimeSpan timeSpan = new TimeSpan();
                    if (p1ActualStart != DateTime.MinValue && p2ActualStart != DateTime.MinValue)
                    {
                        timeSpan = p2ActualStart.Subtract(p1ActualStart);
                    }
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + (p1ActualStart == DateTime.MinValue ? "&nbsp;" : p1ActualStart.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2ActualStart == DateTime.MinValue ? "&nbsp;" : p2ActualStart.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + timeSpan.Days + " days</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            if (tool.ActualFinishChanges.Count > 0)
            {
                sb.AppendLine("<a name=\"actualfinishchanged\"></a>");
                sb.AppendLine("<h2>Actual Finish Date Changed</h2>");
                sb.AppendLine("<p>The following tasks have different actual finish dates in the first and second schedules.</p>");
                sb.AppendLine("<p><table width=\"95%\" border=\"1\" cellspacing=\"0\" cellpadding=\"4\">");
                sb.AppendLine("<tr>");
                sb.AppendLine("<td><strong>Task</strong></td>"); 
                sb.AppendLine("<td align=\"center\"><strong>Unique Identifier</strong></td>");
                sb.AppendLine("<td><strong>Schedule 1 Actual Finish</strong></td>");
                sb.AppendLine("<td><strong>Schedule 2 Actual Finish</strong></td>");
                sb.AppendLine("<td><strong>Difference</strong></td>");
                sb.AppendLine("</tr>");
                foreach (object key in tool.ActualFinishChanges)
                {
                    IBelrovelTask p1Task = tool.P1Tasks[key];
                    IBelrovelTask p2Task = tool.P2Tasks[key];
                    DateTime p1ActualFinish = p1Task.ActualFinish;
                    DateTime p2ActualFinish = p2Task.ActualFinish;
                    // Whole-day difference of the actual finishes, left at zero when either
                    // schedule has no actual finish.
                    TimeSpan timeSpan = new TimeSpan();
                    if (p1ActualFinish != DateTime.MinValue && p2ActualFinish != DateTime.MinValue)
                    {
                        timeSpan = p2ActualFinish.Subtract(p1ActualFinish);
                    }
                    sb.AppendLine("<tr>");
                    sb.AppendLine("<td>" + HtmlText(p2Task.Name) + "</td>");
                    sb.AppendLine("<td align=\"center\">" + HtmlText(tool.GetUniqueFieldTypeValue(p2FieldType, p2Task)) + "</td>");
                    sb.AppendLine("<td>" + (p1ActualFinish == DateTime.MinValue ? "&nbsp;" : p1ActualFinish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + (p2ActualFinish == DateTime.MinValue ? "&nbsp;" : p2ActualFinish.ToShortDateString()) + "</td>");
                    sb.AppendLine("<td>" + timeSpan.Days + " days</td>");
                    sb.AppendLine("</tr>");
                }
                sb.AppendLine("</table></p>");
            }

            

            sb.AppendLine("<br/>");

            sb.AppendLine("</div>");
            
            sb.AppendLine("</div>");
            sb.AppendLine("</BODY>");
            sb.AppendLine("</HTML>");

            // The report always goes to one fixed file name in the app data folder, so each
            // successful compare replaces the previous report.
            string filename = appDataFolder + "\\schedulecompare.html";

            // A StreamWriter opened with only a path replaces the file and writes UTF-8 without a
            // byte order mark, matching the charset declared in the page head. A failed write
            // shows a message and returns before the browser or the buttons change.
            using (StreamWriter sw = new StreamWriter(filename))
            {
                try
                {
                    sw.WriteLine(sb);
                }
                catch (Exception)
                {
                    MessageBox.Show("Could not write to the Schedule Compare results file.");
                    return;
                }
            }

            // The absolute path becomes a file URI. The load passes through
            // WebBrowserResults_Navigating, which lets addresses that do not start with data go
            // ahead.
            this.WebBrowserResults.Navigate(new Uri(filename));
            buttonPrint.IsEnabled = true;
            buttonCopyToClipboard.IsEnabled = true;

        }

        /// <summary>
        /// Intercepts browser navigation. A null Uri, used to clear the results, is allowed; any
        /// address not starting with data goes ahead, which covers loading the report and its
        /// in-page links. A data: address is a summary-table filter command, so navigation is
        /// cancelled to keep the report on screen and the text after the prefix names the category;
        /// while a new compare runs, the command is ignored, as the tool is being filled.
        /// </summary>
        private void WebBrowserResults_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            if (e.Uri == null)
            {
                e.Cancel = false;
                return;
            }
            
            // OriginalString is the address exactly as written in the link, so the prefix length
            // below applies to it unchanged.
            string url = e.Uri.OriginalString;
            
            if(!url.StartsWith("data"))
                return;

            e.Cancel = true;
            if (backgroundWorker.IsBusy)
                return;
           
            // 29 is the length of the prefix data:text/html;charset=utf-8, (5 for data:, 9 for
            // text/html, 1 for the semicolon, 13 for charset=utf-8 and 1 for the comma), so
            // data:text/html;charset=utf-8,StartChanged yields StartChanged.
            filter(url.Substring(29));
        }

        /// <summary>
        /// Turns a report category into a task filter in schedule 1's task provider. It takes the
        /// category's identifier values, scans every schedule 1 task, computes each task's
        /// identifier value with schedule 1's field, and collects the UniqueID of each task whose
        /// value is in the category; project1's provider then filters on those IDs. The wait cursor
        /// is shown during the scan.
        /// </summary>
        private void filter(string type)
        {
            this.Cursor = System.Windows.Input.Cursors.Wait;
            List<ErrorTasks> errors = new List<ErrorTasks>();

            List<object> filterObjects = new List<object>();
            // The scan is over schedule 1's tasks, and the category keys of matched tasks are schedule 1's
            // identifier values, so schedule 1's field computes each task's identifier. A name that
            // matches no branch leaves the list empty, so the provider receives an empty list.
            CriteriaFieldType fieldType = (CriteriaFieldType)comboBoxFile1.SelectedValue;
            if (type == "AddedTasks")
            {
                // Added and removed tasks are keyed collections, so their keys are copied into a
                // list; the other categories are already lists of keys.
                filterObjects = tool.AddedTasks.Keys.ToList();
            }
            else if (type == "RemovedTasks")
            {
                filterObjects = tool.RemovedTasks.Keys.ToList();
            }
            else if (type == "DidNotFinish")
            {
                filterObjects = tool.DidNotFinishKeys;
            }
            else if (type == "DidNotStart")
            {
                filterObjects = tool.DidNotStartKeys;
            }
            else if (type == "DurationChanged")
            {
                filterObjects = tool.DurationChangedKeys;
            }
            else if (type == "FinishChanged")
            {
                filterObjects = tool.FinishChangedKeys;
            }
            else if (type == "ShouldNotHaveFinished")
            {
                filterObjects = tool.ShouldNotHaveFinishedKeys;
            }
            else if (type == "ShouldNotHaveStarted")
            {
                filterObjects = tool.ShouldNotHaveStartedKeys;
            }
            else if (type == "StartChanged")
            {
                filterObjects = tool.StartChangedKeys;
            }
            else if (type == "BaselineCostChanged")
            {
                filterObjects = tool.BaselineCostChanges;
            }
            else if (type == "BaselineDurationChanged")
            {
                filterObjects = tool.BaselineDurationChanges;
            }
            else if (type == "BaselineFinishChanged")
            {
                filterObjects = tool.BaselineFinishChanges;
            }
            else if (type == "BaselineStartChanged")
            {
                filterObjects = tool.BaselineStartChanges;
            }
            else if (type == "PredecessorsChanged")
            {
                filterObjects = tool.PredecessorChanges;
            }
            else if (type == "ResourceChanged")
            {
                filterObjects = tool.ResourceChanges;
            }
            else if (type == "SuccessorsChanged")
            {
                filterObjects = tool.SuccessorChanges;
            }
            else if (type == "WorkChanged")
            {
                filterObjects = tool.WorkHourChanges;
            }
            else if (type == "ActualStartChanged")
            {
                filterObjects = tool.ActualStartChanges;
            }
            else if (type == "ActualFinishChanged")
            {
                filterObjects = tool.ActualFinishChanges;
            }

            // These just build the list to filter on
            List<string> uids = new List<string>();

            // Only schedule 1's tasks are scanned, because the filter goes through project1's task
            // provider and is given schedule 1 UniqueIDs; null entries are skipped.
            foreach (IBelrovelTask t in tool.P1Tasks.Values)
            {
                if (t != null)
                {
                    // We need to get the FT value for the current task
                    object ft = tool.GetUniqueFieldTypeValue(fieldType, t);

                    // Contains compares with object.Equals, so a match needs the same boxed type
                    // and value: a key stored as the int 42 matches an identifier value returned
                    // as int 42, but not the string "42".
                    if (filterObjects.Contains(ft))
                    {
                        // The task's own UniqueID is collected, not the matched identifier value,
                        // since PerformFilterOnTasks is given UniqueIDs.
                        uids.Add(t.UniqueID);
                    }

                }
            }
            
            if (errors.Count > 0)
            {
                ErrorMarkingForm form2 = new ErrorMarkingForm(errors);

                form2.ShowDialog();
            }

            // The provider is looked up by project1's TaskProviderId; when none is found, no
            // filter is applied and only the cursor is restored.
            ITaskProvider taskProvider = TaskProviderPluginManager.Instance.GetTaskProviderById(this.project1.TaskProviderId);

            if (taskProvider != null)
            {
                taskProvider.PerformFilterOnTasks(uids);
            }

            // The cursor is restored only when the method reaches this line; an exception in the
            // scan or the provider call would leave the wait cursor showing.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Saves both history lists when the window closes, so Window_Loaded restores them next
        /// time. A new ProjectHistoryList is built from each control's current MRU, replacing the
        /// stored list, and Save writes both to the user's settings.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Properties.Settings settings = Properties.Settings.Default;

            ProjectHistoryList historyList = new ProjectHistoryList();
            historyList.HistoryItems = this.projectHistoryControlLeft.GetMRU();
            settings.CompareHistory1 = historyList;

            ProjectHistoryList historyList2 = new ProjectHistoryList();
            historyList2.HistoryItems = this.projectHistoryControlRight.GetMRU();
            settings.CompareHistory2 = historyList2;

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Runs the page's copy_to_clipboard script, which copies the whole report through the
        /// browser's SelectAll and Copy commands; the button is enabled only after a report has
        /// loaded.
        /// </summary>
        private void buttonCopyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserResults.InvokeScript("copy_to_clipboard");
        }

        /// <summary>
        /// Converts any value to text and HTML-encodes it for the report. Convert.ToString turns
        /// null into an empty string, so a missing value gives an empty cell; for example R&amp;D
        /// &lt;phase 2&gt; becomes R&amp;amp;D &amp;lt;phase 2&amp;gt;.
        /// </summary>
        private static string HtmlText(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }
    }
}
