/*
 * Computes the ratio of the summed values of two task fields chosen through the inputs, by default
 * BCWP over BCWS, across all detail tasks. Field values are read through
 * projectInformation.TaskProvider using definitions resolved from the inputs. It also marks the
 * tasks whose numerator is below their denominator. A null field value stops the calculation: it
 * returns false and LastError names the task.
 */
using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
    public class PerformanceIndex : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        /// <summary>
        /// Running sums over detail tasks. The score is the ratio of these sums, not an average of
        /// per-task ratios. Example: (50, 100) and (150, 100) sum to 200 / 200 = 1.0, although one
        /// task is below.
        /// </summary>
        private double numeratorTotal = 0;
        private double denominatorTotal = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        /// <summary>
        /// Index 0 is the numerator field and index 1 is the denominator field; PerformCalculation
        /// reads them by position.
        /// </summary>
        private List<CriteriaInput> inputs;

        public PerformanceIndex()
        {
            inputs = new List<CriteriaInput>();
            inputs.Add(new CriteriaInput("Numerator", CriteriaInputType.Field, CriteriaFieldType.BCWP));
            inputs.Add(new CriteriaInput("Denominator", CriteriaInputType.Field, CriteriaFieldType.BCWS));
        }

        ///////////////////////////////////////////////////////
        // Return the friendly name of this metric
        ///////////////////////////////////////////////////////
        public string CriteriaName()
        {
            return "Performance Index";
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
            return "The ratio of two fields selectable through criteria input";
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
            return "{6ff4c1c3-39df-4cc8-b239-73a18a5dc54c}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            // The field definitions are resolved from the current inputs before Reset and before
            // any task is read.
            CriteriaFieldDefinition numeratorDef = CriteriaUtils.GetFieldDefinition(inputs[0]);
            CriteriaFieldDefinition denominatorDef = CriteriaUtils.GetFieldDefinition(inputs[1]);

            bool returnStatus = true;

            // Reset runs here, after the definitions are resolved, and clears lastError along with
            // the sums.
            Reset();

            CriteriaUtils utils = new CriteriaUtils();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    bool summary = task.Summary;
                    bool milestone = utils.IsMilestoneTask(task);

                    // Summary and milestone tasks add nothing to the sums or the counts.
                    if (!summary && !milestone)
                    {
                        double numeratorValue = 0;
                        double denominatorValue = 0;

                        object val = projectInformation.TaskProvider.GetFieldValue(numeratorDef, task);

                        // A null value means the field could not be read. The method returns false
                        // at once, leaving the sums and counts from the tasks already processed
                        // and the score at 0, because the score is only set at the end.
                        if (val == null)
                        {
                            lastError = "Error obtaining value from numerator field.  Task name: " + task.Name;
                            return false;
                        }
                        
                        numeratorValue = Convert.ToDouble(val);

                        val = projectInformation.TaskProvider.GetFieldValue(denominatorDef, task);
                        
                        if (val == null)
                        {
                            lastError = "Error obtaining value from denominator field.  Task name: " + task.Name;
                            return false;
                        }
                        denominatorValue = Convert.ToDouble(val);

                        numeratorTotal += numeratorValue;
                        denominatorTotal += denominatorValue;
                        
                        // Counts each detail task whose two values were both read.
                        totalCount++;

                        // Strictly less than: a task whose numerator equals its denominator is not
                        // marked.
                        if (numeratorValue < denominatorValue)
                        {
                            matchCount++;
                            markedTasks.Add(task.UniqueID);
                        }
                    }
                }
            }

            // A denominator sum of zero or below leaves the score at 0 rather than dividing.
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
            // A null argument keeps the current inputs; otherwise the given list is stored as is.
            if (inputs != null)
                this.inputs = inputs;
        }

        ///////////////////////////////////////////////////////
        // return the default values for how to score this.
        ///////////////////////////////////////////////////////
        public ScoringStructure GetDefaultScoring()
        {
            ScoringStructure defaultScore = new ScoringStructure();
            // Bounds on the raw ratio scale, where a higher ratio grades better.
            defaultScore.GradeType = GradingType.HigherIsBetter;
            defaultScore.Left = 0.85;
            defaultScore.Middle = 0.95;
            defaultScore.Right = 0;

            return defaultScore;
        }

        public string AdditionalInformation()
        {
            return "";
        }

        public ScoreType CriteriaScoreType()
        {
            // RawValue because the score is a ratio, not a percentage.
            return ScoreType.RawValue;
        }
    }
}
