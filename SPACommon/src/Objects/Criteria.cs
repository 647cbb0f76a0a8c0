/*
 * Serializable definition of one scoring criterion: its name and description, grading direction,
 * three threshold values and a display scale, score type and color count, plus its filters,
 * prerequisite criteria and inputs. The default constructor fills in working defaults. The copy
 * constructor duplicates the lists, so the copy's collections can be changed without touching the
 * original's. Equals, together with the == and != operators, compares only the scalar scoring
 * fields. Filters and CriteriaInputs are created lazily, so their getters return a list even when
 * none has been assigned.
 */
using System;
using System.Collections.Generic;

namespace SPACommon.Objects
{
    [Serializable]
    public class Criteria
    {
        #region fields
        public const string DefaultFilterName = "SPA: Effort Tasks";

        private string name = "";
        private string description = "";

        /// <summary>
        /// Grading thresholds. The default constructor sets LeftValue to 25 and MiddleValue to 75
        /// and leaves EndValue at 0.
        /// </summary>
        private double leftValue;
        private double middleValue;
        private double endValue;

        private GradingType grading;
        private ScoringSource scoringSource;
        private string criteriaId;
        /// <summary>
        /// Each default-constructed Criteria gets a fresh GUID string here. The copy constructor
        /// carries it over, and Equals ignores it.
        /// </summary>
        private string filterId;
        private List<PrerequisiteCriteriaItem> prerequisiteCriteria;
        private ScoreType scoreType;
        private int scoreColorCount;

        /// <summary>
        /// Bounds of the display scale, 0 to 100 by default alongside the default Percentage score
        /// type.
        /// </summary>
        private double scaleLeft;
        private double scaleRight;

        private List<Filter> filters;

        private List<CriteriaInput> criteriaInputs;
        #endregion

        #region public delegates
        public enum FilterType { Subset, All };
        #endregion

