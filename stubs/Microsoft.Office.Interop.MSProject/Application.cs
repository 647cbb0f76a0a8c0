// Stand-in for MS Project's application object: opens schedule files (README, "Schedule files"),
// keeps filters and applies them to the active project's view, with no scheduling engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.MSProject
{
    public interface _MSProject
    {
        Project ActiveProject { get; }
        Selection ActiveSelection { get; }
        PjCalculation Calculation { get; }
        void FileOpen(object Name, object ReadOnly, params object[] options);
        void FilterEdit(string Name, bool TaskFilter, bool Create, bool OverwriteExisting, bool Parenthesis, string NewName,
            string FieldName, string NewFieldName, string Test, object Value, string Operation, bool ShowInMenu, bool ShowSummaryTasks);
        void FilterApply(string Name, bool Highlight, string Value1, string Value2);
        void ViewApply(object Name, params object[] options);
        void SelectAll();
        void OutlineShowAllTasks();
        void OptionsCalculation(object Automatic, params object[] options);
        void About();
    }

    public class Application : _MSProject
    {
        internal const int Failed = -2147467259;
        private readonly List<Project> projects = new List<Project>();

        public Project ActiveProject { get; private set; }
        public PjCalculation Calculation { get; private set; }

        public Application()
        {
            Calculation = PjCalculation.pjAutomatic;
        }

        public Selection ActiveSelection
        {
            get { return ActiveProject == null ? null : new Selection(ActiveProject.Selected.Count == 0 ? null : new Tasks(ActiveProject, ActiveProject.Selected)); }
        }

        // Opens a schedule file, or activates it when it is open already; the rest of the options are not used here.
        public void FileOpen(object Name, object ReadOnly, params object[] options)
        {
            if (!File.Exists(Convert.ToString(Name)))
            {
                throw new COMException("The file " + Name + " was not found.", Failed);
            }
            string fullName = Path.GetFullPath(Convert.ToString(Name));
            Project project = projects.FirstOrDefault(p => p.FullName == fullName);
            if (project == null)
            {
                project = Project.Load(this, fullName, ReadOnly is bool && (bool)ReadOnly);
                projects.Add(project);
            }
            ActiveProject = project;
        }

        // Creates a filter of the active project, or adds a test to one (joined by Operation).
        // The test is on FieldName, or on NewFieldName when FieldName is empty.
        public void FilterEdit(string Name, bool TaskFilter, bool Create, bool OverwriteExisting, bool Parenthesis, string NewName,
            string FieldName, string NewFieldName, string Test, object Value, string Operation, bool ShowInMenu, bool ShowSummaryTasks)
        {
            Project project = Active();
            Filter filter;
            bool exists = project.Filters.TryGetValue(Name, out filter);
            if (Create ? exists && !OverwriteExisting : !exists)
            {
                throw new COMException(Create ? "The filter " + Name + " exists already." : "The filter " + Name + " does not exist.", Failed);
            }
            if (Create)
            {
                filter = new Filter();
            }
            try
            {
                // TaskFilter, Parenthesis, NewName and ShowInMenu are ignored here, unlike in
                // Project: every filter is a task filter, tests are never grouped in parentheses,
                // and a filter is never renamed or put on a menu.
                filter.Add(string.IsNullOrEmpty(FieldName) ? NewFieldName : FieldName, Test, Convert.ToString(Value, CultureInfo.InvariantCulture), Create ? "" : Operation);
            }
            catch (FormatException e)
            {
                throw new COMException(e.Message, Failed);
            }
            filter.ShowSummaryTasks = ShowSummaryTasks;
            project.Filters[Name] = filter;
        }

        public void FilterApply(string Name, bool Highlight, string Value1, string Value2)
        {
            Project project = Active();
            Filter filter;
            if (!project.Filters.TryGetValue(Name, out filter))
            {
                throw new COMException("The filter " + Name + " does not exist.", Failed);
            }
            // Highlight, Value1 and Value2 are ignored; in Project, Highlight true marks the
            // matching tasks and leaves the others shown.
            project.Apply(filter);
        }

        public void SelectAll()
        {
            if (ActiveProject != null)
            {
                ActiveProject.Selected = ActiveProject.Shown.ToList();
            }
        }

        // Views and outline display have no meaning here: these do nothing.
        public void ViewApply(object Name, params object[] options)
        {
        }

        public void OutlineShowAllTasks()
        {
        }

        /// <summary>
        /// Shows nothing here, where Project opens its About box.
        /// </summary>
        public void About()
        {
        }

        public void OptionsCalculation(object Automatic, params object[] options)
        {
            if (Automatic is bool)
            {
                Calculation = (bool)Automatic ? PjCalculation.pjAutomatic : PjCalculation.pjManual;
            }
        }

        private Project Active()
        {
            if (ActiveProject == null)
            {
                throw new COMException("No project is open.", Failed);
            }
            return ActiveProject;
        }
    }

    // A task filter: tests on task fields joined by And/Or, read from left to right.
    internal class Filter
    {
        private static readonly string[] tests = { "equals", "does not equal", "is greater than", "is greater than or equal to",
            "is less than", "is less than or equal to", "contains", "does not contain" };

        private readonly List<object[]> criteria = new List<object[]>();
        public bool ShowSummaryTasks;

        internal static Filter Load(XElement element)
        {
            Filter filter = new Filter { ShowSummaryTasks = (bool)Task.Parse(Task.Kind.Flag, (string)element.Attribute("ShowSummaryTasks") ?? "") };
            foreach (XElement criterion in element.Elements())
            {
                if (criterion.Name.LocalName != "Criterion")
                {
                    throw new FormatException("unknown element <" + criterion.Name.LocalName + "> in a filter");
                }
                filter.Add((string)criterion.Attribute("Field") ?? "", (string)criterion.Attribute("Test") ?? "equals",
                    (string)criterion.Attribute("Value") ?? "", filter.criteria.Count == 0 ? "" : (string)criterion.Attribute("Operation") ?? "And");
            }
            return filter;
        }

        // A test on a field: the value is read as the field's kind of value (text for "contains").
        internal void Add(string field, string test, string value, string operation)
        {
            Task.Kind kind = Task.Kind.Integer;
            field = field.Replace(" ", "");
            test = test.ToLowerInvariant();
            operation = operation.ToLowerInvariant();
            if (!field.Equals("ID", StringComparison.OrdinalIgnoreCase) && !Task.Fields.TryGetValue(field, out kind))
            {
                throw new FormatException("unknown field '" + field + "' in a filter");
            }
            if (!tests.Contains(test))
            {
                throw new FormatException("unknown filter test '" + test + "'");
            }
            if (criteria.Count > 0 && operation != "and" && operation != "or")
            {
                throw new FormatException("unknown filter operation '" + operation + "'");
            }
            criteria.Add(new object[] { field, test, test.Contains("contain") ? value : Task.Parse(kind, value), operation });
        }

        internal bool Matches(Task task)
        {
            bool result = true;
            foreach (object[] criterion in criteria)
            {
                bool match = Test(task.Get((string)criterion[0]), (string)criterion[1], criterion[2]);
                result = (string)criterion[3] == "or" ? result || match : (string)criterion[3] == "and" ? result && match : match;
            }
            return result;
        }

        private static bool Test(object field, string test, object value)
        {
            int order;
            if (test.Contains("contain"))
            {
                return field.ToString().IndexOf((string)value, StringComparison.OrdinalIgnoreCase) >= 0 == (test == "contains");
            }
            if (field is string && value is string)
            {
                order = string.Compare((string)field, (string)value, StringComparison.OrdinalIgnoreCase);
            }
            else if (field is string || value is string)
            {
                order = field is string ? -1 : 1;   // "NA" against a date
            }
            else if (field is bool || field is DateTime)
            {
                order = ((IComparable)field).CompareTo(value);
            }
            else
            {
                order = Convert.ToDouble(field).CompareTo(Convert.ToDouble(value));
            }
            switch (test)
            {
                case "equals": return order == 0;
                case "does not equal": return order != 0;
                case "is greater than": return order > 0;
                case "is greater than or equal to": return order >= 0;
                case "is less than": return order < 0;
                default: return order <= 0;
            }
        }
    }
}
