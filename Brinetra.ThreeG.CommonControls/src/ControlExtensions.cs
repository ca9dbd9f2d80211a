using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls
{
    /// <summary>
    /// Some extensions methods for controls
    /// </summary>
    public static class ControlExtensions
    {
        private const int WM_SETREDRAW = 0x000B;

        /// <summary>
        /// Send a Windows msg back to the control.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        /// <summary>
        /// Suspend repaint of control until finished.
        /// </summary>
        /// <param name="control">control to suspend repaint for.</param>
        public static void SuspendRepaint(this Control control)
        {
            if (control.InvokeRequired)
            {
                // Handles belong to the thread that created them, so calls from other threads are
                // marshalled to the UI thread and run there.
                control.Invoke((Action<Control>) (c => c.SuspendRepaint()), control);
            }
            else
            {
                // Reading Handle creates the window if it does not exist yet; redraw stays off
                // until ResumeRepaint is called, so every suspend needs a matching resume.
                SendMessage(control.Handle, WM_SETREDRAW, false, 0);
            }
        }

        /// <summary>
        /// Resume repainting the view
        /// </summary>
        /// <param name="control">control to update on.</param>
        /// <param name="refresh">Use the refresh function on the control.</param>
        public static void ResumeRepaint(this Control control, bool refresh)
        {
            if (control.InvokeRequired)
            {
                control.Invoke((Action<Control, bool>) ((c, b) => c.ResumeRepaint(b)), control, refresh);
            }
            else
            {
                // Turning redraw back on does not repaint by itself, so pass refresh as true to
                // show changes made while painting was off.
                SendMessage(control.Handle, WM_SETREDRAW, true, 0);
                if (refresh)
                {
                    control.Refresh();
                }
            }
        }
    }
}
