/*
 * Exposes GDI32.dll functions through P/Invoke for the screen capture in PrintScreen. That capture
 * creates a memory device context and bitmap, copies pixels into them with BitBlt, and then
 * deletes both. Handles are passed as int values.
 */
using System.Runtime.InteropServices;

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns
{
    class GDI32
    {
        /// <summary>
        /// dwRop is the raster operation code that chooses how source pixels combine with the
        /// destination.
        /// </summary>
        [DllImport("GDI32.dll")]
        public static extern bool BitBlt(int hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, int hdcSrc, int nXSrc, int nYSrc, int dwRop);

        [DllImport("GDI32.dll")]
        public static extern int CreateCompatibleBitmap(int hdc, int nWidth, int nHeight);

        [DllImport("GDI32.dll")]
        public static extern int CreateCompatibleDC(int hdc);

        [DllImport("GDI32.dll")]
        public static extern bool DeleteDC(int hdc);

        [DllImport("GDI32.dll")]
        public static extern bool DeleteObject(int hObject);

        [DllImport("GDI32.dll")]
        public static extern int GetDeviceCaps(int hdc, int nIndex);

        [DllImport("GDI32.dll")]
        public static extern int SelectObject(int hdc, int hgdiobj);
    }
}
