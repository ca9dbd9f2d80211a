using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Localisation;
using System.Text;
using Errors = Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    /// <summary>
    /// outlines the interface that models a menu structure
    /// </summary>
    public class MenuManager
    {
        #region Public Properties

        public List<Stack<MenuItem3G>> HistoryList
        {
            get { return historyManager.HistoryList; }
        }

        public IDBData Database
        {
            set { database = value; }
        }

        public MenuDataSource Datasource
        {
            set { datasource = value; }
        }

        public Guid SelectedEcuId
        {
            get { return _selectedEcuId; }
            set { _selectedEcuId = value; }
        }

        public string SelectedECUName
        {
            get { return _selectedECUName; }
            set { _selectedECUName = value; }
        }

        public string SelectedECUMnemonic
        {
            get { return _selectedECUMnemonic; }
            set { _selectedECUMnemonic = value; }
        }

        /// <summary>
        /// this is used to access the last list on the stack. This is a list that contains all the items currently being displayed
        /// anything deeper is viewed via querying the selectedItemsList, and iterating over that list
        /// </summary>
        public List<MenuItem3G> CurrentMenuItems
        {
            get
            {
                if (GetTopOfStack() != null)
                {
                    return GetTopOfStack().MenuItems;
                }

                return null;
            }
        }

        /// <summary>
        /// this is used to display the selections made by the user as they drill down the menu structure
        /// </summary>
        public List<MenuItem3G> SelectedItemsList
        {
            get { return _selectedItemsList; }
            set { _selectedItemsList = value; }
        }

        /// <summary>
        /// this is used to access the manufacturer list 
        /// </summary>
        public MenuList TopLevelList
        {
            get { return _topLevelList; }
            set { _topLevelList = value; }
        }

        /// <summary>
        /// gets an indication if the MenyManager is using menus from the TecDoc database
        /// </summary>
        public bool TecDocMenu
        {
            get { return database.TecDocMenu; }
        }

        /// <summary>
        /// gets an indication of the delimiter used when presenting 'concatenated' definitions
        /// </summary>
        public string TecDocMenuColumnDelimiter
        {
            get { return database.TecDocMenuColumnDelimiter; }
        }

        /// <summary>
        /// gets the level by level configuration information for the TecDoc menu system
        /// </summary>
        public List<TecDocMenuConfigData> TecDocMenuLevelConfig
        {
            get
            {
                if (_tecDocMenuLevelConfig == null)
                {
                    _tecDocMenuLevelConfig = GetMenuLevelConfig();
                }

                return _tecDocMenuLevelConfig;
            }
        }
        #endregion

        #region Protected Properties

        protected int MenuDisplayGroupToFetch
        {
            // The next level's display group is one deeper than the current stack. With only the
            // manufacturer list pushed (Count 1), the next fetch asks for group 2.
            get { return _menuStack.Count + 1; }
        }

        #endregion

        #region Public Members

        public Stack<MenuList> MenuStack
        {
            get
            {
                return _menuStack;
            }
        }

        public MenuListType MenuListType
        {
            get
            {
                return _menuListType;
            }
        }
        #endregion

        #region Constructor

        public MenuManager()
        {
            _menuStack = new Stack<MenuList>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// should be called when creating a new MenuManager. after all the database information has been supplied to the object
        /// </summary>
        public virtual void Initialise()
        {
            // The manufacturer list is built before the reset so that ResetMenuSystem can push it
            // as the first stack level.
            _topLevelList = GetFullDatabaseManufacturerList();
            ResetMenuSystem();
        }

        /// <summary>
        /// Gets the two letter ISO code of the current location, used to select the excluded manufacturers.
        /// </summary>
        /// <returns> an empty string unless overridden </returns>
        protected virtual string GetCurrentLocationTwoLetterISOCode()
        {
            return string.Empty;
        }

        /// <summary>
        /// Description:
        /// Empties the menu stack and selection list.
        /// If the top level list has been fetched from the database then adds the top level
        /// into the menu stack.
        /// </summary>
        public virtual void ResetMenuSystem()
        {
            // Clearing the ECU id means no end point stays selected after a reset.
            _selectedEcuId = Guid.Empty;

            if (_menuStack != null)
            {
                _menuStack.Clear();
            }
            else
            {
                _menuStack = new Stack<MenuList>();
            }

            if (_selectedItemsList != null)
            {
                _selectedItemsList.Clear();
            }
            else
            {
                _selectedItemsList = new List<MenuItem3G>();
            }

            // The top level is only pushed once it exists. Before Initialise the stack stays empty
            // and CurrentMenuItems returns null.
            if (_topLevelList != null)
            {
                AddMenuLevel(_topLevelList);
            }

        }

        /// <summary>
        /// Description:
        /// Adds a new menu level onto the top of the stack
        /// </summary>
        /// <param name="menuList"></param>
        public void AddMenuLevel(MenuList menuList)
        {
            // The list type is recorded even when there is no stack to push onto.
            _menuListType = menuList.TypeOfMenuItem;

            if (_menuStack != null)
            {
                _menuStack.Push(menuList);
            }
        }

        /// <summary>
        /// Description:
        /// Removes the menu list that is on the top of the menustack
        /// </summary>
        /// <returns> the removed menu list </returns>
        public MenuList RemoveMenuLevel()
        {
            MenuList menuListToReturn = null;

            if (_menuStack != null)
            {
                // Stack.Pop throws InvalidOperationException on an empty stack. A null return only
                // covers a missing stack.
                menuListToReturn = _menuStack.Pop();
            }

            return menuListToReturn;

        }

        /// <summary>
        /// Description:
        /// Just gets the top of the stack
        /// </summary>
        /// <returns></returns>
        public MenuList GetTopOfStack()
        {
            MenuList menuList = null;

            // An empty or missing stack gives null rather than throwing, which CurrentMenuItems
            // relies on.
            if (_menuStack != null && _menuStack.Count > 0)
            {
                menuList = _menuStack.Peek();
            }

            return menuList;
        }

        #endregion

        #region Private Methods

        private MenuList GetFullDatabaseManufacturerList()
        {
            MenuList newMenuList = new MenuList();
            newMenuList.TypeOfMenuItem = MenuListType.MANUFACTURER;

            MenuData menuData = database.GetTopLevelList();

            if (menuData != null)
            {
                newMenuList.MenuListText = LanguageManager.Instance.GetString(menuData.TitleText.Mnemonic);
                newMenuList.MenuListGuid = menuData.Id;

                if (database.TecDocMenu)
                {
                    // TecDoc lists carry a mnemonic naming the display group they were fetched
                    // for, for example "DisplayGroup_1" for the first level.
                    newMenuList.MenuListMnemonic = "DisplayGroup_" + this.MenuDisplayGroupToFetch.ToString();
                }

                newMenuList.MenuItems = new List<MenuItem3G>();

                List<MenuItemData> resultsCollection = database.GetMenuItems(newMenuList.MenuListGuid);

                // Exclusion is applied to the raw database rows, so excluded manufacturers never
                // become menu items.
                resultsCollection = RemoveExcludedManufacturers(resultsCollection);

                foreach (MenuItemData data in resultsCollection)
                {
                    MenuItem3G newItem = new MenuItem3G();
                    newItem.DataSource = this.datasource;

                    newItem.IsEndPoint = false;
                    newItem.MenuItemName = data.ItemText.Text;
                    newItem.MenuItemMnemonic = data.Mnemonic;
                    newItem.MenuItemDisplayOrder = data.DisplayOrder;
                    newItem.MenuItemId = data.Id;
                    // Only items built here are flagged as manufacturer list items. Items built
                    // for lower levels or by the type number search keep the default.
                    newItem.IsManufacturerListItem = true;

                    // A row leads either to a sub menu or to an ECU group. The sub menu wins when
                    // both ids are set.
                    if (data.SubMenuId != Guid.Empty)
                    {
                        newItem.SubMenuId = data.SubMenuId;
                    }
                    else if (data.ecuGroupId != Guid.Empty)
                    {
                        newItem.ECUGroupId = data.ecuGroupId;
                    }

                    newMenuList.MenuItems.Add(newItem);
                }

                // The header is inserted at index 0 after all items are added, so item positions
                // shift by one when a header is present.
                AddMenuHeader(newMenuList, MenuDisplayGroupToFetch);
            }

            return newMenuList;
        }

        private List<MenuItemData> RemoveExcludedManufacturers(List<MenuItemData> itemsList)
        {
            // This works on a copy so that rows can be removed while the original list is being
            // iterated.
            List<MenuItemData> newList = new List<MenuItemData>(itemsList);

            List<string> removeList = new List<string>();

            // When a location code is available, the exclusion list for that location is used.
            // Otherwise the reader's default list is used.
            if (!string.IsNullOrEmpty(GetCurrentLocationTwoLetterISOCode()))
            {
                removeList = ExcludedManufacturersFileReader.GetExcludedManufacturersList(GetCurrentLocationTwoLetterISOCode());
            }
            else
            {
                removeList = ExcludedManufacturersFileReader.GetExcludedManufacturersList();
            }

            // Item text is lowercased before comparison, so only lowercase entries in the
            // exclusion list can ever match.
            if (removeList.Count > 0)
            {
                foreach (MenuItemData listItem in itemsList)
                {
                    if (removeList.Contains(listItem.ItemText.Text.ToLower()))
                    {
                        newList.Remove(listItem);
                    }
                }
            }

            return newList;
        }

        protected string TranslateMenuItem(MenuItemData menuItemData)
        {
            if (TecDocMenu)
            {
                if (!string.IsNullOrEmpty(menuItemData.ItemText.Mnemonic))
                {
                    // there may be > 1 'translateable' piece in this string
                    string[] translateableParts = menuItemData.ItemText.Mnemonic.Split('#');
                    string[] rawParts = menuItemData.ItemText.Text.Split('#');

                    // The two splits must have the same number of parts. Otherwise the position
                    // pairing would be meaningless, so this throws instead.
                    if (rawParts.Length != translateableParts.Length)
                    {
                        throw new IndexOutOfRangeException("Mnemonic/Defaut text counts differ in MenuManager.TranslateMenuItem.");
                    }
                    else
                    {
                        StringBuilder outStringBuilder = new StringBuilder(LanguageManager.Instance.GetString(translateableParts[0],
                                                                                                                rawParts[0],
                                                                                                                false));
                        for (int i = 1; i != translateableParts.Length; i++)
                        {
                            outStringBuilder.Append("#" + LanguageManager.Instance.GetString(translateableParts[i],
                                                                                                rawParts[i],
                                                                                                false));
                        }

                        return outStringBuilder.ToString();
                    }
                }
                else
                {
                    return LanguageManager.Instance.GetString(menuItemData.ItemText.Mnemonic,
                                                                menuItemData.ItemText.Text,
                                                                false);
                }
            }
            else
            {
                return LanguageManager.Instance.GetString(menuItemData.ItemText.Mnemonic,
                                                            menuItemData.ItemText.Text,
                                                            false);
            }
        }

        /// <summary>
        /// Description:
        /// Is called when the user wants to go back one level in the menu. All the relevant histories
        /// are staight updated and a new menu item drawn. The ECUid, and menu item name must be updated
        /// and added to lists as the following code waits for the user to select another item
        /// </summary>
        public virtual void MenuUpSelected()
        {
            // reset the variables that are used to identify the type of ecu/cable/mode we want
            // as we are trying to request a new configuration type as we have gone up the menu structure
            _selectedEcuId = Guid.Empty;

            try
            {
                if (_menuStack.Count > 0)
                {
                    // The type of the level now displayed is recorded after the pop.
                    _menuStack.Pop();

                    MenuList currentMenuList = _menuStack.Peek();
                    _menuListType = currentMenuList.TypeOfMenuItem;
                }

                // The last selection is dropped so the selection list stays one entry per level
                // descended. Any exception here is caught and ignored, so the call never throws.
                _selectedItemsList.RemoveAt(_selectedItemsList.Count - 1);
            }
            catch
            {
            }
        }

        public void AddHistoryItem()
        {
            // Snapshots the current path of selected items into the history.
            historyManager.AddHistoryItem(SelectedItemsList);
        }

        /// <summary>
        /// Any overriding functionality will depend on the user interface being used
        /// and the shared controls that are being used within that user interface
        /// </summary>
        /// <param name="selectedMenuItem"> the selected menu item, so components of this object can 'drive' the menu system </param>
        public virtual void MenuDownSelected(MenuItem3G selectedMenuItem)
        {
            // set the variables that are used to request the hardware & firmware for a particular menu ecu
            if (selectedMenuItem.IsEndPoint)
            {
                _selectedEcuId = selectedMenuItem.ECUId;
                _selectedECUName = LanguageManager.Instance.GetString(selectedMenuItem.ECUMnemonic, selectedMenuItem.ECUName, false);
                _selectedECUName = selectedMenuItem.ECUName;
                _selectedECUMnemonic = selectedMenuItem.ECUMnemonic;
                return;
            }
            else
            {
                // A revisited item reuses the list cached on it below, without querying the
                // database again. An ECU level is not cached, because SubMenuList is only set for
                // sub menus.
                if (selectedMenuItem.VisitedAlready)
                {
                    AddMenuLevel(selectedMenuItem.SubMenuList);
                }
                else
                {
                    if (selectedMenuItem.HasSubMenuList)
                    {
                        MenuData newMenuData = database.GetMenuInfo(selectedMenuItem.SubMenuId);

                        List<MenuItemData> resultCollection;

                        MenuList newMenuList = new MenuList();

                        if (database.TecDocMenu)
                        {
                            // TecDoc sub menus are fetched by display group, using the per-level
                            // configuration to decide which columns belong to that group.
                            resultCollection = database.GetGroupMenuItems(selectedMenuItem.SubMenuId, MenuDisplayGroupToFetch, TecDocMenuLevelConfig);

                            newMenuList.MenuListMnemonic = "DisplayGroup_" + this.MenuDisplayGroupToFetch.ToString();
                        }
                        else
                        {
                            resultCollection = database.GetMenuItems(selectedMenuItem.SubMenuId);
                        }

                        newMenuList.MenuItems = new List<MenuItem3G>();

                        // Sub menu levels are typed MANUFACTURER as well. AutoSelectMenu depends
                        // on this to keep descending through them.
                        newMenuList.TypeOfMenuItem = MenuListType.MANUFACTURER;
                        newMenuList.MenuListText = LanguageManager.Instance.GetString(newMenuData.TitleText.Mnemonic, newMenuData.TitleText.Text, false);
                        newMenuList.MenuListGuid = newMenuData.Id;

                        foreach (MenuItemData data in resultCollection)
                        {
                            MenuItem3G newItem = new MenuItem3G();
                            newItem.DataSource = this.datasource;

                            newItem.MenuItemId = data.Id;
                            newItem.MenuItemMnemonic = data.Mnemonic;
                            // Unlike the manufacturer list, names here go through
                            // TranslateMenuItem, so TecDoc column text is translated part by part.
                            newItem.MenuItemName = TranslateMenuItem(data);
                            newItem.MenuItemDisplayOrder = data.DisplayOrder;
                            newItem.SubMenuId = data.SubMenuId;
                            newItem.ECUGroupId = data.ecuGroupId;

                            newMenuList.MenuItems.Add(newItem);
                        }

                        AddMenuHeader(newMenuList, this.MenuDisplayGroupToFetch);

                        AddMenuLevel(newMenuList);
                        // Caching the built list on the item is what lets the VisitedAlready
                        // branch skip the database next time.
                        selectedMenuItem.SubMenuList = newMenuList;

                    }
                    else if (selectedMenuItem.HasSubECUList)
                    {
                        // An ECU group becomes a level of end-point items. Selecting one of them
                        // then fills the selected ECU fields.
                        List<ECUData> resultCollection = database.GetECUSFromGroupId(selectedMenuItem.ECUGroupId);

                        MenuList newMenuList = new MenuList();
                        newMenuList.TypeOfMenuItem = MenuListType.ECU;

                        newMenuList.MenuItems = new List<MenuItem3G>();

                        foreach (ECUData data in resultCollection)
                        {
                            MenuItem3G newItem = new MenuItem3G();
                            newItem.DataSource = this.datasource;
                            newItem.IsEndPoint = true;
                            newItem.ECUName = LanguageManager.Instance.GetString(data.NameText.Mnemonic,data.NameText.Text,false);
                            newItem.ECUId = data.Id;
                            newItem.ECUMnemonic = data.Mnemonic;

                            newMenuList.MenuItems.Add(newItem);
                        }

                        // With no ECUs the list stays empty and AddMenuHeader adds nothing, so an
                        // empty group opens as an empty level.
                        AddMenuHeader(newMenuList, this.MenuDisplayGroupToFetch);

                        AddMenuLevel(newMenuList);
                    }
                }

            }

            // Every non-end-point selection is added, even one with neither a sub menu nor an ECU
            // group, which pushes no level.
            _selectedItemsList.Add(selectedMenuItem);

        }

        public bool AutoSelectMenu(List<string> selectionMnemonics)
        {
            bool bRetVal = true;

            MenuList currentList = null;
            // Automatic selection only starts from the top level, with just the manufacturer list
            // on the stack. At any other depth it returns false and changes nothing.
            if (this._menuStack.Count == 1)
            {
                foreach (string oneMnemonic in selectionMnemonics)
                {
                    // Each mnemonic is matched against whatever level the previous match pushed.
                    // So the list must give one mnemonic per level, in path order.
                    currentList = this.GetTopOfStack();
                    // It stops with false on reaching a level that is not MANUFACTURER typed, for
                    // example an ECU list. Selections already made are kept.
                    if (currentList.TypeOfMenuItem == MenuListType.MANUFACTURER)
                    {
                        bool bFound = false;
                        foreach (MenuItem3G menuSelectionItem in currentList.MenuItems)
                        {
                            if (menuSelectionItem.MenuItemMnemonic == oneMnemonic)
                            {
                                this.MenuDownSelected(menuSelectionItem);
                                bFound = true;
                            }
                        }

                        if (!bFound)
                        {
                            bRetVal = false;
                            break;
                        }
                    }
                    else
                    {
                        bRetVal = false;
                        break;
                    }
                } // foreach
            }
            else
            {
                bRetVal = false;
            }

            return bRetVal;
        }

        public List<TecDocMenuConfigData> GetMenuLevelConfig()
        {
            List<TecDocMenuConfigData> menuLevels = new List<TecDocMenuConfigData>();

            if (database.TecDocMenu)
            {
                MenuConfiguration config = MenuConfiguration.GetConfig();

                if (config != null)
                {
                    // Levels are looked up by number from 1 up to the count, so the configuration
                    // is expected to number its levels consecutively from 1.
                    for (int i = 1; i <= config.MenuLevels.Count; i++)
                    {
                        MenuLevelConfig currentLevelConfig = null;

                        foreach (MenuLevelConfig menuLevel in config.MenuLevels)
                        {
                            if (menuLevel.Level == i)
                            {
                                currentLevelConfig = menuLevel;
                                break;
                            }
                        }
                        TecDocMenuConfigData tecDocMenuConfigData = new TecDocMenuConfigData();
                        tecDocMenuConfigData.DisplayGroup = currentLevelConfig.DisplayGroup;
                        tecDocMenuConfigData.Visible = currentLevelConfig.Visible;
                        tecDocMenuConfigData.HeaderMnemonic = currentLevelConfig.HeaderMnemonic;
                        tecDocMenuConfigData.Level = currentLevelConfig.Level;
                        // Header text is resolved once here and stored alongside the mnemonic.
                        tecDocMenuConfigData.HeaderText = LanguageManager.Instance.GetString(tecDocMenuConfigData.HeaderMnemonic);
                        menuLevels.Add(tecDocMenuConfigData);
                    }
                }
            }

            return menuLevels;
        }

        /// <summary>
        /// Joins the headers of every visible level in the group. For example, visible "Make" and
        /// "Model" in group 2 give "Make", then the delimiter, then "Model".
        /// </summary>
        public string GetMenuHeaderText(int displayGroup, List<TecDocMenuConfigData> menuLevels)
        {
            string headerText = string.Empty;

            // iterate through the levels ..
            foreach (TecDocMenuConfigData menuLevelConfig in menuLevels)
            {
                // .. only add visible menu levels that correspond to the displayGroup ..
                // .. that are being fetched to the caption
                if (menuLevelConfig.DisplayGroup == displayGroup &&
                    menuLevelConfig.Visible)
                {
                    // append a delimiter if there is already some caption text
                    if (headerText != string.Empty)
                    {
                        headerText += database.TecDocMenuColumnDelimiter;
                    }

                    headerText += LanguageManager.Instance.GetString(menuLevelConfig.HeaderMnemonic);


                }
            }

            return headerText;
        }

        /// <summary>
        /// Adds a 'header' menu line to the provided MenuList 
        /// if TecDoc menu system is in use and the menu list has 
        /// entries to display. TecDoc menus are displayed in columns for each
        /// menu level.
        /// </summary>
        /// <param name="newMenuList"></param>
        protected void AddMenuHeader(MenuList newMenuList, int menuDisplayGroupToFetch)
        {
            // must be > 0 to stop a header appearing when we attempt
            // to 'open' an empty ECU group menu item
            if (newMenuList.MenuItems.Count > 0)
            {
                if (database.TecDocMenu)
                {
                    string headerText = string.Empty;

                    headerText = GetMenuHeaderText(menuDisplayGroupToFetch, TecDocMenuLevelConfig);

                    // No header row is added when no visible level belongs to the group.
                    if (!string.IsNullOrEmpty(headerText))
                    {
                        MenuItem3G headerMenuItem = new MenuItem3G();
                        headerMenuItem.MenuItemName = headerText;
                        headerMenuItem.MenuItemId = Guid.NewGuid();
                        headerMenuItem.HeaderItem = true;
                        newMenuList.MenuItems.Insert(0, headerMenuItem);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the MenuManager VehicleSelection menus ready for automatic navigation and selection of an ECU target
        /// for the selected K-Type number (vehicle type).
        /// This method uses parent/child relationship meta data to completely unroll
        /// the parent menus that relate to the vehicle type of interest
        /// 
        /// When the method completes, the MenuManager menus and 'parameters' will be 'as-if' the user had
        /// selected Application >> Major Manufacturer >> Vehicle Class >> Vehicle Make >> Vehicle Derivative on the MainMenuForm.
        /// This information is then able to be used to automatically 'drive' the ECU selection.
        /// </summary>
        /// <param name="kTypNr"></param>
        public Errors.Error GetMenuItemsForTheKTypNr(string kTypNr)
        {
            Errors.Error error = null;
            try
            {
                // Acquire the stack of database menus ..
                MenuList newMenuList = new MenuList();
                newMenuList.TypeOfMenuItem = MenuListType.MANUFACTURER;

                // Display groups are counted from 1 as each rebuilt level is pushed, matching what
                // MenuDisplayGroupToFetch would give during manual navigation.
                int currentDisplayGroup = 1;

                MenuData menuData = database.GetTopLevelList();

                if (menuData != null)
                {
                    newMenuList.MenuListText = LanguageManager.Instance.GetString(menuData.TitleText.Mnemonic, menuData.TitleText.Text, false);
                    newMenuList.MenuListGuid = menuData.Id;

                    Stack<List<MenuItemData>> resultsCollections = null;

                    newMenuList.MenuItems = new List<MenuItem3G>();

                    if (TecDocMenu)
                    {
                        // TecDoc searches by type number metadata and asks for results in display
                        // group 3, together with every parent menu up to the top.
                        resultsCollections = database.GetGroupMenuItemsAndAllParentMenuItems(new KeyValuePair<string, string>(METADATA_KEY_KTYPNR, kTypNr), KTYPNR_SEARCH_RESULTS_DISPLAY_GROUP, TecDocMenuLevelConfig);
                    }
                    else
                    {
                        resultsCollections = database.GetMenuItemsAndAllParentMenuItems(new KeyValuePair<string, string>(METADATA_KEY_KTYPNR, kTypNr));
                    }

                    // We have a stack containing a collection of menus that are the (saved) iterations of the CurrentMenuItems that were
                    // generated when the user had 'Manual' driven the menus and ECU selection system.
                    // So, we need to now 'drive' these menus 'as-if' the user had driven them.
                    if (resultsCollections.Count > 0)
                    {
                        // The reset clears selections and the ECU id, but it also pushes the top
                        // level list. The stack is then emptied so it can be rebuilt entirely from
                        // the search results.
                        this.ResetMenuSystem();

                        this._menuStack.Clear();

                        while (resultsCollections.Count > 0)
                        {
                            // We want to 'trick' the code so that we populate the top-level/'Manufacturers' menu as well ..
                            foreach (MenuItemData resultsCollection in resultsCollections.Pop())
                            {
                                MenuItem3G newItem = new MenuItem3G();
                                newItem.DataSource = this.datasource;

                                newItem.IsEndPoint = false;
                                newItem.MenuItemName = resultsCollection.ItemText.Text;
                                newItem.MenuItemMnemonic = resultsCollection.Mnemonic;
                                newItem.MenuItemDisplayOrder = resultsCollection.DisplayOrder;
                                newItem.MenuItemId = resultsCollection.Id;

                                if (resultsCollection.SubMenuId != Guid.Empty)
                                {
                                    newItem.SubMenuId = resultsCollection.SubMenuId;
                                }
                                else if (resultsCollection.ecuGroupId != Guid.Empty)
                                {
                                    newItem.ECUGroupId = resultsCollection.ecuGroupId;
                                }

                                newMenuList.MenuItems.Add(newItem);

                                // Items on every level except the last are added to the selected
                                // items as if the user had picked them. The next level's title
                                // comes from the sub menu of the last item added.
                                if (resultsCollections.Count >= 1)
                                {
                                    // We've got menu items to 'drive', so we need to add them to the SelectedItemsList as well
                                    // don't do this for the last menu as it is driven by MenuDownSelected below.
                                    this._selectedItemsList.Add(newItem);

                                    // fetch the next level MenuData so that the next menu level can be given its title
                                    menuData = database.GetMenuInfo(newItem.SubMenuId);
                                }
                            }

                            // add a header row onto each menu that we drive through
                            AddMenuHeader(newMenuList, currentDisplayGroup++);

                            // Each rebuilt level is pushed directly, so no selected item gets
                            // SubMenuList or VisitedAlready set along the way.
                            this._menuStack.Push(newMenuList);

                            if (resultsCollections.Count <= 0)
                            {
                                // check for TecDoc 3 column menu system to pull of second col menu item ..
                                if (TecDocMenu && newMenuList.MenuItems.Count == 2)
                                {
                                    this.MenuDownSelected(newMenuList.MenuItems[1]);
                                }
                                // .. otherwise standard menu system, just pull off the single/first/only menu item ..
                                else if (newMenuList.MenuItems.Count == 1)
                                {
                                    this.MenuDownSelected(newMenuList.MenuItems[0]);
                                }

                                // .. and the while loop ends here, having driven to the very last menu in the chain
                            }
                            else
                            {
                                // we're back through the while loop again to pull off the next list of MenuItemDatas ..

                                // We need to start a new MenuList and set some values as they're not already present ..
                                newMenuList = new MenuList();
                                newMenuList.MenuListText = LanguageManager.Instance.GetString(menuData.TitleText.Mnemonic, menuData.TitleText.Text, false);
                                newMenuList.MenuListGuid = menuData.Id;

                                newMenuList.MenuItems = new List<MenuItem3G>();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null search result, is turned into an error. A null
                // return means success.
                error = new Errors.Error(ex, Errors.ErrorLevel.ERROR_CONFIRM,
                                            Errors.ErrorNumberType.UNEXPECTED_EXCEPTION,
                                            "Exception in GetMenuItemsForTheKTypNr().", "");
            }

            return error;
        }

        #endregion

        #region Private Fields

        HistoryManager historyManager = new HistoryManager();

        /// <summary>
        /// Member for the property SelectedEcuId
        /// </summary>
        protected Guid _selectedEcuId = Guid.Empty;

        protected IDBData database;
        protected Stack<MenuList> _menuStack;

        /// <summary>
        /// Member for the property Datasource
        /// </summary>
        protected MenuDataSource datasource = MenuDataSource.QUALDB;

        protected string _selectedECUName;
        protected string _selectedECUMnemonic;
        protected List<MenuItem3G> _selectedItemsList;
        protected MenuList _topLevelList;
        protected List<TecDocMenuConfigData> _tecDocMenuLevelConfig;
        protected List<string> cableList;
        protected MenuListType _menuListType; 
        /// <summary>
        /// Metadata key used to find menus by catalogue type number.
        /// </summary>
        private const string METADATA_KEY_KTYPNR = "KTypNr";
        /// <summary>
        /// Display group in which type number search results are requested from the TecDoc menus.
        /// </summary>
        private const int KTYPNR_SEARCH_RESULTS_DISPLAY_GROUP = 3;
        #endregion
    }
}
