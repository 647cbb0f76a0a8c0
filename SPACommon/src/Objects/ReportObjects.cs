/*
 * Enumerations for report kinds, each tagged with a display label, and for scorecard colours.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SPACommon.Objects
{
    public enum InternalReportType
    {
        [EnumDescription("Simple List")]
        SimpleList,
        [EnumDescription("Matrix")]
        Matrix,
        [EnumDescription("Comparison")]
        Comparison
    }

    /// <summary>
    /// Marked Serializable, unlike InternalReportType above.
    /// </summary>
    [Serializable]
    public enum ScorecardColors
    {
        ScorecardGreen,
        ScorecardYellow,
        ScorecardRed
    }
}
