// Stand-in for MS Project's project: a schedule file read from the plain XML form that
// README.md describes ("Schedule files"), with its tasks, filters and the view's rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.MSProject
{
    public class Project
    {
        private static readonly string[] projectDates = { "StatusDate", "Start", "Finish", "BaselineStart", "BaselineFinish" };

        private readonly List<Task> rows = new List<Task>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, Filter> Filters = new Dictionary<string, Filter>(StringComparer.OrdinalIgnoreCase);
        internal List<Task> Shown;
        internal List<Task> Selected;
        private readonly HashSet<int> uniqueIDs = new HashSet<int>();

        public Application Application { get; private set; }
        public string Name { get; private set; }
        public string FullName { get; private set; }
        public bool ReadOnly { get; private set; }
        public double HoursPerDay { get; private set; }
        internal string TaskProjectName { get { return Path.GetFileNameWithoutExtension(Name); } }

        public Tasks Tasks { get { return new Tasks(this, rows); } }
        public List TaskFilterList { get { return new List(Filters.Keys); } }
        public object StatusDate { get { return values["StatusDate"]; } }
        public object BaselineStart { get { return values["BaselineStart"]; } }
        public object BaselineFinish { get { return values["BaselineFinish"]; } }
        public object Duration { get { return values["Duration"]; } }
        public object BaselineDuration { get { return values["BaselineDuration"]; } }

        // Left out of the file, the project spans its tasks, as MS Project's project summary does.
        public object Start
        {
            get { return values["Start"] is DateTime ? values["Start"] : Span("Start", d => d.Min()); }
        }

        public object Finish
        {
            get { return values["Finish"] is DateTime ? values["Finish"] : Span("Finish", d => d.Max()); }
        }

        private object Span(string field, Func<IEnumerable<DateTime>, DateTime> pick)
        {
            List<DateTime> dates = rows.Where(t => t != null && t.Get(field) is DateTime).Select(t => (DateTime)t.Get(field)).ToList();
            return dates.Count == 0 ? (object)"NA" : pick(dates);
        }

        // Reads a schedule file; a file that is not one throws COMException, as MS Project reports it.
        internal static Project Load(Application application, string fileName, bool readOnly)
        {
            Project project = new Project { Application = application, FullName = Path.GetFullPath(fileName), ReadOnly = readOnly };
            XElement element = null;
            try
            {
                XElement root = XElement.Load(fileName, LoadOptions.SetLineInfo);
                if (root.Name.LocalName != "Project")
                {
                    throw new FormatException("the root element is not <Project>");
                }
                project.LoadAttributes(element = root);
                // MS Project offers many built-in task filters besides "All Tasks" (such as
                // "Critical" or "Milestones"); here TaskFilterList holds only "All Tasks" and the
                // filters that the file declares.
                project.Filters.Add("All Tasks", new Filter { ShowSummaryTasks = true });
                foreach (XElement child in root.Elements())
                {
                    element = child;
                    if (child.Name.LocalName == "Task")
                    {
                        project.rows.Add(project.LoadTask(child));
                    }
                    else if (child.Name.LocalName == "Filter")
                    {
                        project.Filters[(string)child.Attribute("Name") ?? ""] = Filter.Load(child);
                    }
                    else
                    {
                        throw new FormatException("unknown element <" + child.Name.LocalName + ">");
                    }
                }
            }
            catch (Exception e)
            {
                if (!(e is FormatException || e is OverflowException || e is System.Xml.XmlException || e is IOException || e is UnauthorizedAccessException))
                {
                    throw;
                }
                int line = element == null ? 0 : ((System.Xml.IXmlLineInfo)element).LineNumber;
                throw new COMException(fileName + (line > 0 ? ", line " + line : "") + ": " + e.Message, Application.Failed);
            }
            project.Renumber();
            project.Shown = project.rows.Where(t => t != null).ToList();
            project.Selected = project.Shown.Take(1).ToList();
            return project;
        }

        private void LoadAttributes(XElement root)
        {
            Name = Path.GetFileName(FullName);
            HoursPerDay = 8;
            foreach (string date in projectDates)
            {
                values[date] = "NA";
            }
            values["Duration"] = values["BaselineDuration"] = 0;
            foreach (XAttribute attribute in root.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (name == "Name")
                {
                    Name = attribute.Value;
                }
                else if (name == "HoursPerDay")
                {
                    HoursPerDay = (double)Task.Parse(Task.Kind.Number, attribute.Value);
                }
                else if (name == "MinutesPerDay")
                {
                    HoursPerDay = (double)Task.Parse(Task.Kind.Number, attribute.Value) / 60;
                }
                else if (projectDates.Contains(name))
                {
                    values[name] = Task.Parse(Task.Kind.Date, attribute.Value);
                }
                else if (name == "Duration" || name == "BaselineDuration")
                {
                    values[name] = Task.Parse(Task.Kind.Minutes, attribute.Value);
                }
                else
                {
                    throw new FormatException("unknown project attribute '" + name + "'");
                }
            }
        }

        // A <Task> without UniqueID is a blank row: it takes an ID and reads as null.
        private Task LoadTask(XElement element)
        {
            if (element.Attribute("UniqueID") == null)
            {
                if (element.HasAttributes)
                {
                    throw new FormatException("a task needs a UniqueID");
                }
                return null;
            }
            Task task = new Task(this);
            foreach (XAttribute attribute in element.Attributes())
            {
                task.Load(attribute.Name.LocalName, attribute.Value);
            }
            if (!uniqueIDs.Add(task.UniqueID))
            {
                throw new FormatException("UniqueID " + task.UniqueID + " is used twice");
            }
            return task;
        }

        private void Renumber()
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i] != null)
                {
                    rows[i].id = i + 1;
                }
            }
        }

        // A new task goes at the end, one day long (as MS Project makes it) from the project start.
        internal Task AddTask(object name)
        {
            Task task = new Task(this);
            task.Load("UniqueID", (rows.Where(t => t != null).Select(t => t.UniqueID).DefaultIfEmpty(0).Max() + 1).ToString());
            task.Load("Name", Convert.ToString(name));
            rows.Add(task);
            Renumber();
            // MS Project marks a new task's one-day duration as estimated (shown as "1 day?");
            // this stub keeps no such mark, so only the number of minutes is set.
            task.Duration = (int)Math.Round(HoursPerDay * 60);
            return task;
        }

        internal void DeleteTask(Task task)
        {
            rows.Remove(task);
            // In MS Project, deleting a summary task also deletes its subtasks; here the row is
            // removed alone, and the rows that were under it stay in the list.
            Shown.Remove(task);
            Selected.Remove(task);
            Renumber();
        }

        // Applies a filter to the view: its rows become the matching tasks, and they are selected.
        internal void Apply(Filter filter)
        {
            HashSet<Task> matching = new HashSet<Task>(rows.Where(t => t != null && filter.Matches(t)));
            if (filter.ShowSummaryTasks)
            {
                List<Task> outline = new List<Task>();
                foreach (Task task in rows.Where(t => t != null))
                {
                    int level = Level(task);
                    outline.RemoveAll(t => Level(t) >= level);
                    if (matching.Contains(task))
                    {
                        matching.UnionWith(outline);
                    }
                    outline.Add(task);
                }
            }
            Shown = rows.Where(matching.Contains).ToList();
            Selected = Shown.ToList();
        }

        private static int Level(Task task)
        {
            return Math.Max(1, (int)task.Get("OutlineLevel"));
        }
    }

    public class Tasks : IEnumerable
    {
        private readonly Project project;
        private readonly List<Task> rows;

        internal Tasks(Project project, List<Task> rows)
        {
            this.project = project;
            this.rows = rows;
        }

        public int Count { get { return rows.Count; } }

        /// <summary>
        /// The Before argument is ignored here, so a new task always goes after the last row, while
        /// MS Project inserts it at the row position that Before gives.
        /// </summary>
        public Task Add(object Name, object Before)
        {
            return project.AddTask(Name);
        }

        public IEnumerator GetEnumerator()
        {
            return rows.ToList().GetEnumerator();
        }
    }

    public class Selection
    {
        internal Selection(Tasks tasks)
        {
            Tasks = tasks;
        }

        public Tasks Tasks { get; private set; }
    }

    public class List : IEnumerable
    {
        private readonly List<string> items;

        internal List(IEnumerable<string> items)
        {
            this.items = items.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
