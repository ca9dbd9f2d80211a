/*
 * Lays out child rows one after another and tracks which one is selected. Add hooks each row's own
 * selection and double-click events. Those events come back through SelectedIndex and
 * ItemDoubleClickedEvent, with the row's position in ItemsForMenu as the index. RedrawControl is
 * the one layout step: it passes the settings to each row through the virtual ApplySettings, then
 * places the visible rows from the current scroll position. Resizing, paging, centring and Clear
 * all end with a redraw. The selection is held both in _selectedIndex and in each row's Selected
 * flag, and the SelectedIndex setter keeps the two in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    /// <summary>
    /// A scrolling list of BaseListItem rows stacked top down, each MenuItemHeight high. It hands
    /// its colours and layout settings to every row, keeps one row selected, pages through the rows
    /// and raises SelectedIndexChanged and ItemDoubleClickedEvent with the row and its index.
    /// </summary>
    public class ThreeGListControlBase : UserControl
    {
        public delegate void SelectedItemChangedEventHandler(object obj, int selectedIndex);
        public delegate void ItemDoubleClickedEventHandler(object obj, int selectedIndex);

        public event SelectedItemChangedEventHandler SelectedIndexChanged;
        public event ItemDoubleClickedEventHandler ItemDoubleClickedEvent;

        /// <summary>
        /// -1 means no row is selected. Clear and ClearSelection reset it directly, so they raise
        /// no SelectedIndexChanged.
        /// </summary>
        private int _selectedIndex = -1;

        /// <summary>The rows in the order they were added, hidden ones included.</summary>
        protected readonly List<BaseListItem> ItemsForMenu = new List<BaseListItem>();

        public ThreeGListControlBase()
        {
            // ScrollMargin starts at 0 and the colours start at their default values until they
            // are set.
            MenuItemHeight = 40;
            RoundCorners = true;
            GridLineWidth = 1;
        }

        public int MenuItemHeight { get; set; }
        public int ScrollMargin { get; set; }
        public bool CenterSelected { get; set; }
        public bool RoundCorners { get; set; }
        public bool UseContainerGradient { get; set; }
        public bool DisplayGridViewOfItems { get; set; }
        public int GridLineWidth { get; set; }
        public Color BackgroundColor { get; set; }
        public Color NormalItemBackColour { get; set; }
        public Color NormalItemBackColour2 { get; set; }
        public Color NormalItemBorderColour { get; set; }
        public Color NormalItemFontColour { get; set; }
        public Color TrackingItemBackColour { get; set; }
        public Color TrackingItemBackColour2 { get; set; }
        public Color TrackingItemBorderColour { get; set; }
        public Color TrackingItemFontColour { get; set; }
        public Color SelectedItemBackColour { get; set; }
        public Color SelectedItemBackColour2 { get; set; }
        public Color SelectedItemBorderColour { get; set; }
        public Color SelectedItemFontColour { get; set; }
        public Color? HeaderItemBackColour { get; set; }
        public Color? HeaderItemFontColour { get; set; }

        /// <summary>Index of the selected row in the order added; -1 is none.</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // The valid range is -1 to Count - 1. With 3 rows, setting 3 throws.
                if (value < -1 || value >= ItemsForMenu.Count) throw new ArgumentOutOfRangeException("value");
                _selectedIndex = value;
                for (int i = 0; i < ItemsForMenu.Count; i++)
                    if (ItemsForMenu[i].Selected != (i == value)) ItemsForMenu[i].Selected = i == value;
                // Setting -1 deselects every row, with no scrolling and no event.
                if (value == -1) return;
                if (CenterSelected) ScrollToCentre(ItemsForMenu[value]);
                // The setter does not compare with the old index, so setting the same index again
                // raises the event again.
                var handler = SelectedIndexChanged;
                if (handler != null) handler(ItemsForMenu[value], value);
            }
        }

        public void Add(BaseListItem item)
        {
            // The index is looked up when the event fires, using the row's current position in
            // ItemsForMenu.
            item.ItemSelectedEvent += obj => SelectedIndex = ItemsForMenu.IndexOf((BaseListItem)obj);
            item.ItemDoubleClickedEvent += obj =>
            {
                var handler = ItemDoubleClickedEvent;
                if (handler != null) handler(obj, ItemsForMenu.IndexOf((BaseListItem)obj));
            };
            ItemsForMenu.Add(item);
            // Add does not redraw, so the new row gets its settings and position only at the next
            // RedrawControl.
            Controls.Add(item);
        }

        public void Clear()
        {
            _selectedIndex = -1;
            // The rows are disposed here, so the caller must not reuse them after Clear.
            foreach (var item in ItemsForMenu) item.Dispose();
            ItemsForMenu.Clear();
            RedrawControl();
        }

        public void ClearSelection()
        {
            _selectedIndex = -1;
            // The rows lose their selection without a redraw, so the ForeColor set by
            // ApplySettings stays until the next RedrawControl.
            foreach (var item in ItemsForMenu) if (item.Selected) item.Selected = false;
        }

        /// <summary>Scrolls one page of whole rows down.</summary>
        public void PageDown() { ScrollRows(RowsPerPage); }

        /// <summary>Scrolls one page of whole rows up.</summary>
        public void PageUp() { ScrollRows(-RowsPerPage); }

        /// <summary>Hands the settings to every row and stacks the visible rows top down.</summary>
        public virtual void RedrawControl()
        {
            // AutoScrollPosition.Y is zero or negative once scrolled, so the first row starts
            // above the visible area. For example, scrolled 80 with margin 4 gives top = -76.
            var top = AutoScrollPosition.Y + ScrollMargin;
            var width = ClientSize.Width - 2 * ScrollMargin;
            SuspendLayout();
            foreach (var item in ItemsForMenu)
            {
                ApplySettings(item);
                // Hidden rows still get the settings but take no space, so the rows below them
                // move up.
                if (!item.Visible) continue;
                // The width is kept at least 1 even when the margins are wider than the control.
                item.SetBounds(ScrollMargin, top, Math.Max(width, 1), MenuItemHeight);
                top += MenuItemHeight;
            }
            ResumeLayout();
            Invalidate();
        }

        protected virtual void ApplySettings(BaseListItem item)
        {
            item.Font = Font;
            // The font colour follows the selection only at redraw time.
            item.ForeColor = item.Selected ? SelectedItemFontColour : NormalItemFontColour;
            item.RoundCorners = RoundCorners;
            item.UseContainerGradient = UseContainerGradient;
            item.DisplayAsGridItem = DisplayGridViewOfItems;
            item.GridLineWidth = GridLineWidth;
            item.NormalItemBackColour = NormalItemBackColour;
            item.NormalItemBackColour2 = NormalItemBackColour2;
            item.NormalItemBorderColour = NormalItemBorderColour;
            item.NormalItemFontColour = NormalItemFontColour;
            item.TrackingItemBackColour = TrackingItemBackColour;
            item.TrackingItemBackColour2 = TrackingItemBackColour2;
            item.TrackingItemBorderColour = TrackingItemBorderColour;
            item.TrackingItemFontColour = TrackingItemFontColour;
            item.SelectedItemBackColour = SelectedItemBackColour;
            item.SelectedItemBackColour2 = SelectedItemBackColour2;
            item.SelectedItemBorderColour = SelectedItemBorderColour;
            item.SelectedItemFontColour = SelectedItemFontColour;
            item.HeaderItemBackColour = HeaderItemBackColour;
            item.HeaderItemFontColour = HeaderItemFontColour;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RedrawControl();
        }

        /// <summary>
        /// With height 130, margin 5 and rows 40 high, (130 - 10) / 40 gives 3 rows. Both Max calls
        /// keep the result at least 1 and avoid dividing by zero.
        /// </summary>
        private int RowsPerPage { get { return Math.Max(1, (ClientSize.Height - 2 * ScrollMargin) / Math.Max(1, MenuItemHeight)); } }

        private void ScrollRows(int rows)
        {
            // Negating AutoScrollPosition.Y gives the current offset as a positive number, which
            // is what the setter takes. From offset 80 with rows 40 high, PageDown by 3 goes to
            // 200, and PageUp by 3 gives -40, which is clamped to 0.
            var y = Math.Max(0, -AutoScrollPosition.Y + rows * MenuItemHeight);
            AutoScrollPosition = new Point(0, y);
            RedrawControl();
        }

        private void ScrollToCentre(Control item)
        {
            // item.Top is relative to the scrolled view, so subtracting AutoScrollPosition.Y gives
            // the row's offset in the whole list. Half the spare height is then taken off. For a
            // row at 200, not scrolled, 40 high in a 120-high view: 200 - 0 - 40 = 160.
            var y = item.Top - AutoScrollPosition.Y - (ClientSize.Height - item.Height) / 2;
            AutoScrollPosition = new Point(0, Math.Max(0, y));
            RedrawControl();
        }
    }
}
