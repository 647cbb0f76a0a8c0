/*
 * Enumerations for scoring sources, score kinds and bitwise field filters, plus the output request
 * delegate.
 */
using System.Windows;
using System.Windows.Controls;

using SPACommon.Objects;

namespace SPACommon
{
    public enum ScoringSource
    {
        ProjectFile,
        BelrovelLibrary
    }

    public enum ScoreType
    {
        TaskCount,
        Percentage,
        RawValue
    }

    public enum ProjectFieldFilter
    {
        /// <summary>
        /// Zero is not a testable bit; ANDing any value with AllFields yields zero.
        /// </summary>
        AllFields = 0x0,
        ProjectFields = 0x1,
        UserFields = 0x2,
        DoubleFields = 0x4,
        IntegerFields = 0x8,
        BoolFields = 0x10,
        StringFields = 0x20
    }

    public delegate void OutputRequestDelegate(IOutputRenderer renderer, RendererEventArgs e);
}
