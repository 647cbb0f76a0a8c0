/*
 * Checks only whether the project has a status date; no task is examined. PerformCalculation
 * resets, then sets score to 0 when projectInformation.StatusDate is set and to -1 when it equals
 * DateTime.MinValue. When the date is set, it is saved as text for AdditionalInformation.
 * GetMatched returns that score as an int, while totalCount and markedTasks stay at their reset
 * values.
 */
using System;
using System.Collections.Generic;

using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class ProjectHasStatus : ISPACriteria
    {

        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        private string statusDate = "";

        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        
        public string CriteriaName()
		{
			return "Project Has Status Date";
		}

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
		{
			return "Without a status date, it isn't known whether the status information in the file is up to date.";
		}


		public  string Version()
		{
            return CriteriaGlobals.CriteriaVersion;
		}

        public string id()
        {
            return "{CDB6E2A9-606A-45bc-BA45-6E090F8CE033}";
        }
        
        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnValue = true;
            this.Reset();

            if (projectInformation.StatusDate != System.DateTime.MinValue)
            {
                this.score = 0;
                // ToShortDateString formats with the current culture, so the text shown depends on
                // the machine's settings.
                statusDate = projectInformation.StatusDate.ToShortDateString();
            }
            else
            {
                this.score = -1;
            }

            return returnValue;
		}

        public float GetScore()
		{
            return this.score;

        }

        public int GetMatched()
		{
            // Yields 0 when a status date exists and -1 when it does not, so the matched value
            // carries the same outcome as the score.
            return (int)this.score;
		}

        public int GetTotal()
		{
            return this.totalCount;
		}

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

            scoring.GradeType = GradingType.BooleanGrade;
            scoring.Left = 0;
            scoring.Middle = 1;
            scoring.Right = 0;
            scoring.ColorCount = 2;  //NO Yellow

            return scoring;
        }

        public string AdditionalInformation()
        {
            // Only a score of 0 adds the date text; a missing status date returns an empty string.
            // statusDate is overwritten only when a date is found, so after a run without one it
            // still holds the last date, but this branch is not taken then.
            if (this.score == 0) return "The project status date is: " + statusDate;

            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            return ScoreType.TaskCount;
        }

    }
}
