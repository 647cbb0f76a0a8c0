// Stand-in for Excel's automation library (Excel is not available here): the application and its
// open workbooks, kept in memory. Only what the project calls, plus Visible, Workbooks.Add and
// Workbook.SaveAs, which its missing report code and a user's save need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Application
    {
        Workbook ActiveWorkbook { get; }
        Workbooks Workbooks { get; }
        bool Visible { get; set; }
    }

    // As with the real library, "new Application()" creates an ApplicationClass. Every one of them
    // is a handle on the one running Excel of the process, as when attaching to a running Excel.
    [ComImport, Guid("ffd3c21a-d7be-48a6-b906-8aef5e1041d0"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    public class ApplicationClass : Application
    {
        private static readonly Workbooks workbooks = new Workbooks();
        private static bool visible;

        // The workbook opened or added last is the active one until it is closed.
        public Workbook ActiveWorkbook
        {
            get { return workbooks.Items.Count == 0 ? null : workbooks.Items[workbooks.Items.Count - 1]; }
        }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
    }

    public class Workbooks : IEnumerable
    {
        internal readonly List<Workbook> Items = new List<Workbook>();
        private int added;

        // A new workbook named BookN with one empty sheet, or a copy of the sheets of the file
        // named as the template.
        public Workbook Add(object Template)
        {
            added++;
            Workbook workbook = new Workbook(this, "Book" + added);
            if (Template is string)
            {
                workbook.Read((string)Template);
            }
            else
            {
                workbook.Sheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            Items.Add(workbook);
            return workbook;
        }

        // Reads a workbook in the form Workbook.SaveAs writes (a plain CSV file is one sheet).
        public Workbook Open(string Filename, object Option2, object Option3, object Option4, object Option5,
            object Option6, object Option7, object Option8, object Option9, object Option10, object Option11,
            object Option12, object Option13, object Option14, object Option15)
        {
            if (!File.Exists(Filename))
            {
                throw new COMException("'" + Filename + "' could not be found.");
            }
            Workbook workbook = new Workbook(this, Path.GetFullPath(Filename));
            workbook.Read(Filename);
            Items.Add(workbook);
            return workbook;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }
}
