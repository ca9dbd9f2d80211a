/*
 * Event data that pairs a selected item's text with its index; both values come from the
 * constructor, and either can be replaced later through its setter.
 */
using System;

namespace Brinetra.ThreeG.CommonControls.ThreeGListControl
{
    public class MenuSelectionEventArgs : EventArgs
    {
        private int _selectedIndex;
        private string _selectedItem;

        public MenuSelectionEventArgs(string selectedItem, int selectedIndex)
        {
            _selectedIndex = selectedIndex;
            _selectedItem = selectedItem;
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        public string SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }
    }
}
