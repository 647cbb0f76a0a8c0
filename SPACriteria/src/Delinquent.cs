/*
 * Counts detail tasks that are behind their status date: tasks that should have started but have
 * no actual start, or should have finished but have no actual finish. PerformCalculation first
 * picks the status date, then resets earlier results and scans the tasks once, marking each late
 * detail task. totalCount counts every non-null detail task. GetScore returns the number of late
 * tasks, not a ratio.
 */
using System;
using System.Collections.Generic;

using SPACommon;
using SAL;   //FOR INTEROP/NON-INTEROP

namespace SPACriteria
{
    public class Delinquent : ISPACriteria
    {
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;

        public string CriteriaName()
		{
			return "Delinquent Tasks";
		}
        public string Author()
        {
            return CriteriaGlobals.Author;
        }
        public string Description()
        {
            string x = "Tasks that should have started but didn't or should have finished (but didn't).\r\n";
            x += "\r\n";
            x += "Task.Summary is No\r\n";
            x += "and\r\n";
            x += "    Task.Start <= Project.StatusDate\r\n";
            x += "    and\r\n";
            x += "    ActualStart is not set\r\n"; 
            x += "or\r\n";
            x += "    Task.Finish <= Project.Status\r\n";
            x += "    and\r\n";
            x += "    ActualFinish is not set\r\n";
            return x;
        }


        public string Version()
		{
            return CriteriaGlobals.CriteriaVersion;

		}

        public string id()
        {
            return "{1321B819-9529-4073-9F92-B28D1B1CF0E2}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            // The status date is read from the first task in the list, not from
            // projectInformation. If the list is empty or that date equals DateTime.MinValue, the
            // current local time is used instead.
            System.DateTime statusDate = System.DateTime.Now;
            if (tasks.Count > 0)
            {
                if (tasks[0].StatusDate != System.DateTime.MinValue)
                {
                    statusDate = tasks[0].StatusDate;
                }
            }

            bool returnValue = true;
            this.Reset();

            foreach (IBelrovelTask ltask in tasks)
            {
                if (ltask == null) continue;
                if (ltask.Summary == false)
                {
                    System.DateTime ES = ltask.Start;
                    System.DateTime EF = ltask.Finish;
                    System.DateTime AS = ltask.ActualStart;
                    System.DateTime AF = ltask.ActualFinish;

                    // Either condition marks the task once, even when both hold. Example: status
                    // date is the 10th, Start is the 8th and Finish is the 15th. With no
                    // ActualStart the first clause is true and the task is delinquent. With
                    // ActualStart set, the finish is still after the 10th, so the task is not
                    // delinquent. A task starting exactly on the status date with no actual start
                    // already counts, because the test is <=.
                    if ((ES <= statusDate && AS == System.DateTime.MinValue) || (EF <= statusDate && AF == System.DateTime.MinValue))
                    {
                        this.matchCount++;
                        this.markedTasks.Add(ltask.UniqueID);
                    }

                    if (ltask.Summary == false)
                    {
                        this.totalCount++;
                    }
                }

            }




            return returnValue;
        }

        /// <summary>
        /// The score is the plain count of delinquent tasks, which fits the TaskCount score type.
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

        /// <summary>
        /// Clears the marked-task list in place along with the counters, so results never carry
        /// over from one calculation to the next.
        /// </summary>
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
