// Stand-in for the outside word-processing library (Aspose.Words), written from the program's calls in
// CMyWord.cs, AsposeHelper.cs, ParaTable.cs and App.xaml.cs: only the types and members they name.
// It is a real document tree that keeps what the callers build; Document.Save hands it to DocxWriter
// (OOXML through DocumentFormat.OpenXml) or to PageOutput (XPS, PDF, PNG).
// No served package writes the binary Word 97-2003 formats: .doc gets the same OOXML document content
// and .dot OOXML template content, under the names the caller chose.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words.Saving;
using DocumentFormat.OpenXml;

namespace Aspose.Words
{
    public enum SaveFormat { Doc, Dot, Docx, Dotm, Pdf, Xps, Png }
    public enum ParagraphAlignment { Left, Center, Right, Justify }
    public enum StyleIdentifier { Normal, PlainText, Footer }
    public enum LineSpacingRule { Multiple, AtLeast }
    public enum StyleType { Paragraph, Table }
    public enum HeaderFooterType { HeaderPrimary, FooterPrimary }
    public enum NumberStyle { Arabic, NumberInDash, UppercaseRoman, Chinese }
    public enum Underline { None, Single }
    public enum Orientation { Portrait }
    public enum PaperSize { A4 }
    public enum LineStyle { None, Single }

    /// <summary>A node of the document tree.</summary>
    public abstract class Node
    {
        internal Node() { }
        internal virtual Node Copy() { return (Node)MemberwiseClone(); }
    }

    /// <summary>A node holding child nodes in order.</summary>
    public abstract class CompositeNode : Node
    {
        internal List<Node> Children = new List<Node>();

        public NodeCollection ChildNodes => new NodeCollection(Children);
        public Node FirstChild => Children.FirstOrDefault();
        public Node LastChild => Children.LastOrDefault();

        /// <summary>A null refChild inserts at the end.</summary>
        public Node InsertBefore(Node newChild, Node refChild)
        {
            // Unlike Aspose, where a node that already has a parent is first removed from it, this
            // stub never detaches newChild, so inserting a node that is already in a list leaves
            // it in two places. A refChild that is not a child here gives index -1, and
            // List.Insert then throws ArgumentOutOfRangeException.
            Children.Insert(refChild == null ? Children.Count : Children.IndexOf(refChild), newChild);
            return newChild;
        }

        /// <summary>A null refChild inserts at the start.</summary>
        public Node InsertAfter(Node newChild, Node refChild)
        {
            // As in InsertBefore, newChild is not removed from any earlier parent, unlike in
            // Aspose. A refChild that is not a child here gives index 0 (-1 + 1), so the node goes
            // to the start instead of raising an error.
            Children.Insert(refChild == null ? 0 : Children.IndexOf(refChild) + 1, newChild);
            return newChild;
        }

        internal override Node Copy()
        {
            CompositeNode node = (CompositeNode)base.Copy();
            node.Children = Children.ConvertAll(c => c.Copy());
            return node;
        }
    }

    /// <summary>A live view of a node's children (sections, paragraphs, runs, rows, cells).</summary>
    public class NodeCollection
    {
        private readonly List<Node> _nodes;
        internal NodeCollection(List<Node> nodes) { _nodes = nodes; }
        public int Count => _nodes.Count;
        public void Add(Node node) { _nodes.Add(node); }
        public void Clear() { _nodes.Clear(); }
    }

    public class Document
    {
        internal readonly List<Node> SectionList = new List<Node>();

        /// <summary>A blank document: one section whose body holds one empty paragraph.</summary>
        public Document()
        {
            Section section = new Section();
            Body body = new Body();
            body.Children.Add(new Paragraph(this));
            section.Children.Add(body);
            SectionList.Add(section);
        }

        public StyleCollection Styles { get; } = new StyleCollection();
        public NodeCollection Sections => new NodeCollection(SectionList);

        /// <summary>Without page layout every section counts as one page (the report puts one page in each).</summary>
        public int PageCount => SectionList.Count;

