/*
 * Runs a schedule-quality assessment over a Microsoft Project file. It sorts tasks into per-check
 * dictionaries keyed by UniqueID, counts link types, leads, lags and hard constraints, and turns
 * those tallies into percentage scores and ratio indexes. The constructor either opens the file
 * named in the settings in a newly launched Project instance, or reuses the Application of a
 * supplied Project. calculate() must run before any accessor is read: it resets every result
 * dictionary and counter, walks project.Tasks once, computes the scores, and, when the file is
 * writable, adds and deletes a temporary task to measure the critical path length index. Progress
 * goes to an optional background worker, and notices for the user collect in Messages.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.MSProject;
using pculib;
using SPACommon;
using SPAInternal;
namespace SPA.Tools.dcma
{
    /// <summary>
    /// Holds the state of one assessment run; every accessor describes the most recent calculate()
    /// call.
    /// </summary>
    class DCMATool
    {
        /// <summary>
        /// The project under analysis. When null is passed, the constructor replaces it with the
        /// active project of the launched Project instance.
        /// </summary>
        private Project project = null;
        /// <summary>
        /// Notices built during calculate(); their text embeds &lt;p&gt; separators between the
        /// finding and the recommendation.
        /// </summary>
        private List<String> messages;
        /// <summary>
        /// Active tasks are those that are not summary, have a duration above zero and are not LOE.
        /// Like every result dictionary it is keyed by UniqueID, so Dictionary.Add would throw if
        /// one id came twice.
        /// </summary>
        private Dictionary<int, Task> totalTasks;
        private Dictionary<int, Task> completeTasks;
        private Dictionary<int, Task> incompleteTasks;
        /// <summary>
        /// Active tasks whose baseline finish is on or before the status date, finished or not.
        /// This is the denominator of the missed-task score and of both BEI ratios.
        /// </summary>
        private Dictionary<int, Task> baselinedAsCompleteTasks;
        private Dictionary<int, Task> missingLogicTasks;
        private Dictionary<int, Task> haveLeadTasks;
        private Dictionary<int, Task> haveLagTasks;
        private Dictionary<int, Task> relTypeTasks;
        private Dictionary<int, Task> hardConstraintTasks;
        private Dictionary<int, Task> highFloatTasks;
        private Dictionary<int, Task> negativeFloatTasks;
        private Dictionary<int, Task> highDurationTasks;
        private Dictionary<int, Task> invalidForecastDatesTasks;
        private Dictionary<int, Task> invalidActualDatesTasks;
        private Dictionary<int, Task> noAssignedResourcesTasks;
        private Dictionary<int, Task> missedTasks;
        private Dictionary<int, Task> traditionalBEITasks;
        private Dictionary<int, Task> revisedBEITasks;
        /// <summary>
        /// Link counts by relationship type, taken only from the predecessor lists of incomplete
        /// active tasks; their sum becomes totalLinks.
        /// </summary>
        private int fslinks, fflinks, sflinks, sslinks;
        private int totalLinks, totalLeads, totalLags;
        /// <summary>
        /// Per-constraint tallies, incremented as a side effect of haveHardConstraint.
        /// </summary>
        private int mfotasks, msotasks, snlttasks, fnlttasks;
        /// <summary>
        /// Most scores are percentages of a count over its denominator; the BEI and CPLI values are
        /// plain ratios. Float division by a zero count yields NaN or infinity instead of throwing.
        /// </summary>
        private float missingLogicScore, haveLagScore, haveLeadScore;
        private float hardConstraintScore, highFloatScore, negativeFloatScore, highDurationScore;
        private float invalidForecastDatesScore;
        private float invalidActualDatesScore;
        private float noAssignedResourcesScore;
        private float missedTasksScore;
        private float traditionalBEIScore;
        private float revisedBEIScore;
        private float fsScore, ffssScore, sfScore;
        private float cpliScore;
        /// <summary>
        /// Early finish of the latest-finishing linked non-summary task with total slack of zero or
        /// less, found during the task walk.
        /// </summary>
        private DateTime latestFinish = DateTime.MinValue;
        /// <summary>
        /// Lowest total slack, in minutes, among those same tasks, truncated to int.
        /// </summary>
        private int cpliFloat;
        /// <summary>
        /// Duration in minutes of the temporary task fitted between the status date and finishMax.
        /// </summary>
        private int cpliLength;
        /// <summary>
        /// Last progress milestone reached by calculate(): 10, 20, 80 or 90.
        /// </summary>
        private int amountCompleted;
        private string appDataFolder;
        private Task latestFinishTask;
        /// <summary>
        /// Set when the CPLI cannot be computed; cpliScore then stays at -1.
        /// </summary>
        public string CPLIErrorText { get; set; }
        /// <summary>
        /// Project application object that hosts the file; BuildFilteredLOETaskList drives its
        /// filter, view and selection.
        /// </summary>
        _MSProject app;
        /// <summary>
        /// Optional. When it is null, progress reports and cancellation checks are skipped.
        /// </summary>
        SPAInternal.BackgroundWorkerEx worker;
        private DCMASettings settings;
        /// <summary>
        /// UniqueIDs selected by the LOE filter. It is built only in LOEFieldIndicatesValue mode
        /// and read by IsLOETask.
        /// </summary>
        private List<int> filteredLOETasks;
        /// <summary>
        /// With a null project, it launches Project through PCUtil and opens
        /// settings.ProjectFileName. It then takes the active project, selects all rows and shows
        /// all tasks, reporting each step at progress 0.
        /// </summary>
        public DCMATool(Project project, DCMASettings settings, SPAInternal.BackgroundWorkerEx worker)
        {
            this.project = project;
            this.settings = settings;
            this.worker = worker;
            appDataFolder = settings.ApplicationFolder;
            if (project == null)
            {
                PCUtil util = new PCUtil();
                UpdateProgress(0, "Launching Project");
                app = util.LaunchProject();
                UpdateProgress(0, "Opening file: " + settings.ProjectFileName);
                SPAInternal.ProjectUtils.TryOpenFile(app, settings.ProjectFileName, false);
                this.project = SPAInternal.ProjectUtils.TryGetActiveProject(app);
                app.SelectAll();
                UpdateProgress(0, "Showing all tasks... (this may take a few moments with larger projects)");
                SPAInternal.ProjectUtils.TryShowAllTasks(app);
            }
            else
            {
                // Reuses the application that already hosts the supplied project, so no new
                // instance is started.
                app = project.Application;
            }
        }

        /// <summary>
        /// Runs the whole assessment and returns false when the status date is missing or the
        /// worker asks to cancel. It returns true otherwise, even if the CPLI step could not run.
        /// On a false return the dictionaries may be empty or partly filled, and the score fields
        /// keep any earlier values, because scores are computed only after the loop.
        /// </summary>
        public bool calculate()
        {            
            // Counts active tasks without a baseline finish; it feeds the missing-baseline notice
            // and the revised BEI denominator.
            int missingBaselineCount = 0;
            fslinks = 0;
            fflinks = 0;
            sslinks = 0;
            sflinks = 0;
            totalLeads = 0;
            totalLags = 0;
            mfotasks = 0;
            msotasks = 0;
            snlttasks = 0;
            fnlttasks = 0;
            // finishMax starts at MinValue and slackMin at MaxValue so the first qualifying task
            // replaces both. If no task qualifies, finishMax stays MinValue and the status-date
            // check after the loop returns before the CPLI step.
            DateTime finishMax = DateTime.MinValue;
            double slackMin = double.MaxValue;

            // Existing collections are cleared rather than replaced, so dictionaries handed out
            // earlier by the accessors are emptied and refilled in place.
            if (messages != null)
            {
                messages.Clear();
            }
            else
            {
                messages = new List<String>();
            }
            if (totalTasks != null)
            {
                totalTasks.Clear();
            }
            else
            {
                totalTasks = new Dictionary<int, Task>();
            }
            if (completeTasks != null)
            {
                completeTasks.Clear();
            }
            else
            {
                completeTasks = new Dictionary<int, Task>();
            }
            if (incompleteTasks != null)
            {
                incompleteTasks.Clear();
            }
            else
            {
                incompleteTasks = new Dictionary<int, Task>();
            }
            if (baselinedAsCompleteTasks != null)
            {
                baselinedAsCompleteTasks.Clear();
            }
            else
            {
                baselinedAsCompleteTasks = new Dictionary<int, Task>();
            }
            if (missingLogicTasks != null)
            {
                missingLogicTasks.Clear();
            }
            else
            {
                missingLogicTasks = new Dictionary<int, Task>();
            }
            if (haveLeadTasks != null)
            {
                haveLeadTasks.Clear();
            }
            else
            {
                haveLeadTasks = new Dictionary<int, Task>();
            }
            if (haveLagTasks != null)
            {
                haveLagTasks.Clear();
            }
            else
            {
                haveLagTasks = new Dictionary<int, Task>();
            }
            if (relTypeTasks != null)
            {
                relTypeTasks.Clear();
            }
            else
            {
                relTypeTasks = new Dictionary<int, Task>();
            }
            if (hardConstraintTasks != null)
            {
                hardConstraintTasks.Clear();
            }
            else
            {
                hardConstraintTasks = new Dictionary<int, Task>();
            }
            if (highFloatTasks != null)
            {
                highFloatTasks.Clear();
            }
            else
            {
                highFloatTasks = new Dictionary<int, Task>();
            }
            if (negativeFloatTasks != null)
            {
                negativeFloatTasks.Clear();
            }
            else
            {
                negativeFloatTasks = new Dictionary<int, Task>();
            }
            if (highDurationTasks != null)
            {
                highDurationTasks.Clear();
            }
            else
            {
                highDurationTasks = new Dictionary<int, Task>();
            }
            if (invalidForecastDatesTasks != null)
            {
                invalidForecastDatesTasks.Clear();
            }
            else
            {
                invalidForecastDatesTasks = new Dictionary<int, Task>();
            }
            if (invalidActualDatesTasks != null)
            {
                invalidActualDatesTasks.Clear();
            }
            else
            {
                invalidActualDatesTasks = new Dictionary<int, Task>();
            }
            if (noAssignedResourcesTasks != null)
            {
                noAssignedResourcesTasks.Clear();
            }
            else
            {
                noAssignedResourcesTasks = new Dictionary<int, Task>();
            }
            if (missedTasks != null)
            {
                missedTasks.Clear();
            }
            else
            {
                missedTasks = new Dictionary<int, Task>();
            }
            if (traditionalBEITasks != null)
            {
                traditionalBEITasks.Clear();
            }
            else
            {
                traditionalBEITasks = new Dictionary<int, Task>();
            }
            if (revisedBEITasks != null)
            {
                revisedBEITasks.Clear();
            }
            else
            {
                revisedBEITasks = new Dictionary<int, Task>();
            }
            // The filtered id list must exist before the task loop, because IsLOETask consults it
            // for every task; other mapping modes never build it.
            if (settings.LOEMappingRelationship == MappingRelationship.LOEFieldIndicatesValue)
            {
                BuildFilteredLOETaskList();
            }
              //** TASK ANALYSIS ***
            amountCompleted = 10;            
            UpdateProgress(amountCompleted);
            // A missing status date parses to DateTime.MinValue. Every date check below compares
            // against the status date, so the run stops here with a message and false.
            DateTime statusDate = SPAInternal.ProjectUtils.ParseProjectDate(project.StatusDate);
            if (statusDate == DateTime.MinValue)
            {
                messages.Add("The project does not have a status date, so the 14 Point Assessment would not be valid.<p>Recommendation: set the status date (in Project Properties) and run the tool again.");
                return false;
            }

            DateTime detailPeriodEndDate;
            // Sets the horizon for the high-duration check. MaxValue accepts any baseline start,
            // the six-month option uses the status date plus six calendar months, and otherwise
            // the configured end date applies.
            bool flagNoPlanningPeriod = settings.PlanningPeriod == DetailPlanningPeriod.NoPlanningPeriod;
            bool flagSixMonthsFromStatus = settings.PlanningPeriod == DetailPlanningPeriod.SixMonthsFromStatus;
            if (flagNoPlanningPeriod)
            {
                detailPeriodEndDate = DateTime.MaxValue;
            }
            else if (flagSixMonthsFromStatus)
            {
                detailPeriodEndDate = statusDate.AddMonths(6);
            }
            else
            {
                detailPeriodEndDate = settings.DetailPeriodEndDate;
            }
            amountCompleted = 20;
            UpdateProgress(amountCompleted);
            int taskCounter = 0;
            int taskCount = project.Tasks.Count;
            int priorProgress = 0;
            foreach (Task task in project.Tasks)
            {
                // Cancellation is checked once per task, before the task is classified, so a
                // cancelled run leaves partial dictionaries and returns false.
                if (worker != null && worker.CancellationPending)
                    return false;
                bool isActiveTask = false;
                bool flagIncomplete = false;
                bool flagBaseline = false;
                string priorLinkType = "";
                taskCounter++;

                // Maps the loop position into the band after the 20 already reported: the value is
                // scaled by 0.6, multiplied by 100, and 20 is added. If Percent gives 0.5, that is
                // 0.3, then 30, then 50. A report goes out only when the integer changes.
                decimal fractionComplete = ExtensionMethods.Percent(taskCounter, taskCount);
                fractionComplete = fractionComplete * (decimal).6;
                int progress = (int)(fractionComplete * 100);
                progress = progress + amountCompleted;
                if (progress != priorProgress)
                {
                    UpdateProgress(progress, string.Format("Analyzing tasks: {0} tasks analyzed so far.", taskCounter));
                    priorProgress = progress;
                }

                // Null entries and tasks that stand for inserted subprojects are skipped before
                // any of their fields are read.
                if (task == null ||
                    task.Subproject.Length >  0)
                {
                    continue;
                }
                bool flagIsSummary = (bool)task.Summary;
                /* unused */
                bool flagIsMilestone = (bool)task.Milestone;
                // Duration and slack are Project minute values; the 44-day thresholds below are
                // expressed in the same unit.
                int currDuration = (int)task.Duration;
                DateTime currActualStart = SPAInternal.ProjectUtils.ParseProjectDate(task.ActualStart);
                DateTime currStart = SPAInternal.ProjectUtils.ParseProjectDate(task.EarlyStart);
                DateTime currActualFinish = SPAInternal.ProjectUtils.ParseProjectDate(task.ActualFinish);
                // Absent dates come back as DateTime.MinValue, which the checks below treat as
                // missing.
                bool flagMissingActualStart = (currActualStart == DateTime.MinValue);
                DateTime currBaselineStart = SPAInternal.ProjectUtils.ParseProjectDate(task.BaselineStart);
                DateTime currBaselineFinish = SPAInternal.ProjectUtils.ParseProjectDate(task.BaselineFinish);
                /* Unused */
                DateTime currFinish = SPAInternal.ProjectUtils.ParseProjectDate(task.Finish);
                DateTime currStartDate = SPAInternal.ProjectUtils.ParseProjectDate(task.Start);
                double currSlack = SPAInternal.ProjectUtils.ParseProjectDouble(task.TotalSlack);
                // Only non-summary tasks with a positive duration that are not LOE count as
                // active. Milestones and LOE tasks still take part in the critical-path tracking
                // further down; summary tasks take part in nothing.
                bool flagIsLOE = IsLOETask(task);
                if (!flagIsSummary && currDuration > 0 && !flagIsLOE)
                {
                    isActiveTask = true;
                    totalTasks.Add(task.UniqueID, task);
                }
                else
                {
                    isActiveTask = false;
                }
                if (isActiveTask)
                {
                    // An actual finish marks the task complete; every incomplete-only check below
                    // depends on flagIncomplete.
                    if (currActualFinish != DateTime.MinValue)
                    {
                        completeTasks.Add(task.UniqueID, task);
                        flagIncomplete = false;
                    }
                    else
                    {
                        incompleteTasks.Add(task.UniqueID, task);
                        flagIncomplete = true;
                    }
                }

                //What % of activities have a baseline, incomplete, and original baselined finish prior to or equal to the status date set earlier (AF)?
                bool flagMissingBaselineFinishTask = false;
                // flagBaseline marks active tasks due by the status date per their baseline; it
                // drives the missed-finish and BEI lists.
                bool flagHaveBaselineFinish = false;
                if (isActiveTask)
                {
                    if (currBaselineFinish == DateTime.MinValue)
                    {
                        missingBaselineCount++;
                    }
                    else
                    {
                        flagHaveBaselineFinish = true;
                    }
                    if (flagHaveBaselineFinish && currBaselineFinish <= statusDate)
                    {
                        baselinedAsCompleteTasks.Add(task.UniqueID, task);
                        flagBaseline = true;
                    }
                    else
                    {
                        flagBaseline = false;
                    }
                }

                if (isActiveTask)
                {
                    if (flagIncomplete)
                    {
                        //Predecessors or successors
                        bool flagMissingLink = (task.UniqueIDPredecessors.Length == 0 || task.UniqueIDSuccessors.Length == 0);
                        // A task lacking predecessors, successors or both is added once.
                        if (flagMissingLink)
                        {
                            missingLogicTasks.Add(task.UniqueID, task);
                        }

                        // Leads and lags are counted from the sign characters in the predecessor
                        // text, so '4FS-2d,7SS+1d' gives one lead and one lag. The totals grow
                        // once per link, while each dictionary holds the task only once.
                        int currentTaskLeadCount = Regex.Matches(task.UniqueIDPredecessors, "-").Count;
                        bool currentTaskHasLead = (currentTaskLeadCount > 0);
                        if (currentTaskHasLead)
                        {
                            haveLeadTasks.Add(task.UniqueID, task);
                            totalLeads = totalLeads + currentTaskLeadCount;
                        }

                        int currentTaskLagCount = Regex.Matches(task.UniqueIDPredecessors, "\\+").Count;
                        bool currentTaskHasLag = (currentTaskLagCount > 0);
                        if (currentTaskHasLag)
                        {
                            haveLagTasks.Add(task.UniqueID, task);
                            totalLags = totalLags + currentTaskLagCount;
                        }

                        //look for Relationship Type other than FS (on the remaining incomplete tasks, check #' of FS, FF/SS, SF links - expect most of the links to be FS)

                        if (task.UniqueIDPredecessors.Length > 0)
                        {
                            // Each comma-separated entry is scanned for the first F or S before
                            // its last character, and that letter plus the next one become the
                            // link type. An entry with no such letter is a plain id and counts as
                            // FS. For '12SS+1d', j stops at 2 and the type is SS.
                            String preds = task.UniqueIDPredecessors;
                            char[] spl = { ',' };
                            bool nonFSLinkFound = false;

                            string[] splits = preds.Split(spl);
                            foreach (string thisPred in splits)
                            {
                                bool letterFound = false;
                                string thisPredUpper = thisPred.ToUpper();
                                int j = 0;
                                for (; j < thisPredUpper.Length - 1; j++)
                                {
                                    if (thisPredUpper[j] == 'F' || thisPredUpper[j] == 'S')
                                    {
                                        letterFound = true;
                                        break;
                                    }
                                }
                                priorLinkType = "FS";
                                if (letterFound)
                                {
                                    priorLinkType = thisPredUpper[j] + thisPredUpper[j + 1].ToString();
                                }
                                switch (priorLinkType)
                                {
                                    case "FS":
                                        fslinks++;
                                        break;
                                    case "FF":
                                        fflinks++;
                                        break;
                                    case "SS":
                                        sslinks++;
                                        break;
                                    case "SF":
                                        sflinks++;
                                        break;
                                }
                                // Any entry whose parsed type is not FS, including a pair the
                                // switch does not count, flags the task for relTypeTasks.
                                nonFSLinkFound = nonFSLinkFound || priorLinkType != "FS";

                            }
                            //Done combing links
                            if (nonFSLinkFound)
                            {
                                relTypeTasks.Add(task.UniqueID, task);
                            }
                        }

                        // Called only for incomplete active tasks. It also bumps the
                        // per-constraint tallies, so it must run exactly once per task.
                        if (haveHardConstraint(task))
                        {
                            hardConstraintTasks.Add(task.UniqueID, task);
                        }

                        //Look for total float values > 44 working days (on remaining incomplete tasks, list tasks with highest total float) & look for negative total float (on remaining incomplete tasks, display cases of negative total float)
                        bool flagOutOfRange = (currSlack < 0);
                        // The threshold is 44 working days in minutes: with 8 hours per day, 44 ×
                        // 8 × 60 = 21120. The negative and high ranges do not overlap, so a task
                        // lands in at most one of the two lists.
                        bool flagOverFloatInDays = (currSlack > 44 * project.HoursPerDay * 60);
                        if (flagOverFloatInDays)
                        {
                            highFloatTasks.Add(task.UniqueID, task);
                        }
                        if (flagOutOfRange)
                        {
                            negativeFloatTasks.Add(task.UniqueID, task);
                        }

                        // A baseline start parsed as MinValue always passes this test.
                        bool flagNotBeyondDetail = (currBaselineStart <= detailPeriodEndDate);
                        // Applies the same 21120-minute limit (at 8 hours per day) to the
                        // duration.
                        bool flagGreaterThan = (currDuration > 44 * project.HoursPerDay * 60);

                        //Look for tasks with a duration greater than 44 working days whose baseline start is within the detail planning period
                        if (flagNotBeyondDetail && flagGreaterThan)
                        {
                            highDurationTasks.Add(task.UniqueID, task);

                        }
                        //Look for tasks without an actual start whose start is before the status date
                        bool flagIsNotStarted = (flagMissingActualStart && currStart < statusDate);
                        // Compares EarlyStart, held in currStart, rather than the Start field held
                        // in currStartDate.
                        if (flagIsNotStarted)
                        {
                            invalidForecastDatesTasks.Add(task.UniqueID, task);

                        }
                    }

                    //Look for incomplete tasks with an actual start after the status date, and tasks with an actual finish after the status date
                    bool flagInvalidActualStart = (currActualStart > statusDate);
                    // The actual-start test applies only to incomplete tasks and the actual-finish
                    // test to every active task; a task meeting both is still added once.
                    if ((isActiveTask && flagIncomplete && flagInvalidActualStart)
                        || (isActiveTask && currActualFinish > statusDate))
                    {
                        invalidActualDatesTasks.Add(task.UniqueID, task);

                    }

                    //6. Look for tasks with a duration >=0 and a baseline work and baseline cost of zero or blank
                    bool flagNotMilestone = (currDuration >= 0);
                    // For an active task the duration test always holds, since being active
                    // requires a duration above zero. The check therefore rests on baseline work
                    // and baseline cost both being zero or less.
                    double currBaselineWork = SPAInternal.ProjectUtils.ParseProjectDouble(task.BaselineWork);
                    double currBaselineCost = SPAInternal.ProjectUtils.ParseProjectDouble(task.BaselineCost);
                    bool flagNoAssignment = (flagNotMilestone && (currBaselineWork <= 0 && currBaselineCost <= 0));
                    if (isActiveTask && flagIncomplete && flagNoAssignment)
                    {
                        noAssignedResourcesTasks.Add(task.UniqueID, task);
                    }

                    //Missed Baseline Finish

                    double currFinishVariance = SPAInternal.ProjectUtils.ParseProjectDouble(task.FinishVariance);
                    // Only tasks due by the status date per their baseline qualify; a positive
                    // finish variance means the current finish is later than the baseline finish.
                    bool missedBaselinedFinishTask = ((flagBaseline) && (currFinishVariance > 0));
                    if (missedBaselinedFinishTask)
                    {
                        missedTasks.Add(task.UniqueID, task);
                    }
                }
                // Covers every linked non-summary task with slack of zero or less, active or not.
                // It keeps the latest early finish, the task that has it, and the lowest slack for
                // the CPLI step.
                if (!flagIsSummary)
                {
                    if (task.UniqueIDPredecessors.Length > 0 || task.UniqueIDSuccessors.Length > 0)
                    {
                        if (currSlack <= 0)
                        {
                            DateTime earlyFinish = SPAInternal.ProjectUtils.ParseProjectDate(task.EarlyFinish);
                            if (earlyFinish > finishMax)
                            {
                                finishMax = earlyFinish;
                                latestFinish = finishMax;
                                latestFinishTask = task;
                            }
                            if (currSlack < slackMin)
                            {
                                slackMin = currSlack;
                            }
                        }
                    }
                }
                // A task finished on or before the status date is not late. The traditional BEI
                // list holds baseline-due tasks that are not finished that way; the revised list
                // adds active tasks with no baseline finish.
                bool flagNonLateTask = (currActualFinish != DateTime.MinValue && currActualFinish <= statusDate);
                if (flagBaseline && !flagNonLateTask)
                {
                    traditionalBEITasks.Add(task.UniqueID, task);
                }

                if ((flagBaseline && !flagNonLateTask) || (isActiveTask && (!flagHaveBaselineFinish)))
                {
                    revisedBEITasks.Add(task.UniqueID, task);
                }
            }
            //End looking @ project tasks

            amountCompleted = 80;
            // Everything after the loop derives from the collected dictionaries and counters;
            // Project is touched again only for the temporary task.
            UpdateProgress(amountCompleted, "Analysis completed, computing results.");
            // Percentage of active tasks missing a baseline finish: 5 of 200 gives 2.5, printed as
            // '2.5'. With no active tasks this is 0/0, which is NaN, and NaN > 0 is false, so no
            // notice is added.
            float totBaselineFinishPct = ((float)missingBaselineCount / (float)totalTasks.Count) * 100;
            if (totBaselineFinishPct > 0)
            {
                messages.Add((missingBaselineCount) + " tasks (" + totBaselineFinishPct.ToString("f1") + "% of Total Tasks) were missing a baseline finish value required for correct calculation of some of the metrics.  The Planned dates were used instead. Where baseline values are missing, the results are not valid.<p>Recommendation: Save a baseline and run the tool again.");
            }
            amountCompleted = 90;
            UpdateProgress(amountCompleted, "Tallying scores");

            //Results
            totalLinks = fslinks + fflinks + sslinks + sflinks;
            // Link-mix percentages over totalLinks: 80 FS, 15 FF, 3 SS and 2 SF links give 80, 18
            // and 2.
            fsScore = ((float)fslinks / (float)totalLinks) * 100;
            ffssScore = ((float)(fflinks + sslinks) / (float)totalLinks) * 100;
            sfScore = ((float)sflinks / (float)totalLinks) * 100;
            // Most checks divide by incompleteTasks.Count, because they were applied only to
            // incomplete active tasks.
            missingLogicScore = ((float)missingLogicTasks.Count / (float)incompleteTasks.Count) * 100;
            haveLagScore = ((float)totalLags / (float)totalLinks) * 100;
            haveLeadScore = ((float)totalLeads / (float)totalLinks) * 100;
            hardConstraintScore = ((float)hardConstraintTasks.Count / (float)incompleteTasks.Count) * 100;
            highFloatScore = ((float)highFloatTasks.Count / (float)incompleteTasks.Count) * 100;
            negativeFloatScore = ((float)negativeFloatTasks.Count / (float)incompleteTasks.Count) * 100;
            highDurationScore = ((float)highDurationTasks.Count / (float)incompleteTasks.Count) * 100;
            // Doubling the denominator halves the plain percentage: 5 invalid tasks among 50
            // incomplete gives 5 / 100 × 100 = 5.
            invalidForecastDatesScore = (((float)invalidForecastDatesTasks.Count) / ((float)incompleteTasks.Count * 2)) * 100;
            // Invalid actual dates are measured against all active tasks, also with a doubled
            // denominator.
            invalidActualDatesScore = (((float)invalidActualDatesTasks.Count) / ((float)totalTasks.Count * 2)) * 100;
            noAssignedResourcesScore = ((float)noAssignedResourcesTasks.Count / (float)incompleteTasks.Count) * 100;
            // Missed finishes are measured only against tasks whose baseline finish is due by the
            // status date.
            missedTasksScore = ((float)missedTasks.Count / (float)baselinedAsCompleteTasks.Count) * 100;
            // The BEI values are ratios, not percentages. 40 completed tasks against 50
            // baseline-due gives 0.8; with 10 more tasks missing a baseline, the revised value is
            // 40 / 60, about 0.667.
            traditionalBEIScore = ((float)completeTasks.Count / (float)baselinedAsCompleteTasks.Count);
            revisedBEIScore = ((float)completeTasks.Count / ((float)baselinedAsCompleteTasks.Count + (float)missingBaselineCount));

            //Write to project...
            object Missing = System.Type.Missing;
            Task dummyTask;
            // cpliScore stays -1 unless the temporary-task measurement completes, so both failure
            // branches below leave it at -1.
            this.cpliScore = -1;
            // If no linked task with slack at or below zero was found, finishMax is still MinValue
            // and this branch is taken: CPLIErrorText is set and the run still returns true.
            if (statusDate > finishMax)
            {
                this.CPLIErrorText = "Status date cannot be greater than the last end date.";
                return true;
            }            
            // A read-only project cannot take the temporary task, so in that case only the error
            // text is set.
            if (!project.ReadOnly)
            {
                //create dummy task
                
                dummyTask = project.Tasks.Add("SPA DUMMY TASK", Missing);
                // The temporary task is pinned to start no earlier than the status date, so its
                // early finish is measured forward from there.
                dummyTask.ConstraintType = "Start No Earlier Than";
                dummyTask.ConstraintDate = statusDate;
                double dummyDuration = 0;
                double totalSlack = SPAInternal.ProjectUtils.ParseProjectDouble(dummyTask.TotalSlack);
                // With zero slack, the first guess is the calendar-day span to finishMax times the
                // minutes in a working day, for example 10 × 480 = 4800 at 8 hours per day.
                // Otherwise the guess is the task's slack plus one working day.
                if (totalSlack == 0)
                {
                    dummyDuration = (finishMax - statusDate).Days * (60 * project.HoursPerDay);
                }
                else
                {
                    dummyDuration = SPAInternal.ProjectUtils.ParseProjectDouble(dummyTask.TotalSlack) + (60 * project.HoursPerDay);
                }
                dummyTask.Duration = (int)dummyDuration;
                // Shrinks the duration one working day at a time until the early finish is no
                // longer after finishMax; a first guess that already fits is kept.
                while ((DateTime)dummyTask.EarlyFinish > finishMax)
                {
                    dummyDuration = dummyDuration - project.HoursPerDay * 60;
                    dummyTask.Duration = (int)dummyDuration;
                }
                // CPLI = (length + lowest slack) / length: a length of 4800 minutes and a slack of
                // -480 give 4320 / 4800 = 0.9.
                cpliFloat = (int)slackMin;                
                cpliLength = (int)dummyDuration;
                cpliScore = (float)((cpliLength + slackMin) / cpliLength);
                // Removes the temporary task so it does not stay in the project.
                dummyTask.Delete();
            }
            else
            {
                this.CPLIErrorText = "For this calculation, Belrovel Project Analyzer needs to direct Microsoft Project to create a new task. That operation was not successful. &nbsp;This is typically caused when the file is read-only or from a later version of Project.  To correct the problem, please make sure that Microsoft Project is able to modify the file.";
            }

            return true;
        }

        /// <summary>
        /// Applies the configured LOE filter in the Project view, shows and selects every visible
        /// row, and records the UniqueIDs of the selection. It then restores the all-tasks filter.
        /// If Project gives no selection, the list stays empty and no task counts as LOE.
        /// </summary>
        private void BuildFilteredLOETaskList()
        {
            SPAInternal.ProjectUtils.TryFilterApply(app, settings.LOEFilterName, false, "", "");
            
            //select all the tasks in the view
            SPAInternal.ProjectUtils.TryShowAllTasks(app);
            app.SelectAll();
            filteredLOETasks = new List<int>();
            if (app.ActiveSelection != null && app.ActiveSelection.Tasks != null)
            {
                foreach (Task task in app.ActiveSelection.Tasks)
                {
                    filteredLOETasks.Add(task.UniqueID);
                }
            }
            SPAInternal.ProjectUtils.TryApplyAllTasksFilter(app);           
        }

        /// <summary>
        /// Returns false when no mapping is set. Field modes test one task field through
        /// ValueMatches, and LOEFieldIndicatesValue mode checks membership in the filtered id list.
        /// </summary>
        private bool IsLOETask(Task task)
        {
            if (settings.LOEMappingRelationship == MappingRelationship.NoMappingEstablished)
            {
                return false;
            }
            bool isLOEMatch = false;

            if (settings.LOEMappingRelationship != MappingRelationship.LOEFieldIndicatesValue)
            {
                // FlagFieldIsSet tests the field's flag value; any other field mode compares its
                // text with LOEFieldValue.
                if (ValueMatches(task, settings.LOEFieldName, settings.LOEMappingRelationship == MappingRelationship.FlagFieldIsSet, settings.LOEFieldValue))
                {
                    isLOEMatch = true;
                }
            }
            else if(filteredLOETasks != null && filteredLOETasks.Contains(task.UniqueID))
            {
                isLOEMatch = true;
            }
            return isLOEMatch;
        }

        /// <summary>
        /// Parses fieldName into CriteriaFieldType with Enum.Parse, which throws ArgumentException
        /// when the name is not a member, then reads every typed view of the field at once. In flag
        /// mode the flag decides; otherwise the text must equal textComparison exactly and
        /// case-sensitively. The number, integer and date outputs are not used.
        /// </summary>
        private bool ValueMatches(Task task, String fieldName, bool flagField, string textComparison)
        {
            CriteriaUtils util = new CriteriaUtils();
            CriteriaFieldType fieldType = (CriteriaFieldType)Enum.Parse(typeof(CriteriaFieldType), fieldName);
            double fieldValue = 0d;
            Boolean flagValue = false;
            String textValue = "";
            int intValue = 0;
            DateTime dateValue = DateTime.MinValue;
            bool isMatch = false;
            SPAInternal.ProjectUtils.GetProjectFieldValue(fieldType, task, out fieldValue, out textValue,out flagValue, out intValue, out dateValue);
            if (flagField)
            {
                isMatch = flagValue;
            }
            else if (textValue == textComparison)
            {
                isMatch = true;
            }
            return isMatch;
        }

        /// <summary>
        /// Reports progress with no status text.
        /// </summary>
        private void UpdateProgress(int progress)
        {
            UpdateProgress(progress, null);
        }

        /// <summary>
        /// Forwards the report only when a worker was supplied.
        /// </summary>
        private void UpdateProgress(int progress, string info)
        {
            if (worker != null)
            {
                worker.ReportProgress(progress, info);
            }
        }

        /// <summary>
        /// Treats MFO, MSO, SNLT and FNLT as hard constraints and bumps the matching tally; any
        /// other constraint value returns false. Because of this side effect, calling it twice for
        /// one task counts that task twice.
        /// </summary>
        private bool haveHardConstraint(Task task)
        {
            //MFO = 3, MSO = 2, SNLT = 5, FNLT = 7
            //pjMSO 2, pjMFO 3, pjSNET 4, pjSNLT 5, pjFNET 6, pjFNLT 7
            int constraintType = SPAInternal.ProjectUtils.ParseProjectInt(task.ConstraintType);
            switch (constraintType)
            {
                case (int)PjConstraint.pjMFO:
                    this.mfotasks++;
                    return true;
                case (int)PjConstraint.pjMSO:
                    this.msotasks++;
                    return true;
                case (int)PjConstraint.pjSNLT:
                    this.snlttasks++;
                    return true;
                case (int)PjConstraint.pjFNLT:
                    this.fnlttasks++;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The count accessors return 0 before the first calculate(), while the dictionaries are
        /// still null.
        /// </summary>
        public int numTotalTasks()
        {
            if (totalTasks != null)
            {
                return totalTasks.Count;
            }
            return 0;
        }

        public int numCompleteTasks()
        {
            if (completeTasks != null)
            {
                return completeTasks.Count;
            }
            return 0;
        }

        public int numIncompleteTasks()
        {
            if (incompleteTasks != null)
            {
                return incompleteTasks.Count;
            }
            return 0;
        }

        public int numBaselineTasks()
        {
            if (baselinedAsCompleteTasks != null)
            {
                return baselinedAsCompleteTasks.Count;
            }
            return 0;
        }

        /// <summary>
        /// The link, lead and lag totals reflect only incomplete active tasks.
        /// </summary>
        public int numTotalLinks()
        {
            return totalLinks;
        }

        public int numTotalLeads()
        {
            return totalLeads;
        }

        public int numTotalLags()
        {
            return totalLags;
        }

        public int messageCount()
        {
            if (messages == null)
            {
                return 0;
            }
            return messages.Count;
        }

        /// <summary>
        /// Returns the live list, which is null before calculate() and cleared on the next run.
        /// </summary>
        public List<string> Messages
        {
            get
            {
                return messages;
            }
        }

        /// <summary>
        /// The dictionary accessors hand out the live dictionaries. They are null before
        /// calculate(), and each later run clears and refills them in place.
        /// </summary>
        public Dictionary<int, Task> HighFloatTasks
        {
            get
            {
                return highFloatTasks;
            }
        }

        public Dictionary<int, Task> NegativeFloatTasks
        {
            get
            {
                return negativeFloatTasks;
            }
        }

        public Dictionary<int, Task> HighDurationTasks
        {
            get
            {
                return highDurationTasks;
            }
        }

        /// <summary>
        /// Each score getter returns 0 whenever IsANumber() reports false for the stored value.
        /// </summary>
        public float MissingLogicScore
        {
            get
            {
                if (!missingLogicScore.IsANumber())
                {
                    return 0;
                }
                return missingLogicScore;
            }
        }

        public Dictionary<int, Task> MissingLogicTasks
        {
            get
            {
                return missingLogicTasks;
            }
        }

        public Dictionary<int, Task> HaveLeadTasks
        {
            get
            {
                return haveLeadTasks;
            }
        }

        public Dictionary<int, Task> HaveLagTasks
        {
            get
            {
                return haveLagTasks;
            }
        }

        public float HaveLagScore
        {
            get
            {
                if (!haveLagScore.IsANumber())
                {
                    return 0;
                }
                return haveLagScore;
            }
        }

        public float HaveLeadScore
        {
            get
            {
                if (!haveLeadScore.IsANumber())
                {
                    return 0;
                }
                return haveLeadScore;
            }
        }

        public Dictionary<int, Task> RelTypeTasks
        {
            get
            {
                return relTypeTasks;
            }
        }

        /// <summary>
        /// Accepts only the exact uppercase codes FS, FF, SS and SF; anything else returns 0.
        /// </summary>
        public int getLinksByType(string linkType)
        {
            switch (linkType)
            {
                case "FS":
                    return fslinks;
                case "FF":
                    return fflinks;
                case "SS":
                    return sslinks;
                case "SF":
                    return sflinks;
            }
            return 0;
        }

        /// <summary>
        /// Accepts only MFO, MSO, SNLT and FNLT exactly as written; any other string returns 0.
        /// </summary>
        public int getCountByConstraint(string type)
        {
            switch (type)
            {
                case "MFO":
                    return mfotasks;
                case "MSO":
                    return msotasks;
                case "SNLT":
                    return snlttasks;
                case "FNLT":
                    return fnlttasks;
            }
            return 0;
        }

        public float FSScore
        {
            get
            {
                if (!fsScore.IsANumber())
                {
                    return 0;
                }
                return fsScore;
            }
        }

        public float FFSSScore
        {
            get
            {
                if (!ffssScore.IsANumber())
                {
                    return 0;
                }
                return ffssScore;
            }
        }

        public float SFScore
        {
            get
            {
                if (!sfScore.IsANumber())
                {
                    return 0;
                }
                return sfScore;
            }
        }

        public Dictionary<int, Task> HardConstraintTasks
        {
            get
            {
                return hardConstraintTasks;
            }
        }

        public float HardConstraintScore
        {
            get
            {
                if (!hardConstraintScore.IsANumber())
                {
                    return 0;
                }
                return hardConstraintScore;
            }
        }

        public float HighFloatScore
        {
            get
            {
                if (!highFloatScore.IsANumber())
                {
                    return 0;
                }
                return highFloatScore;
            }
        }

        public float NegativeFloatScore
        {
            get
            {
                if (!negativeFloatScore.IsANumber())
                {
                    return 0;
                }
                return negativeFloatScore;
            }
        }

        public float HighDurationScore
        {
            get
            {
                if (!highDurationScore.IsANumber())
                {
                    return 0;
                }
                return highDurationScore;
            }
        }

        public Dictionary<int, Task> InvalidForecastDatesTasks
        {
            get
            {
                return invalidForecastDatesTasks;
            }
        }

        public Dictionary<int, Task> InvalidActualDatesTasks
        {
            get
            {
                return invalidActualDatesTasks;
            }
        }

        public float InvalidForecastDatesScore
        {
            get
            {
                if (!invalidForecastDatesScore.IsANumber())
                {
                    return 0;
                }
                return invalidForecastDatesScore;
            }
        }

        public float InvalidActualDatesScore
        {
            get
            {
                if (!invalidActualDatesScore.IsANumber())
                {
                    return 0;
                }
                return invalidActualDatesScore;
            }
        }

        public Dictionary<int, Task> NoAssignedResourcesTasks
        {
            get
            {
                return noAssignedResourcesTasks;
            }
        }

        public float NoAssignedResourcesScore
        {
            get
            {
                if (!noAssignedResourcesScore.IsANumber())
                {
                    return 0;
                }
                return noAssignedResourcesScore;
            }
        }

        public Dictionary<int, Task> MissedTasks
        {
            get
            {
                return missedTasks;
            }
        }

        public float MissedTasksScore
        {
            get
            {
                if (!missedTasksScore.IsANumber())
                {
                    return 0;
                }
                return missedTasksScore;
            }
        }

        public Dictionary<int, Task> TraditionalBEITasks
        {
            get
            {
                return traditionalBEITasks;
            }
        }

        public Dictionary<int, Task> RevisedBEITasks
        {
            get
            {
                return revisedBEITasks;
            }
        }

        /// <summary>
        /// A ratio of completed to baseline-due tasks, not a percentage.
        /// </summary>
        public float TraditionalBEIScore
        {
            get
            {
                if (!traditionalBEIScore.IsANumber())
                {
                    return 0;
                }
                return traditionalBEIScore;
            }
        }
        public float RevisedBEIScore
        {
            get
            {
                if (!revisedBEIScore.IsANumber())
                {
                    return 0;
                }
                return revisedBEIScore;
            }
        }

        /// <summary>
        /// Shows how far the last run got: 10 when it stopped for a missing status date, 20 when it
        /// was cancelled during the task walk.
        /// </summary>
        public int AmountCompleted
        {
            get
            {
                return amountCompleted;
            }
        }

        /// <summary>
        /// cpliScore holds -1 when the CPLI step did not run; the getter passes on any value for
        /// which IsANumber() holds.
        /// </summary>
        public float CpliScore
        {
            get
            {
                if (!cpliScore.IsANumber())
                {
                    return 0;
                }
                return this.cpliScore;
            }       
        }

        public int CpliFloat
        {
            get
            {
                return this.cpliFloat;
            }
        }

        /// <summary>
        /// Converts minutes to working days: -960 minutes at 8 hours per day gives -960 / 480 = -2.
        /// Zero hours per day returns 0.
        /// </summary>
        public float CpliFloatInDays
        {
            get
            {
                float inDays = 0;
                if(project.HoursPerDay != 0)
                {
                    inDays = (float)(cpliFloat / (60 * project.HoursPerDay));
                }
                return inDays;
            }
        }

        public int CpliLength
        {
            get
            {
                return this.cpliLength;
            }
        }

        /// <summary>
        /// Same conversion for the length: 4800 minutes at 8 hours per day gives 10.
        /// </summary>
        public float CpliLengthInDays
        {
            get
            {
                float inDays = 0;
                if (project.HoursPerDay != 0)
                {
                    inDays = (float)(cpliLength / (60 * project.HoursPerDay));
                }
                return inDays;
            }
        }

        /// <summary>
        /// Stays MinValue until a calculate() run finds a linked non-summary task with slack at or
        /// below zero.
        /// </summary>
        public DateTime LatestFinish
        {
            get
            {
                return this.latestFinish;
            }
        }
        /// <summary>
        /// The task whose early finish set LatestFinish; it is null until such a task is found.
        /// </summary>
        public Task LatestFinishTask
        {
            get
            {
                return latestFinishTask;
            }
        }
    }
}
