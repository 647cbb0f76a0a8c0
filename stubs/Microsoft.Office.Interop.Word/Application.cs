// Stand-in for Word's automation library (Word is not available here): the application, its open
// documents, and the selection (an insertion point) of each document's window. Only what the project
// calls, plus ActiveDocument and Document.SaveAs for a user's save.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        Window ActiveWindow { get; }
        Document ActiveDocument { get; }
    }

    // As with the real library, "new Application()" creates an ApplicationClass. Every one of them
    // is a handle on the one running Word of the process, as when attaching to a running Word.
    [ComImport, Guid("97cb5a71-5cb9-4605-97da-588894d581e1"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    public class ApplicationClass : Application
    {
        private static readonly Documents documents = new Documents();
        private static bool visible;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public Documents Documents
        {
            get { return documents; }
        }

        // The document opened last, and its window; null when no document is open.
        public Document ActiveDocument
        {
            get { return documents.Items.Count == 0 ? null : documents.Items[documents.Items.Count - 1]; }
        }

        public Window ActiveWindow
        {
            get { return ActiveDocument == null ? null : ActiveDocument.ActiveWindow; }
        }
    }

    public class Documents
    {
        internal readonly List<Document> Items = new List<Document>();

        // Opens a text file, one paragraph per line, with the insertion point at its start.
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object Option5, ref object Option6, ref object Option7, ref object Option8, ref object Option9,
            ref object Option10, ref object Option11, ref object Option12, ref object Option13, ref object Option14,
            ref object Option15, ref object Option16)
        {
            string fileName = (string)FileName;
            if (!File.Exists(fileName))
            {
                throw new COMException("The file " + fileName + " could not be found.");
            }
            Document document = new Document(File.ReadAllText(fileName).Replace("\r\n", "\n").Split('\n'));
            Items.Add(document);
            return document;
        }
    }

    public class Window
    {
        private readonly Selection selection;

        internal Window(Selection selection)
        {
            this.selection = selection;
        }

        public Selection Selection
        {
            get { return selection; }
        }
    }

    public class Selection
    {
        private readonly Document document;
        internal Paragraph Paragraph;
        internal int Offset;

        internal Selection(Document document)
        {
            this.document = document;
            Paragraph = document.FirstParagraph();
        }

        public Range Range
        {
            get { return new Range(Paragraph, Offset); }
        }

        public Hyperlinks Hyperlinks
        {
            get { return document.Hyperlinks; }
        }

        // To the end of the document (WdUnits.wdStory).
        public void EndKey(ref object Unit, ref object Extend)
        {
            Paragraph = document.LastParagraph();
            Offset = Paragraph.Inlines.Count;
        }

        public void TypeText(string Text)
        {
            Paragraph.Inlines.Insert(Offset++, Text);
        }

        public void TypeParagraph()
        {
            Paragraph = document.Split(Paragraph, Offset);
            Offset = 0;
        }
    }
}
