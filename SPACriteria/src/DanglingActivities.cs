using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
    // This is the implementation for a criteria.
    //
    // Criteria with no extra data will be derived from ISPACriteria.
    public class DanglingActivities : ISPACriteria
    {
        // Globals
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0.0f;
        private string additionalInformation = "";

        //------------------------------------------------------------------------------------
        // CriteriaName
        //
        // Description:  Return the name of the criteria
        //
        //       Inputs: N/A
        //
        //      Returns:     N/A
        //------------------------------------------------------------------------------------
        public string CriteriaName()
        {
            return "Dangling Activities";
        }

        //------------------------------------------------------------------------------------
        // Author
        //
        // Description:  Return the author of the criteria
        //
        //       Inputs: N/A
        //
        //      Returns:     N/A
        //------------------------------------------------------------------------------------
        public string Author()
        {
            return CriteriaGlobals.Author;
        }

        //------------------------------------------------------------------------------------
        // Description
        //
        // Description:  Return a description of the criteria
        //
        //       Inputs: N/A
        //
        //      Returns:     N/A
        //------------------------------------------------------------------------------------
        public string Description()
        {
            return "Discovers tasks that are missing links to its start or finish points.  These tasks can change duration without a detectable impact to the schedule.";
        }

        //------------------------------------------------------------------------------------
        // Version
        //
        // Description:  Return the version of the criteria
        //
        //       Inputs: N/A
        //
        //      Returns:     N/A
        //------------------------------------------------------------------------------------
        public string Version()
        {
            return CriteriaGlobals.CriteriaVersion;
        }

        //------------------------------------------------------------------------------------
        // id
        //
        // Description:  Return the id of the criteria
        //
        //       Inputs: N/A
        //
        //      Returns:     N/A
        //------------------------------------------------------------------------------------
        public string id()
        {
            return "{F8C3FD5B-5278-4413-9F0E-4B4DA36F0283}";
        }

        //------------------------------------------------------------------------------------
        // LastError()
        //
        // Description:  Return the Last Error that occured
        //
        //       Inputs: N/A
        //
        //      Returns:      string
        //------------------------------------------------------------------------------------
        public string LastError()
        {
            return lastError;
        }

        //------------------------------------------------------------------------------------
        // Criteria Specific
        //
        // Description:  Criteria function when called performs any business rules
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:      N/A
        //------------------------------------------------------------------------------------
        public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
        {
            TaskDependencyHelper Helper = new TaskDependencyHelper(tasks, projectInformation.DayDuration);
            bool retval = true;

            Reset();
            CriteriaUtils Utils = new CriteriaUtils();

            Dictionary<string, IBelrovelTask> TaskDictionary = new Dictionary<string, IBelrovelTask>();
            foreach (IBelrovelTask T in tasks)
            {
                if (T != null)
                {
                    if (!TaskDictionary.ContainsKey(T.UniqueID.ToString()))
                        TaskDictionary.Add(T.UniqueID.ToString(), T);
                }
            }

            foreach (IBelrovelTask t in tasks)
            {
                if (t != null)
                {
                    if ((Utils.IsCompleteTask(t) == false) ||
                        (Utils.IsMilestoneTask(t) == true))
                    {
                        // Check for the start and finish of the task
                        if (t.Summary == false)
                        {
                            bool MarkTask = false;
                            bool StartTied = false;
                            bool FinishTied = false;

                            // get the list of predecessors
                            List<string> predList = null;

                            if (Helper.Predecessors.ContainsKey(t.UniqueID))
                            {
                                predList = Helper.Predecessors[t.UniqueID];
                            }
                            else
                            {
                                predList = new List<string>();
                            }

                            // get the list of successors
                            List<string> succList = null;
                            if (Helper.Successors.ContainsKey(t.UniqueID))
                            {
                                succList = Helper.Successors[t.UniqueID];
                            }
                            else
                            {
                                succList = new List<string>();
                            }

                            if (predList.Count == 0 ||
                                succList.Count == 0)
                            {
                                MarkTask = true;
                            }
                            else
                            {
                                foreach (string pred in predList)
                                {
                                    IBelrovelTask predTask = TaskDictionary[pred];
                                    if (predTask != null)
                                    {
                                        bool predTaskExternal = predTask.ExternalTask;
                                        if ((predTask.UniqueID != t.UniqueID) ||
                                            predTaskExternal)
                                        {
                                            TaskRelationship relationship = Helper.getTaskRelationship(predTask.UniqueID, t.UniqueID);
                                            switch (relationship)
                                            {
                                                case TaskRelationship.FinishToStart:
                                                    StartTied = true;
                                                    break;
                                                case TaskRelationship.StartToStart:
                                                    {
                                                        StartTied = true;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }


                                        }
                                    }
                                }

                                foreach (string succ in succList)
                                {
                                    IBelrovelTask succTask = TaskDictionary[succ];
                                    if (succTask != null)
                                    {
                                        bool succTaskExternal = succTask.ExternalTask;
                                        if ((succTask.UniqueID != t.UniqueID) ||
                                            succTaskExternal)
                                        {
                                            TaskRelationship relationship = Helper.getTaskRelationship(t.UniqueID, succTask.UniqueID);
                                            switch (relationship)
                                            {
                                                case TaskRelationship.FinishToFinish:
                                                    FinishTied = true;
                                                    break;
                                                case TaskRelationship.FinishToStart:
                                                    {
                                                        FinishTied = true;
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }

                            // If start or finish have no relationship in either direction
                            // then we are a dangling activity
                            if ((StartTied == false) || (FinishTied == false))
                            {
                                MarkTask = true;
                            }

                            if (MarkTask == true)
                            {
                                markedTasks.Add(t.UniqueID);
                                matchCount++;
                            }

                            totalCount++;
                        }
                    }
                }
            }

            return retval;
        }

        private TaskRelationship GetRelationship(IBelrovelTask task, string successors)
        {
            string[] sarray = successors.Split(',');
            TaskRelationship retVal;

            TaskRelationship foundRelationship = TaskRelationship.FinishToStart;

            foreach (string s in sarray)
            {
                retVal = TaskRelationship.FinishToStart;
                string newstring = s;
                int i = newstring.LastIndexOf('\\');
                if (i != -1)
                {
                    newstring = newstring.Substring(i, newstring.Length - i).Trim(new char[] { '\\' });
                }

                if (newstring.Length > 2)
                {
                    string relationshipString = newstring.Substring(newstring.Length - 2, 2);

                    switch (relationshipString.ToUpper())
                    {
                        case "SS":
                            retVal = TaskRelationship.StartToStart;
                            // strip off the relation string
                            newstring = newstring.Substring(0, newstring.Length - 2);
                            break;
                        case "FF":
                            retVal = TaskRelationship.FinishToFinish;
                            // strip off the relation string
                            newstring = newstring.Substring(0, newstring.Length - 2);
                            break;
                        case "SF":
                            retVal = TaskRelationship.StartToFinish;
                            // strip off the relation string
                            newstring = newstring.Substring(0, newstring.Length - 2);
                            break;
                        case "FS":
                            retVal = TaskRelationship.FinishToStart;
                            // strip off the relation string
                            newstring = newstring.Substring(0, newstring.Length - 2);
                            break;
                        default:
                            break;
                    }
                }

                if (newstring == task.UniqueID.ToString())
                {
                    foundRelationship = retVal;
                    break;
                }
            }

            return foundRelationship;
        }

        //------------------------------------------------------------------------------------
        // GetScore
        //
        // Description:  Get the score of the calculation
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:     float
        //------------------------------------------------------------------------------------
        public float GetScore()
        {
            return matchCount;
        }

        //------------------------------------------------------------------------------------
        // GetMatched
        //
        // Description:  Get the number of tasks that matched the criteria.
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:     int
        //------------------------------------------------------------------------------------
        public int GetMatched()
        {
            return matchCount;
        }

        //------------------------------------------------------------------------------------
        // GetTotal
        //
        // Description:  Get the total number of tasks
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:     int
        //------------------------------------------------------------------------------------
        public int GetTotal()
        {
            return totalCount;
        }

        //------------------------------------------------------------------------------------
        // GetMarkedTasks
        //
        // Description:  Generate a list of Marked Tasks to place in the score
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:     List<string>
        //------------------------------------------------------------------------------------
        public List<string> GetMarkedTasks()
        {
            return markedTasks;
        }

        //------------------------------------------------------------------------------------
        // Reset
        //
        // Description:  Reset any data associated with this criteria
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns: N/A
        //------------------------------------------------------------------------------------
        public void Reset()
        {
            ResetLastError();
            markedTasks.Clear();
            score = 0;
            matchCount = 0;
            totalCount = 0;
        }

        //------------------------------------------------------------------------------------
        // ResetLastError
        //
        // Description:  Resets the last error that has been displayed
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns: N/A
        //------------------------------------------------------------------------------------
        private void ResetLastError()
        {
            lastError = "";
        }

        //------------------------------------------------------------------------------------
        // HasInputs
        //
        // Description:  Does the criteria take any inputs?
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:      bool
        //------------------------------------------------------------------------------------
        public bool HasInputs()
        {
            return false;
        }

        //------------------------------------------------------------------------------------
        // GetInputs
        //
        // Description:  Get the list of inputs that are used for this Criteria
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns: List<CriteriaInput>
        //------------------------------------------------------------------------------------
        public List<CriteriaInput> GetInputs()
        {
            return null;
        }

        //------------------------------------------------------------------------------------
        // SetInputs
        //
        // Description:  Reset the inputs to only contain the desired values
        //
        //       Inputs: N/A
        //          in: List<CriteriaInput> inputs
        //         out: N/A
        //
        //      Returns: N/A
        //------------------------------------------------------------------------------------
        public void SetInputs(List<CriteriaInput> inputs)
        {
            // Criteria has no inputs.
        }

        //------------------------------------------------------------------------------------
        // GetDefaultScoring
        //
        // Description:  Return a scoring structure the criteria would like to use if there is
        //               no other default scoring structure. If this and the other structure are
        //               not set then the System default is used 
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:      ScoringStructure
        //------------------------------------------------------------------------------------
        public ScoringStructure GetDefaultScoring()
        {
            // Set 0-all other, 1-middle, 2-Right,3-All or none,4-Inverted
            return new ScoringStructure()
            {
                GradeType = GradingType.BooleanGrade,
                Left = 0,
                Middle = 1,
                Right = 0
            };
        }

        //------------------------------------------------------------------------------------
        // AdditionalInformation
        //
        // Description:  return any additional information for the tooltips
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:      string
        //------------------------------------------------------------------------------------
        public string AdditionalInformation()
        {
            return additionalInformation;
        }

        // Criteria Score Type
        public ScoreType CriteriaScoreType()
        {
            return ScoreType.TaskCount;
        }
    }
}
