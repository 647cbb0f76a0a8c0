/*
 * Scores a task list by how many non-null tasks have an actual start or an actual finish,
 * depending on which of the Started and Finished inputs are set, counted against all non-null
 * tasks. The constructor fills eight default inputs that PerformCalculation reads by position
 * rather than by name. SetInputs may swap in another list, which must keep the same order and
 * length. Each run resets earlier results, reads the inputs, makes one pass over the tasks and
 * derives a percentage score, while CriteriaScoreType reports ScoreType.TaskCount.
 */
using System;
using SPACommon;
using System.Collections.Generic;
using SAL;

namespace SPACriteria
{
    public class TaskStartFinishedState : ISPACriteria
    {
        private float score = 0f;
        private int matchCount = 0;
        private int totalCount = 0;
        private List<CriteriaInput> inputs = null;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        private string additionalInformation = "";

        public TaskStartFinishedState()
        {
            inputs = new List<CriteriaInput>();
            inputs.Add(new CriteriaInput("Started", CriteriaInputType.Boolean, false));
            inputs.Add(new CriteriaInput("Finished", CriteriaInputType.Boolean, false));
            inputs.Add(new CriteriaInput("Starts", CriteriaInputType.Boolean, true));
            // Two entries are named "Within" and two "Days", so a lookup by name could not tell
            // the start pair from the finish pair; hence the fixed indexes in PerformCalculation.
            inputs.Add(new CriteriaInput("Within", CriteriaInputType.Operator, CriteriaOperatorType.GreaterThanOrEqualTo));
            inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 0));

            inputs.Add(new CriteriaInput("Finishes", CriteriaInputType.Boolean, false));
            inputs.Add(new CriteriaInput("Within", CriteriaInputType.Operator, CriteriaOperatorType.GreaterThanOrEqualTo));
            inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 0));

        }

        public string CriteriaName()
        {
            return "Task Start Finished State";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "Represents tasks that have started or finished (based on inputs) or are starting or finishing within the number of days specified.";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{03A1384F-98B4-4cfc-BC28-839A4C97FC29}";
        }

        public string LastError()
        {
            return lastError;
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {            
            Reset();
            // Each value goes through ToString before conversion, so a boolean is parsed from its
            // "True" or "False" text. An index past the end of a shorter list throws
            // ArgumentOutOfRangeException.
            bool started = System.Convert.ToBoolean(inputs[0].InputValue.ToString());
            bool finished = System.Convert.ToBoolean(inputs[1].InputValue.ToString());
            bool starts = System.Convert.ToBoolean(inputs[2].InputValue.ToString());
            int numStartDays = System.Convert.ToInt32(inputs[4].InputValue.ToString(), 10);
            CriteriaOperatorType startsOperatorType = (CriteriaOperatorType)inputs[3].InputValue;
            bool finishes = System.Convert.ToBoolean(inputs[5].InputValue.ToString());
            int numDaysFinishes = System.Convert.ToInt32(inputs[7].InputValue.ToString(), 10);
            CriteriaOperatorType finishesOperatorType = (CriteriaOperatorType)inputs[6].InputValue;


            foreach (IBelrovelTask currTask in tasks)
            {
                // Cleared for each task. A task matches if any enabled check succeeds, so with
                // both Started and Finished on, a task with both dates set is still counted once.
                bool tmatch = false;

                if (currTask != null)
                {

                    if (started)
                    {
                        // DateTime.MinValue marks an actual start that is not set.
                        if (currTask.ActualStart != DateTime.MinValue)
                        {
                            tmatch = true;
                        }
                    }

                    if (finished)
                    {
                        if (currTask.ActualFinish != DateTime.MinValue)
                        {
                            tmatch = true;
                        }
                    }

                    if (tmatch)
                    {
                        matchCount++;
                        markedTasks.Add(currTask.UniqueID);
                    }

                    // Every non-null task is counted whether or not it matched.
                    totalCount++;
                }
            }

            if (totalCount > 0)
            {
                // Example: with Started on and Finished off, 4 of 10 tasks having an actual start
                // gives 4f / 10 * 100 = 40. With both flags off no task matches and the score is
                // 0.
                score = (float)matchCount / totalCount * 100;
            }

            return true;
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
            if (null != inputs)
            {
                // Null is ignored; otherwise the list is kept by reference and must keep the
                // positional layout set up in the constructor.
                this.inputs = inputs;
            }
        }

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure result = new ScoringStructure();
            result.GradeType = GradingType.LowerIsBetter;
            result.Left = 25;
            result.Middle = 35;
            result.Right = 0.0;
            return result;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            return ScoreType.TaskCount;
        }

        private void ResetLastError()
        {
            lastError = "";
        }
    }
}
