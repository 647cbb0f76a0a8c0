/*
 * Flags tasks whose recorded progress contradicts a link to one of their predecessors.
 * TaskDependencyHelper supplies each task's predecessor unique IDs and the link type of each pair,
 * and a map by unique ID turns those IDs back into tasks. For each link, the actual start and
 * finish of both ends decide, by link type, whether the successor got ahead of its predecessor.
 * Each offending pair is written to the additional information text, while each offending task is
 * marked and counted once. The reported score is that count of tasks.
 */
using System;
using System.Collections.Generic;
using SAL;
using SPACommon;

namespace SPACriteria
{
	public class OutOfSequenceTasks : ISPACriteria
	{
		private string lastError = "";
		private List<string> markedTasks = new List<string>();
		private int matchCount = 0;
		private int totalCount = 0;
		private float score = 0.0f;
		/// <summary>
		/// Gets one line per offending link, so a task with two bad predecessor links appears twice
		/// here while being counted once.
		/// </summary>
		private string additionalInformation = "";

		public string CriteriaName()
		{
			return "Out of Sequence Tasks";
		}

		public string Author()
		{
			return CriteriaGlobals.Author;
		}

		public string Description()
		{
			return "Determines tasks that have begun when their predecessors or successors are not 100% complete";
		}

		public string Version()
		{
			return CriteriaGlobals.CriteriaVersion;
		}

		public string id() { return "{92F70415-1188-4453-B6F3-EF7A0A4778A6}"; }

		public string LastError()
		{
			return this.lastError;
		}

		public bool PerformCalculation(List<SAL.IBelrovelTask> tasks, ProjectInformation projectInformation)
		{
			TaskDependencyHelper dependencies = new TaskDependencyHelper(tasks, projectInformation.DayDuration);
			
            bool ret_val = true;
			Reset();

			// create a map of tasks by their id's to look up the predecessor task
			Dictionary<string, SAL.IBelrovelTask> taskMap = new Dictionary<string, SAL.IBelrovelTask>();
			foreach(SAL.IBelrovelTask t in tasks)
			{
				if (t != null)
				{
					// The first task seen with a given unique ID wins; later duplicates are
					// ignored rather than making Add throw.
					if (!taskMap.ContainsKey(t.UniqueID.ToString()))
					{
	                    taskMap.Add(t.UniqueID.ToString(), t);
					}
				}
			}

            foreach (SAL.IBelrovelTask t in tasks)
			{
				// Reset for each task, so a task with several bad links is marked and counted only
				// on the first one.
				bool foundOutOfSequence = false;
				
                // Tasks with no entry in the helper's predecessor map are neither checked nor
                // counted in totalCount.
                if ((t != null) && (dependencies.Predecessors.ContainsKey(t.UniqueID)) )
				{
                    List<string> predList = dependencies.Predecessors[t.UniqueID];
                    foreach(string predUID in predList)
                    {
                        // Every predecessor ID is expected to be in taskMap, since the dictionary
                        // indexer throws KeyNotFoundException for a missing key.
                        SAL.IBelrovelTask predTask = taskMap[predUID];
                        if (predTask != null)
                        {
                            bool is_pred_external = predTask.ExternalTask;
                            // A link from a task to itself is skipped unless that task is
                            // external.
                            if ((predTask.UniqueID != t.UniqueID) || is_pred_external)
                            {
                                bool taskFinished = false;
                                bool predFinished = false;
                                bool predStarted = false;
                                bool taskStarted = false;

                                DateTime tFinished = t.ActualFinish;
                                DateTime tStarted = t.ActualStart;
                                DateTime predFinishedTime = predTask.ActualFinish;
                                DateTime predStartedTime = predTask.ActualStart;

                                // An actual date equal to DateTime.MinValue is treated as not
                                // recorded, so started and finished mean a real actual date
                                // exists.
                                if (tFinished != DateTime.MinValue)
                                {
                                    taskFinished = true;
                                }
                                if (predFinishedTime != DateTime.MinValue)
                                {
                                    predFinished = true;
                                }
                                if (tStarted != DateTime.MinValue)
                                {
                                    taskStarted = true;
                                }
                                if (predStartedTime != DateTime.MinValue)
                                {
                                    predStarted = true;
                                }

                                bool isOutOfSequence = false;

                                // Gives the link type between this predecessor and this task. Any
                                // value other than the four cases below leaves the pair in
                                // sequence.
                                SAL.TaskRelationship relationship = dependencies.getTaskRelationship(predTask.UniqueID, t.UniqueID);
                                switch (relationship)
                                {
                                    case SAL.TaskRelationship.FinishToFinish:
                                        // Finish-to-finish: the task has finished while the
                                        // predecessor has not.
                                        if ((taskFinished) && (!predFinished))
                                        {
                                            isOutOfSequence = true;
                                        }
                                        break;
                                    case SAL.TaskRelationship.FinishToStart:
                                        // Finish-to-start: the task has started though the
                                        // predecessor has not finished. A predecessor with an
                                        // actual start but no actual finish, linked to a task that
                                        // has an actual start, is out of sequence.
                                        if (!predFinished)
                                        {
                                            if (taskStarted)
                                            {
                                                isOutOfSequence = true;
                                            }
                                        }
                                        break;
                                    case SAL.TaskRelationship.StartToFinish:
                                        // Start-to-finish: the task has finished before the
                                        // predecessor started.
                                        if ((taskFinished) && (!predStarted))
                                        {
                                            isOutOfSequence = true;
                                        }
                                        break;
                                    case SAL.TaskRelationship.StartToStart:
                                        // Start-to-start: the task has started before the
                                        // predecessor started.
                                        if ((taskStarted) && (!predStarted))
                                        {
                                            isOutOfSequence = true;
                                        }
                                        break;
                                }
                                if (isOutOfSequence)
                                {
                                    additionalInformation += "[" + predTask.Name + " (UID: " + predTask.UniqueID + ")] and [" + t.Name + " (UID: " + t.UniqueID + ")] are out of sequence.\r\n";
                                    // Markup shows only one mark per task.  so we only do a single marking per task.  If we already marked it for one out of sequence, then skip
                                    if (!foundOutOfSequence)
                                    {
                                        markedTasks.Add(t.UniqueID);
                                        matchCount++;
                                        foundOutOfSequence = true;
                                    }
                                }
                            }
                        }
                    }

                    // Counts each task that has a predecessor entry, whether or not it was
                    // flagged, so matchCount never exceeds totalCount.
                    totalCount++;
				}
			}

			return ret_val;
		}

