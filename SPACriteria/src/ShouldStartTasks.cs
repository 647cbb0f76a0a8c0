/*
 * Computes the percentage of detail tasks that should have started, using either a predecessor
 * rule or a date rule. PerformCalculation picks a status date, builds a TaskDependencyHelper and a
 * map from UID string to task, and only then resets the counters. For each non-summary task it
 * first applies the predecessor rule; only a task not marked that way goes on to the date rule, so
 * each task is marked at most once.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using SAL;

namespace SPACriteria
{
    public class ShouldStartTasks : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        public ShouldStartTasks()
        {
        }

        ///////////////////////////////////////////////////////
        // Return the friendly name of this metric
        ///////////////////////////////////////////////////////
        public string CriteriaName()
        {
            return "Should Start Tasks";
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
            return "Tasks that have a start date that has passed as a percentage of non-summary tasks";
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
            return "{648D90A5-B09D-4931-9C9F-CAF10F850995}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool returnStatus = true;
            // Falls back to the current time when the list is empty or the first task has no
            // status date (DateTime.MinValue).
            DateTime statusDate = DateTime.Now;

            if (tasks.Count > 0 && tasks[0].StatusDate != DateTime.MinValue)
                statusDate = tasks[0].StatusDate;

            // Built from all tasks and the project day length; below, its Predecessors dictionary
            // is read as a map from a task's UID string to the UID strings of its predecessors.
            TaskDependencyHelper helper = new TaskDependencyHelper(tasks, projectInformation.DayDuration);
            // Used to look up predecessor tasks by UID string during the main loop.
            Dictionary<string, IBelrovelTask> uidMap = new Dictionary<string, IBelrovelTask>();
            foreach (IBelrovelTask task in tasks)
            {
                if (task != null)
                {
                    // UniqueIDs must be distinct, because Dictionary.Add throws ArgumentException
                    // on a repeated key.
                    uidMap.Add(task.UniqueID.ToString(), task);
                }
            }

            // Runs after both lookups are built; only the counters and the marked list are
            // cleared.
            Reset();
            foreach (IBelrovelTask task in tasks)
            {
                //Only check detail tasks
                if (task != null && !task.Summary)
                {
                    DateTime actualFinish = task.ActualFinish;
                    DateTime actualStart = task.ActualStart;
                    DateTime start = task.Start;
                    DateTime resume = task.Resume;

                    // Set when the predecessor rule marks the task, so the date rule below cannot
                    // count it a second time.
                    bool taskMarked = false;

                    {
                        //If not complete, If all the predecessors are complete where complete is timephased actuals 100 percentage, it should start
                        if (helper.Predecessors.ContainsKey(task.UniqueID.ToString()))
                        {
                            List<string> predecessorsList = helper.Predecessors[task.UniqueID.ToString()];
                            // Starts true and is cleared by any predecessor without an actual
                            // finish; an empty predecessor list leaves it true.
                            bool predecessorsComplete = true;

                            foreach (string predecessorUID in predecessorsList)
                            {
                                // Every predecessor UID must be a key in uidMap; a missing key
                                // makes the indexer throw KeyNotFoundException.
                                IBelrovelTask predecessorTask = uidMap[predecessorUID];
                                if (predecessorTask != null)
                                {
                                    if (predecessorTask.ActualFinish == DateTime.MinValue) //Predecessor is not complete
                                        predecessorsComplete = false;
                                }
                            }

                            // Marked when every predecessor has finished but the task itself has
                            // no actual start.
                            if (predecessorsComplete && actualStart == DateTime.MinValue)
                            {
                                taskMarked = true;
                                matchCount++;
                                markedTasks.Add(task.UniqueID);
                            }
                        } //end has predecessors section

                        //If it has not been marked, test the start date and status date to see if it should have started.
                        if (!taskMarked)
                        {
                            // Date rule: either the task has started, is unfinished and its resume
                            // date is before the status date, or its planned start is before the
                            // status date. Example: with a status date on the 10th, a task whose
                            // start is the 5th is marked by the second clause alone.
                            if ((actualStart != DateTime.MinValue && resume < statusDate && actualFinish == DateTime.MinValue && statusDate != DateTime.MinValue) ||
                                (start < statusDate))
                            {
                                matchCount++;
                                markedTasks.Add(task.UniqueID);
                            }
                        }

                        // Counts every non-null, non-summary task, milestones included, whether or
                        // not it was marked.
                        totalCount++;
                    }
                }
            }

            // Example: 3 marked out of 40 gives 7.5, between the default Left (5) and Middle (10)
            // bounds.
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
            // lastError is reset too, through ResetLastError, though PerformCalculation sets no
            // error text.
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
            // Percentage bounds where fewer should-start tasks grade better.
            defaultScore.GradeType = GradingType.LowerIsBetter;
            defaultScore.Left = 5.0;
            defaultScore.Middle = 10.0;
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
