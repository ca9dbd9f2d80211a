/*
 * Checks that a labelled text box shows its label as a plain-text hint while it is empty and
 * unfocused, clears on focus, and masks real text once typed. When focus leaves an empty box, the
 * hint comes back unmasked.
 */
using System.Windows.Forms;
using Brinetra.ThreeG.CommonControls;
using Xunit;

namespace Tests.Controls
{
    [Collection("WinForms")]
    public class LabeledTextBoxTests
    {
        [Fact]
        public void ShowsHintUntilEnteredAndMasksPassword()
        {
            using (var form = new Form())
            {
                // The second box gives focus somewhere to go when it leaves the labelled box; that
                // move is what brings the hint back.
                var other = new TextBox { TabIndex = 0 };
                var box = new LabeledTextBox { IsPassword = true, LabelText = "Password", TabIndex = 1 };
                form.Controls.Add(box);
                form.Controls.Add(other);
                form.Show();
                Assert.Equal("Password", box.Text);
                Assert.False(box.UseSystemPasswordChar);

                // Focusing the box removes the hint, so Text reads empty before anything is typed.
                box.Focus();
                Assert.Equal("", box.Text);
                box.Text = "secret";
                Assert.True(box.UseSystemPasswordChar);

                box.Text = "";
                other.Focus();
                Assert.Equal("Password", box.Text);
                Assert.False(box.UseSystemPasswordChar);
            }
        }
    }
}
