// Stand-in for Excel's automation library (Excel is not available here): workbooks and their
// sheets. A workbook is saved as one CSV file holding every sheet, each after a line "# sheet: <name>".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        private const string SheetMark = "# sheet: ";
        private readonly Workbooks owner;
        private readonly Sheets sheets;

        internal Workbook(Workbooks owner, string fullName)
        {
            this.owner = owner;
            FullName = fullName;
            sheets = new Sheets(this);
        }

        // The file path once opened or saved; "BookN" for a new workbook.
        public string FullName { get; private set; }

        public Sheets Sheets
        {
            get { return sheets; }
        }

        public object ActiveSheet { get; internal set; }

        /// <summary>
        /// Writes this stub's CSV form whatever the file name; there is no FileFormat argument,
        /// where Excel writes the workbook in the format that argument picks.
        /// </summary>
        public void SaveAs(object Filename)
        {
            Write((string)Filename);
            FullName = Path.GetFullPath((string)Filename);
        }

        public void SaveCopyAs(object Filename)
        {
            Write((string)Filename);
        }

        // Saving needs a file: the one given, or the one the workbook came from.
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            // When SaveChanges is not a bool, Excel asks the user whether to save unsaved changes,
            // but this stub discards them without asking.
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                string fileName = Filename as string ?? (Path.IsPathRooted(FullName) ? FullName : null);
                if (fileName == null)
                {
                    // Excel asks the user for a file name when a never-saved workbook is closed
                    // with saving, but this stub throws instead.
                    throw new COMException("The workbook " + FullName + " has no file to be saved to.");
                }
                SaveAs(fileName);
            }
            owner.Items.Remove(this);
        }

        private void Write(string fileName)
        {
            StringBuilder text = new StringBuilder();
            foreach (Worksheet sheet in sheets)
            {
                if (text.Length > 0)
                {
                    text.AppendLine();
                }
                text.AppendLine(SheetMark + sheet.Name);
                int rows = 0, columns = 0;
                // Only values are written, so fonts, fills, borders, alignment and column widths
                // are lost on save, unlike in an Excel workbook; a cell with formats but no value
                // does not widen the written area.
                foreach (KeyValuePair<Tuple<int, int>, Cell> cell in sheet.CellData)
                {
                    if (cell.Value.Value2 != null)
                    {
                        rows = Math.Max(rows, cell.Key.Item1);
                        columns = Math.Max(columns, cell.Key.Item2);
                    }
                }
                for (int row = 1; row <= rows; row++)
                {
                    for (int column = 1; column <= columns; column++)
                    {
                        Cell cell;
                        sheet.CellData.TryGetValue(Tuple.Create(row, column), out cell);
                        string value = cell == null ? "" : Convert.ToString(cell.Value2, CultureInfo.InvariantCulture) ?? "";
                        if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 || value.StartsWith("#"))
                        {
                            value = "\"" + value.Replace("\"", "\"\"") + "\"";
                        }
                        text.Append(column > 1 ? "," : "").Append(value);
                    }
                    text.AppendLine();
                }
            }
            File.WriteAllText(fileName, text.ToString());
        }

        // Reads the form Write produces. A file without sheet lines is one sheet named after the
        // file; the empty line before a sheet line is dropped.
        internal void Read(string fileName)
        {
            string text = File.ReadAllText(fileName);
            Worksheet sheet = null;
            int row = 0, pos = 0;
            while (pos < text.Length)
            {
                int lineEnd = text.IndexOf('\n', pos);
                string line = (lineEnd < 0 ? text.Substring(pos) : text.Substring(pos, lineEnd - pos)).TrimEnd('\r');
                if (line.StartsWith(SheetMark))
                {
                    sheet = AddSheet(line.Substring(SheetMark.Length));
                    row = 0;
                    pos = lineEnd < 0 ? text.Length : lineEnd + 1;
                    continue;
                }
                if (sheet == null)
                {
                    sheet = AddSheet(Path.GetFileNameWithoutExtension(fileName));
                }
                row++;
                int column = 1;
                while (true)
                {
                    StringBuilder value = new StringBuilder();
                    if (pos < text.Length && text[pos] == '"')
                    {
                        pos++;
                        while (pos < text.Length && (text[pos] != '"' || (pos + 1 < text.Length && text[pos + 1] == '"')))
                        {
                            pos += text[pos] == '"' ? 1 : 0;
                            value.Append(text[pos++]);
                        }
                        pos++;
                    }
                    while (pos < text.Length && text[pos] != ',' && text[pos] != '\n')
                    {
                        if (text[pos] != '\r')
                        {
                            value.Append(text[pos]);
                        }
                        pos++;
                    }
                    if (value.Length > 0)
                    {
                        ((Range)sheet.Cells[row, column]).Value2 = value.ToString();
                    }
                    column++;
                    if (pos >= text.Length || text[pos++] == '\n')
                    {
                        break;
                    }
                }
            }
        }

        private Worksheet AddSheet(string name)
        {
            Worksheet sheet = (Worksheet)sheets.Add(Type.Missing, ActiveSheet ?? Type.Missing, Type.Missing, Type.Missing);
            sheet.Name = name;
            return sheet;
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook workbook;
        private readonly List<Worksheet> list = new List<Worksheet>();
        private int added;

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        // One new sheet, named SheetN, before Before, after After, or else before the active sheet;
        // it becomes the active sheet.
        public object Add(object Before, object After, object Count, object Type)
        {
            // Count and Type are ignored, so one plain worksheet is always added, where Excel adds
            // Count sheets of the given type.
            int index = list.Count;
            if (Before is Worksheet)
            {
                index = list.IndexOf((Worksheet)Before);
            }
            else if (After is Worksheet)
            {
                index = list.IndexOf((Worksheet)After) + 1;
            }
            else if (workbook.ActiveSheet is Worksheet)
            {
                index = list.IndexOf((Worksheet)workbook.ActiveSheet);
            }
            string name;
            do
            {
                added++;
                name = "Sheet" + added;
            }
            while (Find(name) != null);
            Worksheet sheet = new Worksheet(this, name);
            list.Insert(index, sheet);
            workbook.ActiveSheet = sheet;
            return sheet;
        }

        internal Worksheet Find(string name)
        {
            return list.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    public class Worksheet
    {
        private readonly Sheets sheets;
        private string name;
        internal readonly Dictionary<Tuple<int, int>, Cell> CellData = new Dictionary<Tuple<int, int>, Cell>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();

        internal Worksheet(Sheets sheets, string name)
        {
            this.sheets = sheets;
            this.name = name;
        }

        // Excel's rules for sheet names: at most 31 characters, none of \ / ? * [ ] :, and unique
        // in the workbook whatever the case.
        public string Name
        {
            get { return name; }
            set
            {
                Worksheet other = sheets.Find(value);
                if (value.Length == 0 || value.Length > 31 || value.IndexOfAny(@"\/?*[]:".ToCharArray()) >= 0 || (other != null && other != this))
                {
                    throw new COMException("The sheet name '" + value + "' is not valid or already taken.");
                }
                name = value;
            }
        }

        public Range Cells
        {
            get { return new Range(this, 0, 0); }
        }

        internal Cell GetCell(int row, int column)
        {
            Cell cell;
            Tuple<int, int> key = Tuple.Create(row, column);
            if (!CellData.TryGetValue(key, out cell))
            {
                cell = new Cell();
                CellData.Add(key, cell);
            }
            return cell;
        }
    }
}
