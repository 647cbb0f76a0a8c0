/*
 * Computes the percentage of all non-null tasks, summaries and milestones included, that
 * CriteriaUtils classes as effort tasks, given the project's day length. PerformCalculation resets
 * the counters, then in one pass marks each effort task and counts every task. It stores the
 * percentage, which GetScore, GetMatched, GetTotal and GetMarkedTasks report until the next call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SPACommon;
using SAL;

namespace SPACriteria
{
    public class EffortTasks : ISPACriteria
    {
        /// <summary>
        /// Effort tasks found in the last calculation; their UIDs are in markedTasks.
        /// </summary>
        private int matchCount = 0;
        /// <summary>
        /// Every non-null task is counted, with no filtering of summaries or milestones.
        /// </summary>
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();


        ///////////////////////////////////////////////////////
        // Return the friendly name of this metric
        ///////////////////////////////////////////////////////
        public string CriteriaName()
        {
            return "Effort Tasks";
        }

        ///////////////////////////////////////////////////////
        // Return the author of this criteria.
        ///////////////////////////////////////////////////////
        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        ///////////////////////////////////////////////////////
        // Return a one line string the describes this metric
        ///////////////////////////////////////////////////////
        public string Description()
        {
            return "Effort tasks as a percentage of all tasks.";
        }

        ///////////////////////////////////////////////////////
        // Return the version of this metric
        ///////////////////////////////////////////////////////
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        ///////////////////////////////////////////////////////
        // Return an identifier string for this Metric
        ///////////////////////////////////////////////////////
        public string id()
        {
            return "{149F7574-DCC0-4ad6-9F18-60E423FCD047}";
        }

        //////////////////////////////////////////
        // Evaluate this metric for this project
        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnStatus = true;

            // Clears earlier results so counts do not accumulate across calls.
            Reset();

            CriteriaUtils utils = new CriteriaUtils();
            //For each task in the active selection
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // The project day length is passed so CriteriaUtils can judge effort in days.
                    if (utils.IsEffortTask(task, projectInformation.DayDuration))
                    {
                        matchCount++;
                        markedTasks.Add(task.UniqueID);
                    }

                    // Counted outside the effort test, so the denominator is the whole non-null
                    // task list.
                    totalCount++;
                }
            }

            // Guards against an empty list. Example: 30 effort tasks among 40 tasks gives 75.0.
            if (totalCount > 0)
                score = ((float)matchCount / (float)totalCount) * 100.0f;

            return returnStatus;
        }

        ///////////////////////////////////////////////////////
        // Return the score calculation that was done
        ///////////////////////////////////////////////////////
        public float GetScore()
        {
            return score;
        }

        ///////////////////////////////////////////////////////
        // Return the matched count
        ///////////////////////////////////////////////////////
        public int GetMatched()
        {
            return matchCount;
        }

        ///////////////////////////////////////////////////////
        // Return the total count
        ///////////////////////////////////////////////////////
        public int GetTotal()
        {
            return totalCount;
        }

        ///////////////////////////////////////////////////////
        // get a list of tasks that were marked 
        ///////////////////////////////////////////////////////
        public List<string> GetMarkedTasks()
        {
            // Returns the live list, which Reset clears in place.
            return markedTasks;
        }

        //////////////////////////////////////////
        // Reset the Metric
        public void Reset()
        {
            ResetLastError();

            markedTasks.Clear();
            score = 0.0f;
            matchCount = 0;
            totalCount = 0;
        }

        ///////////////////////////////////////////////////////
        // Return the last error encountered during execution
        ///////////////////////////////////////////////////////
        public string LastError()
        {
            return lastError;
        }

        ///////////////////////////////////////////////////////
        //  Reset the last error
        ///////////////////////////////////////////////////////
        private void ResetLastError()
        {
            lastError = "";
        }

        ///////////////////////////////////////////////////////
        // return true of false if this has inputs
        ///////////////////////////////////////////////////////
        public bool HasInputs()
        {
            // No inputs: GetInputs returns null and SetInputs does nothing.
            return false;
        }

        ///////////////////////////////////////////////////////
        // return the inputs
        ///////////////////////////////////////////////////////
        public List<CriteriaInput> GetInputs()
        {
            return null;
        }

        ///////////////////////////////////////////////////////
        // set the inputs
        ///////////////////////////////////////////////////////
        public void SetInputs(List<CriteriaInput> inputs)
        {
        }

        ///////////////////////////////////////////////////////
        //  Return the default values for scoring this metric
        ///////////////////////////////////////////////////////
        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScore = new ScoringStructure();
            // Percentage bounds where a higher share of effort tasks grades better.
            defaultScore.GradeType = GradingType.HigherIsBetter;
            defaultScore.Left = 60.0;
            defaultScore.Middle = 70.0;
            defaultScore.Right = 0;

            return defaultScore;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            // Percentage matches the ×100 applied in PerformCalculation.
            return ScoreType.Percentage;
        }
    }
}
