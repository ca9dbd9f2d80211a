using System.Drawing;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    /// <summary>
    /// The list of text rows: rows are drawn with the text offsets and column delimiter, and an
    /// empty list shows ListEmptyMessage.
    /// </summary>
    public class ThreeGListControlText : ThreeGListControlBase
    {
        public string ListEmptyMessage { get; set; }
        public string ColumnDelimiter { get; set; }
        public int TextOffsetX { get; set; }
        public int TextOffsetY { get; set; }

        protected override void ApplySettings(BaseListItem item)
        {
            base.ApplySettings(item);
            item.TextOffsetX = TextOffsetX;
            item.TextOffsetY = TextOffsetY;
            if (ColumnDelimiter != null) item.ColumnDelimiter = ColumnDelimiter;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ItemsForMenu.Count == 0 && !string.IsNullOrEmpty(ListEmptyMessage))
                TextRenderer.DrawText(e.Graphics, ListEmptyMessage, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
