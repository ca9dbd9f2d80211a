using System;
using System.Net;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.IPAddressControlLib
{
    /// <summary>
    /// Which of the four fields of an IPAddressControl changed, and its text.
    /// </summary>
    public class FieldChangedEventArgs : EventArgs
    {
        public FieldChangedEventArgs(int fieldIndex, string text)
        {
            FieldIndex = fieldIndex;
            Text = text;
        }

        public int FieldIndex { get; private set; }
        public string Text { get; private set; }
    }

    /// <summary>
    /// An IPv4 address box: digits and dots only, Text as typed, Value the address
    /// IPAddress.TryParse reads from Text (null while it reads none), as the pages' checks of Text
    /// expect. FieldChangedEvent tells which field was edited.
    /// </summary>
    public class IPAddressControl : TextBox
    {
        public event EventHandler<FieldChangedEventArgs> FieldChangedEvent;

        public IPAddressControl()
        {
            MaxLength = 15;
        }

        public IPAddress Value
        {
            get
            {
                IPAddress address;
                return IPAddress.TryParse(Text, out address) ? address : null;
            }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        /// <summary>The four address bytes; zeros while the text is no valid address.</summary>
        public byte[] GetAddressBytes()
        {
            var address = Value;
            return address == null ? new byte[4] : address.GetAddressBytes();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            var handler = FieldChangedEvent;
            if (handler != null)
            {
                var field = Text.Substring(0, Math.Min(SelectionStart, Text.Length)).Split('.').Length - 1;
                handler(this, new FieldChangedEventArgs(field, Text.Split('.')[Math.Min(field, Text.Split('.').Length - 1)]));
            }
        }
    }
}
