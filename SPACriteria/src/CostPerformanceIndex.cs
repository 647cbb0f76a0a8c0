/*
 * Computes a cost performance index as total BCWP over total ACWP across the tasks that are
 * neither summaries nor milestones. PerformCalculation resets state, then sums both values in one
 * pass and marks each task whose two values differ. The ratio is left in score, and the Get
 * methods read back the last run's results.
 */
using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
	public class CostPerformanceIndex :SPACommon.ISPACriteria
	{
		private string lastError = "";
		private List<string> markedTasks = new List<string>();
		private int matchCount = 0;
		private int totalCount = 0;
		/// <summary>
		/// Running sums for a single run; Reset must clear them, or a second run would add onto the
		/// first.
		/// </summary>
		private double numeratorTotal = 0;
		private double denominatorTotal = 0;

		private float score = 0.0f;

		public CostPerformanceIndex()
		{
			
		}

		public string CriteriaName()
		{
			return "Cost Performance Index";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "The CPI (Cost Performance Index) is an earned value measure that indicates whether a project is " +
				"over or under budget.  If less than 1.0, the project is over budget, and if greater than 1.00, the project is under budget.  " +
				"If the value is under 1.0, there may or may not be a problem, and the reasons bear investigation.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id() { return "{CB4E8DE8-6FAE-4018-BB55-423E767F25D8}"; }

		public bool PerformCalculation(List<SAL.IBelrovelTask> tasks, ProjectInformation projectInformation)
		{
			bool ret_val = true;

			Reset();

			CriteriaUtils utils = new CriteriaUtils();

            foreach (SAL.IBelrovelTask t in tasks)
            {
				if (t != null)
				{
                    bool is_summary = t.Summary;
					bool is_milestone = utils.IsMilestoneTask(t);
					// Summary tasks and tasks CriteriaUtils treats as milestones add nothing to
					// either sum or to totalCount.
					if (is_summary == false && is_milestone == false)
					{
						double BCWP = t.BCWP;
						double ACWP = t.ACWP;
						numeratorTotal = numeratorTotal + BCWP;
						denominatorTotal = denominatorTotal + ACWP;
						
						totalCount++;
						// The comparison is exact, so any difference at all marks the task,
						// whether earned value is above or below actual cost.
						if (BCWP != ACWP)
						{
							matchCount++;
							markedTasks.Add(t.UniqueID);
						}
					}
				}
			}

			// With no actual cost the score stays 0 rather than dividing by zero. For BCWP 80 and
			// 20 against ACWP 100 and 25, the score is 100 / 125 = 0.8.
			if (denominatorTotal > 0)
			{
				score = (float)(numeratorTotal / denominatorTotal);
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
			this.numeratorTotal = 0.0;
			this.denominatorTotal = 0.0;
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
		/// <summary>
		/// The raw ratio is graded higher-is-better, with Middle at 0.95 and a display scale from 0
		/// to 1.5.
		/// </summary>
		public ScoringStructure GetDefaultScoring()
		{
			ScoringStructure scoring = new ScoringStructure();

			scoring.GradeType = GradingType.HigherIsBetter;

			scoring.Left = .000;
			scoring.Middle = .95;
			scoring.Right = .000;

			scoring.ScaleLeft = 0;
			scoring.ScaleRight = 1.5;

			scoring.ColorCount = 2;

			return scoring;
		}

		public string AdditionalInformation()
		{
			return "";
		}

		public ScoreType CriteriaScoreType()
		{
			// The score is the ratio itself rather than a percentage or a count.
			return ScoreType.RawValue;
		}
    }
}
