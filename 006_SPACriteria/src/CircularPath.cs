using System;
using System.Collections.Generic;
using MSProject = Microsoft.Office.Interop.MSProject;

namespace SPACriteria
{
	class CircularPath
	{
		private Dictionary<int, List<MSProject.Task>> successors;

		private Dictionary<string, MSProject.Task> taskDict;
		private MSProject.Tasks tasks;
        private bool found_loop = false;

        private List<MSProject.Task> thePath = new List<MSProject.Task>();
        public List<MSProject.Task> ThePath
        {
            get { return thePath; }
        }

	    public bool calculatePath(MSProject.Project project)
	    {
		    doCalculation(project);

		    return found_loop;
	    }

	    private void doCalculation(MSProject.Project project)
	    {
            tasks = project.Tasks;

		    List<MSProject.Task> all_starts = new List<MSProject.Task>();
		    foreach(MSProject.Task t in tasks)
		    {
                if (t != null)
                {
                    string sub = t.Subproject;
                    if (sub != null && sub.Length <= 0)
                    {
                        if (t.Predecessors == null || t.Predecessors == "")
                        {
                            all_starts.Add(t);
                        }
                    }
                }
		    }

		    foreach(MSProject.Task start_task in all_starts)
		    {
			    if (found_loop)
			    {
				    return;
			    }

			    surf(project, start_task, new List<MSProject.Task>());
		    }

	    }

	    public void surf(MSProject.Project project, MSProject.Task t, List<MSProject.Task> cp_in)
	    {
		    if (found_loop)
		    {
			    return;
		    }

		    // create copy of incoming list to send to successors
		    List<MSProject.Task> cp_local = new List<MSProject.Task>(cp_in);

		    // cheeck ir already in list
		    foreach(MSProject.Task t_in in cp_in)
		    {
			    if (t_in.UniqueID == t.UniqueID)
			    {
				    found_loop = true;

					cp_in.Add(t);
					thePath = trim(cp_in, t);

				    return;
			    }
		    }

		    cp_local.Add(t);
		    // get successors
		    List<MSProject.Task> suc = GetSuccessors(project, t);
		    if (suc != null)
		    {
			    foreach(MSProject.Task t_suc in suc)
			    {	
				    surf(project, t_suc, cp_local);
			    }
		    }
	    }

	    public void debugTaskList(string name, List<MSProject.Task> taskList)
	    {
	    }

	    public List<MSProject.Task> trim(List<MSProject.Task> list, MSProject.Task task)
	    {
		    bool found = false;
		    List<MSProject.Task> ret_list = new List<MSProject.Task>();
            foreach (MSProject.Task t in list)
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

	    public List<MSProject.Task> GetSuccessors(MSProject.Project project, MSProject.Task task)
	    {
		    if (successors == null)
		    {
			    buildSuccessors(project);
		    }

		    if (!successors.ContainsKey(task.UniqueID))
		    {
			    return null;
		    }
		    return successors[task.UniqueID];
	    }

	    private void buildSuccessors(MSProject.Project project)
	    {
		    taskDict = new Dictionary<string, MSProject.Task>();
		    successors = new Dictionary<int, List<MSProject.Task>>();

		    MSProject.Tasks tasks = project.Tasks;

            foreach (MSProject.Task t in tasks)
		    {
                if (t != null && t.Subproject.Length <= 0 && !(bool)t.ExternalTask)
                {
			        taskDict.Add(t.Project + "\\" + t.ID, t);
                }
		    }

            foreach (MSProject.Task t in tasks)
		    {
                if (t != null && t.Subproject.Length <= 0)
                {
				    if (t.Successors.Length != 0)
				    {
					    List<MSProject.Task> succ_list = new List<MSProject.Task>();
					    char[] comma = new char[]{','};
					    string[] succ = t.Successors.Split(comma);
                        foreach (string s in succ)
					    {
						    string tag = s;
						    if (!s.Contains(@"\"))
						    {
							    tag = t.Project + @"\" + tag;
						    }
						    else if (s.Contains(@"\"))
						    {
							    tag = convertSuccessor(s);
						    }

						    if (taskDict.ContainsKey(tag))
						    {
							    succ_list.Add(taskDict[tag]);
						    }
					    }

					    successors.Add(t.UniqueID, succ_list);
				    }
                }
		    }

	    }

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
