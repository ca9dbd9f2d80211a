/*
 * Describes one menu entry: either a step toward a sub menu or ECU group, or, when IsEndPoint is
 * set, an ECU end point that ToString labels by ECU name. Children are linked by id, not by
 * reference: a non-empty SubMenuId marks a sub menu and a non-empty ECUGroupId marks an ECU group.
 * The loaded sub menu sits in SubMenuList, which is left out of both binary and XML serialization,
 * so a deserialized item keeps the ids but has a null SubMenuList until one is assigned.
 */
namespace Brinetra.ThreeG.DataTypes
{
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    public class MenuItem3G
    {
        protected bool _headerItem;
        protected bool _isEndPoint;
        protected bool _visitedAlready;
        protected bool _isManufacturerListItem;
        /// <summary>
        /// Excluded from both serializers, so serializing an item never pulls in the child list or
        /// the items that list holds.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        protected MenuList _subMenuList;
        protected string _ecuName;
        protected string _ecuMnemonic;
        protected string _menuItemName;
        protected string _menuItemMnemonic;
        protected int _menuItemDisplayOrder;
        protected MenuDataSource _dataSource;
        protected bool _isSystemSelection;

        protected int _scanLevel;
        protected int _scanKey;

        /// <summary>
        /// Starts at -1 rather than 0, so an unassigned value differs from any assigned
        /// non-negative one.
        /// </summary>
        protected int _kTypNr = -1;
        /// <summary>
        /// All ids start as Guid.Empty, which HasSubMenuList and HasSubECUList read as no link.
        /// </summary>
        protected Guid _ecuId = Guid.Empty;
        protected Guid _menuItemId = Guid.Empty;
        protected Guid _subMenuId = Guid.Empty;
        protected Guid _ecuGroupId = Guid.Empty;
        protected Guid _menuListId = Guid.Empty;
        /// <summary>
        /// These two start empty, unlike the other strings here, which stay null until set.
        /// </summary>
        protected string _connectionString = string.Empty;

        protected string _scanMenuText = string.Empty;


        public MenuItem3G() { }
        public MenuItem3G(bool isSystemSelection) { _isSystemSelection = isSystemSelection; }

        public override string ToString()
        {
            // An end point with both names set returns ECUName; if the name picked was never set,
            // the result is null.
            if (!this.IsEndPoint) return _menuItemName;
            else
                return _ecuName;
        }

        public bool HeaderItem
        {
            get { return _headerItem; }
            set { _headerItem = value; }
        }

        public bool IsEndPoint
        {
            get { return _isEndPoint; }
            set { _isEndPoint = value; }
        }

        public bool VisitedAlready
        {
            get { return _visitedAlready; }
            set { _visitedAlready = value; }
        }

        public bool IsManufacturerListItem
        {
            get { return _isManufacturerListItem; }
            set { _isManufacturerListItem = value; }
        }

        public bool HasSubMenuList
        {
            get
            {
                // Tests only the id, so this is true even while SubMenuList is still null, for
                // example right after deserialization.
                if (_subMenuId != Guid.Empty) return true;
                else
                    return false;
            }
        }

        public bool HasSubECUList
        {
            get
            {
                // Depends on the id alone; no ECU list object is held by this class.
                if (_ecuGroupId != Guid.Empty) return true;
                else
                    return false;
            }
        }

        public int KTypNr
        {
            get { return _kTypNr; }
            set { _kTypNr = value; }
        }

        [XmlIgnore]
        public MenuList SubMenuList
        {
            get { return _subMenuList; }
            set { _subMenuList = value; }
        }

        public Guid ECUId
        {
            get { return _ecuId; }
            set { _ecuId = value; }
        }

        public string ECUName
        {
            get { return _ecuName; }
            set { _ecuName = value; }
        }

        public string ECUMnemonic
        {
            get { return _ecuMnemonic; }
            set { _ecuMnemonic = value; }
        }

        public Guid MenuItemId
        {
            get { return _menuItemId; }
            set { _menuItemId = value; }
        }

        public string MenuItemName
        {
            get { return _menuItemName; }
            set { _menuItemName = value; }
        }

        public string MenuItemMnemonic
        {
            get { return _menuItemMnemonic; }
            set { _menuItemMnemonic = value; }
        }

        public int MenuItemDisplayOrder
        {
            get { return _menuItemDisplayOrder; }
            set { _menuItemDisplayOrder = value; }
        }

        public Guid SubMenuId
        {
            get { return _subMenuId; }
            set { _subMenuId = value; }
        }

        public Guid ECUGroupId
        {
            get { return _ecuGroupId; }
            set { _ecuGroupId = value; }
        }

        public MenuDataSource DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public Guid MenuListId
        {
            get { return _menuListId; }
            set { _menuListId = value; }
        }

        /// <summary>
        /// With no setter, the value comes only from the constructor; XmlSerializer writes only
        /// read-write properties and so drops it, while binary serialization keeps it through the
        /// field.
        /// </summary>
        public bool IsSystemSelection
        {
            get { return _isSystemSelection; }
        }

        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public int ScanLevel
        {
            get { return _scanLevel; }
            set { _scanLevel = value; }
        }

        public int ScanKey
        {
            get { return _scanKey; }
            set { _scanKey = value; }
        }

        public string ScanMenuText
        {
            get { return _scanMenuText; }
            set { _scanMenuText = value; }
        }
    }
}
