/*
 * Builds one Excel workbook per project key from a WPF window, using the checkboxes on that
 * window. The Generate click walks the report's project keys and stops at the first workbook that
 * fails. For each key it writes a header row, then one row per criterion in sort order, then
 * optional task sheets. SetupColumnHeaders and CreateReportItemCells must add their optional
 * columns under the same checkbox conditions, or the data cells drift under the wrong headers. The
 * Excel application instance is kept in a field and reused across keys and clicks, and every cell
 * goes through SetCell.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Office.Interop.Excel;
using SPACommon.Objects;
using SAL;
using SPACommon;
using SPAInternal;
using System.Drawing;
using Excel = Microsoft.Office.Interop.Excel;

namespace Reports
{
	/// <summary>
	/// Interaction logic for ExcelAnalyzerTable.xaml
	/// </summary>

    public partial class ExcelAnalyzerTable : System.Windows.Window
    {
        /// <summary>
        /// Holds the project keys and criterion rows that each workbook is built from.
        /// </summary>
        private ReportOutput reportOutput;
        /// <summary>
        /// Created on first use and then reused, so later workbooks open in the same Excel
        /// instance.
        /// </summary>
        private Excel._Application app;
        /// <summary>
        /// Header layout for the current sheet, rebuilt by SetupColumnHeaders each time a workbook
        /// is made.
        /// </summary>
        private List<CellInformation> columnInformation = new List<CellInformation>();

        /// <summary>
        /// Passed to COM methods for optional arguments that are not given.
        /// </summary>
        object missing = Type.Missing;

        ReportUtils reportUtils = new ReportUtils();

        /// <summary>
        /// Each colour pair is a dark font with a pale fill; scores, headers and range lookups all
        /// compare against these exact field values.
        /// </summary>
        System.Drawing.Color greenForeground = System.Drawing.Color.FromArgb(0, 97, 0);
        System.Drawing.Color greenBackground = System.Drawing.Color.FromArgb(198, 239, 206);
        System.Drawing.Color yellowForeground = System.Drawing.Color.FromArgb(156, 101, 0);
        System.Drawing.Color yellowBackground = System.Drawing.Color.FromArgb(255, 235, 156);
        System.Drawing.Color redForeground = System.Drawing.Color.FromArgb(156, 0, 6);
        System.Drawing.Color redBackground = System.Drawing.Color.FromArgb(255, 199, 206);

        public ExcelAnalyzerTable(ReportOutput reportOutput)
        {
            this.reportOutput = reportOutput;
            // Sets the main window as owner before the XAML loads, so the dialog is tied to the
            // main window.
            Owner = System.Windows.Application.Current.MainWindow;
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void buttonGenerate_Click(object sender, RoutedEventArgs e)
        {
            // Returns without any message when Excel is not installed.
            if (!OfficeUtils.IsExcelInstalled())
            {
                return;
            }
            foreach (var key in reportOutput.ProjectKeys)
            {
                // A failed key has already shown its own message box, so the loop simply stops and
                // later keys are skipped.
                if (!GenerateExcelForProjectKey(reportOutput, key))
                {
                    return;
                }
            }
        }

        #region CreateSingleProjectExcelWorkbook
        /// <summary>
        /// A new workbook for the project: a header row, then one row per criterion in sort order,
        /// and, when asked for, a task sheet per criterion that matched tasks.
        /// </summary>
        private bool GenerateExcelForProjectKey(ReportOutput reportOutput, ExtractedTaskInformation key)
        {
            try
            {
                // Keeps the existing instance, so a second click adds workbooks to the Excel
                // already open.
                if (app == null)
                {
                    app = new Excel.Application();
                }
                Excel.Workbook workbook = app.Workbooks.Add(missing);
                Excel.Worksheet worksheet = workbook.ActiveSheet as Excel.Worksheet;
                // A unique name is asked for because a workbook can already hold a sheet with the
                // report name.
                worksheet.Name = ReportUtils.GetUniqueTaskSheetName(workbook, reportOutput.ReportName);
                // Row 1 gets the headers; data rows start at row 2.
                SetupColumnHeaders(worksheet);

                bool autofit = checkBoxAutoSizeColumns.IsChecked == true;
                // Column 1 holds a 1-based row number and the criterion cells start at column 2,
                // under "Criteria Name". For example, the third item (row 2) is written to Excel
                // row 4 and numbered "3".
                List<ReportOutputItem> items = reportOutput.OutputItems.OrderBy(i => i.SortOrder).ToList();
                for (int row = 0; row < items.Count; row++)
                {
                    SetCell(worksheet, row + 2, 1, new CellInformation { CellText = (row + 1).ToString() }, autofit);
                    List<CellInformation> cells = CreateReportItemCells(items[row], key);
                    for (int column = 0; column < cells.Count; column++)
                    {
                        SetCell(worksheet, row + 2, column + 2, cells[column], autofit);
                    }
                }

                // Only criteria whose score for this key matched at least one task get their own
                // sheet, named after the criterion.
                if (checkBoxCreateTaskSheets.IsChecked == true)
                {
                    foreach (ReportOutputItem item in items.Where(i => i.Score[key].MatchedTasks.Count > 0))
                    {
                        reportUtils.CreateExcelTaskWorksheet(app, item.Score[key].MatchedTasks, item.Criteria.Name);
                    }
                }

                // Excel is shown only after all cells are written, so the user does not watch it
                // fill row by row.
                app.Visible = true;
                OfficeUtils.ForceExcelToForeground(app);
                return true;
            }
            catch (Exception x)
            {
                MessageBox.Show(this, x.Message, Title);
                return false;
            }
        }

        /// <summary>
        /// Returns the cells for one criterion row, starting at column 2. Their order is: name,
        /// optional description, score, matched count, green, yellow and red ranges, then optional
        /// task ids. This must match the header order; the "Notes" header gets no data cell.
        /// </summary>
        private List<CellInformation> CreateReportItemCells(ReportOutputItem reportOutputItem, ExtractedTaskInformation key)
        {
            List<CellInformation> cells = new List<CellInformation>();
            // The helper's Red, Yellow or Green is swapped for the pale fill and dark font used in
            // the sheet. Color equality also compares whether a colour is a named one, so only the
            // named colours match. Any other colour is left as it is, with the default red font.
            System.Drawing.Color scoreColor = ScoringHelper.GetScoreColor(reportOutputItem.Criteria, reportOutputItem.Score[key]);


            System.Drawing.Color foregroundColor = redForeground;
            if (scoreColor == System.Drawing.Color.Red)
            {
                scoreColor = redBackground;
                foregroundColor = redForeground;
            }
            else if (scoreColor == System.Drawing.Color.Yellow)
            {
                scoreColor = yellowBackground;
                foregroundColor = yellowForeground;
            }
            else if (scoreColor == System.Drawing.Color.Green)
            {
                scoreColor = greenBackground;
                foregroundColor = greenForeground;
            }

            // The name is bold only when the score fell in the red band.
            cells.Add(new CellInformation { CellText = reportOutputItem.Criteria.Name, Bold = scoreColor == redBackground });
            if (checkBoxIncludeCriteriaDescriptions.IsChecked == true)
            {
                cells.Add(new CellInformation { CellText = reportOutputItem.Criteria.Description, Bold = false });
            }
            // Formatted with two decimals, so a score of 87.5 shows as "87.50".
            CellInformation yourScoreCell = new CellInformation
            {
                CellText = ScoringHelper.GetScoringValue(reportOutputItem.Criteria, reportOutputItem.Score[key]).ToString("f2"),
                ForegroundColor = foregroundColor,
                Bold = false
            };
            // The fill is applied only when colouring is checked. Bolding red scores also needs
            // colouring, because it tests the fill.
            if (checkBoxColorCells.IsChecked == true)
            {
                yourScoreCell.BackgroundColor = scoreColor;
                if (checkBoxBoldRedTasks.IsChecked == true && scoreColor == redBackground)
                {
                    yourScoreCell.Bold = true;
                }
            }

            cells.Add(yourScoreCell);
            cells.Add(new CellInformation { CellText = reportOutputItem.Score[key].Matched.ToString() });
            // The range texts are looked up by passing this window's own fill fields, which
            // GetRangeText compares by value.
            cells.Add(new CellInformation { CellText = GetRangeText(reportOutputItem.Criteria, greenBackground) });
            cells.Add(new CellInformation { CellText = GetRangeText(reportOutputItem.Criteria, yellowBackground) });
            cells.Add(new CellInformation { CellText = GetRangeText(reportOutputItem.Criteria, redBackground) });
            if (checkBoxIncludeMatchingTaskIds.IsChecked == true)
            {
                // Joins the matched ids with ", ", so ids 4 and 9 give "4, 9".
                cells.Add(new CellInformation { CellText = string.Join(", ", reportOutputItem.Score[key].MatchedIds.ConvertAll<string>(p => p.ToString()).ToArray())});
            }
            return cells;
        }

        /// <summary>
        /// Returns the percent band text for the given colour under the criterion's grading. The
        /// colour must be one of the three fill fields; any other colour, or a grading not handled
        /// here, returns an empty string.
        /// </summary>
        private string GetRangeText(Criteria criteria, System.Drawing.Color color)
        {
            string rangeText = "";

            switch (criteria.Grading)
            {
                // Pass/fail grading has no middle band, so yellow is always "N/A".
                case GradingType.BooleanGrade:
                    {
                        if (color == this.greenBackground)
                        {
                            rangeText = "0";
                        }
                        if (color == this.yellowBackground)
                        {
                            rangeText = "N/A";
                        }
                        if (color == this.redBackground)
                        {
                            rangeText = "> 1";
                        }
                    }
                    break;
                // Example for HigherIsBetter with LeftValue 50 and MiddleValue 80: green is "80% -
                // 100%", yellow "50% - 80%", red "0% - 50%". LowerIsBetter with 20 and 40 gives
                // green "0% - 20%", yellow "20% - 40%", red "40% - 100%".
                case GradingType.HigherIsBetter:
                case GradingType.LowerIsBetter:
                    {
                        if (color == this.greenBackground)
                        {
                            if (criteria.Grading == GradingType.HigherIsBetter)
                            {
                                rangeText = GetPercentString(criteria.MiddleValue) + " - 100%";
                            }
                            else
                            {
                                rangeText = "0% - " + GetPercentString(criteria.LeftValue);
                            }
                        }
                        if (color == this.yellowBackground)
                        {
                            // A criterion scored with only two colours has no yellow band.
                            if (criteria.ScoreColorCount == 2)
                            {
                                rangeText = "N/A";
                            }
                            else
                            {
                                rangeText = GetPercentString(criteria.LeftValue) + " - " + GetPercentString(criteria.MiddleValue);
                            }
                        }
                        if (color == this.redBackground)
                        {
                            if (criteria.Grading == GradingType.HigherIsBetter)
                            {
                                rangeText = "0% - " + GetPercentString(criteria.LeftValue);
                            }
                            else
                            {
                                rangeText = GetPercentString(criteria.MiddleValue) + " - 100%";
                            }
                        }

                    }
                    break;
                // Here LeftValue is the ideal centre, MiddleValue is half the green width, and
                // EndValue is the yellow width on each side. Example: 50, 10 and 15 give green
                // "40%-60%", yellow "25%-40%,60%-75%" and red "0%-25%,75%-100%". The bounds are
                // not clamped, so they can fall below 0 or above 100.
                case GradingType.Ideal:
                    {
                        double leftValue = criteria.LeftValue;
                        double middleValue = criteria.MiddleValue;
                        double rightValue = criteria.EndValue;
                        double lowGreenValue = leftValue - middleValue;
                        double highGreenValue = leftValue + middleValue;
                        double endValue = highGreenValue + rightValue;
                        double lowEndValue = lowGreenValue - rightValue;
                        if (color == this.greenBackground)
                        {
                            rangeText = GetPercentString(lowGreenValue) + "-" + GetPercentString(highGreenValue);
                        }
                        if (criteria.ScoreColorCount > 2)
                        {
                            if (color == this.yellowBackground)
                            {
                                rangeText = GetPercentString(lowEndValue) + "-" + GetPercentString(lowGreenValue) + "," + GetPercentString(highGreenValue) + "-" + GetPercentString(endValue);
                            }
                            if (color == this.redBackground)
                            {
                                rangeText = "0%-" + GetPercentString(lowEndValue) + "," + GetPercentString(endValue) + "-100%";
                            }

                        }
                        else
                        {
                            if (color == this.yellowBackground)
                            {
                                rangeText = "N/A";
                            }
                            if (color == this.redBackground)
                            {
                                // With two colours, red is everything outside green. With the
                                // example values this is "0%-40%,60%-100%".
                                rangeText = "0%-" + GetPercentString(lowGreenValue) + "," + GetPercentString(highGreenValue) + "-100%";
                            }
                        }
                        break;
                    }
                case GradingType.NoGrade:
                    {
                        rangeText = "N/A";
                        break;
                    }
            }
            return rangeText;
        }

        /// <summary>
        /// Uses the default ToString with no rounding, so 12.5 becomes "12.5%" where the current
        /// culture uses a decimal point.
        /// </summary>
        private string GetPercentString(double d)
        {
            return d.ToString() + "%";
        }

        private void SetupColumnHeaders(Excel.Worksheet worksheet)
        {
            // Cleared first because the list is a field reused for every workbook.
            columnInformation.Clear();
            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "#", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Criteria Name", Bold = true });
            // These two optional headers must use the same checkbox tests as
            // CreateReportItemCells.
            if (checkBoxIncludeCriteriaDescriptions.IsChecked == true)
            {
                columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Description", Bold = true });
            }
            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Your Score", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "# of Tasks", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = greenBackground, ForegroundColor = greenForeground, CellText = "Green % Range", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = yellowBackground, ForegroundColor = yellowForeground, CellText = "Yellow % Range", Bold = true });
            columnInformation.Add(new CellInformation { BackgroundColor = redBackground, ForegroundColor = redForeground, CellText = "Red % Range", Bold = true });
            if (checkBoxIncludeMatchingTaskIds.IsChecked == true)
            {
                columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Tasks Affected", Bold = true });
            }
            columnInformation.Add(new CellInformation { BackgroundColor = null, CellText = "Notes", Bold = true });
            // Excel columns are 1-based, so list entry i - 1 goes to column i.
            for (int i = 1; i < columnInformation.Count + 1; i++)
            {
                CellInformation cell = columnInformation[i - 1];
                SetCell(worksheet, 1, i, cell);
            }
        }

        /// <summary>
        /// Writes a cell without autofitting; the header row uses this overload.
        /// </summary>
        private Excel.Range SetCell(Excel.Worksheet worksheet, int rowIndex, int columnIndex, CellInformation cellInformation)
        {
            return SetCell(worksheet, rowIndex, columnIndex, cellInformation, false);
        }

        private Excel.Range SetCell(Excel.Worksheet worksheet, int rowIndex, int columnIndex, CellInformation cellInformation, bool autofit)
        {
            // Both indices are 1-based Excel coordinates.
            Excel.Range range = worksheet.Cells[rowIndex, columnIndex] as Excel.Range;
            range.Value2 = cellInformation.CellText;
            // A null fill leaves the cell's existing interior untouched.
            if (cellInformation.BackgroundColor != null)
            {
                range.Interior.Color = System.Drawing.ColorTranslator.ToWin32(cellInformation.BackgroundColor.Value);
            }
            // Bold is always set, on or off, so a reused cell never keeps an earlier bold state.
            if (cellInformation.Bold)
            {
                range.Font.Bold = true;
            }
            else
            {
                range.Font.Bold = false;
            }
            if (cellInformation.ForegroundColor != null)
            {
                // Excel takes colours as Win32 values, so ColorTranslator converts the
                // System.Drawing colour first.
                range.Font.Color = System.Drawing.ColorTranslator.ToWin32(cellInformation.ForegroundColor.Value);
            }
            // Autofits the whole column after each cell, so the width follows the longest text
            // written so far.
            if (autofit)
            {
                range.EntireColumn.AutoFit();
            }
            return range;
        }
        #endregion
    }
    /// <summary>
    /// Text and optional styling for a single Excel cell, as read by SetCell. A null colour means
    /// the cell keeps Excel's default for that property.
    /// </summary>
    public class CellInformation
    {
        public string CellText { get; set; }
        public System.Drawing.Color? BackgroundColor { get; set; }
        public System.Drawing.Color? ForegroundColor { get; set; }
        public bool Bold { get; set; }
    }
}
