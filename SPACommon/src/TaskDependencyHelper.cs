/*
 * Turns the Successors text of each task into link maps keyed by task UniqueID. BuildSuccessors
 * first maps each Project\ID pair to a UniqueID. It then parses every successor entry into a
 * target reference, a link type and a lag, keeping only the targets found in that map.
 * BuildPredecessors inverts the result. Both maps are built on the first read of Successors or
 * Predecessors and then cached. TaskLinkTypes and the lag table are filled only during that build,
 * so getTaskRelationship returns None for every pair until one of those properties has been read.
 */
using System;
using System.Collections.Generic;
using SAL;

namespace SPACommon
{
    public class TaskDependencyHelper
    {
        #region fields
        /// <summary>
        /// Lag of each resolved link, keyed fromUID/toUID. Hours count 60 and minutes count 1, so
        /// values are in minutes, with a day worth dayDuration.
        /// </summary>
        private Dictionary<string, double> linkLagTable;
        private Dictionary<string, List<string>> successors;
        private Dictionary<string, List<string>> predecessors;
        private Dictionary<string, TaskRelationship> taskLinkTypes;
        private List<IBelrovelTask> tasks = null;
        /// <summary>
        /// Multiplier for day lags; a week counts as five of these.
        /// </summary>
        private double dayDuration;
        #endregion

        #region public properties
        /// <summary>
        /// Returns list of successors for each BelrovelTask
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<string>> Successors
        {
            get
            {
                if (successors == null)
                {
                    BuildSuccessors();
                }

                return successors;
            }
        }

        /// <summary>
        /// Returns list of predecessors for each BelrovelTask
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<string>> Predecessors
        {
            get
            {
                if (predecessors == null)
                {
                    BuildPredecessors();
                }

                return predecessors;
            }
        }

        /// <summary>
        /// Keyed fromUID/toUID like the lag table, and created empty if read before BuildSuccessors
        /// runs.
        /// </summary>
        public Dictionary<string, TaskRelationship> TaskLinkTypes
        {
            get
            {
                if (taskLinkTypes == null)
                {
                    taskLinkTypes = new Dictionary<string, TaskRelationship>();
                }

                return taskLinkTypes;
            }
        }
        #endregion

        #region construction
        public TaskDependencyHelper(List<IBelrovelTask> tasks, double dayDuration)
        {
            this.tasks = tasks;
            this.dayDuration = dayDuration;
            linkLagTable = new Dictionary<string, double>();
        }
        #endregion

