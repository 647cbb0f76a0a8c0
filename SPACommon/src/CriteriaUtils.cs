/*
 * Classifies project schedule tasks (SAL.IBelrovelTask) with yes/no checks: effort, milestone,
 * complete, incomplete, unlinked, constrained and similar conditions. It also parses a task's
 * predecessor list to find the link type to a given task, converts and compares durations and
 * slack, and copies any one task field into typed out values. Two conventions run through the
 * code: DateTime.MinValue means "date not set", and durations and slack are read as minutes,
 * divided by 60 for hours or by day-length times 60 for days. None of the methods read the class's
 * fields, so each call stands alone and calls can come in any order.
 */
using System;
using FieldCommon;


namespace SPACommon
{
	public class CriteriaUtils
	{
		private IFieldProvider provider = null;

		public CriteriaUtils()
		{
		}

		#region *****************CriteriaUtils*********************

		//If Duration is > 0 and it's not a Summary task then return true
		public bool IsEffortTask(SAL.IBelrovelTask task, double durationDay)
		{
			bool found = false;

			if (!task.Summary)
			{
				double value = this.DurationValueIn(
													DurationUnits.Days,
													task,
													durationDay);


				if (value > 0)
					found = true;
			}

			return found;
		}

		/// <summary>
		/// A milestone here is any non-summary task whose Duration is exactly 0; the task's own
		/// Milestone flag is not consulted. IsIncompleteTask, IsIncompleteCriticalTask,
		/// IsNoAssignedResourceTask and IsActualFinishBeforeStart all reuse this definition.
		/// </summary>
		public bool IsMilestoneTask(SAL.IBelrovelTask task)
		{
			bool found = false;

			if (!task.Summary)
			{
				if (task.Duration == 0)
					found = true;
			}

			return found;
		}


		/// <summary>
		/// A non-summary task counts as complete as soon as ActualFinish holds any real date.
		/// Percent complete is not checked, so a task at 50% with an actual finish still counts.
		/// </summary>
		public bool IsCompleteTask(SAL.IBelrovelTask task)
		{
			bool found = false;

			if (!task.Summary)
			{
				DateTime actFinishDate = task.ActualFinish;

				if (actFinishDate != DateTime.MinValue)
					found = true;
			}

			return found;
		}

		//If ActualFinish is MinValue and Summaries are false and Milestone are false
		//return true
		public bool IsIncompleteTask(SAL.IBelrovelTask task)
		{
			// Milestones are excluded first, so a zero-duration task with no actual finish counts
			// as neither complete nor incomplete.
			bool found = false;

			if (!task.Summary)
			{
				bool milestone = this.IsMilestoneTask(task);

				DateTime actFinishDate = task.ActualFinish;

				if (!milestone && actFinishDate == DateTime.MinValue)
					found = true;
			}

			return found;
		}

		/// <summary>
		/// Same test as IsIncompleteTask, with the Critical flag also required. Every condition is
		/// gathered up front and combined in a single expression.
		/// </summary>
		public bool IsIncompleteCriticalTask(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool ms = this.IsMilestoneTask(task);
			bool critical = task.Critical;
			bool summary = task.Summary;
			DateTime actFinish = task.ActualFinish;

			if (critical &&
				actFinish == DateTime.MinValue &&
				!summary &&
				!ms)
			{
				found = true;
			}

			return found;
		}

		/// <summary>
		/// The test is exact equality with "", so a null Successors value does not count as
		/// missing. Milestones are not excluded, and finished tasks are skipped.
		/// </summary>
		public bool IsMissingSuccessors(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool summary = task.Summary;
			string succ = task.Successors;
			DateTime actFinish = task.ActualFinish;

			if (succ == "" &&
				actFinish == DateTime.MinValue &&
				!summary
				)
			{
				found = true;
			}


			return found;
		}


		/// <summary>
		/// Mirror of IsMissingSuccessors using the Predecessors string: unfinished, non-summary
		/// tasks whose predecessor text is exactly "".
		/// </summary>
		public bool IsMissingPredecessors(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool summary = task.Summary;
			string pred = task.Predecessors;
			DateTime actFinish = task.ActualFinish;

			if (pred == "" &&
				actFinish == DateTime.MinValue &&
				!summary
				)
			{
				found = true;
			}


			return found;
		}

		/// <summary>
		/// Unlike the missing-link checks, this one ignores ActualFinish. Finished summary tasks
		/// that carry successors are reported too.
		/// </summary>
		public bool IsSummaryWithSuccessors(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool summary = task.Summary;
			string succ = task.Successors;

			if (succ != "")
			{
				if (summary)
					found = true;
			}

			return found;
		}

		/// <summary>
		/// Like IsSummaryWithSuccessors: it ignores completion and reports any summary task whose
		/// Predecessors text is not "".
		/// </summary>
		public bool IsSummaryWithPredecessors(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool summary = task.Summary;
			string pred = task.Predecessors;

			if (pred != "")
			{
				if (summary)
					found = true;
			}

			return found;
		}

