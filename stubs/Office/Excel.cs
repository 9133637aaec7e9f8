// Stand-in for Excel's interop types (Microsoft.Office.Interop.Excel): a workbook is a plain text file, one sheet per line, Name[;Pages[;hidden|chart]].
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// An Excel program object, the one the add-in is loaded into or one it starts.
    /// </summary>
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        public Workbook ActiveWorkbook { get; internal set; }

        /// <summary>
        /// The sheets of the active workbook.
        /// </summary>
        public Sheets Sheets { get { return ActiveWorkbook?.Sheets; } }

        /// <summary>
        /// The first selected sheet of the active workbook.
        /// </summary>
        public object ActiveSheet { get { return ActiveWorkbook?.Window.SelectedSheets.Items.FirstOrDefault(); } }

        public Window ActiveWindow { get { return ActiveWorkbook?.Window; } }

        public bool DisplayAlerts { get; set; } = true;

        /// <summary>
        /// Closes the open workbook without saving it.
        /// </summary>
        public void Quit()
        {
            Workbooks.Close();
        }
    }

    /// <summary>
    /// The window of a workbook; it keeps which sheets are selected.
    /// </summary>
    public class Window
    {
        public Sheets SelectedSheets { get; internal set; }
    }

    /// <summary>
    /// The open workbooks of one Excel.
    /// </summary>
    public class Workbooks
    {
        private readonly Application _application;

        internal Workbooks(Application application)
        {
            _application = application;
        }

        /// <summary>
        /// Reads the workbook file and makes it the active workbook.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null,
            object CorruptLoad = null)
        {
            _application.ActiveWorkbook = new Workbook(_application, Filename);
            return _application.ActiveWorkbook;
        }

        public void Close()
        {
            _application.ActiveWorkbook = null;
        }
    }

    /// <summary>
    /// An open workbook: its sheets in order, read from its file.
    /// </summary>
    public class Workbook
    {
        private readonly List<Sheet> _items;

        internal Workbook(Application application, string fileName)
        {
            Application = application;
            FullName = Path.GetFullPath(fileName);
            _items = new List<Sheet>();
            _items.AddRange(File.ReadAllLines(FullName).Where(line => line.Trim().Length > 0).Select(line => line.Split(';').ElementAtOrDefault(2)?.Trim() == "chart" ? (Sheet)new Chart(_items, line) : new Worksheet(_items, line)));
            Sheets = new Sheets(this, _items);
            Window = new Window { SelectedSheets = new Sheets(this, _items.Take(1).ToList()) };
        }

        public Application Application { get; }

        public string FullName { get; }

        public Sheets Sheets { get; }

        public Sheets Worksheets { get { return Sheets; } }

        internal Window Window { get; }

        /// <summary>
        /// Writes the pages of the visible sheets, in sheet order, that lie within From..To.
        /// </summary>
        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties, object IgnorePrintAreas,
            object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr)
        {
            int from = From is int ? (int)From : 1;
            int to = To is int ? (int)To : int.MaxValue;
            var pages = new List<string>();
            int page = 0;
            foreach (var sheet in _items.Where(item => item.Visible == XlSheetVisibility.xlSheetVisible))
            {
                for (int i = 1; i <= sheet.PageSetup.Pages.Count; i++)
                {
                    page++;
                    if (page >= from && page <= to)
                    {
                        pages.Add("Page " + page + ": " + sheet.Name + " " + i + "/" + sheet.PageSetup.Pages.Count);
                    }
                }
            }
            FixedFormatFile.Write((string)Filename, FullName, pages,
                nameof(Type), Type, nameof(Quality), Quality, nameof(IncludeDocProperties), IncludeDocProperties,
                nameof(IgnorePrintAreas), IgnorePrintAreas, nameof(From), From, nameof(To), To, nameof(OpenAfterPublish), OpenAfterPublish);
        }

        public void SaveCopyAs(object Filename)
        {
            File.WriteAllLines((string)Filename, _items.Select(item => item.ToLine()));
        }

        public void Save()
        {
            SaveCopyAs(FullName);
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (Application.ActiveWorkbook == this)
            {
                Application.ActiveWorkbook = null;
            }
        }
    }

    /// <summary>
    /// A list of sheets: all of a workbook's, or some of them.
    /// </summary>
    public class Sheets : IEnumerable
    {
        private readonly Workbook _workbook;
        internal readonly List<Sheet> Items;

        internal Sheets(Workbook workbook, List<Sheet> items)
        {
            _workbook = workbook;
            Items = items;
        }

        public int Count { get { return Items.Count; } }

        /// <summary>
        /// A sheet by its position (from 1) or name, or the sheets named by an array of names.
        /// </summary>
        public dynamic this[object Index]
        {
            get
            {
                if (Index is int)
                {
                    return Items[(int)Index - 1];
                }
                if (Index is string)
                {
                    return Find((string)Index);
                }
                return new Sheets(_workbook, ((IEnumerable)Index).Cast<string>().Select(Find).ToList());
            }
        }

        /// <summary>
        /// Makes these the selected sheets of the workbook's window.
        /// </summary>
        public void Select(object Replace = null)
        {
            _workbook.Window.SelectedSheets = this;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        private Sheet Find(string name)
        {
            var sheet = Items.FirstOrDefault(item => item.Name == name);
            if (sheet == null)
            {
                throw new ArgumentException("No sheet named " + name);
            }
            return sheet;
        }
    }

    /// <summary>
    /// One sheet: a name, a page count and whether it is shown.
    /// </summary>
    public abstract class Sheet
    {
        private readonly List<Sheet> _sheets;

        internal Sheet(List<Sheet> sheets, string line)
        {
            _sheets = sheets;
            var parts = line.Split(';');
            Name = parts[0].Trim();
            PageSetup = new PageSetup { Pages = new Pages { Count = parts.Length > 1 ? int.Parse(parts[1]) : 1 } };
            Visible = parts.Length > 2 && parts[2].Trim() == "hidden" ? XlSheetVisibility.xlSheetHidden : XlSheetVisibility.xlSheetVisible;
        }

        public string Name { get; }

        public XlSheetVisibility Visible { get; }

        public PageSetup PageSetup { get; }

        /// <summary>
        /// Puts the sheet before the sheet Before, or else after the sheet After.
        /// </summary>
        public void Move(object Before, object After)
        {
            var before = Before as Sheet;
            _sheets.Remove(this);
            _sheets.Insert(before != null ? _sheets.IndexOf(before) : _sheets.IndexOf((Sheet)After) + 1, this);
        }

        public void Delete()
        {
            _sheets.Remove(this);
        }

        internal virtual string ToLine()
        {
            return Name + ";" + PageSetup.Pages.Count + (Visible == XlSheetVisibility.xlSheetHidden ? ";hidden" : "");
        }
    }

    public class Worksheet : Sheet
    {
        internal Worksheet(List<Sheet> sheets, string line) : base(sheets, line)
        {
        }
    }

    /// <summary>
    /// A chart sheet; it is no worksheet.
    /// </summary>
    public class Chart : Sheet
    {
        internal Chart(List<Sheet> sheets, string line) : base(sheets, line)
        {
        }

        internal override string ToLine()
        {
            return base.ToLine() + ";chart";
        }
    }

    public class PageSetup
    {
        public Pages Pages { get; internal set; }
    }

    public class Pages
    {
        public int Count { get; internal set; }
    }

    public enum XlFixedFormatType
    {
        xlTypePDF,
    }

    public enum XlFixedFormatQuality
    {
        xlQualityStandard,
    }

    public enum XlSheetVisibility
    {
        xlSheetHidden,
        xlSheetVisible,
    }
}
