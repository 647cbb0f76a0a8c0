/*
 * Computes a baseline execution ratio: completed detail tasks divided by detail tasks whose
 * baseline finish is on or before the status date. PerformCalculation resets every counter and
 * takes the status date from the first task. It then walks the tasks, skipping milestones and
 * summaries, and fills the counters, the marked-task list and a text report of tasks with no
 * baseline finish. The getters then return the score, the count of overdue unfinished tasks as
 * "matched", the count of tasks that should be finished as "total", the marked IDs and that
 * report. All results are instance fields, so they describe only the most recent
 * PerformCalculation call.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using SAL;

namespace SPACriteria
{
    public class BaselineExecutionIndex : ISPACriteria
    {
        /// <summary>
        /// Counts every complete detail task that has a baseline finish, whether or not that finish
        /// has passed, so it can exceed shouldBeFinishedCount. Example: two complete tasks, only
        /// one of them due, and no overdue task gives 2 / 1 = 2.0.
        /// </summary>
        private int finishedCount = 0;
        private int shouldBeFinishedCount = 0;
        /// <summary>
        /// Incomplete detail tasks whose baseline finish is on or before the status date; their
        /// UIDs go to markedTasks, and GetMatched reports this count.
        /// </summary>
        private int notFinishedButShouldBeCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        /// <summary>
        /// Empty when every detail task has a baseline finish; otherwise a header line followed by
        /// one "Task ... UID ..." line per such task.
        /// </summary>
        private string additionalInformation = "";

        ///////////////////////////////////////////////////////
        // Return the friendly name of this metric
        ///////////////////////////////////////////////////////
        public string CriteriaName()
        {
            return "Baseline Execution Index";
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
            return "Finished tasks as a percentage of tasks that should be finished";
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
            return "{a773c2bf-a100-4363-ad83-2438027a02f3}";
        }

        //////////////////////////////////////////
        // Evaluate this metric for this project
        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            // Nothing in this method sets returnStatus to false, so the method returns true.
            bool returnStatus = true;

            // Reset must come first so counters, marked tasks and the report from an earlier call
            // do not carry over.
            Reset();

            try
            {
                //Get the status date from the first task;
                DateTime statusDate = DateTime.Today;
                // All tasks are assumed to share the first task's status date; with an empty list
                // the fallback of today is never used, because the loop does not run.
                if (tasks.Count > 0)
                {
                    statusDate = tasks[0].StatusDate;
                }


                CriteriaUtils utils = new CriteriaUtils();
                //For each task in the active selection
                foreach (IBelrovelTask task in tasks)
                {
                    if (task != null)
                    {
                        DateTime start = task.BaselineStart;
                        DateTime baselineFinish = task.BaselineFinish;

                        // Null tasks are skipped above, and milestones and summaries are skipped
                        // here, so none of them touch any counter.
                        if (!utils.IsMilestoneTask(task) && !task.Summary)
                        {
                            // DateTime.MinValue stands for "no baseline finish"; such a task is
                            // only listed in the report and counts in neither the numerator nor
                            // the denominator.
                            if (baselineFinish == DateTime.MinValue)
                            {
                                // The header is written only once, before the first listed task.
                                if (additionalInformation.Length == 0)
                                    additionalInformation = "The following tasks are missing a baseline finish.  This can cause the BEI calculation to be invalid.\r\n";
                                additionalInformation += "Task: " + task.Name + " UID: " + task.UniqueID.ToString( ) + "\r\n";
                            }
                            else if (utils.IsCompleteTask(task))
                            {
                                // A complete task always adds to the numerator but adds to the
                                // denominator only if it was due by the status date.
                                finishedCount++;
                                if (baselineFinish <= statusDate)
                                    shouldBeFinishedCount++;
                            }
                            else if (task.BaselineFinish <= statusDate)
                            {
                                // An incomplete, overdue task adds to the denominator only, which
                                // lowers the ratio.
                                shouldBeFinishedCount++;
                                notFinishedButShouldBeCount++;
                                markedTasks.Add(task.UniqueID);
                            }
                        }
                    }
                }

                // Guards against division by zero; with no due tasks the score stays at the 0 set
                // by Reset. Example: 9 finished and 10 due gives 0.9. The result is not multiplied
                // by 100.
                if (shouldBeFinishedCount > 0)
                    score = ((float)finishedCount / (float)shouldBeFinishedCount);
            }
            catch (Exception)
            {
            }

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
            // Reports the overdue unfinished count, not the finished count used in the score.
            return notFinishedButShouldBeCount;
        }

        ///////////////////////////////////////////////////////
        // Return the total count
        ///////////////////////////////////////////////////////
        public int GetTotal()
        {
            return shouldBeFinishedCount;
        }

        ///////////////////////////////////////////////////////
        // get a list of tasks that were marked 
        ///////////////////////////////////////////////////////
        public List<string> GetMarkedTasks()
        {
            // Returns the live list; Reset clears it in place, so a caller that keeps the
            // reference sees it emptied by the next calculation.
            return markedTasks;
        }

        //////////////////////////////////////////
        // Reset the Metric
        public void Reset()
        {
            ResetLastError();

            // Also clears the report text; the configuration here has no inputs to keep.
            markedTasks.Clear();
            additionalInformation = "";
            score = 0.0f;
            finishedCount = 0;
            shouldBeFinishedCount = 0;
            notFinishedButShouldBeCount = 0;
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
            // This criterion takes no inputs: GetInputs returns null and SetInputs ignores its
            // argument.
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
            // The bounds are on the same 0–1 scale as the raw ratio, and a higher ratio grades
            // better.
            ScoringStructure defaultScore = new ScoringStructure();
            defaultScore.GradeType = GradingType.HigherIsBetter;
            defaultScore.Left = 0.85;
            defaultScore.Middle = 0.95;
            defaultScore.Right = 0;

            return defaultScore;
        }

        public string AdditionalInformation()
        {
            return additionalInformation;
        }

        /// <summary>
        /// RawValue matches a score that is a plain ratio rather than a percentage.
        /// </summary>
        public ScoreType CriteriaScoreType()
        {
            return ScoreType.RawValue;
        }
    }
}