        #region public properties

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Lazily creates the list, so even after being set to null the getter returns a new empty
        /// list rather than null.
        /// </summary>
        public List<CriteriaInput> CriteriaInputs
        {
            get
            {
                if (criteriaInputs == null)
                {
                    criteriaInputs = new List<CriteriaInput>();
                }

                return criteriaInputs;
            }

            set
            {
                criteriaInputs = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public GradingType Grading
        {
            get
            {
                return grading;
            }
            set
            {
                grading = value;
            }
        }

        private bool countOnly;
        public bool CountOnly
        {
            get
            {
                return countOnly;
            }
            set
            {
                if (value == true)
                {
                    countOnly = false; //not implemented
                    scoreType = ScoreType.TaskCount;
                }
            }
        }

        public string CriteriaId
        {
            get
            {
                return criteriaId;
            }
            set
            {
                criteriaId = value;
            }
        }

        public string FilterId
        {
            get
            {
                return filterId;
            }
            set
            {
                filterId = value;
            }
        }

        public ScoringSource ScoringSource
        {
            get
            {
                return scoringSource;
            }
            set
            {
                scoringSource = value;
            }
        }

        public ScoreType ScoreType
        {
            get
            {
                return scoreType;
            }
            set
            {
                scoreType = value;
            }
        }

        public List<PrerequisiteCriteriaItem> PrerequisiteCriteria
        {
            get
            {
                return prerequisiteCriteria;
            }
            set
            {
                prerequisiteCriteria = value;
            }
        }

        public int ScoreColorCount
        {
            get
            {
                return scoreColorCount;
            }
            set
            {
                scoreColorCount = value;
            }
        }

        /// <summary>
        /// Plain public fields that are null unless assigned. The copy constructor copies them, but
        /// Equals does not compare them.
        /// </summary>
        public string FilterName;
        public string AllFilterName;

        /// <summary>
        /// Get-only: callers add and remove filters on the returned list, which is created on first
        /// read.
        /// </summary>
        public List<Filter> Filters
        {
            get
            {
                if (filters == null)
                {
                    filters = new List<Filter>();
                }

                return filters;
            }
        }

        public double LeftValue
        {
            get { return leftValue; }
            set { leftValue = value; }
        }

        public double MiddleValue
        {
            get { return middleValue; }
            set { middleValue = value; }
        }

        public double EndValue
        {
            get { return endValue; }
            set { endValue = value; }
        }

        public double ScaleLeft
        {
            get { return scaleLeft; }
            set { scaleLeft = value; }
        }

        public double ScaleRight
        {
            get { return scaleRight; }
            set { scaleRight = value; }
        }
        #endregion

        #region const members
        public const int UNIT_PERCENT = 0;
        #endregion

        #region construction
        /// <summary>
        /// Defaults are HigherIsBetter grading, thresholds 25 and 75, the BelrovelLibrary source,
        /// an empty criteria ID, a new filter ID, three score colors, Percentage scoring on a 0 to
        /// 100 scale, and not read-only.
        /// </summary>
        public Criteria()
        {
            grading = GradingType.HigherIsBetter;
            leftValue = 25;
            middleValue = 75;

            scoringSource = ScoringSource.BelrovelLibrary;

            criteriaId = "";
            filterId = Guid.NewGuid().ToString();

            prerequisiteCriteria = new List<PrerequisiteCriteriaItem>();
            scoreColorCount = 3;
            this.scoreType = ScoreType.Percentage;

            scaleLeft = 0;
            scaleRight = 100;


            countOnly = false;

            this.ReadOnly = false;
        }


        /// <summary>
        /// The three lists are new List instances holding the same element objects. Adding or
        /// removing items on the copy leaves x alone, but editing a shared Filter or input shows in
        /// both. Reading x.Filters and x.CriteriaInputs here also creates empty lists on x if it
        /// had none.
        /// </summary>
        public Criteria(Criteria x)
        {
            name = x.Name;
            description = x.Description;
            FilterName = x.FilterName;
            AllFilterName = x.AllFilterName;
            grading = x.grading;
            leftValue = x.leftValue;
            middleValue = x.middleValue;
            endValue = x.endValue;

            scoringSource = x.scoringSource;
            criteriaId = x.criteriaId;
            filterId = x.filterId;
            prerequisiteCriteria = new List<PrerequisiteCriteriaItem>(x.prerequisiteCriteria);
            filters = new List<Filter>(x.Filters);
            criteriaInputs = new List<CriteriaInput>(x.CriteriaInputs);

            scoreColorCount = x.scoreColorCount;
            scoreType = x.scoreType;

            scaleLeft = x.scaleLeft;
            scaleRight = x.scaleRight;

            countOnly = x.countOnly;

            this.ReadOnly = x.ReadOnly;

        }
        #endregion

        #region overrided methods
        /// <summary>
        /// Compares the name, description, the three thresholds, grading, scoring source, criteria
        /// ID, score type, color count and scale. Filters, inputs, prerequisites, the filter ID,
        /// the filter names and ReadOnly are not part of equality, so two default instances with
        /// different filter IDs compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Criteria)
            {
                Criteria otherCriteria = obj as Criteria;
                return
                    otherCriteria.name.Equals(name) &&
                    otherCriteria.description.Equals(description) &&

                    otherCriteria.leftValue.Equals(leftValue) &&
                    otherCriteria.middleValue.Equals(middleValue) &&
                    otherCriteria.endValue.Equals(endValue) &&

                    otherCriteria.grading.Equals(grading) &&
                    otherCriteria.scoringSource.Equals(scoringSource) &&
                    otherCriteria.criteriaId.Equals(criteriaId) &&
                    otherCriteria.scoreType.Equals(scoreType) &&
                    otherCriteria.scoreColorCount.Equals(scoreColorCount) &&
                    otherCriteria.scaleLeft.Equals(scaleLeft) &&
                    otherCriteria.scaleRight.Equals(scaleRight);

            }

            // Reached for null or for any object that is not a Criteria.
            return false;


        }

        /// <summary>
        /// The null test uses ReferenceEquals because c1 == null would call this operator again. A
        /// null c2 with a non-null c1 falls through to Equals, which returns false.
        /// </summary>
        public static bool operator ==(Criteria c1, Criteria c2)
        {

            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(c1, null))
            {
                return System.Object.ReferenceEquals(c2, null);
            }

            return c1.Equals(c2);
        }

        /// <summary>
        /// Defined as the negation of ==, so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=(Criteria c1, Criteria c2)
        {
            return !(c1 == c2);
        }
        #endregion
    }
}