		/// <summary>
		/// Any constraint type other than ASAP counts, so every other value of SAL.ConstraintType
		/// flags the task, as long as it is unfinished and not a summary.
		/// </summary>
		public bool IsConstrainedTask(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool summary = task.Summary;
			DateTime actFinish = task.ActualFinish;
			SAL.ConstraintType constraintType = task.ConstraintType;

			if (!summary &&
				constraintType != SAL.ConstraintType.ASAP &&
				actFinish == DateTime.MinValue
				)
			{
				found = true;
			}

			return found;
		}

		/// <summary>
		/// Missing either baseline date is enough. For example, a baseline start with an unset
		/// baseline finish still flags the task. Only unfinished, non-summary tasks are checked.
		/// </summary>
		public bool IsMissingBaselineTask(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool summary = task.Summary;
			DateTime baseStart = task.BaselineStart;
			DateTime baseFinish = task.BaselineFinish;
			DateTime actFinish = task.ActualFinish;

			if (!summary && actFinish == DateTime.MinValue)
			{
				if (baseStart == DateTime.MinValue || baseFinish == DateTime.MinValue)
					found = true;
			}

			return found;
		}

		/// <summary>
		/// Uses string.IsNullOrEmpty, so both null and empty ResourceNames count as unassigned.
		/// Zero-duration tasks (milestones), summaries and finished tasks are skipped.
		/// </summary>
		public bool IsNoAssignedResourceTask(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool ms = this.IsMilestoneTask(task);
			bool summary = task.Summary;
			DateTime actFinishDate = task.ActualFinish;
			string name = task.ResourceNames;

			if (!summary && !ms && string.IsNullOrEmpty(name) && actFinishDate == DateTime.MinValue)
				found = true;

			return found;
		}

		/// <summary>
		/// Plain substring search over the whole predecessor text, with no parsing per entry. For
		/// example, "3FF,4" gives true and "3,4FS+2d" gives false. Summary status and completion
		/// are not checked.
		/// </summary>
		public bool WithNonFinishToStartPredecessors(SAL.IBelrovelTask task)
		{
			bool found = false;

			string pred = task.Predecessors;
			if ((pred.IndexOf("FF") != -1) ||
				(pred.IndexOf("SS") != -1) ||
				(pred.IndexOf("SF") != -1))
				found = true;

			return found;
		}


		/// <summary>
		/// A null Resources collection yields false before Count is read. Only unfinished summary
		/// tasks with at least one resource match.
		/// </summary>
		public bool IsSummariesWithResources(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool summary = task.Summary;
			DateTime actFinishDate = task.ActualFinish;

			if(task.Resources != null)
			{
				if (summary && task.Resources.Count > 0 && actFinishDate == DateTime.MinValue)
					found = true;
			}

			return found;
		}

		/// <summary>
		/// The ActualFinish check comes first. An unset ActualStart is DateTime.MinValue, and no
		/// date is earlier than that, so a task with an actual finish but no actual start is never
		/// flagged.
		/// </summary>
		public bool IsActualFinishBeforeStart(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool summary = task.Summary;
			DateTime actFinishDate = task.ActualFinish;

			bool ms = this.IsMilestoneTask(task);
			DateTime actStartDate = task.ActualStart;

			if (!summary && !ms && actFinishDate != DateTime.MinValue && actFinishDate < actStartDate)
				found = true;

			return found;
		}

		/// <summary>
		/// Uses string.IsNullOrEmpty and applies to finished and unfinished non-summary tasks
		/// alike.
		/// </summary>
		public bool IsMissingWBS(SAL.IBelrovelTask task)
		{
			bool found = false;

			bool summary = task.Summary;
			string wbs = task.WBS;

			if (string.IsNullOrEmpty(wbs) && !summary)
				found = true;

			return found;
		}

		/// <summary>
		/// Static, unlike the other checks. A NaN slack makes every operator return false. Any
		/// operator value not listed in the switch also returns false.
		/// </summary>
		public static bool SlackConditionMet(SAL.IBelrovelTask task, int days,
											 CriteriaOperatorType opType, double dayDuration)
		{
			bool found = false;

			double slack = task.TotalSlack;

			if (!double.IsNaN(slack))
			{
				//Convert to days
				int val = (int)(slack / (dayDuration * 60));

				switch (opType)
				{
					case CriteriaOperatorType.EqualTo:
						if (val == days)
							found = true;
						break;
					case CriteriaOperatorType.GreaterThan:
						if (val > days)
							found = true;
						break;
					case CriteriaOperatorType.GreaterThanOrEqualTo:
						if (val >= days)
							found = true;
						break;
					case CriteriaOperatorType.LessThan:
						if (val < days)
							found = true;
						break;
					case CriteriaOperatorType.LessThanOrEqualTo:
						if (val <= days)
							found = true;
						break;
					case CriteriaOperatorType.NotEqual:
						if (days != val)
							found = true;
						break;
				}
			}

			return found;
		}

		/// <summary>
		/// The cast truncates, so 0.5% counts as zero here and PctGTZero returns false for it.
		/// </summary>
		public bool PctEqZero(SAL.IBelrovelTask task)
		{
			int pct = (int) task.PercentComplete;

			if (pct == 0)
				return true;

			return false;
		}

