// Stand-in for MS Project's task: one row of a schedule file (README, "Schedule files").
// Fields read as MS Project shows them: dates as DateTime or "NA", durations and slack in minutes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.MSProject
{
    public class Task
    {
        internal enum Kind { Text, Flag, Date, Minutes, Number, Integer, Constraint }

        internal static readonly Dictionary<string, Kind> Fields = new Dictionary<string, Kind>(StringComparer.OrdinalIgnoreCase);

        private static readonly string[] constraintNames = { "As Soon As Possible", "As Late As Possible", "Must Start On", "Must Finish On",
            "Start No Earlier Than", "Start No Later Than", "Finish No Earlier Than", "Finish No Later Than" };

        static Task()
        {
            Declare(Kind.Text, "Name Notes OutlineNumber Predecessors Successors UniqueIDPredecessors UniqueIDSuccessors Project ResourceGroup ResourceInitials ResourceNames Subproject WBS WBSPredecessors WBSSuccessors", "Text", 30, "OutlineCode", 10);
            Declare(Kind.Flag, "Summary Milestone ExternalTask Marked Critical BaselineDurationEstimated LevelIndividualAssignments LevelingCanSplit LinkedFields Overallocated Recurring Rollup", "Flag", 20, "Duration{0}Estimated", 10);
            Declare(Kind.Date, "Start Finish EarlyStart EarlyFinish LateStart LateFinish ActualStart ActualFinish BaselineStart BaselineFinish Created PreleveledStart PreleveledFinish Resume Stop ConstraintDate", "Date", 10, "Start", 10, "Finish", 10);
            Declare(Kind.Minutes, "Duration BaselineDuration ActualDuration RemainingDuration DurationVariance TotalSlack FreeSlack StartSlack FinishSlack StartVariance FinishVariance LevelingDelay", "Duration", 10);
            Declare(Kind.Number, "ACWP BCWP BCWS Cost ActualCost BaselineCost CostVariance OvertimeCost ActualOvertimeCost RemainingCost RemainingOvertimeCost VAC Work BaselineWork ActualWork RegularWork OvertimeWork ActualOvertimeWork RemainingWork RemainingOvertimeWork WorkVariance", "Cost", 10, "Number", 20);
            Declare(Kind.Integer, "UniqueID OutlineLevel Priority PercentComplete PercentWorkComplete");
            Declare(Kind.Constraint, "ConstraintType");
        }

        // names, then pairs of (numbered name, count): "Text", 30 gives Text1 ... Text30
        private static void Declare(Kind kind, string names, params object[] numbered)
        {
            foreach (string name in names.Split(' '))
            {
                Fields.Add(name, kind);
            }
            for (int i = 0; i < numbered.Length; i += 2)
            {
                string format = (string)numbered[i];
                if (!format.Contains("{0}"))
                {
                    format += "{0}";
                }
                for (int n = 1; n <= (int)numbered[i + 1]; n++)
                {
                    Fields.Add(string.Format(format, n), kind);
                }
            }
        }

        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Project project;
        internal int id;
        private DateTime? scheduledFrom;

        internal Task(Project project)
        {
            this.project = project;
        }

        // A field value as the file gives it; throws FormatException on a bad value or name.
        internal void Load(string field, string text)
        {
            Kind kind;
            if (!Fields.TryGetValue(field, out kind))
            {
                throw new FormatException("unknown task field '" + field + "'");
            }
            values[field] = Parse(kind, text);
        }

        internal static object Parse(Kind kind, string text)
        {
            text = text.Trim();
            switch (kind)
            {
                case Kind.Text:
                    return text;
                case Kind.Flag:
                    if (text.Equals("Yes", StringComparison.OrdinalIgnoreCase) || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text == "1")
                    {
                        return true;
                    }
                    if (text.Equals("No", StringComparison.OrdinalIgnoreCase) || text.Equals("false", StringComparison.OrdinalIgnoreCase) || text == "0" || text == "")
                    {
                        return false;
                    }
                    throw new FormatException("'" + text + "' is not Yes/No");
                case Kind.Date:
                    if (text == "" || text.Equals("NA", StringComparison.OrdinalIgnoreCase))
                    {
                        return "NA";
                    }
                    return DateTime.Parse(text, CultureInfo.InvariantCulture);
                case Kind.Minutes:
                    return text == "" ? 0 : (int)Math.Round(double.Parse(text, CultureInfo.InvariantCulture));
                case Kind.Number:
                    return text == "" ? 0.0 : double.Parse(text, CultureInfo.InvariantCulture);
                case Kind.Integer:
                    return text == "" ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return ParseConstraint(text);
            }
        }

        private static int ParseConstraint(string text)
        {
            int number;
            PjConstraint constraint;
            if (int.TryParse(text, out number) && number >= 0 && number < constraintNames.Length)
            {
                return number;
            }
            for (int i = 0; i < constraintNames.Length; i++)
            {
                if (constraintNames[i].Equals(text, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            if (!int.TryParse(text, out number) && (Enum.TryParse(text, true, out constraint) || Enum.TryParse("pj" + text, true, out constraint)))
            {
                return (int)constraint;
            }
            throw new FormatException("'" + text + "' is not a constraint type");
        }

        private static object Empty(Kind kind)
        {
            switch (kind)
            {
                case Kind.Text: return "";
                case Kind.Flag: return false;
                case Kind.Date: return "NA";
                case Kind.Number: return 0.0;
                default: return 0;
            }
        }

        // The value of a field by name, as the caller of the property of that name sees it.
        internal object Get([CallerMemberName] string field = null)
        {
            object value;
            if (field.Equals("ID", StringComparison.OrdinalIgnoreCase))
            {
                return id;
            }
            if (values.TryGetValue(field, out value))
            {
                return value;
            }
            if (field == "Project")
            {
                return project.TaskProjectName;
            }
            return Empty(Fields[field]);
        }

        private void Set(object value, [CallerMemberName] string field = null)
        {
            Kind kind = Fields[field];
            try
            {
                if (value is string || kind == Kind.Date && !(value is DateTime))
                {
                    value = Parse(kind, Convert.ToString(value, CultureInfo.InvariantCulture));
                }
                else if (kind == Kind.Minutes || kind == Kind.Constraint)
                {
                    value = Convert.ToInt32(value);
                }
                else if (kind == Kind.Flag)
                {
                    value = Convert.ToBoolean(value);
                }
            }
            catch (FormatException e)
            {
                throw new COMException(field + ": " + e.Message, Application.Failed);
            }
            values[field] = value;
            if (kind == Kind.Minutes || kind == Kind.Constraint || kind == Kind.Date)
            {
                Reschedule();
            }
        }

        // No scheduling engine: a write of Duration or a constraint moves this one task alone.
        // It starts where it started (a new task at the project start), on its constraint date
        // for "Must Start On", no earlier than it for "Start No Earlier Than", and finishes after
        // Duration minutes of working time (Monday to Friday from 8:00, a break at 12:00).
        private void Reschedule()
        {
            if (scheduledFrom == null)
            {
                scheduledFrom = Start is DateTime ? (DateTime)Start : project.Start as DateTime?;
            }
            if (scheduledFrom == null)
            {
                return;
            }
            DateTime start = scheduledFrom.Value;
            int constraint = (int)Get("ConstraintType");
            // MS Project schedules by every constraint type. Here only "Must Start On", and "Start
            // No Earlier Than" with a date later than the start, move the task. "As Late As
            // Possible", "Must Finish On", "Start No Later Than" and both "Finish" constraints
            // leave the start where it was.
            if (ConstraintDate is DateTime && (constraint == (int)PjConstraint.pjMSO || constraint == (int)PjConstraint.pjSNET && (DateTime)ConstraintDate > start))
            {
                start = (DateTime)ConstraintDate;
            }
            DateTime finish = start;
            int minutesPerDay = (int)Math.Round(project.HoursPerDay * 60);
            for (int left = (int)Duration; left > 0 && minutesPerDay > 0; finish = finish.Date.AddDays(1))
            {
                if (finish.DayOfWeek == DayOfWeek.Saturday || finish.DayOfWeek == DayOfWeek.Sunday)
                {
                    continue;
                }
                DateTime morning = finish.Date.AddHours(8);
                DateTime[] periods = minutesPerDay > 240
                    ? new[] { morning, morning.AddHours(4), morning.AddHours(5), morning.AddHours(5).AddMinutes(minutesPerDay - 240) }
                    : new[] { morning, morning.AddMinutes(minutesPerDay) };
                for (int p = 0; p < periods.Length && left > 0; p += 2)
                {
                    DateTime from = finish > periods[p] ? finish : periods[p];
                    int available = Math.Max(0, (int)(periods[p + 1] - from).TotalMinutes);
                    int used = Math.Min(available, left);
                    left -= used;
                    if (used > 0)
                    {
                        finish = from.AddMinutes(used);
                    }
                }
                if (left == 0)
                {
                    break;
                }
            }
            // MS Project recalculates the whole schedule, including late dates, slack, critical
            // flags and successors. This stub rewrites only these four fields of this task. A
            // duration of 0 leaves Finish equal to Start but does not set Milestone, although MS
            // Project marks a task with zero duration as a milestone.
            values["Start"] = values["EarlyStart"] = start;
            values["Finish"] = values["EarlyFinish"] = finish;
        }

        public void Delete()
        {
            project.DeleteTask(this);
        }

        public int ID { get { return id; } }
        public int UniqueID { get { return (int)Get(); } }
        public string Name { get { return (string)Get(); } }
        public string Notes { get { return (string)Get(); } }
        public string Project { get { return (string)Get(); } }
        public string Subproject { get { return (string)Get(); } }
        public string Predecessors { get { return (string)Get(); } }
        public string Successors { get { return (string)Get(); } }
        public string UniqueIDPredecessors { get { return (string)Get(); } }
        public string UniqueIDSuccessors { get { return (string)Get(); } }
        public string WBS { get { return (string)Get(); } }
        public string WBSPredecessors { get { return (string)Get(); } }
        public string WBSSuccessors { get { return (string)Get(); } }
        public string OutlineNumber { get { return (string)Get(); } }
        public string ResourceGroup { get { return (string)Get(); } }
        public string ResourceInitials { get { return (string)Get(); } }
        public string ResourceNames { get { return (string)Get(); } }

        public object Summary { get { return Get(); } }
        public object Milestone { get { return Get(); } }
        public object ExternalTask { get { return Get(); } }
        public object Marked { get { return Get(); } set { Set(value); } }
        public bool Critical { get { return (bool)Get(); } }
        public bool BaselineDurationEstimated { get { return (bool)Get(); } }
        public object LevelIndividualAssignments { get { return Get(); } }
        public object LevelingCanSplit { get { return Get(); } }
        public object LinkedFields { get { return Get(); } }
        public object Overallocated { get { return Get(); } }
        public object Recurring { get { return Get(); } }
        public object Rollup { get { return Get(); } }

        public object ConstraintType { get { return Get(); } set { Set(value); } }
        public object ConstraintDate { get { return Get(); } set { Set(value); } }
        public object Priority { get { return Get(); } }

        /// <summary>
        /// MS Project accepts duration text with units, such as "3d" or "2h", and converts it to
        /// minutes. Here a string goes through Parse as plain minutes, so "3d" fails double.Parse
        /// and comes back as a COMException.
        /// </summary>
        public object Duration { get { return Get(); } set { Set(value); } }
        public object BaselineDuration { get { return Get(); } }
        public object ActualDuration { get { return Get(); } }
        public object RemainingDuration { get { return Get(); } }
        public object DurationVariance { get { return Get(); } }
        public object TotalSlack { get { return Get(); } }
        public object FreeSlack { get { return Get(); } }
        public object StartSlack { get { return Get(); } }
        public object FinishSlack { get { return Get(); } }
        public object StartVariance { get { return Get(); } }
        public object FinishVariance { get { return Get(); } }
        public object LevelingDelay { get { return Get(); } }

        public object Start { get { return Get(); } }
        public object Finish { get { return Get(); } }
        public object EarlyStart { get { return Get(); } }
        public object EarlyFinish { get { return Get(); } }
        public object LateStart { get { return Get(); } }
        public object LateFinish { get { return Get(); } }
        public object ActualStart { get { return Get(); } }
        public object ActualFinish { get { return Get(); } }
        public object BaselineStart { get { return Get(); } }
        public object BaselineFinish { get { return Get(); } }
        public object Created { get { return Get(); } }
        public object PreleveledStart { get { return Get(); } }
        public object PreleveledFinish { get { return Get(); } }
        public object Resume { get { return Get(); } }
        public object Stop { get { return Get(); } }

        public double ACWP { get { return (double)Get(); } }
        public object BCWP { get { return Get(); } }
        public object BCWS { get { return Get(); } }
        public object ActualCost { get { return Get(); } }
        public object BaselineCost { get { return Get(); } }
        public object CostVariance { get { return Get(); } }
        public object OvertimeCost { get { return Get(); } }
        public object ActualOvertimeCost { get { return Get(); } }
        public object RemainingCost { get { return Get(); } }
        public object RemainingOvertimeCost { get { return Get(); } }
        public object VAC { get { return Get(); } }
        public object Work { get { return Get(); } }
        public double BaselineWork { get { return (double)Get(); } }
        public object ActualWork { get { return Get(); } }
        public object RegularWork { get { return Get(); } }
        public object OvertimeWork { get { return Get(); } }
        public object ActualOvertimeWork { get { return Get(); } }
        public object RemainingWork { get { return Get(); } }
        public object RemainingOvertimeWork { get { return Get(); } }
        public object WorkVariance { get { return Get(); } }

        // Read by the MS Project task provider (SPAInternal.ProjectTaskProvider) to fill a BelrovelTask.
        public object OutlineLevel { get { return Get(); } }
        public object PercentComplete { get { return Get(); } }
        public object PercentWorkComplete { get { return Get(); } }
        public object Cost { get { return Get(); } }

        public string Text1 { get { return (string)Get(); } }
        public string Text2 { get { return (string)Get(); } }
        public string Text3 { get { return (string)Get(); } }
        public string Text4 { get { return (string)Get(); } }
        public string Text5 { get { return (string)Get(); } }
        public string Text6 { get { return (string)Get(); } }
        public string Text7 { get { return (string)Get(); } }
        public string Text8 { get { return (string)Get(); } }
        public string Text9 { get { return (string)Get(); } }
        public string Text10 { get { return (string)Get(); } }
        public string Text11 { get { return (string)Get(); } }
        public string Text12 { get { return (string)Get(); } }
        public string Text13 { get { return (string)Get(); } }
        public string Text14 { get { return (string)Get(); } }
        public string Text15 { get { return (string)Get(); } }
        public string Text16 { get { return (string)Get(); } }
        public string Text17 { get { return (string)Get(); } }
        public string Text18 { get { return (string)Get(); } }
        public string Text19 { get { return (string)Get(); } }
        public string Text20 { get { return (string)Get(); } }
        public string Text21 { get { return (string)Get(); } }
        public string Text22 { get { return (string)Get(); } }
        public string Text23 { get { return (string)Get(); } }
        public string Text24 { get { return (string)Get(); } }
        public string Text25 { get { return (string)Get(); } }
        public string Text26 { get { return (string)Get(); } }
        public string Text27 { get { return (string)Get(); } }
        public string Text28 { get { return (string)Get(); } }
        public string Text29 { get { return (string)Get(); } }
        public string Text30 { get { return (string)Get(); } }
        public string OutlineCode1 { get { return (string)Get(); } }
        public string OutlineCode2 { get { return (string)Get(); } }
        public string OutlineCode3 { get { return (string)Get(); } }
        public string OutlineCode4 { get { return (string)Get(); } }
        public string OutlineCode5 { get { return (string)Get(); } }
        public string OutlineCode6 { get { return (string)Get(); } }
        public string OutlineCode7 { get { return (string)Get(); } }
        public string OutlineCode8 { get { return (string)Get(); } }
        public string OutlineCode9 { get { return (string)Get(); } }
        public string OutlineCode10 { get { return (string)Get(); } }

        public object Flag1 { get { return Get(); } }
        public object Flag2 { get { return Get(); } }
        public object Flag3 { get { return Get(); } }
        public object Flag4 { get { return Get(); } }
        public object Flag5 { get { return Get(); } }
        public object Flag6 { get { return Get(); } }
        public object Flag7 { get { return Get(); } }
        public object Flag8 { get { return Get(); } }
        public object Flag9 { get { return Get(); } }
        public object Flag10 { get { return Get(); } }
        public object Flag11 { get { return Get(); } }
        public object Flag12 { get { return Get(); } }
        public object Flag13 { get { return Get(); } }
        public object Flag14 { get { return Get(); } }
        public object Flag15 { get { return Get(); } }
        public object Flag16 { get { return Get(); } }
        public object Flag17 { get { return Get(); } }
        public object Flag18 { get { return Get(); } }
        public object Flag19 { get { return Get(); } }
        public object Flag20 { get { return Get(); } }

        public object Number1 { get { return Get(); } }
        public object Number2 { get { return Get(); } }
        public object Number3 { get { return Get(); } }
        public object Number4 { get { return Get(); } }
        public object Number5 { get { return Get(); } }
        public object Number6 { get { return Get(); } }
        public object Number7 { get { return Get(); } }
        public object Number8 { get { return Get(); } }
        public object Number9 { get { return Get(); } }
        public object Number10 { get { return Get(); } }
        public object Number11 { get { return Get(); } }
        public object Number12 { get { return Get(); } }
        public object Number13 { get { return Get(); } }
        public object Number14 { get { return Get(); } }
        public object Number15 { get { return Get(); } }
        public object Number16 { get { return Get(); } }
        public object Number17 { get { return Get(); } }
        public object Number18 { get { return Get(); } }
        public object Number19 { get { return Get(); } }
        public object Number20 { get { return Get(); } }

        public object Cost1 { get { return Get(); } }
        public object Cost2 { get { return Get(); } }
        public object Cost3 { get { return Get(); } }
        public object Cost4 { get { return Get(); } }
        public object Cost5 { get { return Get(); } }
        public object Cost6 { get { return Get(); } }
        public object Cost7 { get { return Get(); } }
        public object Cost8 { get { return Get(); } }
        public object Cost9 { get { return Get(); } }
        public object Cost10 { get { return Get(); } }

        public object Date1 { get { return Get(); } }
        public object Date2 { get { return Get(); } }
        public object Date3 { get { return Get(); } }
        public object Date4 { get { return Get(); } }
        public object Date5 { get { return Get(); } }
        public object Date6 { get { return Get(); } }
        public object Date7 { get { return Get(); } }
        public object Date8 { get { return Get(); } }
        public object Date9 { get { return Get(); } }
        public object Date10 { get { return Get(); } }
        public object Start1 { get { return Get(); } }
        public object Start2 { get { return Get(); } }
        public object Start3 { get { return Get(); } }
        public object Start4 { get { return Get(); } }
        public object Start5 { get { return Get(); } }
        public object Start6 { get { return Get(); } }
        public object Start7 { get { return Get(); } }
        public object Start8 { get { return Get(); } }
        public object Start9 { get { return Get(); } }
        public object Start10 { get { return Get(); } }
        public object Finish1 { get { return Get(); } }
        public object Finish2 { get { return Get(); } }
        public object Finish3 { get { return Get(); } }
        public object Finish4 { get { return Get(); } }
        public object Finish5 { get { return Get(); } }
        public object Finish6 { get { return Get(); } }
        public object Finish7 { get { return Get(); } }
        public object Finish8 { get { return Get(); } }
        public object Finish9 { get { return Get(); } }
        public object Finish10 { get { return Get(); } }

        public object Duration1 { get { return Get(); } }
        public object Duration2 { get { return Get(); } }
        public object Duration3 { get { return Get(); } }
        public object Duration4 { get { return Get(); } }
        public object Duration5 { get { return Get(); } }
        public object Duration6 { get { return Get(); } }
        public object Duration7 { get { return Get(); } }
        public object Duration8 { get { return Get(); } }
        public object Duration9 { get { return Get(); } }
        public object Duration10 { get { return Get(); } }
        public object Duration1Estimated { get { return Get(); } }
        public object Duration2Estimated { get { return Get(); } }
        public object Duration3Estimated { get { return Get(); } }
        public object Duration4Estimated { get { return Get(); } }
        public object Duration5Estimated { get { return Get(); } }
        public object Duration6Estimated { get { return Get(); } }
        public object Duration7Estimated { get { return Get(); } }
        public object Duration8Estimated { get { return Get(); } }
        public object Duration9Estimated { get { return Get(); } }
        public object Duration10Estimated { get { return Get(); } }
    }
}
