/*
 * Builds one Word document per project that counts tasks by hard date constraint and lists each
 * non-empty group on its own page. RunReport walks the projects and calls Generate for each,
 * adding one output entry per successful project. Generate opens the template, sorts the tasks
 * into groups by constraint type, writes a header and a summary table, and then calls AddTableItem
 * once per constraint row. The Word instance in app is started once and reused by later projects
 * and by DisplayReport.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SAL;
using SPACommon;
using SPAInternal;
using SPACommon.Objects;
using Microsoft.Office.Interop.Word;

namespace Reports
{
    public class HardContraintsReport : ISPAReport
    {
        private bool hadError = false;

        /// <summary>
        /// Word's COM methods take optional arguments by ref as objects, so these boxed values are
        /// passed for omitted arguments and for true and false flags.
        /// </summary>
        private object missing = System.Type.Missing;
        private object otrue = true;
        private object ofalse = false;

        private ReportUtils reportUtils = new ReportUtils();
        
        private _Application app;
        /// <summary>
        /// Numbers the detail-table bookmarks; Generate resets it to 1 because each call opens a
        /// new document, so names only need to be unique within one document.
        /// </summary>
        private int tableId = 1;
        public string Id
        {
            get { return "{08BFEAF5-42F8-417f-89F9-E2ADED28D437}"; }
        }

        public string ReportName
        {
            get { return "Hard Constraints Report"; }
        }

        public string ReportDescription
        {
            get { return "A custom report that outlines hard constraints such as MFO, MSO, SNLT, FNLT."; }
        }

        public bool DisplayReport()
        {
            var isSuccess = true;
            try
            {
                // If no Word instance has been started yet, nothing is shown and the method still
                // returns true.
                if (app != null && app.ActiveWindow != null)
                {
                    OfficeUtils.ForceWordToForeground(app);
                }
            }
            catch (Exception x)
            {
                // A COM call on a Word instance the user has already closed throws, and that
                // becomes a false result with a message.
                isSuccess = false;
                lastError = x.Message + ".  You may have already closed Microsoft Word.  To view the report, please select " +
                            "Analyze and save the report.";
            }
            return isSuccess;
        }

        public bool RunReport(Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks, Dictionary<ExtractedTaskInformation, List<Score>> scores, object data)
        {
            // Clears the previous run's error so that HadError and LastError describe only this
            // run.
            ResetError();
            
            try
            {

                if(!OfficeUtils.IsWordInstalled())
                {
                    // This path returns false without setting hadError, so HadError stays false
                    // while LastError holds the message.
                    lastError = "Microsoft Word is not installed on this computer.  The Hard Constraints report requires Microsoft Word.";
                    return false;
                }
                if(tasks.Count > 0)
                {
                    foreach(ExtractedTaskInformation info in tasks.Keys)
                    {
                        List<IBelrovelTask> taskList = tasks[info];
                        // The status date comes from the first task, so an empty list for a
                        // project throws here and reaches the catch with hadError set. If Generate
                        // fails, the loop stops but keeps outputs already added for earlier
                        // projects.
                        if(!Generate(taskList, taskList[0].StatusDate, info.ProjectItemData.Name))
                        {
                            return false;
                        }
                        // FinalOutputs is not cleared at the start of a run, so entries from an
                        // earlier RunReport on the same instance stay ahead of these.
                        FinalOutputs.Add(new OutputDefinition
                        {
                            HasOutputFile = true,
                            DisplayName = ReportUtils.GetDisplayName(info.TaskProviderId, info.ProjectItemData),
                            ProjectItem = info.ProjectItem,
                            HasOutputDisplay = false,
                            OutputFileName = "internal",
                            SmallImageFile = "Word.png"
                        });
                    }
                }
                else
                {
                    lastError = "No tasks to analyze";
                    return false;
                }
            }
            catch(Exception x)
            {
                hadError = true;
                lastError = x.Message;
            }

            return !hadError;
        }

        public bool Generate(List<IBelrovelTask> tasks, DateTime statusDate, string fileName)
        {
            // There is one group per reported constraint type, each keyed by UniqueID. A second
            // task with the same UniqueID in one group makes Add throw, and the catch turns that
            // into a false result.
            var mustFin = new Dictionary<string, IBelrovelTask>();
            var mustStart = new Dictionary<string, IBelrovelTask>();
            var startNo = new Dictionary<string, IBelrovelTask>();
            var finishNo = new Dictionary<string, IBelrovelTask>();

            tableId = 1;
            bool isSuccess  = true;

            try
            {
                if(app == null)
                {
                    app = reportUtils.StartWord();
                }

                if(app == null)
                {
                    lastError = "Error launching Microsoft Word";
                    return false;
                }
                app.Visible = true;

                var templateFileName = Path.Combine(Win32Helper.GetSPATemplateLocation(), "Hard Constraints Report.dot");
                object templateName = templateFileName;
                // Opens the template read-only (the third argument) and without adding it to the
                // recent files list (the fourth), so the report goes into an unsaved document.
                Document doc = app.Documents.Open(ref templateName,
                    ref missing, ref otrue, ref ofalse,
                    ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing);

                foreach(IBelrovelTask tsk in tasks)
                {
                    // Tasks with any other constraint type match no case and are not counted.
                    switch(tsk.ConstraintType)
                    {
                        case ConstraintType.MustFinishOn:
                            mustFin.Add(tsk.UniqueID, tsk);
                            break;
                        case ConstraintType.MustStartOn:
                            mustStart.Add(tsk.UniqueID, tsk);
                            break;
                        case ConstraintType.StartNoLaterThan:
                            startNo.Add(tsk.UniqueID, tsk);
                            break;
                        case ConstraintType.FinishNoLaterThan:
                            finishNo.Add(tsk.UniqueID, tsk);
                            break;

                    
                    }
                }


                object wDirection = WdGoToDirection.wdGoToLast;
                object wItem = WdGoToItem.wdGoToPage;
                // Moves to the last page and then to the end of the story, so the text below is
                // appended after the template's own content.
                doc.GoTo(ref wItem, ref wDirection, ref missing, ref missing);

                object wUnits = WdUnits.wdStory;
                doc.ActiveWindow.Selection.EndKey(ref wUnits, ref missing);

                doc.ActiveWindow.Selection.TypeText("Project Filename: " + fileName);
                doc.ActiveWindow.Selection.TypeParagraph();

                // A status date equal to DateTime.MinValue prints as N/A instead of a date.
                string sDate = statusDate == DateTime.MinValue ? "N/A" : statusDate.ToShortDateString();

                doc.ActiveWindow.Selection.TypeText(string.Format("Project Status Date:{0}", sDate));
                doc.ActiveWindow.Selection.TypeParagraph();
                doc.ActiveWindow.Selection.TypeParagraph();

                // The code below writes rows 1 to 5 and cells 1 and 2. This table therefore needs
                // five rows of two cells: a header plus one row per constraint type.
                Table table = reportUtils.CreateWordTable(doc, 2, 5, WdTableFormat.wdTableFormatElegant);

                table.Rows[1].Cells[1].Range.Text = "Hard Constraint";
                table.Rows[1].Cells[2].Range.Text = "Tasks";

                // The flag picks the date shown in the detail table: Finish for the two finish
                // constraints, Start for the two start constraints. Bookmark numbers follow the
                // order of these calls.
                AddTableItem(2, table, "Must Finish On (Date)", mustFin, doc, true);
                AddTableItem(3, table, "Must Start On (Date)", mustStart, doc, false);
                AddTableItem(4, table, "Start No Later Than (Date)", startNo, doc, false);
                AddTableItem(5, table, "Finish No Later Than (Date)", finishNo, doc, true);
                
                app.Visible = true;
                OfficeUtils.ForceWordToForeground(app);
            }
            catch(Exception x)
            {
                lastError = x.Message + Environment.NewLine + x.StackTrace;
                isSuccess = false;
            }

            return isSuccess;
 
        }

        /// <summary>
        /// Fills one summary row. When the group has tasks, it also appends a page with a detail
        /// table and turns the summary count into a link to that table. Example: with 3 Must Finish
        /// On tasks and tableId 1, a four-row table is bookmarked table1, and the summary cell
        /// shows 3 linking there. An empty group just shows 0 and leaves tableId unchanged, so the
        /// next non-empty group gets table1.
        /// </summary>
        private void AddTableItem(int row, Table table, string itemName, Dictionary<string, IBelrovelTask> items, Document doc, bool useFinish)
        {
            table.Rows[row].Cells[1].Range.Text = itemName;
            
            if(items.Count > 0)
            {
                object wUnits = WdUnits.wdStory;
                object brType = WdBreakType.wdPageBreak;


                doc.ActiveWindow.Selection.EndKey(ref wUnits, ref missing);
                doc.ActiveWindow.Selection.Range.InsertBreak(ref brType);

                doc.ActiveWindow.Selection.EndKey(ref wUnits, ref missing);
                doc.ActiveWindow.Selection.TypeText(itemName);

                // Rows 1 to items.Count + 1 and four cells per row are written: a header plus one
                // row per task.
                Table linkTable = reportUtils.CreateWordTable(doc, 4, items.Count + 1, WdTableFormat.wdTableFormatWeb1);

                object tableMark = "table"+tableId.ToString();
                object tableObject = linkTable.Range;
                doc.Bookmarks.Add(tableMark.ToString(), ref tableObject);
                linkTable.Rows[1].Cells[1].Range.Text = "Task";
                linkTable.Rows[1].Cells[2].Range.Text = "ID";
                linkTable.Rows[1].Cells[3].Range.Text = "Unique ID";
                linkTable.Rows[1].Cells[4].Range.Text = itemName;

                int rowId = 2;

                foreach(string key in items.Keys)
                {
                    IBelrovelTask tsk = items[key];
                    // Shows the part of UniqueID after the first '|'; for example, abc|42 shows
                    // 42. Without a '|', the index is out of range and the exception reaches
                    // Generate's catch.
                    string[] vals = tsk.UniqueID.Split('|');
                    string uid = vals[1];
                    linkTable.Rows[rowId].Cells[1].Range.Text = tsk.Name;
                    linkTable.Rows[rowId].Cells[2].Range.Text = tsk.ID;
                    linkTable.Rows[rowId].Cells[3].Range.Text = uid;
                    linkTable.Rows[rowId].Cells[4].Range.Text = useFinish ? tsk.Finish.ToShortDateString() : tsk.Start.ToShortDateString();
                    rowId++;
                }
                
                // The bookmark is passed as the link's sub-address, so clicking the count jumps to
                // this group's detail table within the same document.
                doc.Hyperlinks.Add(table.Rows[row].Cells[2].Range, ref missing, ref tableMark, ref missing, items.Count.ToString(), ref missing);
                tableId++;



            }
            else
            {
                table.Rows[row].Cells[2].Range.Text = items.Count.ToString();
            }
        }

        public bool HadError
        {
            get { return hadError; }
        }

        private string lastError = "";
        public string LastError
        {
            get { return lastError; }
        }

        public bool NeedsReportSettings
        {
            get { return false; }
        }

        public bool BuiltInRenderer
        {
            get { return true; }
        }

        public List<string> SupportedRenderers
        {
            get 
            {
                return  new List<string> { "{6C818566-AED2-43eb-B7ED-43518425623C}" };
            }
        }

        /// <summary>
        /// Created on first read and then reused, so it is never null and keeps its entries across
        /// runs.
        /// </summary>
        private List<SPACommon.Objects.OutputDefinition> finalOutputs = null;
        public List<SPACommon.Objects.OutputDefinition> FinalOutputs
        {
            get
            {
                if(finalOutputs == null)
                {
                    finalOutputs = new List<OutputDefinition>();
                }
                return finalOutputs;
            }
        }


        private void ResetError()
        {
            lastError = "";
            hadError = false;
        }
    }
}
