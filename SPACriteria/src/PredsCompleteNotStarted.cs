/*
 * Scores a task list by the share of non-summary tasks that have predecessors, show zero percent
 * complete, and have no predecessor for which CriteriaUtils.PctLT100 is true. PerformCalculation
 * resets earlier results and builds TaskDependencyHelper from the tasks and
 * projectInformation.DayDuration. It also indexes the tasks by UniqueID, so predecessor IDs from
 * the helper can be turned back into tasks. A second pass counts every non-null, non-summary task
 * into the total and checks the match conditions only for those. There are no inputs.
 */
using System;
using SPACommon;
using System.Collections.Generic;
using SAL;

namespace SPACriteria
{
    public class PredsCompleteNotStarted : ISPACriteria
    {
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0f;
        private string lastError = "";
        private List<string> markedTasks = new List<string>();

        public string CriteriaName()
        {
            return "Predecessors Complete Task Not Started";
        }

        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        public string Description()
        {
            return "Schedule progress should drive the end dates of the program. " +
                "Not scheduling forward or leaving incomplete work in the past does not allow for a true picture of the project status and projected end date.";
        }

        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        public string id()
        {
            return "{8368B679-A677-4251-BE49-49FFA82D3342}";
        }

        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            bool success = true;

            Reset();

            CriteriaUtils utils = new CriteriaUtils();

            // Built from the full list before any filtering. Its Predecessors map is keyed by
            // UniqueID strings and gives the UIDs of each task's predecessors.
            TaskDependencyHelper taskDependencyHelper = new TaskDependencyHelper(tasks, projectInformation.DayDuration);

            // build a dictionary of what we hope to be unique task ids and the associated task
            Dictionary<string, IBelrovelTask> tasksDictionary = new Dictionary<string, IBelrovelTask>();
            foreach (IBelrovelTask currCachedTask in tasks)
            {
                if (null != currCachedTask)
                {  
                    // Dictionary.Add throws ArgumentException if two tasks share a UniqueID, so
                    // the whole calculation fails on duplicate IDs. Null tasks are left out of the
                    // index.
                    tasksDictionary.Add(currCachedTask.UniqueID.ToString(), currCachedTask);
                }
            }

            foreach (IBelrovelTask currTask in tasks)
            {
                if (currTask != null)
                {
                    bool bTaskIsSummary = currTask.Summary;
                    if (false == bTaskIsSummary)
                    {
                        totalCount++;

                        // Tasks with no predecessors are counted in the total but can never match.
                        if (false == utils.IsMissingPredecessors(currTask))
                        {
                            bool taskIsViable = true;

                            if (utils.PctEqZero(currTask))
                            {
                                // A task absent from the helper's map is not matched either, even
                                // when IsMissingPredecessors reported that it has predecessors.
                                if (taskDependencyHelper.Predecessors.ContainsKey(currTask.UniqueID.ToString()))
                                {
                                    List<string> predList = taskDependencyHelper.Predecessors[currTask.UniqueID.ToString()];
                                    foreach (string uid in predList)
                                    {
                                        // The indexer throws KeyNotFoundException when the helper
                                        // returns a UID that is not in tasksDictionary.
                                        IBelrovelTask predecessor = tasksDictionary[uid];
                                        if (utils.PctLT100(predecessor))
                                        {
                                            taskIsViable = false;
                                            // One predecessor below 100 percent is enough to rule
                                            // the task out, so the rest need not be checked.
                                            break;
                                        }
                                    }


                                    // Example: a not-started task with predecessors A and B
                                    // matches only if neither A nor B is below 100 percent.
                                    if (taskIsViable)
                                    {
                                        matchCount++;
                                        markedTasks.Add(currTask.UniqueID);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (totalCount > 0)
            {
                // Example: 6 matches among 60 non-summary tasks gives 6f / 60 * 100 = 10.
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
            return false;
        }

        public List<CriteriaInput> GetInputs()
        {
            return null;
        }

        public void SetInputs(List<CriteriaInput> inputs)
        { }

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
