/*
 * Computes tasks missing a baseline, as judged by CriteriaUtils.IsMissingBaselineTask, as a
 * percentage of incomplete non-summary tasks. PerformCalculation resets, then in one pass marks
 * each task the utility flags and counts each task with no actual finish that is not a summary.
 * Scoring uses makeBoolean and reports the score type as TaskCount.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using SAL;

namespace SPACriteria
{
    public class TasksNoBaselineFinish : ISPACriteria
    {
        /// <summary>
        /// Tasks flagged by IsMissingBaselineTask; their UIDs are in markedTasks.
        /// </summary>
        private int matchCount = 0;
        /// <summary>
        /// Incomplete non-summary tasks, milestones included, used as the denominator.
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
            return "Tasks Without Baseline Finish";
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
            return "Baseline dates for tasks and milestones should be established in the project schedule early in the program. For large projects involving a customer, the contract may require this to be done in 60 to 90 days after the start date and prior to a formal review.\r\n\r\nCalculation is tasks with out a baseline finish as a percentage of incomplete tasks and milestones.";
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
            return "{DAFC5796-91F5-4409-9BB8-D9B29874AEFE}";
        }

        //////////////////////////////////////////
        // Evaluate this metric for this project
        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnStatus = true;

            // Clears earlier results so repeated calls do not accumulate.
            Reset();

            CriteriaUtils utils = new CriteriaUtils();
            //For each task in the active selection
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // An ActualFinish of DateTime.MinValue is treated as "not yet finished".
                    DateTime finishDate = task.ActualFinish;

                    // The match test does not check completion or the summary flag here, so
                    // whether a finished task or a summary can match depends only on
                    // IsMissingBaselineTask.
                    if (utils.IsMissingBaselineTask(task))
                    {
                        matchCount++;
                        markedTasks.Add(task.UniqueID);
                    }

                    // Only unfinished, non-summary tasks count toward the denominator; milestones
                    // are not excluded.
                    if (finishDate == DateTime.MinValue && !task.Summary)
                    {
                        totalCount++;
                    }
                }
            }

            // Guards against division by zero. Example: 3 flagged tasks against 60 unfinished
            // detail tasks gives 5.0.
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
            // Returns the live list, cleared in place by Reset.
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
            // No inputs: GetInputs returns null and SetInputs ignores its argument.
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
            // makeBoolean sets up the scoring instead of explicit bounds.
            defaultScore.makeBoolean();

            return defaultScore;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            // The reported score type is TaskCount, although the stored score is a percentage.
            return ScoreType.TaskCount;
        }
    }
}
