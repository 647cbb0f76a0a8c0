/*
 * Writes lists of task records into Office documents. One path builds a new Excel worksheet with a
 * header row and one row per task. The other builds a Word table with an optional title row, a
 * header row and one row per task, then adds a hyperlink at the end of the document. Both paths
 * first clear the shared LastError/HadError state, show an unset date as "N/A" and any other date
 * as a short date, and write the duration from DurationInDays followed by " days". Static helpers
 * supply plugin-rendered display names, unique sheet names, and cell text, font and border
 * formatting. OpenWorkbook reuses an open workbook before asking ExcelUtils to open one.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using SPACommon;
using SPAInternal.Objects;
using Word = Microsoft.Office.Interop.Word;

namespace SPAInternal
{
    public class ReportUtils
    {
        /// <summary>
        /// Interop methods take optional and flag arguments by ref as object, so Type.Missing and
        /// the boxed true and false live in fields that can be passed by reference to the Word
        /// calls below.
        /// </summary>
        private object missing = System.Type.Missing;
        private object otrue = true;
        private object ofalse = false;

        /// <summary>
        /// Error state is cleared at the start of CreateExcelTaskWorksheet and CreateWordTaskTable,
        /// and OpenWorkbook copies the message reported by ExcelUtils into LastError.
        /// </summary>
        public string LastError { get; set; }
        public bool HadError { get; set; }

        /// <summary>
        /// Asks the task provider plugin with the given id to render the item name, and returns an
        /// empty string when no provider has that id.
        /// </summary>
        public static string GetDisplayName(string taskProviderId, SPACommon.Objects.ProjectItemData projectItemData)
        {
            string result = "";

            ITaskProvider tp = TaskProviderPluginManager.Instance.GetTaskProviderById(taskProviderId);
            if (tp != null)
            {
                result = tp.RenderItemName(projectItemData);
            }

            return result;
        }

        public Excel.Worksheet CreateExcelTaskWorksheet(Excel._Application app, List<TaskInformation> taskInformation, string worksheetName)
        {
            ResetError();
            
            // Backslash, slash, question mark and asterisk are removed because Excel rejects them
            // in sheet names, and the result is then cut to Excel's 31-character limit.
            string str = worksheetName.Replace(@"\", "");
            str = str.Replace(@"/", "");
            str = str.Replace("?", "");
            str = str.Replace("*", "");

            if (str.Length > 31)
            {
                str = str.Substring(0, 31);
            }

            // Loops while any sheet in the active workbook already has the name, compared without
            // regard to case, and appends the counter to the cleaned name on each pass. A
            // 31-character name is first cut to leave room for the suffix: with i = 1 it keeps 29
            // characters and adds "1".
            string root = str;
            int i = 1;
            while (SheetNameExists(app.ActiveWorkbook, str))
            {
                str = root;
                if (str.Length > 30)
                {
                    // Some rule in Excel dictates the string cannot be more than 31 characters
                    int substringLen = 30 - i.ToString().Length;
                    str = str.Substring(0, substringLen);
                }
                str = str + i.ToString();
                i++;
            }

            // The new sheet is placed after the active sheet, or where Excel puts it by default
            // when there is no active sheet.
            Excel.Worksheet worksheetTasks
                = (app.ActiveWorkbook.Sheets.Add(missing, app.ActiveWorkbook.ActiveSheet ?? missing, missing, missing) as Excel.Worksheet);
            worksheetTasks.Name = str;

            // Tasks are counted from 1. AddTaskInfoToSheet writes the header on the first call and
            // puts each task one row below its count, so task n lands on row n + 1.
            int rowIndex = 1;
            foreach (var taskInfo in taskInformation)
            {
                AddTaskInfoToSheet(worksheetTasks, rowIndex, taskInfo);
                rowIndex++;
            }


            // Only column A, the task IDs, is auto-fitted; the other columns keep their width.
            Excel.Range firstCell = (worksheetTasks.Cells[1, 1] as Excel.Range);
            firstCell.EntireColumn.AutoFit();

            return worksheetTasks;
        }

        /// <summary>
        /// Strips the same characters as CreateExcelTaskWorksheet and appends a space and a counter
        /// to the root while the name is taken. A null or empty root becomes "Main".
        /// </summary>
        public static string GetUniqueTaskSheetName(Excel.Workbook workbook, string sheetNameRoot)
        {
            if (string.IsNullOrEmpty(sheetNameRoot))
            {
                sheetNameRoot = @"Main";
            }

            // make sure to remove specific Excel characters
            sheetNameRoot = sheetNameRoot.Replace(@"\", "");
            sheetNameRoot = sheetNameRoot.Replace(@"/", "");
            sheetNameRoot = sheetNameRoot.Replace("?", "");
            sheetNameRoot = sheetNameRoot.Replace("*", "");

            // Each candidate is the root with the next counter, cut to Excel's 31 characters.
            string sheetName = sheetNameRoot.Length > 31 ? sheetNameRoot.Substring(0, 31) : sheetNameRoot;
            int i = 1;
            while (SheetNameExists(workbook, sheetName))
            {
                string suffix = " " + i.ToString();
                sheetName = sheetNameRoot.Substring(0, System.Math.Min(sheetNameRoot.Length, 31 - suffix.Length)) + suffix;
                i++;
            }

            return sheetName;
        }

        /// <summary>
        /// Returns an already-open workbook whose FullName, lowercased, equals fileName. Otherwise
        /// it returns the result of ExcelUtils.TryOpenWorkbook and copies that call's error into
        /// LastError.
        /// </summary>
        public Excel.Workbook OpenWorkbook(Excel._Application app, string fileName)
        {
            Excel.Workbook excelWorkbook = null;

            LastError = "";

            foreach (Excel.Workbook workbook in app.Workbooks)
            {
                if (workbook.FullName.ToLower() == fileName)
                {
                    excelWorkbook = workbook;
                    break;
                }
            }

            if (excelWorkbook == null)
            {
                excelWorkbook = ExcelUtils.TryOpenWorkbook(app, fileName);
                LastError = ExcelUtils.LastError;
            }

            return excelWorkbook;
        }

        /// <summary>
        /// The match ignores case because Excel treats sheet names that differ only in case as the
        /// same name.
        /// </summary>
        private static bool SheetNameExists(Excel.Workbook workbook, string sheetName)
        {
            bool result = false;

            foreach (Excel.Worksheet item in workbook.Sheets)
            {
                if (item.Name.ToLower() == sheetName.ToLower())
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the text and, when attributes are given, applies fill, font colour, style flags,
        /// face and size. ColorTranslator.ToWin32 turns each Color into the integer colour value
        /// Excel expects, and null attributes leave the cell's existing formatting as it is.
        /// </summary>
        public static void SetCellText(Excel.Worksheet worksheet, int rowIndex, int columnIndex, string text, OfficeFontAttributes textAttributes)
        {
            Excel.Range cell = (worksheet.Cells[rowIndex, columnIndex] as Excel.Range);
            cell.Value2 = text;

            if (textAttributes != null)
            {
                cell.Interior.Color = ColorTranslator.ToWin32(textAttributes.BackgroundColor);
                cell.Font.Color = ColorTranslator.ToWin32(textAttributes.ForegroundColor);
                cell.Font.Bold = textAttributes.Bold;
                cell.Font.Italic = textAttributes.Italic;
                cell.Font.Underline = textAttributes.Underline;
                cell.Font.Strikethrough = textAttributes.Strikethrough;
                cell.Font.Name = textAttributes.FontName;
                cell.Font.Size = textAttributes.FontSize;
            }
        }

        /// <summary>
        /// Each edge is set separately, and a false flag clears that edge rather than leaving it
        /// unchanged.
        /// </summary>
        public static void SetCellBorders(Excel.Range range, bool topBorder, bool leftBorder, bool rightBorder, bool bottomBorder)
        {
            SetCellBorder(range.Borders[Excel.XlBordersIndex.xlEdgeBottom], bottomBorder);
            SetCellBorder(range.Borders[Excel.XlBordersIndex.xlEdgeLeft], leftBorder);
            SetCellBorder(range.Borders[Excel.XlBordersIndex.xlEdgeRight], rightBorder);
            SetCellBorder(range.Borders[Excel.XlBordersIndex.xlEdgeTop], topBorder);
        }

        private static void SetCellBorder(Excel.Border border, bool visible)
        {
            if (visible)
            {
                border.LineStyle = Excel.XlLineStyle.xlContinuous;
                border.Weight = Excel.XlBorderWeight.xlThin;
            }
            else
            {
                border.LineStyle = Excel.XlLineStyle.xlLineStyleNone;
            }
        }

        private void AddTaskInfoToSheet(Excel.Worksheet worksheet, int rowIndex, SPACommon.TaskInformation taskInfo)
        {
            int index = 1;

            // The header is written only together with the first task, so an empty task list
            // leaves the sheet blank.
            if (rowIndex == 1)
            {
              AddTaskItemToSheet(worksheet,rowIndex, 1, "Task ID");
              AddTaskItemToSheet(worksheet, rowIndex, 2, "Name");
              AddTaskItemToSheet(worksheet, rowIndex, 3, "Duration");
              AddTaskItemToSheet(worksheet, rowIndex, 4, "Start");
              AddTaskItemToSheet(worksheet, rowIndex, 5, "Finish");
              AddTaskItemToSheet(worksheet, rowIndex, 6, "Predecessors");
              AddTaskItemToSheet(worksheet, rowIndex, 7, "Resource Names");
            }
            
            // Only the part of TaskId before the first "|" is shown: "12|abc" becomes "12", and an
            // ID without "|" is kept whole.
            string id = taskInfo.TaskId;
            int separatorIndex = taskInfo.TaskId.IndexOf("|");
            if(separatorIndex != -1)
            {
                id = id.Substring(0, separatorIndex);
            }

            AddTaskItemToSheet(worksheet, rowIndex + 1, index++, id);
            AddTaskItemToSheet(worksheet, rowIndex + 1, index++, taskInfo.TaskName);
            AddTaskItemToSheet(worksheet, rowIndex + 1, index++, taskInfo.DurationInDays().ToString() + " days");

            // DateTime.MinValue marks an unset date and is shown as "N/A".
            if (taskInfo.StartDate != System.DateTime.MinValue)
            {
                AddTaskItemToSheet(worksheet, rowIndex + 1, index++, taskInfo.StartDate.ToShortDateString());
            }
            else
            {
                AddTaskItemToSheet(worksheet, rowIndex + 1, index++, "N/A");
            }

            if (taskInfo.FinishDate != System.DateTime.MinValue)
            {
                AddTaskItemToSheet(worksheet, rowIndex + 1, index++, taskInfo.FinishDate.ToShortDateString());
            }
            else
            {
                AddTaskItemToSheet(worksheet, rowIndex + 1, index++, "N/A");
            }

            AddTaskItemToSheet(worksheet, rowIndex + 1, index++, taskInfo.Predecessors);
            AddTaskItemToSheet(worksheet, rowIndex + 1, index++, taskInfo.ResourceNames);
        }

        /// <summary>
        /// A null or empty value leaves the cell blank instead of writing an empty string into it.
        /// </summary>
        private void AddTaskItemToSheet(Excel.Worksheet worksheet, int rowIndex, int columnIndex, string val)
        {
            Excel.Range cell = (worksheet.Cells[rowIndex, columnIndex] as Excel.Range);
            if (!string.IsNullOrEmpty(val))
            {
                cell.Value2 = val;
            }
        }

        /// <summary>
        /// Adds a table of rows × columns at the current selection, sized to the window, then
        /// applies the given preset. The AutoFormat flags apply borders, shading, font, colour and
        /// heading rows, skip the special last-row, first-column and last-column formats, and turn
        /// on auto-fit.
        /// </summary>
        public Word.Table CreateWordTable(Word.Document doc, int columns, int rows,
            Word.WdTableFormat style)
        {
            object autofit = Word.WdAutoFitBehavior.wdAutoFitWindow;

            Word.Table newTable = doc.Tables.Add(doc.ActiveWindow.Selection.Range, rows, columns,
                ref missing, ref autofit);

            object st = style;

            newTable.AutoFormat(ref st, ref otrue, ref otrue, ref otrue,
                ref otrue, ref otrue, ref ofalse, ref ofalse, ref ofalse, ref otrue);


            return newTable;
        }

        public Word.Table CreateWordTaskTable(Word.Document doc, List<TaskInformation> taskInformation, string bookmarkId, string title)
        {
            ResetError();

            bool hasTitle = false;
            // The row count is the tasks plus one header row, plus one title row when a title is
            // given; for example, 3 tasks with a title give 5 rows of 8 columns.
            int tableRows = taskInformation.Count;
            if (!string.IsNullOrEmpty(title))
            {
                hasTitle = true;
                tableRows += 1;
            }

            object autofit = Word.WdAutoFitBehavior.wdAutoFitWindow;

            Word.Table newTable = doc.Tables.Add(doc.ActiveWindow.Selection.Range, tableRows + 1, 8,
                ref missing, ref autofit);

            object st = Word.WdTableFormat.wdTableFormatGrid1;

            newTable.AutoFormat(ref st, ref otrue, ref otrue, ref otrue,
                ref otrue, ref otrue, ref ofalse, ref ofalse, ref ofalse, ref otrue);

            int RowIndex = 1;

            // The bookmark spans the whole table range, so the given id refers to the complete
            // table.
            if (!string.IsNullOrEmpty(bookmarkId))
            {
                object bookMarkRange = newTable.Range;
                doc.Bookmarks.Add(bookmarkId, ref bookMarkRange);
            }

            // The title goes in the first row with that row's first two cells merged; the
            // remaining cells of the title row stay empty.
            if (hasTitle)
            {
                newTable.Rows[RowIndex].Cells[1].Range.Text = title;
                newTable.Rows[RowIndex].Cells[1].Merge(newTable.Rows[RowIndex].Cells[2]);
                RowIndex += 1;
            }


            newTable.Rows[RowIndex].Cells[1].Range.Text = "Unique ID";
            newTable.Rows[RowIndex].Cells[2].Range.Text = "Name";
            newTable.Rows[RowIndex].Cells[3].Range.Text = "Task ID";
            newTable.Rows[RowIndex].Cells[4].Range.Text = "Start";
            newTable.Rows[RowIndex].Cells[5].Range.Text = "Finish";
            newTable.Rows[RowIndex].Cells[6].Range.Text = "Duration";
            newTable.Rows[RowIndex].Cells[7].Range.Text = "Predecessors";
            newTable.Rows[RowIndex].Cells[8].Range.Text = "Resource Names";
            RowIndex += 1;

            // Unique ID shows only the text after the last "|", so "proj|42" gives "42". The Task
            // ID column keeps the full TaskId, unlike the Excel sheet.
            foreach (TaskInformation taskInfo in taskInformation)
            {
                // Unique ID
                int index  = taskInfo.UniqueIdentifier.LastIndexOf("|");
                string uniqueId = taskInfo.UniqueIdentifier;
                if (index > -1)
                {
                    uniqueId = taskInfo.UniqueIdentifier.Substring(index + 1);
                }
                newTable.Rows[RowIndex].Cells[1].Range.Text = uniqueId; 

                // Name
                newTable.Rows[RowIndex].Cells[2].Range.Text = taskInfo.TaskName;

                // Task ID
                newTable.Rows[RowIndex].Cells[3].Range.Text = taskInfo.TaskId;

                // Start Date
                newTable.Rows[RowIndex].Cells[4].Range.Text = (taskInfo.StartDate == System.DateTime.MinValue ? "N/A" : taskInfo.StartDate.ToShortDateString());

                // Finish Date
                newTable.Rows[RowIndex].Cells[5].Range.Text = (taskInfo.FinishDate == System.DateTime.MinValue ? "N/A" : taskInfo.FinishDate.ToShortDateString());

                // Duration
                newTable.Rows[RowIndex].Cells[6].Range.Text = taskInfo.DurationInDays().ToString() + " days";

                // Predecessors
                newTable.Rows[RowIndex].Cells[7].Range.Text = taskInfo.Predecessors;

                // Resources
                newTable.Rows[RowIndex].Cells[8].Range.Text = taskInfo.ResourceNames;

                RowIndex += 1;
            }


            // add a back to top hyperlink
            object BackToTopSubAddress = "_top";
            object BackToTopText = "Back to scorecard";
            
            // set cursor at the document end
            object unit = Word.WdUnits.wdStory;
            // Moving the selection to the end of the story places the hyperlink after all the
            // content of the main text, not at the point where the table was inserted.
            doc.ActiveWindow.Selection.EndKey(ref unit, ref missing);

            // create a hyperlink and format it
            Word.Range newRange = doc.ActiveWindow.Selection.Range;
            // The link is added on the selection's range with "_top" as its subaddress and the
            // back-to-top text as the text it shows.
            doc.ActiveWindow.Selection.Hyperlinks.Add(newRange, ref missing, ref BackToTopSubAddress, ref missing, ref BackToTopText, ref missing);

            return newTable;
        }

        /// <summary>
        /// Starts Word; null, with the reason in LastError, when it cannot be started.
        /// </summary>
        public Word._Application StartWord()
        {
            ResetError();
            try
            {
                return new Word.Application();
            }
            catch (System.Exception x)
            {
                HadError = true;
                LastError = x.Message;
                return null;
            }
        }

        private void ResetError()
        {
            LastError = "";
            HadError = false;
        }
    }
}
