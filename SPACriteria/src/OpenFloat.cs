/*
 * Measures what share of open work tasks have slack within a configurable range. The constructor
 * sets four default inputs, which PerformCalculation reads by position as lower bound, its
 * operator, upper bound and its operator; SetInputs may replace them. During the pass, each
 * non-summary, non-milestone task with no actual finish counts toward totalCount. Such a task is
 * also marked when both CriteriaUtils.SlackConditionMet checks pass. GetScore returns the
 * resulting percentage.
 */
using System;
using System.Collections.Generic;

using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class OpenFloat : ISPACriteria
    {
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        private string additionalInformation = "";

        private float score = 0;

        private int matchCount = 0;
        private int totalCount = 0;

        /// <summary>
        /// Order matters: indexes 0 and 2 hold whole numbers of days, 1 and 3 hold
        /// CriteriaOperatorType values, and PerformCalculation reads exactly those four positions.
        /// </summary>
        private List<CriteriaInput> inputs;


        public OpenFloat()
        {
            inputs = new List<CriteriaInput>();
            inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 0, CriteriaSubType.Between));
            inputs.Add(new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.LessThanOrEqualTo, CriteriaSubType.Between));
            inputs.Add(new CriteriaInput("Days", CriteriaInputType.Integer, 20, CriteriaSubType.Between));
            inputs.Add(new CriteriaInput("Comparison", CriteriaInputType.Operator, CriteriaOperatorType.GreaterThanOrEqualTo, CriteriaSubType.Between));

        }

        public string CriteriaName()
		{
			return "Open Float Tasks";
		}


        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
		{
			return "Returns the total float for tasks that have no finish date";
		}


		public  string Version()
		{
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{3F6EB95E-4A6D-4c51-B0CC-3C793B7E4D49}";
        }

        public string LastError()
        {
            return lastError;
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            // The stored value is turned into text and parsed as base 10. Any value whose text is
            // not a whole number throws here, before Reset, so the previous results stay in place.
            int fromFloat = Convert.ToInt32(inputs[0].InputValue.ToString(), 10);
            CriteriaOperatorType fromOp = (CriteriaOperatorType)inputs[1].InputValue;

            int toFloat = Convert.ToInt32(inputs[2].InputValue.ToString(), 10);
            CriteriaOperatorType toOp = (CriteriaOperatorType)inputs[3].InputValue;

            Reset();

            CriteriaUtils cutils = new CriteriaUtils();

            foreach (IBelrovelTask ltask in tasks)
            {
                if (ltask == null) continue;

                if (!ltask.Summary && !cutils.IsMilestoneTask(ltask) && 
                    ltask.ActualFinish == System.DateTime.MinValue)
                {
                    // Both bound checks must hold. With the defaults, a task matches when its
                    // slack passes the 0-day check with LessThanOrEqualTo and the 20-day check
                    // with GreaterThanOrEqualTo, each evaluated with the project's DayDuration.
                    if (CriteriaUtils.SlackConditionMet(ltask,fromFloat, fromOp, projectInformation.DayDuration) &&
                        CriteriaUtils.SlackConditionMet(ltask,toFloat, toOp, projectInformation.DayDuration))
                    {
                        this.matchCount++;
                        markedTasks.Add(ltask.UniqueID);
                    }

                    this.totalCount++;
                }
            }
               
            // Example: 7 matched tasks out of 28 open work tasks gives 7f / 28f * 100 = 25. With
            // no open work tasks the score stays 0.
            if (this.totalCount > 0)
            {
                this.score = (float)this.matchCount / (float)this.totalCount * 100;
            }

            return true;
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

        public List<String> GetMarkedTasks()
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

        private void ResetLastError()
        {
            this.lastError = "";
        }

        public bool HasInputs()
        {
            return true;
        }

        public List<CriteriaInput> GetInputs()
        {
            return this.inputs;
        }

        /// <summary>
        /// A null list is ignored and the current inputs are kept. Otherwise the caller's list
        /// itself is stored, not a copy, and any input whose SubType is NotSet is switched to
        /// Between in place. The new list must still follow the four-entry order above.
        /// </summary>
        public void SetInputs(List<CriteriaInput> inputs)
        {
            if (inputs != null)
            {

                this.inputs = inputs;

                inputs.ForEach(p => p.SubType = (p.SubType == CriteriaSubType.NotSet) ? p.SubType = CriteriaSubType.Between : p.SubType); 

                
            }
        }

        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure scoring = new ScoringStructure();

            scoring.GradeType = GradingType.LowerIsBetter;
            scoring.Left = 25;
            scoring.Middle = 35;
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
