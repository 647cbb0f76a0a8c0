/*
 * Computes a schedule performance index as total BCWP divided by total BCWS over all detail tasks,
 * reading both values straight from each task. PerformCalculation resets, sums the two values for
 * tasks that are neither summaries nor milestones, and marks every such task whose two values
 * differ. The result is a raw ratio with fixed fields and no inputs.
 */
using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
    public class SchedulePerformanceIndex : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        /// <summary>
        /// Sums of BCWP and BCWS over detail tasks; the score is their ratio, so large tasks weigh
        /// more than small ones.
        /// </summary>
        private double numeratorTotal = 0;
        private double denominatorTotal = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        public SchedulePerformanceIndex()
        {
        }

        ///////////////////////////////////////////////////////
        // Return the friendly name of this metric
        ///////////////////////////////////////////////////////
        public string CriteriaName()
        {
            return "Schedule Performance Index";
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
            return "The SPI (Schedule Performance Index) is an Earned Value measure that indicates whether a project is ahead of or behind schedule.  If the value is less than 1.0, the project is behind schedule.  If the value is over 1.0, the project is ahead of schedule.";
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
            return "{EF5E8FF5-0B33-430f-A5BD-AA07E3C2D237}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnStatus = true;

            // Clears the sums as well as the counts; without this, a second call would add to the
            // first call's totals.
            Reset();

            CriteriaUtils utils = new CriteriaUtils();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    bool summary = task.Summary;
                    bool milestone = utils.IsMilestoneTask(task);

                    // Summaries and milestones are left out of both the sums and totalCount.
                    if (!summary && !milestone)
                    {
                        double bcwp = task.BCWP;
                        double bcws = task.BCWS;
                        numeratorTotal += bcwp;
                        denominatorTotal += bcws;
                        
                        totalCount++;

                        // An exact inequality test, so tasks above and below plan are both marked.
                        // Example: BCWP 80 with BCWS 100 is marked, and 100 with 100 is not.
                        if (bcwp != bcws)
                        {
                            matchCount++;
                            markedTasks.Add(task.UniqueID);
                        }
                    }
                }
            }

            // Example: BCWP sums to 190 and BCWS sums to 200, which gives 0.95, the default Middle
            // bound. A BCWS sum of 0 leaves the score at 0.
            if (denominatorTotal > 0)
                score = (float)(numeratorTotal / denominatorTotal);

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
            return markedTasks;
        }

        ///////////////////////////////////////////////////////
        // Reset this Calculation
        ///////////////////////////////////////////////////////
        public void Reset()
        {
            ResetLastError();

            markedTasks.Clear();
            numeratorTotal = 0;
            denominatorTotal = 0;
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
        // return the default values for how to score this.
        ///////////////////////////////////////////////////////
        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScore = new ScoringStructure();
            defaultScore.GradeType = GradingType.HigherIsBetter;

            defaultScore.Left = 0.0;
            defaultScore.Middle = 0.95;
            defaultScore.Right = 0;

            // Besides the bounds, this scoring sets a display scale from 0.0 to 1.5 and a color
            // count of 2.
            defaultScore.ScaleLeft = 0.0;
            defaultScore.ScaleRight = 1.5;
            defaultScore.ColorCount = 2;

            return defaultScore;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            return ScoreType.RawValue;
        }
    }
}
