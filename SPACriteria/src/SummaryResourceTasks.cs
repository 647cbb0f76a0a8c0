/*
 * Counts tasks that CriteriaUtils.IsSummariesWithResources flags, relative to effort tasks as
 * judged by CriteriaUtils.IsEffortTask with the project's DayDuration. PerformCalculation resets
 * earlier results and makes one pass, marking flagged tasks and counting effort tasks separately.
 * It then stores the ratio times 100 in score. GetScore returns that percentage, while
 * CriteriaScoreType reports TaskCount and GetDefaultScoring uses a BooleanGrade.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class SummaryResourceTasks : ISPACriteria
    {
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;

        public string CriteriaName()
        {
            return "Summary Tasks With Resources";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            string x = "As a general rule, summary tasks should not have resources assigned to them. ";
            x += "They are strictly an outlining or rolling up feature and should not drive schedule dates or resource loading.\r\n\r\n";
            x += "There may be instances when it is acceptable to assign resources to summary tasks instead of detail tasks. ";
            x += "This is acceptable as long as resources are not loaded at both levels where they would be double counted.\r\n\r\n";
            x += "The calculation is tasks with summary resources as a percentage of effort tasks.";

            return x;
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{0EB8EC48-5FDF-4373-B22E-D6B14800C4AB}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnValue = true;
            this.Reset();

            CriteriaUtils cutils = new CriteriaUtils();

            foreach (IBelrovelTask ltask in tasks)
            {
                if (ltask == null) continue;

                // The two tests are independent: a flagged task need not be an effort task.
                // matchCount can therefore rise without totalCount, and the percentage is not
                // capped at 100.
                if (cutils.IsSummariesWithResources(ltask))
                {
                    this.matchCount++;
                    this.markedTasks.Add(ltask.UniqueID);
                }

                // projectInformation is read here for every non-null task, so it must be non-null
                // whenever the list contains one.
                if (cutils.IsEffortTask(ltask,projectInformation.DayDuration))
                {
                    this.totalCount++;
                }

            }

            // Example: 2 flagged tasks against 40 effort tasks gives 2f / 40f * 100 = 5. When no
            // effort task is found, score keeps the 0 set by Reset.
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

        /// <summary>
        /// Returns the field itself. Each ID is added once per list entry that passes the test, and
        /// the next Reset empties the list in place.
        /// </summary>
        public List<string> GetMarkedTasks()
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

            // BooleanGrade with Left 0 and Middle 1, the same values Delinquent and
            // ProjectHasStatus use.
            scoring.GradeType = GradingType.BooleanGrade;
            scoring.Left = 0;
            scoring.Middle = 1;
            scoring.Right = 0;

            return scoring;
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
