/*
 * Event data holding a list of menu item text and a flag saying whether an ECU is selected. Its
 * only constructor is private.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    public class MenuListEventArgs : EventArgs
    {
        public List<string> MenuItems { get; set; }

        public bool EcuSelected { get; set; }

        private MenuListEventArgs(List<string> menuItems, bool ecuSelected)
        {
            this.MenuItems = menuItems;
            this.EcuSelected = ecuSelected;
        }
    }
}
