/*
 * Draws the fault report's running header and footer on each page as the PDF writer finishes it: a
 * two-column table with the title and VIN sits just above the body, and a one-cell table with the
 * page number sits just below it.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Brinetra.TwoG.Logging
{
    /// <summary>
    /// Page event for the fault report: the title and the VIN head every page in two columns,
    /// and the page number is written at its foot.
    /// </summary>
    public class TwoColumnHeaderFooter : PdfPageEventHelper
    {
        public string Title { get; set; }

        public string VIN { get; set; }

        public Font HeaderFont { get; set; }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            Font font = HeaderFont ?? FontFactory.GetFont(FontFactory.COURIER_BOLD, 10);
            Rectangle page = document.PageSize;

            PdfPTable header = new PdfPTable(2);
            // The width has to be set before WriteSelectedRows can lay the table out, and the
            // footer reuses it so both tables span the same text width.
            header.TotalWidth = page.Width - document.LeftMargin - document.RightMargin;
            header.AddCell(new PdfPCell(new Phrase(Title ?? string.Empty, font)) { Border = Rectangle.BOTTOM_BORDER });
            header.AddCell(new PdfPCell(new Phrase("VIN: " + (VIN ?? string.Empty), font)) { Border = Rectangle.BOTTOM_BORDER, HorizontalAlignment = Element.ALIGN_RIGHT });
            // The y given is the table's top edge; page.Height - TopMargin is the top of the body,
            // so adding the table's own height plus 10 leaves the header's bottom border 10 points
            // above the body.
            header.WriteSelectedRows(0, -1, document.LeftMargin, page.Height - document.TopMargin + header.TotalHeight + 10, writer.DirectContent);

            PdfPTable footer = new PdfPTable(1);
            footer.TotalWidth = header.TotalWidth;
            footer.AddCell(new PdfPCell(new Phrase("Page " + writer.PageNumber, font)) { Border = Rectangle.TOP_BORDER, HorizontalAlignment = Element.ALIGN_CENTER });
            // Here the y is the footer's top edge, 5 points below the body's bottom, so the page
            // number hangs in the bottom margin.
            footer.WriteSelectedRows(0, -1, document.LeftMargin, document.BottomMargin - 5, writer.DirectContent);
        }
    }
}
