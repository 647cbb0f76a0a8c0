using System;
using System.Collections.Generic;
using SAL;
using Microsoft.Office.Interop.Excel;

namespace Reports
{
	/// <summary>
	/// The Excel half of the report: a workbook whose sheet counts the tasks of each total slack
	/// range (in days) that have started, are not finished, are to start within the 90 days after
	/// the status date, or later, each also as a percentage of all the tasks.
	/// </summary>
	public partial class FloatDistribution
	{
		// Slack is held in minutes; like CriteriaUtils, a day counts 480 of them.
		private const double MinutesPerDay = 480;

		private static readonly string[] rangeNames = { "< 0", "0", "1 - 10", "11 - 20", "21 - 44", "> 44" };

		private bool RenderReport(List<IBelrovelTask> tasks)
		{
			totalTasks = new List<IBelrovelTask>();
			startedTasks = new List<IBelrovelTask>();
			notFinishedTasks = new List<IBelrovelTask>();
			startingIn90Days = new List<IBelrovelTask>();
			startingAfter90Days = new List<IBelrovelTask>();
			List<IBelrovelTask>[] rangeTasks = new List<IBelrovelTask>[rangeNames.Length];
			for (int i = 0; i < rangeTasks.Length; i++)
			{
				rangeTasks[i] = new List<IBelrovelTask>();
			}

			foreach (IBelrovelTask task in tasks)
			{
				if (task == null || task.Summary)
				{
					continue;
				}
				totalTasks.Add(task);
				rangeTasks[GetRangeIndex(task.TotalSlack / MinutesPerDay)].Add(task);
				if (task.ActualStart != DateTime.MinValue)
				{
					startedTasks.Add(task);
				}
				else
				{
					DateTime statusDate = task.StatusDate == DateTime.MinValue ? DateTime.Today : task.StatusDate;
					(task.Start <= statusDate.AddDays(90) ? startingIn90Days : startingAfter90Days).Add(task);
				}
				if (task.ActualFinish == DateTime.MinValue)
				{
					notFinishedTasks.Add(task);
				}
			}

			try
			{
				if (app == null)
				{
					app = new Application();
				}
				Workbook workbook = app.Workbooks.Add(missing);
				Worksheet worksheet = workbook.ActiveSheet as Worksheet;
				worksheet.Name = "Float Distribution";
				SetupColumns(worksheet);

				string[] headers = { "Total Slack (days)", "Started", "Not Finished", "Starting in 90 Days", "Starting after 90 Days",
					"Started %", "Not Finished %", "Starting in 90 Days %", "Starting after 90 Days %" };
				for (int column = 0; column < headers.Length; column++)
				{
					SetCellText(worksheet, 1, column + 1, headers[column], true);
					CenterCell(worksheet, 1, column + 1);
				}

				for (int range = 0; range <= rangeNames.Length; range++)
				{
					FloatDistributionDetailItem item = range < rangeNames.Length
						? CreateDetailItem(rangeTasks[range], rangeNames[range])
						: CreateDetailItem(totalTasks, "Total");
					string[] values = { item.RangeName, item.Started.ToString(), item.NotFinished.ToString(), item.Starting.ToString(),
						item.StartingAfter.ToString(), item.StartedPct.ToString("f1"), item.NotFinishedPct.ToString("f1"),
						item.StartingPct.ToString("f1"), item.StartingAfterPct.ToString("f1") };
					for (int column = 0; column < values.Length; column++)
					{
						SetCellText(worksheet, range + 2, column + 1, values[column], range == rangeNames.Length);
						CenterCell(worksheet, range + 2, column + 1);
					}
				}

				app.Visible = true;
			}
			catch (Exception x)
			{
				hadError = true;
				lastError = x.Message;
				return false;
			}
			return true;
		}

		// The index in rangeNames of the range that holds the slack.
		private static int GetRangeIndex(double slackDays)
		{
			if (slackDays < 0)
			{
				return 0;
			}
			if (slackDays == 0)
			{
				return 1;
			}
			return slackDays <= 10 ? 2 : slackDays <= 20 ? 3 : slackDays <= 44 ? 4 : 5;
		}
	}
}
