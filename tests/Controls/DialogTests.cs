/*
 * Shows ErrorHandlerForm and SupportForm for real and presses their buttons from code. The error
 * dialog must show its error text and return Retry or Abort. The support form must print a PDF
 * report into the chosen folder. Modal dialogs block the test thread, so clicks run inside the
 * dialog's message loop, from the Shown event or from a WinForms timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brinetra.ThreeG.CommonControls;
using Brinetra.ThreeG.DataTypes.Errors;
using Xunit;

namespace Tests.Controls
{
    [Collection("WinForms")]
    public class DialogTests
    {
        /// <summary>
        /// The handler is attached before ShowDialog, which blocks until the form closes; clicking
        /// the button once the form is shown makes ShowDialog return that button's result.
        /// </summary>
        private static DialogResult ShowAndPress(Form form, string button)
        {
            form.Shown += (s, e) => ((Button)form.Controls.Find(button, true)[0]).PerformClick();
            return form.ShowDialog();
        }

        [Fact]
        public void ErrorDialogShowsErrorAndReturnsRetryOrAbort()
        {
            var error = new Error(null, ErrorLevel.Minor, ErrorNumberType.DataConfigurationMissingErrorNo, "VCI did not answer");
            using (var form = new ErrorHandlerForm(error, Path.GetTempPath()))
            {
                Assert.Equal("VCI did not answer", form.Controls.Find("lblErrorDescription", true)[0].Text);
                Assert.Equal("Retry", form.Controls.Find("btnRetry", true)[0].Text);
                Assert.Equal(DialogResult.Retry, ShowAndPress(form, "btnRetry"));
            }
            // The first form was closed and disposed, so a new one is made for the Abort case.
            using (var form = new ErrorHandlerForm(error, Path.GetTempPath()))
                Assert.Equal(DialogResult.Abort, ShowAndPress(form, "btnStop"));
        }

        [Fact]
        public void SupportFormPrintsPdfReportIntoChosenFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "threeg-support-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var form = new SupportForm { LogoPath = Path.Combine(dir, "no-logo.png") })
            {
                form.Show();
                Assert.Equal(new[] { "Print", "Cancel" }, new[] { "btnPrint", "btnCancel" }.Select(b => form.Controls.Find(b, true)[0].Text));
                // Every combo box gets its first item and every text box some text, with a dealer
                // name in its own box, so no field is empty when printing.
                foreach (var combo in AllControls(form).OfType<ComboBox>())
                    combo.SelectedIndex = 0;
                foreach (var box in AllControls(form).OfType<TextBoxBase>())
                    box.Text = box.Name == "txtDealerName" ? "North Garage" : "x";
                // The private folder dialog is given the report folder as its selected path.
                var folder = (FolderBrowserDialog)typeof(SupportForm).GetField("reportFolderSelect", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                folder.SelectedPath = dir;
                // The print click below blocks while other forms are open; this timer ticks on the
                // UI thread every 300 ms, clicks OK on the first other form that has one, and
                // stops.
                var timer = new Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    // Open forms are copied to an array first because clicking OK can close a form
                    // and change Application.OpenForms during the loop.
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                        foreach (var ok in AllControls(open).OfType<Button>().Where(b => b.Text == "OK" && open != form))
                        { timer.Stop(); ok.PerformClick(); return; }
                };
                timer.Start();
                ((Button)form.Controls.Find("btnPrint", true)[0]).PerformClick();
                timer.Dispose();
            }
            // The report must be file.pdf in the chosen folder and start with the %PDF header.
            var pdf = File.ReadAllBytes(Path.Combine(dir, "file.pdf"));
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Yields every control under parent, depth first, each one before its children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var child in AllControls(c)) yield return child;
            }
        }
    }
}