        public void Save(string fileName, SaveFormat saveFormat) { SaveToFile(fileName, saveFormat, null); }
        public void Save(string fileName, SaveOptions saveOptions) { SaveToFile(fileName, saveOptions.Format, saveOptions); }
        public void Save(Stream stream, SaveOptions saveOptions) { Write(stream, saveOptions.Format, saveOptions); }

        /// <summary>
        /// Empty in this stub, whereas Aspose's Cleanup removes unused styles and lists; here every
        /// style added through Styles.Add stays in the collection.
        /// </summary>
        public void Cleanup() { }

        private void SaveToFile(string fileName, SaveFormat format, SaveOptions options)
        {
            using (FileStream stream = File.Create(fileName))
            {
                Write(stream, format, options);
            }
        }

        private void Write(Stream stream, SaveFormat format, SaveOptions options)
        {
            switch (format)
            {
                case SaveFormat.Xps:
                    PageOutput.WriteXps(stream, PageCount);
                    break;
                case SaveFormat.Pdf:
                    PageOutput.WritePdf(stream, PageCount);
                    break;
                case SaveFormat.Png:
                    ImageSaveOptions imageOptions = options as ImageSaveOptions;
                    // Only the resolution is read. PageIndex, PixelFormat and the document's
                    // content are ignored, so every PNG is one blank white A4 page, unlike Aspose,
                    // which renders the chosen page.
                    PageOutput.WritePng(stream, imageOptions != null ? imageOptions.Resolution : 96);
                    break;
                case SaveFormat.Dot:
                    DocxWriter.Write(this, stream, WordprocessingDocumentType.Template);
                    break;
                case SaveFormat.Dotm:
                    DocxWriter.Write(this, stream, WordprocessingDocumentType.MacroEnabledTemplate);
                    break;
                default:
                    DocxWriter.Write(this, stream, WordprocessingDocumentType.Document);
                    break;
            }
        }
    }

    /// <summary>Points at one section; the builder keeps it even after the document's sections are cleared.</summary>
    public class DocumentBuilder
    {
        public DocumentBuilder(Document doc)
        {
            Document = doc;
            CurrentSection = (Section)doc.SectionList[0];
        }

        public Document Document { get; }
        public Section CurrentSection { get; private set; }
        public PageSetup PageSetup => CurrentSection.PageSetup;
        public ParagraphFormat ParagraphFormat => ((Paragraph)CurrentSection.Body.FirstChild).ParagraphFormat;

        public void MoveToSection(int sectionIndex)
        {
            CurrentSection = (Section)Document.SectionList[sectionIndex];
        }
    }

    /// <summary>Children: header and footer (HeaderFooter) around one Body.</summary>
    public class Section : CompositeNode
    {
        internal Section() { }

        public PageSetup PageSetup { get; private set; } = new PageSetup();
        public Body Body => Children.OfType<Body>().FirstOrDefault();

        /// <summary>A deep copy with page setup and content.</summary>
        public Section Clone() { return (Section)Copy(); }

        internal override Node Copy()
        {
            Section section = (Section)base.Copy();
            section.PageSetup = PageSetup.Copy();
            return section;
        }
    }

    public class Body : CompositeNode
    {
        internal Body() { }
        public NodeCollection Paragraphs => ChildNodes;
    }

    public class HeaderFooter : CompositeNode
    {
        public HeaderFooter(Document doc, HeaderFooterType headerFooterType) { IsHeader = headerFooterType == HeaderFooterType.HeaderPrimary; }
        internal bool IsHeader { get; }
        public NodeCollection Paragraphs => ChildNodes;
    }

    /// <summary>Children: Run and Shape nodes.</summary>
    public class Paragraph : CompositeNode
    {
        /// <summary>
        /// The doc argument is ignored here, as in the other node constructors in this stub; Aspose
        /// nodes keep it as their owner document.
        /// </summary>
        public Paragraph(Document doc) { }

        public ParagraphFormat ParagraphFormat { get; private set; } = new ParagraphFormat();
        public NodeCollection Runs => ChildNodes;