		public bool PctGTZero(SAL.IBelrovelTask task)
		{
			int pct = (int) task.PercentComplete;

			if (pct > 0)
				return true;

			return false;
		}

		/// <summary>
		/// Because of truncation, 99.9% becomes 99 and still counts as below 100.
		/// </summary>
		public bool PctLT100(SAL.IBelrovelTask task)
		{
			int pct = (int) task.PercentComplete;

			if (pct < 100)
				return true;

			return false;
		}

		#endregion ****************************************************
		/// <summary>
		/// Scans the comma-separated Predecessors list for the entry whose number equals
		/// predTask.ID, then reads the link type from that entry. If no entry matches, or the
		/// matching entry carries no type letters, the result stays FinishToStart.
		/// </summary>
		public SAL.TaskRelationship GetTaskRelationship(SAL.IBelrovelTask task, SAL.IBelrovelTask predTask)
		{
			char[] delimS1 = new char[] {','};
			char[] delimS2 = new Char[]{'F', 'S'};

			SAL.TaskRelationship tr = SAL.TaskRelationship.FinishToStart;

			int pred = Convert.ToInt32(predTask.ID);
			string preds = task.Predecessors;
			// An empty Predecessors string splits into one empty entry. int.Parse throws on that
			// entry, and on any entry whose number part is not an integer, so the exception
			// reaches the caller.
			string[] sPreds = preds.Split(delimS1);

			string val = String.Empty;

			foreach(string strPred in sPreds)
			{
				// The number sits between an optional prefix ending in a backslash and the first
				// 'F' or 'S' of the link type. For example, "12SS+1d" gives index2 = 2 and number
				// 12, and "Proj\7FF" gives number 7 from the text between the backslash and 'F'.
				int index1 = strPred.LastIndexOf('\\');
				int index2 = strPred.IndexOfAny(delimS2);

				int num = 0;

				if((index1 >= 0) && (index2 >= 0))
					num = int.Parse(strPred.Substring(index1 + 1, index2 - index1 - 1));
				else if(index2 >= 0)
					num = int.Parse(strPred.Substring(0, index2));
				else if(index1 >= 0)
					num = int.Parse(strPred.Substring(index1 + 1));
				else
					num = int.Parse(strPred);

				if(num == pred)
				{
					val = strPred;
					break;
				}
			}

			// The checks run in sequence, so a later match replaces an earlier one. For an entry
			// such as "4SS", only the StartToStart test succeeds.
			if(val.IndexOf("FF") >= 0)
				tr = SAL.TaskRelationship.FinishToFinish;
			if(val.IndexOf("SS") >= 0)
				tr = SAL.TaskRelationship.StartToStart;
			if(val.IndexOf("FS") >= 0)
				tr = SAL.TaskRelationship.FinishToStart;
			if(val.IndexOf("SF") >= 0)
				tr = SAL.TaskRelationship.StartToFinish;

			return tr;
		}

		/// <summary>
		/// Uses the same entry lookup as GetTaskRelationship, with the same exceptions on
		/// unparsable entries. It returns true both for an explicit FS entry and when no entry
		/// matches predTask, since only SS, FF or SF make it false.
		/// </summary>
		public bool IsFinishToStart(SAL.IBelrovelTask task, SAL.IBelrovelTask predTask)
		{
			char[] delimS1 = new char[] {','};
			char[] delimS2 = new Char[]{'F', 'S'};

			int pred = Convert.ToInt32(predTask.ID);
			string preds = task.Predecessors;
			string[] sPreds = preds.Split(delimS1);

			string val = String.Empty;

			foreach(string strPred in sPreds)
			{
				int index1 = strPred.LastIndexOf('\\');
				int index2 = strPred.IndexOfAny(delimS2);

				int num = 0;

				if((index1 >= 0) && (index2 >= 0))
					num = int.Parse(strPred.Substring(index1 + 1, index2 - index1 - 1));
				else if(index2 >= 0)
					num = int.Parse(strPred.Substring(0, index2));
				else if(index1 >= 0)
					num = int.Parse(strPred.Substring(index1 + 1));
				else
					num = int.Parse(strPred);

				if(num == pred)
				{
					val = strPred;
					break;
				}
			}

			if((val.IndexOf("SS") >= 0) || (val.IndexOf("FF") >= 0) || (val.IndexOf("SF") >= 0))
				return false;
			else
				return true;
		}

		#region *************Duration Criteria******************

		/// <summary>
		/// Compares the task's current Duration, never the baseline. The converted duration is cast
		/// to int before comparing, so 4.9 days becomes 4 and matches EqualTo 4 but not GreaterThan
		/// 4. Operators outside the switch return false.
		/// </summary>
		public bool DurationEvaluation(SAL.IBelrovelTask task,
			DurationUnits units, CriteriaOperatorType evaluator,
									   int value, double durationDay)
		{
			int duration = (int) this.DurationValueIn(units, task, durationDay);

			bool found = false;

			switch (evaluator)
			{
				case CriteriaOperatorType.EqualTo:
					if (duration == value)
						found = true;
					break;
				case CriteriaOperatorType.GreaterThan:
					if (duration > value)
						found = true;
					break;
				case CriteriaOperatorType.GreaterThanOrEqualTo:
					if (duration >= value)
						found = true;
					break;
				case CriteriaOperatorType.LessThan:
					if (duration < value)
						found = true;
					break;
				case CriteriaOperatorType.LessThanOrEqualTo:
					if (duration <= value)
						found = true;
					break;
				case CriteriaOperatorType.NotEqual:
					if (value != duration)
						found = true;
					break;
			}

			return found;
		}

