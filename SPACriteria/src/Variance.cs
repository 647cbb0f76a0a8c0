/*
 * Scores the share of tasks whose actual start or finish dates differ from their planned dates as
 * of a data date. Planned dates come from the baseline when it is set and from the current
 * schedule otherwise. Which actual dates are compared depends on where the planned dates fall
 * against the data date. One pass after Reset produces the count, the marked IDs and the
 * percentage for the Get methods.
 */
using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
	public class Variance : ISPACriteria
	{
		private string lastError = "";
		private List<string> markedTasks = new List<string>();
		private int matchCount = 0;
		private int totalCount = 0;
		private float score = 0.0f;

		public string CriteriaName()
		{
			return "Variance";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "Is there variance between the planned and actual start and finish dates?";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id() { return "{5DC8F2AE-FD88-46ec-902C-DA15D5997830}"; }

		public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
		{
			bool ret_val = true;
			Reset();

			// The project's status date is the data date when it is set; otherwise the current
			// moment, time of day included, is used.
			System.DateTime statusDate = projectInformation.StatusDate;
			System.DateTime dataDate = System.DateTime.Now;
			if (statusDate != System.DateTime.MinValue)
			{
				dataDate = statusDate;
			}

			foreach(SAL.IBelrovelTask t in tasks)
			{
                bool different = false;

                DateTime baselineStart = t.BaselineStart;
                DateTime baselineFinish = t.BaselineFinish;
                DateTime start = t.Start;
                DateTime finish = t.Finish;
                DateTime actualStart = t.ActualStart;
                DateTime actualFinish = t.ActualFinish;

                DateTime plannedStart;
                DateTime plannedFinish;

                // A baseline value of DateTime.MinValue is taken as no baseline. Start and finish
                // fall back independently, so one may come from the baseline and the other from
                // the schedule.
                if (baselineStart != DateTime.MinValue)
                {
                    plannedStart = baselineStart;
                }
                else
                {
                    plannedStart = start;
                }

                if (baselineFinish != DateTime.MinValue)
                {
                    plannedFinish = baselineFinish;
                }
                else
                {
                    plannedFinish = finish;
                }

                // When the planned work lies fully in the past, both actual dates must equal the
                // planned ones. A task with no actual finish yet has DateTime.MinValue there and
                // so is flagged.
                if (plannedFinish < dataDate)
                {
                    // The comparisons are exact to the tick, so a difference in time of day alone
                    // counts as variance.
                    if ((plannedStart != actualStart) || (plannedFinish != actualFinish))
                    {
                        different = true;
                    }
                }
                else if (plannedStart < dataDate)
                {
                    // When work is planned to have started but not yet finished, only the start is
                    // compared and any actual finish is ignored.
                    if (plannedStart != actualStart)
                    {
                        different = true;
                    }
                }
                else
                {
                    // this task shouldn't have started yet.  If actual start is set, then they are different
                    if (actualStart != DateTime.MinValue)
                    {
                        different = true;
                    }
                }
				
				if (different)
                {
                    matchCount++;
                    markedTasks.Add(t.UniqueID);
                }
                // Every task counts toward the total, summary tasks included. For example, 4
                // flagged of 50 tasks gives 4 / 50 * 100 = 8.
                totalCount++;
			}

			if (totalCount > 0)
			{
				score = (((float)matchCount / totalCount) * 100);
			}

			return ret_val;
		}
		public float GetScore() { return score; }
		public int GetMatched() { return matchCount; }
		public int GetTotal() { return totalCount; }
		public List<string> GetMarkedTasks() { return markedTasks; }

		public void Reset()
		{
			ResetLastError();	
	
			this.markedTasks.Clear();
			this.score = 0.0f;
			this.matchCount = 0;
			this.totalCount = 0;
		}

		public string LastError() { return this.lastError; }

		private void ResetLastError() { this.lastError = ""; }
        public bool HasInputs()
        {
            return false;
        }

        public List<CriteriaInput> GetInputs()
        {
            return null;
        }

        public void SetInputs(List<CriteriaInput> inputs)
        {

        }

		public ScoringStructure GetDefaultScoring()
		{
			ScoringStructure scoring = new ScoringStructure();

			scoring.GradeType = GradingType.LowerIsBetter;

			scoring.Left = 2;
			scoring.Middle = 5;
			scoring.Right = 0;

			return scoring;
		}

		public string AdditionalInformation()
		{
			return "";
		}

		public bool IsCountOnly()
		{
			return false;
		}

		public ScoreType CriteriaScoreType()
		{
			// Reported as a percentage because the score above is scaled by 100.
			return ScoreType.Percentage;
		}
    }
}
