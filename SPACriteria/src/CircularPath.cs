/*
 * Finds one dependency loop in a task list by depth-first search. calculatePath takes every task
 * with an empty subproject and no predecessors as a start, and surf walks successors from each
 * one, carrying the chain of tasks visited so far. Meeting a task already in that chain stops the
 * whole search, and trim cuts the chain down to the loop that ThePath returns. Successor lists
 * come from a map that GetSuccessors builds once per instance from each task's Successors text.
 * Only loops reachable from such a start task are visited.
 */
using System;
using System.Collections.Generic;
using SAL;

namespace SPACriteria
{
	class CircularPath
	{
		/// <summary>
		/// Keyed by UniqueID. A task with empty Successors text has no entry, and surf treats it as
		/// a dead end.
		/// </summary>
		private Dictionary<string, List<IBelrovelTask>> successors;

		/// <summary>
		/// Keyed by project, a backslash and the task ID, which is the same form buildSuccessors
		/// turns successor references into before looking them up.
		/// </summary>
		private Dictionary<string, IBelrovelTask> taskDict;
		private List<IBelrovelTask> tasks;
        /// <summary>
        /// Once set, every pending and later surf call returns at once, so only the first loop
        /// found is kept.
        /// </summary>
        private bool found_loop = false;

        private List<IBelrovelTask> thePath = new List<IBelrovelTask>();
        public List<IBelrovelTask> ThePath
        {
            get { return thePath; }
        }

	    public bool calculatePath(List<IBelrovelTask> tasks)
	    {
		    doCalculation(tasks);

		    return found_loop;
	    }

	    private void doCalculation(List<IBelrovelTask> tasks)
	    {
            this.tasks = tasks;

		    List<IBelrovelTask> all_starts = new List<IBelrovelTask>();
		    foreach(IBelrovelTask t in tasks)
		    {
                if (t != null)
                {
                    string sub = t.Subproject;
                    // A null Subproject also keeps the task out of the start set.
                    if (sub != null && sub.Length <= 0)
                    {
                        if (t.Predecessors == null || t.Predecessors == "")
                        {
                            all_starts.Add(t);
                        }
                    }
                }
		    }

		    foreach(IBelrovelTask start_task in all_starts)
		    {
			    if (found_loop)
			    {
				    return;
			    }

			    surf(tasks, start_task, new List<IBelrovelTask>());
		    }

	    }

	    public void surf(List<IBelrovelTask> tasks, IBelrovelTask t, List<IBelrovelTask> cp_in)
	    {
		    if (found_loop)
		    {
			    return;
		    }

		    // create copy of incoming list to send to successors
		    List<IBelrovelTask> cp_local = new List<IBelrovelTask>(cp_in);

		    // cheeck ir already in list
		    foreach(IBelrovelTask t_in in cp_in)
		    {
			    if (t_in.UniqueID == t.UniqueID)
			    {
				    found_loop = true;

					// Adding t again makes the repeated task appear at both ends of the path. For
					// a chain A, B, C that reaches B again, the list becomes A, B, C, B and trim
					// returns B, C, B.
					cp_in.Add(t);
					thePath = trim(cp_in, t);

				    return;
			    }
		    }

		    // cp_local is a fresh copy, so sibling branches each see only their own ancestors and
		    // not tasks visited on other branches.
		    cp_local.Add(t);
		    // get successors
		    List<IBelrovelTask> suc = GetSuccessors(tasks, t);
		    if (suc != null)
		    {
			    foreach(IBelrovelTask t_suc in suc)
			    {	
				    surf(tasks, t_suc, cp_local);
			    }
		    }
	    }

	    public void debugTaskList(string name, List<IBelrovelTask> taskList)
	    {
	    }

	    /// <summary>
	    /// Returns the elements from the first one whose UniqueID matches the task's through to the
	    /// end of the list, or an empty list when none matches.
	    /// </summary>
	    public List<IBelrovelTask> trim(List<IBelrovelTask> list, IBelrovelTask task)
	    {
		    bool found = false;
		    List<IBelrovelTask> ret_list = new List<IBelrovelTask>();
            foreach (IBelrovelTask t in list)
		    {
			    if (found)
			    {
				    ret_list.Add(t);
			    }
			    else
			    {
				    if (task.UniqueID == t.UniqueID)
				    {
					    found = true;
					    ret_list.Add(t);
				    }
			    }
		    }

		    return ret_list;

	    }

	    public List<IBelrovelTask> GetSuccessors(List<IBelrovelTask> tasks, IBelrovelTask task)
	    {
		    // Built lazily on the first call and reused afterwards, even if a later call passes a
		    // different list.
		    if (successors == null)
		    {
			    buildSuccessors(tasks);
		    }

		    if (!successors.ContainsKey(task.UniqueID))
		    {
			    return null;
		    }
		    return successors[task.UniqueID];
	    }

	    private void buildSuccessors(List<IBelrovelTask> tasks)
	    {
		    taskDict = new Dictionary<string, IBelrovelTask>();
		    successors = new Dictionary<string, List<IBelrovelTask>>();

            foreach (IBelrovelTask t in tasks)
		    {
                // Subproject tasks and external tasks get no key, so links to them are dropped
                // below and the search never enters them.
                if (t != null && t.Subproject.Length <= 0 && !t.ExternalTask)
                {
			        taskDict.Add(t.Project + "\\" + t.ID, t);
                }
		    }

            foreach (IBelrovelTask t in tasks)
		    {
                if (t != null && t.Subproject.Length <= 0)
                {
				    if (t.Successors.Length != 0)
				    {
					    List<IBelrovelTask> succ_list = new List<IBelrovelTask>();
					    char[] comma = new char[]{','};
					    string[] succ = t.Successors.Split(comma);
                        foreach (string s in succ)
					    {
						    // the task number alone, without a link type or lag such as "FS+2 days"
						    string tag = SPACommon.TaskDependencyHelper.trimDep(s);
						    // A reference without a backslash points inside the same project, so
						    // the task's own project is prefixed to match the taskDict keys.
						    if (!s.Contains(@"\"))
						    {
							    tag = t.Project + @"\" + tag;
						    }
						    else if (s.Contains(@"\"))
						    {
							    tag = convertSuccessor(tag);
						    }

						    // References that match no key are skipped silently.
						    if (taskDict.ContainsKey(tag))
						    {
							    succ_list.Add(taskDict[tag]);
						    }
					    }

					    // Only tasks with non-empty Successors get an entry. Unique IDs must be
					    // distinct among these tasks, since Dictionary.Add throws on a repeated
					    // key.
					    successors.Add(t.UniqueID, succ_list);
				    }
                }
		    }

	    }

	    /// <summary>
	    /// Keeps the last segment and the segment before it with its last four characters cut off,
	    /// so "x\abcdefg\12" becomes "abc\12". It expects at least two segments and a second-last
	    /// segment of four or more characters.
	    /// </summary>
	    private static string convertSuccessor(string tag)
	    {
		    // uniqueid\FS
		    char[] slash = new char[]{'\\'};
		    string[] parts = tag.Split(slash);
		    int size = parts.Length;
		    string head = parts[size - 2];
		    string newHead = head.Substring(0, head.Length - 4);

		    // str=src\source.mpp.name
		    string ret_str = newHead + @"\" + parts[size - 1];
		    return ret_str;	
	    }

	}
}
