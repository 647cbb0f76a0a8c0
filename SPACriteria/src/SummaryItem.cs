/*
 * Reports summary tasks as a percentage of all non-null tasks in the list. PerformCalculation
 * resets earlier results, then makes one pass. Every non-null task adds to totalCount, and each
 * task whose Summary flag is set adds to matchCount and has its UniqueID added to markedTasks. The
 * ratio times 100 is stored in score for GetScore.
 */
using System;
using System.Collections.Generic;

using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class SummaryItem : ISPACriteria
    {
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;

        public string CriteriaName()
		{
			return "Summary Tasks";
		}


        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
		{
			return "The schedule should be primarily made up of discrete tasks that have work associated with them.\r\nSummaries are needed for reporting and program tracking but should not be the majority of the line items.";
        }


		public  string Version()
		{
            return CriteriaGlobals.CriteriaVersion;

		}

        public string id()
        {
            return "{6748BDF1-B90C-43ad-9423-A4C81B3E957F}";
        }

        public string LastError()
        {
            return lastError;
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnValue = true;
            // Reset runs before the loop, so counters and marks from any earlier run are dropped.
            this.Reset();

			foreach (IBelrovelTask ltask in tasks)
			{
                if (ltask == null) continue;

				// Every non-null task adds to totalCount, so matchCount cannot exceed it and the
				// score stays between 0 and 100.
				if (ltask.Summary)
				{
                    this.matchCount++;
                    this.markedTasks.Add(ltask.UniqueID);
				}
                this.totalCount++;
			}

            // Example: 12 summary tasks among 48 tasks gives 12f / 48f * 100 = 25. The float casts
            // prevent integer division to 0, and the guard keeps score at 0 for an empty or
            // all-null list.
            if (this.totalCount > 0)
            {
                this.score = (float)this.matchCount / (float)this.totalCount * 100;
            }

            return returnValue;
		}

        public float GetScore()
		{
            return this.score;

        }

        public int GetMatched()
		{
            return this.matchCount;
		}

        public int GetTotal()
		{
            return this.totalCount;
		}

        /// <summary>
        /// Returns the live list, which the next Reset or PerformCalculation clears in place.
        /// </summary>
        public List<String> GetMarkedTasks()
		{
            return this.markedTasks;
		}

        public void Reset()
        {
            this.ResetLastError();
            this.markedTasks.Clear();
            this.score = 0;
            this.matchCount = 0;
            this.totalCount = 0;
        }
        
        private void ResetLastError()
        {
            this.lastError = "";
        }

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
            scoring.Left = 20;
            scoring.Middle = 30;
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
