/*
 * Scores every project's tasks against the criteria that report sets reference, and keeps each
 * result by project and by criteria id. PerformScore first indexes all loaded criteria and rejects
 * circular prerequisites. It then picks the criteria that report items use. A first pass scores
 * the prerequisites of those criteria into a side cache; a second pass scores every picked
 * criteria and grades its cached prerequisite scores. DoScore gets each score from ScoreCriteria,
 * which either counts tasks through the task provider's named filters or runs a criteria plug-in,
 * while progress, cancellation and logging go through an optional worker and log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPACommon;
using SAL;
using SPACommon.Objects;
using SPAInternal.Objects;

namespace SPAInternal
{
    public class ScoringEngine
    {
        /// <summary>
        /// Backing list for Tasks, rebuilt from the scoring inputs on every read once inputs are
        /// set.
        /// </summary>
        private List<IBelrovelTask> tasks;
        private List<ReportSetItem> reports;
        private BackgroundWorkerEx worker;
        /// <summary>
        /// Criteria picked for this run, keyed by FilterId: only those referenced by a report item
        /// and also present in the loaded list.
        /// </summary>
        private Dictionary<string, Criteria> criteriaDictionary;
        private SPLog log;
        private ScoringInputItems scoringInputs;
        private ITaskProvider projectTaskProvider;
        /// <summary>
        /// Every criteria from the inputs, keyed by FilterId; prerequisites are looked up here, so
        /// they need not be referenced by a report.
        /// </summary>
        private Dictionary<string, Criteria> loadedCriteriaDictionary;
        /// <summary>
        /// Prerequisite scores per project, filled in the first pass and read when grading
        /// prerequisites in the second.
        /// </summary>
        private Dictionary<ExtractedTaskInformation, List<Score>> preCalculatedScores;
        /// <summary>
        /// Replaced on every PerformScore call, like Scores.
        /// </summary>
        private Dictionary<ExtractedTaskInformation, List<Score>> scoresByProject;

        public List<IBelrovelTask> Tasks
        {
            get 
            {
                if (tasks == null)
                {
                    tasks = new List<IBelrovelTask>();
                }
                // Projects are concatenated in the dictionary's enumeration order; without inputs,
                // the earlier list or an empty one is returned.
                if (scoringInputs != null && scoringInputs.ExtractedTasksByProject != null)
                {
                    //copy dictionary of list of tasks into one flat list of tasks
                    //Note: this is a 'flattening' of the tasks, which destroys the mapping back to the source project.
                    tasks = scoringInputs.ExtractedTasksByProject.SelectMany(p => p.Value).ToList();
                }
                return tasks; 
            }
        }
        public bool HadError { get; set; }
        public string LastError { get; set; }

        public Dictionary<ExtractedTaskInformation, List<Score>> ScoresByProject
        {
            get
            {
                if (scoresByProject == null)
                {
                    scoresByProject = new Dictionary<ExtractedTaskInformation, List<Score>>();
                }
                return scoresByProject; 
            }
        }

        /// <summary>
        /// Replaced on every PerformScore call; maps each project to its main-pass scores by
        /// criteria FilterId.
        /// </summary>
        public Dictionary<ExtractedTaskInformation, Dictionary<string, Score>> Scores { get; private set; }

        public ScoringEngine()
        {
            // Always uses the first registered task provider, so at least one must be registered
            // before an engine is built.
            projectTaskProvider = TaskProviderPluginManager.Instance.GetTaskProviderList()[0];
        }

        public ScoringEngine(BackgroundWorkerEx worker)
        {
            projectTaskProvider = TaskProviderPluginManager.Instance.GetTaskProviderList()[0];
            this.worker = worker;
        }

        public ScoringEngine(BackgroundWorkerEx worker, SPLog log)
        {
            projectTaskProvider = TaskProviderPluginManager.Instance.GetTaskProviderList()[0];
            this.worker = worker;
            this.log = log;
        }

        /// <summary>
        /// Returns false on a circular prerequisite or on cancellation; a cancel sets HadError and
        /// LastError to "Cancelled", while a cycle only puts its message in LastError.
        /// </summary>
        public bool PerformScore(ScoringInputItems scoringInputs)
        {
            this.scoringInputs = scoringInputs;

            ResetError();

            preCalculatedScores = new Dictionary<ExtractedTaskInformation, List<Score>>();

            UpdateWorkerProgress(0, "", "Initializing scoring...");

            this.reports = scoringInputs.ReportItems;
            // make sure we have a unique list of criteria
            criteriaDictionary = new Dictionary<string, Criteria>();
            loadedCriteriaDictionary = new Dictionary<string, Criteria>();
            Scores = new Dictionary<ExtractedTaskInformation, Dictionary<string, Score>>();
            scoresByProject = new Dictionary<ExtractedTaskInformation, List<Score>>();

            foreach (Criteria c in scoringInputs.CriteriaList)
            {
                // A duplicate FilterId in the criteria list makes Dictionary.Add throw before any
                // scoring starts.
                loadedCriteriaDictionary.Add(c.FilterId, c);
            }

            //test for circular dependencies
            string circularDependencyErrorString = TestForCircularDependencies(scoringInputs.CriteriaList);

            if (!string.IsNullOrEmpty(circularDependencyErrorString))
            {
                LastError = circularDependencyErrorString;
                return false;
            }

            foreach (ReportSetItem rsi in reports)
            {
                foreach (ReportItem ri in rsi.ReportItems)
                {
                    foreach (ReportItemInformation rii in ri.ReportItems)
                    {
                        // A criteria id used by several report items is added once; ids not in the
                        // loaded list are dropped without notice.
                        if (!criteriaDictionary.ContainsKey(rii.CriteriaId) && loadedCriteriaDictionary.ContainsKey(rii.CriteriaId))
                        {
                            criteriaDictionary.Add(rii.CriteriaId, loadedCriteriaDictionary[rii.CriteriaId]);
                        }
                    }
                }
            }

            // first, we go through all the prerequisite criteria and get those scores.
            int progress = 1;

            foreach (Criteria c in criteriaDictionary.Values.Where(p => p.PrerequisiteCriteria.Count > 0))
            {
                // Cancellation is checked before each criteria, so a criteria already started is
                // finished for all projects first.
                if (CheckForCancel())
                {
                    HadError = true;
                    LastError = "Cancelled";
                    return false;
                }

                foreach (PrerequisiteCriteriaItem prereq in c.PrerequisiteCriteria)
                {
                    // Throws if a prerequisite id is not among the loaded criteria.
                    Criteria prerequisiteCriteria = loadedCriteriaDictionary[prereq.FilterId];
                    UpdateScoringStatus(progress, prerequisiteCriteria);                    
                    //go through projects
                    foreach (var extractedTaskInformation in scoringInputs.ExtractedTasksByProject.Keys)
                    {
                        // A prerequisite shared by several criteria is computed once per project;
                        // later requests reuse the cached score.
                        DoScore(extractedTaskInformation, prerequisiteCriteria, true);
                    }

                    progress++;
                }
            }

            // then, we go through the rest.
            foreach (Criteria c in criteriaDictionary.Values)
            {
                if (CheckForCancel())
                {
                    HadError = true;
                    LastError = "Cancelled";
                    return false;
                }

                UpdateScoringStatus(progress, c);
                //go through projects
                foreach (var extractedTaskInformation in scoringInputs.ExtractedTasksByProject.Keys)
                {
                    // Each picked criteria is scored once per project; DoScore then grades that
                    // criteria's prerequisites from the cache filled above.
                    DoScore(extractedTaskInformation, c, false);
                }

                progress++;
            }

            UpdateWorkerProgress(100, "", "Scoring completed successfully");
            return true;
        }

        private void UpdateScoringStatus(int progress, Criteria criteria)
        {
            // The step counter runs through both passes and is divided by the steps of both, the
            // prerequisites and the picked criteria: step 3 of 4 gives 75, cast down to int.
            double p = (double)progress / (criteriaDictionary.Count + criteriaDictionary.Values.Sum(c => c.PrerequisiteCriteria.Count));
            p *= 100;
            UpdateWorkerProgress((int)p, criteria.Name, "Scoring");
            //give the worker some time to update - otherwise the thread gets blocked for some reason.
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// True when the project already has a cached score whose CriteriaId equals this criteria's
        /// FilterId.
        /// </summary>
        private bool ContainsPrerequisiteScore(ExtractedTaskInformation extractedTaskInformation, Criteria criteria)
        {
            bool containsKey = false;
            if (preCalculatedScores.ContainsKey(extractedTaskInformation))
            {
                List<Score> scores = preCalculatedScores[extractedTaskInformation];
                containsKey = scores.Where(p => p.CriteriaId == criteria.FilterId).Count() > 0;
            }
            return containsKey;
        }

        /// <summary>
        /// With prerequisitePass true the score goes only to preCalculatedScores; otherwise it goes
        /// to ScoresByProject and Scores and is checked against its prerequisites.
        /// </summary>
        private void DoScore(ExtractedTaskInformation extractedTaskInformation, Criteria criteria, bool prerequisitePass)
        {
            string projectIdentifier = extractedTaskInformation.ProjectItem.FileName;
            List<IBelrovelTask> tasks = scoringInputs.ExtractedTasksByProject[extractedTaskInformation];
            // ProjectInfo is keyed by the project's file name, so every extracted project must
            // have an entry there.
            ProjectInformation projectInfo = scoringInputs.ProjectInfo[projectIdentifier];
            //list of score for each project - note that this shouldn't be prerequisite dependent, so the key is the project identifier.
            List<Score> scoreList = null;
            ProjectItemData projectItem = extractedTaskInformation.ProjectItemData;

            if (ScoresByProject.ContainsKey(extractedTaskInformation))
            {
                scoreList = scoresByProject[extractedTaskInformation];
            }
            else
            {
                scoreList = new List<Score>();
                ScoresByProject.Add(extractedTaskInformation, scoreList);
            }

            Score score = null;
            // First we try to find a previous score for this criteria for the same project
            if (prerequisitePass && ContainsPrerequisiteScore(extractedTaskInformation, criteria))
            {
                // The reused score is still appended to the cache again below; lookups take the
                // first match.
                score = preCalculatedScores[extractedTaskInformation].Where(p => p.CriteriaId == criteria.FilterId).FirstOrDefault();
            }
            else
            {
                // If not, we calculate the score;
                score = ScoreCriteria(criteria, tasks, projectInfo, projectItem);
            }

            // if this is a prerequisite pass, we store the results in a separate data structure
            if (prerequisitePass)
            {
                List<Score> ps = null;
                if (preCalculatedScores.ContainsKey(extractedTaskInformation))
                {
                    ps = preCalculatedScores[extractedTaskInformation];
                }
                else
                {
                    ps = new List<Score>();
                    preCalculatedScores.Add(extractedTaskInformation, ps);
                }
                ps.Add(score);
            }
            else
            {
                // if this is not a prerequisite pass, we then store the results in the main results structure.
                scoreList.Add(score);
                if (!Scores.ContainsKey(extractedTaskInformation))
                {
                    Scores.Add(extractedTaskInformation, new Dictionary<string, Score>());
                }
                // we also need to test for prerequisites passing or failing
                foreach (PrerequisiteCriteriaItem item in criteria.PrerequisiteCriteria)
                {
                    // For any criteria with prerequisites the cache entry exists here, because the
                    // first pass scored them for every project.
                    Score prerequisiteScore = preCalculatedScores[extractedTaskInformation].Where(p => p.CriteriaId == item.FilterId).FirstOrDefault();
                    // Like the first pass, looked up among all loaded criteria, so a prerequisite
                    // need not be referenced by a report item.
                    Criteria prerequisiteCriteria = loadedCriteriaDictionary[item.FilterId];

                    // A prerequisite with no cached score is skipped and does not fail the check.
                    if (prerequisiteScore != null && prerequisiteCriteria != null)
                    {

                        ScorecardColors scColor = GradeScore(prerequisiteCriteria, prerequisiteScore);

                        // Get our pass status - default to false
                        bool prereqPassStatus = false;
                        // if we are equal to, then do this
                        if (item.IsEqual)
                        {
                            // if equal...
                            if (scColor == item.ScoreCardColor)
                            {
                                prereqPassStatus = true;
                            }
                        }
                        else // else not equal, wo do this                      
                            if (scColor != item.ScoreCardColor)
                            {
                                prereqPassStatus = true;
                            }
                        // if the prerequisites arent passed fail and break out
                        if (!prereqPassStatus)
                        {
                            // This is the same Score instance already added to scoreList, so the
                            // flag shows there too; the first failing prerequisite ends the check.
                            score.PrerequisitesSatisfied = false;
                            break;
                        }
                    }

                }

                // Dictionary.Add throws on a second score for the same criteria and project, which
                // the unique keys of criteriaDictionary prevent within one run.
                Scores[extractedTaskInformation].Add(criteria.FilterId, score);
            }
        }

        /// <summary>
        /// On the standard path the task list must hold unique UniqueIDs for ToDictionary. Every
        /// score carries the criteria's FilterId as its CriteriaId.
        /// </summary>
        public Score ScoreCriteria(Criteria criteria, List<IBelrovelTask> tasks, ProjectInformation projectInfo, ProjectItemData projectItem)
        {
            Score s = new Score();
            s.CriteriaId = criteria.FilterId;

            if (criteria.ScoringSource == ScoringSource.ProjectFile)
            {
                // Keeps only the text after the last '|': "G1|42" gives "42", and an id without
                // '|' is kept whole because LastIndexOf returns -1.
                List<string> uids = tasks.Select(p => p.UniqueID.Substring(p.UniqueID.LastIndexOf('|') + 1, p.UniqueID.Length - p.UniqueID.LastIndexOf('|') - 1)).ToList();
                Dictionary<string, IBelrovelTask> taskDict = tasks.ToDictionary(t => t.UniqueID, t => t);

                // Process filter
                if (!string.IsNullOrEmpty(criteria.FilterName))
                {
                    bool groupSet = false;
                    // The group prefix is taken from the first task and applied to every match, so
                    // all tasks are expected to share it; without '|' the plain number is the key.
                    string groupID = projectItem.Name;
                    if(tasks.Count > 0 && tasks[0].UniqueID.Contains("|"))
                    {
                        groupID = tasks[0].UniqueID.Substring(0, tasks[0].UniqueID.LastIndexOf('|'));
                        groupSet = true;
                    }

                    // The project is activated before the filter counts below are taken.
                    projectTaskProvider.SetActiveProject(projectItem);
                    s.Matched = projectTaskProvider.CountByFilter(criteria.FilterName, uids);
                    List<int> matchIDS = ProjectUtils.GetCurrentlyFilteredIDs();

                    foreach (int matchID in matchIDS)
                    {
                        string matchString = matchID.ToString();
                        if(groupSet == true)
                        {
                            // Example: group "G1" and filtered id 42 give key "G1|42", matching
                            // the full UniqueID used as the key in taskDict.
                            matchString = groupID + "|" + matchID.ToString();
                        }
                        
                        if (taskDict.ContainsKey(matchString))
                        {
                            IBelrovelTask matchedTask = taskDict[matchString];                            
                            s.MatchedIds.Add(matchString);
                            s.MatchedTasks.Add(TaskInformation.FromTask(matchedTask, projectInfo.DayDuration));
                        }

                        //could happen with external task proveiders or tasks inaccessible to assigned resource                        
                    }

                    // Total first counts the "All Tasks" filter and is replaced below when
                    // AllFilterName is set; Raw equals the matched count.
                    s.Total = projectTaskProvider.CountByFilter("All Tasks", uids);

                    s.Raw = s.Matched;
                }

                // Process all filter 
                if (!string.IsNullOrEmpty(criteria.AllFilterName))
                {
                    s.Total = projectTaskProvider.CountByFilter(criteria.AllFilterName, uids);
                }

                s.computePercent();
            }
            else // good old custom C# criteria
            {
                ISPACriteria definition = CriteriaPluginManager.Instance.GetCriteriaById(criteria.CriteriaId);

                // A missing plug-in yields a score with only ErrorText and the id set, and default
                // counts.
                if (definition == null)
                {
                    s.ErrorText = "Error loading scoring plugin.  ID: " + criteria.CriteriaId + " for criteria " + criteria.Name;
                }
                else
                {
                    // The plug-in's score type and default scale overwrite the criteria's own
                    // values on every call.
                    criteria.ScoreType = definition.CriteriaScoreType();
                    ScoringStructure scoreStruct = definition.GetDefaultScoring();
                    criteria.ScaleLeft = scoreStruct.ScaleLeft;
                    criteria.ScaleRight = scoreStruct.ScaleRight;

                    if (definition.HasInputs())
                    {
                        List<CriteriaInput> inputs = definition.GetInputs();
                        // Saved inputs are used only when their count matches the plug-in's;
                        // otherwise the plug-in's own inputs are passed back to it.
                        if (inputs.Count != criteria.CriteriaInputs.Count)
                        {
                            inputs = definition.GetInputs();
                        }
                        else
                        {
                            inputs = criteria.CriteriaInputs;
                        }

                        definition.SetInputs(inputs);
                    }

                    WriteLogLine(LogType.Informational, "Calling PerformCalculation");

                    // When the calculation returns false, the score keeps its defaults and gets the
                    // plug-in's error as its error text.
                    if (definition.PerformCalculation(tasks, projectInfo))
                    {
                        WriteLogLine(LogType.Informational, "PerformCalculation completed successfully");
                        s.Matched = definition.GetMatched();
                        s.Total = definition.GetTotal();
                        s.Percent = definition.GetScore();
                        s.Raw = definition.GetScore();
                        s.MatchedIds = definition.GetMarkedTasks().ToList();
                        // Marked ids are matched against full UniqueIDs, and each matched task
                        // must be a BelrovelTaskBase or the cast throws; MatchedTasks follows
                        // task-list order.
                        List<BelrovelTaskBase> markedTaskList = tasks.Where(t => s.MatchedIds.Contains(t.UniqueID)).Cast<BelrovelTaskBase>().ToList();
                        foreach (BelrovelTaskBase markedTask in markedTaskList)
                        {
                            s.MatchedTasks.Add(TaskInformation.FromTask(markedTask, projectInfo.DayDuration));
                        }

                        string tempAddInfo = definition.AdditionalInformation();
                        if (!string.IsNullOrEmpty(tempAddInfo))
                        {
                            s.AdditionalInformation = tempAddInfo;
                        }
                    }
                    else
                    {
                        s.ErrorText = "Error calculating criteria " + criteria.Name + ": " + definition.LastError();
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Red unless a band matches. Ideal grading centres on LeftValue: with LeftValue 50,
        /// MiddleValue 5 and EndValue 10, 45 to 55 is Green, 35 to under 45 and over 55 to 65 are
        /// Yellow, and the rest is Red.
        /// </summary>
        public ScorecardColors GradeScore(Criteria criteria, Score score)
        {
            ScorecardColors color = ScorecardColors.ScorecardRed;
            double sc = ScoringHelper.GetScoringValue(criteria, score);

            if (criteria.Grading == GradingType.Ideal)
            {
                double center = criteria.LeftValue;
                double range = criteria.MiddleValue;
                double endrange = criteria.EndValue;

                double leftMin = center - range;
                double leftMax = center + range;
                double Left2ndMin = leftMin - endrange;
                double Left2ndMax = leftMax + endrange;

                if (sc >= leftMin && sc <= leftMax) color = ScorecardColors.ScorecardGreen;
                if (sc > leftMax && sc <= Left2ndMax) color = ScorecardColors.ScorecardYellow;
                if (sc < leftMin && sc >= Left2ndMin) color = ScorecardColors.ScorecardYellow;
            }
            else if (criteria.Grading == GradingType.BooleanGrade)
            {
                color = sc != 0 ? ScorecardColors.ScorecardRed : ScorecardColors.ScorecardGreen;
            }
            else
            {
                // LowerIsBetter with LeftValue 10 and MiddleValue 20: 5 is Green, 15 Yellow, 25 Red;
                // HigherIsBetter swaps Green and Red.
                if (sc <= criteria.LeftValue)
                    color = criteria.Grading == GradingType.LowerIsBetter ? ScorecardColors.ScorecardGreen : ScorecardColors.ScorecardRed;
                else if (sc < criteria.MiddleValue)
                    color = ScorecardColors.ScorecardYellow;
                else
                    color = criteria.Grading == GradingType.LowerIsBetter ? ScorecardColors.ScorecardRed : ScorecardColors.ScorecardGreen;
            }

            return color;
        }

        /// <summary>
        /// Returns an empty string when no cycle is found, otherwise a message; PerformScore treats
        /// any non-empty result as failure.
        /// </summary>
        public string TestForCircularDependencies(List<Criteria> criteriaList)
        {
            Dictionary<string, List<string>> criteriaPrereqDict = new Dictionary<string, List<string>>();

            foreach (Criteria criteria in criteriaList)
            {
                if (criteria.PrerequisiteCriteria.Count > 0)
                {
                    List<string> currentCriteriaPrereqs = null;
                    // Prerequisite lists are built in list order, merging entries that share a
                    // FilterId.
                    if (!criteriaPrereqDict.ContainsKey(criteria.FilterId))
                    {
                        currentCriteriaPrereqs = new List<string>();
                        criteriaPrereqDict.Add(criteria.FilterId, currentCriteriaPrereqs);
                    }
                    else
                    {
                        currentCriteriaPrereqs = criteriaPrereqDict[criteria.FilterId];
                    }

                    foreach (PrerequisiteCriteriaItem item in criteria.PrerequisiteCriteria)
                    {
                        currentCriteriaPrereqs.Add(item.FilterId);
                        // A prerequisite whose recorded list already holds the current criteria
                        // counts as a cycle: with B requiring A listed before A requiring B,
                        // processing A finds A in B's list, and the message names B.
                        if (criteriaPrereqDict.ContainsKey(item.FilterId))
                        {
                            foreach (string key in criteriaPrereqDict[item.FilterId])
                            {
                                if (key == criteria.FilterId)
                                {
                                    return "Criteria " + criteria.Name + " has pre-requisites that depend on this criteria.  The criteria name: " + criteriaList.First(c => c.FilterId == item.FilterId).Name + " is referenced.";
                                }
                            }
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Sends a ScoringProgress as the worker's user state; does nothing without a worker.
        /// </summary>
        public void UpdateWorkerProgress(int percent, string taskName, string statusText)
        {
            if (worker != null)
            {
                ScoringProgress sp = new ScoringProgress();
                sp.TaskName = taskName;
                sp.StatusText = statusText;
                worker.ReportProgress(percent, sp);
            }
        }

        /// <summary>
        /// Always false when no worker was given.
        /// </summary>
        private bool CheckForCancel()
        {
            bool cancel = false;

            if (worker != null && worker.CancellationPending)
            {
                cancel = true;
            }

            return cancel;
        }

        private void ResetError()
        {
            HadError = false;
            LastError = "";
        }

        private void WriteLogLine(LogType logType, string text)
        {
            if (log != null)
            {
                log.WriteLogLine(logType, text);
            }
        }
    }
}
