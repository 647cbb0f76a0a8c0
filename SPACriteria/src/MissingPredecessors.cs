/*
 * Reports tasks lacking predecessors as a percentage of open detail tasks. PerformCalculation
 * resets earlier results, then makes one pass over the tasks. It marks and counts every non-null
 * task that CriteriaUtils.IsMissingPredecessors reports, and separately counts non-summary tasks
 * with no actual finish as the denominator. The ratio times 100 is stored in score.
 */
using System;
using System.Collections.Generic;

using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class MissingPredecessors : ISPACriteria
    {
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;

        public string CriteriaName()
		{
			return "Missing Predecessors";

		}


        public string Author()
        {
            return CriteriaGlobals.Author;
        }


        public string Description()
		{
			string x = "All tasks should have a predecessor, with a few exceptions like starting milestones.";
			x += "\r\n\r\nThe calculation is tasks that are missing predecessors as a percentage of incomplete tasks &amp; milestones.";
            return x;
		}


		public  string Version()
		{
            return CriteriaGlobals.CriteriaVersion;

		}

        public string id()
        {
            return "{B024FB4D-97D7-4ad7-8DEC-870A5289E562}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnValue = true;
            this.Reset();

            CriteriaUtils cutils = new CriteriaUtils();

            foreach (IBelrovelTask ltask in tasks)
            {
                if (ltask == null) continue;

                // Applied to every non-null task, summary or finished ones included, so such tasks
                // can raise matchCount without raising totalCount.
                if (cutils.IsMissingPredecessors(ltask))
                {
                    this.matchCount++;
                    this.markedTasks.Add(ltask.UniqueID);
                }

                // An ActualFinish equal to DateTime.MinValue is read as not finished; only
                // unfinished detail tasks form the base of the percentage.
                if (ltask.ActualFinish == System.DateTime.MinValue && ltask.Summary == false)
                {
                    this.totalCount++;
                }
            }

            // Example: 3 tasks missing predecessors among 50 unfinished detail tasks gives 3f /
            // 50f * 100 = 6. The float casts keep integer division from rounding the result to 0,
            // and the guard leaves score at 0 when totalCount is 0.
            if (this.totalCount > 0)
            {
                this.score = (float)this.matchCount / (float)this.totalCount * 100;
            }

            return returnValue;
		}

		public  float GetScore()
		{
            return this.score;

        }

		public  int GetMatched()
		{
            return this.matchCount;
		}

		public  int GetTotal()
		{
            return this.totalCount;
		}

		/// <summary>
		/// An ID is added at most once per list entry that passes the test. The list returned is
		/// the live field, which the next Reset clears.
		/// </summary>
		public  List<String> GetMarkedTasks()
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
            scoring.Left = 2;
            scoring.Middle = 6;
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