        internal override Node Copy()
        {
            Paragraph paragraph = (Paragraph)base.Copy();
            paragraph.ParagraphFormat = ParagraphFormat.Copy();
            return paragraph;
        }
    }

    public class Run : Node
    {
        public Run(Document doc) { }

        public string Text { get; set; } = "";
        public Font Font { get; private set; } = new Font();

        internal override Node Copy()
        {
            Run run = (Run)base.Copy();
            run.Font = Font.Copy();
            return run;
        }
    }

    /// <summary>Character format; a null name or a zero size is taken from the style.</summary>
    public class Font
    {
        public string Name { get; set; }
        public double Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public Underline Underline { get; set; }
        internal Font Copy() { return (Font)MemberwiseClone(); }
    }

    public class ParagraphFormat
    {
        /// <summary>Style id as written to the file: "Normal", "PlainText" or "Footer".</summary>
        internal string StyleId = "Normal";

        public ParagraphAlignment Alignment { get; set; }
        public StyleIdentifier StyleIdentifier { set { StyleId = value.ToString(); } }
        public string StyleName { set { StyleId = value.Replace(" ", ""); } }
        public LineSpacingRule LineSpacingRule { get; set; }
        /// <summary>Points; with Multiple, 12 is single spacing.</summary>
        public double LineSpacing { get; set; } = 12;
        public bool AddSpaceBetweenFarEastAndAlpha { get; set; } = true;
        public bool AddSpaceBetweenFarEastAndDigit { get; set; } = true;
        internal ParagraphFormat Copy() { return (ParagraphFormat)MemberwiseClone(); }
    }

    public class Style
    {
        internal Style(StyleType type, string name) { Type = type; Name = name; }
        internal StyleType Type { get; }
        public string Name { get; }
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
        public Font Font { get; } = new Font();
    }

    /// <summary>Starts with the built-in styles the writer uses.</summary>
    public class StyleCollection : IEnumerable<Style>
    {
        private readonly List<Style> _styles = new List<Style>
        {
            new Style(StyleType.Paragraph, "Normal"),
            new Style(StyleType.Paragraph, "Plain Text"),
            new Style(StyleType.Paragraph, "Footer"),
            new Style(StyleType.Table, "Table Normal"),
        };

        public int Count => _styles.Count;

        /// <summary>
        /// This stub accepts a name that is already in the collection and adds a second style under
        /// it; Aspose rejects a style name that already exists.
        /// </summary>
        public Style Add(StyleType type, string name)
        {
            Style style = new Style(type, name);
            _styles.Add(style);
            return style;
        }

        public IEnumerator<Style> GetEnumerator() { return _styles.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Sizes in points.</summary>
    public class PageSetup
    {
        internal int? StartingNumber;

        public Orientation Orientation { get; set; }
        public PaperSize PaperSize { get; set; }
        public double TopMargin { get; set; } = 72;
        public double LeftMargin { get; set; } = 90;
        public double BottomMargin { get; set; } = 72;
        public double RightMargin { get; set; } = 90;
        public double HeaderDistance { get; set; } = 36;
        public double FooterDistance { get; set; } = 36;
        public NumberStyle PageNumberStyle { get; set; }
        public int PageStartingNumber { get { return StartingNumber ?? 1; } set { StartingNumber = value; } }
        internal PageSetup Copy() { return (PageSetup)MemberwiseClone(); }
    }
}

namespace Aspose.Words.Rendering
{
    /// <summary>Placeholder: the program imports this namespace but uses none of its types.</summary>
    public static class RenderingPlaceholder { }
}

namespace Aspose.Words.Tables
{
    public enum HeightRule { Auto, Exactly }
    public enum TextOrientation { Horizontal, VerticalRotatedFarEast }
    public enum CellVerticalAlignment { Top, Center, Bottom }
    /// <summary>First starts a merged run of cells; Previous joins the cell before it (or above it).</summary>
    public enum CellMerge { None, First, Previous }
    public enum TableAlignment { Left, Center }
    [System.Flags]
    public enum TableStyleOptions { RowBands = 1, ColumnBands = 2 }
    public enum AutoFitBehavior { FixedColumnWidths }

