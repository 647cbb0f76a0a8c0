/*
 * Counts tasks that CriteriaUtils reports as summary tasks having successors. After Reset, one
 * pass marks each such task and counts every non-null task toward the total. The score is the raw
 * number found, not a percentage.
 */
using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
	public class SummarySuccesors : ISPACriteria
	{
		private string lastError = "";
		private List<string> markedTasks = new List<string>();
		private int matchCount = 0;
		private int totalCount = 0;
		private float score = 0.0f;

		public string CriteriaName()
		{
			return "Summary Tasks with Successors";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "Summary tasks should not have predecessors or successors. Many scheduling software applications have difficulty calculating dates and critical paths when summary tasks and detail tasks are linked.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id() { return "{E61353EA-02D5-4513-A63E-8357D5BE8514}"; }

		public bool PerformCalculation(List<SAL.IBelrovelTask> tasks, ProjectInformation projectInformation)
		{
			bool ret_val = true;
			Reset();

			CriteriaUtils utils = new CriteriaUtils();
			foreach(SAL.IBelrovelTask t in tasks)
			{
				if (t != null)
				{
					// The test for summary status and for the presence of successors is left to
					// CriteriaUtils.IsSummaryWithSuccessors.
					if (utils.IsSummaryWithSuccessors(t))
					{ 
						matchCount++;
						markedTasks.Add(t.UniqueID);	
					}
			
					// All non-null tasks count, so the total is the list length minus any null
					// entries.
					totalCount++;
				}
			}

			// GetScore returns matchCount directly, so it yields the same value as this field
			// after a run. For example, 2 linked summary tasks among 300 give a score of 2.
			score = matchCount;

			return ret_val;
		}
		public float GetScore() { return matchCount; }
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

			scoring.makeBoolean();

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
