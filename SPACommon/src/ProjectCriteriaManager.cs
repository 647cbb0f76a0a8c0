/*
 * Holds a fixed catalogue of filterable field definitions. Each definition carries a value kind
 * (CriteriaInputType) and a designation that separates built-in project fields from numbered
 * user-defined ones. The constructor fills the catalogue once through InitializeProjectFields.
 * Every query method then walks that same list in insertion order and copies the matches into a
 * fresh list, so results keep catalogue order and come back empty rather than null when nothing
 * matches. The queries filter by designation, by input type, by both, or by a text prefix of the
 * field type. The catalogue holds 219 entries: 79 project-file and 140 user-defined.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FieldCommon;

namespace SPACommon
{
    public class ProjectCriteriaManager
    {
        /// <summary>
        /// Backing list for the catalogue. The query methods read this field directly rather than
        /// through CriteriaFields, so they depend on the constructor having created and filled it.
        /// It stays null until the CriteriaFields getter first runs.
        /// </summary>
        private List<CriteriaFieldDefinition> criteriaFields;
        /// <summary>
        /// Exposes the live catalogue list itself, not a separate list. Anything a caller adds,
        /// removes or reorders through this property changes what every Get method returns
        /// afterwards, because they all iterate this same list.
        /// </summary>
        public List<CriteriaFieldDefinition> CriteriaFields
        {
            get
            {
                // Lazy creation: the first read allocates an empty list, so this getter never
                // returns null. InitializeProjectFields relies on this, because its first step
                // goes through this property before it uses the bare field.
                if (criteriaFields == null)
                {
                    criteriaFields = new List<CriteriaFieldDefinition>();
                }
                return criteriaFields;
            }
        }

        /// <summary>
        /// Builds the full catalogue eagerly, so an instance can be queried as soon as it exists,
        /// with no separate load step for a caller to remember.
        /// </summary>
        public ProjectCriteriaManager()
        {
            // Must run before any Get method. Those methods iterate the bare field, which would
            // still be null without this call, and their foreach would then throw
            // NullReferenceException.
            InitializeProjectFields();
        }

        /// <summary>
        /// Returns only the user-defined entries, in catalogue order. With the current catalogue
        /// that is 140 entries: ten each of Cost, Date, Duration, DurationEstimated, Finish,
        /// OutlineCode and Start, twenty each of Flag and Number, and thirty Text fields.
        /// </summary>
        public List<CriteriaFieldDefinition> GetUserFields()
        {
            // This local list shadows the field of the same name, which is why the loop below has
            // to say this.criteriaFields. Without the prefix, the loop would iterate this empty
            // local list and the method would always return nothing.
            List<CriteriaFieldDefinition> criteriaFields = new List<CriteriaFieldDefinition>();
            foreach (CriteriaFieldDefinition field in this.criteriaFields)
            {
                // Exact match on the designation value; entries with any other designation are
                // skipped.
                if (field.Designation == CriteriaFieldDesignation.UserDefined)
                {
                    criteriaFields.Add(field);
                }
            }
            // Returns a new list on every call, empty when nothing qualifies; adding to or
            // removing from it leaves the catalogue's list untouched.
            return criteriaFields;
        }

        /// <summary>
        /// Narrows the user-defined entries to one value kind. Worked counts from the current
        /// catalogue: Double gives 40 (Cost, Duration, Number), String gives 40 (OutlineCode,
        /// Text), DateTime gives 30 (Date, Finish, Start) and Boolean gives 30 (DurationEstimated,
        /// Flag). Integer gives an empty list, because the only Integer entries (ConstraintType,
        /// OutlineLevel, Priority) are project-file fields.
        /// </summary>
        public List<CriteriaFieldDefinition> GetUserFieldsOfType(CriteriaInputType inputType)
        {
            // Same shadowing as in GetUserFields: the result is this local list, and the loop must
            // read this.criteriaFields.
            List<CriteriaFieldDefinition> criteriaFields = new List<CriteriaFieldDefinition>();
            foreach (CriteriaFieldDefinition field in this.criteriaFields)
            {
                // Both tests must hold. A user-defined field of another input type is left out,
                // and so is a project field of the requested type.
                if ((field.Designation == CriteriaFieldDesignation.UserDefined) && (field.InputType == inputType))
                {
                    criteriaFields.Add(field);
                }
            }
            // Returns a fresh list in catalogue order, empty rather than null when nothing
            // matches.
            return criteriaFields;
        }

        /// <summary>
        /// Selects user-defined entries whose field type, turned into text, begins with the given
        /// prefix. Because this is a prefix test rather than equality, a numbered name pulls in its
        /// neighbours. When FieldType's text is the member name, "Number1" matches Number1 and
        /// Number10 through Number19, eleven entries. "Duration" matches both Duration1..10 and
        /// DurationEstimated1..10, twenty entries.
        /// </summary>
        public List<CriteriaFieldDefinition> GetUserFieldsOfFieldType(String fieldType)
        {
            // The local list shadows the field, as in the other queries, so the loop must read
            // this.criteriaFields.
            List<CriteriaFieldDefinition> criteriaFields = new List<CriteriaFieldDefinition>();
            foreach (CriteriaFieldDefinition field in this.criteriaFields)
            {
                // The designation test comes first, so a prefix such as "Finish" or "Start" yields
                // only the ten numbered user fields and never the project fields Finish,
                // FinishSlack, FinishVariance, Start, StartSlack or StartVariance.
                // String.StartsWith(string) compares case-sensitively under the current culture,
                // so "text" does not match Text1. An empty prefix matches every user-defined
                // entry, and a null prefix makes StartsWith throw ArgumentNullException.
                if ((field.Designation == CriteriaFieldDesignation.UserDefined) && field.FieldType.ToString().StartsWith(fieldType))
                {
                    criteriaFields.Add(field);
                }
            }
            // Returns a fresh list in catalogue order, empty if the prefix matches no user-defined
            // entry.
            return criteriaFields;
        }

        /// <summary>
        /// Counterpart of GetUserFields: returns the 79 built-in entries designated ProjectFile, in
        /// catalogue order.
        /// </summary>
        public List<CriteriaFieldDefinition> GetProjectFields()
        {
            List<CriteriaFieldDefinition> criteriaFields = new List<CriteriaFieldDefinition>();
            foreach (CriteriaFieldDefinition field in this.criteriaFields)
            {
                // Only ProjectFile passes; user-defined entries, and any entry with another
                // designation value, are dropped.
                if (field.Designation == CriteriaFieldDesignation.ProjectFile)
                {
                    criteriaFields.Add(field);
                }
            }
            // Returns a new list per call, empty rather than null if the catalogue has no
            // project-file entries.
            return criteriaFields;
        }

        /// <summary>
        /// Narrows the project-file entries to one value kind. With the current catalogue, Integer
        /// yields exactly three entries (ConstraintType, OutlineLevel, Priority), Boolean yields
        /// 11, DateTime 15, String 18 and Double 32, which together account for all 79.
        /// </summary>
        public List<CriteriaFieldDefinition> GetProjectFieldsOfType(CriteriaInputType inputType)
        {
            List<CriteriaFieldDefinition> criteriaFields = new List<CriteriaFieldDefinition>();
            foreach (CriteriaFieldDefinition field in this.criteriaFields)
            {
                // Both the ProjectFile designation and the requested input type must match;
                // user-defined entries never appear here, whatever their type.
                if ((field.Designation == CriteriaFieldDesignation.ProjectFile) && (field.InputType == inputType))
                {
                    criteriaFields.Add(field);
                }
            }
            // Returns a fresh list in catalogue order, empty when no project field has the
            // requested kind.
            return criteriaFields;
        }

        /// <summary>
        /// Filters on input type alone, across both designations. Worked counts: Double gives 32
        /// project entries plus 40 user entries, 72 in all; Integer gives 3, all project-file. The
        /// two kinds come back interleaved in catalogue order; for example, Cost is followed by
        /// Cost1..Cost10 and then CostVariance.
        /// </summary>
        public List<CriteriaFieldDefinition> GetFieldsOfType(CriteriaInputType inputType)
        {
            List<CriteriaFieldDefinition> criteriaFields = new List<CriteriaFieldDefinition>();
            foreach (CriteriaFieldDefinition field in this.criteriaFields)
            {
                // Unlike the other queries, this test has no designation check, so user-defined
                // and project fields are returned together.
                if (field.InputType == inputType)
                {
                    criteriaFields.Add(field);
                }
            }
            // Returns a fresh list each call; an input type with no entries gives an empty list.
            return criteriaFields;
        }

        /// <summary>
        /// Rebuilds the catalogue from scratch. Within this class only the constructor calls it.
        /// Because it clears the list before adding, running it again would leave one copy of each
        /// entry rather than duplicates.
        /// </summary>
        private void InitializeProjectFields()
        {
            //set project level fields
            CriteriaFields.Clear();
            // The Clear call just above goes through the CriteriaFields property, whose getter
            // creates the list on first use; that is what makes the bare field non-null from here
            // on. Each entry gives the field type, its input kind, its designation, and a name
            // string that in every entry spells the same word as the CriteriaFieldType member. The
            // written sequence is kept, and every query returns its matches in this same order.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ACWP, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "ACWP"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "ActualCost"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualDuration, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "ActualDuration"));
            // ActualFinish, and ActualStart below, are DateTime entries among Double ones. The
            // input type is set per entry, not per name group, so neighbouring Actual fields land
            // in different GetFieldsOfType results.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "ActualFinish"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualOvertimeCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "ActualOvertimeCost"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualOvertimeWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "ActualOvertimeWork"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "ActualStart"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ActualWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "ActualWork"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "BaselineCost"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineDuration, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "BaselineDuration"));
            // BaselineDurationEstimated is a Boolean project field, distinct from the user-defined
            // DurationEstimated1..10. Being ProjectFile, it never appears in
            // GetUserFieldsOfFieldType results.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineDurationEstimated, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "BaselineDurationEstimated"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "BaselineFinish"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "BaselineStart"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BaselineWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "BaselineWork"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BCWP, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "BCWP"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.BCWS, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "BCWS"));
            // ConstraintType is one of only three Integer entries, with OutlineLevel and Priority;
            // no user-defined entry uses Integer.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ConstraintType, CriteriaInputType.Integer, CriteriaFieldDesignation.ProjectFile, "ConstraintType"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "Cost"));
            // First block of user-defined entries: Cost1 through Cost10, all Double. They sit
            // between the project fields Cost and CostVariance. GetUserFieldsOfFieldType("Cost")
            // therefore returns these ten and neither neighbour, while "Cost1" returns Cost1 and
            // Cost10.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost1, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost2, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost3, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost4, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost5, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost6, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost7, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost8, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost9, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Cost10, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Cost10"));
            // CostVariance returns to ProjectFile. The designation is written on each line, so a
            // line copied from the block above with its designation left unchanged would move a
            // field from GetProjectFields into GetUserFields.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.CostVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "CostVariance"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Created, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "Created"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Critical, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "Critical"));
            // Date1 through Date10 are DateTime user fields. GetUserFieldsOfFieldType("Date")
            // returns exactly these ten, and "Date1" returns Date1 and Date10.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date1, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date2, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date3, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date4, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date5, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date6, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date7, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date8, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date9, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Date10, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Date10"));
            // Duration is a project field, so the prefix query with "Duration" skips it. That
            // query still returns twenty entries, because the user-defined DurationEstimated1..10
            // also begin with "Duration".
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "Duration"));
            // Duration1..Duration10 are Double, while DurationEstimated1..10 below are Boolean. A
            // caller taking the twenty "Duration" prefix matches therefore gets two input kinds,
            // and GetUserFieldsOfType(Double) keeps only these ten of them.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration1, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration2, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration3, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration4, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration5, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration6, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration7, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration8, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration9, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Duration10, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Duration10"));
            // DurationEstimated1 through DurationEstimated10 are Boolean user fields; together
            // with Flag1..Flag20 they make up the 30 user-defined Boolean entries.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated1, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated2, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated3, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated4, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated5, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated6, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated7, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated8, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated9, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationEstimated10, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "DurationEstimated10"));
            // DurationVariance is a Double project field. It also starts with "Duration" but,
            // being ProjectFile, never reaches the prefix query's result.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.DurationVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "DurationVariance"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.EarlyFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "EarlyFinish"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.EarlyStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "EarlyStart"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "Finish"));
            // Finish1 through Finish10 are DateTime user fields.
            // GetUserFieldsOfFieldType("Finish") returns exactly these ten, since Finish,
            // FinishSlack and FinishVariance around them are project fields.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish1, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish2, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish3, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish4, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish5, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish6, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish7, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish8, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish9, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Finish10, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Finish10"));
            // FinishSlack and FinishVariance are Double even though Finish itself is DateTime; the
            // input type follows each entry, not the word it begins with.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.FinishSlack, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "FinishSlack"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.FinishVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "FinishVariance"));
            // Flag1 through Flag20 form the largest Boolean block. With the prefix "Flag1" the
            // prefix query returns eleven entries, Flag1 and Flag10 through Flag19, while "Flag2"
            // returns Flag2 and Flag20.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag1, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag2, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag3, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag4, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag5, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag6, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag7, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag8, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag9, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag10, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag10"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag11, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag11"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag12, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag12"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag13, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag13"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag14, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag14"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag15, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag15"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag16, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag16"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag17, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag17"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag18, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag18"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag19, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag19"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Flag20, CriteriaInputType.Boolean, CriteriaFieldDesignation.UserDefined, "Flag20"));
            // FreeSlack is a Double project field, like the other slack entries FinishSlack,
            // StartSlack and TotalSlack.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.FreeSlack, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "FreeSlack"));
            // ID is entered with String input, so GetFieldsOfType(Integer) and the Double queries
            // do not include it; the same holds for UniqueID further down.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ID, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "ID"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LateFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "LateFinish"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LateStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "LateStart"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LevelIndividualAssignments, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "LevelIndividualAssignments"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LevelingCanSplit, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "LevelingCanSplit"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LevelingDelay, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "LevelingDelay"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.LinkedFields, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "LinkedFields"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Marked, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "Marked"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Milestone, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "Milestone"));
            // Name and Notes are String project entries. There are 18 String project fields in
            // all, so GetProjectFieldsOfType(String) returns 18 entries, and
            // GetFieldsOfType(String) returns 58 once the 40 user String fields are added.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Name, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "Name"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Notes, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "Notes"));
            // Number1 through Number20 are Double user fields. The prefix "Number2" returns
            // Number2 and Number20, two entries, while "Number" returns all twenty.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number1, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number2, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number3, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number4, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number5, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number6, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number7, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number8, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number9, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number10, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number10"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number11, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number11"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number12, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number12"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number13, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number13"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number14, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number14"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number15, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number15"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number16, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number16"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number17, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number17"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number18, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number18"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number19, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number19"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Number20, CriteriaInputType.Double, CriteriaFieldDesignation.UserDefined, "Number20"));
            // OutlineLevel is an Integer project field, and it is added before OutlineCode1..10.
            // Catalogue order is therefore not strict alphabetical order, and queries return this
            // written order, not a sorted one.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineLevel, CriteriaInputType.Integer, CriteriaFieldDesignation.ProjectFile, "OutlineLevel"));
            // OutlineCode1 through OutlineCode10 are String user fields, and the prefix
            // "OutlineCode1" returns OutlineCode1 and OutlineCode10. OutlineNumber, right after
            // the block, is project-file, so the prefix "Outline" returns only these ten.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode1, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode2, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode3, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode4, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode5, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode6, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode7, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode8, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode9, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineCode10, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "OutlineCode10"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OutlineNumber, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "OutlineNumber"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Overallocated, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "Overallocated"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OvertimeCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "OvertimeCost"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.OvertimeWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "OvertimeWork"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Predecessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "Predecessors"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.PreleveledFinish, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "PreleveledFinish"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.PreleveledStart, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "PreleveledStart"));
            // Priority completes the three Integer entries; an Integer query over all fields
            // returns ConstraintType, OutlineLevel and Priority, in that order.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Priority, CriteriaInputType.Integer, CriteriaFieldDesignation.ProjectFile, "Priority"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Project, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "Project"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Recurring, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "Recurring"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RegularWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "RegularWork"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "RemainingCost"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingDuration, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "RemainingDuration"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingOvertimeCost, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "RemainingOvertimeCost"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingOvertimeWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "RemainingOvertimeWork"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.RemainingWork, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "RemainingWork"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ResourceGroup, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "ResourceGroup"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ResourceInitials, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "ResourceInitials"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.ResourceNames, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "ResourceNames"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Resume, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "Resume"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Rollup, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "Rollup"));
            // Start is a DateTime project field, while StartSlack and StartVariance after the user
            // block below are Double.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "Start"));
            // Start1 through Start10 are DateTime user fields; together with Date1..10 and
            // Finish1..10 they make up the 30 user DateTime entries. The prefix "Start" returns
            // exactly these ten.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start1, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start2, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start3, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start4, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start5, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start6, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start7, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start8, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start9, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Start10, CriteriaInputType.DateTime, CriteriaFieldDesignation.UserDefined, "Start10"));
            // StartSlack and StartVariance return to ProjectFile with Double input, so neither
            // appears in any user-field query.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.StartSlack, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "StartSlack"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.StartVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "StartVariance"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Stop, CriteriaInputType.DateTime, CriteriaFieldDesignation.ProjectFile, "Stop"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Subproject, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "Subproject"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Successors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "Successors"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Summary, CriteriaInputType.Boolean, CriteriaFieldDesignation.ProjectFile, "Summary"));
            // Text1 through Text30 form the largest user block, 30 of the 40 user String entries.
            // Prefix overlap shows most here: "Text1" returns Text1 and Text10..Text19, eleven
            // entries; "Text2" returns Text2 and Text20..Text29, also eleven; "Text3" returns
            // Text3 and Text30.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text1, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text1"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text2, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text2"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text3, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text3"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text4, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text4"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text5, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text5"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text6, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text6"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text7, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text7"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text8, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text8"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text9, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text9"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text10, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text10"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text11, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text11"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text12, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text12"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text13, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text13"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text14, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text14"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text15, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text15"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text16, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text16"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text17, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text17"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text18, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text18"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text19, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text19"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text20, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text20"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text21, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text21"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text22, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text22"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text23, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text23"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text24, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text24"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text25, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text25"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text26, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text26"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text27, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text27"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text28, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text28"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text29, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text29"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Text30, CriteriaInputType.String, CriteriaFieldDesignation.UserDefined, "Text30"));
            // TotalSlack is the last of the four Double slack entries and, like them, a project
            // field.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.TotalSlack, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "TotalSlack"));
            // UniqueID and the UniqueID predecessor and successor entries are String project
            // fields, so they appear in String queries, not numeric ones.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.UniqueID, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "UniqueID"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.UniqueIDPredecessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "UniqueIDPredecessors"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.UniqueIDSuccessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "UniqueIDSuccessors"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.VAC, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "VAC"));
            // WBS and its predecessor and successor entries are String project fields; together
            // with the earlier String entries they bring the project String count to 18.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.WBS, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "WBS"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.WBSPredecessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "WBSPredecessors"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.WBSSuccessors, CriteriaInputType.String, CriteriaFieldDesignation.ProjectFile, "WBSSuccessors"));
            // Work and WorkVariance close the catalogue as Double project fields. Since they are
            // added last, they come last in any query that matches them;
            // GetProjectFieldsOfType(Double), for example, ends with WorkVariance.
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.Work, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "Work"));
            criteriaFields.Add(new CriteriaFieldDefinition(CriteriaFieldType.WorkVariance, CriteriaInputType.Double, CriteriaFieldDesignation.ProjectFile, "WorkVariance"));
        }
    }
}
