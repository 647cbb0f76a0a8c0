/*
 * Wraps a Microsoft Project instance reached through COM interop: it reads typed values from task
 * fields, lists and applies task filters, opens files and server projects, and reads or changes
 * the calculation setting. Most wrappers share one pattern: an overload using defaultRetries and
 * defaultDurationBetweenRetries forwards to one with explicit counts, which repeats the COM call
 * while it fails with either of two specific COM error codes, sleeping between tries, and stops on
 * success or on any other COM error. The string-returning wrappers return an empty string on
 * success, or an error, timeout or open-dialog message, and check for a modal dialog after each
 * try. Instance members use a Project application launched through PCUtil, while the static
 * helpers either take an application object or attach to an already running instance by its
 * ProgID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

using pc = Microsoft.Office.Interop.MSProject;

using pcu = pculib;
using System.Threading;
using SPACommon;

using pculib;
namespace SPAInternal
{
    /// <summary>
    /// Combines instance state (one launched application used by GetFilterList) with static helpers
    /// that work on whatever application object the caller passes, so the static members can be
    /// used without creating an instance.
    /// </summary>
    public class ProjectUtils
    {
        /// <summary>
        /// Application handle obtained from PCUtil.LaunchProject in either constructor;
        /// GetFilterList relaunches through pcUtil if it is null when that method runs.
        /// </summary>
        pc._MSProject app;
        /// <summary>
        /// Kept so that GetFilterList can launch Project again through the same PCUtil object
        /// instead of creating a new one.
        /// </summary>
        pcu.PCUtil pcUtil;

        /// <summary>
        /// Shared placeholder for optional COM arguments, passed by RunMarkedTaskFilter to
        /// ViewApply; several other methods declare their own local copy with the same value.
        /// </summary>
        public static object missing = System.Type.Missing;
        /// <summary>
        /// Used by every overload that takes no retry arguments; because this field is public,
        /// static and writable, changing it alters the retry count of all those overloads at once.
        /// </summary>
        public static int defaultRetries = 10;
        /// <summary>
        /// Milliseconds slept after each retryable COM failure; with the defaults, 10 tries × 1000
        /// ms gives up to about ten seconds of sleeping before a wrapper gives up.
        /// </summary>
        public static int defaultDurationBetweenRetries = 1000;

        /// <summary>
        /// Launches (or connects to) Project through PCUtil as soon as the object is built, so
        /// construction already talks to Project through COM.
        /// </summary>
        public ProjectUtils(string projectServerName)
        {
            pcUtil = new pcu.PCUtil();
            app = pcUtil.LaunchProject();
        }

        /// <summary>
        /// Same launch as the other constructor; both leave app set to whatever LaunchProject
        /// returns.
        /// </summary>
        public ProjectUtils()
        {
            pcUtil = new pcu.PCUtil();
            app = pcUtil.LaunchProject();
        }

        /// <summary>
        /// Converts a COM field value to double, returning 0 when the value is null or its text is
        /// empty; for example a blank custom number field yields 0, while "12.5" yields 12.5.
        /// </summary>
        public static double ParseProjectDouble(object obj)
        {
            double returnVal = 0f;
            // The empty-string test works on the ToString() text, so a value whose text is empty
            // is treated like null instead of being handed to Convert.
            if (obj != null && obj.ToString() != "")
            {
                returnVal = Convert.ToDouble(obj);
            }
            return returnVal;
        }

        /// <summary>
        /// Converts a COM value to bool, with null mapped to false; any non-null value goes
        /// straight to Convert.ToBoolean.
        /// </summary>
        public static Boolean ParseProjectBool(object boolValue)
        {
            Boolean returnVal = false;

            if (boolValue != null)
            {

                // Numeric values convert by being non-zero, so a value of -1 or 1 gives true and 0
                // gives false; text must parse as a boolean or Convert throws.
                returnVal = Convert.ToBoolean(boolValue);
            }

            return returnVal;
        }

        /// <summary>
        /// Converts a COM value to int, returning -1 for null so that callers can tell a missing
        /// value from a real 0.
        /// </summary>
        public static int ParseProjectInt(object intValue)
        {
            // -1 matches the intVal default set by GetProjectFieldValue, so a null enum or
            // priority looks the same as an unmapped field to a caller reading intVal.
            int returnVal = -1;

            if (intValue != null)
            {
                returnVal = Convert.ToInt32(intValue);
            }

            return returnVal;
        }

        /// <summary>
        /// Converts a COM date to DateTime, mapping null and the literal text "NA" to
        /// DateTime.MinValue; callers compare against MinValue to spot an unset date.
        /// </summary>
        public static DateTime ParseProjectDate(object date)
        {
            DateTime returnVal = DateTime.MinValue;
            // Only the exact text "NA" is treated as unset; any other non-date text is passed to
            // Convert.ToDateTime, which throws when it cannot parse it.
            if (date != null && date.ToString() != "NA")
            {
                returnVal = Convert.ToDateTime(date);
            }
            return returnVal;
        }

        /// <summary>
        /// Reads one task field chosen by fieldType and writes it into exactly one out parameter
        /// that matches the field's kind; the other four keep their defaults. Returns false only
        /// when the switch has no case for fieldType. Callers must know which out parameter a field
        /// type fills, for example Flag3 fills boolVal and Start fills dateTimeVal.
        /// </summary>
        public static Boolean GetProjectFieldValue(CriteriaFieldType fieldType, pc.Task task, out double doubleVal, out string stringVal, out Boolean boolVal, out int intVal, out DateTime dateTimeVal)
        {

            // Defaults are set before the switch because C# requires every out parameter to be
            // assigned; they are also what a caller sees in the outputs the chosen case does not
            // touch.
            Boolean valReturned = true;
            doubleVal = -1f;
            stringVal = "";
            boolVal = false;
            intVal = -1;
            dateTimeVal = DateTime.MinValue;

            // Each case reads the Task property named like the enum member; adding a
            // CriteriaFieldType member without adding a case makes this method return false for
            // it.
            switch (fieldType)
            {

                // ACWP is read directly without ParseProjectDouble, so it skips the null and
                // empty-text handling the other cost fields get.
                case CriteriaFieldType.ACWP:
                    doubleVal = task.ACWP;
                    break;
                case CriteriaFieldType.BCWP:
                    // Earned-value, cost and duration-like values go through ParseProjectDouble,
                    // so a blank value becomes 0 here, not the -1 default set above.
                    doubleVal = ParseProjectDouble(task.BCWP);
                    break;
                case CriteriaFieldType.BCWS:
                    doubleVal = ParseProjectDouble(task.BCWS);
                    break;
                case CriteriaFieldType.Cost1:
                    doubleVal = ParseProjectDouble(task.Cost1);
                    break;
                case CriteriaFieldType.Cost2:
                    doubleVal = ParseProjectDouble(task.Cost2);
                    break;
                case CriteriaFieldType.Cost3:
                    doubleVal = ParseProjectDouble(task.Cost3);
                    break;
                case CriteriaFieldType.Cost4:
                    doubleVal = ParseProjectDouble(task.Cost4);
                    break;
                case CriteriaFieldType.Cost5:
                    doubleVal = ParseProjectDouble(task.Cost5);
                    break;
                case CriteriaFieldType.Cost6:
                    doubleVal = ParseProjectDouble(task.Cost6);
                    break;
                case CriteriaFieldType.Cost7:
                    doubleVal = ParseProjectDouble(task.Cost7);
                    break;
                case CriteriaFieldType.Cost8:
                    doubleVal = ParseProjectDouble(task.Cost8);
                    break;
                case CriteriaFieldType.Cost9:
                    doubleVal = ParseProjectDouble(task.Cost9);
                    break;
                case CriteriaFieldType.Cost10:
                    doubleVal = ParseProjectDouble(task.Cost10);
                    break;
                case CriteriaFieldType.ActualCost:
                    doubleVal = ParseProjectDouble(task.ActualCost);
                    break;
                case CriteriaFieldType.ActualDuration:
                    doubleVal = ParseProjectDouble(task.ActualDuration);
                    break;
                // Date fields go through ParseProjectDate; a task showing "NA" in Actual Finish,
                // for instance, returns DateTime.MinValue in dateTimeVal while the method still
                // returns true.
                case CriteriaFieldType.ActualFinish:
                    dateTimeVal = ParseProjectDate(task.ActualFinish);
                    break;
                case CriteriaFieldType.ActualOvertimeCost:
                    doubleVal = ParseProjectDouble(task.ActualOvertimeCost);
                    break;
                case CriteriaFieldType.ActualOvertimeWork:
                    doubleVal = ParseProjectDouble(task.ActualOvertimeWork);
                    break;
                case CriteriaFieldType.ActualStart:
                    dateTimeVal = ParseProjectDate(task.ActualStart);
                    break;
                case CriteriaFieldType.ActualWork:
                    doubleVal = ParseProjectDouble(task.ActualWork);
                    break;
                case CriteriaFieldType.BaselineCost:
                    doubleVal = ParseProjectDouble(task.BaselineCost);
                    break;
                case CriteriaFieldType.BaselineDuration:
                    doubleVal = ParseProjectDouble(task.BaselineDuration);
                    break;
                case CriteriaFieldType.BaselineDurationEstimated:
                    // This value is assigned without ParseProjectBool, unlike the numbered
                    // DurationNEstimated fields further down.
                    boolVal = task.BaselineDurationEstimated;
                    break;
                case CriteriaFieldType.BaselineFinish:
                    dateTimeVal = ParseProjectDate(task.BaselineFinish);
                    break;
                case CriteriaFieldType.BaselineStart:
                    dateTimeVal = ParseProjectDate(task.BaselineStart);
                    break;
                case CriteriaFieldType.BaselineWork:
                    // BaselineWork is assigned directly rather than through ParseProjectDouble.
                    doubleVal = task.BaselineWork;
                    break;
                case CriteriaFieldType.ConstraintType:
                    // Enum-valued and integer fields go to intVal through ParseProjectInt, so a
                    // null value shows up as -1.
                    intVal = ParseProjectInt(task.ConstraintType);
                    break;
                case CriteriaFieldType.CostVariance:
                    doubleVal = ParseProjectDouble(task.CostVariance);
                    break;
                case CriteriaFieldType.Created:
                    dateTimeVal = ParseProjectDate(task.Created);
                    break;
                case CriteriaFieldType.Critical:
                    boolVal = task.Critical;
                    break;
                case CriteriaFieldType.Date1:
                    dateTimeVal = ParseProjectDate(task.Date1);
                    break;
                case CriteriaFieldType.Date2:
                    dateTimeVal = ParseProjectDate(task.Date2);
                    break;
                case CriteriaFieldType.Date3:
                    dateTimeVal = ParseProjectDate(task.Date3);
                    break;
                case CriteriaFieldType.Date4:
                    dateTimeVal = ParseProjectDate(task.Date4);
                    break;
                case CriteriaFieldType.Date5:
                    dateTimeVal = ParseProjectDate(task.Date5);
                    break;
                case CriteriaFieldType.Date6:
                    dateTimeVal = ParseProjectDate(task.Date6);
                    break;
                case CriteriaFieldType.Date7:
                    dateTimeVal = ParseProjectDate(task.Date7);
                    break;
                case CriteriaFieldType.Date8:
                    dateTimeVal = ParseProjectDate(task.Date8);
                    break;
                case CriteriaFieldType.Date9:
                    dateTimeVal = ParseProjectDate(task.Date9);
                    break;
                case CriteriaFieldType.Date10:
                    dateTimeVal = ParseProjectDate(task.Date10);
                    break;
                case CriteriaFieldType.Duration1:
                    doubleVal = ParseProjectDouble(task.Duration1);
                    break;
                case CriteriaFieldType.Duration2:
                    doubleVal = ParseProjectDouble(task.Duration2);
                    break;
                case CriteriaFieldType.Duration3:
                    doubleVal = ParseProjectDouble(task.Duration3);
                    break;
                case CriteriaFieldType.Duration4:
                    doubleVal = ParseProjectDouble(task.Duration4);
                    break;
                case CriteriaFieldType.Duration5:
                    doubleVal = ParseProjectDouble(task.Duration5);
                    break;
                case CriteriaFieldType.Duration6:
                    doubleVal = ParseProjectDouble(task.Duration6);
                    break;
                case CriteriaFieldType.Duration7:
                    doubleVal = ParseProjectDouble(task.Duration7);
                    break;
                case CriteriaFieldType.Duration8:
                    doubleVal = ParseProjectDouble(task.Duration8);
                    break;
                case CriteriaFieldType.Duration9:
                    doubleVal = ParseProjectDouble(task.Duration9);
                    break;
                case CriteriaFieldType.Duration10:
                    doubleVal = ParseProjectDouble(task.Duration10);
                    break;
                case CriteriaFieldType.DurationEstimated1:
                    // The enum names DurationEstimatedN map to Task properties named
                    // DurationNEstimated, with the number in a different place.
                    boolVal = ParseProjectBool(task.Duration1Estimated);
                    break;
                case CriteriaFieldType.DurationEstimated2:
                    boolVal = ParseProjectBool(task.Duration2Estimated);
                    break;
                case CriteriaFieldType.DurationEstimated3:
                    boolVal = ParseProjectBool(task.Duration3Estimated);
                    break;
                case CriteriaFieldType.DurationEstimated4:
                    boolVal = ParseProjectBool(task.Duration4Estimated);
                    break;
                case CriteriaFieldType.DurationEstimated5:
                    boolVal = ParseProjectBool(task.Duration5Estimated);
                    break;
                case CriteriaFieldType.DurationEstimated6:
                    boolVal = ParseProjectBool(task.Duration6Estimated);
                    break;
                case CriteriaFieldType.DurationEstimated7:
                    boolVal = ParseProjectBool(task.Duration7Estimated);
                    break;
                case CriteriaFieldType.DurationEstimated8:
                    boolVal = ParseProjectBool(task.Duration8Estimated);
                    break;
                case CriteriaFieldType.DurationEstimated9:
                    boolVal = ParseProjectBool(task.Duration9Estimated);
                    break;
                case CriteriaFieldType.DurationEstimated10:
                    boolVal = ParseProjectBool(task.Duration10Estimated);
                    break;
                case CriteriaFieldType.DurationVariance:
                    doubleVal = ParseProjectDouble(task.DurationVariance);
                    break;
                case CriteriaFieldType.EarlyFinish:
                    dateTimeVal = ParseProjectDate(task.EarlyFinish);
                    break;
                case CriteriaFieldType.EarlyStart:
                    dateTimeVal = ParseProjectDate(task.EarlyStart);
                    break;
                case CriteriaFieldType.Finish:
                    dateTimeVal = ParseProjectDate(task.Finish);
                    break;
                case CriteriaFieldType.Finish1:
                    dateTimeVal = ParseProjectDate(task.Finish1);
                    break;
                case CriteriaFieldType.Finish2:
                    dateTimeVal = ParseProjectDate(task.Finish2);
                    break;
                case CriteriaFieldType.Finish3:
                    dateTimeVal = ParseProjectDate(task.Finish3);
                    break;
                case CriteriaFieldType.Finish4:
                    dateTimeVal = ParseProjectDate(task.Finish4);
                    break;
                case CriteriaFieldType.Finish5:
                    dateTimeVal = ParseProjectDate(task.Finish5);
                    break;
                case CriteriaFieldType.Finish6:
                    dateTimeVal = ParseProjectDate(task.Finish6);
                    break;
                case CriteriaFieldType.Finish7:
                    dateTimeVal = ParseProjectDate(task.Finish7);
                    break;
                case CriteriaFieldType.Finish8:
                    dateTimeVal = ParseProjectDate(task.Finish8);
                    break;
                case CriteriaFieldType.Finish9:
                    dateTimeVal = ParseProjectDate(task.Finish9);
                    break;
                case CriteriaFieldType.Finish10:
                    dateTimeVal = ParseProjectDate(task.Finish10);
                    break;
                case CriteriaFieldType.FinishSlack:
                    doubleVal = ParseProjectDouble(task.FinishSlack);
                    break;
                case CriteriaFieldType.FinishVariance:
                    doubleVal = ParseProjectDouble(task.FinishVariance);
                    break;
                case CriteriaFieldType.Flag1:
                    // All twenty custom flags are read through ParseProjectBool, so a null flag
                    // reads as false.
                    boolVal = ParseProjectBool(task.Flag1);
                    break;
                case CriteriaFieldType.Flag2:
                    boolVal = ParseProjectBool(task.Flag2);
                    break;
                case CriteriaFieldType.Flag3:
                    boolVal = ParseProjectBool(task.Flag3);
                    break;
                case CriteriaFieldType.Flag4:
                    boolVal = ParseProjectBool(task.Flag4);
                    break;
                case CriteriaFieldType.Flag5:
                    boolVal = ParseProjectBool(task.Flag5);
                    break;
                case CriteriaFieldType.Flag6:
                    boolVal = ParseProjectBool(task.Flag6);
                    break;
                case CriteriaFieldType.Flag7:
                    boolVal = ParseProjectBool(task.Flag7);
                    break;
                case CriteriaFieldType.Flag8:
                    boolVal = ParseProjectBool(task.Flag8);
                    break;
                case CriteriaFieldType.Flag9:
                    boolVal = ParseProjectBool(task.Flag9);
                    break;
                case CriteriaFieldType.Flag10:
                    boolVal = ParseProjectBool(task.Flag10);
                    break;
                case CriteriaFieldType.Flag11:
                    boolVal = ParseProjectBool(task.Flag11);
                    break;
                case CriteriaFieldType.Flag12:
                    boolVal = ParseProjectBool(task.Flag12);
                    break;
                case CriteriaFieldType.Flag13:
                    boolVal = ParseProjectBool(task.Flag13);
                    break;
                case CriteriaFieldType.Flag14:
                    boolVal = ParseProjectBool(task.Flag14);
                    break;
                case CriteriaFieldType.Flag15:
                    boolVal = ParseProjectBool(task.Flag15);
                    break;
                case CriteriaFieldType.Flag16:
                    boolVal = ParseProjectBool(task.Flag16);
                    break;
                case CriteriaFieldType.Flag17:
                    boolVal = ParseProjectBool(task.Flag17);
                    break;
                case CriteriaFieldType.Flag18:
                    boolVal = ParseProjectBool(task.Flag18);
                    break;
                case CriteriaFieldType.Flag19:
                    boolVal = ParseProjectBool(task.Flag19);
                    break;
                case CriteriaFieldType.Flag20:
                    boolVal = ParseProjectBool(task.Flag20);
                    break;
                case CriteriaFieldType.FreeSlack:
                    doubleVal = ParseProjectDouble(task.FreeSlack);
                    break;
                case CriteriaFieldType.ID:
                    // The integer ID is turned into text and returned in stringVal rather than
                    // intVal, so callers compare IDs as strings.
                    stringVal = task.ID.ToString();
                    break;
                case CriteriaFieldType.LateFinish:
                    dateTimeVal = ParseProjectDate(task.LateFinish);
                    break;
                case CriteriaFieldType.LateStart:
                    dateTimeVal = ParseProjectDate(task.LateStart);
                    break;
                case CriteriaFieldType.LevelIndividualAssignments:
                    boolVal = ParseProjectBool(task.LevelIndividualAssignments);
                    break;
                case CriteriaFieldType.LevelingCanSplit:
                    boolVal = ParseProjectBool(task.LevelingCanSplit);
                    break;
                case CriteriaFieldType.LevelingDelay:
                    doubleVal = ParseProjectDouble(task.LevelingDelay);
                    break;
                case CriteriaFieldType.LinkedFields:
                    boolVal = ParseProjectBool(task.LinkedFields);
                    break;
                case CriteriaFieldType.Marked:
                    boolVal = ParseProjectBool(task.Marked);
                    break;
                case CriteriaFieldType.Milestone:
                    boolVal = ParseProjectBool(task.Milestone);
                    break;
                case CriteriaFieldType.Name:
                    // Text-like fields are copied as returned by COM, without conversion, so
                    // stringVal may end up null if the property returns null.
                    stringVal = task.Name;
                    break;
                case CriteriaFieldType.Notes:
                    stringVal = task.Notes;
                    break;
                case CriteriaFieldType.Number1:
                    doubleVal = ParseProjectDouble(task.Number1);
                    break;
                case CriteriaFieldType.Number2:
                    doubleVal = ParseProjectDouble(task.Number2);
                    break;
                case CriteriaFieldType.Number3:
                    doubleVal = ParseProjectDouble(task.Number3);
                    break;
                case CriteriaFieldType.Number4:
                    doubleVal = ParseProjectDouble(task.Number4);
                    break;
                case CriteriaFieldType.Number5:
                    doubleVal = ParseProjectDouble(task.Number5);
                    break;
                case CriteriaFieldType.Number6:
                    doubleVal = ParseProjectDouble(task.Number6);
                    break;
                case CriteriaFieldType.Number7:
                    doubleVal = ParseProjectDouble(task.Number7);
                    break;
                case CriteriaFieldType.Number8:
                    doubleVal = ParseProjectDouble(task.Number8);
                    break;
                case CriteriaFieldType.Number9:
                    doubleVal = ParseProjectDouble(task.Number9);
                    break;
                case CriteriaFieldType.Number10:
                    doubleVal = ParseProjectDouble(task.Number10);
                    break;
                case CriteriaFieldType.Number11:
                    doubleVal = ParseProjectDouble(task.Number11);
                    break;
                case CriteriaFieldType.Number12:
                    doubleVal = ParseProjectDouble(task.Number12);
                    break;
                case CriteriaFieldType.Number13:
                    doubleVal = ParseProjectDouble(task.Number13);
                    break;
                case CriteriaFieldType.Number14:
                    doubleVal = ParseProjectDouble(task.Number14);
                    break;
                case CriteriaFieldType.Number15:
                    doubleVal = ParseProjectDouble(task.Number15);
                    break;
                case CriteriaFieldType.Number16:
                    doubleVal = ParseProjectDouble(task.Number16);
                    break;
                case CriteriaFieldType.Number17:
                    doubleVal = ParseProjectDouble(task.Number17);
                    break;
                case CriteriaFieldType.Number18:
                    doubleVal = ParseProjectDouble(task.Number18);
                    break;
                case CriteriaFieldType.Number19:
                    doubleVal = ParseProjectDouble(task.Number19);
                    break;
                case CriteriaFieldType.Number20:
                    doubleVal = ParseProjectDouble(task.Number20);
                    break;
                case CriteriaFieldType.OutlineCode1:
                    // Outline code values are returned as text in stringVal.
                    stringVal = task.OutlineCode1;
                    break;
                case CriteriaFieldType.OutlineCode2:
                    stringVal = task.OutlineCode2;
                    break;
                case CriteriaFieldType.OutlineCode3:
                    stringVal = task.OutlineCode3;
                    break;
                case CriteriaFieldType.OutlineCode4:
                    stringVal = task.OutlineCode4;
                    break;
                case CriteriaFieldType.OutlineCode5:
                    stringVal = task.OutlineCode5;
                    break;
                case CriteriaFieldType.OutlineCode6:
                    stringVal = task.OutlineCode6;
                    break;
                case CriteriaFieldType.OutlineCode7:
                    stringVal = task.OutlineCode7;
                    break;
                case CriteriaFieldType.OutlineCode8:
                    stringVal = task.OutlineCode8;
                    break;
                case CriteriaFieldType.OutlineCode9:
                    stringVal = task.OutlineCode9;
                    break;
                case CriteriaFieldType.OutlineCode10:
                    stringVal = task.OutlineCode10;
                    break;
                case CriteriaFieldType.OutlineNumber:
                    stringVal = task.OutlineNumber;
                    break;
                case CriteriaFieldType.Overallocated:
                    boolVal = ParseProjectBool(task.Overallocated);
                    break;
                case CriteriaFieldType.OvertimeCost:
                    doubleVal = ParseProjectDouble(task.OvertimeCost);
                    break;
                case CriteriaFieldType.OvertimeWork:
                    doubleVal = ParseProjectDouble(task.OvertimeWork);
                    break;
                case CriteriaFieldType.Predecessors:
                    stringVal = task.Predecessors;
                    break;
                case CriteriaFieldType.PreleveledFinish:
                    dateTimeVal = ParseProjectDate(task.PreleveledFinish);
                    break;
                case CriteriaFieldType.PreleveledStart:
                    dateTimeVal = ParseProjectDate(task.PreleveledStart);
                    break;
                case CriteriaFieldType.Priority:
                    // Priority is an integer field, so it goes through ParseProjectInt into
                    // intVal.
                    intVal = ParseProjectInt(task.Priority);
                    break;
                case CriteriaFieldType.Project:
                    stringVal = task.Project;
                    break;
                case CriteriaFieldType.Recurring:
                    boolVal = ParseProjectBool(task.Recurring);
                    break;
                case CriteriaFieldType.RegularWork:
                    doubleVal = ParseProjectDouble(task.RegularWork);
                    break;
                case CriteriaFieldType.RemainingCost:
                    doubleVal = ParseProjectDouble(task.RemainingCost);
                    break;
                case CriteriaFieldType.RemainingDuration:
                    doubleVal = ParseProjectDouble(task.RemainingDuration);
                    break;
                case CriteriaFieldType.RemainingOvertimeCost:
                    doubleVal = ParseProjectDouble(task.RemainingOvertimeCost);
                    break;
                case CriteriaFieldType.RemainingOvertimeWork:
                    doubleVal = ParseProjectDouble(task.RemainingOvertimeWork);
                    break;
                case CriteriaFieldType.RemainingWork:
                    doubleVal = ParseProjectDouble(task.RemainingWork);
                    break;
                case CriteriaFieldType.ResourceGroup:
                    stringVal = task.ResourceGroup;
                    break;
                case CriteriaFieldType.ResourceInitials:
                    stringVal = task.ResourceInitials;
                    break;
                case CriteriaFieldType.ResourceNames:
                    stringVal = task.ResourceNames;
                    break;
                case CriteriaFieldType.Resume:
                    dateTimeVal = ParseProjectDate(task.Resume);
                    break;
                case CriteriaFieldType.Rollup:
                    boolVal = ParseProjectBool(task.Rollup);
                    break;
                case CriteriaFieldType.Start:
                    dateTimeVal = ParseProjectDate(task.Start);
                    break;
                case CriteriaFieldType.Start1:
                    dateTimeVal = ParseProjectDate(task.Start1);
                    break;
                case CriteriaFieldType.Start2:
                    dateTimeVal = ParseProjectDate(task.Start2);
                    break;
                case CriteriaFieldType.Start3:
                    dateTimeVal = ParseProjectDate(task.Start3);
                    break;
                case CriteriaFieldType.Start4:
                    dateTimeVal = ParseProjectDate(task.Start4);
                    break;
                case CriteriaFieldType.Start5:
                    dateTimeVal = ParseProjectDate(task.Start5);
                    break;
                case CriteriaFieldType.Start6:
                    dateTimeVal = ParseProjectDate(task.Start6);
                    break;
                case CriteriaFieldType.Start7:
                    dateTimeVal = ParseProjectDate(task.Start7);
                    break;
                case CriteriaFieldType.Start8:
                    dateTimeVal = ParseProjectDate(task.Start8);
                    break;
                case CriteriaFieldType.Start9:
                    dateTimeVal = ParseProjectDate(task.Start9);
                    break;
                case CriteriaFieldType.Start10:
                    dateTimeVal = ParseProjectDate(task.Start10);
                    break;
                case CriteriaFieldType.StartSlack:
                    doubleVal = ParseProjectDouble(task.StartSlack);
                    break;
                case CriteriaFieldType.StartVariance:
                    doubleVal = ParseProjectDouble(task.StartVariance);
                    break;
                case CriteriaFieldType.Stop:
                    dateTimeVal = ParseProjectDate(task.Stop);
                    break;
                case CriteriaFieldType.Subproject:
                    stringVal = task.Subproject;
                    break;
                case CriteriaFieldType.Successors:
                    stringVal = task.Successors;
                    break;
                case CriteriaFieldType.Summary:
                    boolVal = ParseProjectBool(task.Summary);
                    break;
                case CriteriaFieldType.Text1:
                    stringVal = task.Text1;
                    break;
                case CriteriaFieldType.Text2:
                    stringVal = task.Text2;
                    break;
                case CriteriaFieldType.Text3:
                    stringVal = task.Text3;
                    break;
                case CriteriaFieldType.Text4:
                    stringVal = task.Text4;
                    break;
                case CriteriaFieldType.Text5:
                    stringVal = task.Text5;
                    break;
                case CriteriaFieldType.Text6:
                    stringVal = task.Text6;
                    break;
                case CriteriaFieldType.Text7:
                    stringVal = task.Text7;
                    break;
                case CriteriaFieldType.Text8:
                    stringVal = task.Text8;
                    break;
                case CriteriaFieldType.Text9:
                    stringVal = task.Text9;
                    break;
                case CriteriaFieldType.Text10:
                    stringVal = task.Text10;
                    break;
                case CriteriaFieldType.Text11:
                    stringVal = task.Text11;
                    break;
                case CriteriaFieldType.Text12:
                    stringVal = task.Text12;
                    break;
                case CriteriaFieldType.Text13:
                    stringVal = task.Text13;
                    break;
                case CriteriaFieldType.Text14:
                    stringVal = task.Text14;
                    break;
                case CriteriaFieldType.Text15:
                    stringVal = task.Text15;
                    break;
                case CriteriaFieldType.Text16:
                    stringVal = task.Text16;
                    break;
                case CriteriaFieldType.Text17:
                    stringVal = task.Text17;
                    break;
                case CriteriaFieldType.Text18:
                    stringVal = task.Text18;
                    break;
                case CriteriaFieldType.Text19:
                    stringVal = task.Text19;
                    break;
                case CriteriaFieldType.Text20:
                    stringVal = task.Text20;
                    break;
                case CriteriaFieldType.Text21:
                    stringVal = task.Text21;
                    break;
                case CriteriaFieldType.Text22:
                    stringVal = task.Text22;
                    break;
                case CriteriaFieldType.Text23:
                    stringVal = task.Text23;
                    break;
                case CriteriaFieldType.Text24:
                    stringVal = task.Text24;
                    break;
                case CriteriaFieldType.Text25:
                    stringVal = task.Text25;
                    break;
                case CriteriaFieldType.Text26:
                    stringVal = task.Text26;
                    break;
                case CriteriaFieldType.Text27:
                    stringVal = task.Text27;
                    break;
                case CriteriaFieldType.Text28:
                    stringVal = task.Text28;
                    break;
                case CriteriaFieldType.Text29:
                    stringVal = task.Text29;
                    break;
                case CriteriaFieldType.Text30:
                    stringVal = task.Text30;
                    break;
                case CriteriaFieldType.TotalSlack:
                    doubleVal = ParseProjectDouble(task.TotalSlack);
                    break;
                case CriteriaFieldType.UniqueID:
                    // As with ID, the integer UniqueID is returned as text in stringVal.
                    stringVal = task.UniqueID.ToString();
                    break;
                case CriteriaFieldType.UniqueIDPredecessors:
                    stringVal = task.UniqueIDPredecessors;
                    break;
                case CriteriaFieldType.UniqueIDSuccessors:
                    stringVal = task.UniqueIDSuccessors;
                    break;
                case CriteriaFieldType.VAC:
                    // VAC is the only field guarded against null before conversion; when it is
                    // null, stringVal keeps its empty default.
                    if (task.VAC != null)
                    {
                        stringVal = task.VAC.ToString();
                    }
                    break;
                case CriteriaFieldType.WBS:
                    stringVal = task.WBS;
                    break;
                case CriteriaFieldType.WBSPredecessors:
                    stringVal = task.WBSPredecessors;
                    break;
                case CriteriaFieldType.WBSSuccessors:
                    stringVal = task.WBSSuccessors;
                    break;
                case CriteriaFieldType.Work:
                    doubleVal = ParseProjectDouble(task.Work);
                    break;
                case CriteriaFieldType.WorkVariance:
                    doubleVal = ParseProjectDouble(task.WorkVariance);
                    break;
                // Reached for any CriteriaFieldType without a case; all outputs keep their
                // defaults and the method reports false.
                default:
                    valReturned = false;
                    break;

            }
            // True means only that fieldType was recognised, not that the task actually had a
            // value for the field.
            return valReturned;
        }

        /// <summary>
        /// Reports whether obj is a null reference; COM values that merely look empty (such as
        /// empty text) are not counted as null.
        /// </summary>
        public static Boolean TestNull(object obj)
        {
            Boolean isNull = false;
            if (obj == null)
            {
                isNull = true;
            }
            return isNull;
        }

        /// <summary>
        /// Makes sure a filter named "All Tasks" exists in the active project and then applies it,
        /// directly and without the retry loop that TryApplyAllTasksFilter uses.
        /// </summary>
        public static void ApplyAllTasksFilter(pc._MSProject app)
        {
            // When no application is passed, a new one is launched; this only replaces the local
            // parameter, so the caller's variable is not updated.
            if (app == null)
            {
                app = new pcu.PCUtil().LaunchProject();
            }

            // FilterExists reads the active project's task filter list, so a project must be
            // active when this method runs.
            if (!FilterExists(app, "All Tasks"))
            {
                // Creates the filter as a task filter with a single criterion on the Name field,
                // using the "does not equal" test with an empty value.
                app.FilterEdit("All Tasks", true, true, true, false, "", "", "Name", "", "does not equal", "", false, true);
            }
            // The filter is applied whether it was just created or already existed.
            app.FilterApply("All Tasks", false, "", "");
        }

        #region User Defined Fields
        /// <summary>
        /// Lists task filter names of whatever project is currently active, without opening a file
        /// first.
        /// </summary>
        public List<string> GetFilterList()
        {
            return GetFilterList("");
        }

        /// <summary>
        /// When fileName is given, the file is opened first so that it becomes the active project
        /// whose filters are listed. If the open reports any message, an empty list is returned; an
        /// empty list can therefore mean either a failed open or a project with no task filters.
        /// </summary>
        public List<string> GetFilterList(string fileName)
        {
            List<string> filterList = new List<string>();
            if (app == null)
            {
                // Launches Project again through the stored PCUtil if the application handle is
                // missing.
                app = pcUtil.LaunchProject();
            }
            if (app != null)
            {
                // TryOpenFile returns an empty string on success, so a non-empty result (missing
                // file, COM error, timeout or open dialog) stops the method here.
                if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(TryOpenFile(app, fileName, false)))
                {
                    return filterList;
                }
                // The active project is read through the retrying wrapper; it is null if the
                // retries ran out or another COM error happened.
                var project = ProjectUtils.TryGetActiveProject(app);
                if (project != null)
                {
                    var filters = ProjectUtils.TryGetTaskFilterList(project);
                    if (filters != null)
                    {
                        // The COM List is copied into a List<string> so that callers get a plain
                        // .NET list.
                        foreach (string filter in filters)
                        {
                            filterList.Add(filter);
                        }
                    }
                }
            }

            return filterList;
        }

        /// <summary>
        /// Reads the task filter list of a project using the default retry settings.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.List TryGetTaskFilterList(pc.Project activeProject)
        {
            return TryGetTaskFilterList(activeProject, defaultRetries, defaultDurationBetweenRetries);
        }
        /// <summary>
        /// Retries reading TaskFilterList while COM reports either of the two retryable codes;
        /// returns null if every try failed or a different COM error occurred.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.List TryGetTaskFilterList(pc.Project activeProject, int retries, int durationBetweenRetries)
        {
            // retry starts true so that the first pass makes an attempt; each pass sets it false
            // on success or on a non-retryable error, which ends the loop on the next pass.
            bool retry = true;
            Microsoft.Office.Interop.MSProject.List filterList = null;
            // With retries at 0 the property is never read and null is returned.
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        filterList = activeProject.TaskFilterList;
                        retry = false;
                    }
                    catch (COMException e)
                    {
                        // Only these two COM error codes are treated as temporary; the thread
                        // sleeps and the next pass tries again.
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                        else
                        {
                            string message = e.Message + Environment.NewLine + e.StackTrace;

                        }
                    }
                    // The dialog check runs after every attempt, including a successful one,
                    // through the project's Application object.
                    ProjectHasModalDialogOpen(activeProject.Application);
                }
            }
            // Exceptions other than COMException are not caught in this loop and reach the caller.
            return filterList;
        }
        /// <summary>
        /// Returns the names of the user-definable boolean fields known to ProjectCriteriaManager,
        /// as the enum member names of their FieldType values.
        /// </summary>
        public static List<string> GetUserDefinableFlagFields()
        {
            ProjectCriteriaManager criteriaManager = new ProjectCriteriaManager();
            List<CriteriaFieldDefinition> fieldDefinitions = criteriaManager.GetUserFieldsOfType(CriteriaInputType.Boolean);
            // ConvertAll already yields a List<string>; each entry is the FieldType enum name, for
            // example a flag field type turns into its member name text.
            List<string> fieldStrings = fieldDefinitions.ConvertAll<string>(p => p.FieldType.ToString()).ToList();
            return fieldStrings;
        }

        /// <summary>
        /// Same lookup as the flag version, but for user fields whose input type is String.
        /// </summary>
        public static List<string> GetUserDefinableStringFields()
        {
            ProjectCriteriaManager criteriaManager = new ProjectCriteriaManager();
            List<CriteriaFieldDefinition> fieldDefinitions = criteriaManager.GetUserFieldsOfType(CriteriaInputType.String);
            List<string> fieldStrings = fieldDefinitions.ConvertAll<string>(p => p.FieldType.ToString()).ToList();
            return fieldStrings;
        }

        /// <summary>
        /// Same lookup as the flag version, but for user fields whose input type is Double.
        /// </summary>
        public static List<string> GetUserDefinableNumberFields()
        {
            ProjectCriteriaManager criteriaManager = new ProjectCriteriaManager();
            List<CriteriaFieldDefinition> fieldDefinitions = criteriaManager.GetUserFieldsOfType(CriteriaInputType.Double);
            List<string> fieldStrings = fieldDefinitions.ConvertAll<string>(p => p.FieldType.ToString()).ToList();
            return fieldStrings;
        }

        /// <summary>
        /// Returns the CriteriaFieldType values of user fields matching a field type given as text,
        /// with the matching done by ProjectCriteriaManager.
        /// </summary>
        public static List<CriteriaFieldType> GetUserDefinableFieldsOfFieldType(string fieldType)
        {
            ProjectCriteriaManager criteriaManager = new ProjectCriteriaManager();
            List<CriteriaFieldType> fieldTypes = criteriaManager.GetUserFieldsOfFieldType(fieldType).ConvertAll<CriteriaFieldType>(p => p.FieldType).ToList();
            return fieldTypes;
        }
        #endregion

        #region project specific methods
        /// <summary>
        /// Decides whether the installed Project version is accepted, after writing the full
        /// version details to the log. Returns true when version details are missing, when the file
        /// major part is above 11, or for major part 11 with minor part 3 or a build part of at
        /// least 8173.
        /// </summary>
        public static Boolean IsRequiredProjectVersion()
        {
            Boolean requiredVersion = false;
            PCUtil util = new PCUtil();
            // Passing a null application leaves it to PCUtil to locate the Project executable
            // whose version is read.
            FileVersionInfo projectFileVersionInfo = util.GetProjectVersionInfo((pc.Application)null);
            if (projectFileVersionInfo != null)
            {
                // All file and product version parts are written into one informational log entry
                // so that a rejected version can be checked afterwards.
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("FileVersion: " + projectFileVersionInfo.FileVersion);
                sb.AppendLine("FileMajorPart: " + projectFileVersionInfo.FileMajorPart);
                sb.AppendLine("FileMinorPart: " + projectFileVersionInfo.FileMinorPart);
                sb.AppendLine("FileBuildPart:" + projectFileVersionInfo.FileBuildPart);

                sb.AppendLine("ProductVersion: " + projectFileVersionInfo.ProductVersion);
                sb.AppendLine("ProductMajorPart: " + projectFileVersionInfo.ProductMajorPart);
                sb.AppendLine("ProductMinorPart: " + projectFileVersionInfo.ProductMinorPart);
                sb.AppendLine("ProductBuildPart: " + projectFileVersionInfo.ProductBuildPart);

                Globals.Log.WriteLogLine(LogType.Informational, sb.ToString());

                // The most recent versions are checked first
                if (projectFileVersionInfo.FileMajorPart > 11)
                {
                    requiredVersion = true;
                }
                else
                {
                    // Worked example: 11.2.8200 passes through the build test (8200 ≥ 8173),
                    // 11.3.100 passes through the minor test, 11.2.8000 fails, and any 10.x fails
                    // because neither branch applies.
                    if (projectFileVersionInfo.FileMajorPart == 11 && (projectFileVersionInfo.FileMinorPart == 3 || projectFileVersionInfo.FileBuildPart >= 8173))
                    {
                        requiredVersion = true;
                    }
                }
            }
            else
            {
                // With no version details the check cannot run, so the method accepts the
                // installation instead of blocking on it.
                requiredVersion = true; // sometimes version info is null so we cannot be sure of the version when this happens, so we just return true
            }
            return requiredVersion;
        }

        /// <summary>
        /// Checks by exact, case-sensitive name whether the active project has a task filter with
        /// that name.
        /// </summary>
        public static Boolean FilterExists(pc._MSProject app, string filterName)
        {
            Boolean filterExists = false;
            // Reads app.ActiveProject directly, without the retry wrapper, so it needs an active
            // project and is not retried on busy COM errors.
            foreach (string filter in app.ActiveProject.TaskFilterList)
            {
                if (filter == filterName)
                {
                    filterExists = true;
                    break;
                }
            }
            return filterExists;
        }
        #endregion

        #region SPA.Work specific methods
        /// <summary>
        /// Builds a ProjectSetItem describing the project currently active in a running Project
        /// instance, or returns null when no instance is running or no project is active.
        /// </summary>
        public static Objects.ProjectSetItem CreateProjectSetItemFromActiveProject()
        {
            pc._MSProject msProject = null;
            Objects.ProjectSetItem returnProjectSetItem = null;
            try
            {
                // Attaches to an already running Project through the running object table; it does
                // not start Project, and any failure to attach is swallowed, leaving msProject
                // null.
                msProject = (pc._MSProject)Marshal.GetActiveObject("MSProject.Application");
            }
            catch (Exception)
            { }
            if (msProject != null)
            {
                var project = ProjectUtils.TryGetActiveProject(msProject);
                if (project != null)
                {
                    // The item is flagged as the current-project placeholder and as a singleton,
                    // and is tied to the project task provider ID from Globals.
                    returnProjectSetItem = new Objects.ProjectSetItem();
                    returnProjectSetItem.CurrentProjectPlaceholder = true;
                    returnProjectSetItem.Name = project.Name;
                    returnProjectSetItem.TaskProviderId = Globals.ProjectTaskProviderId;
                    returnProjectSetItem.Singleton = true;
                    // Exactly one file entry is added, using the project's full path, with both
                    // the prefilter and the quick filter switched off.
                    ProjectFileSet projectFileSet = new ProjectFileSet();
                    projectFileSet.FileName = project.FullName;
                    projectFileSet.UsingPrefilter = false;
                    projectFileSet.UseQuickFilter = false;
                    returnProjectSetItem.ProjectFiles.Add(projectFileSet);
                }
            }

            return returnProjectSetItem;
        }

        /// <summary>
        /// Returns the UniqueID of every task in the active selection of a running Project
        /// instance; the list is empty when no instance is running or nothing is selected.
        /// </summary>
        public static List<int> GetCurrentlyFilteredIDs()
        {
            pc._MSProject msProject = null;
            List<int> IDs = new List<int>();
            try
            {
                msProject = (pc._MSProject)Marshal.GetActiveObject("MSProject.Application");
            }
            catch (Exception)
            { }
            if (msProject != null)
            {
                // ActiveSelection is read several times here, directly and without the retry
                // wrapper, so busy COM errors are not retried.
                if (msProject.ActiveSelection != null)
                {
                    if (msProject.ActiveSelection.Tasks != null)
                    {

                        // UniqueID rather than ID is collected, so the values stay valid when
                        // tasks are reordered or the view is filtered.
                        foreach (pc.Task task in msProject.ActiveSelection.Tasks)
                        {
                            IDs.Add(task.UniqueID);
                        }
                    }
                }
            }

            return IDs;
        }

        /// <summary>
        /// True only when Project is already running and the retrying wrapper returns a non-null
        /// active project.
        /// </summary>
        public static Boolean IsProjectOpenWithActiveProject()
        {
            pc._MSProject msProject = null;
            Boolean returnVal = false;
            try
            {
                msProject = (pc._MSProject)Marshal.GetActiveObject("MSProject.Application"); // Project Application
            }
            catch (Exception)
            { }
            if (msProject != null)
            {
                var project = ProjectUtils.TryGetActiveProject(msProject);
                if (project != null)
                {
                    returnVal = true;
                }
            }

            return returnVal;
        }
        #endregion

        #region Wrappers
        /// <summary>
        /// Turns automatic calculation on or off using the default retry settings.
        /// </summary>
        public static void ToggleAutoCalculation(pc._MSProject app, bool autoCalcOn)
        {
            ToggleAutoCalculation(app, autoCalcOn, defaultRetries, defaultDurationBetweenRetries);
        }

        /// <summary>
        /// Calls OptionsCalculation with only the first argument set; the remaining optional
        /// arguments are passed as missing. Nothing is returned, so the caller cannot tell whether
        /// the change took effect after the retries ran out.
        /// </summary>
        public static void ToggleAutoCalculation(pc._MSProject app, bool autoCalcOn, int retries, int durationBetweenRetries)
        {
            bool retry = true;
            object missing = System.Type.Missing;
            // Leaves through return as soon as a pass finds retry false, which is after a success
            // or a non-retryable COM error.
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                {
                    return;
                }
                else
                {
                    try
                    {
                        // retry is cleared before the call, so only the retryable-code branch
                        // below can set it again.
                        retry = false;
                        app.OptionsCalculation(autoCalcOn, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing); // this is so ugly...
                    }
                    catch (COMException e)
                    {
                        // Other COM errors are dropped without a message, and the loop ends on the
                        // next pass.
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current calculation mode using the default retry settings.
        /// </summary>
        public static pc.PjCalculation GetCalculationSetting(pc._MSProject app)
        {
            return GetCalculationSetting(app, defaultRetries, defaultDurationBetweenRetries);
        }

        /// <summary>
        /// Returns Project's calculation setting, or the value cast from -1 when every try failed
        /// or a non-retryable COM error happened.
        /// </summary>
        public static pc.PjCalculation GetCalculationSetting(pc._MSProject app, int retries, int durationBetweenRetries)
        {
            bool retry = true;
            // -1 is cast to the enum as an out-of-range marker so that callers can tell a failed
            // read from a real setting.
            pc.PjCalculation calculationSetting = (pc.PjCalculation)(-1);
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        // Clearing retry before the read means a successful read ends the loop on
                        // the next pass.
                        retry = false;
                        calculationSetting = app.Calculation;
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                    }
                }
            }

            return calculationSetting;
        }

        /// <summary>
        /// Reads the active selection using the default retry settings.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.Selection TryGetActiveSelection(pc._MSProject app)
        {
            return TryGetActiveSelection(app, defaultRetries, defaultDurationBetweenRetries);
        }

        /// <summary>
        /// Returns app.ActiveSelection, retrying on the two temporary COM codes; null when the
        /// tries ran out or another COM error happened. Unlike the string wrappers, no modal dialog
        /// check is made here.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.Selection TryGetActiveSelection(pc._MSProject app, int retries, int durationBetweenRetries)
        {
            bool retry = true;
            pc.Selection activeSelection = null;
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        retry = false;
                        activeSelection = app.ActiveSelection;
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                    }
                }
            }
            return activeSelection;
        }
        /// <summary>
        /// Opens a file using the default retry settings; an empty result means success.
        /// </summary>
        public static string TryOpenFile(pc._MSProject app, string fileName, Boolean readOnly)
        {
            return TryOpenFile(app, fileName, readOnly, defaultRetries, defaultDurationBetweenRetries);
        }

        /// <summary>
        /// Guesses whether Project is blocked by a modal dialog by finding its main window by class
        /// name and comparing the window's style value with one fixed value. Returns false when the
        /// window is not found, when the style differs in any bit, or when either Win32 call
        /// throws.
        /// </summary>
        public static Boolean ProjectHasModalDialogOpen(pc._MSProject app)
        {
            Boolean dialogIsOpen = false;
            try
            {
                // FindWindow is given only a class name, so the first top-level window of that
                // class is used.
                int handle = Win32Helper.FindWindow("JWinproj-WhimperMainClass", null);
                if (handle > 0)
                {
                    IntPtr intptr = new IntPtr(handle);
                    int windowStyle = 516882432;
                    int currentStyle = Win32Helper.GetWindowLong(intptr, (int)Win32Helper.StandardWindowParameters.GWL_STYLE);
                    // The comparison is exact equality, so a main window carrying any extra or
                    // missing style bit is treated as having no dialog open.
                    if (currentStyle == windowStyle)
                    {
                        dialogIsOpen = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Failures of the Win32 calls are swallowed above, so this method reports false rather
            // than throwing.
            return dialogIsOpen;
        }

        /// <summary>
        /// Opens a Project file, retrying on the two temporary COM codes. Returns an empty string
        /// on success, a "could not be located" message for a missing path, the COM message and
        /// stack trace for other COM errors, a timeout message, or the open-dialog message.
        /// </summary>
        public static string TryOpenFile(pc._MSProject app, string fileName, Boolean readOnly, int retries, int durationBetweenRetries)
        {
            string returnMessage = "";
            object missing = Type.Missing;
            bool retry = true;
            // The existence check runs before any COM call, so a missing path never reaches
            // FileOpen and is never retried.
            if (!File.Exists(fileName))
            {
                return fileName + " could not be located.";
            }
            // With retries at 0 the loop does nothing and the empty string (success) is returned
            // for an existing file.
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        retry = false;
                        // Opens with pjPromptPool for resource pools, so Project may show a
                        // prompt; such a prompt is what the dialog check after the attempt is
                        // there to catch.
                        app.FileOpen(fileName, readOnly, false, true, false, missing, missing, missing, missing, missing,
                            missing, pc.PjPoolOpen.pjPromptPool, missing, missing, missing, missing);

                    }
                    catch (COMException e)
                    {
                        // The two retryable codes sleep and try again; any other COM error records
                        // its message and ends the loop.
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                        else
                        {
                            returnMessage = e.Message + Environment.NewLine + e.StackTrace;

                        }
                    }
                    // Set only when the last allowed pass still asked for a retry; with the
                    // defaults, ten busy failures in a row give this message after about ten
                    // seconds of sleeping.
                    if (retry && i == retries - 1)
                    {
                        returnMessage = "Timed out waiting to open the file: " + fileName;
                    }
                    // The check runs after every pass, even a successful one, and its message
                    // replaces whatever result that pass produced.
                    if (ProjectHasModalDialogOpen(app))
                    {
                        return "Project may have a prompt dialog open or is not responding in a timely fashion.  In order for SPA to communicate with Project, all dialogs in Project must be closed.";
                    }
                }
            }
            return returnMessage;
        }

        /// <summary>
        /// Opens a project by name from Project Server using the default retry settings.
        /// </summary>
        public static string TryOpenProjectServerProject(pc._MSProject app, string projectName)
        {
            return TryOpenProjectServerProject(app, projectName, defaultRetries, defaultDurationBetweenRetries);
        }

        /// <summary>
        /// Same retry, timeout and dialog handling as TryOpenFile, but there is no local file
        /// existence check and the name is passed to FileOpen with a fixed prefix added.
        /// </summary>
        public static string TryOpenProjectServerProject(pc._MSProject app, string projectName, int retries, int durationBetweenRetries)
        {
            string returnMessage = "";
            object missing = Type.Missing;
            bool retry = true;
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        retry = false;
                        // The project name is prefixed with "<>\\", and resource pools are not
                        // opened (pjDoNotOpenPool), so this open does not raise the pool prompt
                        // the file version can.
                        app.FileOpen(
                                          "<>\\" + projectName // Name of file to open
                                          , false // Whether to open in read-only mode
                                          , false
                                          , true
                                          , false
                                          , missing
                                          , missing
                                          , missing
                                          , missing
                                          , missing
                                          , missing
                                          , pc.PjPoolOpen.pjDoNotOpenPool
                                          , missing
                                          , missing
                                          , missing
                                          , missing);

                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                        else
                        {
                            returnMessage = e.Message + Environment.NewLine + e.StackTrace;

                        }
                    }
                    // The timeout message is used only when the final pass was still asking for a
                    // retry.
                    if (retry && i == retries - 1)
                    {
                        returnMessage = "Timed out waiting to open the project: " + projectName;
                    }
                    if (ProjectHasModalDialogOpen(app))
                    {
                        return "Project may have a prompt dialog open or is not responding in a timely fashion.  In order for SPA to communicate with Project, all dialogs in Project must be closed.";
                    }
                }
            }
            return returnMessage;
        }

        /// <summary>
        /// Reads the active project using the default retry settings.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.Project TryGetActiveProject(pc._MSProject app)
        {
            return TryGetActiveProject(app, defaultRetries, defaultDurationBetweenRetries);
        }
        /// <summary>
        /// Returns app.ActiveProject, retrying on the two temporary COM codes; null when no project
        /// is active, when the tries ran out, or when another COM error occurred.
        /// </summary>
        public static Microsoft.Office.Interop.MSProject.Project TryGetActiveProject(pc._MSProject app, int retries, int durationBetweenRetries)
        {
            bool retry = true;
            pc.Project activeProject = null;
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        retry = false;
                        // A null result without an exception ends the loop as a success, so
                        // callers still have to check for null.
                        activeProject = app.ActiveProject;
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                        else
                        {
                            string message = e.Message + Environment.NewLine + e.StackTrace;

                        }
                    }
                    ProjectHasModalDialogOpen(app);
                }
            }
            return activeProject;
        }

        /// <summary>
        /// Applies the "All Tasks" filter, creating it first if needed, using the default retry
        /// settings.
        /// </summary>
        public static string TryApplyAllTasksFilter(pc._MSProject app)
        {
            return TryApplyAllTasksFilter(app, defaultRetries, defaultDurationBetweenRetries);
        }

        /// <summary>
        /// Retrying version of ApplyAllTasksFilter; the existence check, the optional creation and
        /// the apply are all repeated together when a retryable COM error happens.
        /// </summary>
        public static string TryApplyAllTasksFilter(pc._MSProject app, int retries, int durationBetweenRetries)
        {
            string returnMessage = "";
            bool retry = true;
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        retry = false;
                        // FilterExists is inside the try, so a busy error while reading the filter
                        // list is retried along with the filter calls.
                        if (!ProjectUtils.FilterExists(app, "All Tasks"))
                        {
                            // Creates a filter named [All Tasks].
                            app.FilterEdit("All Tasks", true, true, true, false, "", "", "Name", "", "does not equal", "", false, true);
                        }
                        app.FilterApply("All Tasks", false, "", "");

                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                        else
                        {
                            returnMessage = e.Message + Environment.NewLine + e.StackTrace;
                        }
                    }
                    // This timeout message is also what the caller sees when the busy error came
                    // from FilterExists rather than from the filter calls.
                    if (retry && i == retries - 1)
                    {
                        returnMessage = "Timed out applying all tasks filter";
                    }
                    if (ProjectHasModalDialogOpen(app))
                    {
                        return "Project may have a prompt dialog open or is not responding in a timely fashion.  In order for SPA to communicate with Project, all dialogs in Project must be closed.";
                    }
                }
            }
            return returnMessage;
        }

        /// <summary>
        /// Forwards every FilterEdit argument unchanged and adds the default retry settings.
        /// </summary>
        public static string TryFilterEdit(pc._MSProject app, string name, Boolean taskFilter, Boolean create, Boolean overwriteExisting, Boolean parenthesis,
                        string newName, string fieldName, string newFieldName, string operatorName, string value, string operation, Boolean showInMenu,
                        Boolean showSummaryTasks)
        {
            return TryFilterEdit(app, name, taskFilter, create, overwriteExisting, parenthesis, newName, fieldName, newFieldName, operatorName, value, operation, showInMenu, showSummaryTasks, defaultRetries, defaultDurationBetweenRetries);
        }
        /// <summary>
        /// Runs app.FilterEdit with the given arguments, retrying on the two temporary COM codes,
        /// and returns an empty string on success or an error, timeout or open-dialog message.
        /// </summary>
        public static string TryFilterEdit(pc._MSProject app, string name, Boolean taskFilter, Boolean create, Boolean overwriteExisting, Boolean parenthesis,
            string newName, string fieldName, string newFieldName, string operatorName, string value, string operation, Boolean showInMenu,
            Boolean showSummaryTasks, int retries, int durationBetweenRetries)
        {
            string returnMessage = "";
            bool retry = true;
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        retry = false;
                        // Arguments go to FilterEdit in the same order they arrive, so callers
                        // must follow FilterEdit's own parameter order.
                        app.FilterEdit(name, taskFilter, create, overwriteExisting, parenthesis, newName, fieldName, newFieldName, operatorName, value, operation, showInMenu, showSummaryTasks);
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                        else
                        {
                            returnMessage = e.Message + Environment.NewLine + e.StackTrace;

                        }
                    }
                    if (retry && i == retries - 1)
                    {
                        returnMessage = "Timed out applying all tasks filter";
                    }
                    if (ProjectHasModalDialogOpen(app))
                    {
                        return "Project may have a prompt dialog open or is not responding in a timely fashion.  In order for SPA to communicate with Project, all dialogs in Project must be closed.";
                    }
                }
            }
            return returnMessage;
        }

        /// <summary>
        /// Applies a task filter named "SPA: Marked Tasks", creating it if it does not exist, so
        /// that only tasks whose Marked field is set stay visible.
        /// </summary>
        public static void RunMarkedTaskFilter(pc._MSProject app)
        {
            // The filter name
            string filterName = "SPA: Marked Tasks";

            try
            {
                // The first apply goes through the retrying wrapper, which turns COM errors into a
                // returned message, so only exceptions of other types reach the catch below.
                ProjectUtils.TryFilterApply(app, filterName, false, "", "");
            }
            catch (Exception)
            {
                // On such a failure the Gantt Chart view is applied, and any error from that is
                // ignored as well.
                try
                {
                    // Switch to the Gantt Chart view
                    app.ViewApply("&Gantt Chart", missing, missing);
                }
                catch (Exception)
                {
                }
            }

            // If the filter doesn't exist yet, create it
            if (!ProjectUtils.FilterExists(app, filterName))
            {
                // Creates a task filter with one criterion, Marked equals "1", overwriting any
                // filter of the same name and not shown in the menu.
                ProjectUtils.TryFilterEdit(app, filterName, true, true, true, false, "", "Marked", "", "equals", "1", "And", false, false);
            }

            // This final apply is direct and not retried, so its COM errors reach the caller; it
            // runs even when the first apply succeeded.
            app.FilterApply(filterName, false, "", "");
        }

        /// <summary>
        /// Applies a named filter using the default retry settings.
        /// </summary>
        public static string TryFilterApply(pc._MSProject app, string name, Boolean highlight, string value1, string value2)
        {
            return TryFilterApply(app, name, highlight, value1, value2, defaultRetries, defaultDurationBetweenRetries);
        }
        /// <summary>
        /// Runs app.FilterApply, retrying on the two temporary COM codes; returns an empty string
        /// on success or an error, timeout or open-dialog message.
        /// </summary>
        public static string TryFilterApply(pc._MSProject app, string name, Boolean highlight, string value1, string value2, int retries, int durationBetweenRetries)
        {
            string returnMessage = "";
            bool retry = true;
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        retry = false;
                        app.FilterApply(name, highlight, value1, value2);
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                        else
                        {
                            returnMessage = e.Message + Environment.NewLine + e.StackTrace;

                        }
                    }
                    if (retry && i == retries - 1)
                    {
                        returnMessage = "Timed out attempting to show all sub tasks";
                    }
                    if (ProjectHasModalDialogOpen(app))
                    {
                        return "Project may have a prompt dialog open or is not responding in a timely fashion.  In order for SPA to communicate with Project, all dialogs in Project must be closed.";
                    }
                }
            }
            return returnMessage;
        }

        /// <summary>
        /// Expands the whole task outline using the default retry settings.
        /// </summary>
        public static string TryShowAllTasks(pc._MSProject app)
        {
            return TryShowAllTasks(app, defaultRetries, defaultDurationBetweenRetries);
        }

        /// <summary>
        /// Runs OutlineShowAllTasks with the usual retry and dialog handling, but treats one
        /// specific COM error as nothing to do rather than as a failure.
        /// </summary>
        public static string TryShowAllTasks(pc._MSProject app, int retries, int durationBetweenRetries)
        {
            string returnMessage = "";
            bool retry = true;
            for (int i = 0; i < retries; ++i)
            {
                if (!retry)
                { break; }
                else
                {
                    try
                    {
                        retry = false;
                        app.OutlineShowAllTasks();
                    }
                    catch (COMException e)
                    {
                        if (e.ErrorCode == -2147417846 || e.ErrorCode == -2147418111)
                        { Thread.Sleep(durationBetweenRetries); retry = true; }
                        else
                        {
                            // Only the low 16 bits of the HRESULT are compared, and a match ends
                            // the loop with an empty message, which the caller reads as success.
                            if ((e.ErrorCode & 0xFFFF) == 1100)//Command is not available.
                            {
                                break;
                            }
                            returnMessage = e.Message + Environment.NewLine + e.StackTrace;

                        }
                    }
                    if (retry && i == retries - 1)
                    {
                        returnMessage = "Timed out attempting to show all sub tasks";
                    }
                    if (ProjectHasModalDialogOpen(app))
                    {
                        return "Project may have a prompt dialog open or is not responding in a timely fashion.  In order for SPA to communicate with Project, all dialogs in Project must be closed.";
                    }
                }
            }
            return returnMessage;
        }

        /// <summary>
        /// Launches or connects to Project through PCUtil and calls About on it; any failure
        /// reaches the caller as an exception, which is how a failed connection shows up.
        /// </summary>
        public static void TestProjectConnection()
        {
            PCUtil pcUtil = new PCUtil();
            var app = pcUtil.LaunchProject();
            // About is used only as a simple COM round trip to check that the application
            // responds.
            app.About();
        }
        #endregion
    }
}
