/*
 * Computes the percentage of summary tasks that CriteriaUtils reports as having predecessors.
 * PerformCalculation resets, then in one pass marks each task that passes
 * IsSummaryWithPredecessors and counts each summary task as the denominator. The percentage, the
 * counts and the marked UIDs are then read through the getters.
 */
using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
    public class SummaryPredecessors : ISPACriteria
    {
        /// <summary>
        /// Tasks for which IsSummaryWithPredecessors returned true; their UIDs are in markedTasks.
        /// </summary>
        private int matchCount = 0;
        /// <summary>
        /// Number of summary tasks, used as the denominator.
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
            return "Summary Tasks with Predecessors";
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
            return "Summary tasks should not have predecessors or successors. Many scheduling software applications have difficulty calculating dates and critical paths when summary tasks and detail tasks are linked.";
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
            return "{B16177D2-4704-4030-B48E-B5ACC76BFD6D}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnStatus = true;

            // Clears the previous results so a second call starts from zero.
            Reset();

            CriteriaUtils utils = new CriteriaUtils();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // The match test is left to CriteriaUtils and runs on every non-null task, not
                    // only the summaries counted below.
                    if (utils.IsSummaryWithPredecessors(task))
                    {
                        matchCount++;
                        markedTasks.Add(task.UniqueID);
                    }

                    // Only summary tasks form the denominator; detail tasks and milestones are not
                    // counted.
                    if (task.Summary)
                        totalCount++;
                }
            }

            // Guards against a project with no summary tasks. Example: 2 matching summaries out of
            // 8 gives 25.0.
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
        // return the tasks that were marked
        ///////////////////////////////////////////////////////
        public List<string> GetMarkedTasks()
        {
            // Returns the live list; Reset empties it in place at the start of each calculation.
            return markedTasks;
        }

        ///////////////////////////////////////////////////////
        // Reset this Calculation
        ///////////////////////////////////////////////////////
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
        // return the default values for how to score this.
        ///////////////////////////////////////////////////////
        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScore = new ScoringStructure();
            // Bounds of 0 and 1 where a lower value grades better.
            defaultScore.GradeType = GradingType.LowerIsBetter;
            defaultScore.Left = 0.0;
            defaultScore.Middle = 1.0;
            defaultScore.Right = 0;

            return defaultScore;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            // The score type reported to callers is TaskCount.
            return ScoreType.TaskCount;
        }
    }
}