    public class PreferredWidth
    {
        private PreferredWidth(double points) { Points = points; }
        internal double Points { get; }
        public static PreferredWidth FromPoints(double points) { return new PreferredWidth(points); }
    }

    /// <summary>Children: Row nodes. A new table has single borders.</summary>
    public class Table : CompositeNode
    {
        internal bool BordersCleared;

        public Table(Document doc) { }

        public NodeCollection Rows => ChildNodes;
        public bool AllowAutoFit { get; set; } = true;
        public TableAlignment Alignment { get; set; }
        public PreferredWidth PreferredWidth { get; set; }
        public TableStyleOptions StyleOptions { get; set; }
        public double LeftPadding { get; set; } = 5.4;
        public double TopPadding { get; set; }
        public double RightPadding { get; set; } = 5.4;
        public double BottomPadding { get; set; }

        public void ClearBorders() { BordersCleared = true; }

        public void AutoFit(AutoFitBehavior behavior) { AllowAutoFit = false; }
    }

    /// <summary>Children: Cell nodes.</summary>
    public class Row : CompositeNode
    {
        public Row(Document doc) { }

        public NodeCollection Cells => ChildNodes;
        public RowFormat RowFormat { get; private set; } = new RowFormat();

        internal override Node Copy()
        {
            Row row = (Row)base.Copy();
            row.RowFormat = RowFormat.Copy();
            return row;
        }
    }

    public class RowFormat
    {
        public HeightRule HeightRule { get; set; }
        public double Height { get; set; }
        public bool AllowBreakAcrossPages { get; set; } = true;
        public bool HeadingFormat { get; set; }
        internal RowFormat Copy() { return (RowFormat)MemberwiseClone(); }
    }

    /// <summary>Children: Paragraph and Table nodes.</summary>
    public class Cell : CompositeNode
    {
        public Cell(Document doc) { }

        public CellFormat CellFormat { get; private set; } = new CellFormat();

        internal override Node Copy()
        {
            Cell cell = (Cell)base.Copy();
            cell.CellFormat = CellFormat.Copy();
            return cell;
        }
    }

    /// <summary>Sizes in points.</summary>
    public class CellFormat
    {
        public double Width { get; set; }
        public PreferredWidth PreferredWidth { get; set; }
        public double LeftPadding { get; set; } = 5.4;
        public double RightPadding { get; set; } = 5.4;
        public double TopPadding { get; set; }
        public double BottomPadding { get; set; }
        public TextOrientation Orientation { get; set; }
        public CellVerticalAlignment VerticalAlignment { get; set; }
        public bool WrapText { get; set; } = true;
        public bool FitText { get; set; }
        public CellMerge HorizontalMerge { get; set; }
        public CellMerge VerticalMerge { get; set; }
        public BorderCollection Borders { get; private set; } = new BorderCollection();
        public Shading Shading { get; private set; } = new Shading();

        internal CellFormat Copy()
        {
            CellFormat format = (CellFormat)MemberwiseClone();
            format.Borders = Borders.Copy();
            format.Shading = Shading.Copy();
            return format;
        }
    }

    /// <summary>A cell's four borders; a side never set follows the table's borders.</summary>
    public class BorderCollection
    {
        public Border Top { get; private set; } = new Border();
        public Border Bottom { get; private set; } = new Border();
        public Border Left { get; private set; } = new Border();
        public Border Right { get; private set; } = new Border();

        /// <summary>Sets all four sides.</summary>
        public LineStyle LineStyle { set { Top.LineStyle = Bottom.LineStyle = Left.LineStyle = Right.LineStyle = value; } }

        internal BorderCollection Copy()
        {
            return new BorderCollection { Top = Top.Copy(), Bottom = Bottom.Copy(), Left = Left.Copy(), Right = Right.Copy() };
        }
    }

    public class Border
    {
        internal LineStyle? Style;
        public LineStyle LineStyle { get { return Style ?? LineStyle.Single; } set { Style = value; } }
        internal Border Copy() { return (Border)MemberwiseClone(); }
    }

