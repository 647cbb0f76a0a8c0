// Stand-in for Word's automation library (Word is not available here): tables with rows, cells,
// merged cells and an auto-format, and the enums the project passes.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Tables
    {
        private readonly Document document;

        internal Tables(Document document)
        {
            this.document = document;
        }

        // Inserts the table at the point, splitting its paragraph when the point is inside it; the
        // selection goes to the start of the paragraph after the table.
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            Paragraph after = Range.Offset == 0 ? Range.Paragraph : document.Split(Range.Paragraph, Range.Offset);
            Table table = new Table(NumRows, NumColumns, AutoFitBehavior is WdAutoFitBehavior && (WdAutoFitBehavior)AutoFitBehavior == WdAutoFitBehavior.wdAutoFitWindow);
            document.Blocks.Insert(document.Blocks.IndexOf(after), table);
            document.ActiveWindow.Selection.Paragraph = after;
            document.ActiveWindow.Selection.Offset = 0;
            return table;
        }
    }

    public class Table
    {
        private readonly Rows rows = new Rows();
        internal readonly bool FitWindow;
        internal string Bookmark;
        internal object Format;
        internal bool Borders;
        internal bool HeadingRows;

        internal Table(int rows, int columns, bool fitWindow)
        {
            for (int r = 0; r < rows; r++)
            {
                Row row = new Row();
                for (int c = 0; c < columns; c++)
                {
                    row.Cells.List.Add(new Cell(row));
                }
                this.rows.List.Add(row);
            }
            FitWindow = fitWindow;
        }

        public Rows Rows
        {
            get { return rows; }
        }

        public Range Range
        {
            get { return new Range(this); }
        }

        // Keeps the format and the flags SaveAs shows: borders, and the first row as a heading.
        public void AutoFormat(ref object Format, ref object ApplyBorders, ref object ApplyShading, ref object ApplyFont,
            ref object ApplyColor, ref object ApplyHeadingRows, ref object ApplyLastRow, ref object ApplyFirstColumn,
            ref object ApplyLastColumn, ref object AutoFit)
        {
            this.Format = Format;
            Borders = true.Equals(ApplyBorders);
            HeadingRows = true.Equals(ApplyHeadingRows);
        }
    }

    public class Rows
    {
        internal readonly List<Row> List = new List<Row>();

        public Row this[int Index]
        {
            get { return List[Index - 1]; }
        }
    }

    public class Row
    {
        private readonly Cells cells = new Cells();

        public Cells Cells
        {
            get { return cells; }
        }
    }

    public class Cells
    {
        internal readonly List<Cell> List = new List<Cell>();

        public Cell this[int Index]
        {
            get { return List[Index - 1]; }
        }
    }

    public class Cell
    {
        private readonly Row row;
        internal object Content;
        internal int Span = 1;

        internal Cell(Row row)
        {
            this.row = row;
        }

        public Range Range
        {
            get { return new Range(this); }
        }

        // As in Word, the merged cell takes both texts and the other cell leaves the row, so the
        // cells after it move one index down.
        public void Merge(Cell MergeTo)
        {
            if (MergeTo.row != row)
            {
                throw new NotSupportedException("The stand-in merges cells of one row only.");
            }
            string text = Link.TextOf(MergeTo.Content);
            if (text.Length > 0)
            {
                Content = Link.TextOf(Content) + "\r" + text;
            }
            Span += MergeTo.Span;
            row.Cells.List.Remove(MergeTo);
        }
    }

    public enum WdTableFormat
    {
        wdTableFormatGrid1,
        wdTableFormatElegant,
        wdTableFormatWeb1
    }

    public enum WdAutoFitBehavior
    {
        wdAutoFitWindow
    }

    public enum WdUnits
    {
        wdStory
    }

    public enum WdGoToItem
    {
        wdGoToPage
    }

    public enum WdGoToDirection
    {
        wdGoToLast
    }

    public enum WdBreakType
    {
        wdPageBreak
    }
}