		/// <summary>
		/// Shortcut for the DurationEvalutator overload that always uses the current Duration.
		/// </summary>
		public bool DurationEvaluation(SAL.IBelrovelTask task,
			DurationUnits units, DurationEvalutator evaluator,
									   int value, double durationDay)
		{
			return DurationEvaluation(task, units, evaluator, value, durationDay, false);
		}

		/// <summary>
		/// useBaselineDuration chooses BaselineDuration over Duration before conversion. This enum
		/// only offers equal, greater and less; any other value leaves the result false. The same
		/// int truncation applies as in the CriteriaOperatorType overload.
		/// </summary>
		public bool DurationEvaluation(SAL.IBelrovelTask task,
			DurationUnits units, DurationEvalutator evaluator,
									   int value, double durationDay, bool useBaselineDuration)
		{
			int duration = (int)this.DurationValueIn(units, task, durationDay, useBaselineDuration);

			bool found = false;

			switch (evaluator)
			{
				case DurationEvalutator.EqualTo:
					if (duration == value)
						found = true;
					break;
				case DurationEvalutator.GreaterThan:
					if (duration > value)
						found = true;
					break;
				case DurationEvalutator.LessThan:
					if (duration < value)
						found = true;
					break;
			}

			return found;
		}

		/// <summary>
		/// Converts the current Duration, never the baseline.
		/// </summary>
		public double DurationValueIn(DurationUnits units, SAL.IBelrovelTask task, double projectDay)
		{
			return DurationValueIn(units, task, projectDay, false);
		}

		/// <summary>
		/// Duration is read as minutes and projectDay as working hours per day. With projectDay 8
		/// and 2400 minutes: Hours gives 40, Days gives 5, Months divides by 8 × 60 × 30.441
		/// working days, and Years by 8 × 60 × 365.25. Minutes and any unit not listed return the
		/// raw value. A projectDay of 0 makes the day, month and year results infinite or NaN under
		/// double arithmetic.
		/// </summary>
		public double DurationValueIn(DurationUnits units, SAL.IBelrovelTask task, double projectDay,
									  bool useBaselineDuration)
		{
			double duration = useBaselineDuration ? task.BaselineDuration : task.Duration;

			switch (units)
			{
				case DurationUnits.Hours:
					duration = duration / 60;
					break;
				case DurationUnits.Days:
					duration = duration / (projectDay * 60);
					break;
				case DurationUnits.Months:
					duration = duration / (projectDay * 60 * 30.441);
					break;
				case DurationUnits.Years:
					duration = duration / (projectDay * 60 * 365.25);
					break;
				case DurationUnits.Minutes:
					break;
			}

			return duration;
		}
		#endregion *************************************************

		/// <summary>
		/// Prefers the explicit FieldDef on the input. Only when that is null is InputValue cast to
		/// CriteriaFieldType to build a default definition.
		/// </summary>
		public static CriteriaFieldDefinition GetFieldDefinition(CriteriaInput input)
		{
			CriteriaFieldDefinition def = null;

			if (input.FieldDef != null)
				def = input.FieldDef;
			else
				def = ConvertCriteriaFieldType((CriteriaFieldType) input.InputValue);

			return def;
		}

		/// <summary>
		/// Every definition built here is a user-defined, string-input field whose display name is
		/// the enum member's name, whatever the field's real data type.
		/// </summary>
		public static CriteriaFieldDefinition ConvertCriteriaFieldType(CriteriaFieldType fieldType)
		{
			CriteriaFieldDefinition def =  new CriteriaFieldDefinition(fieldType, CriteriaInputType.String,
					CriteriaFieldDesignation.UserDefined, fieldType.ToString());

			return def;
		}

