/*
 * Measures how much of the remaining work is critical. PerformCalculation counts incomplete
 * critical tasks as matches and incomplete tasks as the total, then reports the matches as a
 * percentage of that total. Counts, score and marked unique ids are fields that Reset clears at
 * the start of each run, so the getters describe only the latest calculation. The default scoring
 * grades lower percentages as better.
 */
using System;
using SPACommon;
using System.Collections.Generic;
using SAL;

namespace SPACriteria
{
    public class IncompleteCriticalTasks : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0f;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        public string CriteriaName()
        {
            return "Incomplete Critical Tasks";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "The Critical Path is one of the most important areas of the program schedule. It is usually the most difficult, time-consuming, and technically challenging portion of the schedule. It should represent a small portion of the overall program schedule.\r\n\r\nThis score measures the percent of all incomplete tasks that are critical.";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{524E04BA-9243-44de-9C6E-692998D91DA5}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool success = true;

            // Resetting first keeps repeated calculations on one instance from accumulating counts
            // and marks.
            Reset();

            CriteriaUtils utils = new CriteriaUtils();

            foreach (IBelrovelTask currTask in tasks)
            {
                if (null != currTask)
                {
                    // Unlike the duration criteria, no milestone or summary exclusion is applied
                    // here; the utility's test alone decides what matches.
                    if (utils.IsIncompleteCriticalTask(currTask) == true)
                    {
                        matchCount++;
                        markedTasks.Add(currTask.UniqueID);
                    }
                    
                    // The total covers all incomplete tasks, so the score is the share of
                    // remaining tasks that are critical.
                    if (utils.IsIncompleteTask(currTask) == true)
                    {
                        totalCount++;
                    }
                }
            }

            // With no incomplete tasks the score stays at the 0 that Reset set. For example, 5
            // critical tasks among 20 incomplete ones give 5/20*100 = 25.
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
        /// Lower percentages grade better; the Left, Middle and Right values are passed to the
        /// host's grading unchanged.
        /// </summary>
        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure result = new ScoringStructure();
            result.GradeType = GradingType.LowerIsBetter;
            result.Left = 15d;
            result.Middle = 25d;
            result.Right = 0d;
            return result;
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
