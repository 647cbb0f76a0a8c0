/*
 * Flags summary tasks whose baseline dates do not line up with their direct outline children.
 * PerformCalculation first clears earlier results through Reset, then walks the task list once.
 * For each summary task it compares every child's baseline start and finish with the parent's,
 * records offending children and parents in markedTasks, and raises matchCount. totalCount counts
 * every non-null task, summary or not. GetScore, GetMatched and GetMarkedTasks only report what
 * the last PerformCalculation stored, so they give meaningful values only after it has run.
 */
using System;
using System.Collections.Generic;

using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class BaselineVerticalScheduleIntegration : ISPACriteria
    {

        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;

        public string CriteriaName()
        {
            return "Baseline Vertical Schedule Integration Error";

        }


        public string Author()
        {
            return CriteriaGlobals.Author;
        }


        public string Description()
        {
            return "Looks at each summary task and makes sure that the next level tasks all roll up.  The calculation compares the baseline start and finish dates of the summary tasks to those of the lower level details tasks.";
        }


        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;

        }

        public string id()
        {
            return "{7FBB3468-EDF5-49b3-914C-2028FCBC0776}";
        }
        public string LastError()
        {
            return this.lastError;
        }
        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnValue = true;
            this.Reset();

            bool startMatch;
            bool finishMatch;
            bool illegal;

            foreach (IBelrovelTask ltask in tasks)
            {
                if (ltask == null) continue;

                // Both flags restart for each task, so a summary passes the roll-up test only if
                // at least one child has exactly the parent's baseline start and at least one
                // child has exactly its baseline finish.
                startMatch = false;
                finishMatch = false;
                if (ltask.Summary)
                {
                    foreach (IBelrovelTask child in ltask.OutlineChildren)
                    {
                        illegal = false;
                        if (child.BaselineStart == ltask.BaselineStart) startMatch = true;
                        if (child.BaselineFinish == ltask.BaselineFinish) finishMatch = true;
                        // A child that begins before or ends after the parent's baseline window is
                        // out of range. Each such child adds one to matchCount and marks both
                        // child and parent, so the parent's ID can appear several times in
                        // markedTasks.
                        if (child.BaselineStart < ltask.BaselineStart) illegal = true;
                        if (child.BaselineFinish > ltask.BaselineFinish) illegal = true;

                        if (illegal)
                        {
                            this.matchCount++;
                            this.markedTasks.Add(child.UniqueID);
                            this.markedTasks.Add(ltask.UniqueID);
                        }
                    }

                    // Example: parent baseline runs from the 1st to the 10th, with children from
                    // the 1st to the 5th and from the 6th to the 12th. The first child sets
                    // startMatch, but no child ends on the 10th and the second ends past it. That
                    // child adds 1, and this branch adds 1 again, giving 2. A summary with no
                    // children also lands here, since both flags stay false.
                    if (!startMatch || !finishMatch)
                    {
                        this.matchCount++;
                        this.markedTasks.Add(ltask.UniqueID);
                    }

                }

                this.totalCount++;

            }

            return returnValue;
        }

        /// <summary>
        /// Reports the raw count of problems rather than a percentage, in line with the TaskCount
        /// score type below.
        /// </summary>
        public float GetScore()
        {
            return this.matchCount;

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

            scoring.GradeType = GradingType.LowerIsBetter;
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
