// Stand-in for Word's automation library (Word is not available here): a document kept in memory as
// paragraphs (typed text, hyperlinks, page breaks) and tables, written as HTML by SaveAs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public class Document
    {
        // Paragraphs and Tables in document order; the last block is always a paragraph.
        internal readonly List<object> Blocks = new List<object>();
        private readonly Window window;
        private readonly Tables tables;
        private readonly Bookmarks bookmarks = new Bookmarks();
        private readonly Hyperlinks hyperlinks = new Hyperlinks();

        internal Document(string[] lines)
        {
            foreach (string line in lines)
            {
                Paragraph paragraph = new Paragraph();
                if (line.Length > 0)
                {
                    paragraph.Inlines.Add(line);
                }
                Blocks.Add(paragraph);
            }
            tables = new Tables(this);
            window = new Window(new Selection(this));
        }

        public Window ActiveWindow
        {
            get { return window; }
        }

        public Tables Tables
        {
            get { return tables; }
        }

        public Bookmarks Bookmarks
        {
            get { return bookmarks; }
        }

        public Hyperlinks Hyperlinks
        {
            get { return hyperlinks; }
        }

        // The start of the last page (WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToLast): just after
        // the last page break. The selection stays where it is.
        public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name)
        {
            // What, Which, Count and Name are all ignored in this stub, which returns the point
            // after the last page break (or the document's start when there is none) whatever they
            // ask for; Word goes to the item they name.
            Range range = new Range(FirstParagraph(), 0);
            foreach (Paragraph paragraph in Blocks.FindAll(b => b is Paragraph))
            {
                int index = paragraph.Inlines.FindLastIndex(i => i is PageBreak);
                if (index >= 0)
                {
                    range = new Range(paragraph, index + 1);
                }
            }
            return range;
        }

        public void SaveAs(ref object FileName)
        {
            // This stub writes the blocks as an HTML page whatever the file name's extension, and
            // it takes no FileFormat argument; Word's SaveAs with no format given saves in its
            // default document format.
            StringBuilder html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html><head><meta charset=\"utf-8\"></head>");
            html.AppendLine("<body id=\"_top\">");
            foreach (object block in Blocks)
            {
                Paragraph paragraph = block as Paragraph;
                if (paragraph != null)
                {
                    html.Append("<p>");
                    foreach (object inline in paragraph.Inlines)
                    {
                        html.Append(inline is PageBreak ? "</p>\n<hr style=\"page-break-after: always\">\n<p>" : Html(inline));
                    }
                    html.AppendLine("</p>");
                    continue;
                }
                Table table = (Table)block;
                html.Append("<table");
                html.Append(table.Bookmark == null ? "" : " id=\"" + WebUtility.HtmlEncode(table.Bookmark) + "\"");
                html.Append(table.Format == null ? "" : " class=\"" + table.Format + "\"");
                html.Append(table.Borders ? " border=\"1\"" : "");
                html.AppendLine(table.FitWindow ? " style=\"width: 100%\">" : ">");
                foreach (Row row in table.Rows.List)
                {
                    string tag = row == table.Rows.List[0] && table.HeadingRows ? "th" : "td";
                    html.Append("<tr>");
                    foreach (Cell cell in row.Cells.List)
                    {
                        html.Append("<" + tag + (cell.Span > 1 ? " colspan=\"" + cell.Span + "\">" : ">"));
                        html.Append(Html(cell.Content)).Append("</" + tag + ">");
                    }
                    html.AppendLine("</tr>");
                }
                html.AppendLine("</table>");
            }
            html.AppendLine("</body></html>");
            File.WriteAllText((string)FileName, html.ToString());
        }

        private static string Html(object inline)
        {
            Link link = inline as Link;
            if (link != null)
            {
                return "<a href=\"" + WebUtility.HtmlEncode(link.Address) + "\">" + Html(link.Text) + "</a>";
            }
            return WebUtility.HtmlEncode((string)inline ?? "").Replace("\r", "<br>").Replace("\n", "<br>");
        }

        internal Paragraph FirstParagraph()
        {
            return (Paragraph)Blocks.Find(b => b is Paragraph);
        }

        internal Paragraph LastParagraph()
        {
            return (Paragraph)Blocks[Blocks.Count - 1];
        }

        // Moves what follows offset into a new paragraph after this one, and returns it.
        internal Paragraph Split(Paragraph paragraph, int offset)
        {
            Paragraph next = new Paragraph();
            next.Inlines.AddRange(paragraph.Inlines.GetRange(offset, paragraph.Inlines.Count - offset));
            paragraph.Inlines.RemoveRange(offset, paragraph.Inlines.Count - offset);
            Blocks.Insert(Blocks.IndexOf(paragraph) + 1, next);
            return next;
        }
    }

    // Inlines: strings of typed text, Links and PageBreaks.
    internal class Paragraph
    {
        public readonly List<object> Inlines = new List<object>();
    }

    internal class Link
    {
        public string Text;
        public string Address;

        public static string TextOf(object inline)
        {
            Link link = inline as Link;
            return link != null ? link.Text : (string)inline ?? "";
        }
    }

    internal class PageBreak
    {
    }

    // A point in a paragraph, a table, or a table cell.
    public class Range
    {
        internal readonly Paragraph Paragraph;
        internal readonly int Offset;
        internal readonly Table Table;
        internal readonly Cell Cell;

        internal Range(Paragraph paragraph, int offset)
        {
            Paragraph = paragraph;
            Offset = offset;
        }

        internal Range(Table table)
        {
            Table = table;
        }

        internal Range(Cell cell)
        {
            Cell = cell;
        }

        // A cell's text.
        public string Text
        {
            // Reading or setting Text of a range that is not a cell throws in this stub, while in
            // Word every range has a Text.
            get { return Link.TextOf(CellOnly().Content); }
            set { CellOnly().Content = value; }
        }

        // At a point (WdBreakType.wdPageBreak).
        public void InsertBreak(ref object Type)
        {
            if (Paragraph == null)
            {
                throw new NotSupportedException("The stand-in inserts breaks at a point only.");
            }
            Paragraph.Inlines.Insert(Offset, new PageBreak());
        }

        private Cell CellOnly()
        {
            if (Cell == null)
            {
                throw new NotSupportedException("The stand-in keeps text of table cells only.");
            }
            return Cell;
        }
    }

    public class Bookmarks
    {
        // Marks a table (its Range), which SaveAs writes as the table's id.
        public void Add(string Name, ref object Range)
        {
            Range range = (Range)Range;
            if (range.Table == null)
            {
                throw new NotSupportedException("The stand-in bookmarks whole tables only.");
            }
            range.Table.Bookmark = Name;
        }
    }

    public class Hyperlinks
    {
        public void Add(object Anchor, ref object Address, ref object SubAddress, ref object ScreenTip, ref object TextToDisplay, ref object Target)
        {
            Add(Anchor, ref Address, ref SubAddress, ref ScreenTip, TextToDisplay, ref Target);
        }

        // Some callers pass the text by value. The link replaces a cell's text or is put at a point.
        public void Add(object Anchor, ref object Address, ref object SubAddress, ref object ScreenTip, object TextToDisplay, ref object Target)
        {
            Range anchor = (Range)Anchor;
            Link link = new Link();
            // ScreenTip and Target are ignored here, so they never reach the saved file; Word
            // keeps both on the hyperlink.
            link.Address = (Address as string ?? "") + (SubAddress is string ? "#" + SubAddress : "");
            link.Text = TextToDisplay as string ?? link.Address;
            if (anchor.Cell != null)
            {
                anchor.Cell.Content = link;
            }
            else if (anchor.Paragraph != null)
            {
                anchor.Paragraph.Inlines.Insert(anchor.Offset, link);
            }
            else
            {
                throw new NotSupportedException("The stand-in links a cell or a point only.");
            }
        }
    }
}