    public class Shading
    {
        /// <summary>Color.Empty means no shading.</summary>
        public System.Drawing.Color BackgroundPatternColor { get; set; }
        internal Shading Copy() { return (Shading)MemberwiseClone(); }
    }
}

namespace Aspose.Words.Drawing
{
    public enum ShapeType { Image, TextBox }
    public enum WrapType { None, Inline }
    public enum WrapSide { Both, Largest }
    public enum HorizontalAlignment { None, Left, Center, Right }
    public enum VerticalAlignment { None, Center }

    /// <summary>An inline picture, or a floating text box whose children are paragraphs. Sizes in points.</summary>
    public class Shape : CompositeNode
    {
        public Shape(Document doc, ShapeType shapeType) { ShapeType = shapeType; }

        internal ShapeType ShapeType { get; }
        public ImageData ImageData { get; } = new ImageData();
        public double Width { get; set; }
        public double Height { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public WrapType WrapType { get; set; }
        public WrapSide WrapSide { get; set; }
        public bool IsLayoutInCell { get; set; } = true;
        public double DistanceTop { get; set; }
        public double DistanceBottom { get; set; }
        public double DistanceLeft { get; set; } = 9;
        public double DistanceRight { get; set; } = 9;
        public bool Filled { get; set; } = true;
        public bool Stroked { get; set; } = true;
        public double StrokeWeight { get; set; } = 0.75;
        public Font Font { get; private set; } = new Font();

        internal override Node Copy()
        {
            Shape shape = (Shape)base.Copy();
            shape.Font = Font.Copy();
            return shape;
        }
    }

    public class ImageData
    {
        internal byte[] Bytes;

        /// <summary>Reads the picture file (EMF, PNG or JPEG) at once, as the file may be removed later.</summary>
        public void SetImage(string fileName) { Bytes = System.IO.File.ReadAllBytes(fileName); }
    }
}

namespace Aspose.Words.Saving
{
    public enum ImagePixelFormat { Format32BppRgb }

    public abstract class SaveOptions
    {
        internal SaveOptions(SaveFormat format) { Format = format; }
        internal SaveFormat Format { get; }
    }

    /// <summary>Binary .doc is not written (see Words.cs): the document is saved as OOXML content.</summary>
    public class DocSaveOptions : SaveOptions
    {
        public DocSaveOptions(SaveFormat saveFormat) : base(saveFormat) { }
    }

    public class XpsSaveOptions : SaveOptions
    {
        public XpsSaveOptions(SaveFormat saveFormat) : base(saveFormat) { }
        /// <summary>No effect here.</summary>
        public bool MemoryOptimization { get; set; }
    }

    public class PdfSaveOptions : SaveOptions
    {
        public PdfSaveOptions() : base(SaveFormat.Pdf) { }
    }

    /// <summary>One page per Save, chosen by PageIndex; the picture size follows Resolution (dpi).</summary>
    public class ImageSaveOptions : SaveOptions
    {
        public ImageSaveOptions(SaveFormat saveFormat) : base(saveFormat) { }
        public float Resolution { get; set; } = 96;
        public ImagePixelFormat PixelFormat { get; set; }
        public int JpegQuality { get; set; } = 95;
        public GraphicsQualityOptions GraphicsQualityOptions { get; set; }
        public int PageIndex { get; set; }
    }

    /// <summary>Rendering hints; kept only, as nothing is drawn on the blank pages.</summary>
    public class GraphicsQualityOptions
    {
        public System.Drawing.Drawing2D.SmoothingMode SmoothingMode { get; set; }
        public System.Drawing.Text.TextRenderingHint TextRenderingHint { get; set; }
        public System.Drawing.Drawing2D.CompositingMode CompositingMode { get; set; }
        public System.Drawing.Drawing2D.CompositingQuality CompositingQuality { get; set; }
        public System.Drawing.Drawing2D.InterpolationMode InterpolationMode { get; set; }
        public System.Drawing.StringFormat StringFormat { get; set; }
    }
}
