using System;
using System.Collections.Generic;
using SPACommon;
using SAL;

namespace SPACriteria
{
    public class AssignedResourceTasks : ISPACriteria
    {
        // Globals
        private string lastError = "";
        private List<string> markedTasks = new List<string>();
        private int matchCount = 0;
        private int totalCount = 0;
        private float score = 0.0f;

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
            return "Tasks Without Assigned Resources";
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
            return "A resource loaded project schedule should have resources assigned to all discrete tasks and " +
            "should not have resources assigned to summary tasks. " +
            "Resource planning requires that all discrete tasks be resource loaded in order " +
            "to analyze and identify resource constraints or overloaded resources.\r\n\r\n" +
            "Calculation is tasks without assigned resources as a " +
            "percentage of incomplete tasks.";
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
            return "{E782515F-4A61-4652-B734-FBBA9629DBCA}";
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
            // This function will return true if the calc is performed, false if any errors occur.
            bool retval = true;
            CriteriaUtils Utils = new CriteriaUtils();

            // Reset anything our values that we keep in memory before the next iteration
            Reset();

            foreach (IBelrovelTask t in tasks)
            {
                if (t != null)
                {
                    if (Utils.IsNoAssignedResourceTask(t) == true)
                    {
                        matchCount++;
                        markedTasks.Add(t.UniqueID);
                    }

                    if (Utils.IsIncompleteTask(t) == true)
                    {
                        totalCount++;
                    }
                }
            }

            if (totalCount > 0)
            {
                score = ((float)matchCount / (float)totalCount) * 100.0f;
            }

            return retval;
        }

        //------------------------------------------------------------------------------------
        // GetScore
        //
        // Description:  Returns the score when asked for my the main system
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:      float
        //------------------------------------------------------------------------------------
        public float GetScore()
        {
            return score;
        }

        //------------------------------------------------------------------------------------
        // GetMatched
        //
        // Description:  Returns the number of task that had problems
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:      int
        //------------------------------------------------------------------------------------
        public int GetMatched()
        {
            return matchCount;
        }

        //------------------------------------------------------------------------------------
        // GetTotal
        //
        // Description:  Returns the total number of tasks
        //
        //       Inputs: N/A
        //          in: N/A
        //         out: N/A
        //
        //      Returns:      int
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
            // Set 0-all other, 1-middle, 2-Right,3-All or none
            return new ScoringStructure()
            {
                GradeType = GradingType.LowerIsBetter,
                Left = 5,
                Middle = 10,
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
            return "";
        }

        // Criteria Score Type
        public ScoreType CriteriaScoreType()
        {
            return ScoreType.Percentage;
        }
    }
}
