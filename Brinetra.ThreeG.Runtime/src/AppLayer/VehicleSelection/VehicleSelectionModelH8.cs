/*
 * Drives vehicle selection in two modes: browsing a menu database and driving a scan tool's own
 * menus. In database mode, each chosen item is checked for jump metadata, and a found jump hands
 * control to the scan tool through HandleMenuJump, which switches to scan-tool mode. When the scan
 * tool is not running or cannot jump yet, the jump ids are stored as pending and replayed later
 * from VCIConnected, Instance__unwoundToTopLevelMenu or RequestLanguage. Events from the shared
 * H8Model singleton update ECU state and release the language waits. Cable, connector and path
 * data are refreshed after each navigation step and passed on through events and the hub.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Threading;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    /// <summary>
    /// Holds the current menu mode, the pending jump ids and the cable and connector lists, and
    /// pushes each change to listeners and the hub.
    /// </summary>
    public class VehicleSelectionModelH8 : AppLayerModelBaseH8, IVehicleSelectionModel
    {
        
        /// <summary>
        /// Mirrors the scan tool's ECU selection; it is set and cleared only by the ecuSelected and
        /// ecuDeselected handlers.
        /// </summary>
        private bool _ecuSelected;
        private MenuManager _menuManager;
        protected bool _autoStopCommsOnECUDeselected;
        private bool _initialised;
        /// <summary>
        /// True while a menu jump waits for the VCI to connect, for the scan tool to reach its top
        /// level, or for language setup to finish; the two pending ids below hold the jump to
        /// replay.
        /// </summary>
        private bool _menuSelectionPending;
        /// <summary>
        /// Manufacturer id taken from the last chosen database item. It is used once by an EOBD
        /// jump at the top level and then set back to 0.
        /// </summary>
        private int _manufacturerID;
        private int _pendingManufacturerID;
        private int _pendingApplicationID;
        /// <summary>
        /// True while a new scan-tool menu is being held back by the settle timer; see
        /// HandleNewMenu.
        /// </summary>
        private bool _menuWaiting;
        /// <summary>
        /// When set, the next pending VCI connect starts language configuration instead of
        /// replaying the jump.
        /// </summary>
        private bool _enableStartLanguageConfiguration;
        private Timer _menuWaitingTimer;
        private TimerCallback _menuWaitingCallbackDelegate;
        private bool _connectorDataRequired;
        private bool _cableDataRequired;
        protected bool _includeEcuNameInMenuPath;

        public VehicleSelectionModelH8()
        {
            _menuWaitingCallbackDelegate = new TimerCallback(MenuWaitingCallback);
            // The due time of -1 creates the timer stopped; HandleNewMenu starts it and every exit
            // path stops it again. MENU_WAIT has its field initializer value here because
            // initializers run before the constructor body.
            _menuWaitingTimer = new Timer(_menuWaitingCallbackDelegate, null, -1, MENU_WAIT);

            // Replaces the empty dictionary from the field initializer; GetCableData keeps only
            // cables whose part number appears here.
            _cableMappings = CableMappingFileReader.GetCableMappings();

            DataAccess.DBData mdbi = H8MenuDataAccess.H8MenuDBData.Instance;

            // initialise the menu manager
            this._menuManager = new MenuManager();
            this._menuManager.Database = mdbi;
            this._menuManager.Datasource = MenuDataSource.H8;

            // Subscribes to the shared scan-tool model so that unwinds, ECU changes and language
            // replies reach this instance.
            H8Model.Instance._unwoundToTopLevelMenu += new EventHandler<EventArgs>(Instance__unwoundToTopLevelMenu);
            H8Model.Instance._ecuSelected += new EventHandler<EventArgs>(Instance__ecuSelected);
            H8Model.Instance._ecuDeselected += new EventHandler<EventArgs>(Instance__ecuDeselected);
            H8Model.Instance._languageSupportReceived += new EventHandler<LanguageSupportEventArgs>(Instance__languageSupportReceived);
            H8Model.Instance._languageChanged += new EventHandler<EventArgs>(Instance__languageChanged);
        }

        #region Public Events

        public event EventHandler<EventArgs> EcuDeselected;

        public event EventHandler<EventArgs> EcuSelected;

        public event EventHandler<EventArgs> CablesUpdated;

        public event EventHandler<EventArgs> ConnectorLocationsUpdated;

        public event EventHandler<EventArgs> _menuStateChanged;

        public event EventHandler<FeedbackEventLanguageConfig> _requestLanguageConfiguration;

        public event EventHandler<FeedbackEventLanguageConfig> _startLanguageConfiguration;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns to the database root: clears the path, resets the menu manager, empties the
        /// cable and connector lists, and tells listeners and the hub before the base reset runs.
        /// Any exception is returned as an Error instead of thrown.
        /// </summary>
        protected override Error Reset()
        {
            Error err = null;

            try
            {
                _currentMenuType = MenuType.Database;
                _menuPath.Clear();
                _menuManager.ResetMenuSystem();
                _menuWaiting = false;

                ResetCableData();

                ResetConnectorLocationData();

                RaiseListReceived(this._menuManager.CurrentMenuItems);

                UpdateHubVehicleSelectionPath();

                err = base.Reset();
            }
            catch (Exception e)
            {
                err = new Error(e, ErrorLevel.Error, ErrorNumberType.VehicleSelectionModelReset, "Exception in Reset().");
            }

            return err;
        }

        /// <summary>
        /// The scan-tool vehicle selection is set up again on every activation, but the menu
        /// manager is initialised only the first time.
        /// </summary>
        protected override void ActivateModel(bool activate)
        {
            if (activate)
            {
                H8Model.Instance.VehicleSelectionInitialise();
                if (!_initialised)
                {
                    this.Initialise();
                }
            }
        }

        /// <summary>
        /// Raises an event only when it has subscribers, so callers need no null check.
        /// </summary>
        private void Fire<TEventArgs>(EventHandler<TEventArgs> theEvent, object sender, TEventArgs eventArgs) where TEventArgs : EventArgs
        {
            var handler = theEvent;
            if (handler != null) handler(sender, eventArgs);
        }

        /// <summary>
        /// A connect with a pending selection either starts language configuration or replays the
        /// stored jump. In the language case _menuSelectionPending stays true; RequestLanguage
        /// later clears it and makes the jump.
        /// </summary>
        protected override void VCIConnected()
        {
            base.VCIConnected();

            if (_menuSelectionPending)
            {
                if (_enableStartLanguageConfiguration)
                {
                    // Model updates stay off until the language flow sets CanUpdateModel back to
                    // true.
                    H8Model.Instance.CanUpdateModel = false;
                    H8Model.Instance.OmiScanDeviceInformationInitialise();
                    this.Fire<FeedbackEventLanguageConfig>(_startLanguageConfiguration, this, new FeedbackEventLanguageConfig());
                    _enableStartLanguageConfiguration = false;
                }
                else
                {
                    _menuSelectionPending = false;
                    HandleMenuJump(_pendingApplicationID, _pendingManufacturerID);
                }
            }
        }

        protected override bool CheckModelAvailable()
        {
            return true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The VCI is stopped first, and the menu reset happens only when that stop returns no
        /// error.
        /// </summary>
        public Error MenuReset()
        {
            Error err = null;

            err = StopVCI();

            if (err == null)
            {
                err = Reset();
            }

            return err;
        }

        #endregion

        #region IDataTransferControl Members

        /// <summary>
        /// The instance behind this list is replaced by GetConnectorLocationData, so callers should
        /// read the property again after ConnectorLocationsUpdated instead of keeping an earlier
        /// reference.
        /// </summary>
        private List<ConnectorLocationItem> _connectorLocationItemList = new List<ConnectorLocationItem>();
        public List<ConnectorLocationItem> ConnectorLocationItemList
        {
            get
            {
                return this._connectorLocationItemList;
            }
        }

        private List<CableItem> _cableItemList = new List<CableItem>();
        public List<CableItem> CableItemList
        {
            get
            {
                return this._cableItemList;
            }
        }

        public List<Stack<MenuItem3G>> HistoryList
        {
            get
            {
                return this._menuManager.HistoryList;
            }
        }

        /// <summary>
        /// Database menus can always go down; in scan-tool mode the scan tool decides.
        /// </summary>
        public bool CanGoDown
        {
            get
            {
                bool ret = true;

                if (this._currentMenuType == MenuType.Database)
                {
                    ret = true;
                }
                else
                {
                    ret = H8Model.Instance.VehicleMenuCanGoForward;
                }

                return ret;
            }
       }

        public bool CableDataRequired
        {
            get
            {
                return _cableDataRequired;
            }
            set
            {
                _cableDataRequired = value;
            }
        }

        public bool ConnectorDataRequired
        {
            get
            {
                return _connectorDataRequired;
            }
            set
            {
                _connectorDataRequired = value;
            }
        }

        /// <summary>
        /// In database mode, going up needs at least one selected item; for example, at the root
        /// with no selections this returns false.
        /// </summary>
        public bool CanGoUp
        {
            get
            {
                bool ret = true;

                if (this._currentMenuType == MenuType.Database)
                {
                    ret = (this._menuManager.SelectedItemsList != null && this._menuManager.SelectedItemsList.Count > 0);
                }
                else
                {
                    ret = H8Model.Instance.VehicleMenuCanGoBack;
                }

                return ret;
            }
        }


        public bool CanResetMenu
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Handles one chosen item. In scan-tool mode the item goes to the scan tool. In database
        /// mode it descends the menu, refreshes cable and connector data, looks for jump data on
        /// the item and then on the selected ECU, and updates the hub path and KTypNr. Errors are
        /// caught and returned.
        /// </summary>
        public Error MenuItemSelected(MenuItem3G menuItem)
        {
            Error err = null;

            try
            {
                int menuJumpId = 0;
                int manufacturerId = 0;

                // If in the OmiScan mode deselect item only if it is not top level
                if ((this._currentMenuType == MenuType.OmiScan) && (menuItem.MenuItemId != Guid.Empty || menuItem.ECUId != Guid.Empty))
                {
                    // DeselectMenuItem sets the mode back to Database, so an item with a database
                    // menu or ECU id goes on to the database branch below; only items whose ids
                    // are both empty reach the scan tool.
                    DeselectMenuItem();
                }

                if (this._currentMenuType == MenuType.OmiScan) 
                {
                    H8Model.Instance.OmiScanListItemSelect(menuItem.MenuItemName);
                }
                else
                {
                    // Handle Database Item selection
                    this._menuManager.MenuDownSelected(menuItem);

                    // Only explicitly chosen items are added to _menuPath; levels skipped by the
                    // auto-select loop below are not.
                    this._menuPath.Add(menuItem);

                    if (_cableDataRequired)
                    {
                        GetCableData();
                    }

                    if (_connectorDataRequired)
                    {
                        GetConnectorLocationData();
                    }

                    // Reads the metadata of the newest selected item, which is the one
                    // MenuDownSelected just added.
                    List<KeyValuePair<string, string>> metaData = H8MenuDataAccess.H8MenuDBData.Instance.GetMenuItemMetadata(this._menuManager.SelectedItemsList[this._menuManager.SelectedItemsList.Count - 1].MenuItemId);

                    int prevManufacturerID = 0;
                    
                    GetManufacturerID(metaData, out prevManufacturerID);

                    // When the key is missing, prevManufacturerID stays 0, which is not 0xFF, so
                    // _manufacturerID is overwritten with 0.
                    if (prevManufacturerID != 0xFF)
                    {
                        _manufacturerID = prevManufacturerID; // may be needed later on
                    }

                    // A jump needs both the manufacturer key and the application key; with only
                    // the manufacturer key, the method returns false and the code falls through to
                    // the ECU check.
                    if (GetMenuJumpData(metaData, out menuJumpId, out manufacturerId))
                    {
                        HandleMenuJump(menuJumpId, manufacturerId);
                    }
                    else
                    {
                        // Try auto selecting the lowest item
                        if (_autoSelectSingleMenuItems)
                        {
                            // Skips straight through levels that offer a single non-endpoint item
                            // named "other" (case and surrounding spaces ignored), but only at
                            // depths 2 to 4. For example, with two selections and one child "Other
                            // ", it descends once, then checks the new level again.
                            while (this._menuManager.CurrentMenuItems.Count == 1 && !this._menuManager.CurrentMenuItems[0].IsEndPoint 
                                && this._menuManager.SelectedItemsList.Count > 1 && this._menuManager.SelectedItemsList.Count < 5 
                                && this._menuManager.CurrentMenuItems[0].MenuItemName.ToLower().Trim() == "other")
                            {
                                this._menuManager.MenuDownSelected(this._menuManager.CurrentMenuItems[0]);
                            }
                        }

                        // Now check for ECU data:
                        Guid ecuGroupId = this._menuManager.SelectedItemsList[this._menuManager.SelectedItemsList.Count - 1].ECUGroupId;
                        List<KeyValuePair<string, string>> ecuMetaData = H8MenuDataAccess.H8MenuDBData.Instance.GetEcuMetadata(this._menuManager.SelectedEcuId, ecuGroupId);

                        // The return value is not used here; when the ECU metadata has no keys,
                        // both ids stay 0 and are still passed to HandleMenuJump if an ECU is
                        // selected.
                        GetMenuJumpData(ecuMetaData, out menuJumpId, out manufacturerId);
                        if (_menuManager.SelectedEcuId != Guid.Empty)
                        {
                            HandleMenuJump(menuJumpId, manufacturerId);
                        }
                        else
                        {
                            // With no ECU selected the user is still browsing, so the new database
                            // level is shown.
                            RaiseListReceived(this._menuManager.CurrentMenuItems);
                        }
                    }

                    UpdateHubVehicleSelectionPath();

                    int kTypeNr = 0;

                    // A missing or unparsable KTypNr gives 0, and 0 is never sent to the hub.
                    GetKTypNr(metaData, out kTypeNr);

                    if (kTypeNr != 0)
                    {
                        UpdateHubKTypNr(kTypeNr);
                    }

                }
            }
            catch (Exception e)
            {
                err = new Error(e, ErrorLevel.Error, ErrorNumberType.VehicleSelection, "Exception in MenuItemSelected().");
            }

            return err;
        }

        /// <summary>
        /// Rebuilds a saved path: resets, then selects each item in the stack's enumeration order,
        /// which is top first. The returned error comes only from the reset or from an exception;
        /// the result of each selection is not checked.
        /// </summary>
        public Error MenuItemSelected(Stack<MenuItem3G> menuItems)
        {
            Error err = null;

            try
            {
                err = this.Reset();
                if (err == null)
                {
                    foreach (MenuItem3G menuItem in menuItems)
                    {
                        this.MenuItemSelected(menuItem);
                    }
                }
            }
            catch (Exception e)
            {
                err = new Error(e, ErrorLevel.Error, ErrorNumberType.VehicleSelection, "Exception in MenuItemSelected().");
            }

            return err;
        }

        /// <summary>
        /// In scan-tool mode, going up leaves the scan tool and returns to the database menu. In
        /// database mode it pops one level and then keeps rising past levels that hold only an
        /// "other" item, mirroring the descent in MenuItemSelected.
        /// </summary>
        public override Error MenuUpSelected()
        {
            Error err = null;

            try
            {
                if (this._currentMenuType == MenuType.OmiScan)
                {
                    DeselectMenuItem();
                }
                else
                {
                    if (_menuPath.Count > 0)
                    {
                        _menuPath.RemoveAt(_menuPath.Count - 1);
                    }
                    this._menuManager.MenuUpSelected();
                    
                    // Try auto selecting the lowest item
                    if (_autoSelectSingleMenuItems)
                    {
                        // CanGoUp stops the loop at the root; the depth limit of 2 to 4 matches
                        // the descent loop, so an auto-descended "other" level is undone too.
                        while (this._menuManager.CurrentMenuItems.Count == 1 && this.CanGoUp
                            && this._menuManager.SelectedItemsList.Count > 1 && this._menuManager.SelectedItemsList.Count < 5 
                            && this._menuManager.CurrentMenuItems[0].MenuItemName.ToLower().Trim() == "other")
                        {
                            // go up one more level
                            this._menuManager.MenuUpSelected();
                        }
                    }
                }

                UpdateHubVehicleSelectionPath();

                if (_cableDataRequired)
                {
                    GetCableData();
                }

                if (_connectorDataRequired)
                {
                    GetConnectorLocationData();
                }

                RaiseListReceived(this._menuManager.CurrentMenuItems);
            }
            catch (Exception e)
            {
                err = new Error(e, ErrorLevel.Error, ErrorNumberType.VehicleSelection, "Exception in MenuUpSelected().");
            }

            return err;
        }

        #endregion responses
        /// <summary>
        /// A "Yes" answer to a failed VCI connect retries the reset, and "No" backs out of the item
        /// that needed the VCI. Any other feedback goes to the base class.
        /// </summary>
        public override Error ResponseSelected(String feedbackIdentifier, FeedbackEventResponse response)
        {
            Error err = null;

            if (feedbackIdentifier == FEEDBACKIDENT_VCICONNECTFAILED)
            {
                {
                    if (response.ResponseType == FeedbackEventResponseType.Yes)
                    {
                        err = ResetVCI();
                    }
                    else if (response.ResponseType == FeedbackEventResponseType.No)
                    {
                        DeselectMenuItem();
                        RaiseListReceived(this._menuManager.CurrentMenuItems);
                    }
                }
            }
            else
            {
                err = base.ResponseSelected(feedbackIdentifier, response);
            }

            return err;
        }

        /// <summary>
        /// In scan-tool mode the first new-menu notice only starts the settle timer; either a
        /// second notice during the wait or MenuWaitingCallback delivers the list. In database mode
        /// the list is passed on at once.
        /// </summary>
        protected override void HandleNewMenu(List<string> menuItems)
        {
            if (this._currentMenuType == MenuType.OmiScan && !this._menuWaiting)
            {
                _menuWaiting = true;
                ResetTimer(MENU_WAIT, MENU_WAIT);
                return;
            }

            _menuWaiting = false;
            HandleNewList(menuItems);
        }

        /// <summary>
        /// A dialog cancels a held-back menu so that the list does not appear after the dialog.
        /// </summary>
        protected override void Instance__dialogRequested(object sender, EventArgs e)
        {
            if (_menuWaiting)
            {
                _menuWaiting = false;
                ResetTimer(-1, -1);
            }

            base.Instance__dialogRequested(sender, e);
        }

        /// <summary>
        /// Runs on a thread-pool thread when the wait ends. It stops the timer so that the period
        /// does not fire again, then shows the scan tool's current list if it has one.
        /// </summary>
        private void MenuWaitingCallback(object state)
        {
            _menuWaiting = false;
            ResetTimer(-1, -1);

            if (H8Model.Instance.OmiScanList.Count > 0)
            {
                HandleNewList(H8Model.Instance.OmiScanList);
            }
        }

        /// <summary>
        /// Values of -1 stop the timer; MENU_WAIT values start it with a due time of 1000 ms.
        /// </summary>
        private void ResetTimer(int waitToStart, int timeout)
        {
            _menuWaitingTimer.Change(waitToStart, timeout);
        }
        

        #region IVehicleSelectionModel Members

        public bool AutoSelectSingleMenuItems
        {
            get
            {
                return _autoSelectSingleMenuItems;
            }
            set
            {
                _autoSelectSingleMenuItems = value;
            }
        }

        public bool AutoSelectSingleManufacturer
        {
            get { return _autoSelectSingleManufacturer; }
            set { _autoSelectSingleManufacturer = value; }
        }

        /// <summary>
        /// Selects, level by level, the listed item whose mnemonic matches; each selection goes
        /// through MenuItemSelected, so the scan tool follows the path.
        /// </summary>
        public Error AutoSelectMenu(List<string> selectionMnemonics)
        {
            Error error = null;
            foreach (string mnemonic in selectionMnemonics)
            {
                // MenuItems reads the current menu again on each pass, so each mnemonic is looked
                // up at the level reached by the previous selection. A mnemonic that is not found
                // ends the loop with a null result.
                MenuItem3G menuItem = this.MenuItems.Find(m => m.MenuItemMnemonic == mnemonic);
                if (menuItem == null || (error = this.MenuItemSelected(menuItem)) != null)
                {
                    break;
                }
            }
            return error;
        }

        /// <summary>
        /// Writes the name of the given ECU to the hub. A failed lookup is reported as a Fatal
        /// error.
        /// </summary>
        public Error SetSelectedSystemDetails(Guid ecuId)
        {
            Error error = null;
            try
            {
                IDictionary<Brinetra.ThreeG.Utilities.Hub.HubAccessId, object> data = new Dictionary<Brinetra.ThreeG.Utilities.Hub.HubAccessId, object>();
                data.Add(Utilities.Hub.HubAccessId.SELECTED_ECU_NAME, H8MenuDataAccess.H8MenuDBData.Instance.GetECU(ecuId).NameText.Text);
                _hub.SetData(data);
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErrorNumberType.VehicleSelection, "Exception in SetSelectedSystemDetails().", "");
            }
            return error;
        }

        // As in the 3G and Composite models, a selection from the health check is not supported.
        public void SetSelectionFromHealthCheck(Guid ecuId)
        {
            throw new NotSupportedException();
        }

        public bool AutoStopCommsOnECUDeselected
        {
            get
            {
                return _autoStopCommsOnECUDeselected;
            }
            set
            {
                _autoStopCommsOnECUDeselected = value;
            }
        }

        public bool IsECUSelected
        {
            get
            {
                return _ecuSelected;
            }
        }

        public bool IncludeEcuNameInMenuPath
        {
            get
            {
                return _includeEcuNameInMenuPath;
            }
            set
            {
                _includeEcuNameInMenuPath = value;
            }
        }

        /// <summary>
        /// Takes effect at the next VCIConnected while a selection is pending.
        /// </summary>
        public void EnableStartLanguageConfiguration()
        {
            _enableStartLanguageConfiguration = true;
        }

        /// <summary>
        /// Builds "&gt; " plus the item and a space for each selected item; for example, the items
        /// Ford and Focus give "&gt; Ford &gt; Focus ". The ECU name is added in the same form only
        /// when the flag is on and an ECU is selected.
        /// </summary>
        public string MenuPath
        {
            get
            {
                string ret = "";
                foreach (MenuItem3G mi in this._menuManager.SelectedItemsList)
                {
                    ret += "> ";
                    ret += mi.ToString();
                    ret += " ";
                }

                if (_includeEcuNameInMenuPath && _menuManager.SelectedEcuId != Guid.Empty)
                {
                    ret += "> ";
                    ret += _menuManager.SelectedECUName;
                    ret += " ";
                }

                if (this._menuManager.TecDocMenu)
                {
                    // TecDoc item text contains a column delimiter, and each delimiter is replaced
                    // with a space for display.
                    ret = ret.Replace(this._menuManager.TecDocMenuColumnDelimiter, " ");
                }

                return ret;
            }
            
        }

        public List<MenuItem3G> MenuSelections
        {
            get
            {
                return this._menuManager.SelectedItemsList;
            }
        }

        public List<MenuItem3G> MenuItems
        {
            get
            {
                return this._menuManager.CurrentMenuItems;
            }
        }

        /// <summary>
        /// Model updates are turned off and the VCI is restarted, so the next connect can run the
        /// language flow.
        /// </summary>
        public Error RequestLanguageChange()
        {
            H8Model.Instance.CanUpdateModel = false;
            H8Model.Instance.VehicleSelectionInitialise();
            return ResetVCI();
        }

        /// <summary>
        /// Asks the scan tool for its languages and compares its current one with the application
        /// culture. If they differ, listeners get a configuration request saying whether the
        /// application language is supported. Otherwise, including when no reply comes within 5
        /// seconds, updates are turned back on and the pending jump is replayed.
        /// </summary>
        public Error RequestLanguage()
        {
            Error error = null;
            bool noLanguageSupportError = true;
            bool supportedLanguage = false;
            try
            {
                if (H8GetLanguageSupport())
                {
                    if (LanguageSupport.ToCutureCode(H8Model.Instance.CurrentLanguage) != LanguageManager.Instance.CurrentCulture.IetfLanguageTag)
                    {
                        noLanguageSupportError = false;
                        if (H8Model.Instance.SupportedLanguages.Contains(
                                LanguageSupport.FromCutureCode(LanguageManager.Instance.CurrentCulture.IetfLanguageTag)))
                        {
                            supportedLanguage = true;
                        }
                        this.Fire<FeedbackEventLanguageConfig>(_requestLanguageConfiguration, this, new FeedbackEventLanguageConfig(LanguageManager.Instance.CurrentLanguage, supportedLanguage));
                    }
                }

                if (noLanguageSupportError)
                {
                    H8Model.Instance.CanUpdateModel = true;
                    H8Model.Instance.VehicleSelectionInitialise();
                    _menuSelectionPending = false;
                    this.HandleMenuJump(_pendingApplicationID, _pendingManufacturerID);
                }
            }
            catch (Exception e)
            {
                error = new Error(e, ErrorLevel.Error, ErrorNumberType.VehicleSelectionLanguage, "Exception in RequestLanguage().");
            }

            return error;
        }

        /// <summary>
        /// Sets the scan tool to the application culture and waits up to 10 seconds for
        /// confirmation. Model updates are turned back on in both outcomes, and only a success goes
        /// on to restart the VCI; a failure is returned as an Error.
        /// </summary>
        public Error StartLanguage()
        {
            Error error = null;
            try
            {
                ScanToolLanguage lang = LanguageSupport.FromCutureCode(LanguageManager.Instance.CurrentCulture.IetfLanguageTag);
                if (H8SetLanguage(lang))
                {
                    H8Model.Instance.CanUpdateModel = true;
                }
                else
                {
                    H8Model.Instance.CanUpdateModel = true;
                    throw new Exception("Failed to set language on VCI");
                }

                H8Model.Instance.VehicleSelectionInitialise();
                error = ResetVCI();
            }
            catch (Exception e)
            {
                error = new Error(e, ErrorLevel.Error, ErrorNumberType.VehicleSelectionLanguage, "Exception in StartLanguage().");
            }
            return error;
        }

        /// <summary>
        /// The event is reset before the request, so only a reply to this request counts.
        /// Instance__languageSupportReceived sets the event; the call blocks for up to 5000 ms.
        /// </summary>
        private bool H8GetLanguageSupport()
        {
            _languageRead.Reset();
            if (H8Model.Instance.GetLanguageSupport())
            {
                if (_languageRead.WaitOne(5000))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Works the same way as H8GetLanguageSupport, but waits on Instance__languageChanged for
        /// up to 10000 ms.
        /// </summary>
        private bool H8SetLanguage(ScanToolLanguage language)
        {
            _languageChanged.Reset();
            if (H8Model.Instance.SetLanguage(language))
            {
                if (_languageChanged.WaitOne(10000))
                {
                    return true;
                }
            }
            return false;
        }

        public Error CleanUpSystemResources()
        {
            return null;
        }

        public Error CloseDownAllComms()
        {
            return null;
        }

        /// <summary>
        /// Loads the root menu and shows it; ActivateModel skips this once _initialised is true.
        /// </summary>
        public Error Initialise()
        {
            Error err = null;

            try
            {
                this._menuManager.Initialise();
                _initialised = true;

                RaiseListReceived(this._menuManager.CurrentMenuItems);
            }
            catch (Exception e)
            {
                err = new Error(e, ErrorLevel.Error, ErrorNumberType.VehicleSelectionInitialise, "Exception in Initialise().");
            }

            return err;
        }

        /// <summary>
        /// Clears the same state as Reset but keeps the menu manager's own state, then lets the
        /// menu manager build the menu for the given KTypNr. The error from the lookup is returned,
        /// and the result of base.Reset is not used.
        /// </summary>
        public Error SearchKTypNr(string kTypNr)
        {
            Error err = null;

            try
            {
                this._currentMenuType = MenuType.Database;
                _menuPath.Clear();
                _menuWaiting = false;
                ResetCableData();
                ResetConnectorLocationData();
                RaiseListReceived(this._menuManager.CurrentMenuItems);
                base.Reset();

                err = this._menuManager.GetMenuItemsForTheKTypNr(kTypNr);

                UpdateHubVehicleSelectionPath();

                RaiseListReceived(this._menuManager.CurrentMenuItems);
            }
            catch (Exception e)
            {
                err = new Error(e, ErrorLevel.Error, ErrorNumberType.VehicleSelectionReset, "Exception in SearchKTypNr().");
            }

            return err;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Hands a jump to the scan tool. Manufacturer id 255 is handled as an EOBD selection from
        /// the scan tool's top level, and any other id as a direct MenuJump. When neither can
        /// happen now, the ids are stored and the VCI is reset so that VCIConnected replays them
        /// later.
        /// </summary>
        private bool HandleMenuJump(int menuJumpId, int manufacturerId)
        {
            bool ret = false;

            if (_vciStatus == VCIStatus.Running)
            {
                // The mode switches to scan tool whenever the VCI is running, even if neither
                // branch below applies.
                _currentMenuType = MenuType.OmiScan;

                if (manufacturerId == 255)
                {
                    if (H8Model.Instance.AtTopLevelMenu)
                    {
                        // The remembered manufacturer is used once and then cleared; without one,
                        // 0xff is sent.
                        if (_manufacturerID != 0)
                        {
                            H8Model.Instance.SetManufactureId(_manufacturerID);
                            _manufacturerID = 0;
                        }
                        else
                        {
                            H8Model.Instance.SetManufactureId(0xff);
                        }

                        ret = true;
                        H8Model.Instance.OmiScanListItemSelect("EOBD");
                    }
                    else if (H8Model.Instance.CanReturnToTopLevelMenu)
                    {
                        // The pending ids are stored; when the scanner reports it has unwound to
                        // the top level, Instance__unwoundToTopLevelMenu replays this same jump,
                        // which then takes the AtTopLevelMenu branch.
                        ret = true;
                        // The pending ids are stored; when the scanner reports it has
                        // unwound to the top level, Instance__unwoundToTopLevelMenu replays this
                        // same jump, which then takes the AtTopLevelMenu branch.
                        _pendingManufacturerID = manufacturerId;
                        _pendingApplicationID = menuJumpId;
                        _menuSelectionPending = true;
                        H8Model.Instance.ReturnToTopLevelMenu();

                    }
                }
                else if (H8Model.Instance.VehicleMenuCanJump)
                {
                    ret = true;
                    // An application id of 10000 is sent as 0xff; any other id is passed
                    // unchanged.
                    H8Model.Instance.MenuJump(manufacturerId, (menuJumpId != 10000) ? menuJumpId : 0xff);
                }
            }

            // This is reached when the VCI is not running or the scan tool can neither jump nor
            // unwind. For example, if the VCI is stopped, the ids are stored, vehicle selection is
            // set up again, and the VCI is restarted.
            if (!ret)
            {
                _menuSelectionPending = true;
                _pendingManufacturerID = manufacturerId;
                _pendingApplicationID = menuJumpId;
                H8Model.Instance.VehicleSelectionInitialise();
                this.ResetVCI();
            }

            return true;
        }

        /// <summary>
        /// Returns true only when both the manufacturer key and the application key are present.
        /// Because TryParse sets its output to 0 on failure, an unparsable value still returns true
        /// with an id of 0. manufacturerId keeps its parsed value even when the application key is
        /// missing.
        /// </summary>
        private bool GetMenuJumpData(List<KeyValuePair<string, string>> metaData, out int menuJumpId, out int manufacturerId)
        {
            int value;
            menuJumpId = 0;
            manufacturerId = 0;

            // get manufacturer id
            if (!GetManufacturerID(metaData, out manufacturerId))
            {
                return false;
            }

            // get menu jump data
            string strValue = string.Empty;
            bool foundIt = false;
            foreach (KeyValuePair<string, string> pair in metaData)
            {
                if (pair.Key.Equals(APPLICATIONJUMPNO))
                {
                    strValue = pair.Value;
                    foundIt = true;
                    break;
                }
            }

            if (!foundIt)
            {
                return false;
            }

            Int32.TryParse(strValue, out value);
            menuJumpId = value;

            return true;
        }

        /// <summary>
        /// Uses the first pair with the manufacturer key; a present but unparsable value gives 0
        /// and still returns true.
        /// </summary>
        private bool GetManufacturerID(List<KeyValuePair<string, string>> metaData, out int manufacturerId)
        {
            int value;
            manufacturerId = 0;

            // get manufacturer id
            string strValue = string.Empty;
            bool foundIt = false;
            foreach (KeyValuePair<string, string> pair in metaData)
            {
                if (pair.Key.Equals(MANUFACTURERJUMPNO))
                {
                    strValue = pair.Value;
                    foundIt = true;
                    break;
                }
            }

            if (!foundIt)
            {
                return false;
            }

            Int32.TryParse(strValue, out value);
            manufacturerId = value;

            return true;
        }

        /// <summary>
        /// Leaves 0 when the key is missing or its value does not parse.
        /// </summary>
        private void GetKTypNr(List<KeyValuePair<string, string>> metaData, out int kTypNr)
        {
            kTypNr = 0;

            foreach (KeyValuePair<string, string> pair in metaData)
            {
                if (pair.Key.Equals(KTYPNR))
                {
                    Int32.TryParse(pair.Value, out kTypNr);
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the cable list for the newest selected item. Only cables with a mapped part
        /// number are kept; each kept cable gets the mapped number and localised descriptions, and
        /// the stored text is used when no translation exists. CablesUpdated is raised even when
        /// the list ends up empty.
        /// </summary>
        private void GetCableData()
        {
            this._cableItemList.Clear();

            if (this._menuManager.SelectedItemsList.Count > 0)
            {
                // Get the current menu item
                MenuItem3G menuItem = this._menuManager.SelectedItemsList[this._menuManager.SelectedItemsList.Count - 1];

                List<CableItem> cableItemList = H8MenuDataAccess.H8MenuDBData.Instance.GetMenuItemCableInfo(menuItem.MenuItemId);

                foreach (CableItem cableItem in cableItemList)
                {
                    if (_cableMappings.ContainsKey(cableItem.CablePartNumber))
                    {
                        cableItem.CablePartNumber = _cableMappings[cableItem.CablePartNumber];
                        cableItem.CableDescription = LanguageManager.Instance.GetString(cableItem.CableDescriptionMnemonic, cableItem.CableDescription, false);
                        cableItem.ConnectorDescription = LanguageManager.Instance.GetString(cableItem.ConnectorDescriptionMnemonic, cableItem.ConnectorDescription, false);
                        _cableItemList.Add(cableItem);
                    }
                }
                
            }

            if (CablesUpdated != null)
            {
                this.CablesUpdated(this, new EventArgs());
            }
        }

        private void GetConnectorLocationData()
        {
            this._connectorLocationItemList.Clear();

            if (this._menuManager.SelectedItemsList.Count > 0)
            {
                // Get the current menu item
                MenuItem3G menuItem = this._menuManager.SelectedItemsList[this._menuManager.SelectedItemsList.Count - 1];

                // The database result replaces the list instance instead of filling the cleared
                // one.
                _connectorLocationItemList = H8MenuDataAccess.H8MenuDBData.Instance.GetMenuItemConnectorLocationInfo(menuItem.MenuItemId);

                foreach (ConnectorLocationItem connectorLocationItem in _connectorLocationItemList)
                {
                    connectorLocationItem.ConnectorLocationDescription = LanguageManager.Instance.GetString(connectorLocationItem.ConnectorLocationDescriptionMnemonic, connectorLocationItem.ConnectorLocationDescription, false);
                }
            }

            if (ConnectorLocationsUpdated != null)
            {
                this.ConnectorLocationsUpdated(this, new EventArgs());
            }
        }

        private void ResetCableData()
        {
            this._cableItemList.Clear();

            if (CablesUpdated != null)
            {
                this.CablesUpdated(this, new EventArgs());
            }
        }

        private void ResetConnectorLocationData()
        {
            this._connectorLocationItemList.Clear();

            if (ConnectorLocationsUpdated != null)
            {
                this.ConnectorLocationsUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Leaves scan-tool mode: the VCI is stopped without checking its result, one path entry is
        /// removed, and the screen returns to database mode.
        /// </summary>
        private void DeselectMenuItem()
        {
            _currentMenuType = MenuType.Database;
            this.StopVCI();

            if (_menuPath.Count > 0)
            {
                _menuPath.RemoveAt(_menuPath.Count - 1);
            }

            if (this._menuManager.SelectedItemsList.Count > 0)
            {
                // Only a leaf item is removed from the selections; an item with a submenu or an
                // ECU list stays selected, so its children remain the current level.
                if (!this._menuManager.SelectedItemsList[this._menuManager.SelectedItemsList.Count - 1].HasSubMenuList &&
                    !this._menuManager.SelectedItemsList[this._menuManager.SelectedItemsList.Count - 1].HasSubECUList)
                {
                    this._menuManager.SelectedItemsList.RemoveAt(this._menuManager.SelectedItemsList.Count - 1);
                }
            }

            this.RaiseAppScreenModeChanged(ApplicationScreenMode.H8DataSourceMode);
        }

        private void UpdateHubVehicleSelectionPath()
        {
            IDictionary<Brinetra.ThreeG.Utilities.Hub.HubAccessId, object> dic = new Dictionary<Brinetra.ThreeG.Utilities.Hub.HubAccessId, object>();
            dic.Add(Utilities.Hub.HubAccessId.HubVehicleSelectionPath, this.MenuPath);
            _hub.SetData(dic);
        }

        private void UpdateHubKTypNr(int kTypNr)
        {
            IDictionary<Brinetra.ThreeG.Utilities.Hub.HubAccessId, object> dic = new Dictionary<Brinetra.ThreeG.Utilities.Hub.HubAccessId, object>();
            dic.Add(Utilities.Hub.HubAccessId.HubKTypNumber, kTypNr);
            _hub.SetData(dic);
        }

        /// <summary>
        /// Completes the jump that HandleMenuJump put on hold while the scan tool returned to its
        /// top level. The flag is cleared first, so a second unwind notice does not replay the jump
        /// again.
        /// </summary>
        void Instance__unwoundToTopLevelMenu(object sender, EventArgs e)
        {
            if (this._menuSelectionPending)
            {
                this._menuSelectionPending = false;
                HandleMenuJump(_pendingApplicationID, _pendingManufacturerID);
            }
            
        }

        /// <summary>
        /// Keeps IsECUSelected in step with the scan tool and forwards the change to this model's
        /// listeners.
        /// </summary>
        void Instance__ecuDeselected(object sender, EventArgs e)
        {
            _ecuSelected = false;

            if (this.EcuDeselected != null)
            {
                this.EcuDeselected(this, new EventArgs());
            }
        }

        void Instance__ecuSelected(object sender, EventArgs e)
        {
            _ecuSelected = true;

            if (this.EcuSelected != null)
            {
                this.EcuSelected(this, new EventArgs());
            }
        }

        /// <summary>
        /// Releases the wait in H8GetLanguageSupport.
        /// </summary>
        void Instance__languageSupportReceived(object sender, LanguageSupportEventArgs e)
        {
            _languageRead.Set();
        }

        /// <summary>
        /// Releases the wait in H8SetLanguage.
        /// </summary>
        void Instance__languageChanged(object sender, EventArgs e)
        {
            _languageChanged.Set();
        }

        #endregion

        #region Private Fields

        private bool _autoSelectSingleMenuItems = true;
        private bool _autoSelectSingleManufacturer;
        private MenuType _currentMenuType = MenuType.Database;
        /// <summary>
        /// Items chosen directly in database mode; it is kept separate from the menu manager's
        /// selection list, which also includes auto-selected levels.
        /// </summary>
        private List<MenuItem3G> _menuPath = new List<MenuItem3G>();
        private Dictionary<string, string> _cableMappings = new Dictionary<string, string>();
        /// <summary>
        /// Metadata keys that GetManufacturerID, GetMenuJumpData and GetKTypNr look for in item and
        /// ECU metadata.
        /// </summary>
        private readonly string MANUFACTURERJUMPNO = "CAPSManufacturerOmiScanJumpNo";
        private readonly string APPLICATIONJUMPNO = "OmiscanApplicationJumpID";
        private readonly string KTYPNR = "KTypNr";
        /// <summary>
        /// Settle time in milliseconds for scan-tool menus, and also the timer period.
        /// </summary>
        private readonly int MENU_WAIT = 1000;
        /// <summary>
        /// Both events start unsignalled and are reset before each request, so that a stale signal
        /// cannot end a wait early.
        /// </summary>
        private ManualResetEvent _languageRead = new ManualResetEvent(false);
        private ManualResetEvent _languageChanged = new ManualResetEvent(false);

        #endregion
    }
}
