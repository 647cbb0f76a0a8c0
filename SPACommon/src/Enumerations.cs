/*
 * Enumerations shared by the criteria and scoring types: grading direction, duration comparison
 * and units, criteria sub-types, the task fields a criterion can read, comparison operators, where
 * a field comes from, and the kinds of criteria input. Except for CriteriaInputType, each enum
 * here takes its integer values from declaration order starting at zero. Inserting or reordering
 * members therefore changes the number of every later member, which matters wherever those numbers
 * are stored or compared. Criteria defaults its grading to HigherIsBetter.
 */
using System;
using SPACommon.Objects;
using SAL;
namespace SPACommon
{
    /// <summary>
    /// Criteria holds one of these in its Grading property, and its default constructor picks
    /// HigherIsBetter.
    /// </summary>
    public enum GradingType
    {
        LowerIsBetter,
        HigherIsBetter,
        Ideal,
        NoGrade,
        BooleanGrade
    }

    public enum DurationEvalutator
    {
        GreaterThan,
        LessThan,
        EqualTo
    }

    public enum DurationUnits
    {
        Minutes,
        Hours,
        Days,
        Weeks,
        Months,
        Years
    }

    public enum CriteriaSubType
    {
        NotSet,
        Between
    }

    /// <summary>
    /// Task fields a criterion can read, numbered from 0 upwards in the order written, with Custom
    /// second to last.
    /// </summary>
    public enum CriteriaFieldType
    {
        ACWP, BCWP, BCWS, Cost1, Cost2, Cost3, Cost4, Cost5, Cost6, Cost7, Cost8, Cost9, Cost10, ActualCost, ActualDuration, 
        ActualFinish, ActualOvertimeCost, ActualOvertimeWork, ActualStart, ActualWork, BaselineCost, BaselineDuration
        , BaselineDurationEstimated, BaselineFinish, BaselineStart, BaselineWork, ConstraintType, Cost, CostVariance, Created, 
        Critical, Date1, Date2, Date3, Date4, Date5 , Date6, Date7, Date8, Date9 , Date10 , Duration , Duration1 , Duration2 , 
        Duration3, Duration4, Duration5, Duration6, Duration7, Duration8, Duration9, Duration10, DurationEstimated1, DurationEstimated2 , 
        DurationEstimated3, DurationEstimated4, DurationEstimated5, DurationEstimated6, DurationEstimated7, DurationEstimated8, DurationEstimated9 , 
        DurationEstimated10, DurationVariance, EarlyFinish, EarlyStart, Finish, Finish1 , Finish2, Finish3 , Finish4 , Finish5 , Finish6, Finish7, Finish8, 
        Finish9, Finish10, FinishSlack, FinishVariance, Flag1, Flag2, Flag3, Flag4, Flag5, Flag6, Flag7, Flag8, Flag9, Flag10, Flag11, Flag12,
        Flag13, Flag14, Flag15, Flag16, Flag17, Flag18, Flag19, Flag20, FreeSlack, ID, LateFinish, LateStart, LevelIndividualAssignments, 
        LevelingCanSplit, LevelingDelay, LinkedFields, Marked, Milestone, Name, Notes, Number1, Number2, Number3, Number4, Number5, Number6, Number7, Number8,
        Number9, Number10, Number11, Number12, Number13, Number14, Number15, Number16, Number17, Number18, Number19, Number20,
        OutlineCode1, OutlineCode2, OutlineCode3, OutlineCode4, OutlineCode5, OutlineCode6, OutlineCode7, OutlineCode8, OutlineCode9, OutlineCode10,
        OutlineNumber, OutlineLevel, Overallocated, OvertimeCost, OvertimeWork, Predecessors , PreleveledFinish, PreleveledStart, 
        Priority, Project , Recurring , RegularWork , RemainingCost, RemainingDuration , RemainingOvertimeCost, RemainingOvertimeWork,
        RemainingWork, ResourceGroup, ResourceInitials, ResourceNames, Resume, Rollup, Start, Start1, Start2, Start3, Start4, Start5, Start6, Start7, Start8, Start9, Start10,
        StartSlack, StartVariance, Stop, Subproject, Successors, Summary, Text1, Text2, Text3, Text4, Text5,Text6, Text7, Text8, Text9, Text10, Text11, Text12, Text13,
        Text14,Text15, Text16, Text17, Text18, Text19, Text20, Text21, Text22, Text23, Text24, Text25, Text26, Text27, Text28, Text29, Text30, TotalSlack, UniqueID,
        /// <summary>
        /// NumberOfFields comes last, so its value equals the count of members before it, Custom
        /// included. That stays true only while new fields are added ahead of it.
        /// </summary>
        UniqueIDPredecessors, UniqueIDSuccessors, VAC, WBS, WBSPredecessors, WBSSuccessors, Work, WorkVariance, Custom, NumberOfFields
    }

    public enum CriteriaOperatorType
    {
        GreaterThan, GreaterThanOrEqualTo,
        LessThan, LessThanOrEqualTo,
        EqualTo, NotEqual
    }

    public enum CriteriaFieldDesignation
    {
        ProjectFile, UserDefined
    }

    /// <summary>
    /// The values are pinned explicitly, so each kind keeps its stored number even if members are
    /// reordered or new ones are inserted.
    /// </summary>
    [Serializable]
    public enum CriteriaInputType
    {
        Integer = 0,
        Boolean = 1,
        DateTime = 2,
        Double = 3,
        String = 4,
        Operator = 5,
        Field = 6
    }
}
