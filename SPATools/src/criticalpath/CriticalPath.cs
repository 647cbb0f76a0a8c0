/*
 * Finds the longest chain of linked tasks in an MS Project schedule, using current or baseline
 * dates, with task durations clipped to a chosen date interval. A calculatePath overload reads the
 * task graph through ToolUtils. doCalculation then sweeps the graph in dependency order: tasks
 * with no remaining predecessors push their accumulated length to their successors in
 * colorSuccessors and are then erased, so later tasks become entry nodes in turn. Each task keeps
 * its best length in cplen, the predecessors that give that length in cpref ("0" marks a chain
 * start), and the number of such chains in cpstats. A calculatePath overload must run before
 * CriticalPaths or calcSmallestSlack is used, because those read longestNodes and the dictionaries
 * it fills.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.MSProject;
using SPAInternal;

namespace SPA.Tools.criticalpath
{
    internal class CriticalPath
    {
        /// <summary>
        /// append records the predecessor in cpref; replace records "0", so the chain restarts at
        /// the successor.
        /// </summary>
        private enum Actions { append, replace }

        /// <summary>
        /// Best accumulated chain length ending at each task uid, in the same units as task
        /// durations; every calculation creates a new dictionary.
        /// </summary>
        private Dictionary<string, int> cplen;
        /// <summary>
        /// For each uid, the predecessor uids whose chains give its cplen value; "0" means the
        /// chain begins at this task. buildPath walks this backwards.
        /// </summary>
        private Dictionary<string, List<string>> cpref;
        private SPLog log;
        private long totalPaths;
        /// <summary>
        /// End uids of the longest chains, filled by calculatePath; it stays null until the first
        /// calculation.
        /// </summary>
        private List<string> longestNodes;
        /// <summary>
        /// Number of distinct longest chains ending at each uid. On ties it is the sum of the
        /// counts of the cpref entries, with each "0" counting as one.
        /// </summary>
        private Dictionary<string, long> cpstats;
        private int longestPathLength;
        private bool useBaseline;
        /// <summary>
        /// userStart and userFinish bound the interval that getDuration and inUserRange clip
        /// against.
        /// </summary>
        private DateTime userStart;
        private DateTime userFinish;
        /// <summary>
        /// Whole project (or baseline) duration, returned for tasks that span the entire interval.
        /// </summary>
        private int userDuration;
        private string status;
        private int processCount;
        private int totalProcessCount;
        /// <summary>
        /// Set just before a -1 return so the caller can show the reason.
        /// </summary>
        private string calcError;
        private Project project;
        private ToolUtils toolUtils;
        /// <summary>
        /// Working copies of the dependency graph. doCalculation consumes them as it erases
        /// processed tasks, so they are rebuilt from toolUtils on each run.
        /// </summary>
        private Dictionary<string, List<string>> successors;
        private Dictionary<string, List<string>> predecessors;
        private BackgroundWorkerEx worker;
        private bool showOnePath;
        /// <summary>
        /// Scratch list of chains that buildPath and process fill for one end task at a time.
        /// </summary>
        private List<List<string>> paths;
        private List<List<string>> criticalPaths = new List<List<string>>();
        /// <summary>
        /// Starting value that comes back unchanged when no chain tasks are found.
        /// </summary>
        private int smallestSlack = 100000;
        private bool excludeSummaries = true;

        public List<List<string>> CriticalPaths
        {
            get
            {
                // Paths are built on first access after a calculation, and doCalculation clears
                // this cache. An empty result is rebuilt on every access.
                if (criticalPaths.Count == 0) // haven't built the paths yet
                {
                    foreach (string uid in longestNodes)
                    {
                        buildPath(uid);
                        criticalPaths.AddRange(paths);
                    }
                }
                return criticalPaths;
            }
        }
        public int LongestPathLength
        {
            get { return longestPathLength; }
        }

        public float LongestPathLengthInDays
        {
            get
            {
                // Converts minutes to working days; for example, 2400 / (60 * 8 hours per day) =
                // 5.0.
                return ((float)longestPathLength) / ((float)(60.0 * project.HoursPerDay));
            }
        }
        public bool UseBaseline
        {
            get { return useBaseline; }
            set { useBaseline = value; }
        }

        public bool ShowOnePath
        {
            get { return showOnePath; }
            set { showOnePath = value; }
        }

        public int SmallestSlack
        {
            get { return smallestSlack; }
        }

        public string Status
        {
            get { return status; }
        }
        public int ProcessCount
        {
            get { return processCount; }
        }
        public int TotalProcessCount
        {
            get { return totalProcessCount; }
        }
        public long TotalPaths
        {
            get { return totalPaths; }
        }
        public string CalcError
        {
            get { return calcError; }
        }

        public CriticalPath(Project project, string appDataFolder, BackgroundWorkerEx worker)
        {
            this.project = project;
            // Logs to cp.log in appDataFolder. The worker may be null, and then progress is only
            // available through the Status and ProcessCount fields.
            log = new SPLog(appDataFolder, "cp.log", LogType.Informational);
            toolUtils = new ToolUtils(excludeSummaries, appDataFolder);
            this.worker = worker;
        }
        public int calculatePath()
        {
            // With current dates the interval is the whole project, so every task counts as in
            // range. Returns 0 on success, or -1 with calcError set.
            if (!useBaseline)
                return calculatePath((DateTime)project.Start, (DateTime)project.Finish);
            else
            {
                try
                {
                    // A cast that throws is taken to mean the baseline date is unset.
                    DateTime dummy = (DateTime)project.BaselineStart;
                    dummy = (DateTime)project.BaselineFinish;
                }
                catch (Exception)
                {
                    calcError = "The project baseline start or finish date was not set.";
                    return -1;
                }
                return calculatePath((DateTime)project.BaselineStart, (DateTime)project.BaselineFinish);
            }
        }

        public int calculatePath(DateTime s, DateTime f)
        {
            if (useBaseline && !goodBaseline())
                return -1;
            doCalculation(s, f);

            // find the end with the largest cpl
            try
            {
                foreach (string uid in cplen.Keys)
                {
                    // When showOnePath is set, an equal value takes the else branch, so the last
                    // tied end scanned replaces the earlier ones; otherwise ties accumulate.
                    // Because longestPathLength starts at 0, ends of length 0 are collected until
                    // a longer one appears.
                    if (cplen[uid] >= longestPathLength)
                    {
                        if (!showOnePath && cplen[uid] == longestPathLength)
                            longestNodes.Add(uid);
                        else
                        {
                            longestPathLength = cplen[uid];
                            longestNodes.Clear();
                            longestNodes.Add(uid);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLogLine(LogType.Error, "Exception locating longest path");
                log.WriteLogLine(LogType.Error, ex.Message);
                log.WriteLogLine(LogType.Error, ex.StackTrace);
            }
            // Drops any end that is a direct cpref predecessor of another longest end, so a chain
            // is not reported twice; for example, if ends A and B tie and cpref[B] contains A,
            // only B is kept.
            List<string> ends = new List<string>(longestNodes);
            longestNodes.RemoveAll(uid => ends.Exists(end => cpref[end].Contains(uid)));

            // The total number of longest chains is the sum of the per-end counts.
            totalPaths = 0;
            foreach (string uid in longestNodes)
                totalPaths += cpstats[uid];
            return 0;
        }

        public int calculatePath(DateTime s, Task finishTask)
        {

            // Finds the longest chain ending at one chosen task. The interval ends at that task's
            // finish, or its baseline finish.
            string finishNode = finishTask.UniqueID.ToString();
            DateTime f;

            if (useBaseline)
            {
                if (!goodBaseline())
                    return -1;
                f = (DateTime)finishTask.BaselineFinish;
            }
            else
            {
                f = (DateTime)finishTask.Finish;
            }

            doCalculation(s, f);

            // find the end with the largest cpl
            if (cplen.ContainsKey(finishNode))
            {
                // A task with no cplen entry was never reached by the sweep, so there is no chain
                // to report for it.
                longestPathLength = cplen[finishNode];
                longestNodes.Add(finishNode);
                totalPaths = cpstats[finishNode];
            }
            else
            {
                calcError = "A longest path could not be calculated for the selected task.";
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Returns a list of uids for tasks the user wants to use as entry points. 
        /// </summary>
        /// <param name="includeNoSucc">if true, uses tasks with no successors</param>
        /// <returns></returns>
        private List<string> buildEntryNodes(bool includeNoSucc)
        {
            // Entry nodes are uids in the successor map that have no predecessor entry. With
            // includeNoSucc true, ending and unlinked tasks are also returned; this is used once
            // to seed their lengths. With false, only tasks that still have successors to update
            // are returned.
            List<string> result = new List<string>();
            foreach (string uid in successors.Keys)
            {
                if (!predecessors.ContainsKey(uid))
                {
                    if (includeNoSucc || successors[uid].Count > 0)
                        result.Add(uid);
                }
            }
            return result;
        }

        /// <summary>
        /// Removes a processed task from both maps. When a task's predecessor list becomes empty,
        /// its predecessors entry is dropped, and that is what lets buildEntryNodes return it in
        /// the next round.
        /// </summary>
        private void eraseNode(string targetuid)
        {
            // remove node's successor list
            successors.Remove(targetuid);

            // remove me from any predecessor lists
            List<string> tempList;
            foreach (string uid in successors.Keys)
            {
                tempList = successors[uid];
                if (tempList.Contains(targetuid))
                    tempList.Remove(targetuid);
            }

            // remove me from predecessors
            predecessors.Remove(targetuid);

            // if the removal of me makes it so some predecessor has no successor, remove the predecessor dictionary entry
            List<string> getRidOfPredecessors = new List<string>();
            foreach (string uid in predecessors.Keys)
            {
                tempList = predecessors[uid];
                if (tempList.Contains(targetuid))
                {
                    tempList.Remove(targetuid);
                    if (tempList.Count == 0)
                        getRidOfPredecessors.Add(uid);
                }
            }
            foreach (string uid in getRidOfPredecessors)
                predecessors.Remove(uid);
        }

        private void doCalculation(DateTime s, DateTime f)
        {
            // Resets all per-run state and rebuilds the graph. Each start task is then seeded with
            // its own clipped duration and one chain before the sweep runs in rounds.
            longestPathLength = 0;
            userStart = s;
            userFinish = f;
            if (!useBaseline)
                userDuration = (int)project.Duration;
            else
                userDuration = (int)project.BaselineDuration;
            cplen = new Dictionary<string, int>();
            cpref = new Dictionary<string, List<string>>();
            cpstats = new Dictionary<string, long>();
            longestNodes = new List<string>();
            criticalPaths.Clear();

            toolUtils.buildData();
            successors = toolUtils.buildSuccessors();
            totalProcessCount = successors.Keys.Count;
            predecessors = toolUtils.buildPredecessors();

            // set up the entry nodes
            List<string> entryNodes = buildEntryNodes(true);
            foreach (string uid in entryNodes)
            {
                cplen[uid] = getDuration(uid);
                List<string> temp = new List<string>();
                temp.Add("0");
                cpref[uid] = temp;
                cpstats[uid] = 1;
            }
            entryNodes.Clear();

            // process the nodes
            entryNodes = buildEntryNodes(false);
            // Each round processes all current entry nodes, and the loop stops once none of them
            // has a successor. Tasks without successors are never erased and stay in place as
            // chain ends.
            while (haveSuccessors(entryNodes))
            {
                status = successors.Keys.Count + " nodes to process.";
                // This counts the tasks still in the successor map, so reported progress counts
                // down.
                processCount = successors.Keys.Count;
                // DoEvents lets the UI process messages during a long sweep.
                System.Windows.Forms.Application.DoEvents();
                if (worker != null)
                    worker.ReportProgress(processCount, status);
                foreach (string uid in entryNodes)
                {
                    // Successors must be updated before erasure, because eraseNode drops this
                    // task's successor list.
                    colorSuccessors(uid);
                    eraseNode(uid);
                }
                entryNodes.Clear();
                entryNodes = buildEntryNodes(false);
            }
        }

        private bool haveSuccessors(List<string> nodes)
        {
            foreach (string uid in nodes)
                if (successors[uid].Count > 0)
                    return true;
            return false;
        }

        /// <summary>
        /// Applies each outgoing link: it works out the length the successor would get through this
        /// task and keeps it if it is at least the successor's current best.
        /// </summary>
        private void colorSuccessors(string uid)
        {
            foreach (string nuid in successors[uid])
            {
                int myCpLen = cplen[uid];
                string linkType = toolUtils.linkType(uid, nuid);
                int lag = toolUtils.linkLag(uid, nuid);
                // For a link type not listed below, calc stays 0 and action stays append.
                int calc = 0;
                Actions action = Actions.append;

                #region set calc
                switch (linkType)
                {
                    case "FS":
                        // Example: cplen 480, successor duration 960, lag 0 gives 1440.
                        calc = myCpLen + getDuration(nuid) + lag;

                        if (cplen.ContainsKey(nuid) && calc < cplen[nuid])
                            continue;
                        break;
                    case "SS":
                        // This backs off this task's duration to reach its start, then adds the
                        // successor's duration; for example, 480 - 480 + 960 + 0 gives 960.
                        calc = myCpLen - getDuration(uid) + getDuration(nuid) + lag;

                        if (cplen.ContainsKey(nuid) && calc < cplen[nuid])
                            continue;
                        break;
                    case "FF":
                        // If the successor alone is longer than the chain plus lag, the chain
                        // restarts at the successor; for example, a duration of 960 against 480 +
                        // 0 gives 960 with a "0" reference.
                        if (getDuration(nuid) > myCpLen + lag)
                        {
                            calc = getDuration(nuid);

                            if (cplen.ContainsKey(nuid) && calc < cplen[nuid])
                                continue;
                            action = Actions.replace;
                        }
                        else
                        {
                            calc = myCpLen + lag;

                            if (cplen.ContainsKey(nuid) && calc < cplen[nuid])
                                continue;
                        }
                        break;
                    case "SF":
                        // The length up to this task's start, plus lag; the successor's own
                        // duration is not added.
                        calc = myCpLen - getDuration(uid) + lag;

                        if (cplen.ContainsKey(nuid) && calc < cplen[nuid])
                            continue;
                        break;
                }
                #endregion

                Task tsk = toolUtils.task(nuid);
                // A successor that finishes before the interval start is stored with length 0.
                // This happens after the comparison above has already passed.
                if (ProjectUtils.ParseProjectDate(useBaseline ? tsk.BaselineFinish : tsk.Finish) < userStart)
                {
                    calc = 0;
                }

                if (!cplen.ContainsKey(nuid)) // first time node is seen, easy to process
                {
                    cplen.Add(nuid, calc);
                    List<string> temp = new List<string>();
                    string replacer = action == Actions.append ? uid : "0";
                    temp.Add(replacer);
                    // A successor outside the interval gets a "0" reference, so buildPath stops
                    // walking there.
                    if (inUserRange(nuid))
                        cpref[nuid] = temp;
                    else
                    {
                        List<string> tempRef = new List<string>();
                        tempRef.Add("0");
                        cpref[nuid] = tempRef;
                    }

                    // The chain count is inherited from this task unless the chain restarts at the
                    // successor.
                    cpstats[nuid] = replacer == "0" ? 1 : cpstats[uid];
                }
                else if (calc >= cplen[nuid]) // see if we should replace the path
                {
                    // On a tie, the extra reference is added and the count is recomputed as a sum;
                    // for example, references [A, B] with counts 2 and 3 give 5.
                    if (!showOnePath && calc == cplen[nuid])
                    {
                        if (action == Actions.append)
                            if (inUserRange(nuid))
                                cpref[nuid].Add(uid);

                        if (action == Actions.replace)
                        {
                            cpref[nuid].Add("0");
                        }

                        long runningCPStatsValue = 0;
                        foreach (string cpref_uid in cpref[nuid])
                        {
                            runningCPStatsValue += cpref_uid == "0" ? 1 : cpstats[cpref_uid];

                        }
                        cpstats[nuid] = runningCPStatsValue;

                    }
                    else if (calc > cplen[nuid])
                    {
                        // A strictly longer chain replaces the references, but only for successors
                        // inside the interval; an out-of-range successor keeps its existing
                        // references.
                        cplen.Remove(nuid);
                        cplen.Add(nuid, calc);
                        string replacer = action == Actions.append ? uid : "0";
                        if (inUserRange(nuid))
                        {
                            cpref[nuid].Clear();
                            cpref[nuid].Add(replacer);
                        }
                        cpstats[nuid] = replacer == "0" ? 1 : cpstats[replacer];
                    }
                }
            }
        }

        public void debugTaskList(string name, List<Task> taskList)
        {
            foreach (Task t in taskList)
            {
            }
        }

        public int getDuration(string uid)
        {
            // Returns the task's duration clipped to the interval, using baseline fields when
            // useBaseline is set. If an exception occurs, the value read so far is returned: 0, or
            // the full duration.
            Task t = toolUtils.task(uid);
            int retval = 0;

            try
            {
                DateTime start = (DateTime)t.Start;
                DateTime finish = (DateTime)t.Finish;
                retval = (int)t.Duration;

                if (useBaseline)
                {
                    // Baseline fields override the current ones. An unset baseline makes the cast
                    // throw, which sends control to the catch.
                    start = (DateTime)t.BaselineStart;
                    finish = (DateTime)t.BaselineFinish;
                    retval = (int)t.BaselineDuration;
                }

                // if the task starts and ends in the range, dur is as reported
                if (start >= userStart && finish <= userFinish)
                {
                    return retval;
                }
                // if the task doesn't end in the range, dur is 0 (the task is not in range)
                else if (finish < userStart)
                {
                    return 0;
                }
                // if the task doesn't start in the range, dur is 0 (the task is not in range)
                else if (start > userFinish)
                {
                    return 0;
                }
                // if the task starts before start and finishes after finish, dur is the user's interval duration
                else if (start < userStart && finish > userFinish)
                {
                    return userDuration;
                }
                // if the task starts before start and finishes after start but before finish, dur is finish less uer start
                else if (start < userStart && finish <= userFinish)
                {
                    return calculateDuration(userStart, finish);
                }
                // if the task starts after start and ends after finish, dur is user finish less task start
                else if (start >= userStart && finish > userFinish)
                {
                    return calculateDuration(start, userFinish);
                }
            }
            catch (Exception ex)
            {
                log.WriteLogLine(LogType.Error, "Exception in getDuration(): ");
                log.WriteLogLine(LogType.Error, ex.Message);
                log.WriteLogLine(LogType.Error, ex.StackTrace);
            }
            return retval;
        }

        public int calcSmallestSlack()
        {
            // Finds the minimum toolUtils.slack over every task on every chain. Reading
            // CriticalPaths builds the chains if needed.
            smallestSlack = 100000;
            try
            {
                foreach (List<string> path in CriticalPaths)
                {
                    foreach (string uid in path)
                    {
                        int slack = toolUtils.slack(uid);
                        if (slack < smallestSlack)
                            smallestSlack = slack;
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLogLine(LogType.Error, "Exception in calcSmallestSlack: ");
                log.WriteLogLine(LogType.Error, ex.Message);
                log.WriteLogLine(LogType.Error, ex.StackTrace);
            }
            return smallestSlack;
        }

        public int slackOfTask(Task t)
        {
            // Returns 0 if the lookup throws, so a failure looks the same as zero slack.
            int retval = 0;
            try
            {
                retval = toolUtils.slack(t.UniqueID.ToString());
            }
            catch (Exception ex)
            {
                log.WriteLogLine(LogType.Error, "Exception in slackOfTask: ");
                log.WriteLogLine(LogType.Error, ex.Message);
                log.WriteLogLine(LogType.Error, ex.StackTrace);
            }
            return retval;
        }

        private int calculateDuration(DateTime start, DateTime finish)
        {
            // Converts a calendar span to working minutes by assuming 5 of every 7 days are
            // worked; for example, 7 days at 8 hours per day gives 7 * 5/7 * 8 * 60 = 2400. The
            // int cast truncates toward zero.
            long diff = finish.Ticks - start.Ticks;
            TimeSpan tspan = new TimeSpan(diff);
            double dur = tspan.TotalDays * (5.0 / 7.0) * project.HoursPerDay * 60;
            return (int)dur;
        }

        public List<Task> taskListFromPath(List<string> path)
        {
            // Maps a chain of uids to Task objects, keeping the same order.
            List<Task> result = new List<Task>();

            foreach (string uid in path)
            {
                result.Add(toolUtils.task(uid));
            }
            return result;
        }

        private void buildPath(string endNode)
        {
            // Walks cpref backwards from the end task, starting one list per reference, then
            // reverses each list so chains run from start to end. For example, cpref[E]=[C] and
            // cpref[C]=[A,B], with A and B referring to "0", gives [A,C,E] and [B,C,E].
            paths = new List<List<string>>();
            foreach (string pred in cpref[endNode])
            {
                List<string> n = new List<string>();
                n.Add(endNode);
                paths.Add(n);
                process(pred, n);
            }
            foreach (List<string> p in paths)
            {
                p.Reverse();
            }
        }

        private void process(string node, List<string> inList)
        {
            // Recursion stops at a "0" start marker or at a task outside the interval.
            if (node == "0" || !inUserRange(node))
                return;

            inList.Add(node);
            if (cpref[node].Count == 1)
            {
                process(cpref[node][0], inList);
            }
            else
            {
                // At a branch, each reference gets its own copy of the list so far. The original
                // list is then removed from paths, matched by reference because List does not
                // override Equals, since only the copies become complete chains.
                foreach (string cpref_uid in cpref[node])
                {
                    List<string> n = new List<string>(inList);
                    paths.Add(n);
                    process(cpref_uid, n);
                }
                paths.Remove(inList);
            }
        }

        private bool goodBaseline()
        {
            // verify the tasks have baseline values
            try
            {
                // Requires the project baseline start and finish, plus baseline start, finish and
                // duration on each counted task. It stops at the first missing value, with
                // calcError naming that task.
                DateTime bsTest = (DateTime)project.BaselineStart;
            }
            catch (Exception)
            {
                calcError = "Calculation cannot be performed for baseline values.\r\n";
                calcError += "The project baseline start date was not set.";
                return false;
            }
            try
            {
                DateTime bfTest = (DateTime)project.BaselineFinish;
            }
            catch (Exception)
            {
                calcError = "Calculation cannot be performed for baseline values.\r\n";
                calcError += "The project baseline finish date was not set.";
                return false;
            }
            foreach (Task mTask in project.Tasks)
            {
                if (mTask == null)
                    continue;

                // if it is a subproject, we can't calculate baseline critical path. 
                // there is a distinction between a task that is a subproject and 
                // a subproject summary task.
                if (mTask.Subproject.Length > 0)
                    continue;

                // eliminate summaries if the user wants to
                if (excludeSummaries && (bool)mTask.Summary)
                    continue;

                // verify it has the baseline values
                try
                {
                    DateTime bsTest = (DateTime)mTask.BaselineStart;
                    DateTime bfTest = (DateTime)mTask.BaselineFinish;
                    int bdTest = (int)mTask.BaselineDuration;
                }
                catch (Exception)
                {
                    calcError = "Calculation cannot be performed for baseline values.\r\n";
                    calcError += "At least one task is missing a baseline value.\r\n";
                    calcError += "Task: (uid = " + mTask.UniqueID + ") " + mTask.Name;
                    return false;
                }
            }
            return true;
        }

        // used to decide if a task should be included in the critical path (for interval critical path, the user can 
        // define a subtset of tasks to use
        private bool inUserRange(string uid)
        {
            // Returns true when the task overlaps the interval at all. It returns false when the
            // task lies wholly before or after the interval, or when a date cast throws.
            Task t = toolUtils.task(uid);
            try
            {
                DateTime start = (DateTime)t.Start;
                DateTime finish = (DateTime)t.Finish;

                if (useBaseline)
                {
                    start = (DateTime)t.BaselineStart;
                    finish = (DateTime)t.BaselineFinish;
                }

                // if the task starts and ends in the range, dur is as reported
                if (start >= userStart && finish <= userFinish)
                {
                    return true;
                }
                // if the task doesn't end in the range, dur is 0 (the task is not in range)
                else if (finish < userStart)
                {
                    return false;
                }
                // if the task doesn't start in the range, dur is 0 (the task is not in range)
                else if (start > userFinish)
                {
                    return false;
                }
                // if the task starts before start and finishes after finish, dur is the user's interval duration
                else if (start < userStart && finish > userFinish)
                {
                    return true;
                }
                // if the task starts before start and finishes after start but before finish, dur is finish less uer start
                else if (start < userStart && finish <= userFinish)
                {
                    return true;
                }
                // if the task starts after start and ends after finish, dur is user finish less task start
                else if (start >= userStart && finish > userFinish)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                log.WriteLogLine(LogType.Error, "Exception in inUserRange(): ");
                log.WriteLogLine(LogType.Error, ex.Message);
                log.WriteLogLine(LogType.Error, ex.StackTrace);
            }
            return false;
        }
    }

}
