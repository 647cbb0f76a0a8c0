/*
 * Compares two project schedules task by task and sorts the differences into key lists that
 * callers read after a run. Calculate resets every result collection, extracts each project's
 * tasks through TaskAbstracter, and indexes them by a chosen key field through
 * GetUniqueFieldTypeValue. It stops with LastError set if a key repeats or extraction fails. Tasks
 * only in the second project go to AddedTasks, tasks only in the first go to RemovedTasks, and
 * tasks in both are compared field by field against the second project's status date. Progress
 * goes to an optional background worker at fixed steps and during extraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAL;
using SPAInternal;
using SPACommon.Objects;
using SPAInternal.Objects;
using SPACommon;

namespace SPA.Tools.filecompare
{
	/// <summary>
	/// Holds the inputs given at construction and the results of the last Calculate call. The
	/// public result collections stay null until the first call and are cleared in place on later
	/// calls, so references taken earlier show the new results.
	/// </summary>
	internal class ScheduleCompareTool
	{
		/// <summary>
		/// Key field used to index project1's tasks; each task's value for it is read through
		/// GetUniqueFieldTypeValue.
		/// </summary>
		private CriteriaFieldType p1UniqueFieldType;
		/// <summary>
		/// Key field for project2's tasks; it may differ from project1's, but a task pairs up only
		/// when both fields yield equal values.
		/// </summary>
		private CriteriaFieldType p2UniqueFieldType;

		/// <summary>
		/// Error-level log under the application data folder, opened by the constructor.
		/// </summary>
		private SPLog log;

		/// <summary>
		/// Cleared, or created if null, at the start of each Calculate.
		/// </summary>
		public List<string> Messages;
		private ProjectSetItem project1;
		private ProjectSetItem project2;
		/// <summary>
		/// May be null; PostProgress then drops every progress report.
		/// </summary>
		private BackgroundWorkerEx backgroundWorker;

		/// <summary>
		/// Progress percentage of the running Calculate: 10, 20, 30 and 40 at its milestones, then
		/// raised by one share per first-project task.
		/// </summary>
		public double AmountCompleted { get; set; }
		public ProjectInformation Project1Information { get; set; }
		public ProjectInformation Project2Information { get; set; }

		/// <summary>
		/// First-project tasks keyed by their p1UniqueFieldType value. Keys are boxed objects
		/// compared with the dictionary's default equality, so text keys are case-sensitive.
		/// </summary>
		public Dictionary<object, IBelrovelTask> P1Tasks { get; set; }
		/// <summary>
		/// Second-project tasks keyed by p2UniqueFieldType; a pair is found only when this key
		/// Equals the first project's key, so a key field holding a different type in each project
		/// matches nothing.
		/// </summary>
		public Dictionary<object, IBelrovelTask> P2Tasks { get; set; }
		/// <summary>
		/// Second-project tasks whose key is not in P1Tasks, with P2Tasks' keys and task objects.
		/// </summary>
		public Dictionary<object, IBelrovelTask> AddedTasks { get; set; }
		/// <summary>
		/// First-project tasks whose key is not in P2Tasks.
		/// </summary>
		public Dictionary<object, IBelrovelTask> RemovedTasks { get; set; }
		
		/// <summary>
		/// Each key list below holds keys of tasks present in both projects, in P1Tasks enumeration
		/// order, at most once per list per run; one task can appear in several lists.
		/// </summary>
		public List<object> DidNotStartKeys { get; set; }
		public List<object> DidNotFinishKeys { get; set; }
		public List<object> ShouldNotHaveStartedKeys { get; set; }
		public List<object> ShouldNotHaveFinishedKeys { get; set; }
		public List<object> StartChangedKeys { get; set; }
		public List<object> FinishChangedKeys { get; set; }
		public List<object> DurationChangedKeys { get; set; }
		public List<object> ResourceChanges { get; set; }
		public List<object> WorkHourChanges { get; set; }
		public List<object> BaselineStartChanges { get; set; }
		public List<object> BaselineFinishChanges { get; set; }
		public List<object> BaselineCostChanges { get; set; }
		public List<object> BaselineDurationChanges { get; set; }
		public List<object> PredecessorChanges { get; set; }
		public List<object> SuccessorChanges { get; set; }
		public List<object> ActualStartChanges { get; set; }
		public List<object> ActualFinishChanges { get; set; }

		/// <summary>
		/// Only stores its inputs and opens the log; no extraction happens until Calculate is
		/// called. worker may be null.
		/// </summary>
		public ScheduleCompareTool(ProjectSetItem project1, ProjectSetItem project2, CriteriaFieldType p1UniqueFieldType,
			CriteriaFieldType p2UniqueFieldType, BackgroundWorkerEx worker)
		{
			this.project1 = project1;
			this.project2 = project2;
			this.p1UniqueFieldType = p1UniqueFieldType;
			this.p2UniqueFieldType = p2UniqueFieldType;

			log = new SPLog(Globals.AppDataFolder, "schedulecompare.log", LogType.Error, true);

			this.backgroundWorker = worker;
		}

		/// <summary>
		/// Forwards a percentage and status text to the worker. Callers cast AmountCompleted to
		/// int, so fractions are cut off, e.g. 56.67 reports 56.
		/// </summary>
		private void PostProgress(int percentage, string status)
		{
			if (backgroundWorker != null)
				backgroundWorker.ReportProgress(percentage, status);
		}

		/// <summary>
		/// Set to an empty string when Calculate starts; after a false return it holds either a
		/// duplicate-key message or the abstracter's errors joined with trailing spaces.
		/// </summary>
		public string LastError { get; set; }

		/// <summary>
		/// Runs the whole comparison and returns true when both projects were extracted and
		/// indexed. On false, LastError explains why, and the result collections may be partly
		/// filled. Collections are cleared rather than replaced, so an earlier reference to, say,
		/// AddedTasks stays live and shows this run's contents.
		/// </summary>
		public bool Calculate()
		{
			LastError = "";

			if (P1Tasks != null)
				P1Tasks.Clear();
			else
				P1Tasks = new Dictionary<object, IBelrovelTask>();

            if (P2Tasks != null)
                P2Tasks.Clear();
            else
                P2Tasks = new Dictionary<object, IBelrovelTask>();


		    if (Messages != null)
				Messages.Clear();
			else
				Messages = new List<string>();


            if (AddedTasks != null)
                AddedTasks.Clear();
            else
                AddedTasks = new Dictionary<object, IBelrovelTask>();


            if (RemovedTasks != null)
                RemovedTasks.Clear();
            else
                RemovedTasks = new Dictionary<object, IBelrovelTask>();

            if (DidNotStartKeys != null)
                DidNotStartKeys.Clear();
            else
                DidNotStartKeys = new List<object>();

            if (DidNotFinishKeys != null)
                DidNotFinishKeys.Clear();
            else
                DidNotFinishKeys = new List<object>();


            if (ShouldNotHaveStartedKeys != null)
                ShouldNotHaveStartedKeys.Clear();
            else
                ShouldNotHaveStartedKeys = new List<object>();


            if (ShouldNotHaveFinishedKeys != null)
                ShouldNotHaveFinishedKeys.Clear();
            else
                ShouldNotHaveFinishedKeys = new List<object>();


            if (StartChangedKeys != null)
                StartChangedKeys.Clear();
            else
                StartChangedKeys = new List<object>();


            if (FinishChangedKeys != null)
                FinishChangedKeys.Clear();
            else
                FinishChangedKeys = new List<object>();


            if (DurationChangedKeys != null)
                DurationChangedKeys.Clear();
            else
                DurationChangedKeys = new List<object>();

            if (ResourceChanges != null)
                ResourceChanges.Clear();
            else
                ResourceChanges = new List<object>();


            if (WorkHourChanges != null)
                WorkHourChanges.Clear();
            else
                WorkHourChanges = new List<object>();


            if (BaselineStartChanges != null)
                BaselineStartChanges.Clear();
            else
                BaselineStartChanges = new List<object>();


            if (BaselineFinishChanges != null)
                BaselineFinishChanges.Clear();
            else
                BaselineFinishChanges = new List<object>();


            if (BaselineCostChanges != null)
                BaselineCostChanges.Clear();
            else
                BaselineCostChanges = new List<object>();

            if (BaselineDurationChanges != null)
                BaselineDurationChanges.Clear();
            else
                BaselineDurationChanges = new List<object>();


            if (PredecessorChanges != null)
                PredecessorChanges.Clear();
            else
                PredecessorChanges = new List<object>();


            if (SuccessorChanges != null)
                SuccessorChanges.Clear();
            else
                SuccessorChanges = new List<object>();

            if (ActualStartChanges != null)
                ActualStartChanges.Clear();
            else
                ActualStartChanges = new List<object>();

            if (ActualFinishChanges != null)
                ActualFinishChanges.Clear();
            else
                ActualFinishChanges = new List<object>();

            // Project information comes from a separate GetProjectInformation call per project.
            // Only the first entry of each returned dictionary is kept, and a null dictionary
            // leaves the property null.
            TaskAbstracter abstracter = new TaskAbstracter();
            Project1Information = abstracter.GetProjectInformation(project1)?.Values.FirstOrDefault();
            Project2Information = abstracter.GetProjectInformation(project2)?.Values.FirstOrDefault();

            // Subscribed after the information calls, so extraction events report only during
            // ExtractTasks.
            abstracter.TaskExtractionEvent += TaskExtractionUpdate;
            Dictionary<ExtractedTaskInformation, List<IBelrovelTask>> extractedTasks = new Dictionary<ExtractedTaskInformation, List<IBelrovelTask>>();
            // tempProjInfos is shared by both extractions, while extractedTasks is reused and
            // cleared between them.
            Dictionary<string, ProjectInformation> tempProjInfos = new Dictionary<string, ProjectInformation>();
            AmountCompleted = 10d;
            PostProgress((int)AmountCompleted, "");

            //get tasks from project1
            if (abstracter.ExtractTasks(extractedTasks, tempProjInfos, new List<ProjectSetItem>(){project1}))
            {
                // Only the first list of extracted tasks is used, which holds project1's tasks
                // because only project1 was passed in. Null entries are skipped.
                foreach (IBelrovelTask task in extractedTasks.Values.FirstOrDefault())
                {
                    if (task != null)
                    {
                        object uniqueFieldValue = GetUniqueFieldTypeValue(p1UniqueFieldType, task);
                        // Dictionary.Add would throw on a repeated key, so the duplicate is
                        // reported by name and UID and the run stops; P1Tasks keeps the tasks
                        // added before it.
                        if (P1Tasks.ContainsKey(uniqueFieldValue))
                        {
                            LastError = string.Format("Key field for task: {0}, UID: {1} already exists.  Cannot continue comparison.", task.Name, task.UniqueID);
                            return false;                            
                        }
                        P1Tasks.Add(uniqueFieldValue, task);
                    }
                }
            }
            else
            {
                // ExtractTasks returned false: each abstracter error is appended with a trailing
                // space, e.g. errors "a" and "b" give "a b ".
                abstracter.ErrorList.ForEach(p => LastError += p + " ");
                return false;
            }

            AmountCompleted = 20d;
            PostProgress((int)AmountCompleted, "");

            //get tasks from project 2
            extractedTasks.Clear();
            // extractedTasks was cleared just above, so FirstOrDefault now yields project2's list
            // rather than project1's.
            if (abstracter.ExtractTasks(extractedTasks, tempProjInfos, new List<ProjectSetItem>() { project2 }))
            {
                foreach (IBelrovelTask task in extractedTasks.Values.FirstOrDefault())
                {
                    if (task != null)
                    {
                        // The duplicate rule applies within project2 only; the same key appearing
                        // in both projects is how tasks pair up.
                        object uniqueFieldValue = GetUniqueFieldTypeValue(p2UniqueFieldType, task);
                        if (P2Tasks.ContainsKey(uniqueFieldValue))
                        {
                            LastError = string.Format("Key field for task: {0}, UID: {1} already exists.  Cannot continue comparison.", task.Name, task.UniqueID);
                            return false;
                        }
                        P2Tasks.Add(uniqueFieldValue, task);
                    }
                }
                
            }
            else
            {
                abstracter.ErrorList.ForEach(p => LastError += p + " ");
                return false;
            }

            AmountCompleted = 30d;
            PostProgress((int)AmountCompleted, "");
            // Keys present in project2 with no match in project1 are collected as added tasks.
            foreach (KeyValuePair<object, IBelrovelTask> kvp in P2Tasks)
            {
                if (!P1Tasks.ContainsKey(kvp.Key))
                {
                    AddedTasks.Add(kvp.Key, kvp.Value);
                    
                }
            }

            AmountCompleted = 40d;
            PostProgress((int)AmountCompleted, "");
            // The remaining 50 points are split evenly over first-project tasks, rounded to two
            // places. With 3 tasks each step is 16.67, so progress goes 40, 56.67, 73.34, 90.01
            // and the last report is 90. With 200 tasks each step is 0.25.
            double chunk = Math.Round(50d/P1Tasks.Count, 2);
            foreach (KeyValuePair<object, IBelrovelTask> kvpPrev in P1Tasks)
            {
                // A task missing from project2 is recorded as removed; otherwise every field
                // comparison below runs on the matched pair.
                if (!P2Tasks.ContainsKey(kvpPrev.Key))
                    RemovedTasks.Add(kvpPrev.Key, kvpPrev.Value);
                else
                {
                    // All four status checks use project2's status date. Did-not-start and
                    // did-not-finish need a first-project planned date on or before it.
                    // Should-not-have-started and should-not-have-finished need a project2 actual
                    // date on or before it while the planned date lies after it, which a MinValue
                    // plan never meets.
                    DateTime currentDataDateP2 = Project2Information.StatusDate;


                    DateTime prevStartP1, currentStartP2, prevActualStartP1, currentActualStartP2;
                    DateTime prevFinishP1, currentFinishP2, prevActualFinishP1, currentActualFinishP2;
                    double prevDurationP1, currentDurationP2;
                    string prevResourceNamesP1, currentResourceNamesP2;
                    double prevWorkP1, currentWorkP2;
                    DateTime prevBaselineStartP1, currentBaselineStartP2;
                    DateTime prevBaselineFinishP1, currentBaselineFinishP2;
                    double prevBaselineCostP1, currentBaselineCostP2;
                    double prevBaselineDurationP1, currentBaselineDurationP2;
                    string prevSuccessorsP1, currentSuccessorsP2;
                    string prevPredecessorsP1, currentPredecessorsP2;

                    // Values are read from both tasks before comparing: prev values come from
                    // project1 and current values from the task with the same key in project2.
                    // DateTime.MinValue is treated as an empty date in the status checks.
                    prevStartP1 = kvpPrev.Value.Start;
                    currentStartP2 = P2Tasks[kvpPrev.Key].Start;

                    prevActualStartP1 = kvpPrev.Value.ActualStart;
                    currentActualStartP2 = P2Tasks[kvpPrev.Key].ActualStart;

                    // Planned start and finish are compared exactly, so any shift, even in time of
                    // day, lands the key in StartChangedKeys or FinishChangedKeys.
                    prevFinishP1 = kvpPrev.Value.Finish;
                    currentFinishP2 = P2Tasks[kvpPrev.Key].Finish;

                    prevActualFinishP1 = kvpPrev.Value.ActualFinish;
                    currentActualFinishP2 = P2Tasks[kvpPrev.Key].ActualFinish;

                    // Duration and work are doubles compared with !=, so any difference at all,
                    // however small, counts as a change.
                    prevDurationP1 = kvpPrev.Value.Duration;
                    currentDurationP2 = P2Tasks[kvpPrev.Key].Duration;

                    // Resource names, predecessors and successors are compared after ToLower, so a
                    // change of letter case alone is not reported; "Crew A" and "crew a" match.
                    prevResourceNamesP1 = kvpPrev.Value.ResourceNames;
                    currentResourceNamesP2 = P2Tasks[kvpPrev.Key].ResourceNames;

                    prevWorkP1 = kvpPrev.Value.Work;
                    currentWorkP2 = P2Tasks[kvpPrev.Key].Work;

                    // Baseline dates, costs and durations, and the actual dates, are also compared
                    // by exact equality, so a date set in one project and MinValue in the other is
                    // a change.
                    prevBaselineStartP1 = kvpPrev.Value.BaselineStart;
                    currentBaselineStartP2 = P2Tasks[kvpPrev.Key].BaselineStart;

                    prevBaselineFinishP1 = kvpPrev.Value.BaselineFinish;
                    currentBaselineFinishP2 = P2Tasks[kvpPrev.Key].BaselineFinish;

                    prevBaselineCostP1 = kvpPrev.Value.BaselineCost;
                    currentBaselineCostP2 = P2Tasks[kvpPrev.Key].BaselineCost;

                    prevBaselineDurationP1 = kvpPrev.Value.BaselineDuration;
                    currentBaselineDurationP2 = P2Tasks[kvpPrev.Key].BaselineDuration;

                    prevSuccessorsP1 = kvpPrev.Value.Successors;
                    currentSuccessorsP2 = P2Tasks[kvpPrev.Key].Successors;

                    prevPredecessorsP1 = kvpPrev.Value.Predecessors;
                    currentPredecessorsP2 = P2Tasks[kvpPrev.Key].Predecessors;

                    //DID NOT START
                    if (prevStartP1 != DateTime.MinValue && (prevStartP1 <= currentDataDateP2))
                    {
                        // Did not start: project1 planned a start on or before the status date,
                        // but project2 has no actual start or one after that date. For example, a
                        // planned start two days before the status date with an actual start of
                        // MinValue adds the key.
                        if (currentActualStartP2 == DateTime.MinValue || currentActualStartP2 > currentDataDateP2)
                        {
                            DidNotStartKeys.Add(kvpPrev.Key);
                        }
                    }


                    //DID NOT FINISH
                    if (prevFinishP1 != DateTime.MinValue && (prevFinishP1 <= currentDataDateP2))
                    {
                        // Same rule for finishes: a planned finish due by the status date with no
                        // project2 actual finish by then.
                        if (currentActualFinishP2 == DateTime.MinValue || currentActualFinishP2 > currentDataDateP2)
                        {
                            DidNotFinishKeys.Add(kvpPrev.Key);
                        }
                    }


                    //SHOULD NOT HAVE STARTED
                    if (currentActualStartP2 != DateTime.MinValue && (currentActualStartP2 <= currentDataDateP2) &&
                        prevStartP1 > currentDataDateP2)
                        ShouldNotHaveStartedKeys.Add(kvpPrev.Key);


                    //SHOULD NOT HAVE FINISHED
                    if (currentActualFinishP2 != DateTime.MinValue && (currentActualFinishP2 <= currentDataDateP2) &&
                        prevFinishP1 > currentDataDateP2)
                        ShouldNotHaveFinishedKeys.Add(kvpPrev.Key);

                    //START CHANGED
                    if (prevStartP1 != currentStartP2)
                        StartChangedKeys.Add(kvpPrev.Key);


                    //FINISH CHANGED
                    if (prevFinishP1 != currentFinishP2)
                        FinishChangedKeys.Add(kvpPrev.Key);


                    //DURATION CHANGED
                    if (prevDurationP1 != currentDurationP2)
                        DurationChangedKeys.Add(kvpPrev.Key);


                    //RESOURCE CHANGED
                    if (prevResourceNamesP1.ToLower() != currentResourceNamesP2.ToLower())
                        ResourceChanges.Add(kvpPrev.Key);


                    //WORK CHANGED
                    if (prevWorkP1 != currentWorkP2)
                        WorkHourChanges.Add(kvpPrev.Key);


                    //BASELINE STARTS CHANGED
                    if (prevBaselineStartP1 != currentBaselineStartP2)
                        BaselineStartChanges.Add(kvpPrev.Key);


                    //BASELINE FINISH CHANGED
                    if (prevBaselineFinishP1 != currentBaselineFinishP2)
                        BaselineFinishChanges.Add(kvpPrev.Key);


                    //BASELINE COST CHANGED
                    if (prevBaselineCostP1 != currentBaselineCostP2)
                        BaselineCostChanges.Add(kvpPrev.Key);


                    //BASELINE DURATION CHANGED
                    if (prevBaselineDurationP1 != currentBaselineDurationP2)
                        BaselineDurationChanges.Add(kvpPrev.Key);


                    //PREDECESSORS CHANGED
                    if (prevPredecessorsP1.ToLower() != currentPredecessorsP2.ToLower())
                        PredecessorChanges.Add(kvpPrev.Key);


                    //SUCCESSORS CHANGED
                    if (prevSuccessorsP1.ToLower() != currentSuccessorsP2.ToLower())
                        SuccessorChanges.Add(kvpPrev.Key);

                    //ACTUAL START CHANGED
                    if (prevActualStartP1 != currentActualStartP2)
                        ActualStartChanges.Add(kvpPrev.Key);

                    //ACTUAL FINISH CHANGED
                    if (prevActualFinishP1 != currentActualFinishP2)
                        ActualFinishChanges.Add(kvpPrev.Key);

                }
                // Runs after every first-project task, removed or matched, so the last report is
                // close to 90.
                AmountCompleted += chunk;
                PostProgress((int)AmountCompleted, "");
            }

            // Reached only when both extractions succeeded and every key was distinct within each
            // project; all result collections are then complete.
            return true;

        }

        /// <summary>
        /// Handles TaskAbstracter.TaskExtractionEvent. Only events flagged TaskExtracted are
        /// forwarded, at the current AmountCompleted with the event's status text, so the text
        /// changes while the percentage holds at 10 or 20.
        /// </summary>
        void TaskExtractionUpdate(object sender, TaskExtractionArgs e)
        {
            if (e.TaskExtracted)
            {
                PostProgress((int) AmountCompleted, e.StatusText);
            }
        }

        /// <summary>
        /// Returns the task field named by uniqueFieldType, boxed as object, for use as a key in
        /// the task dictionaries. UniqueID uses the text after the last '|': "A|B|42" gives "42".
        /// An ID with no '|' is returned whole, because LastIndexOf gives -1 and Substring then
        /// starts at 0.
        /// </summary>
        public object GetUniqueFieldTypeValue(CriteriaFieldType uniqueFieldType, IBelrovelTask task)
        {
            object val = null;
            switch (uniqueFieldType)
            {
                case CriteriaFieldType.UniqueID:
                    val = task.UniqueID.Substring(task.UniqueID.LastIndexOf('|') + 1);
                    break;
                // Number and text fields are returned as stored, and their values become keys
                // unchanged.
                case CriteriaFieldType.Number1:
                    val = task.Number1;
                    break;
                case CriteriaFieldType.Number10:
                    val = task.Number10;
                    break;
                case CriteriaFieldType.Number11:
                    val = task.Number11;
                    break;
                case CriteriaFieldType.Number12:
                    val = task.Number12;
                    break;
                case CriteriaFieldType.Number13:
                    val = task.Number13;
                    break;
                case CriteriaFieldType.Number14:
                    val = task.Number14;
                    break;
                case CriteriaFieldType.Number15:
                    val = task.Number15;
                    break;
                case CriteriaFieldType.Number16:
                    val = task.Number16;
                    break;
                case CriteriaFieldType.Number17:
                    val = task.Number17;
                    break;
                case CriteriaFieldType.Number18:
                    val = task.Number18;
                    break;
                case CriteriaFieldType.Number19:
                    val = task.Number19;
                    break;
                case CriteriaFieldType.Number2:
                    val = task.Number2;
                    break;
                case CriteriaFieldType.Number20:
                    val = task.Number20;
                    break;
                case CriteriaFieldType.Number3:
                    val = task.Number3;
                    break;
                case CriteriaFieldType.Number4:
                    val = task.Number4;
                    break;
                case CriteriaFieldType.Number5:
                    val = task.Number5;
                    break;
                case CriteriaFieldType.Number6:
                    val = task.Number6;
                    break;
                case CriteriaFieldType.Number7:
                    val = task.Number7;
                    break;
                case CriteriaFieldType.Number8:
                    val = task.Number8;
                    break;
                case CriteriaFieldType.Number9:
                    val = task.Number9;
                    break;
                case CriteriaFieldType.Text1:
                    val = task.Text1;
                    break;
                case CriteriaFieldType.Text10:
                    val = task.Text10;
                    break;
                case CriteriaFieldType.Text11:
                    val = task.Text11;
                    break;
                case CriteriaFieldType.Text12:
                    val = task.Text12;
                    break;
                case CriteriaFieldType.Text13:
                    val = task.Text13;
                    break;
                case CriteriaFieldType.Text14:
                    val = task.Text14;
                    break;
                case CriteriaFieldType.Text15:
                    val = task.Text15;
                    break;
                case CriteriaFieldType.Text16:
                    val = task.Text16;
                    break;
                case CriteriaFieldType.Text17:
                    val = task.Text17;
                    break;
                case CriteriaFieldType.Text18:
                    val = task.Text18;
                    break;
                case CriteriaFieldType.Text19:
                    val = task.Text19;
                    break;
                case CriteriaFieldType.Text2:
                    val = task.Text2;
                    break;
                case CriteriaFieldType.Text20:
                    val = task.Text20;
                    break;
                case CriteriaFieldType.Text21:
                    val = task.Text21;
                    break;
                case CriteriaFieldType.Text22:
                    val = task.Text22;
                    break;
                case CriteriaFieldType.Text23:
                    val = task.Text23;
                    break;
                case CriteriaFieldType.Text24:
                    val = task.Text24;
                    break;
                case CriteriaFieldType.Text25:
                    val = task.Text25;
                    break;
                case CriteriaFieldType.Text26:
                    val = task.Text26;
                    break;
                case CriteriaFieldType.Text27:
                    val = task.Text27;
                    break;
                case CriteriaFieldType.Text28:
                    val = task.Text28;
                    break;
                case CriteriaFieldType.Text29:
                    val = task.Text29;
                    break;
                case CriteriaFieldType.Text3:
                    val = task.Text3;
                    break;
                case CriteriaFieldType.Text30:
                    val = task.Text30;
                    break;
                case CriteriaFieldType.Text4:
                    val = task.Text4;
                    break;
                case CriteriaFieldType.Text5:
                    val = task.Text5;
                    break;
                case CriteriaFieldType.Text6:
                    val = task.Text6;
                    break;
                case CriteriaFieldType.Text7:
                    val = task.Text7;
                    break;
                case CriteriaFieldType.Text8:
                    val = task.Text8;
                    break;
                case CriteriaFieldType.Text9:
                    val = task.Text9;
                    break;
                // Any field type not listed above falls back to the UniqueID key.
                default:
                    val = task.UniqueID.Substring(task.UniqueID.LastIndexOf('|') + 1);
                    break;
            }

            return val;
        }

    }
}
