/*
 * Scores a task list by how many tasks CriteriaUtils.IsMissingSuccessors flags, as a percentage of
 * tasks that are neither summaries nor finished. PerformCalculation first clears earlier results
 * with Reset. It then makes one pass in which the match test and the count test are applied
 * separately to each non-null task. Finally it derives the score from the two counters. The
 * getters return what the last run left, and there are no inputs.
 */
using System;
using SPACommon;
using System.Collections.Generic;
using SAL;

namespace SPACriteria
{
    public class MissingSuccessors : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0f;
        private string lastError = "";
        /// <summary>
        /// IDs of the matched tasks. GetMarkedTasks returns this list itself, which Reset clears in
        /// place.
        /// </summary>
        private List<string> markedTasks = new List<string>();

        public string CriteriaName()
        {
            return "Missing Successors";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            string result = "Almost every task should have a successor, with a few exceptions like the end of project milestone.\r\n\r\n";
            result += "The question to ask is: 'If the output of the task's effort does not go to anyone else, why are we doing the work?'\r\n\r\n";
            result += "The calculation is tasks that are missing successors as a percentage of incomplete tasks &amp; milestones.";
            return result;
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{8D2852AE-4DC5-45e5-BE00-305AA31D00D9}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool success = true;

            Reset();

            CriteriaUtils utils = new CriteriaUtils();

            foreach (IBelrovelTask currTask in tasks)
            {
                if (null != currTask)
                {
                    // This test does not look at Summary or ActualFinish, so a task can be matched
                    // here without being counted in the total below.
                    if (utils.IsMissingSuccessors(currTask) == true)
                    {
                        matchCount++;
                        markedTasks.Add(currTask.UniqueID);
                    }

                    // count up all tasks w/out actual finish dates
                    if (currTask.ActualFinish == DateTime.MinValue && !currTask.Summary)
                    {
                        // DateTime.MinValue stands for an unset finish date, so finished tasks and
                        // summaries never enlarge the denominator.
                        totalCount++;
                    }
                }
            }

            if (totalCount > 0)
            {
                // Example: 2 flagged tasks against 40 unfinished non-summary tasks gives 2f / 40 *
                // 100 = 5. If every task is finished or a summary, totalCount is 0 and the score
                // stays 0.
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
            // LowerIsBetter because the score counts tasks lacking successors; these thresholds
            // are tighter than the milestone criterion's 20 and 30.
            result.Left = 2d;
            result.Middle = 6d;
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
