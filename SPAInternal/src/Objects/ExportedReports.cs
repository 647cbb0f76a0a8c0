/*
 * Serializable container for exported report sets and criteria, with a read-only flag; both lists
 * stay null until they are assigned.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SPACommon.Objects;

namespace SPAInternal.Objects
{
    [Serializable]
    public class ExportedReports
    {
        public List<ReportSetItem> ReportSets { set; get; }

        public List<Criteria> CriteriaList {set;get;}

        public bool ReadOnly {set;get;}
    }
}
