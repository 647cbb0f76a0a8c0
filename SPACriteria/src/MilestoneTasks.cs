/*
 * Scores a task list by the share of tasks that CriteriaUtils.IsMilestoneTask flags, as a
 * percentage of all non-null tasks. PerformCalculation first clears earlier results through Reset.
 * It then counts each task once into the total, and counts matched ones into matchCount and
 * markedTasks. Finally it derives the score, and the getters only read what the last run left. The
 * criterion takes no inputs, so GetInputs returns null and SetInputs ignores its argument.
 */
using System;
using SPACommon;
using System.Collections.Generic;
using SAL;

namespace SPACriteria
{
    public class MilestoneTasks : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0f;
        private string lastError = "";
        /// <summary>
        /// Unique IDs of matched tasks in list order. GetMarkedTasks hands out this same list, so a
        /// caller keeping it sees it emptied by the next Reset or PerformCalculation.
        /// </summary>
        private List<string> markedTasks = new List<string>();

        public string CriteriaName()
        {
            return "Milestone Tasks";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            string result = "The schedule should be primarily made up of discrete tasks that have work associated with them. ";
            result += "Summaries and Milestones are needed for reporting and program tracking but should not be the majority of the line items.";
            return result;
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{8B0874BA-4695-4815-867D-43648423BEE7}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool success = true;

            // Without this, a second run would add its counts and IDs to those of the first.
            Reset();

            CriteriaUtils utils = new CriteriaUtils();

            foreach (IBelrovelTask currTask in tasks)
            {
                if (null != currTask)
                {
                    if (utils.IsMilestoneTask(currTask) == true)
                    {
                        matchCount++;
                        markedTasks.Add(currTask.UniqueID);
                    }

                    // Every non-null task counts toward the total whether or not it matched, so
                    // summaries are in the denominator too.
                    totalCount++;                    
                }
            }

            if (totalCount > 0)
            {
                // The cast makes the division floating point, since integer division would give 0
                // for any partial share. Example: 3 milestones among 12 tasks gives 3f / 12 * 100
                // = 25. With no tasks the score stays 0 from Reset.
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

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure result = new ScoringStructure();
            result.GradeType = GradingType.LowerIsBetter;
            result.Left = 20d;
            result.Middle = 30d;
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
