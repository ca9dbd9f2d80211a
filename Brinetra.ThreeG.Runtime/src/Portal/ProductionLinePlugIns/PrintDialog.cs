/*
 * Captures a control's on-screen pixels, shows them in a print preview, and prints them in
 * landscape under a header. PrintPreviewScreen first copies the control's window into a GDI memory
 * bitmap through User32 and GDI32. It turns that bitmap into a managed Bitmap and frees the GDI
 * handles. It then builds a PrintDocument whose page handler draws the header and the captured
 * image.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns
{
    /// <summary>
    /// User32.dll imports for getting and releasing a window device context, paired with the GDI32
    /// calls.
    /// </summary>
    class User32
    {
        [DllImport("User32.dll")]
        public static extern int GetDesktopWindow();

        [DllImport("User32.dll")]
        public static extern int GetWindowDC(int hWnd);

        [DllImport("User32.dll")]
        public static extern int ReleaseDC(int hWnd, int hDC);
    }

    /// <summary>
    /// The captured image lives in _image between the capture and the PrintPage callback.
    /// </summary>
    public class PrintScreen
    {
        private Control _theControlToPrint;
        private Bitmap _image;
        private string _vin = string.Empty;
        private string _headerString = "";
        public string HeaderString { [DebuggerStepThrough] get { return _headerString; } [DebuggerStepThrough] set { _headerString = value; } }

        public PrintScreen(Control printMe, string VIN)
        {
            _theControlToPrint = printMe;
            _vin = VIN;
        }

        public void PrintPreviewScreen()
        {
            int height = _theControlToPrint.Height;
            int width = _theControlToPrint.Width;
            
            // The device context belongs to the control's own window, despite the variable name,
            // so coordinates 0,0 are the control's corner.
            int hDesk = User32.GetWindowDC((int)_theControlToPrint.Handle);
            int memoryImage = GDI32.CreateCompatibleBitmap(hDesk, width, height);
            int hMemory = GDI32.CreateCompatibleDC(hDesk);

            GDI32.SelectObject(hMemory, memoryImage);
            // Copies a block of the control's width by height pixels from the window DC into the
            // bitmap selected into hMemory.
            GDI32.BitBlt(hMemory, 0, 0, _theControlToPrint.Width, _theControlToPrint.Height, hDesk, 0, 0, 0x00CC0020);
            // FromHbitmap makes a managed copy, which lets the GDI bitmap be deleted just below
            // without harming _image.
            _image = new Bitmap(Image.FromHbitmap(new IntPtr(memoryImage)), width, height);

            // Releases the window DC and deletes the memory DC before the bitmap, only after the
            // pixels are copied out.
            User32.ReleaseDC((int)_theControlToPrint.Handle, hDesk);
            GDI32.DeleteDC(hMemory);
            GDI32.DeleteObject(memoryImage);

            PrintPreviewDialog ppDialog;
            using (var doc = new PrintDocument())
            {
                doc.DocumentName = _headerString;
                // StandardPrintController sends pages without the default progress dialog.
                doc.PrintController = new StandardPrintController();
                doc.DefaultPageSettings.Landscape = true;

                doc.PrintPage += new PrintPageEventHandler(pd_PrintPage);

                using (ppDialog = new PrintPreviewDialog())
                {
                    ppDialog.Document = doc;
                    // Returning here disposes the dialog and the document, so Cancel prints
                    // nothing; closing any other way falls through to Print.
                    if (ppDialog.ShowDialog() == DialogResult.Cancel)
                        return;
                }

                // The preview has already rendered the page once; this call renders it again, this
                // time for the printer.
                doc.Print();
            }
        }

        /// <summary>
        /// Draws a single page: the header in 10 pt bold at the top-left, then the capture scaled
        /// into the margin bounds.
        /// </summary>
        void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            e.Graphics.DrawString(_headerString, new Font("Arial", 10, FontStyle.Bold), Brushes.Black, 0, 0);
            // The source rectangle starts 12 pixels down, so the top 12 rows of the capture are
            // not drawn.
            e.Graphics.DrawImage(_image, e.MarginBounds, 0, 12, _image.Width, _image.Height, GraphicsUnit.Pixel);
            e.HasMorePages = false;
        }

    }

}
