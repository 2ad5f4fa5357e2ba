// Stand-in for the outside spreadsheet library (Aspose.Cells), written from the program's calls in
// CMyExcel.cs: only the members it names, saving through ClosedXML. Besides the six names CMyExcel
// uses, the types here have names of their own, so that none hides a name CMyExcel uses unqualified.
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    public enum TextAlignmentType { General, Center }
    public enum SaveFormat { Xltm }

    /// <summary>A new workbook already holds one sheet.</summary>
    public class Workbook
    {
        private readonly XLWorkbook _book = new XLWorkbook();

        public Workbook()
        {
            Worksheets = new WorksheetCollection(_book);
            Worksheets.Add("Sheet1");
        }

        public WorksheetCollection Worksheets { get; }

        /// <summary>ClosedXML picks the package type from the file name (.xltm: macro-enabled template).</summary>
        public void Save(string fileName, SaveFormat saveFormat) { _book.SaveAs(fileName); }
    }

    public class WorksheetCollection
    {
        private readonly XLWorkbook _book;
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        internal WorksheetCollection(XLWorkbook book) { _book = book; }

        public Worksheet this[int index] => _sheets[index];
        public int Count => _sheets.Count;

        public Worksheet Add(string sheetName)
        {
            Worksheet sheet = new Worksheet(_book.AddWorksheet(sheetName));
            _sheets.Add(sheet);
            return sheet;
        }
    }

    public class Worksheet
    {
        private readonly IXLWorksheet _sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            _sheet = sheet;
            Cells = new WorksheetCells(sheet);
        }

        public string Name { get { return _sheet.Name; } set { _sheet.Name = value; } }
        public WorksheetCells Cells { get; }
        public void AutoFitColumns() { _sheet.Columns().AdjustToContents(); }
        public void AutoFitRows() { _sheet.Rows().AdjustToContents(); }
    }

    /// <summary>All cells of a sheet.</summary>
    public class WorksheetCells
    {
        private readonly IXLWorksheet _sheet;
        internal WorksheetCells(IXLWorksheet sheet) { _sheet = sheet; }

        /// <summary>Applies the flagged parts of the style to the whole sheet. The style has no
        /// vertical alignment or font colour of its own, so those flags keep the defaults.</summary>
        public void ApplyStyle(Style style, StyleFlag flag)
        {
            if (flag.HorizontalAlignment)
                _sheet.Style.Alignment.Horizontal = style.HorizontalAlignment == TextAlignmentType.Center
                    ? XLAlignmentHorizontalValues.Center : XLAlignmentHorizontalValues.General;
            if (flag.FontName && style.Font.Name != null)
                _sheet.Style.Font.FontName = style.Font.Name;
            if (flag.FontSize && style.Font.Size > 0)
                _sheet.Style.Font.FontSize = style.Font.Size;
        }
    }

    public class Style
    {
        public TextAlignmentType HorizontalAlignment { get; set; }
        public CellsFont Font { get; } = new CellsFont();
    }

    public class CellsFont
    {
        public string Name { get; set; }
        public int Size { get; set; }
    }

    public class StyleFlag
    {
        public bool VerticalAlignment { get; set; }
        public bool HorizontalAlignment { get; set; }
        public bool FontName { get; set; }
        public bool FontColor { get; set; }
        public bool FontSize { get; set; }
    }
}
