/*
 * Scores a schedule on long tasks. PerformCalculation walks the extracted tasks once and counts
 * two things: incomplete tasks that are neither milestones nor summaries and run more than 20 days
 * (the matches), and incomplete effort tasks (the total). It then turns the pair into a
 * percentage. The counts, the score and the list of marked unique ids are fields that Reset clears
 * at the start of each run, so the getters report only the latest calculation. GetDefaultScoring
 * and CriteriaScoreType tell the host how to grade that percentage.
 */
using System;
using SPACommon;
using System.Collections.Generic;
using SAL;

namespace SPACriteria
{
    public class Duration20Days: ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0f;
        private string lastError = "";
        /// <summary>
        /// Unique ids of the matched tasks, in task order. GetMarkedTasks hands out this same list,
        /// so a later PerformCalculation clears and refills the list that callers already hold.
        /// </summary>
        private List<string> markedTasks = new List<string>();
        
        public string CriteriaName()
        {
            return "Duration > 20 Days";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            string result = "Task durations should generally be between 5 and 20 working days.\r\n\r\n";
            result += "Too much detail can make the schedule unreadable, unmaintainable, and ultimately unusable as a management tool. Too little detail can make the schedule little more than window dressing. Sufficient detail must exist to clearly identify all the key deliverables and must contain enough information to know what state the project is in at any given point in time.\r\n\r\n";
            result += "Industry consensus is that near term tasks should be a week to a month in length. When less than a week, you will spend more time maintaining and updating the schedule than is practical. When more than a month, you will not be able to get an accurate estimate of progress and forecasted completion dates.\r\n\r\n";
            result += "Calculation is incomplete tasks with a duration of greater than 20 days as a percentage of incomplete effort tasks.";
            return result;
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{5C42D6CE-7539-42c1-BE17-E34C45497130}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool success = true;
            CriteriaUtils utils = new CriteriaUtils();

            // Clearing first stops a second run on the same instance from adding to the previous
            // counts and marks.
            Reset();

            foreach (IBelrovelTask currTask in tasks)
            {
                if (null != currTask)
                {
                    bool bTaskComplete = utils.IsCompleteTask(currTask);
                    // Durations are compared in days, converted with the project's day duration,
                    // so whether a task matches depends on the schedule's hours per day.
                    // Completeness is read once and used by both tests.
                    if (utils.DurationEvaluation(currTask, DurationUnits.Days, DurationEvalutator.GreaterThan, 20, projectInformation.DayDuration) &&
                        false == utils.IsMilestoneTask(currTask) &&
                        false == currTask.Summary &&
                        false == bTaskComplete)
                    {
                        matchCount++;
                        markedTasks.Add(currTask.UniqueID);
                    }

                    // The total comes from its own test, counted separately from the match test
                    // above.
                    if (utils.IsEffortTask(currTask, projectInformation.DayDuration) && false == bTaskComplete)
                    {
                        totalCount++;
                    }
                }
            }

            // With no incomplete effort tasks, the score stays at the 0 that Reset set instead of
            // dividing by zero. The float cast keeps the fraction: 3 matches of 12 give 3/12*100 =
            // 25, where integer division would give 0.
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

        /// <summary>
        /// The 20-day limit is fixed in code, so there are no inputs: GetInputs gives null and
        /// SetInputs ignores its argument.
        /// </summary>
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
            result.Left = 5d;
            result.Middle = 10d;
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
