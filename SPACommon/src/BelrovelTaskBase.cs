/*
 * Defines an abstract base for the program's task objects. Apart from StatusDate, every member is
 * abstract, so a derived class supplies all storage and behavior while callers work through this
 * type or IBelrovelTask. Convert takes a source object, a qualifier and a string dictionary and
 * returns a bool. HadError, HadWarning and LastMessage expose outcome state read-only, and
 * ExtractionUpdate lets a caller hand in a progress handler. The class is Serializable, and
 * XmlInclude names BelrovelTask so the XmlSerializer can write and read that derived type wherever
 * this base is the declared type; the base itself imposes no call order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SAL;
using SPACommon.Objects;

namespace SPACommon
{
	/// <summary>
	/// Contains all the inheritable properties, methods, and events for a BelrovelTask
	/// </summary>
    [Serializable]
	[XmlInclude(typeof(BelrovelTask))]
	public abstract class BelrovelTaskBase : IBelrovelTask
	{
		#region Internal Properties

		/// <summary>
		/// The last status date of the task (used for copying purposes only)
		/// </summary>
		public DateTime StatusDate { get; set; }
		#endregion

		#region Public Methods

		/// <summary>
		/// Each concrete task decides how the untyped source object is read, what the qualifier and
		/// the dictionary of strings keyed by strings are used for, and what the bool means.
		/// Nothing at this level checks o for null or for its runtime type, so that falls to the
		/// override.
		/// </summary>
		public abstract bool Convert(object o, string uniqueQualifier, Dictionary<string, string> filteredTasks);

		/// <summary>
		/// This is a set-only property rather than an event, so a caller attaches a handler by
		/// assignment and cannot read it back. Whether a later assignment replaces or joins an
		/// earlier handler, and when it is raised, is up to the override.
		/// </summary>
		public abstract EventHandler<TaskExtractionArgs> ExtractionUpdate { set; }

		/// <summary>
		/// Returns the interface type, so a copy may come back as any IBelrovelTask implementation.
		/// StatusDate is the one concrete property here, so an override building a new object must
		/// set it itself if the value should survive the copy.
		/// </summary>
		public abstract IBelrovelTask Copy();

		/// <summary>
		/// Takes no arguments and returns nothing; any default state a derived task needs must be
		/// set up by the override.
		/// </summary>
		public abstract void Initialize();

		#endregion

		#region Public Properties

		/// <summary>
		/// Get-only at this level, so outside code can read the error state but never set or clear
		/// it.
		/// </summary>
		public abstract bool HadError { get; }

		/// <summary>
		/// Kept separate from HadError, so a task may report a warning without an error, and
		/// callers that care about both must check both.
		/// </summary>
		public abstract bool HadWarning { get; }
		/// <summary>
		/// The base gives no rule on whether this is null or empty when neither HadError nor
		/// HadWarning is set.
		/// </summary>
		public abstract string LastMessage { get;}


		/// <summary>
		/// ACWP, BCWP and BCWS are plain doubles; no units, signs or ranges are enforced here.
		/// </summary>
		public abstract double ACWP { get; set; }

		public abstract double ActualDuration { get; set; }

		public abstract DateTime ActualFinish { get; set; }

		public abstract double ActualOvertimeCost { get; set; }

		public abstract double ActualOvertimeWork { get; set; }

		public abstract DateTime ActualStart { get; set; }

		public abstract double ActualWork { get; set; }

		public abstract double BaselineCost { get; set; }

		public abstract double BaselineDuration { get; set; }

		public abstract bool BaselineDurationEstimated { get; set; }

		public abstract DateTime BaselineFinish { get; set; }

		public abstract DateTime BaselineStart { get; set; }

		public abstract double BaselineWork { get; set; }

		public abstract double BCWP { get; set; }

		public abstract double BCWS { get; set; }

		/// <summary>
		/// The property shares its name with its type. Inside derived classes the name
		/// ConstraintType can mean either one, and C# settles which by context.
		/// </summary>
		public abstract ConstraintType ConstraintType { get; set; }

		public abstract double Cost { get; set; }

		/// <summary>
		/// Cost1 to Cost10 are ten separate abstract doubles beside Cost. Adding an eleventh means
		/// a new abstract member here, and every non-abstract subclass then has to override it or
		/// fail to compile.
		/// </summary>
		public abstract double Cost1 { get; set; }

		public abstract double Cost2 { get; set; }

		public abstract double Cost3 { get; set; }

		public abstract double Cost4 { get; set; }

		public abstract double Cost5 { get; set; }

		public abstract double Cost6 { get; set; }

		public abstract double Cost7 { get; set; }

		public abstract double Cost8 { get; set; }

		public abstract double Cost9 { get; set; }

		public abstract double Cost10 { get; set; }

		public abstract double CostVariance { get; set; }

		public abstract DateTime Created { get; set; }

		public abstract bool Critical { get; set; }

		/// <summary>
		/// DateTime is a value type, so these ten dates can never be null; an override has to pick
		/// some value to stand for an absent date.
		/// </summary>
		public abstract DateTime Date1 { get; set; }

		public abstract DateTime Date2 { get; set; }

		public abstract DateTime Date3 { get; set; }

		public abstract DateTime Date4 { get; set; }

		public abstract DateTime Date5 { get; set; }

		public abstract DateTime Date6 { get; set; }

		public abstract DateTime Date7 { get; set; }

		public abstract DateTime Date8 { get; set; }

		public abstract DateTime Date9 { get; set; }

		public abstract DateTime Date10 { get; set; }

		/// <summary>
		/// Deadline is a string, unlike the DateTime schedule fields around it, so any parsing or
		/// formatting is left to the override and its callers.
		/// </summary>
		public abstract string Deadline { get; set; }

		public abstract double Duration { get; set; }

		public abstract double Duration1 { get; set; }

		public abstract double Duration2 { get; set; }

		public abstract double Duration3 { get; set; }

		public abstract double Duration4 { get; set; }

		public abstract double Duration5 { get; set; }

		public abstract double Duration6 { get; set; }

		public abstract double Duration7 { get; set; }

		public abstract double Duration8 { get; set; }

		public abstract double Duration9 { get; set; }

		public abstract double Duration10 { get; set; }

		/// <summary>
		/// DurationEstimated1 to DurationEstimated10 match Duration1 to Duration10 by number in
		/// name only; nothing here ties a flag to its duration.
		/// </summary>
		public abstract bool DurationEstimated1 { get; set; }

		public abstract bool DurationEstimated2 { get; set; }

		public abstract bool DurationEstimated3 { get; set; }

		public abstract bool DurationEstimated4 { get; set; }

		public abstract bool DurationEstimated5 { get; set; }

		public abstract bool DurationEstimated6 { get; set; }

		public abstract bool DurationEstimated7 { get; set; }

		public abstract bool DurationEstimated8 { get; set; }

		public abstract bool DurationEstimated9 { get; set; }

		public abstract bool DurationEstimated10 { get; set; }

		public abstract double DurationVariance { get; set; }

		public abstract DateTime EarlyFinish { get; set; }

		public abstract DateTime EarlyStart { get; set; }

		public abstract bool EffortDriven { get; set; }

		public abstract bool Estimated { get; set; }

		public abstract bool ExternalTask { get; set; }

		public abstract DateTime Finish { get; set; }

		public abstract DateTime Finish1 { get; set; }

		public abstract DateTime Finish2 { get; set; }

		public abstract DateTime Finish3 { get; set; }

		public abstract DateTime Finish4 { get; set; }

		public abstract DateTime Finish5 { get; set; }

		public abstract DateTime Finish6 { get; set; }

		public abstract DateTime Finish7 { get; set; }

		public abstract DateTime Finish8 { get; set; }

		public abstract DateTime Finish9 { get; set; }

		public abstract DateTime Finish10 { get; set; }

		public abstract double FinishSlack { get; set; }

		public abstract double FinishVariance { get; set; }

		public abstract double FixedCost { get; set; }

		/// <summary>
		/// An int rather than an enum, so the meaning of each accrual value is not fixed by this
		/// type.
		/// </summary>
		public abstract int FixedCostAccrual { get; set; }

		/// <summary>
		/// Twenty bool slots, Flag1 to Flag20, the second largest numbered set after Text.
		/// </summary>
		public abstract bool Flag1 { get; set; }

		public abstract bool Flag2 { get; set; }

		public abstract bool Flag3 { get; set; }

		public abstract bool Flag4 { get; set; }

		public abstract bool Flag5 { get; set; }

		public abstract bool Flag6 { get; set; }

		public abstract bool Flag7 { get; set; }

		public abstract bool Flag8 { get; set; }

		public abstract bool Flag9 { get; set; }

		public abstract bool Flag10 { get; set; }

		public abstract bool Flag11 { get; set; }

		public abstract bool Flag12 { get; set; }

		public abstract bool Flag13 { get; set; }

		public abstract bool Flag14 { get; set; }

		public abstract bool Flag15 { get; set; }

		public abstract bool Flag16 { get; set; }

		public abstract bool Flag17 { get; set; }

		public abstract bool Flag18 { get; set; }

		public abstract bool Flag19 { get; set; }

		public abstract bool Flag20 { get; set; }

		public abstract double FreeSlack { get; set; }

		/// <summary>
		/// ID and UniqueID are strings, so ordinal ordering is by text: "10" sorts before "9"
		/// because '1' comes before '9'.
		/// </summary>
		public abstract string ID { get; set; }

		public abstract DateTime LateFinish { get; set; }

		public abstract DateTime LateStart { get; set; }

		public abstract bool LevelIndividualAssignments { get; set; }

		public abstract bool LevelingCanSplit { get; set; }

		public abstract double LevelingDelay { get; set; }

		public abstract bool LinkedFields { get; set; }

		public abstract bool Marked { get; set; }

		public abstract bool Milestone { get; set; }

		public abstract string Name { get; set; }

		public abstract string Notes { get; set; }

		/// <summary>
		/// Number1 to Number20 are twenty double slots with no range enforced.
		/// </summary>
		public abstract double Number1 { get; set; }

		public abstract double Number2 { get; set; }

		public abstract double Number3 { get; set; }

		public abstract double Number4 { get; set; }

		public abstract double Number5 { get; set; }

		public abstract double Number6 { get; set; }

		public abstract double Number7 { get; set; }

		public abstract double Number8 { get; set; }

		public abstract double Number9 { get; set; }

		public abstract double Number10 { get; set; }

		public abstract double Number11 { get; set; }

		public abstract double Number12 { get; set; }

		public abstract double Number13 { get; set; }

		public abstract double Number14 { get; set; }

		public abstract double Number15 { get; set; }

		public abstract double Number16 { get; set; }

		public abstract double Number17 { get; set; }

		public abstract double Number18 { get; set; }

		public abstract double Number19 { get; set; }

		public abstract double Number20 { get; set; }

		/// <summary>
		/// The XmlSerializer cannot build list elements typed as an interface such as
		/// IBelrovelTask. XmlIgnore asks it to leave the child-task list out, so that list does not
		/// pass through XML.
		/// </summary>
		[XmlIgnore] public abstract List<IBelrovelTask> OutlineChildren { get; set; }

		public abstract int OutlineLevel { get; set; }

		public abstract string OutlineCode1 { get; set; }

		public abstract string OutlineCode2 { get; set; }

		public abstract string OutlineCode3 { get; set; }

		public abstract string OutlineCode4 { get; set; }

		public abstract string OutlineCode5 { get; set; }

		public abstract string OutlineCode6 { get; set; }

		public abstract string OutlineCode7 { get; set; }

		public abstract string OutlineCode8 { get; set; }

		public abstract string OutlineCode9 { get; set; }

		public abstract string OutlineCode10 { get; set; }

		/// <summary>
		/// OutlineNumber is a string while OutlineLevel is an int; nothing at this level keeps the
		/// two consistent.
		/// </summary>
		public abstract string OutlineNumber { get; set; }

		public abstract bool Overallocated { get; set; }

		public abstract double OvertimeCost { get; set; }

		public abstract double OvertimeWork { get; set; }

		/// <summary>
		/// PercentComplete and PercentWorkComplete are unconstrained doubles; whether half done is
		/// stored as 50 or 0.5 is not decided here.
		/// </summary>
		public abstract double PercentComplete { get; set; }

		public abstract double PercentWorkComplete { get; set; }

		/// <summary>
		/// Predecessors and Successors are single strings rather than lists, so several links have
		/// to be packed into one text value. The UniqueID and WBS variants further down follow the
		/// same pattern.
		/// </summary>
		public abstract string Predecessors { get; set; }

		public abstract DateTime PreleveledFinish { get; set; }

		public abstract DateTime PreleveledStart { get; set; }

		public abstract int Priority { get; set; }

		public abstract string Project { get; set; }

		public abstract bool Recurring { get; set; }

		public abstract double RegularWork { get; set; }

		public abstract double RemainingCost { get; set; }

		public abstract double RemainingDuration { get; set; }

		public abstract double RemainingOvertimeCost { get; set; }

		public abstract double RemainingOvertimeWork { get; set; }

		public abstract double RemainingWork { get; set; }

		public abstract string ResourceInitials { get; set; }

		public abstract string ResourceNames { get; set; }

		/// <summary>
		/// Like OutlineChildren, this list holds interface-typed elements, here IResource, and is
		/// marked XmlIgnore so the XML serializer leaves it out.
		/// </summary>
		[XmlIgnore]
		public abstract List<IResource> Resources { get; set; }

		public abstract bool ResponsePending { get; set; }

		public abstract DateTime Resume { get; set; }

		public abstract bool Rollup { get; set; }

		public abstract DateTime Start { get; set; }

		/// <summary>
		/// Start1 to Start10 are ten extra DateTime slots, numbered in the same way as Finish1 to
		/// Finish10.
		/// </summary>
		public abstract DateTime Start1 { get; set; }

		public abstract DateTime Start2 { get; set; }

		public abstract DateTime Start3 { get; set; }

		public abstract DateTime Start4 { get; set; }

		public abstract DateTime Start5 { get; set; }

		public abstract DateTime Start6 { get; set; }

		public abstract DateTime Start7 { get; set; }

		public abstract DateTime Start8 { get; set; }

		public abstract DateTime Start9 { get; set; }

		public abstract DateTime Start10 { get; set; }

		public abstract double StartSlack { get; set; }

		public abstract double StartVariance { get; set; }

		public abstract DateTime Stop { get; set; }

		public abstract string Subproject { get; set; }

		public abstract string Successors { get; set; }

		public abstract bool Summary { get; set; }

		/// <summary>
		/// Thirty string slots, Text1 to Text30, the largest numbered set in the class.
		/// </summary>
		public abstract string Text1 { get; set; }

		public abstract string Text2 { get; set; }

		public abstract string Text3 { get; set; }

		public abstract string Text4 { get; set; }

		public abstract string Text5 { get; set; }

		public abstract string Text6 { get; set; }

		public abstract string Text7 { get; set; }

		public abstract string Text8 { get; set; }

		public abstract string Text9 { get; set; }

		public abstract string Text10 { get; set; }

		public abstract string Text11 { get; set; }

		public abstract string Text12 { get; set; }

		public abstract string Text13 { get; set; }

		public abstract string Text14 { get; set; }

		public abstract string Text15 { get; set; }

		public abstract string Text16 { get; set; }

		public abstract string Text17 { get; set; }

		public abstract string Text18 { get; set; }

		public abstract string Text19 { get; set; }

		public abstract string Text20 { get; set; }

		public abstract string Text21 { get; set; }

		public abstract string Text22 { get; set; }

		public abstract string Text23 { get; set; }

		public abstract string Text24 { get; set; }

		public abstract string Text25 { get; set; }

		public abstract string Text26 { get; set; }

		public abstract string Text27 { get; set; }

		public abstract string Text28 { get; set; }

		public abstract string Text29 { get; set; }

		public abstract string Text30 { get; set; }

		public abstract double TotalSlack { get; set; }

		public abstract string UniqueID { get; set; }

		/// <summary>
		/// Shares its name with Convert's uniqueQualifier parameter; whether Convert stores that
		/// argument here is up to the override.
		/// </summary>
		public abstract string UniqueQualifier { get; set; }

		public abstract string UniqueIDPredecessors { get; set; }

		public abstract string UniqueIDSuccessors { get; set; }

		public abstract bool UpdateNeeded { get; set; }

		/// <summary>
		/// VAC is a string even though CostVariance is a double, so callers comparing the two must
		/// convert.
		/// </summary>
		public abstract string VAC { get; set; }

		public abstract string WBS { get; set; }

		public abstract string WBSPredecessors { get; set; }

		public abstract string WBSSuccessors { get; set; }

		public abstract double Work { get; set; }

		public abstract double WorkVariance { get; set; }

		/// <summary>
		/// The last abstract member. A subclass that leaves any of these abstract members
		/// unimplemented must itself be declared abstract.
		/// </summary>
		public abstract string TaskProvider { get; set; }

	    #endregion
    }
}
