/*
 * Groups menu entries under one list with its text, id, mnemonic and type; a MenuItem3G reaches
 * such a list through SubMenuList. No sorting by MenuItemDisplayOrder happens here, so items keep
 * the order of the list handed in.
 */
namespace Brinetra.ThreeG.DataTypes
{
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public class MenuList
    {
        private string _menuListText;
        private Guid _menuListGuid;
        private string _menuListMnemonic;
        private bool _visitedAlready;
        private MenuListType _typeOfMenuList;
        /// <summary>
        /// Never created here, so MenuItems is null until a list is assigned.
        /// </summary>
        private List<MenuItem3G> _menuItems;

        public string MenuListText
        {
            get { return _menuListText; }
            set { _menuListText = value; }
        }

        public Guid MenuListGuid
        {
            get { return _menuListGuid; }
            set { _menuListGuid = value; }
        }

        public string MenuListMnemonic
        {
            get { return _menuListMnemonic; }
            set { _menuListMnemonic = value; }
        }

        public bool VisitedAlready
        {
            get { return _visitedAlready; }
            set { _visitedAlready = value; }
        }

        public MenuListType TypeOfMenuItem
        {
            get { return _typeOfMenuList; }
            set { _typeOfMenuList = value; }
        }

        public List<MenuItem3G> MenuItems
        {
            get { return _menuItems; }
            set { _menuItems = value; }
        }
    }
}
