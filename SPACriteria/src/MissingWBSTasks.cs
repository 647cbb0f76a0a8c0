/*
 * Scores the share of tasks that CriteriaUtils reports as missing a WBS identifier. After Reset,
 * one pass counts and marks those tasks, and the resulting percentage is kept for the Get methods
 * along with the counts.
 */
using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
	public class MissingWBSTasks : ISPACriteria
	{
		private string lastError = "";
		private List<string> markedTasks = new List<string>();
		private int matchCount = 0;
		private int totalCount = 0;
		private float score = 0.0f;

		public string CriteriaName()
		{
			return "Tasks With Missing WBS";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "All tasks should have a Work Breakdown Structure (WBS) identifier assigned. The WBS is the key to cost schedule integration. A missing WBS identifier gives the appearance of work being done that is not within the budget or scope of the program.\r\n\r\nCalculation is tasks with missing WBS as a percentage of all tasks.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id() { return "{BD5BCDE9-8BC5-4f97-A708-9A31E4E5DBF1}"; }

		public bool PerformCalculation(List<SAL.IBelrovelTask> tasks, ProjectInformation projectInformation)
		{
			bool ret_val = true;
			
			CriteriaUtils utils = new CriteriaUtils();

			// Reset() sets matchCount and totalCount to 0
			Reset();

            foreach (SAL.IBelrovelTask t in tasks)
            {
				if (t != null)
				{
					// Whether a WBS counts as missing is decided entirely by
					// CriteriaUtils.IsMissingWBS.
					if (utils.IsMissingWBS(t))
					{
						matchCount++;
						markedTasks.Add(t.UniqueID);
					}
					// Every non-null task counts toward the total, summary tasks included, unlike
					// the future-dates criterion.
					totalCount++;
				}
			}

			// For example, 3 flagged of 60 tasks gives 3 / 60 * 100 = 5. An empty or all-null list
			// leaves the score at 0.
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
        /// <summary>
        /// The bounds 2 and 5 are in the same percentage units as the score, and lower is better.
        /// </summary>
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

		public ScoreType CriteriaScoreType()
		{
			return ScoreType.Percentage;
		}
    }
}
