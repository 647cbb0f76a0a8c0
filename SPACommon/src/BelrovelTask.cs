/*
 * Keeps a standalone snapshot of a task. A source IBelrovelTask is attached through SetTaskObject,
 * FromIBelrovelTask or a successful Convert, and CopyFields then reads its properties into private
 * fields that the overriding accessors serve. After the copy, reads and writes touch only those
 * fields and nothing goes back to the source. Later changes to the source appear only after it is
 * attached again. Copy, Initialize, HadError, HadWarning and LastMessage still go to the attached
 * source on every call, so they need one attached first. A few fields, such as deadline, fixedCost
 * and uniqueQualifier, are never filled by CopyFields and hold only what their setters store.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SAL;
using SPACommon.Objects;

namespace SPACommon
{
    /// <summary>
    /// Concrete task over BelrovelTaskBase in which every data property override reads and writes a
    /// private field. An instance therefore works as a plain value holder whether or not a source
    /// is attached; only the members that forward to taskObject need one.
    /// </summary>
    [Serializable]
    public class BelrovelTask : BelrovelTaskBase
    {
        /// <summary>
        /// The attached source, replaced by SetTaskObject and by a successful Convert. Copy,
        /// Initialize, HadError, HadWarning and LastMessage dereference it on each call, so they
        /// throw NullReferenceException while it is null.
        /// </summary>
        private IBelrovelTask taskObject;
        /// <summary>
        /// Replaced by every Convert call, including calls that return false because the argument
        /// is not an IBelrovelTask. It is null until the first Convert.
        /// </summary>
        private Dictionary<String, String> filteredTasks = null;
        /// <summary>
        /// Snapshot fields start here. CopyFields assigns most of them from the source property of
        /// the same name, and the accessors below read and write them directly. Before any copy,
        /// numeric fields read 0, bools false, strings null and DateTime fields default(DateTime).
        /// </summary>
        private double acwp;
        private double actualDuration;
        private DateTime actualFinish;
        private double actualOvertimeCost;
        private double actualOvertimeWork;
        private DateTime actualStart;
        private double actualWork;
        private double baselineCost;
        private double baselineDuration;
        private bool baselineDurationEstimated;
        private DateTime baselineFinish;
        private DateTime baselineStart;
        private double baselineWork;
        private double bcwp;
        private double bcws;
        private ConstraintType constraintType;
        private double cost;
        /// <summary>
        /// cost1 to cost10 map one-to-one by number onto the source's numbered properties in
        /// CopyFields. The other numbered groups below do the same: dates, durations,
        /// duration-estimated flags, finishes, flags, numbers, outline codes, starts and texts.
        /// </summary>
        private double cost1;
        private double cost2;
        private double cost3;
        private double cost4;
        private double cost5;
        private double cost6;
        private double cost7;
        private double cost8;
        private double cost9;
        private double cost10;
        private double costVariance;
        private DateTime created;
        private bool critical;
        private String cv;
        private DateTime date1;
        private DateTime date2;
        private DateTime date3;
        private DateTime date4;
        private DateTime date5;
        private DateTime date6;
        private DateTime date7;
        private DateTime date8;
        private DateTime date9;
        private DateTime date10;
        /// <summary>
        /// Not assigned in CopyFields, so Deadline reads null until its setter is called, whatever
        /// the source holds.
        /// </summary>
        private String deadline;
        private double duration;
        private double duration1;
        private double duration2;
        private double duration3;
        private double duration4;
        private double duration5;
        private double duration6;
        private double duration7;
        private double duration8;
        private double duration9;
        private double duration10;
        private bool durationEstimated1;
        private bool durationEstimated2;
        private bool durationEstimated3;
        private bool durationEstimated4;
        private bool durationEstimated5;
        private bool durationEstimated6;
        private bool durationEstimated7;
        private bool durationEstimated8;
        private bool durationEstimated9;
        private bool durationEstimated10;
        private double durationVariance;
        private DateTime earlyFinish;
        private DateTime earlyStart;
        /// <summary>
        /// effortDriven and estimated are not assigned in CopyFields; they stay false unless their
        /// setters are used.
        /// </summary>
        private bool effortDriven;
        private bool estimated;
        private bool externalTask;
        private DateTime finish;
        private DateTime finish1;
        private DateTime finish2;
        private DateTime finish3;
        private DateTime finish4;
        private DateTime finish5;
        private DateTime finish6;
        private DateTime finish7;
        private DateTime finish8;
        private DateTime finish9;
        private DateTime finish10;
        private double finishSlack;
        private double finishVariance;
        /// <summary>
        /// fixedCost and fixedCostAccrual are also skipped by CopyFields, so they read 0 until set
        /// through FixedCost and FixedCostAccrual.
        /// </summary>
        private double fixedCost;
        private int fixedCostAccrual;
        private bool flag1;
        private bool flag2;
        private bool flag3;
        private bool flag4;
        private bool flag5;
        private bool flag6;
        private bool flag7;
        private bool flag8;
        private bool flag9;
        private bool flag10;
        private bool flag11;
        private bool flag12;
        private bool flag13;
        private bool flag14;
        private bool flag15;
        private bool flag16;
        private bool flag17;
        private bool flag18;
        private bool flag19;
        private bool flag20;
        private double freeSlack;
        private bool groupBySummary;
        private String hyperlink;
        private String hyperlinkAddress;
        private String hyperlinkHREF;
        private String hyperlinkSubAddress;
        private String id;
        private bool ignoreResourceCalendar;
        private DateTime lateFinish;
        private DateTime lateStart;
        private bool levelIndividualAssignments;
        private bool levelingCanSplit;
        private double levelingDelay;
        private bool linkedFields;
        private bool marked;
        private bool milestone;
        private String name;
        private String notes;
        private double number1;
        private double number2;
        private double number3;
        private double number4;
        private double number5;
        private double number6;
        private double number7;
        private double number8;
        private double number9;
        private double number10;
        private double number11;
        private double number12;
        private double number13;
        private double number14;
        private double number15;
        private double number16;
        private double number17;
        private double number18;
        private double number19;
        private double number20;
        /// <summary>
        /// CopyFields fills this with a new list holding the source's children. When the source
        /// reports no list it is left as it was.
        /// </summary>
        private List<IBelrovelTask> outlineChildren;
        private int outlineLevel;
        private String outlineCode1;
        private String outlineCode2;
        private String outlineCode3;
        private String outlineCode4;
        private String outlineCode5;
        private String outlineCode6;
        private String outlineCode7;
        private String outlineCode8;
        private String outlineCode9;
        private String outlineCode10;
        private String outlineNumber;
        private bool overallocated;
        private double overtimeCost;
        private double overtimeWork;
        private double percentComplete;
        private double percentWorkComplete;
        private String predecessors;
        private DateTime preleveledFinish;
        private DateTime preleveledStart;
        private int priority;
        private String project;
        private bool recurring;
        private double regularWork;
        private double remainingCost;
        private double remainingDuration;
        private double remainingOvertimeCost;
        private double remainingOvertimeWork;
        private double remainingWork;
        private String resourceGroup;
        private String resourceInitials;
        private String resourceNames;
        /// <summary>
        /// Only written through ResponsePending; CopyFields does not touch it.
        /// </summary>
        private bool responsePending;
        private DateTime resume;
        private bool rollup;
        private DateTime start;
        private DateTime start1;
        private DateTime start2;
        private DateTime start3;
        private DateTime start4;
        private DateTime start5;
        private DateTime start6;
        private DateTime start7;
        private DateTime start8;
        private DateTime start9;
        private DateTime start10;
        private double startSlack;
        private double startVariance;
        private DateTime statusDate;
        private DateTime stop;
        private String subproject;
        private String successors;
        private bool summary;
        private double sv;
        private bool teamStatusPending;
        private String text1;
        private String text2;
        private String text3;
        private String text4;
        private String text5;
        private String text6;
        private String text7;
        private String text8;
        private String text9;
        private String text10;
        private String text11;
        private String text12;
        private String text13;
        private String text14;
        private String text15;
        private String text16;
        private String text17;
        private String text18;
        private String text19;
        private String text20;
        private String text21;
        private String text22;
        private String text23;
        private String text24;
        private String text25;
        private String text26;
        private String text27;
        private String text28;
        private String text29;
        private String text30;
        private double totalSlack;
        private String uniqueID;
        /// <summary>
        /// Only written through UniqueQualifier. CopyFields copies uniqueID but not this field.
        /// </summary>
        private String uniqueQualifier;
        private String uniqueIDPredecessors;
        private String uniqueIDSuccessors;
        /// <summary>
        /// Only written through UpdateNeeded; CopyFields leaves it false.
        /// </summary>
        private bool updateNeeded;
        private String vac;
        private String wbs;
        private String wbsPredecessors;
        private String wbsSuccessors;
        private double work;
        private double workVariance;
        /// <summary>
        /// The last field CopyFields assigns, from the source's TaskProvider.
        /// </summary>
        private string taskProvider;

        /// <summary>
        /// Backing list for Resources. CopyFields never fills it, so it starts null and is created
        /// on the first read of Resources.
        /// </summary>
        [XmlIgnoreAttribute]
        private List<IResource> resources;

        /// <summary>
        /// Leaves taskObject null, so every field keeps its default until SetTaskObject or a
        /// successful Convert attaches a source. The data properties work at once; Copy,
        /// Initialize, HadError, HadWarning and LastMessage throw NullReferenceException until a
        /// source is attached.
        /// </summary>
        public BelrovelTask()
        {

        }

        /// <summary>
        /// Attaches a source and snapshots it at once. Calling it again re-reads every copied field
        /// from the new source and overwrites edits made through the setters. Fields CopyFields
        /// skips, such as deadline or fixedCost, keep their current values across the switch.
        /// </summary>
        public void SetTaskObject(IBelrovelTask taskObject)
        {
            // Must come before CopyFields, which reads the field rather than a parameter. With the
            // two lines swapped, the copy would come from the previous source, or from none on the
            // first call.
            this.taskObject = taskObject;
            // Passing null stores null, and CopyFields returns at once. The fields then keep the
            // values from any earlier source while the forwarding members start throwing.
            CopyFields();
        }

        /// <summary>
        /// Builds a snapshot in one step. For a null argument it returns an instance with all
        /// defaults and no source, the same state as the parameterless constructor.
        /// </summary>
        public static BelrovelTask FromIBelrovelTask(IBelrovelTask taskObject){
            // A new instance each call, so two calls with the same source give two independent
            // snapshots; a setter on one does not show in the other.
            BelrovelTask task = new BelrovelTask();
            // Goes through SetTaskObject so the field is stored before the copy runs.
            task.SetTaskObject(taskObject);
            return task;
        }

        /// <summary>
        /// Reads the attached source's properties into the private fields one by one. It is the
        /// only place these fields are filled from a source. SetTaskObject and Convert call it only
        /// after assigning taskObject.
        /// </summary>
        private void CopyFields()
        {
            // With no source there is nothing to read, so every field keeps its current value
            // rather than being reset to its default.
            if (taskObject == null)
            {
                return;
            }
            // Each line reads one source property into one field. No field here is computed from
            // another, so the order of these assignments does not change the result.
            acwp = taskObject.ACWP;
            actualDuration = taskObject.ActualDuration;
            actualFinish = taskObject.ActualFinish;
            actualOvertimeCost = taskObject.ActualOvertimeCost;
            actualOvertimeWork = taskObject.ActualOvertimeWork;
            actualStart = taskObject.ActualStart;
            actualWork = taskObject.ActualWork;
            baselineCost = taskObject.BaselineCost;
            baselineDuration = taskObject.BaselineDuration;
            baselineDurationEstimated = taskObject.BaselineDurationEstimated;
            baselineFinish = taskObject.BaselineFinish;
            baselineStart = taskObject.BaselineStart;
            baselineWork = taskObject.BaselineWork;
            bcwp = taskObject.BCWP;
            bcws = taskObject.BCWS;
            constraintType = taskObject.ConstraintType;
            cost = taskObject.Cost;
            cost1 = taskObject.Cost1;
            cost2 = taskObject.Cost2;
            cost3 = taskObject.Cost3;
            cost4 = taskObject.Cost4;
            cost5 = taskObject.Cost5;
            cost6 = taskObject.Cost6;
            cost7 = taskObject.Cost7;
            cost8 = taskObject.Cost8;
            cost9 = taskObject.Cost9;
            cost10 = taskObject.Cost10;
            costVariance = taskObject.CostVariance;
            created = taskObject.Created;
            critical = taskObject.Critical;
            date1 = taskObject.Date1;
            date2 = taskObject.Date2;
            date3 = taskObject.Date3;
            date4 = taskObject.Date4;
            date5 = taskObject.Date5;
            date6 = taskObject.Date6;
            date7 = taskObject.Date7;
            date8 = taskObject.Date8;
            date9 = taskObject.Date9;
            date10 = taskObject.Date10;
            duration = taskObject.Duration;
            duration1 = taskObject.Duration1;
            duration2 = taskObject.Duration2;
            duration3 = taskObject.Duration3;
            duration4 = taskObject.Duration4;
            duration5 = taskObject.Duration5;
            duration6 = taskObject.Duration6;
            duration7 = taskObject.Duration7;
            duration8 = taskObject.Duration8;
            duration9 = taskObject.Duration9;
            duration10 = taskObject.Duration10;
            durationEstimated1 = taskObject.DurationEstimated1;
            durationEstimated2 = taskObject.DurationEstimated2;
            durationEstimated3 = taskObject.DurationEstimated3;
            durationEstimated4 = taskObject.DurationEstimated4;
            durationEstimated5 = taskObject.DurationEstimated5;
            durationEstimated6 = taskObject.DurationEstimated6;
            durationEstimated7 = taskObject.DurationEstimated7;
            durationEstimated8 = taskObject.DurationEstimated8;
            durationEstimated9 = taskObject.DurationEstimated9;
            durationEstimated10 = taskObject.DurationEstimated10;
            durationVariance = taskObject.DurationVariance;
            earlyFinish = taskObject.EarlyFinish;
            earlyStart = taskObject.EarlyStart;
            externalTask = taskObject.ExternalTask;
            finish = taskObject.Finish;
            finish1 = taskObject.Finish1;
            finish2 = taskObject.Finish2;
            finish3 = taskObject.Finish3;
            finish4 = taskObject.Finish4;
            finish5 = taskObject.Finish5;
            finish6 = taskObject.Finish6;
            finish7 = taskObject.Finish7;
            finish8 = taskObject.Finish8;
            finish9 = taskObject.Finish9;
            finish10 = taskObject.Finish10;
            finishSlack = taskObject.FinishSlack;
            finishVariance = taskObject.FinishVariance;
            flag1 = taskObject.Flag1;
            flag2 = taskObject.Flag2;
            flag3 = taskObject.Flag3;
            flag4 = taskObject.Flag4;
            flag5 = taskObject.Flag5;
            flag6 = taskObject.Flag6;
            flag7 = taskObject.Flag7;
            flag8 = taskObject.Flag8;
            flag9 = taskObject.Flag9;
            flag10 = taskObject.Flag10;
            flag11 = taskObject.Flag11;
            flag12 = taskObject.Flag12;
            flag13 = taskObject.Flag13;
            flag14 = taskObject.Flag14;
            flag15 = taskObject.Flag15;
            flag16 = taskObject.Flag16;
            flag17 = taskObject.Flag17;
            flag18 = taskObject.Flag18;
            flag19 = taskObject.Flag19;
            flag20 = taskObject.Flag20;
            freeSlack = taskObject.FreeSlack;
            // Strings are immutable, so the id held here does not change if the source later gets
            // a different ID. Only another CopyFields run picks that up.
            id = taskObject.ID;
            lateFinish = taskObject.LateFinish;
            lateStart = taskObject.LateStart;
            levelIndividualAssignments = taskObject.LevelIndividualAssignments;
            levelingCanSplit = taskObject.LevelingCanSplit;
            levelingDelay = taskObject.LevelingDelay;
            linkedFields = taskObject.LinkedFields;
            marked = taskObject.Marked;
            milestone = taskObject.Milestone;
            name = taskObject.Name;
            notes = taskObject.Notes;
            number1 = taskObject.Number1;
            number2 = taskObject.Number2;
            number3 = taskObject.Number3;
            number4 = taskObject.Number4;
            number5 = taskObject.Number5;
            number6 = taskObject.Number6;
            number7 = taskObject.Number7;
            number8 = taskObject.Number8;
            number9 = taskObject.Number9;
            number10 = taskObject.Number10;
            number11 = taskObject.Number11;
            number12 = taskObject.Number12;
            number13 = taskObject.Number13;
            number14 = taskObject.Number14;
            number15 = taskObject.Number15;
            number16 = taskObject.Number16;
            number17 = taskObject.Number17;
            number18 = taskObject.Number18;
            number19 = taskObject.Number19;
            number20 = taskObject.Number20;
            // When the source reports null, outlineChildren is not touched. On the first copy it
            // stays null, and on a later Convert it keeps the list taken from the earlier source.
            if (taskObject.OutlineChildren != null)
            {
                // A fresh list on every copy, so adding or removing entries through this object's
                // OutlineChildren does not change the source's list, and the other way round.
                outlineChildren = new List<IBelrovelTask>();
                // The source's OutlineChildren is read again after the null check. Children are
                // added in the order the source enumerates them; for example, three children give
                // a list with Count 3 in that order.
                foreach (IBelrovelTask task in taskObject.OutlineChildren)
                {
                    outlineChildren.Add(task);
                }
            }
            outlineLevel = taskObject.OutlineLevel;
            outlineCode1 = taskObject.OutlineCode1;
            outlineCode2 = taskObject.OutlineCode2;
            outlineCode3 = taskObject.OutlineCode3;
            outlineCode4 = taskObject.OutlineCode4;
            outlineCode5 = taskObject.OutlineCode5;
            outlineCode6 = taskObject.OutlineCode6;
            outlineCode7 = taskObject.OutlineCode7;
            outlineCode8 = taskObject.OutlineCode8;
            outlineCode9 = taskObject.OutlineCode9;
            outlineCode10 = taskObject.OutlineCode10;
            outlineNumber = taskObject.OutlineNumber;
            overallocated = taskObject.Overallocated;
            overtimeCost = taskObject.OvertimeCost;
            overtimeWork = taskObject.OvertimeWork;
            percentComplete = taskObject.PercentComplete;
            percentWorkComplete = taskObject.PercentWorkComplete;
            predecessors = taskObject.Predecessors;
            preleveledFinish = taskObject.PreleveledFinish;
            preleveledStart = taskObject.PreleveledStart;
            priority = taskObject.Priority;
            project = taskObject.Project;
            recurring = taskObject.Recurring;
            regularWork = taskObject.RegularWork;
            remainingCost = taskObject.RemainingCost;
            remainingDuration = taskObject.RemainingDuration;
            remainingOvertimeCost = taskObject.RemainingOvertimeCost;
            remainingOvertimeWork = taskObject.RemainingOvertimeWork;
            remainingWork = taskObject.RemainingWork;
            resourceInitials = taskObject.ResourceInitials;
            resourceNames = taskObject.ResourceNames;
            resume = taskObject.Resume;
            rollup = taskObject.Rollup;
            start = taskObject.Start;
            start1 = taskObject.Start1;
            start2 = taskObject.Start2;
            start3 = taskObject.Start3;
            start4 = taskObject.Start4;
            start5 = taskObject.Start5;
            start6 = taskObject.Start6;
            start7 = taskObject.Start7;
            start8 = taskObject.Start8;
            start9 = taskObject.Start9;
            start10 = taskObject.Start10;
            startSlack = taskObject.StartSlack;
            startVariance = taskObject.StartVariance;
            statusDate = taskObject.StatusDate;
            stop = taskObject.Stop;
            subproject = taskObject.Subproject;
            successors = taskObject.Successors;
            summary = taskObject.Summary;
            text1 = taskObject.Text1;
            text2 = taskObject.Text2;
            text3 = taskObject.Text3;
            text4 = taskObject.Text4;
            text5 = taskObject.Text5;
            text6 = taskObject.Text6;
            text7 = taskObject.Text7;
            text8 = taskObject.Text8;
            text9 = taskObject.Text9;
            text10 = taskObject.Text10;
            text11 = taskObject.Text11;
            text12 = taskObject.Text12;
            text13 = taskObject.Text13;
            text14 = taskObject.Text14;
            text15 = taskObject.Text15;
            text16 = taskObject.Text16;
            text17 = taskObject.Text17;
            text18 = taskObject.Text18;
            text19 = taskObject.Text19;
            text20 = taskObject.Text20;
            text21 = taskObject.Text21;
            text22 = taskObject.Text22;
            text23 = taskObject.Text23;
            text24 = taskObject.Text24;
            text25 = taskObject.Text25;
            text26 = taskObject.Text26;
            text27 = taskObject.Text27;
            text28 = taskObject.Text28;
            text29 = taskObject.Text29;
            text30 = taskObject.Text30;
            totalSlack = taskObject.TotalSlack;
            // uniqueID is copied here; uniqueQualifier, declared next to it, is not assigned
            // anywhere in CopyFields.
            uniqueID = taskObject.UniqueID;
            uniqueIDPredecessors = taskObject.UniqueIDPredecessors;
            uniqueIDSuccessors = taskObject.UniqueIDSuccessors;
            vac = taskObject.VAC;
            wbs = taskObject.WBS;
            wbsPredecessors = taskObject.WBSPredecessors;
            wbsSuccessors = taskObject.WBSSuccessors;
            work = taskObject.Work;
            workVariance = taskObject.WorkVariance;
            taskProvider = taskObject.TaskProvider;
        }

        // base class overrides
        public override bool Convert(object o, String uniqueQualifier, Dictionary<String, String> filteredTasks)
        {
            // Stores filteredTasks before the type test, so even a call that returns false
            // replaces the dictionary held from an earlier call.
            this.filteredTasks = filteredTasks;
            // Only an IBelrovelTask is accepted. Null or any other type, such as a plain string,
            // returns false and leaves taskObject and every snapshot field unchanged.
            if (o is IBelrovelTask)
            {
                // The cast cannot fail after the is-test. taskObject must be set before
                // CopyFields, which reads from the field.
                taskObject = (IBelrovelTask)o;
                CopyFields();
                // True means the fields now hold the new source's values, apart from those
                // CopyFields skips.
                return true;
            }
            // The caller learns of a rejected object only through this false; nothing is thrown or
            // logged.
            return false;
        }

        /// <summary>
        /// Delegates to the source instead of copying this snapshot, so values changed through this
        /// object's setters are not in the result. Throws NullReferenceException when no source is
        /// attached.
        /// </summary>
        public override IBelrovelTask Copy()
        {
            // Returns whatever the source's own Copy builds; this object's fields take no part.
            return taskObject.Copy();
        }

        public override void Initialize()
        {
            // Runs the source's own Initialize without re-running CopyFields. Any change it makes
            // to the source shows here only after the source is attached again through
            // SetTaskObject or Convert.
            taskObject.Initialize();
        }

        // base class accessors
        public override EventHandler<TaskExtractionArgs> ExtractionUpdate
        {            
            // The assigned handler is discarded. This class keeps no reference to it, so no
            // TaskExtractionArgs event is raised from here.
            set { }
        }

        /// <summary>
        /// Unlike the data properties, HadError, HadWarning and LastMessage are read from the
        /// source on every call. They reflect its current state rather than its state at copy time,
        /// and they throw when no source is attached.
        /// </summary>
        public override bool HadError
        {
            get { return taskObject.HadError; }
        }

        /// <summary>
        /// Read live from the source, like HadError, and never cached in a field.
        /// </summary>
        public override bool HadWarning
        {
            get { return taskObject.HadWarning; }
        }

        /// <summary>
        /// Returned as the source gives it at the moment of the call; a new message there shows
        /// here without another copy.
        /// </summary>
        public override string LastMessage
        {
            get { return taskObject.LastMessage; }
        }

        /// <summary>
        /// Double taken from the source's ACWP at copy time, 0 when none was attached. This and
        /// every data property below change only the local field, never the source.
        /// </summary>
        public override double ACWP
        {
            get
            {
                return this.acwp;
            }
            set
            {
                this.acwp = value;
            }
        }

        /// <summary>
        /// Stored apart from ActualStart and ActualFinish; setting one does not recompute the
        /// others.
        /// </summary>
        public override double ActualDuration
        {
            get
            {
                return this.actualDuration;
            }
            set
            {
                this.actualDuration = value;
            }
        }

        /// <summary>
        /// Holds default(DateTime) when no source has been copied. Nothing requires it to fall
        /// after ActualStart.
        /// </summary>
        public override DateTime ActualFinish
        {
            get
            {
                return this.actualFinish;
            }
            set
            {
                this.actualFinish = value;
            }
        }

        /// <summary>
        /// Copied as is from the source and not added into Cost or any other field here.
        /// </summary>
        public override double ActualOvertimeCost
        {
            get
            {
                return this.actualOvertimeCost;
            }
            set
            {
                this.actualOvertimeCost = value;
            }
        }

        /// <summary>
        /// Kept apart from ActualWork; setting it leaves ActualWork unchanged.
        /// </summary>
        public override double ActualOvertimeWork
        {
            get
            {
                return this.actualOvertimeWork;
            }
            set
            {
                this.actualOvertimeWork = value;
            }
        }

        /// <summary>
        /// Copied DateTime value. A later change to the source's ActualStart is not seen until
        /// CopyFields runs again.
        /// </summary>
        public override DateTime ActualStart
        {
            get
            {
                return this.actualStart;
            }
            set
            {
                this.actualStart = value;
            }
        }

        /// <summary>
        /// Not derived from Work and RemainingWork; all three hold whatever was copied or set.
        /// </summary>
        public override double ActualWork
        {
            get
            {
                return this.actualWork;
            }
            set
            {
                this.actualWork = value;
            }
        }

        /// <summary>
        /// Baseline values are copied alongside the current ones and never compared here.
        /// CostVariance is not recomputed from Cost minus BaselineCost.
        /// </summary>
        public override double BaselineCost
        {
            get
            {
                return this.baselineCost;
            }
            set
            {
                this.baselineCost = value;
            }
        }

        /// <summary>
        /// Double copied from the source in whatever unit the source uses; no conversion is
        /// applied.
        /// </summary>
        public override double BaselineDuration
        {
            get
            {
                return this.baselineDuration;
            }
            set
            {
                this.baselineDuration = value;
            }
        }

        /// <summary>
        /// Bool copied from the source, separate from the numbered DurationEstimated1 to
        /// DurationEstimated10 flags.
        /// </summary>
        public override bool BaselineDurationEstimated
        {
            get
            {
                return this.baselineDurationEstimated;
            }
            set
            {
                this.baselineDurationEstimated = value;
            }
        }

        /// <summary>
        /// Copied from the source; no ordering against BaselineStart is enforced.
        /// </summary>
        public override DateTime BaselineFinish
        {
            get
            {
                return this.baselineFinish;
            }
            set
            {
                this.baselineFinish = value;
            }
        }

        /// <summary>
        /// Holds default(DateTime) until a source is copied or the setter runs.
        /// </summary>
        public override DateTime BaselineStart
        {
            get
            {
                return this.baselineStart;
            }
            set
            {
                this.baselineStart = value;
            }
        }

        /// <summary>
        /// Copied from the source and not used to derive WorkVariance here.
        /// </summary>
        public override double BaselineWork
        {
            get
            {
                return this.baselineWork;
            }
            set
            {
                this.baselineWork = value;
            }
        }

        /// <summary>
        /// BCWP, BCWS and ACWP are stored side by side. No earned-value figure is derived from them
        /// in this class.
        /// </summary>
        public override double BCWP
        {
            get
            {
                return this.bcwp;
            }
            set
            {
                this.bcwp = value;
            }
        }

        public override double BCWS
        {
            get
            {
                return this.bcws;
            }
            set
            {
                this.bcws = value;
            }
        }

        /// <summary>
        /// Holds the source's ConstraintType as read. Before any copy it has that type's default
        /// value.
        /// </summary>
        public override ConstraintType ConstraintType
        {
            get
            {
                return this.constraintType;
            }
            set
            {
                this.constraintType = value;
            }
        }

        /// <summary>
        /// Copied from the source. It is not the sum of Cost1 to Cost10, which are separate fields.
        /// </summary>
        public override double Cost
        {
            get
            {
                return this.cost;
            }
            set
            {
                this.cost = value;
            }
        }

        /// <summary>
        /// Cost1 through Cost10 each return the field of the same number, filled from the source's
        /// matching property. Changing one leaves the others and Cost unchanged.
        /// </summary>
        public override double Cost1
        {
            get
            {
                return this.cost1;
            }
            set
            {
                this.cost1 = value;
            }
        }

        public override double Cost2
        {
            get
            {
                return this.cost2;
            }
            set
            {
                this.cost2 = value;
            }
        }

        public override double Cost3
        {
            get
            {
                return this.cost3;
            }
            set
            {
                this.cost3 = value;
            }
        }

        public override double Cost4
        {
            get
            {
                return this.cost4;
            }
            set
            {
                this.cost4 = value;
            }
        }

        public override double Cost5
        {
            get
            {
                return this.cost5;
            }
            set
            {
                this.cost5 = value;
            }
        }

        public override double Cost6
        {
            get
            {
                return this.cost6;
            }
            set
            {
                this.cost6 = value;
            }
        }

        public override double Cost7
        {
            get
            {
                return this.cost7;
            }
            set
            {
                this.cost7 = value;
            }
        }

        public override double Cost8
        {
            get
            {
                return this.cost8;
            }
            set
            {
                this.cost8 = value;
            }
        }

        public override double Cost9
        {
            get
            {
                return this.cost9;
            }
            set
            {
                this.cost9 = value;
            }
        }

        public override double Cost10
        {
            get
            {
                return this.cost10;
            }
            set
            {
                this.cost10 = value;
            }
        }

        /// <summary>
        /// Stored value only; setting Cost or BaselineCost does not refresh it.
        /// </summary>
        public override double CostVariance
        {
            get
            {
                return this.costVariance;
            }
            set
            {
                this.costVariance = value;
            }
        }

        /// <summary>
        /// Copied from the source's Created. The setter accepts any DateTime without comparing it
        /// to Start.
        /// </summary>
        public override DateTime Created
        {
            get
            {
                return this.created;
            }
            set
            {
                this.created = value;
            }
        }

        /// <summary>
        /// Copied flag, not recomputed from TotalSlack or any other field.
        /// </summary>
        public override bool Critical
        {
            get
            {
                return this.critical;
            }
            set
            {
                this.critical = value;
            }
        }

        /// <summary>
        /// Date1 through Date10 return their own numbered fields, each filled from the source's
        /// matching DateTime property and default(DateTime) before that.
        /// </summary>
        public override DateTime Date1
        {
            get
            {
                return this.date1;
            }
            set
            {
                this.date1 = value;
            }
        }

        public override DateTime Date2
        {
            get
            {
                return this.date2;
            }
            set
            {
                this.date2 = value;
            }
        }

        public override DateTime Date3
        {
            get
            {
                return this.date3;
            }
            set
            {
                this.date3 = value;
            }
        }

        public override DateTime Date4
        {
            get
            {
                return this.date4;
            }
            set
            {
                this.date4 = value;
            }
        }

        public override DateTime Date5
        {
            get
            {
                return this.date5;
            }
            set
            {
                this.date5 = value;
            }
        }

        public override DateTime Date6
        {
            get
            {
                return this.date6;
            }
            set
            {
                this.date6 = value;
            }
        }

        public override DateTime Date7
        {
            get
            {
                return this.date7;
            }
            set
            {
                this.date7 = value;
            }
        }

        public override DateTime Date8
        {
            get
            {
                return this.date8;
            }
            set
            {
                this.date8 = value;
            }
        }

        public override DateTime Date9
        {
            get
            {
                return this.date9;
            }
            set
            {
                this.date9 = value;
            }
        }

        public override DateTime Date10
        {
            get
            {
                return this.date10;
            }
            set
            {
                this.date10 = value;
            }
        }

        /// <summary>
        /// A string, unlike the DateTime dates, and never filled by CopyFields. It returns null
        /// until a caller sets it, whatever the source holds.
        /// </summary>
        public override string Deadline
        {
            get
            {
                return this.deadline;
            }
            set
            {
                this.deadline = value;
            }
        }

        /// <summary>
        /// Copied from the source. Setting it leaves Start and Finish as they are, since nothing
        /// here schedules.
        /// </summary>
        public override double Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                this.duration = value;
            }
        }

        /// <summary>
        /// Duration1 through Duration10 mirror the source's numbered durations by index. No code
        /// here ties each one to the DurationEstimated flag of the same number.
        /// </summary>
        public override double Duration1
        {
            get
            {
                return this.duration1;
            }
            set
            {
                this.duration1 = value;
            }
        }

        public override double Duration2
        {
            get
            {
                return this.duration2;
            }
            set
            {
                this.duration2 = value;
            }
        }

        public override double Duration3
        {
            get
            {
                return this.duration3;
            }
            set
            {
                this.duration3 = value;
            }
        }

        public override double Duration4
        {
            get
            {
                return this.duration4;
            }
            set
            {
                this.duration4 = value;
            }
        }

        public override double Duration5
        {
            get
            {
                return this.duration5;
            }
            set
            {
                this.duration5 = value;
            }
        }

        public override double Duration6
        {
            get
            {
                return this.duration6;
            }
            set
            {
                this.duration6 = value;
            }
        }

        public override double Duration7
        {
            get
            {
                return this.duration7;
            }
            set
            {
                this.duration7 = value;
            }
        }

        public override double Duration8
        {
            get
            {
                return this.duration8;
            }
            set
            {
                this.duration8 = value;
            }
        }

        public override double Duration9
        {
            get
            {
                return this.duration9;
            }
            set
            {
                this.duration9 = value;
            }
        }

        public override double Duration10
        {
            get
            {
                return this.duration10;
            }
            set
            {
                this.duration10 = value;
            }
        }

        /// <summary>
        /// DurationEstimated1 through DurationEstimated10 are bools copied from the source's
        /// matching numbered properties, false when nothing was copied.
        /// </summary>
        public override bool DurationEstimated1
        {
            get
            {
                return this.durationEstimated1;
            }
            set
            {
                this.durationEstimated1 = value;
            }
        }

        public override bool DurationEstimated2
        {
            get
            {
                return this.durationEstimated2;
            }
            set
            {
                this.durationEstimated2 = value;
            }
        }

        public override bool DurationEstimated3
        {
            get
            {
                return this.durationEstimated3;
            }
            set
            {
                this.durationEstimated3 = value;
            }
        }

        public override bool DurationEstimated4
        {
            get
            {
                return this.durationEstimated4;
            }
            set
            {
                this.durationEstimated4 = value;
            }
        }

        public override bool DurationEstimated5
        {
            get
            {
                return this.durationEstimated5;
            }
            set
            {
                this.durationEstimated5 = value;
            }
        }

        public override bool DurationEstimated6
        {
            get
            {
                return this.durationEstimated6;
            }
            set
            {
                this.durationEstimated6 = value;
            }
        }

        public override bool DurationEstimated7
        {
            get
            {
                return this.durationEstimated7;
            }
            set
            {
                this.durationEstimated7 = value;
            }
        }

        public override bool DurationEstimated8
        {
            get
            {
                return this.durationEstimated8;
            }
            set
            {
                this.durationEstimated8 = value;
            }
        }

        public override bool DurationEstimated9
        {
            get
            {
                return this.durationEstimated9;
            }
            set
            {
                this.durationEstimated9 = value;
            }
        }

        public override bool DurationEstimated10
        {
            get
            {
                return this.durationEstimated10;
            }
            set
            {
                this.durationEstimated10 = value;
            }
        }

        /// <summary>
        /// Stored value, not recomputed from Duration and BaselineDuration.
        /// </summary>
        public override double DurationVariance
        {
            get
            {
                return this.durationVariance;
            }
            set
            {
                this.durationVariance = value;
            }
        }

        /// <summary>
        /// EarlyStart, EarlyFinish, LateStart and LateFinish hold the values read at copy time. No
        /// scheduling pass runs here, so they are not updated when Start or Duration changes.
        /// </summary>
        public override DateTime EarlyFinish
        {
            get
            {
                return this.earlyFinish;
            }
            set
            {
                this.earlyFinish = value;
            }
        }

        public override DateTime EarlyStart
        {
            get
            {
                return this.earlyStart;
            }
            set
            {
                this.earlyStart = value;
            }
        }

        /// <summary>
        /// Never filled by CopyFields, so it reads false after a copy even when the source's value
        /// is true. Only this setter changes it.
        /// </summary>
        public override bool EffortDriven
        {
            get
            {
                return this.effortDriven;
            }
            set
            {
                this.effortDriven = value;
            }
        }

        /// <summary>
        /// Like EffortDriven, skipped by CopyFields; it holds false until set.
        /// </summary>
        public override bool Estimated
        {
            get
            {
                return this.estimated;
            }
            set
            {
                this.estimated = value;
            }
        }

        /// <summary>
        /// Copied flag; nothing in this class treats such tasks differently.
        /// </summary>
        public override bool ExternalTask
        {
            get
            {
                return this.externalTask;
            }
            set
            {
                this.externalTask = value;
            }
        }

        /// <summary>
        /// Copied DateTime, not recalculated from Start plus Duration. For example, doubling
        /// Duration through its setter leaves Finish where it was.
        /// </summary>
        public override DateTime Finish
        {
            get
            {
                return this.finish;
            }
            set
            {
                this.finish = value;
            }
        }

        /// <summary>
        /// Finish1 to Finish10 hold the source's numbered finish dates by index and are independent
        /// of Start1 to Start10.
        /// </summary>
        public override DateTime Finish1
        {
            get
            {
                return this.finish1;
            }
            set
            {
                this.finish1 = value;
            }
        }

        public override DateTime Finish2
        {
            get
            {
                return this.finish2;
            }
            set
            {
                this.finish2 = value;
            }
        }

        public override DateTime Finish3
        {
            get
            {
                return this.finish3;
            }
            set
            {
                this.finish3 = value;
            }
        }

        public override DateTime Finish4
        {
            get
            {
                return this.finish4;
            }
            set
            {
                this.finish4 = value;
            }
        }

        public override DateTime Finish5
        {
            get
            {
                return this.finish5;
            }
            set
            {
                this.finish5 = value;
            }
        }

        public override DateTime Finish6
        {
            get
            {
                return this.finish6;
            }
            set
            {
                this.finish6 = value;
            }
        }

        public override DateTime Finish7
        {
            get
            {
                return this.finish7;
            }
            set
            {
                this.finish7 = value;
            }
        }

        public override DateTime Finish8
        {
            get
            {
                return this.finish8;
            }
            set
            {
                this.finish8 = value;
            }
        }

        public override DateTime Finish9
        {
            get
            {
                return this.finish9;
            }
            set
            {
                this.finish9 = value;
            }
        }

        public override DateTime Finish10
        {
            get
            {
                return this.finish10;
            }
            set
            {
                this.finish10 = value;
            }
        }

        /// <summary>
        /// Copied double, not derived from EarlyFinish and LateFinish here.
        /// </summary>
        public override double FinishSlack
        {
            get
            {
                return this.finishSlack;
            }
            set
            {
                this.finishSlack = value;
            }
        }

        /// <summary>
        /// Stored value; setting Finish or BaselineFinish does not update it.
        /// </summary>
        public override double FinishVariance
        {
            get
            {
                return this.finishVariance;
            }
            set
            {
                this.finishVariance = value;
            }
        }

        /// <summary>
        /// Skipped by CopyFields, so it reads 0 after a copy whatever the source holds. Only this
        /// setter fills it, and Cost is not adjusted when it changes.
        /// </summary>
        public override double FixedCost
        {
            get
            {
                return this.fixedCost;
            }
            set
            {
                this.fixedCost = value;
            }
        }

        /// <summary>
        /// An int, also skipped by CopyFields and 0 until set. No range check is made on the value.
        /// </summary>
        public override int FixedCostAccrual
        {
            get
            {
                return this.fixedCostAccrual;
            }
            set
            {
                this.fixedCostAccrual = value;
            }
        }

        /// <summary>
        /// Flag1 through Flag20 are twenty independent bools, each copied from the source's flag of
        /// the same number.
        /// </summary>
        public override bool Flag1
        {
            get
            {
                return this.flag1;
            }
            set
            {
                this.flag1 = value;
            }
        }

        public override bool Flag2
        {
            get
            {
                return this.flag2;
            }
            set
            {
                this.flag2 = value;
            }
        }

        public override bool Flag3
        {
            get
            {
                return this.flag3;
            }
            set
            {
                this.flag3 = value;
            }
        }

        public override bool Flag4
        {
            get
            {
                return this.flag4;
            }
            set
            {
                this.flag4 = value;
            }
        }

        public override bool Flag5
        {
            get
            {
                return this.flag5;
            }
            set
            {
                this.flag5 = value;
            }
        }

        public override bool Flag6
        {
            get
            {
                return this.flag6;
            }
            set
            {
                this.flag6 = value;
            }
        }

        public override bool Flag7
        {
            get
            {
                return this.flag7;
            }
            set
            {
                this.flag7 = value;
            }
        }

        public override bool Flag8
        {
            get
            {
                return this.flag8;
            }
            set
            {
                this.flag8 = value;
            }
        }

        public override bool Flag9
        {
            get
            {
                return this.flag9;
            }
            set
            {
                this.flag9 = value;
            }
        }

        public override bool Flag10
        {
            get
            {
                return this.flag10;
            }
            set
            {
                this.flag10 = value;
            }
        }

        public override bool Flag11
        {
            get
            {
                return this.flag11;
            }
            set
            {
                this.flag11 = value;
            }
        }

        public override bool Flag12
        {
            get
            {
                return this.flag12;
            }
            set
            {
                this.flag12 = value;
            }
        }

        public override bool Flag13
        {
            get
            {
                return this.flag13;
            }
            set
            {
                this.flag13 = value;
            }
        }

        public override bool Flag14
        {
            get
            {
                return this.flag14;
            }
            set
            {
                this.flag14 = value;
            }
        }

        public override bool Flag15
        {
            get
            {
                return this.flag15;
            }
            set
            {
                this.flag15 = value;
            }
        }

        public override bool Flag16
        {
            get
            {
                return this.flag16;
            }
            set
            {
                this.flag16 = value;
            }
        }

        public override bool Flag17
        {
            get
            {
                return this.flag17;
            }
            set
            {
                this.flag17 = value;
            }
        }

        public override bool Flag18
        {
            get
            {
                return this.flag18;
            }
            set
            {
                this.flag18 = value;
            }
        }

        public override bool Flag19
        {
            get
            {
                return this.flag19;
            }
            set
            {
                this.flag19 = value;
            }
        }

        public override bool Flag20
        {
            get
            {
                return this.flag20;
            }
            set
            {
                this.flag20 = value;
            }
        }

        /// <summary>
        /// Copied double, independent of TotalSlack, StartSlack and FinishSlack.
        /// </summary>
        public override double FreeSlack
        {
            get
            {
                return this.freeSlack;
            }
            set
            {
                this.freeSlack = value;
            }
        }

        /// <summary>
        /// A string here. It and UniqueID are copied separately, and neither is checked for
        /// uniqueness or format.
        /// </summary>
        public override String ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public override DateTime LateFinish
        {
            get
            {
                return this.lateFinish;
            }
            set
            {
                this.lateFinish = value;
            }
        }

        public override DateTime LateStart
        {
            get
            {
                return this.lateStart;
            }
            set
            {
                this.lateStart = value;
            }
        }

        /// <summary>
        /// LevelIndividualAssignments, LevelingCanSplit and LevelingDelay are copied as stored and
        /// not acted on by this class.
        /// </summary>
        public override bool LevelIndividualAssignments
        {
            get
            {
                return this.levelIndividualAssignments;
            }
            set
            {
                this.levelIndividualAssignments = value;
            }
        }

        public override bool LevelingCanSplit
        {
            get
            {
                return this.levelingCanSplit;
            }
            set
            {
                this.levelingCanSplit = value;
            }
        }

        /// <summary>
        /// Double copied from the source; it does not shift Start or Finish here.
        /// </summary>
        public override double LevelingDelay
        {
            get
            {
                return this.levelingDelay;
            }
            set
            {
                this.levelingDelay = value;
            }
        }

        /// <summary>
        /// Copied bool; no linked data is loaded or followed from it.
        /// </summary>
        public override bool LinkedFields
        {
            get
            {
                return this.linkedFields;
            }
            set
            {
                this.linkedFields = value;
            }
        }

        /// <summary>
        /// Copied flag, false when nothing was copied.
        /// </summary>
        public override bool Marked
        {
            get
            {
                return this.marked;
            }
            set
            {
                this.marked = value;
            }
        }

        /// <summary>
        /// Copied flag, not derived from Duration. Milestone can read true beside a nonzero
        /// Duration if that is what was copied or set.
        /// </summary>
        public override bool Milestone
        {
            get
            {
                return this.milestone;
            }
            set
            {
                this.milestone = value;
            }
        }

        /// <summary>
        /// Copied string, null when the source's Name is null or no source was attached. Callers
        /// that format it should allow for null.
        /// </summary>
        public override String Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Copied string, kept in full with no trimming or length limit.
        /// </summary>
        public override String Notes
        {
            get
            {
                return this.notes;
            }
            set
            {
                this.notes = value;
            }
        }

        /// <summary>
        /// Number1 through Number20 are doubles, each from the source's Number of the same index;
        /// unset ones read 0.
        /// </summary>
        public override double Number1
        {
            get
            {
                return this.number1;
            }
            set
            {
                this.number1 = value;
            }
        }

        public override double Number2
        {
            get
            {
                return this.number2;
            }
            set
            {
                this.number2 = value;
            }
        }

        public override double Number3
        {
            get
            {
                return this.number3;
            }
            set
            {
                this.number3 = value;
            }
        }

        public override double Number4
        {
            get
            {
                return this.number4;
            }
            set
            {
                this.number4 = value;
            }
        }

        public override double Number5
        {
            get
            {
                return this.number5;
            }
            set
            {
                this.number5 = value;
            }
        }

        public override double Number6
        {
            get
            {
                return this.number6;
            }
            set
            {
                this.number6 = value;
            }
        }

        public override double Number7
        {
            get
            {
                return this.number7;
            }
            set
            {
                this.number7 = value;
            }
        }

        public override double Number8
        {
            get
            {
                return this.number8;
            }
            set
            {
                this.number8 = value;
            }
        }

        public override double Number9
        {
            get
            {
                return this.number9;
            }
            set
            {
                this.number9 = value;
            }
        }

        public override double Number10
        {
            get
            {
                return this.number10;
            }
            set
            {
                this.number10 = value;
            }
        }

        public override double Number11
        {
            get
            {
                return this.number11;
            }
            set
            {
                this.number11 = value;
            }
        }

        public override double Number12
        {
            get
            {
                return this.number12;
            }
            set
            {
                this.number12 = value;
            }
        }

        public override double Number13
        {
            get
            {
                return this.number13;
            }
            set
            {
                this.number13 = value;
            }
        }

        public override double Number14
        {
            get
            {
                return this.number14;
            }
            set
            {
                this.number14 = value;
            }
        }

        public override double Number15
        {
            get
            {
                return this.number15;
            }
            set
            {
                this.number15 = value;
            }
        }

        public override double Number16
        {
            get
            {
                return this.number16;
            }
            set
            {
                this.number16 = value;
            }
        }

        public override double Number17
        {
            get
            {
                return this.number17;
            }
            set
            {
                this.number17 = value;
            }
        }

        public override double Number18
        {
            get
            {
                return this.number18;
            }
            set
            {
                this.number18 = value;
            }
        }

        public override double Number19
        {
            get
            {
                return this.number19;
            }
            set
            {
                this.number19 = value;
            }
        }

        public override double Number20
        {
            get
            {
                return this.number20;
            }
            set
            {
                this.number20 = value;
            }
        }
        
        /// <summary>
        /// Excluded from XML serialization. The getter returns the list held in the field, so
        /// callers that add to it change this object's children directly while the source's list
        /// stays as it was.
        /// </summary>
        [XmlIgnoreAttribute]
        public override List<IBelrovelTask> OutlineChildren
        {
            // Can return null when the source had no children list at copy time or no source was
            // attached. Unlike Resources, it is not created on first read.
            get
            {
                return this.outlineChildren;
            }
            // Replaces the field outright. A later CopyFields overwrites it only when the new
            // source reports a non-null children list.
            set
            {
                this.outlineChildren = value;
            }
        }

        /// <summary>
        /// Int copied from the source, not checked against how deep the task sits among
        /// OutlineChildren.
        /// </summary>
        public override int OutlineLevel
        {
            get
            {
                return this.outlineLevel;
            }
            set
            {
                this.outlineLevel = value;
            }
        }

        /// <summary>
        /// OutlineCode1 through OutlineCode10 are strings copied by index from the source, null
        /// when absent.
        /// </summary>
        public override String OutlineCode1
        {
            get
            {
                return this.outlineCode1;
            }
            set
            {
                this.outlineCode1 = value;
            }
        }

        public override String OutlineCode2
        {
            get
            {
                return this.outlineCode2;
            }
            set
            {
                this.outlineCode2 = value;
            }
        }

        public override String OutlineCode3
        {
            get
            {
                return this.outlineCode3;
            }
            set
            {
                this.outlineCode3 = value;
            }
        }

        public override String OutlineCode4
        {
            get
            {
                return this.outlineCode4;
            }
            set
            {
                this.outlineCode4 = value;
            }
        }

        public override String OutlineCode5
        {
            get
            {
                return this.outlineCode5;
            }
            set
            {
                this.outlineCode5 = value;
            }
        }

        public override String OutlineCode6
        {
            get
            {
                return this.outlineCode6;
            }
            set
            {
                this.outlineCode6 = value;
            }
        }

        public override String OutlineCode7
        {
            get
            {
                return this.outlineCode7;
            }
            set
            {
                this.outlineCode7 = value;
            }
        }

        public override String OutlineCode8
        {
            get
            {
                return this.outlineCode8;
            }
            set
            {
                this.outlineCode8 = value;
            }
        }

        public override String OutlineCode9
        {
            get
            {
                return this.outlineCode9;
            }
            set
            {
                this.outlineCode9 = value;
            }
        }

        public override String OutlineCode10
        {
            get
            {
                return this.outlineCode10;
            }
            set
            {
                this.outlineCode10 = value;
            }
        }

        /// <summary>
        /// A string copied as is; OutlineLevel is not parsed from it.
        /// </summary>
        public override String OutlineNumber
        {
            get
            {
                return this.outlineNumber;
            }
            set
            {
                this.outlineNumber = value;
            }
        }

        /// <summary>
        /// Copied flag, not computed from Resources.
        /// </summary>
        public override bool Overallocated
        {
            get
            {
                return this.overallocated;
            }
            set
            {
                this.overallocated = value;
            }
        }

        /// <summary>
        /// Copied double, separate from ActualOvertimeCost and RemainingOvertimeCost.
        /// </summary>
        public override double OvertimeCost
        {
            get
            {
                return this.overtimeCost;
            }
            set
            {
                this.overtimeCost = value;
            }
        }

        /// <summary>
        /// Stored apart from RegularWork and Work. No sum is formed, so after edits Work need not
        /// equal RegularWork plus OvertimeWork.
        /// </summary>
        public override double OvertimeWork
        {
            get
            {
                return this.overtimeWork;
            }
            set
            {
                this.overtimeWork = value;
            }
        }

        /// <summary>
        /// Stored as given with no clamping; a value such as 150 or -5 set here is returned
        /// unchanged.
        /// </summary>
        public override double PercentComplete
        {
            get
            {
                return this.percentComplete;
            }
            set
            {
                this.percentComplete = value;
            }
        }

        /// <summary>
        /// Also unclamped, and independent of PercentComplete and the work fields.
        /// </summary>
        public override double PercentWorkComplete
        {
            get
            {
                return this.percentWorkComplete;
            }
            set
            {
                this.percentWorkComplete = value;
            }
        }

        /// <summary>
        /// Copied string, not kept in step with UniqueIDPredecessors or WBSPredecessors. Changing
        /// one leaves the others showing the old links.
        /// </summary>
        public override String Predecessors
        {
            get
            {
                return this.predecessors;
            }
            set
            {
                this.predecessors = value;
            }
        }

        /// <summary>
        /// PreleveledStart and PreleveledFinish are plain copies; nothing here moves Start or
        /// Finish relative to them.
        /// </summary>
        public override DateTime PreleveledFinish
        {
            get
            {
                return this.preleveledFinish;
            }
            set
            {
                this.preleveledFinish = value;
            }
        }

        public override DateTime PreleveledStart
        {
            get
            {
                return this.preleveledStart;
            }
            set
            {
                this.preleveledStart = value;
            }
        }

        /// <summary>
        /// Int copied from the source with no range check; 0 before any copy.
        /// </summary>
        public override int Priority
        {
            get
            {
                return this.priority;
            }
            set
            {
                this.priority = value;
            }
        }

        /// <summary>
        /// Copied string; it does not tie this object to any project instance.
        /// </summary>
        public override string Project
        {
            get
            {
                return this.project;
            }
            set
            {
                this.project = value;
            }
        }

        public override bool Recurring
        {
            get
            {
                return this.recurring;
            }
            set
            {
                this.recurring = value;
            }
        }

        /// <summary>
        /// Copied double; see OvertimeWork for how it relates to Work.
        /// </summary>
        public override double RegularWork
        {
            get
            {
                return this.regularWork;
            }
            set
            {
                this.regularWork = value;
            }
        }

        /// <summary>
        /// RemainingCost, RemainingDuration, RemainingOvertimeCost, RemainingOvertimeWork and
        /// RemainingWork are copies. None is recomputed when PercentComplete or the actual values
        /// change.
        /// </summary>
        public override double RemainingCost
        {
            get
            {
                return this.remainingCost;
            }
            set
            {
                this.remainingCost = value;
            }
        }

        public override double RemainingDuration
        {
            get
            {
                return this.remainingDuration;
            }
            set
            {
                this.remainingDuration = value;
            }
        }

        public override double RemainingOvertimeCost
        {
            get
            {
                return this.remainingOvertimeCost;
            }
            set
            {
                this.remainingOvertimeCost = value;
            }
        }

        public override double RemainingOvertimeWork
        {
            get
            {
                return this.remainingOvertimeWork;
            }
            set
            {
                this.remainingOvertimeWork = value;
            }
        }

        public override double RemainingWork
        {
            get
            {
                return this.remainingWork;
            }
            set
            {
                this.remainingWork = value;
            }
        }

        /// <summary>
        /// Copied string, not rebuilt from Resources, so the two can disagree after either one
        /// changes.
        /// </summary>
        public override String ResourceInitials
        {
            get
            {
                return this.resourceInitials;
            }
            set
            {
                this.resourceInitials = value;
            }
        }

        /// <summary>
        /// Like ResourceInitials, a copied string that Resources does not update.
        /// </summary>
        public override String ResourceNames
        {
            get
            {
                return this.resourceNames;
            }
            set
            {
                this.resourceNames = value;
            }
        }

        /// <summary>
        /// Never filled by CopyFields; callers build it up through the list this getter returns.
        /// </summary>
        public override List<IResource> Resources
        {
            get
            {
                // Created on first read, so the getter never returns null. For example, right
                // after the constructor Resources.Count is 0 instead of throwing.
                if (this.resources == null)
                {
                    this.resources = new List<IResource>();
                }
                // Returns the stored list itself, so an Add on the result persists and the next
                // read sees it.
                return this.resources;
            }
            // Accepts null. The next read then creates a new empty list, dropping whatever was
            // held before.
            set
            {
                this.resources = value;
            }
        }

        /// <summary>
        /// Never filled by CopyFields; it holds false unless set here.
        /// </summary>
        public override bool ResponsePending
        {
            get
            {
                return this.responsePending;
            }
            set
            {
                this.responsePending = value;
            }
        }

        /// <summary>
        /// Resume and Stop are copied DateTimes, and neither is checked against Start or Finish.
        /// </summary>
        public override DateTime Resume
        {
            get
            {
                return this.resume;
            }
            set
            {
                this.resume = value;
            }
        }

        public override bool Rollup
        {
            get
            {
                return this.rollup;
            }
            set
            {
                this.rollup = value;
            }
        }

        /// <summary>
        /// Copied DateTime. Changing it moves nothing else; for example, Finish keeps its old
        /// value.
        /// </summary>
        public override DateTime Start
        {
            get
            {
                return this.start;
            }
            set
            {
                this.start = value;
            }
        }

        /// <summary>
        /// Start1 to Start10 carry the source's numbered start dates by index.
        /// </summary>
        public override DateTime Start1
        {
            get
            {
                return this.start1;
            }
            set
            {
                this.start1 = value;
            }
        }

        public override DateTime Start2
        {
            get
            {
                return this.start2;
            }
            set
            {
                this.start2 = value;
            }
        }

        public override DateTime Start3
        {
            get
            {
                return this.start3;
            }
            set
            {
                this.start3 = value;
            }
        }

        public override DateTime Start4
        {
            get
            {
                return this.start4;
            }
            set
            {
                this.start4 = value;
            }
        }

        public override DateTime Start5
        {
            get
            {
                return this.start5;
            }
            set
            {
                this.start5 = value;
            }
        }

        public override DateTime Start6
        {
            get
            {
                return this.start6;
            }
            set
            {
                this.start6 = value;
            }
        }

        public override DateTime Start7
        {
            get
            {
                return this.start7;
            }
            set
            {
                this.start7 = value;
            }
        }

        public override DateTime Start8
        {
            get
            {
                return this.start8;
            }
            set
            {
                this.start8 = value;
            }
        }

        public override DateTime Start9
        {
            get
            {
                return this.start9;
            }
            set
            {
                this.start9 = value;
            }
        }

        public override DateTime Start10
        {
            get
            {
                return this.start10;
            }
            set
            {
                this.start10 = value;
            }
        }

        /// <summary>
        /// Copied double, not derived from EarlyStart and LateStart.
        /// </summary>
        public override double StartSlack
        {
            get
            {
                return this.startSlack;
            }
            set
            {
                this.startSlack = value;
            }
        }

        /// <summary>
        /// Stored value, not refreshed when Start or BaselineStart is set.
        /// </summary>
        public override double StartVariance
        {
            get
            {
                return this.startVariance;
            }
            set
            {
                this.startVariance = value;
            }
        }

        public override DateTime Stop
        {
            get
            {
                return this.stop;
            }
            set
            {
                this.stop = value;
            }
        }

        /// <summary>
        /// Copied string; no subproject is loaded from it.
        /// </summary>
        public override String Subproject
        {
            get
            {
                return this.subproject;
            }
            set
            {
                this.subproject = value;
            }
        }

        /// <summary>
        /// Copied string, not kept in step with UniqueIDSuccessors or WBSSuccessors. No back-link
        /// is made on the successor tasks.
        /// </summary>
        public override String Successors
        {
            get
            {
                return this.successors;
            }
            set
            {
                this.successors = value;
            }
        }

        /// <summary>
        /// Copied flag, not derived from whether OutlineChildren is empty.
        /// </summary>
        public override bool Summary
        {
            get
            {
                return this.summary;
            }
            set
            {
                this.summary = value;
            }
        }

        /// <summary>
        /// Text1 through Text30 are thirty separate strings, each from the source's Text of the
        /// same number and null when the source had none.
        /// </summary>
        public override String Text1
        {
            get
            {
                return this.text1;
            }
            set
            {
                this.text1 = value;
            }
        }

        public override String Text2
        {
            get
            {
                return this.text2;
            }
            set
            {
                this.text2 = value;
            }
        }

        public override String Text3
        {
            get
            {
                return this.text3;
            }
            set
            {
                this.text3 = value;
            }
        }

        public override String Text4
        {
            get
            {
                return this.text4;
            }
            set
            {
                this.text4 = value;
            }
        }

        public override String Text5
        {
            get
            {
                return this.text5;
            }
            set
            {
                this.text5 = value;
            }
        }

        public override String Text6
        {
            get
            {
                return this.text6;
            }
            set
            {
                this.text6 = value;
            }
        }

        public override String Text7
        {
            get
            {
                return this.text7;
            }
            set
            {
                this.text7 = value;
            }
        }

        public override String Text8
        {
            get
            {
                return this.text8;
            }
            set
            {
                this.text8 = value;
            }
        }

        public override String Text9
        {
            get
            {
                return this.text9;
            }
            set
            {
                this.text9 = value;
            }
        }

        public override String Text10
        {
            get
            {
                return this.text10;
            }
            set
            {
                this.text10 = value;
            }
        }

        public override String Text11
        {
            get
            {
                return this.text11;
            }
            set
            {
                this.text11 = value;
            }
        }

        public override String Text12
        {
            get
            {
                return this.text12;
            }
            set
            {
                this.text12 = value;
            }
        }

        public override String Text13
        {
            get
            {
                return this.text13;
            }
            set
            {
                this.text13 = value;
            }
        }

        public override String Text14
        {
            get
            {
                return this.text14;
            }
            set
            {
                this.text14 = value;
            }
        }

        public override String Text15
        {
            get
            {
                return this.text15;
            }
            set
            {
                this.text15 = value;
            }
        }

        public override String Text16
        {
            get
            {
                return this.text16;
            }
            set
            {
                this.text16 = value;
            }
        }

        public override String Text17
        {
            get
            {
                return this.text17;
            }
            set
            {
                this.text17 = value;
            }
        }

        public override String Text18
        {
            get
            {
                return this.text18;
            }
            set
            {
                this.text18 = value;
            }
        }

        public override String Text19
        {
            get
            {
                return this.text19;
            }
            set
            {
                this.text19 = value;
            }
        }

        public override String Text20
        {
            get
            {
                return this.text20;
            }
            set
            {
                this.text20 = value;
            }
        }

        public override String Text21
        {
            get
            {
                return this.text21;
            }
            set
            {
                this.text21 = value;
            }
        }

        public override String Text22
        {
            get
            {
                return this.text22;
            }
            set
            {
                this.text22 = value;
            }
        }

        public override String Text23
        {
            get
            {
                return this.text23;
            }
            set
            {
                this.text23 = value;
            }
        }

        public override String Text24
        {
            get
            {
                return this.text24;
            }
            set
            {
                this.text24 = value;
            }
        }

        public override String Text25
        {
            get
            {
                return this.text25;
            }
            set
            {
                this.text25 = value;
            }
        }

        public override String Text26
        {
            get
            {
                return this.text26;
            }
            set
            {
                this.text26 = value;
            }
        }

        public override String Text27
        {
            get
            {
                return this.text27;
            }
            set
            {
                this.text27 = value;
            }
        }

        public override String Text28
        {
            get
            {
                return this.text28;
            }
            set
            {
                this.text28 = value;
            }
        }

        public override String Text29
        {
            get
            {
                return this.text29;
            }
            set
            {
                this.text29 = value;
            }
        }

        public override String Text30
        {
            get
            {
                return this.text30;
            }
            set
            {
                this.text30 = value;
            }
        }

        /// <summary>
        /// Copied double; Critical is not set from it.
        /// </summary>
        public override double TotalSlack
        {
            get
            {
                return this.totalSlack;
            }
            set
            {
                this.totalSlack = value;
            }
        }

        /// <summary>
        /// Copied string; nothing here checks it against other tasks.
        /// </summary>
        public override String UniqueID
        {
            get
            {
                return this.uniqueID;
            }
            set
            {
                this.uniqueID = value;
            }
        }

        /// <summary>
        /// Never assigned by CopyFields, so it is null until this setter runs, even after Convert.
        /// </summary>
        public override String UniqueQualifier
        {
            get
            {
                return this.uniqueQualifier;
            }
            set
            {
                this.uniqueQualifier = value;
            }
        }

        /// <summary>
        /// Copied string, kept apart from Predecessors and WBSPredecessors.
        /// </summary>
        public override String UniqueIDPredecessors
        {
            get
            {
                return this.uniqueIDPredecessors;
            }
            set
            {
                this.uniqueIDPredecessors = value;
            }
        }

        public override String UniqueIDSuccessors
        {
            get
            {
                return this.uniqueIDSuccessors;
            }
            set
            {
                this.uniqueIDSuccessors = value;
            }
        }

        /// <summary>
        /// Never set by CopyFields or by any other setter here; it changes only when a caller
        /// assigns it.
        /// </summary>
        public override bool UpdateNeeded
        {
            get
            {
                return this.updateNeeded;
            }
            set
            {
                this.updateNeeded = value;
            }
        }

        /// <summary>
        /// A string here rather than a double, copied from the source's VAC and not computed from
        /// the cost fields.
        /// </summary>
        public override String VAC
        {
            get
            {
                return this.vac;
            }
            set
            {
                this.vac = value;
            }
        }

        /// <summary>
        /// Copied string. WBSPredecessors and WBSSuccessors are stored separately and not checked
        /// against it.
        /// </summary>
        public override String WBS
        {
            get
            {
                return this.wbs;
            }
            set
            {
                this.wbs = value;
            }
        }

        public override String WBSPredecessors
        {
            get
            {
                return this.wbsPredecessors;
            }
            set
            {
                this.wbsPredecessors = value;
            }
        }

        public override String WBSSuccessors
        {
            get
            {
                return this.wbsSuccessors;
            }
            set
            {
                this.wbsSuccessors = value;
            }
        }

        /// <summary>
        /// Copied double, with no rule that it equals ActualWork plus RemainingWork.
        /// </summary>
        public override double Work
        {
            get
            {
                return this.work;
            }
            set
            {
                this.work = value;
            }
        }

        /// <summary>
        /// Stored value, not refreshed when Work or BaselineWork changes.
        /// </summary>
        public override double WorkVariance
        {
            get
            {
                return this.workVariance;
            }
            set
            {
                this.workVariance = value;
            }
        }

        /// <summary>
        /// The setter changes only this field, so Copy and Initialize still go to the attached
        /// source whatever this holds.
        /// </summary>
        public override string TaskProvider
        {
            get
            {
                return this.taskProvider;
            }
            set
            {
                this.taskProvider = value;
            }
        }
    }
}
