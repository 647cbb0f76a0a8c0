// Stand-in for Excel's automation library (Excel is not available here): cell ranges with their
// values and formats (font, fill colour, borders, alignment) and column widths, kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Office.Interop.Excel
{
    // A single cell (row and column), a whole column (row 0) or the whole sheet (both 0).
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row;
        private readonly int column;

        internal Range(Worksheet sheet, int row, int column)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        // Cells counted from 1 at the range's top left cell.
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                return new Range(sheet, Math.Max(row, 1) + Convert.ToInt32(RowIndex) - 1,
                    Math.Max(column, 1) + Convert.ToInt32(ColumnIndex) - 1);
            }
        }

        public object Value2
        {
            get { return SingleCell().Value2; }
            set { SingleCell().Value2 = value; }
        }

        public Font Font
        {
            get { return SingleCell().Font; }
        }

        public Interior Interior
        {
            get { return SingleCell().Interior; }
        }

        public Borders Borders
        {
            get { return SingleCell().Borders; }
        }

        public object HorizontalAlignment
        {
            get { return SingleCell().HorizontalAlignment; }
            set { SingleCell().HorizontalAlignment = value; }
        }

        public Range EntireColumn
        {
            get { return new Range(sheet, 0, column); }
        }

        // In characters, as Excel counts it; 8.43 until set.
        public object ColumnWidth
        {
            get
            {
                double width;
                return sheet.ColumnWidths.TryGetValue(column, out width) ? width : 8.43;
            }
            set { sheet.ColumnWidths[column] = Convert.ToDouble(value, CultureInfo.InvariantCulture); }
        }

        // Widens or narrows the column to its longest text.
        public void AutoFit()
        {
            // Excel fits a column to the drawn width of its text in its font, but this stub takes
            // the longest value's character count (a 12-character value gives width 12) and leaves
            // the width as it was when the column holds no values.
            int longest = 0;
            foreach (KeyValuePair<Tuple<int, int>, Cell> cell in sheet.CellData)
            {
                if (cell.Key.Item2 == column)
                {
                    longest = Math.Max(longest, (Convert.ToString(cell.Value.Value2, CultureInfo.InvariantCulture) ?? "").Length);
                }
            }
            if (longest > 0)
            {
                sheet.ColumnWidths[column] = longest;
            }
        }

        private Cell SingleCell()
        {
            // A whole column or sheet throws here, where Excel reads or sets values and formats
            // across every cell of the range.
            if (row == 0 || column == 0)
            {
                throw new NotSupportedException("The stand-in keeps values and formats of single cells only.");
            }
            return sheet.GetCell(row, column);
        }
    }

    internal class Cell
    {
        public object Value2;
        public object HorizontalAlignment;
        public readonly Font Font = new Font();
        public readonly Interior Interior = new Interior();
        public readonly Borders Borders = new Borders();
    }

    public class Font
    {
        public object Bold { get; set; }
        public object Italic { get; set; }
        public object Underline { get; set; }
        public object Strikethrough { get; set; }
        public object Color { get; set; }
        public object Name { get; set; }
        public object Size { get; set; }
    }

    public class Interior
    {
        public object Color { get; set; }
    }

    public class Borders
    {
        private readonly Dictionary<XlBordersIndex, Border> edges = new Dictionary<XlBordersIndex, Border>();

        public Border this[XlBordersIndex Index]
        {
            get
            {
                Border border;
                if (!edges.TryGetValue(Index, out border))
                {
                    border = new Border();
                    edges.Add(Index, border);
                }
                return border;
            }
        }
    }

    public class Border
    {
        public object LineStyle { get; set; }
        public object Weight { get; set; }
    }

    public enum XlBordersIndex
    {
        xlEdgeLeft,
        xlEdgeTop,
        xlEdgeBottom,
        xlEdgeRight
    }

    public enum XlLineStyle
    {
        xlContinuous,
        xlLineStyleNone
    }

    public enum XlBorderWeight
    {
        xlThin
    }

    public enum XlHAlign
    {
        xlHAlignCenter
    }
}
