/*
 * Computes the share of open detail tasks that carry a date constraint. PerformCalculation resets
 * prior results, then makes one pass over the tasks. A task is counted and marked when
 * CriteriaUtils.IsConstrainedTask says so, and, as a separate test, a non-summary task with no
 * actual finish adds to the denominator. The percentage is stored in score, which GetScore
 * returns; GetMarkedTasks returns the IDs of the marked tasks.
 */
using System;
using System.Collections.Generic;

using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class ConstrainedTasks : ISPACriteria
    {
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;

        public string CriteriaName()
		{
			return "Tasks With Constrained Dates";
		}


        public string Author()
        {
            return CriteriaGlobals.Author;
        }


        public string Description()
		{
			string x = "Tasks should rarely be artificially tied to dates. ";
			x += "Durations and/or Resources combined with schedule logic and work day calendars";
			x += " should determine schedule dates. ";
			x += "If a significant number of constrained dates are used, the schedule may not calculate the critical path and near critical paths correctly.";
			x += "\r\n\r\nCalculation is tasks with a constrained date as a percentage of total without an actual finish.";
			return x;
		}


		public  string Version()
		{
            return CriteriaGlobals.CriteriaVersion;

		}

        public string id()
        {
            return "{128DA9D1-528B-49e5-87C8-F2891C7D391A}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnValue = true;
            this.Reset();

            CriteriaUtils cutils = new CriteriaUtils();

            foreach (IBelrovelTask ltask in tasks)
            {
                if (ltask == null) continue;

                // This test is independent of the denominator test below. A constrained summary or
                // finished task is therefore marked and counted here without adding to totalCount,
                // so the result can exceed 100.
                if (cutils.IsConstrainedTask(ltask))
                {
                    this.matchCount++;
                    this.markedTasks.Add(ltask.UniqueID);
                }

                // An ActualFinish equal to DateTime.MinValue is read as not set, that is, the task
                // is not finished.
                if (ltask.ActualFinish == System.DateTime.MinValue && !ltask.Summary)
                {
                    this.totalCount++;
                }

            }

            // With no open detail tasks the score stays at the 0 set by Reset instead of dividing
            // by zero. Casting to float before dividing matters: 6 / 40 in int arithmetic is 0,
            // whereas 6f / 40f * 100 gives 15.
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
        /// Returns the list itself, not a copy, so the next PerformCalculation or Reset clears the
        /// same list a caller may still hold.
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

        public string LastError()
        {
            return this.lastError;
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
            scoring.Left = 15;
            scoring.Middle = 20;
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
