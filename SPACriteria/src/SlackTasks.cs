/*
 * Scores a task list by the share of tasks whose slack meets a configurable comparison against a
 * number of days, as a percentage of tasks that CriteriaUtils.IsIncompleteTask accepts. The
 * constructor fills default inputs, which SetInputs may replace. PerformCalculation reads the
 * operator and day count from them by name and resets earlier results. It then passes each
 * non-null task to CriteriaUtils.SlackConditionMet together with projectInformation.DayDuration.
 * Summaries, milestones and tasks with an actual finish are never matched, while the total is
 * decided separately by IsIncompleteTask.
 */
using System;
using SPACommon;
using System.Collections.Generic;
using SAL;

namespace SPACriteria
{
    public class SlackTasks : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0f;
        /// <summary>
        /// Input list searched by name in PerformCalculation. GetInputs returns this same list, so
        /// edits to its entries take effect on the next run.
        /// </summary>
        private List<CriteriaInput> inputs = null;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        public SlackTasks()
        {
            inputs = new List<CriteriaInput>();
            // Defaults are GreaterThan with 20 days. The boxed value types matter, because
            // PerformCalculation casts InputValue straight back to CriteriaOperatorType and int.
            inputs.Add(new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.GreaterThan));
            inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 20));
            inputs.Add(new CriteriaInput("Actual Finish = NA", CriteriaInputType.Boolean, false));
            
        }
        
        public string CriteriaName()
        {
            return "Slack Tasks";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "All schedules should have a reasonably small amount of slack or float. " +
                "Large positive or negative slack values may indicate a poorly constructed schedule. " +
                "Large negative slack indicates a logic error or a program that is no longer on track to meet its commitment dates. " +
                "Large positive slack may indicate poor or missing logic.";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{B4D315F2-E6DC-4427-89CA-2CE8AD47C4C2}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool success = true;

            int numDays = 0;
            // These defaults apply only when the inputs hold no entry named "Comparison" or
            // "Days". If a name appears twice, the last entry wins, since the loop does not stop
            // early.
            CriteriaOperatorType operatorType = CriteriaOperatorType.LessThan;
            foreach (CriteriaInput input in inputs)
            {
                if (input.InputName == "Comparison")
                {
                    operatorType = (CriteriaOperatorType)input.InputValue;
                }
                
                if (input.InputName == "Days")
                {
                    // Unboxing with (int) throws InvalidCastException if the value is boxed as any
                    // other type, such as long or string.
                    numDays = (int)input.InputValue;
                }
            }

            // Clears the previous run so counts and marked IDs do not accumulate across calls.
            Reset();

            CriteriaUtils utils = new CriteriaUtils();

            foreach (IBelrovelTask currTask in tasks)
            {
                if (null != currTask)
                {
                    bool bIsMilestoneTask = utils.IsMilestoneTask(currTask);
                    bool bIsSummaryTask = currTask.Summary;
                    DateTime dtActualFinish = currTask.ActualFinish;

                    // See the comment on the actionfinish property since .net always return a value we need to see if this property is really set
                    // We could have done a ocm call to get the flags value but this way is obvioulsy faster
                    if (false == bIsSummaryTask &&
                        false == bIsMilestoneTask &&                            
                        dtActualFinish == DateTime.MinValue &&
                        CriteriaUtils.SlackConditionMet(currTask, numDays, operatorType, projectInformation.DayDuration) == true)
                    {
                        matchCount++;
                        markedTasks.Add(currTask.UniqueID);
                    }

                    // Evaluated for every non-null task independently of the match test above, so
                    // the total does not depend on the slack condition.
                    if (utils.IsIncompleteTask(currTask))
                    {
                        totalCount++;
                    }
                }
            }

            if (totalCount > 0)
            {
                // Example: 5 matches among 50 incomplete tasks gives 5f / 50 * 100 = 10. With no
                // incomplete tasks the score stays 0.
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
            return true;
        }

        public List<CriteriaInput> GetInputs()
        {
            return inputs;
        }

        public void SetInputs(List<CriteriaInput> inputs)
        {
            // A null argument is ignored and keeps the current inputs. A non-null list replaces
            // them by reference, so it needs entries named as above with values of the expected
            // types.
            if (null != inputs)
            {
                this.inputs = inputs;
            }
        }

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure result = new ScoringStructure();
            result.GradeType = GradingType.LowerIsBetter;
            result.Left = 10d;
            result.Middle = 15d;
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
