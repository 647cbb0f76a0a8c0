/*
 * Measures incomplete tasks as a percentage of effort tasks, with both tests delegated to
 * CriteriaUtils. PerformCalculation resets earlier results, then makes one pass over the tasks.
 * Each non-null task may add to the numerator through IsIncompleteTask, to the denominator through
 * IsEffortTask with the project's DayDuration, to both, or to neither. The ratio times 100 is kept
 * in score for GetScore.
 */
using System;
using System.Collections.Generic;

using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class IncompleteTasks : ISPACriteria
    {
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;

        public string CriteriaName()
		{
			return "Incomplete Tasks";
		}


        public string Author()
        {
            return CriteriaGlobals.Author;
        }


        public string Description()
		{
			string x = "The closer a project is to completion, the less we are able to influence its final financial and schedule outcome without a significant intervention.";
			x += "\r\nThe calculation is incomplete tasks as a percentage of effort tasks.";
            return x;
		}


		public  string Version()
		{
            return CriteriaGlobals.CriteriaVersion;

		}


        public string id()
        {
            return "{65AF2B58-F45A-4ac7-A5B8-6C9A77918D28}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnValue = true;
            CriteriaUtils cutils = new CriteriaUtils();

            this.Reset();

            foreach (IBelrovelTask ltask in tasks)
            {
                if (ltask == null) continue;

                if (cutils.IsIncompleteTask(ltask))
                {
                    this.matchCount++;
                    this.markedTasks.Add(ltask.UniqueID);
                }

                // projectInformation is dereferenced here for every non-null task, so it must not
                // be null whenever the list holds one. The two tests are independent, so a task
                // can count as incomplete without counting as an effort task.
                if (cutils.IsEffortTask(ltask, projectInformation.DayDuration))
                {
                    this.totalCount++;
                }


            }

            // Example: 12 incomplete tasks out of 48 effort tasks gives 12f / 48f * 100 = 25. If
            // no task qualifies as effort work, the score stays at the 0 set by Reset.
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
        /// Called at the start of each calculation. It clears markedTasks in place, so a list
        /// obtained earlier from GetMarkedTasks empties too.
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

            scoring.GradeType = GradingType.NoGrade;
            scoring.Left = 25;
            scoring.Middle = 50;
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
