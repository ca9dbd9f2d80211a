// Stand-in for the Gios PDF.NET library (namespace Gios.Pdf): the document, table, text area,
// image and page members the issue report (004 ReportPrintManager) calls. The pages are drawn
// and saved as a real PDF file through PDFsharp; positions and sizes are in points.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace Gios.Pdf
{
    /// <summary>
    /// Imitates the Gios PDF table-report API on top of PDFsharp. Text areas, tables and images
    /// added to a PdfPage are queued as drawing actions, and SaveToDocument replays them onto a new
    /// page of the document's format. SaveToFile then writes the PDF. Once per process, unless a
    /// resolver is already set, a font resolver maps every family to a TrueType file under
    /// /usr/share/fonts, preferring DejaVu Sans, ignores italic, and throws when no font file
    /// exists. A table draws its header and then its rows into its area, wrapping cell text and
    /// leaving out rows that overflow; column widths are shares of the area in proportion to
    /// SetColumnsWidth, or equal shares without it.
    /// </summary>
    public enum BorderType { None, Bounds, CompleteGrid }

    public class PdfDocumentFormat
    {
        private PdfDocumentFormat(double width, double height) { Width = width; Height = height; }
        public double Width { get; private set; }
        public double Height { get; private set; }
        public static PdfDocumentFormat A4 { get { return new PdfDocumentFormat(595, 842); } }
    }

    public class PdfDocument
    {
        internal readonly PdfSharp.Pdf.PdfDocument Pdf = new PdfSharp.Pdf.PdfDocument();
        internal readonly PdfDocumentFormat Format;

        static PdfDocument()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SystemFontResolver();
        }

        public PdfDocument(PdfDocumentFormat format) { Format = format; }

        public PdfTable NewTable(Font font, int rows, int columns, double cellPadding) { return new PdfTable(font, columns, cellPadding); }
        public PdfPage NewPage() { return new PdfPage(this); }
        public PdfImage NewImage(string path) { return new PdfImage(path); }
        public void SaveToFile(string path) { Pdf.Save(path); }

        internal static XFont ToXFont(Font font)
        {
            var style = font.Bold ? (font.Italic ? XFontStyleEx.BoldItalic : XFontStyleEx.Bold) : (font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
            return new XFont(font.Name, font.SizeInPoints, style);
        }

        internal static XBrush Brush(Color c) { return new XSolidBrush(XColor.FromArgb(c.A, c.R, c.G, c.B)); }

        internal static XStringFormat Align(ContentAlignment a)
        {
            var f = new XStringFormat();
            var s = a.ToString();
            f.Alignment = s.EndsWith("Left") ? XStringAlignment.Near : s.EndsWith("Right") ? XStringAlignment.Far : XStringAlignment.Center;
            f.LineAlignment = s.StartsWith("Top") ? XLineAlignment.Near : s.StartsWith("Bottom") ? XLineAlignment.Far : XLineAlignment.Center;
            return f;
        }
    }

    /// <summary>Maps every font family to a TrueType font of the system (DejaVu Sans, or the first found).</summary>
    internal class SystemFontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            var files = Directory.Exists("/usr/share/fonts") ? Directory.GetFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories) : new string[0];
            var wanted = bold ? "DejaVuSans-Bold.ttf" : "DejaVuSans.ttf";
            var file = Array.Find(files, f => Path.GetFileName(f) == wanted) ?? Array.Find(files, f => f.Contains("Sans")) ?? (files.Length > 0 ? files[0] : null);
            if (file == null) throw new FileNotFoundException("No TrueType font under /usr/share/fonts");
            return new FontResolverInfo(file);
        }

        public byte[] GetFont(string faceName) { return File.ReadAllBytes(faceName); }
    }

    public class PdfArea
    {
        public PdfArea(PdfDocument document, double x, double y, double width, double height) { Rect = new XRect(x, y, width, height); }
        internal XRect Rect { get; private set; }
    }

    public class PdfTextArea
    {
        internal readonly Font Font; internal readonly Color Color; internal readonly PdfArea Area; internal readonly ContentAlignment Alignment; internal readonly string Text;
        public PdfTextArea(Font font, Color color, PdfArea area, ContentAlignment alignment, string text) { Font = font; Color = color; Area = area; Alignment = alignment; Text = text; }

        internal void Draw(XGraphics gfx) { gfx.DrawString(Text ?? string.Empty, PdfDocument.ToXFont(Font), PdfDocument.Brush(Color), Area.Rect, PdfDocument.Align(Alignment)); }
    }

    public class PdfImage
    {
        internal readonly string Path;
        internal PdfImage(string path) { Path = path; }
    }

    /// <summary>Colours and alignment of a row or column of a table (null: the table's own).</summary>
    public class PdfCellRange
    {
        internal Color? Fore, Back, AltBack;
        internal ContentAlignment? Alignment;
        public void SetColors(Color foreground, Color background) { Fore = foreground; Back = background; }
        public void SetBackgroundColor(Color background, Color alternateBackground) { Back = background; AltBack = alternateBackground; }
        public void SetContentAlignment(ContentAlignment alignment) { Alignment = alignment; }
    }

    public class PdfTable
    {
        private readonly Font _font;
        private readonly double _padding;
        private readonly List<string[]> _rows = new List<string[]>();
        private string[] _headers;
        private int[] _widths;
        private Color _fore = Color.Black, _back = Color.White, _altBack = Color.White, _border = Color.Black;
        private double _borderWidth;
        private BorderType _borderType;
        private ContentAlignment _alignment = ContentAlignment.MiddleLeft;

        internal PdfTable(Font font, int columns, double cellPadding)
        {
            _font = font;
            _padding = cellPadding;
            HeadersRow = new PdfCellRange();
            Columns = new PdfCellRange[columns];
            for (int i = 0; i < columns; i++) Columns[i] = new PdfCellRange();
            _headers = new string[columns];
        }

        public PdfCellRange HeadersRow { get; private set; }
        public PdfCellRange[] Columns { get; private set; }

        public void ImportDataTable(DataTable table)
        {
            for (int c = 0; c < _headers.Length && c < table.Columns.Count; c++) _headers[c] = table.Columns[c].ColumnName;
            foreach (DataRow row in table.Rows)
            {
                var cells = new string[_headers.Length];
                for (int c = 0; c < cells.Length && c < table.Columns.Count; c++) cells[c] = Convert.ToString(row[c]);
                _rows.Add(cells);
            }
        }

        public void SetColors(Color foreground, Color background, Color alternateBackground) { _fore = foreground; _back = background; _altBack = alternateBackground; }
        public void SetBorders(Color color, double width, BorderType type) { _border = color; _borderWidth = width; _borderType = type; }
        public void SetColumnsWidth(int[] widths) { _widths = widths; }
        public void SetContentAlignment(ContentAlignment alignment) { _alignment = alignment; }
        public PdfTablePage CreateTablePage(PdfArea area) { return new PdfTablePage(this, area); }

        /// <summary>Draws the header and the rows top down in the area, wrapping long cell text; rows that do not fit are left out.</summary>
        internal void Draw(XGraphics gfx, XRect area)
        {
            var font = PdfDocument.ToXFont(_font);
            var total = 0;
            foreach (var w in _widths ?? new int[0]) total += w;
            var widths = new double[_headers.Length];
            for (int c = 0; c < widths.Length; c++) widths[c] = area.Width * (total > 0 ? _widths[c] / (double)total : 1.0 / widths.Length);
            var pen = _borderType == BorderType.None ? null : new XPen(XColor.FromArgb(_border.A, _border.R, _border.G, _border.B), _borderWidth);
            var y = area.Y;
            for (int r = -1; r < _rows.Count; r++)
            {
                var cells = r < 0 ? _headers : _rows[r];
                var lines = new List<string>[cells.Length];
                var height = 0.0;
                for (int c = 0; c < cells.Length; c++)
                {
                    lines[c] = Wrap(gfx, cells[c] ?? string.Empty, font, widths[c] - 2 * _padding);
                    height = Math.Max(height, lines[c].Count * font.GetHeight() + 2 * _padding);
                }
                if (y + height > area.Bottom) break;
                var x = area.X;
                for (int c = 0; c < cells.Length; c++)
                {
                    var range = r < 0 ? HeadersRow : Columns[c];
                    var back = r < 0 ? (HeadersRow.Back ?? _back) : r % 2 == 0 ? (range.Back ?? _back) : (range.AltBack ?? _altBack);
                    var fore = r < 0 ? (HeadersRow.Fore ?? _fore) : (range.Fore ?? _fore);
                    var rect = new XRect(x, y, widths[c], height);
                    gfx.DrawRectangle(PdfDocument.Brush(back), rect);
                    if (pen != null) gfx.DrawRectangle(pen, rect);
                    var format = PdfDocument.Align(r < 0 ? ContentAlignment.MiddleCenter : (range.Alignment ?? _alignment));
                    var text = new XRect(rect.X + _padding, rect.Y + _padding, rect.Width - 2 * _padding, font.GetHeight());
                    foreach (var line in lines[c])
                    {
                        gfx.DrawString(line, font, PdfDocument.Brush(fore), text, format);
                        text.Y += font.GetHeight();
                    }
                    x += widths[c];
                }
                y += height;
            }
        }

        private static List<string> Wrap(XGraphics gfx, string text, XFont font, double width)
        {
            var lines = new List<string>();
            foreach (var paragraph in text.Replace("\r", string.Empty).Split('\n'))
            {
                var line = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else line = candidate;
                }
                lines.Add(line);
            }
            return lines;
        }
    }

    public class PdfTablePage
    {
        private readonly PdfTable _table; private readonly PdfArea _area;
        internal PdfTablePage(PdfTable table, PdfArea area) { _table = table; _area = area; }
        internal void Draw(XGraphics gfx) { _table.Draw(gfx, _area.Rect); }
    }

    public class PdfPage
    {
        private readonly PdfDocument _document;
        private readonly List<Action<XGraphics>> _content = new List<Action<XGraphics>>();
        internal PdfPage(PdfDocument document) { _document = document; }

        /// <summary>Places the image with its top left corner at (x, y), sized for the given resolution.</summary>
        public void Add(PdfImage image, double x, double y, double dpi)
        {
            _content.Add(gfx =>
            {
                using (var img = XImage.FromFile(image.Path))
                    gfx.DrawImage(img, x, y, img.PixelWidth * 72 / dpi, img.PixelHeight * 72 / dpi);
            });
        }

        public void Add(PdfTextArea textArea) { _content.Add(textArea.Draw); }
        public void Add(PdfTablePage tablePage) { _content.Add(tablePage.Draw); }

        /// <summary>Draws everything added onto a new page of the document.</summary>
        public void SaveToDocument()
        {
            var page = _document.Pdf.AddPage();
            page.Width = XUnit.FromPoint(_document.Format.Width);
            page.Height = XUnit.FromPoint(_document.Format.Height);
            using (var gfx = XGraphics.FromPdfPage(page))
                foreach (var draw in _content) draw(gfx);
        }
    }
}
