/*
 * Implements a float (total slack) distribution report in Excel for the ISPAReport host. RunReport
 * clears the last error and checks that Excel is installed. It then adds one output definition per
 * project key and renders that key's tasks, stopping at the first failure. CreateDetailItem counts
 * how many tasks of one range appear in each shared category list, and sets TotalTasks from the
 * full task list. DisplayReport brings the Excel instance back to the front only while it still
 * has an active workbook.
 */
using System.Collections.Generic;
using System.Linq;
using SAL;
using SPACommon;
using SPACommon.Objects;
using Microsoft.Office.Interop.Excel;
using SPAInternal;
using System;

namespace Reports
{
	public partial class FloatDistribution : ISPAReport
	{
		private bool hadError = false;
		private string lastError = "";
		private object missing = Type.Missing;
		private ReportUtils reportUtils = new ReportUtils();
		/// <summary>
		/// Kept after the report runs so DisplayReport can bring the same Excel instance back to
		/// the front.
		/// </summary>
		private Microsoft.Office.Interop.Excel._Application app = null;

		/// <summary>
		/// Category lists shared by the object; CreateDetailItem intersects each of them with a
		/// range's tasks.
		/// </summary>
		private List<IBelrovelTask> totalTasks;
		private List<IBelrovelTask> startedTasks;
		private List<IBelrovelTask> notFinishedTasks;
		private List<IBelrovelTask> startingIn90Days;
		private List<IBelrovelTask> startingAfter90Days;

		#region ISPAReport Members

		public string Id
		{
			get { return "{3E12ECB2-79A5-4b81-9E04-7207ED0D2008}"; }
		}

		public string ReportName
		{
			get { return "Float Distribution Report"; }
		}

		public string ReportDescription
		{
			get { return "Report that helps to visualize total slack distribution"; }
		}

		public bool DisplayReport()
		{
			// A null instance or no active workbook is treated as Excel having been closed.
			if (app != null && app.ActiveWorkbook != null)
			{
				OfficeUtils.ForceExcelToForeground(app);
			}
			else
			{
				lastError = "Excel is no longer available.  You may have already closed Excel.  To view the report, please select Analyze and save the report.";
				return false;
			}
			return true;
		}

		public bool RunReport(Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> tasks, Dictionary<ExtractedTaskInformation, List<Score>> scores, object data)
		{
			ResetError();
			if (!OfficeUtils.IsExcelInstalled())
			{
				lastError = "Could not find an Excel installation";
				return false;
			}

			// Each key gets its output entry before it is rendered, so a failed key still leaves
			// its entry in FinalOutputs.
			foreach (var key in tasks.Keys)
			{
				var currentTasks = tasks[key];
				// "internal" is used as the file name, and no display output is flagged for the
				// entry.
				FinalOutputs.Add(new OutputDefinition { HasOutputFile = true, DisplayName = ReportUtils.GetDisplayName(key.TaskProviderId, key.ProjectItemData), ProjectItem = key.ProjectItem, HasOutputDisplay = false, OutputFileName = "internal", SmallImageFile = "Excel.png" });
				if (!RenderReport(currentTasks))
				{
					return false;
				}
			}
			return true;
		}

		private void CenterCell(Worksheet worksheet, int rowIndex, int colIndex)
		{
			Range rng = worksheet.Cells[rowIndex, colIndex] as Range;
			rng.HorizontalAlignment = XlHAlign.xlHAlignCenter;
		}

		/// <summary>
		/// Column 1 is 12 characters wide and columns 2 through 9 are each 14.4.
		/// </summary>
		private void SetupColumns(Worksheet worksheet)
		{
			Range rng = worksheet.Cells[1, 1] as Range;
			rng.EntireColumn.ColumnWidth = 12;

			rng = worksheet.Cells[1, 2] as Range;
			rng.EntireColumn.ColumnWidth = 14.4;
			rng = worksheet.Cells[1, 3] as Range;
			rng.EntireColumn.ColumnWidth = 14.4;
			rng = worksheet.Cells[1, 4] as Range;
			rng.EntireColumn.ColumnWidth = 14.4;
			rng = worksheet.Cells[1, 5] as Range;
			rng.EntireColumn.ColumnWidth = 14.4;
			rng = worksheet.Cells[1, 6] as Range;
			rng.EntireColumn.ColumnWidth = 14.4;
			rng = worksheet.Cells[1, 7] as Range;
			rng.EntireColumn.ColumnWidth = 14.4;
			rng = worksheet.Cells[1, 8] as Range;
			rng.EntireColumn.ColumnWidth = 14.4;
			rng = worksheet.Cells[1, 9] as Range;
			rng.EntireColumn.ColumnWidth = 14.4;
		}

		private void SetCellText(Worksheet worksheet, int rowIndex, int columnIndex, string text, bool bold)
		{
			Range rng = worksheet.Cells[rowIndex, columnIndex] as Range;
			rng.Value2 = text;
			// Only turns bold on and never off, so a cell that is already bold stays bold.
			if (bold)
			{
				rng.Font.Bold = true;
			}
		}
		private void SetCellText(Worksheet worksheet, int rowIndex, int columnIndex, string text)
		{
			SetCellText(worksheet, rowIndex, columnIndex, text, false);
		}

		public bool HadError
		{
			get { return hadError; }
		}

		public string LastError
		{
			get { return lastError; }
		}

		#endregion

		/// <summary>
		/// Helper initialization method, that handles items like, filling out the number of
		/// started, not finished, starting and starting after tasks that were passed in to this
		/// method.
		/// </summary>
		/// <param name="floatTasks">The tasks that fall within this range.</param>
		/// <param name="name">The name of the range that is in play.</param>
		/// <returns>The newly populated FloatDistributionDetailItem object.</returns>
		private FloatDistributionDetailItem CreateDetailItem(List<IBelrovelTask> floatTasks, string name)
		{
			// Each count is the size of the overlap between a category list and floatTasks; for
			// example, 3 started tasks inside the range give Started = 3. TotalTasks counts the
			// full task list rather than floatTasks, so the percentages are shares of all tasks.
			FloatDistributionDetailItem detailItem = new FloatDistributionDetailItem
			{
				Started = this.startedTasks.Where(t => floatTasks.Contains(t)).Count(),
				RangeName = name,
				TotalTasks = this.totalTasks.Count(),
				NotFinished = this.notFinishedTasks.Where(t => floatTasks.Contains(t)).Count(),
				Starting = this.startingIn90Days.Where(t => floatTasks.Contains(t)).Count(),
				StartingAfter = this.startingAfter90Days.Where(t => floatTasks.Contains(t)).Count()
			};
			return detailItem;
		}

		private void ResetError()
		{
			lastError = "";
			hadError = false;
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
				List<string> rendererList = new List<string>();
				rendererList.Add("{50B01824-30A3-453c-8E3B-B6A9690840F9}");
				return rendererList;
			}
		}

		#region ISPAReport Members

		/// <summary>
		/// Created on first access and kept for the life of the object, so entries added by
		/// RunReport stay in it.
		/// </summary>
		public List<OutputDefinition> FinalOutputs
		{
			get {
				if (finalOutputs == null)
				{
					finalOutputs = new List<OutputDefinition>();
				}
				return finalOutputs;
			}
		}

		#endregion

		private List<OutputDefinition> finalOutputs;
	}
}
