/*
 * Reports whether the task network contains a dependency loop, using a fresh CircularPath for each
 * run. When a loop is found, each task on the returned path is counted, marked and listed by
 * unique ID and name in the additional information text. Otherwise all results stay at zero.
 */
using System;
using System.Collections.Generic;
using SPACommon;
using SAL;

namespace SPACriteria
{
	public class HaveCircularPath : ISPACriteria
	{
		private string lastError = "";
		private List<string> markedTasks		= new List<string>();
		private int matchCount					= 0;
		private int totalCount					= 0;
		private float score						= 0.0f;
		private string additionalInformation 	= "";


		public string CriteriaName()
		{
			return "No Circular Paths";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "When there are circular paths in a project, the start dates on the path cannot be calculated correctly, and the schedule is considered corrupt.";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id() { return "{BD96B8FD-CFE1-410e-8374-58D5F7C3BECD}"; }

		public bool PerformCalculation(List<IBelrovelTask> tasks, ProjectInformation projectInformation)
		{
			bool ret_val = true;
            Reset();
            
			// A new instance each run matters because CircularPath caches its successor map and
			// its found flag.
			CircularPath cp = new CircularPath();
			bool result = cp.calculatePath(tasks);
			if (result)
			{
                // The path begins and ends with the same task, so a loop A, B, A counts 3 matches
                // and marks A twice.
                additionalInformation = "Circular Path:\n\nUnique ID (Name)\n";
				foreach(IBelrovelTask t in cp.ThePath)
				{
					matchCount++;
                    additionalInformation = additionalInformation + t.UniqueID + " (" + t.Name + ")\n";
					markedTasks.Add(t.UniqueID);
				}

				// The score is the path length rather than a percentage; totalCount is never
				// raised and stays 0.
				score = matchCount;
			}
			else
			{
				matchCount = 0;
				score = 0.0f;
			}
			return ret_val;
		}
		public float GetScore() { return score; }
		public int GetMatched() { return matchCount; }
		public int GetTotal() { return totalCount; }
		public List<string> GetMarkedTasks() { return markedTasks; }

		public void Reset()
		{
			ResetLastError();	
	
			this.markedTasks.Clear();
			this.additionalInformation = "";
			this.score = 0.0f;
			this.matchCount = 0;
			this.totalCount = 0;
		}

		public string LastError() { return this.lastError; }

		private void ResetLastError() { this.lastError = ""; }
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

			scoring.makeBoolean();

			return scoring;
		}

		public string AdditionalInformation()
		{
			// Holds the loop listing after a run that found one, and is empty otherwise because
			// Reset clears it.
			return this.additionalInformation;
		}

		public ScoreType CriteriaScoreType()
		{
			return ScoreType.TaskCount;
		}
    }
}
