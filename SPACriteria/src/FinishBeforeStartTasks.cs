/*
 * Finds tasks whose actual finish is before their actual start. PerformCalculation counts every
 * such task as a match, whatever its type or completeness, and counts effort tasks as the total.
 * It then reports the matches as a percentage of that total. Counts, score and marked unique ids
 * live in fields that Reset clears before each run, and the getters read them afterwards. Grading
 * uses BooleanGrade with a task-count score type.
 */
using System;
using SPACommon;
using System.Collections.Generic;
using SAL;

namespace SPACriteria
{
    public class FinishBeforeStartTasks : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0f;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        public string CriteriaName()
        {
            return "Actual Finish Before Actual Start";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "An actual finish date should never be before an actual start date.\r\n\r\nCalculation is tasks with actual finish dates before the actual start dates as a percentage of effort tasks.";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{412F29BA-5A84-48e0-8717-0EBD2BECE04F}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool success = true;

            // Clearing first stops counts and marks from an earlier run on the same instance from
            // carrying over.
            Reset();

            CriteriaUtils utils = new CriteriaUtils();

            foreach (IBelrovelTask currTask in tasks)
            {
                if (null != currTask)
                {
                    // Matches are not limited to effort or incomplete tasks: any task the utility
                    // flags is counted and marked.
                    if (utils.IsActualFinishBeforeStart(currTask) == true)
                    {
                        matchCount++;
                        markedTasks.Add(currTask.UniqueID);
                    }

                    // The total is counted separately, over effort tasks only.
                    if (utils.IsEffortTask(currTask, projectInformation.DayDuration))
                    {
                        totalCount++;
                    }

                }
            }

            // A zero total leaves the score at 0 instead of dividing by zero. For example, 2
            // matches of 50 give 2/50*100 = 4.
            if (totalCount > 0)
            {
                score = (float)matchCount / totalCount * 100;
            }

            return success;
        }

        public float GetScore()
        {
            return score;
        }

        public int GetMatched()
        {
            return matchCount;
        }

        public int GetTotal()
        {
            return totalCount;
        }

        public List<string> GetMarkedTasks()
        {
            return markedTasks;
        }

        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            score = 0f;
            matchCount = 0;
            totalCount = 0;
        }

        public string LastError()
        {
            return lastError;
        }

        private void ResetLastError()
        {
            lastError = "";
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
        { }

        /// <summary>
        /// BooleanGrade with Left 0 and Middle 1 is handed to the host unchanged; the matched count
        /// is available from GetMatched.
        /// </summary>
        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure result = new ScoringStructure();
            result.GradeType = GradingType.BooleanGrade;
            result.Left = 0d;
            result.Middle = 1d;
            result.Right = 0d;
            return result;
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
