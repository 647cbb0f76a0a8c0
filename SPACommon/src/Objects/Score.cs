/*
 * Holds the result of one criterion: the matched count, total, raw value, percentage, error and
 * extra text, whether prerequisites were met, and the matched task IDs and tasks. Percent is a
 * stored value and is not derived on read. After setting Matched and Total, a caller must call
 * computePercent to bring it up to date.
 */
using System;
using System.Collections.Generic;

namespace SPACommon.Objects
{
    [Serializable]
    public class Score
    {
        #region defined members
        private float percent;
        /// <summary>
        /// Matched is a float while Total is an int, so the division in computePercent is done in
        /// floating point.
        /// </summary>
        private float matched;
        private float raw;
        private int total;
        private string errorText;
        private string additionalInformation;
        private bool prerequisitesSatisfied;
        private List<string> matchedIds;
        private List<TaskInformation> matchedTasks;
        #endregion

        #region construction
        public Score()
        {
            percent = 0;
            matched = 0;
            total = 0;
            raw = 0;
            // Prerequisites count as satisfied until something sets this to false.
            prerequisitesSatisfied = true;

            
        }
        #endregion

        #region public properties
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public string CriteriaId { get; set; }

        public float Percent
        {
            get
            {
                return percent;
            }
            set
            {
                percent = value;
            }
        }

        public float Matched
        {
            get
            {
                return matched;
            }
            set
            {
                matched = value;
            }
        }

        public int Total
        {
            get
            {
                return total;
            }
            set
            {
                total = value;
            }
        }

        public float Raw
        {
            get
            {
                return raw;
            }
            set
            {
                raw = value;
            }
        }

        public string ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                errorText = value;
            }
        }

        public string AdditionalInformation
        {
            get
            {
                return additionalInformation;
            }
            set
            {
                additionalInformation = value;
            }
        }

        public bool PrerequisitesSatisfied
        {
            get
            {
                return prerequisitesSatisfied;
            }
            set
            {
                prerequisitesSatisfied = value;
            }
        }
 
        /// <summary>
        /// Percentage of matched over total. For example, Matched 3 and Total 12 give (3 / 12) *
        /// 100 = 25.
        /// </summary>
        public void computePercent()
        {
            // A zero total leaves Percent at whatever it held before, which is 0 on a fresh Score.
            if (total == 0)
                return; // cannot divide by 0
            percent = (matched / total) * 100.0f;
        }
        #endregion

        #region IDs
        /// <summary>
        /// Created on first read and recreated if set to null, so the getter never returns null.
        /// MatchedTasks works the same way.
        /// </summary>
        public List<string> MatchedIds
        {
            get
            {
                if (matchedIds == null)
                {
                    matchedIds = new List<string>();
                }

                return matchedIds;
            }
            set
            {
                matchedIds = value;
            }
        }
        #endregion

        #region Tasks
        public List<TaskInformation> MatchedTasks
        {
            get
            {
                if (matchedTasks == null)
                {
                    matchedTasks = new List<TaskInformation>();
                }

                return matchedTasks;
            }
            set
            {
                matchedTasks = value;
            }
        }
        #endregion
    }
}
