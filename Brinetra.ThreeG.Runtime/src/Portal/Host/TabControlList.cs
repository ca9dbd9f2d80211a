/*
 * Keeps an ordered list of named TabControl wrappers, built by Add. Tabs are looked up by name or
 * by position in the list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Brinetra.ThreeG.Runtime.Portal;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    class TabControlList : IDisposable
    {
        ArrayList tabList = new ArrayList();

        /// <summary>
        /// There is no check for duplicate names, so a repeated name adds a second entry.
        /// </summary>
        public void Add(Control control, int tabNumber, string name)
        {
            TabControl tc = new TabControl();
            tc.Init(control, tabNumber);
            tc.Name = name;
            tabList.Add(tc);       
        }

        public TabControlList()
        {
        }

        /// <summary>
        /// Does a linear, case-sensitive search, so with duplicate names the first tab added is the
        /// one returned.
        /// </summary>
        public TabControl FindTab(string name)
        {
            foreach (TabControl tab in tabList)
            {
                if (tab.Name == name)
                    return tab;
            }

            return null;
        }

        /// <summary>
        /// Returns null only when the list is empty. Otherwise an index out of range throws. For
        /// example, with two tabs Item(2) throws, while with no tabs Item(5) returns null.
        /// </summary>
        public TabControl Item(int tabNo)
        {
            if (tabList.Count > 0)
                return (TabControl)tabList[tabNo];
            else
                return null;
        }

        public int Count
        {
            get
            {
                return (tabList.Count);
            }
        }
        #region Dispose


        /// <summary>
        /// Only empties the list. The held controls are left as they are.
        /// </summary>
        public void Dispose()
        {
            tabList.Clear();
        }

        #endregion
    }
}
