/*
 * Computes the percentage of incomplete effort tasks that are incomplete detail tasks whose
 * duration passes a configurable day comparison. The constructor sets up two inputs, a day count
 * of 20 and a less-than-or-equal operator. SetInputs may replace them, and PerformCalculation
 * reads them by position. Each call resets the counters, counts matches and the denominator with
 * separate tests in one pass, and stores the percentage for the getters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SPACommon;
using SAL;

namespace SPACriteria
{
    public class DurationTasks : ISPACriteria
    {
        /// <summary>
        /// Tasks that pass the duration test and are not milestones, summaries or complete; their
        /// UIDs are kept in markedTasks.
        /// </summary>
        private int matchCount = 0;
        /// <summary>
        /// Incomplete effort tasks. This test is independent of the match test, so a task can count
        /// in one and not the other.
        /// </summary>
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        /// <summary>
        /// Position matters: index 0 is the day count and index 1 is the operator, and
        /// PerformCalculation reads them by index, so a replacement list must keep this order.
        /// </summary>
        private List<CriteriaInput> inputs;

        public DurationTasks()
        {
            inputs = new List<CriteriaInput>();
            inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 20));
            inputs.Add(new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.LessThanOrEqualTo));
        }


        ///////////////////////////////////////////////////////
        // Return the friendly name of this metric
        ///////////////////////////////////////////////////////
        public string CriteriaName()
        {
            return "Duration Tasks";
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
            return "Incomplete Tasks with a duration that meets the specified inputs as a percentage of incomplete effort tasks";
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
            return "{18824EA7-67BE-4894-8419-DE20FE4C5454}";
        }

        //////////////////////////////////////////
        // Evaluate this metric for this project
        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnStatus = true;

            Reset();
            // The value goes through ToString and is parsed in base 10, so it may be stored as a
            // number or as digit text; non-numeric text makes Convert throw a FormatException.
            int inputNumber = Convert.ToInt32(inputs[0].InputValue.ToString(), 10);
            // A direct cast, so the second input must hold a CriteriaOperatorType value.
            CriteriaOperatorType operatorType = (CriteriaOperatorType)inputs[1].InputValue;


            CriteriaUtils utils = new CriteriaUtils();
            //For each task in the active selection
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // Computed once and used by both the match test and the denominator test.
                    bool complete = utils.IsCompleteTask(task);
                    // The day count, the operator and the project's day length are passed to the
                    // shared evaluator; a true result only makes the task a candidate for the
                    // filters below.
                    if (utils.DurationEvaluation(task, DurationUnits.Days, operatorType, inputNumber, projectInformation.DayDuration))
                    {
                        bool summary = task.Summary;
                        bool milestone = utils.IsMilestoneTask(task);

                        //Milestones will have a duration meeting the minimum criteria, but we don't want to match them.
                        if (!milestone && !summary && !complete)
                        {
                            // A match needs all four conditions: the duration test passes, and the
                            // task is not a milestone, not a summary and not complete.
                            matchCount++;
                            markedTasks.Add(task.UniqueID);
                        }
                    }

                    // The project day length is passed so that CriteriaUtils can decide whether
                    // the task counts as an effort task.
                    if (utils.IsEffortTask(task, projectInformation.DayDuration) && !complete)
                    {
                        totalCount++;
                    }
                }
            }

            // Guards against division by zero. Example: 4 matches out of 16 incomplete effort
            // tasks gives 25.0, which equals the default Left bound.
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
            return markedTasks;
        }

        //////////////////////////////////////////
        // Reset the Metric
        public void Reset()
        {
            ResetLastError();

            // Reset leaves the inputs alone, so configured values survive repeated calculations.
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
            // True because this criterion exposes the day count and the operator for
            // configuration.
            return true;
        }

        ///////////////////////////////////////////////////////
        // return the inputs
        ///////////////////////////////////////////////////////
        public List<CriteriaInput> GetInputs()
        {
            return inputs;
        }

        ///////////////////////////////////////////////////////
        // set the inputs
        ///////////////////////////////////////////////////////
        public void SetInputs(List<CriteriaInput> inputs)
        {
            // A null argument is ignored and the current list is kept; a non-null list is stored
            // as given, not copied.
            if (inputs != null)
                this.inputs = inputs;
        }

        ///////////////////////////////////////////////////////
        //  Return the default values for scoring this metric
        ///////////////////////////////////////////////////////
        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScore = new ScoringStructure();
            // The bounds are percentages, and a lower share of such tasks grades better.
            defaultScore.GradeType = GradingType.LowerIsBetter;
            defaultScore.Left = 25.0;
            defaultScore.Middle = 35.0;
            defaultScore.Right = 0;

            return defaultScore;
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
