/*
 * Scores a schedule by the share of detail tasks whose actual start or actual finish lies after
 * today. PerformCalculation first clears the previous result through Reset, then walks the task
 * list once. It leaves the count, the marked task IDs and the percentage in fields that the Get
 * methods read back, so the getters only reflect the latest run.
 */
using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
	public class ActualStartFutureTasks : ISPACriteria
	{
		private string lastError = "";
		private List<string> markedTasks = new List<string>();
		private int matchCount = 0;
		private int totalCount = 0;
		private float score = 0.0f;

        List<CriteriaInput> inputs;

		public ActualStartFutureTasks()
		{
            inputs = new List<CriteriaInput>();
            inputs.Add(new CriteriaInput("Date", CriteriaInputType.DateTime, System.DateTime.MinValue.ToShortDateString()));
		}

		public string CriteriaName()
		{
			return "Actual Start / Finish Dates in the Future";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "Actual dates must reflect when a task started and or completed. They should not be auto-generated and should not exist in the future. An actual finish date cannot be earlier than the actual start date for a task.\r\n\r\nTasks with start / finish dates in the future as a percentage of effort tasks";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id()
		{
			return "{A10B0F77-090A-40f5-9793-3436AC061766}";
		}

		public bool PerformCalculation(List<SAL.IBelrovelTask> tasks, ProjectInformation projectInformation)
		{
            // Today is midnight of the current day, so an actual date with a later time of day
            // counts as future even when it falls on today. An actual date equal to
            // DateTime.MinValue can never be later and so never matches.
            DateTime dataDate = System.DateTime.Today;

			bool ret_val = true;
			Reset();

			foreach(SAL.IBelrovelTask t in tasks)
			{
				if (t != null)
				{
                	bool is_summary = t.Summary;
					DateTime AF = t.ActualFinish;
                    DateTime AS = t.ActualStart;

					// Summary tasks are neither flagged nor counted, so only detail tasks reach
					// the percentage.
					if (is_summary == false)
					{
						if ((AS > dataDate) || (AF > dataDate))
						{
							matchCount++;
							markedTasks.Add(t.UniqueID);
						}
					}

					if (t.Summary == false)
					{
						totalCount++;
					}
				}
			}

			// For example, 3 flagged of 120 detail tasks gives 3 / 120 * 100 = 2.5. With no detail
			// tasks the score stays at the 0 set by Reset.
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

		/// <summary>
		/// Every counter and the marked list accumulate across the loop, so this must run before
		/// each calculation; PerformCalculation calls it first.
		/// </summary>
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

			scoring.Left = 0;
			scoring.Middle = 1;
			scoring.Right = 0;

			return scoring;
		}

		public string AdditionalInformation()
		{
			return "";
		}

		public ScoreType CriteriaScoreType()
		{
			return ScoreType.TaskCount;
		}
	}
}
