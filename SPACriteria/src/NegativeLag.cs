/*
 * Flags tasks whose predecessor text contains a minus sign and reports how many there are.
 * PerformCalculation resets, checks each non-null task's Predecessors string, marks matches and
 * counts all tasks. The score is the raw match count, graded as a task count with a boolean-style
 * scoring set up by makeBoolean.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using SAL;

namespace SPACriteria
{
    public class NegativeLag : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        string statusDate = "";

        #region ISPACriteria Members

        public string CriteriaName()
        {
            return "Predecessors With Negative Lag";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "Negative lag can sometimes be used as a shortcut to fix start and finish dates.";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{BEC3DA93-7E15-42bb-A548-A8274D3C1424}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnStatus = true;

            Reset();

            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    String links = task.Predecessors;
                    // Any '-' character anywhere in the predecessor string counts; the string is
                    // not parsed further.
                    if (links.IndexOf('-') >= 0)
                    {
                        matchCount++;
                        markedTasks.Add(task.UniqueID);
                    }

                    // Counts every non-null task; this total is only reported through GetTotal and
                    // plays no part in the score.
                    totalCount++;
                }
            }

            // The score is the count itself, not a ratio: 3 matching tasks give a score of 3.
            score = matchCount;

            return returnStatus;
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

        /// <summary>
        /// Clears the results of the previous calculation; it is called at the start of
        /// PerformCalculation.
        /// </summary>
        public void Reset()
        {
            ResetLastError();

            markedTasks.Clear();
            score = 0.0f;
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
        {
        }

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScore = new ScoringStructure();
            // Scoring is set up by makeBoolean instead of explicit bounds, as for the other
            // count-based criteria here.
            defaultScore.makeBoolean();

            return defaultScore;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            // TaskCount fits a score that is a number of tasks.
            return ScoreType.TaskCount;
        }

        #endregion
    }
}
