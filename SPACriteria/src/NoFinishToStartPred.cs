/*
 * Reports the tasks that CriteriaUtils.WithNonFinishToStartPredecessors flags, as a percentage of
 * all non-null tasks in the list. PerformCalculation resets earlier results, then makes one pass.
 * Each non-null task adds to totalCount and, if flagged, to matchCount and markedTasks. The ratio
 * times 100 is stored in score for GetScore.
 */
using System;
using System.Collections.Generic;

using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class NoFinishToStartPred : ISPACriteria
    {
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        
        public string CriteriaName()
		{
			return "Tasks Without Finish-To-Start Predecessors";

		}


        public string Author()
        {
            return CriteriaGlobals.Author;
        }


        public string Description()
		{
			string x = "The majority of the task dependencies should be Finish-to-Start. ";
			x += "Since most of the tasks represent work that will have a start and an end date resulting in some product or document that is needed by someone else, ";
			x += "the work is performed in some sequence most of the time. ";
			x += "If the majority of the tasks require parallel linkages the tasks may be at too high a level.";
			x += "\r\n\r\nCalculation is tasks without finish-to-start predecessors as a percentage of effort tasks.";
		    return x;
		}


		public  string Version()
		{
            return CriteriaGlobals.CriteriaVersion;
		}

        public string id()
        {
            return "{1098F5C3-BAD7-4c34-8C40-35520AEA8086}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnValue = true;
            this.Reset();

            CriteriaUtils cutils = new CriteriaUtils();

            foreach (IBelrovelTask ltask in tasks)
            {
                if (ltask == null) continue;

                // This class only counts the helper's verdicts, so changing what counts as a
                // non-finish-to-start link means changing CriteriaUtils, not this loop.
                if (cutils.WithNonFinishToStartPredecessors(ltask))
                {
                    this.matchCount++;
                    this.markedTasks.Add(ltask.UniqueID);
                }
                // Unlike the denominators of the other percentage criteria here, every non-null
                // task counts, summaries and finished tasks included. matchCount therefore never
                // exceeds totalCount, and the score stays within 0 to 100.
                this.totalCount++;

            }

            // Example: 10 flagged tasks out of 80 gives 10f / 80f * 100 = 12.5. An empty or
            // all-null list leaves score at 0.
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

        public List<String> GetMarkedTasks()
		{
            return this.markedTasks;
		}

        /// <summary>
        /// Also runs at the start of PerformCalculation, so each run begins from zeroed counters
        /// and an emptied marked list.
        /// </summary>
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
            scoring.Middle = 25;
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
