/*
 * Exercises a menu list control filled with one header and twenty items. It covers
 * case-insensitive filtering by text, paging by the control's visible height, and setting a
 * selected row, which raises an event carrying the chosen item. Filtering with an empty string
 * restores every row, and a null filter throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brinetra.ThreeG.CommonControls.ThreeGListControl;
using Brinetra.ThreeG.DataTypes;
using Xunit;

namespace Tests.Controls
{
    [Collection("WinForms")]
    public class MenuListControlTests
    {
        [Fact]
        public void FiltersPagesAndSelectsItems()
        {
            using (var form = new Form { ClientSize = new System.Drawing.Size(300, 200) })
            {
                var menu = new MenuListControl { Dock = DockStyle.Fill, ListMenuItemHeight = 40 };
                form.Controls.Add(menu);
                form.Show();
                var items = new List<MenuItem3G> { new MenuItem3G { MenuItemName = "Systems", HeaderItem = true } };
                for (int i = 1; i <= 20; i++) items.Add(new MenuItem3G { MenuItemName = "Engine " + i });
                menu.AddListContents(items);
                MenuItem3G selected = null;
                menu._threeGMenuItemSelected += (s, e) => selected = e.MenuItem3GContainer;
                // The rows live in the control's first child; its visible children and scroll
                // position are what the asserts check.
                var list = (ScrollableControl)menu.Controls[0];

                menu.Filter("engine 1");
                // "engine 1" matches Engine 1 and Engine 10 to 19, eleven items, plus the header
                // that stays visible: 12 in all, with case ignored.
                Assert.Equal(12, list.Controls.Cast<Control>().Count(c => c.Visible));
                menu.Filter("");
                Assert.Equal(21, list.Controls.Cast<Control>().Count(c => c.Visible));

                menu.PageDown();
                // One page is the 200-pixel client height, so the scroll position moves to -200
                // and back to 0.
                Assert.Equal(-200, list.AutoScrollPosition.Y);
                menu.PageUp();
                Assert.Equal(0, list.AutoScrollPosition.Y);

                // Row 3 is Engine 3, so rows count from 0 with the header as row 0.
                menu.SelectedRow = 3;
                Assert.Equal("Engine 3", selected.MenuItemName);
                Assert.Throws<System.ArgumentNullException>(() => menu.Filter(null));
            }
        }
    }
}