		/// <summary>
		/// Each field type writes exactly one out value and leaves the other four at the defaults
		/// set below. The caller has to know which out value belongs to the requested field type.
		/// The return value is false only for field types the switch does not handle, and then all
		/// five out values keep their defaults.
		/// </summary>
		public bool GetFieldValue(CriteriaFieldType fieldType, SAL.IBelrovelTask task,
			out double doubleVal, out string stringVal, out bool boolVal, out int intVal, out DateTime dateTimeVal)
		{
			bool okay = true;

			// These defaults are fixed before the switch because C# requires every out parameter
			// to be assigned on every path, including the default case.
			doubleVal = -1;
			stringVal = "";
			boolVal = false;
			intVal = -1;
			dateTimeVal = DateTime.MinValue;

			switch (fieldType)
			{
				case CriteriaFieldType.ACWP:
					doubleVal = task.ACWP;
					break;
				case CriteriaFieldType.BCWP:
					doubleVal = task.BCWP;
					break;
				case CriteriaFieldType.BCWS:
					doubleVal = task.BCWS;
					break;
				case CriteriaFieldType.Cost1:
					doubleVal = task.Cost1;
					break;
				case CriteriaFieldType.Cost2:
					doubleVal = task.Cost2;
					break;
				case CriteriaFieldType.Cost3:
					doubleVal = task.Cost3;
					break;
				case CriteriaFieldType.Cost4:
					doubleVal = task.Cost4;
					break;
				case CriteriaFieldType.Cost5:
					doubleVal = task.Cost5;
					break;
				case CriteriaFieldType.Cost6:
					doubleVal = task.Cost6;
					break;
				case CriteriaFieldType.Cost7:
					doubleVal = task.Cost7;
					break;
				case CriteriaFieldType.Cost8:
					doubleVal = task.Cost8;
					break;
				case CriteriaFieldType.Cost9:
					doubleVal = task.Cost9;
					break;
				case CriteriaFieldType.Cost10:
					doubleVal = task.Cost10;
					break;
				case CriteriaFieldType.ActualDuration:
					doubleVal = task.ActualDuration;
					break;
				case CriteriaFieldType.ActualFinish:
					dateTimeVal = task.ActualFinish;
					break;
				case CriteriaFieldType.ActualOvertimeCost:
					doubleVal = task.ActualOvertimeCost;
					break;
				case CriteriaFieldType.ActualOvertimeWork:
					doubleVal = task.ActualOvertimeWork;
					break;
				case CriteriaFieldType.ActualStart:
					dateTimeVal = task.ActualStart;
					break;
				case CriteriaFieldType.ActualWork:
					doubleVal = task.ActualWork;
					break;
				case CriteriaFieldType.BaselineCost:
					doubleVal = task.BaselineCost;
					break;
				case CriteriaFieldType.BaselineDuration:
					doubleVal = task.BaselineDuration;
					break;
				case CriteriaFieldType.BaselineDurationEstimated:
					boolVal = task.BaselineDurationEstimated;
					break;
				case CriteriaFieldType.BaselineFinish:
					dateTimeVal = task.BaselineFinish;
					break;
				case CriteriaFieldType.BaselineStart:
					dateTimeVal = task.BaselineStart;
					break;
				case CriteriaFieldType.BaselineWork:
					doubleVal = task.BaselineWork;
					break;
				case CriteriaFieldType.ConstraintType:
					// The constraint enum is passed on as its underlying integer, not as its name.
					intVal = Convert.ToInt32(task.ConstraintType);
					break;
				case CriteriaFieldType.CostVariance:
					doubleVal = task.CostVariance;
					break;
				case CriteriaFieldType.Created:
					dateTimeVal = task.Created;
					break;
				case CriteriaFieldType.Critical:
					boolVal = task.Critical;
					break;
				case CriteriaFieldType.Date1:
					dateTimeVal = task.Date1;
					break;
				case CriteriaFieldType.Date2:
					dateTimeVal = task.Date2;
					break;
				case CriteriaFieldType.Date3:
					dateTimeVal = task.Date3;
					break;
				case CriteriaFieldType.Date4:
					dateTimeVal = task.Date4;
					break;
				case CriteriaFieldType.Date5:
					dateTimeVal = task.Date5;
					break;
				case CriteriaFieldType.Date6:
					dateTimeVal = task.Date6;
					break;
				case CriteriaFieldType.Date7:
					dateTimeVal = task.Date7;
					break;
				case CriteriaFieldType.Date8:
					dateTimeVal = task.Date8;
					break;
				case CriteriaFieldType.Date9:
					dateTimeVal = task.Date9;
					break;
				case CriteriaFieldType.Date10:
					dateTimeVal = task.Date10;
					break;
				case CriteriaFieldType.Duration1:
					doubleVal = task.Duration1;
					break;
				case CriteriaFieldType.Duration2:
					doubleVal = task.Duration2;
					break;
				case CriteriaFieldType.Duration3:
					doubleVal = task.Duration3;
					break;
				case CriteriaFieldType.Duration4:
					doubleVal = task.Duration4;
					break;
				case CriteriaFieldType.Duration5:
					doubleVal = task.Duration5;
					break;
				case CriteriaFieldType.Duration6:
					doubleVal = task.Duration6;
					break;
				case CriteriaFieldType.Duration7:
					doubleVal = task.Duration7;
					break;
				case CriteriaFieldType.Duration8:
					doubleVal = task.Duration8;
					break;
				case CriteriaFieldType.Duration9:
					doubleVal = task.Duration9;
					break;
				case CriteriaFieldType.Duration10:
					doubleVal = task.Duration10;
					break;
				case CriteriaFieldType.DurationEstimated1:
					boolVal = task.DurationEstimated1;
					break;
				case CriteriaFieldType.DurationEstimated2:
					boolVal = task.DurationEstimated2;
					break;
				case CriteriaFieldType.DurationEstimated3:
					boolVal = task.DurationEstimated3;
					break;
				case CriteriaFieldType.DurationEstimated4:
					boolVal = task.DurationEstimated4;
					break;
				case CriteriaFieldType.DurationEstimated5:
					boolVal = task.DurationEstimated5;
					break;
				case CriteriaFieldType.DurationEstimated6:
					boolVal = task.DurationEstimated6;
					break;
				case CriteriaFieldType.DurationEstimated7:
					boolVal = task.DurationEstimated7;
					break;
				case CriteriaFieldType.DurationEstimated8:
					boolVal = task.DurationEstimated8;
					break;
				case CriteriaFieldType.DurationEstimated9:
					boolVal = task.DurationEstimated9;
					break;
				case CriteriaFieldType.DurationEstimated10:
					boolVal = task.DurationEstimated10;
					break;
				case CriteriaFieldType.DurationVariance:
					doubleVal = task.DurationVariance;
					break;
				case CriteriaFieldType.EarlyFinish:
					dateTimeVal = task.EarlyFinish;
					break;
				case CriteriaFieldType.EarlyStart:
					dateTimeVal = task.EarlyStart;
					break;
				case CriteriaFieldType.Finish:
					dateTimeVal = task.Finish;
					break;
				case CriteriaFieldType.Finish1:
					dateTimeVal = task.Finish1;
					break;
				case CriteriaFieldType.Finish2:
					dateTimeVal = task.Finish2;
					break;
				case CriteriaFieldType.Finish3:
					dateTimeVal = task.Finish3;
					break;
				case CriteriaFieldType.Finish4:
					dateTimeVal = task.Finish4;
					break;
				case CriteriaFieldType.Finish5:
					dateTimeVal = task.Finish5;
					break;
				case CriteriaFieldType.Finish6:
					dateTimeVal = task.Finish6;
					break;
				case CriteriaFieldType.Finish7:
					dateTimeVal = task.Finish7;
					break;
				case CriteriaFieldType.Finish8:
					dateTimeVal = task.Finish8;
					break;
				case CriteriaFieldType.Finish9:
					dateTimeVal = task.Finish9;
					break;
				case CriteriaFieldType.Finish10:
					dateTimeVal = task.Finish10;
					break;
				case CriteriaFieldType.FinishSlack:
					doubleVal = task.FinishSlack;
					break;
				case CriteriaFieldType.FinishVariance:
					doubleVal = task.FinishVariance;
					break;
				case CriteriaFieldType.Flag1:
					boolVal = task.Flag1;
					break;
				case CriteriaFieldType.Flag2:
					boolVal = task.Flag2;
					break;
				case CriteriaFieldType.Flag3:
					boolVal = task.Flag3;
					break;
				case CriteriaFieldType.Flag4:
					boolVal = task.Flag4;
					break;
				case CriteriaFieldType.Flag5:
					boolVal = task.Flag5;
					break;
				case CriteriaFieldType.Flag6:
					boolVal = task.Flag6;
					break;
				case CriteriaFieldType.Flag7:
					boolVal = task.Flag7;
					break;
				case CriteriaFieldType.Flag8:
					boolVal = task.Flag8;
					break;
				case CriteriaFieldType.Flag9:
					boolVal = task.Flag9;
					break;
				case CriteriaFieldType.Flag10:
					boolVal = task.Flag10;
					break;
				case CriteriaFieldType.Flag11:
					boolVal = task.Flag11;
					break;
				case CriteriaFieldType.Flag12:
					boolVal = task.Flag12;
					break;
				case CriteriaFieldType.Flag13:
					boolVal = task.Flag13;
					break;
				case CriteriaFieldType.Flag14:
					boolVal = task.Flag14;
					break;
				case CriteriaFieldType.Flag15:
					boolVal = task.Flag15;
					break;
				case CriteriaFieldType.Flag16:
					boolVal = task.Flag16;
					break;
				case CriteriaFieldType.Flag17:
					boolVal = task.Flag17;
					break;
				case CriteriaFieldType.Flag18:
					boolVal = task.Flag18;
					break;
				case CriteriaFieldType.Flag19:
					boolVal = task.Flag19;
					break;
				case CriteriaFieldType.Flag20:
					boolVal = task.Flag20;
					break;
				case CriteriaFieldType.FreeSlack:
					doubleVal = task.FreeSlack;
					break;
				case CriteriaFieldType.ID:
					// The numeric ID is returned as text, unlike Priority, which goes into intVal.
					stringVal = task.ID.ToString();
					break;
				case CriteriaFieldType.LateFinish:
					dateTimeVal = task.LateFinish;
					break;
				case CriteriaFieldType.LateStart:
					dateTimeVal = task.LateStart;
					break;
				case CriteriaFieldType.LevelIndividualAssignments:
					boolVal = task.LevelIndividualAssignments;
					break;
				case CriteriaFieldType.LevelingCanSplit:
					boolVal = task.LevelingCanSplit;
					break;
				case CriteriaFieldType.LevelingDelay:
					doubleVal = task.LevelingDelay;
					break;
				case CriteriaFieldType.LinkedFields:
					boolVal = task.LinkedFields;
					break;
				case CriteriaFieldType.Marked:
					boolVal = task.Marked;
					break;
				case CriteriaFieldType.Milestone:
					boolVal = task.Milestone;
					break;
				case CriteriaFieldType.Name:
					stringVal = task.Name;
					break;
				case CriteriaFieldType.Notes:
					stringVal = task.Notes;
					break;
				case CriteriaFieldType.Number1:
					doubleVal = task.Number1;
					break;
				case CriteriaFieldType.Number2:
					doubleVal = task.Number2;
					break;
				case CriteriaFieldType.Number3:
					doubleVal = task.Number3;
					break;
				case CriteriaFieldType.Number4:
					doubleVal = task.Number4;
					break;
				case CriteriaFieldType.Number5:
					doubleVal = task.Number5;
					break;
				case CriteriaFieldType.Number6:
					doubleVal = task.Number6;
					break;
				case CriteriaFieldType.Number7:
					doubleVal = task.Number7;
					break;
				case CriteriaFieldType.Number8:
					doubleVal = task.Number8;
					break;
				case CriteriaFieldType.Number9:
					doubleVal = task.Number9;
					break;
				case CriteriaFieldType.Number10:
					doubleVal = task.Number10;
					break;
				case CriteriaFieldType.Number11:
					doubleVal = task.Number11;
					break;
				case CriteriaFieldType.Number12:
					doubleVal = task.Number12;
					break;
				case CriteriaFieldType.Number13:
					doubleVal = task.Number13;
					break;
				case CriteriaFieldType.Number14:
					doubleVal = task.Number14;
					break;
				case CriteriaFieldType.Number15:
					doubleVal = task.Number15;
					break;
				case CriteriaFieldType.Number16:
					doubleVal = task.Number16;
					break;
				case CriteriaFieldType.Number17:
					doubleVal = task.Number17;
					break;
				case CriteriaFieldType.Number18:
					doubleVal = task.Number18;
					break;
				case CriteriaFieldType.Number19:
					doubleVal = task.Number19;
					break;
				case CriteriaFieldType.Number20:
					doubleVal = task.Number20;
					break;
				case CriteriaFieldType.OutlineCode1:
					stringVal = task.OutlineCode1;
					break;
				case CriteriaFieldType.OutlineCode2:
					stringVal = task.OutlineCode2;
					break;
				case CriteriaFieldType.OutlineCode3:
					stringVal = task.OutlineCode3;
					break;
				case CriteriaFieldType.OutlineCode4:
					stringVal = task.OutlineCode4;
					break;
				case CriteriaFieldType.OutlineCode5:
					stringVal = task.OutlineCode5;
					break;
				case CriteriaFieldType.OutlineCode6:
					stringVal = task.OutlineCode6;
					break;
				case CriteriaFieldType.OutlineCode7:
					stringVal = task.OutlineCode7;
					break;
				case CriteriaFieldType.OutlineCode8:
					stringVal = task.OutlineCode8;
					break;
				case CriteriaFieldType.OutlineCode9:
					stringVal = task.OutlineCode9;
					break;
				case CriteriaFieldType.OutlineCode10:
					stringVal = task.OutlineCode10;
					break;
				case CriteriaFieldType.OutlineNumber:
					stringVal = task.OutlineNumber;
					break;
				case CriteriaFieldType.Overallocated:
					boolVal = task.Overallocated;
					break;
				case CriteriaFieldType.OvertimeCost:
					doubleVal = task.OvertimeCost;
					break;
				case CriteriaFieldType.OvertimeWork:
					doubleVal = task.OvertimeWork;
					break;
				case CriteriaFieldType.Predecessors:
					stringVal = task.Predecessors;
					break;
				case CriteriaFieldType.PreleveledFinish:
					dateTimeVal = task.PreleveledFinish;
					break;
				case CriteriaFieldType.PreleveledStart:
					dateTimeVal = task.PreleveledStart;
					break;
				case CriteriaFieldType.Priority:
					intVal = task.Priority;
					break;
				case CriteriaFieldType.Project:
					stringVal = task.Project;
					break;
				case CriteriaFieldType.Recurring:
					boolVal = task.Recurring;
					break;
				case CriteriaFieldType.RegularWork:
					doubleVal = task.RegularWork;
					break;
				case CriteriaFieldType.RemainingCost:
					doubleVal = task.RemainingCost;
					break;
				case CriteriaFieldType.RemainingDuration:
					doubleVal = task.RemainingDuration;
					break;
				case CriteriaFieldType.RemainingOvertimeCost:
					doubleVal = task.RemainingOvertimeCost;
					break;
				case CriteriaFieldType.RemainingOvertimeWork:
					doubleVal = task.RemainingOvertimeWork;
					break;
				case CriteriaFieldType.RemainingWork:
					doubleVal = task.RemainingWork;
					break;
				case CriteriaFieldType.ResourceInitials:
					stringVal = task.ResourceInitials;
					break;
				case CriteriaFieldType.ResourceNames:
					stringVal = task.ResourceNames;
					break;
				case CriteriaFieldType.Resume:
					dateTimeVal = task.Resume;
					break;
				case CriteriaFieldType.Rollup:
					boolVal = task.Rollup;
					break;
				case CriteriaFieldType.Start:
					dateTimeVal = task.Start;
					break;
				case CriteriaFieldType.Start1:
					dateTimeVal = task.Start1;
					break;
				case CriteriaFieldType.Start2:
					dateTimeVal = task.Start2;
					break;
				case CriteriaFieldType.Start3:
					dateTimeVal = task.Start3;
					break;
				case CriteriaFieldType.Start4:
					dateTimeVal = task.Start4;
					break;
				case CriteriaFieldType.Start5:
					dateTimeVal = task.Start5;
					break;
				case CriteriaFieldType.Start6:
					dateTimeVal = task.Start6;
					break;
				case CriteriaFieldType.Start7:
					dateTimeVal = task.Start7;
					break;
				case CriteriaFieldType.Start8:
					dateTimeVal = task.Start8;
					break;
				case CriteriaFieldType.Start9:
					dateTimeVal = task.Start9;
					break;
				case CriteriaFieldType.Start10:
					dateTimeVal = task.Start10;
					break;
				case CriteriaFieldType.StartSlack:
					doubleVal = task.StartSlack;
					break;
				case CriteriaFieldType.StartVariance:
					doubleVal = task.StartVariance;
					break;
				case CriteriaFieldType.Stop:
					dateTimeVal = task.Stop;
					break;
				case CriteriaFieldType.Subproject:
					stringVal = task.Subproject;
					break;
				case CriteriaFieldType.Successors:
					stringVal = task.Successors;
					break;
				case CriteriaFieldType.Summary:
					boolVal = task.Summary;
					break;
				case CriteriaFieldType.Text1:
					stringVal = task.Text1;
					break;
				case CriteriaFieldType.Text2:
					stringVal = task.Text2;
					break;
				case CriteriaFieldType.Text3:
					stringVal = task.Text3;
					break;
				case CriteriaFieldType.Text4:
					stringVal = task.Text4;
					break;
				case CriteriaFieldType.Text5:
					stringVal = task.Text5;
					break;
				case CriteriaFieldType.Text6:
					stringVal = task.Text6;
					break;
				case CriteriaFieldType.Text7:
					stringVal = task.Text7;
					break;
				case CriteriaFieldType.Text8:
					stringVal = task.Text8;
					break;
				case CriteriaFieldType.Text9:
					stringVal = task.Text9;
					break;
				case CriteriaFieldType.Text10:
					stringVal = task.Text10;
					break;
				case CriteriaFieldType.Text11:
					stringVal = task.Text11;
					break;
				case CriteriaFieldType.Text12:
					stringVal = task.Text12;
					break;
				case CriteriaFieldType.Text13:
					stringVal = task.Text13;
					break;
				case CriteriaFieldType.Text14:
					stringVal = task.Text14;
					break;
				case CriteriaFieldType.Text15:
					stringVal = task.Text15;
					break;
				case CriteriaFieldType.Text16:
					stringVal = task.Text16;
					break;
				case CriteriaFieldType.Text17:
					stringVal = task.Text17;
					break;
				case CriteriaFieldType.Text18:
					stringVal = task.Text18;
					break;
				case CriteriaFieldType.Text19:
					stringVal = task.Text19;
					break;
				case CriteriaFieldType.Text20:
					stringVal = task.Text20;
					break;
				case CriteriaFieldType.Text21:
					stringVal = task.Text21;
					break;
				case CriteriaFieldType.Text22:
					stringVal = task.Text22;
					break;
				case CriteriaFieldType.Text23:
					stringVal = task.Text23;
					break;
				case CriteriaFieldType.Text24:
					stringVal = task.Text24;
					break;
				case CriteriaFieldType.Text25:
					stringVal = task.Text25;
					break;
				case CriteriaFieldType.Text26:
					stringVal = task.Text26;
					break;
				case CriteriaFieldType.Text27:
					stringVal = task.Text27;
					break;
				case CriteriaFieldType.Text28:
					stringVal = task.Text28;
					break;
				case CriteriaFieldType.Text29:
					stringVal = task.Text29;
					break;
				case CriteriaFieldType.Text30:
					stringVal = task.Text30;
					break;
				case CriteriaFieldType.TotalSlack:
					doubleVal = task.TotalSlack;
					break;
				case CriteriaFieldType.UniqueID:
					stringVal = task.UniqueID;
					break;
				case CriteriaFieldType.UniqueIDPredecessors:
					stringVal = task.UniqueIDPredecessors;
					break;
				case CriteriaFieldType.UniqueIDSuccessors:
					stringVal = task.UniqueIDSuccessors;
					break;
				case CriteriaFieldType.VAC:
					// Only VAC is guarded against null. The other string fields are copied as they
					// are, so they can return null instead of "".
					if (task.VAC != null)
						stringVal = task.VAC;
					break;
				case CriteriaFieldType.WBS:
					stringVal = task.WBS;
					break;
				case CriteriaFieldType.WBSPredecessors:
					stringVal = task.WBSPredecessors;
					break;
				case CriteriaFieldType.WBSSuccessors:
					stringVal = task.WBSSuccessors;
					break;
				case CriteriaFieldType.Work:
					doubleVal = task.Work;
					break;
				case CriteriaFieldType.WorkVariance:
					doubleVal = task.WorkVariance;
					break;
				default:
					okay = false;
					break;
			}

			return okay;
		}

		private FieldMapManager mapManager = new FieldMapManager();
		private string mapFileName = "";
	}
}