        #region private methods
        private void BuildSuccessors()
        {
            string[] successorArray;
            // First pass: maps Project\ID to the task's UniqueID so that successor references,
            // which name tasks by ID, can be resolved. Null tasks, tasks with a non-empty
            // Subproject and external tasks are left out. For a repeated Project\ID, the first
            // task wins.
            Dictionary<string, string> ids = new Dictionary<string, string>();
            successors = new Dictionary<string, List<string>>();

            foreach (IBelrovelTask task in tasks)
            {
                if (task == null)
                    continue;
                if (task.Subproject.Length > 0 || task.ExternalTask)
                    continue;
                if (ids.ContainsKey(task.Project + "\\" + task.ID))
                {
                    continue;
                }
                ids.Add(task.Project + "\\" + task.ID, task.UniqueID.ToString());
            }

            // Second pass: external tasks still get their own successor list here. Because they
            // are absent from the ID map, they can never appear as a target.
            foreach (IBelrovelTask task in tasks)
            {
                if (task == null)
                    continue;
                if (task.Subproject.Length > 0 || (task.ExternalTask && task.Subproject.Length > 0))
                    continue;
                // A UniqueID that has already been handled is skipped, which also keeps the Add
                // calls on the link tables from meeting a duplicate key.
                if (successors.ContainsKey(task.UniqueID))
                    continue;
                List<string> newSuccessors = new List<string>();
                if (task.Successors.Length > 0)
                {
                    // Entries are comma-separated. Each is an ID or a path ending in an ID,
                    // followed by an optional link type and lag, as in 12SS+3 days.
                    successorArray = task.Successors.Split(',');

                    foreach (string successor in successorArray)
                    {
                        TaskRelationship linkType;
                        string sLinkType = getLinkType(successor);
                        switch (sLinkType)
                        {
                            case "FS":
                                linkType = TaskRelationship.FinishToStart;
                                break;
                            case "FF":
                                linkType = TaskRelationship.FinishToFinish;
                                break;
                            case "SS":
                                linkType = TaskRelationship.StartToStart;
                                break;
                            case "SF":
                                linkType = TaskRelationship.StartToFinish;
                                break;
                            // An unrecognized code is stored as None, and the link is still
                            // recorded.
                            default:
                                linkType = TaskRelationship.None;
                                break;
                        }

                        bool percent = false;
                        double lag = getLinkLag(successor, out percent);
                        if (percent)
                        {
                            // A percentage lag is a share of this task's Duration: 50% on a task
                            // with Duration 480 gives 240.
                            lag = (task.Duration * (lag / 100));
                        }

                        string sTrimmedDependency = trimDep(successor);

                        // A bare ID refers to a task in this task's own project, so the project is
                        // prefixed to match the Project\ID keys of the ID map.
                        if (!sTrimmedDependency.Contains(@"\"))
                        {
                            sTrimmedDependency = task.Project + @"\" + sTrimmedDependency;
                        }
                        else if (successor.Contains(@"\"))
                        {
                            // A path reference is cut down to its file name and ID, so
                            // A\Plan.dat\7 becomes Plan\7.
                            sTrimmedDependency = ConvertSuccessor(sTrimmedDependency);
                        }

                        // References that match no known task are dropped without any record.
                        if (ids.ContainsKey(sTrimmedDependency))
                        {
                            // A target listed twice for the same task is kept once, with the type
                            // and lag of its first entry.
                            if (newSuccessors.Contains(ids[sTrimmedDependency]))
                            {
                                continue;
                            }

                            string key = ids[sTrimmedDependency];

                            this.TaskLinkTypes.Add(task.UniqueID + "/" + key, linkType);
                            this.linkLagTable.Add(task.UniqueID + "/" + key, lag);
                            newSuccessors.Add(ids[sTrimmedDependency]);
                        }
                    }
                }

                // Every processed task gets an entry, which is empty when it has no resolvable
                // successors.
                successors.Add(task.UniqueID, newSuccessors);
            }
        }

        /// <summary>
        /// Looks up the type recorded for the link from fromUID to toUID. Pairs with no recorded
        /// link, reversed pairs included, give None.
        /// </summary>
        public TaskRelationship getTaskRelationship(string fromUID, string toUID)
        {
            string key = fromUID + "/" + toUID;

            if (this.TaskLinkTypes.ContainsKey(key))
            {
                return this.TaskLinkTypes[key];
            }
            else
            {
                return TaskRelationship.None;
            }
        }

        /// <summary>
        /// Keeps the last two backslash-separated parts and removes the final four characters of
        /// the first of them, so C:\a\Plan.dat\12 gives Plan\12. It needs at least two parts and a
        /// file segment of four or more characters.
        /// </summary>
        private static string ConvertSuccessor(string tag)
        {
            char[] fileSeperator = new char[] { '\\' };
            string[] tagArray;

            tagArray = tag.Split(fileSeperator);
            int lastIndex = tagArray.Length;
            string projectFileName = tagArray[lastIndex - 2];
            string projectString = projectFileName.Substring(0, projectFileName.Length - 4);

            return projectString + @"\" + tagArray[lastIndex - 1];
        }

        /// <summary>
        /// Use successor list to build a predecessor list
        /// </summary>
        private void BuildPredecessors()
        {
            // Tasks with no predecessors get no key at all rather than an empty list, so a lookup
            // must check ContainsKey first.
            predecessors = new Dictionary<string, List<string>>();

            if (successors == null)
            {
                BuildSuccessors();
            }

            foreach (string taskUID in successors.Keys)
            {
                List<string> taskSuccessors = successors[taskUID];

                foreach (string successor in taskSuccessors)
                {
                    if (predecessors.ContainsKey(successor))
                    {
                        List<string> pred = predecessors[successor];
                        pred.Add(taskUID);
                    }
                    else
                    {
                        List<string> pred = new List<string>();
                        pred.Add(taskUID);

                        predecessors.Add(successor, pred);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the two-letter type code written before the lag, or FS when the ID ends in a
        /// digit with no code. For example, 12SS+3 days gives SS, since the character before the
        /// plus is S, and 12 gives FS.
        /// </summary>
        private static string getLinkType(string tag)
        {
            // Searches start after the last backslash, so signs inside a path are not taken for a
            // lag.
            int iStart = 0;
            int iLBS = tag.LastIndexOf('\\');

            if (iLBS >= 0)
            {
                iStart = iLBS + 1;
            }

            int iEnd = tag.Length - 1;

            int iPlus = tag.IndexOf('+', iStart);
            if (iPlus >= 0)
            {
                iEnd = iPlus - 1;
            }

            // If both signs appear, the minus position wins.
            int iMinus = tag.IndexOf('-', iStart);
            if (iMinus >= 0)
            {
                iEnd = iMinus - 1;
            }

            if (Char.IsNumber(tag[iEnd]))
            {
                return "FS";
            }
            else
            {
                return tag.Substring(iEnd - 1, 2);
            }
        }

        /// <summary>
        /// Returns the lag with its sign, scaled by its unit. For example, +3 days gives 3 times
        /// dayDuration, -2 hrs gives -120, and +50% gives 50 with percent set to true.
        /// </summary>
        private double getLinkLag(string tag, out bool percent)
        {
            int iStart = 0;
            percent = false;


            int iLBS = tag.LastIndexOf('\\');
            if (iLBS >= 0)
            {
                iStart = iLBS + 1;
            }

            int iEnd = tag.Length;

            int iPlus = tag.IndexOf('+', iStart);
            if (iPlus >= 0)
            {
                iStart = iPlus;
            }

            // The minus search starts from the plus, so the substring taken below begins at
            // whichever sign is found, with the sign included.
            int iMinus = tag.IndexOf('-', iStart);
            if (iMinus >= 0)
            {
                iStart = iMinus;
            }

            // guess there is no link lag between they two task
            if (iPlus < 0 && iMinus < 0)
            {
                return 0;
            }

            tag = tag.Substring(iStart);

            int lagSplit = tag.IndexOf(' ');
            int percentSplit = tag.IndexOf('%');
            string lagNum = "";
            string lagUnit = "";

            // A space separates the number from the unit; failing that, a percent sign marks a
            // percentage. With neither, as in +2d, the number stays empty and the lag comes out as
            // 0.
            if (lagSplit > -1)
            { // has a type(s)
                lagNum = tag.Substring(0, lagSplit);
                lagUnit = tag.Substring(lagSplit + 1);
            }
            else if (percentSplit > -1)
            {
                lagNum = tag.Substring(0, percentSplit);
                lagUnit = tag.Substring(percentSplit);
                percent = true;
            }

            // Units not listed leave the multiplier at 0, so their lag is 0.
            double multiplier = 0;
            switch (lagUnit)
            {
                case "hr":
                case "hrs":
                    multiplier = 60;
                    break;
                case "min":
                case "mins":
                    multiplier = 1;
                    break;
                case "day":
                case "days":
                case "edays":
                    multiplier = dayDuration;
                    break;
                case "wk":
                case "wks":
                    multiplier = dayDuration * 5;
                    break;
                case "%":
                    multiplier = 1;
                    break;
                default:
                    break;
            }

            double lagnum = 0;
            // double.Parse accepts the leading sign and uses the current culture's number format.
            // Any parse failure leaves the lag at 0.
            try
            {
                lagnum = double.Parse(lagNum);
            }
            catch (Exception)
            {
            }

            return (lagnum * multiplier);
        }

        /// <summary>
        /// Strips the lag and then any trailing letters, leaving the reference up to its last
        /// digit: C:\a\Plan.dat\12SS+3 days gives C:\a\Plan.dat\12.
        /// </summary>
        public static string trimDep(string tag)
        {
            int iStart = 0;
            int iLBS = tag.LastIndexOf('\\');
            if (iLBS >= 0)
            {
                iStart = iLBS + 1;
            }

            int iEnd = tag.Length - 1;

            int iPlus = tag.IndexOf('+', iStart);
            if (iPlus >= 0)
            {
                iEnd = iPlus - 1;
            }

            int iMinus = tag.IndexOf('-', iStart);
            if (iMinus >= 0)
            {
                iEnd = iMinus - 1;
            }

            // Steps back over link-type letters such as SS until a digit is reached.
            while (!Char.IsNumber(tag[iEnd]))
            {
                iEnd--;
            }

            return tag.Substring(0, iEnd + 1);
        }
        #endregion
    }
}