        private SAL.TaskRelationship GetRelationship(SAL.IBelrovelTask task, string successors)
        {
            string[] ss = successors.Split(new char[] {','});
            SAL.TaskRelationship relationship = SAL.TaskRelationship.FinishToStart;
            foreach (string s in ss)
            {
                SAL.TaskRelationship tally = SAL.TaskRelationship.FinishToStart;
                
                string value = s;
                int i = value.LastIndexOf('\\');
                if (i != -1)
                {
                    value = value.Substring(i, value.Length - i);
                    value = value.Trim(new char[] { '\\' });
                }

                if (value.Length > 2)
                {
                    string code = value.Substring(value.Length - 2, 2);

                    switch (code.ToUpper())
                    {
                        case "SS":
                            tally = SAL.TaskRelationship.StartToStart;
                            value = value.Substring(0, value.Length - 2);
                            break;
                        case "FF":
                            tally = SAL.TaskRelationship.FinishToFinish;
                            value = value.Substring(0, value.Length - 2);
                            break;
                        case "SF":
                            tally = SAL.TaskRelationship.StartToFinish;
                            value = value.Substring(0, value.Length - 2);
                            break;
                        case "FS":
                            tally = SAL.TaskRelationship.FinishToStart;
                            value = value.Substring(0, value.Length - 2);
                            break;

                    }
                }

                if (value == task.UniqueID.ToString())
                {
                    relationship = tally;
                    break;
                }
            }

            return relationship;
        }

		/// <summary>
		/// The score is the number of flagged tasks, not a percentage.
		/// </summary>
		public float GetScore() { return matchCount; }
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

        /// <summary>
        /// The task count is graded lower-is-better with Middle at 1.
        /// </summary>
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
			return this.additionalInformation;
		}

		public ScoreType CriteriaScoreType()
		{
			return ScoreType.TaskCount;
		}

		private void ResetLastError() { this.lastError = ""; }
	}
}
