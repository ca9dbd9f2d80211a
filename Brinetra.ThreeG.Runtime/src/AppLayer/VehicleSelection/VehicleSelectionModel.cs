/*
 * Drives a hierarchical vehicle selection menu through a MenuManager and keeps the hub, the comms
 * and the cable and connector data in step with the ECU the menu lands on. The public entry points
 * move the menu and can skip levels that hold a single item. Most of them then run a common tail:
 * the autodetect and ECU-change checks, a cable and connector refresh when one is requested,
 * publishing the menu path to the hub and raising _menuStateChanged. The menu manager's
 * SelectedEcuId holds the ECU chosen in the menu, while ECUID holds the last ECU acted on, and
 * comparing the two decides whether autodetect runs, comms start or a deselection is announced.
 * The handlers catch exceptions and return them as Fatal Error objects instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Runtime.UIModelLayer.Autodetect;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using System.Data;
using Brinetra.ThreeG.Utilities.Parse;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.DataTypes.Autodetect;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    public class VehicleSelectionModel : AutodetectConsumer, IVehicleSelectionModel
    {
        // The parts of the number of an unexpected exception here: the display-model area, the
        // core type and the C# exception kind.
        private const ErrorNumberType ERROR_NUMBER_DISPLAY_MODEL_BASE = (ErrorNumberType)0x000D0000;
        private const ErrorNumberType ERROR_NUM_TYPE_CORE = (ErrorNumberType)0x20000000;
        /// <summary>
        /// Each part sits in separate bits, so ORing all three in tabEnableTest gives 0x200DFFFF.
        /// </summary>
        private const ErrorNumberType ERRO_NUM_TYPE_CSHARP_EXCEPTION = (ErrorNumberType)0x0000FFFF;

        public event EventHandler<EventArgs> CablesUpdated;
        public event EventHandler<EventArgs> ConnectorLocationsUpdated;

        protected bool _autoSelectSingleMenuItems = false;
        protected bool _cableDataRequired = false;
        protected bool _connectorDataRequired = false;
        protected bool _autoSelectSingleManufacturer = false;
        protected bool _autoStopCommsOnECUDeselected = false; // When true, actively closes down comms on field map de-selection, else applications are required to handle this by checking IsECUSelected property, in conjunction with listening for EcuDeselected event.
        /// <summary>
        /// When true, a failed comms start in CheckIfECUSelectionChanged keeps the ECU selection
        /// and still publishes it to the hub, instead of clearing it and returning early.
        /// </summary>
        private bool _showTabsOnCommsFail = false;
        protected MenuManager _menuManager;
        /// <summary>
        /// Together these drive CheckAndClearMemoryCache: the level is read from configuration (-1
        /// turns the feature off), and the id is the last item chosen at that level.
        /// </summary>
        private Guid _cacheResetMenuItemId;
        private int _cacheResetMenuLevelValue;

        /// <remarks>
        /// NOTE: If set to true, the PCM should be de-selected in the hub before this class is destroyed to prevent
        /// orphaned changes to the application.
        /// </remarks>
        protected bool _includeEcuNameInMenuPath = false;
        /// <summary>
        /// When true, every menu move keeps stepping through levels that hold exactly one item,
        /// both down (Initialise, HandleMenuReset, HandleMenuItemSelected) and up (HandleMenuUp).
        /// </summary>
        public bool AutoSelectSingleMenuItems
        {
            get { return _autoSelectSingleMenuItems; }
            set { _autoSelectSingleMenuItems = value; }
        }

        /// <summary>
        /// When true, each menu move rebuilds CableItemList from the final selection and raises
        /// CablesUpdated.
        /// </summary>
        public bool CableDataRequired
        {
            get { return _cableDataRequired; }
            set { _cableDataRequired = value; }
        }

        public bool ConnectorDataRequired
        {
            get { return _connectorDataRequired; }
            set { _connectorDataRequired = value; }
        }

        public bool AutoSelectSingleManufacturer
        {
            get { return _autoSelectSingleManufacturer; }
            set { _autoSelectSingleManufacturer = value; }
        }

        public bool AutoStopCommsOnECUDeselected
        {
            get { return _autoStopCommsOnECUDeselected; }
            set { _autoStopCommsOnECUDeselected = value;}
        }

        public bool ShowTabsOnCommsFail
        {
            get { return _showTabsOnCommsFail; }
            set { _showTabsOnCommsFail = value; }
        }

        /// <summary>
        /// GetConnectorLocationData swaps in a new list instead of clearing this one, so a
        /// reference taken here earlier will not see later updates.
        /// </summary>
        public List<ConnectorLocationItem> ConnectorLocationItemList
        {
            get { return _connectorLocationItemList; }
        }

        /// <summary>
        /// The same list instance is cleared and refilled by GetCableData, so a held reference
        /// follows the updates.
        /// </summary>
        public List<CableItem> CableItemList
        {
            get { return _cableItemList; }
        }

        public List<MenuItem3G> MenuItems
        {
            get { return _menuManager.CurrentMenuItems; }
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

        public List<Stack<MenuItem3G>> HistoryList
        {
            get { return _menuManager.HistoryList; }
        }

        /// <summary>
        /// Builds the breadcrumb shown to users and published to the hub; for selections A and B
        /// with an ECU named X and the ECU name included, the result is "&gt; A &gt; B &gt; X ",
        /// with a trailing space.
        /// </summary>
        public string MenuPath
        {
            get
            {
                string path = string.Empty;
                foreach (MenuItem3G menuItem in _menuManager.SelectedItemsList)
                {
                    path += "> ";
                    path += menuItem;
                    path += " ";
                }

                if (_includeEcuNameInMenuPath)
                {
                    if (_menuManager.SelectedEcuId != Guid.Empty)
                    {
                        path += "> ";
                        path += _menuManager.SelectedECUName;
                        path += " ";
                    }
                }
                // In TecDoc menus each column delimiter in the whole path becomes a space.
                if (_menuManager.TecDocMenu)
                {
                    path = path.Replace(_menuManager.TecDocMenuColumnDelimiter, " ");
                }
                return path;
            }
        }

        /// <summary>
        /// Read from configuration on each access; a missing or unparsable setting gives false.
        /// </summary>
        protected bool StartCommsOnEcuSelection
        {
            get
            {
                bool start = false;
                bool value;
                if (ConfigurationSettings.AppSettings.ContainsKey("StartCommsOnEcuSelection") &&
                    ParseUtil.TryParse(ConfigurationSettings.AppSettings["StartCommsOnEcuSelection"], out value))
                {
                    start = value;
                }
                return start;
            }
        }

        public List<MenuItem3G> MenuSelections
        {
            get
            {
                return _menuManager.SelectedItemsList;
            }
        }

        public MenuList ManufacturerList
        {
            get { return _menuManager.TopLevelList; }
        }

        /// <summary>
        /// Loads the top menu, then, with single-manufacturer auto-select on and exactly one
        /// manufacturer, descends into it and, if single-item auto-select is also on, keeps
        /// descending while one item remains. It does not run the ECU check or publish the path; on
        /// any exception it resets the menu and returns a Fatal error.
        /// </summary>
        public virtual Error Initialise()
        {
            Error error = null;
            try
            {
                _menuManager.Initialise();
                if (_autoSelectSingleManufacturer && _menuManager.CurrentMenuItems.Count == 1)
                {
                    _menuManager.MenuDownSelected(_menuManager.CurrentMenuItems[0]);
                    if (_autoSelectSingleMenuItems)
                    {
                        while (_menuManager.CurrentMenuItems.Count == 1)
                        {
                            _menuManager.MenuDownSelected(_menuManager.CurrentMenuItems[0]);
                        }
                    }                    
                }
                MenuStateChanged();
            }
            catch (Exception ex)
            {
                _menuManager.ResetMenuSystem();
                error = new Error(ex, ErrorLevel.Fatal, ErroNumbersVehicleSelection.VEHICLE_SELECTION_INITIALISE,
                    "Exception in Initialise().", "");
            }
            return error;
        }       

        public event EventHandler<EventArgs> _menuStateChanged;

        private IHubAccess _hubAccess = Hub.Instance;
               
        public readonly string FEEDBACKIDENT_VEHICLE_SELECTION = "VehicleSelection";
        Dictionary<string, string> _cableMappings = new Dictionary<string, string>();

        List<CableItem> _cableItemList = new List<CableItem>();
        List<ConnectorLocationItem> _connectorLocationItemList = new List<ConnectorLocationItem>();

        public VehicleSelectionModel() : this (false) {}

        public VehicleSelectionModel(bool menuItemsForSupportedCablesOnly)
        {
            _cableMappings = CableMappingFileReader.GetCableMappings();

            _menuManager = new MenuManager();
            _menuManager.Database = _database;
            _menuManager.Datasource = MenuDataSource.Database;

            _hubAccess._messagesUpdated += new MessagesUpdatedEventHandler(_hubAccess__messagesUpdated);
            _hubAccess._vehicleSelectionUpdated += new VehicleSelectionUpdatedEventHandler(_hub__vehicleSelectionUpdated);
            _autodetectModel.AutodetectFeedbackEvent += new EventHandler<FeedbackEventArgs>(_autodetectModel_AutodetectFeedbackEvent);

            SetCacheResetMenuLevelValue();
        }

        void _hubAccess__messagesUpdated(object obj, HubUpdateEventArgs e)
        {
           
        }

        void _hubAccess__vehicleDetailsUpdated(object obj, HubUpdateEventArgs e)
        {

        }

        protected void _hub__vehicleSelectionUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId dataId in e._data.Keys)
            {
                
            }
        }

        public override Error MenuUpSelected()
        {
            Error error = null;
            if (CanGoUp)
            {
                error = HandleMenuUp();
            }
            return error;
        }
        
        /// <summary>
        /// Attempts to select the MenuItem requested.
        /// </summary>
        public Error MenuItemSelected(MenuItem3G menuItem)
        {
            CheckAndClearMemoryCache(menuItem);
            if (!CanGoDown)
            {
                return null;
            }

            return HandleMenuItemSelected(menuItem);
        }

        /// <summary>
        /// Resets first and stops if that fails; foreach over a Stack yields items in pop order, so
        /// the last item pushed is selected first. Each selection overwrites err, so only the final
        /// item's result is returned.
        /// </summary>
        public Error MenuItemSelected(Stack<MenuItem3G> menuItems)
        {
            Error err = MenuReset();
            if (err == null)
            {
                foreach (MenuItem3G item in menuItems)
                {
                    err = MenuItemSelected(item);
                }
            }
            return err;
        }

        public Error MenuReset()
        {
            Error error = null;
            if (CanResetMenu)
            {
                error = HandleMenuReset();
            }
            return error;
        }

        /// <summary>
        /// Automatically select the menus matching the menu item mnemonic strings passed in.  Example: "LAND_ROVER_2_VEDIOCWISE-FV-DISCOVERY_CGB000001-CGB999999_SYSTEM_NEC",
        /// "LAND_ROVER_2_VEDIOCWISE-EX-DISCOVERY_E000001-E599999_SYSTEM_EXTERNAL_DEVICE"
        /// </summary>
        public Error AutoSelectMenu(List<string> selectionMnemonics)
        {
            Error error = null;
            if (CanGoDown)
            {
                error = HandleAutoSelectMenu(selectionMnemonics);
            }
            return error;
        }

        /// <summary>
        /// Feedback identifiers containing the autodetect identifier go to the autodetect model,
        /// which also raised them through AutodetectFeedbackEvent; all others go to the base class.
        /// </summary>
        public override Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response)
        {
            Error error = null;
            if (feedbackIdentifier.Contains(AutodetectModel.FEEDBACKIDENT_AUTODETECT))
            {
                _autodetectModel.ResponseSelected(feedbackIdentifier, response);
            }
            else
            {
                error = base.ResponseSelected(feedbackIdentifier, response);
            }
            return error;
        }

        public event EventHandler<FeedbackEventLanguageConfig> _requestLanguageConfiguration;
        public event EventHandler<FeedbackEventLanguageConfig> _startLanguageConfiguration;

        /// <summary>
        /// Lets the menu manager rebuild the menu from a KTypNr. The path is published and the
        /// state event raised even when the lookup returns an error, but the ECU check and the
        /// cable and connector refresh are not run.
        /// </summary>
        public Error SearchKTypNr(String kTypNr)
        {
            Error error = null;
            try
            {
                error = _menuManager.GetMenuItemsForTheKTypNr(kTypNr);  
                UpdateHubVehicleSelectionPath();
                MenuStateChanged();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErroNumbersVehicleSelection.VEHICLE_SELECTION_KTYPNR_SEARCH,
                    "Exception in SearchKTypNr().", "");
            }
            return error;
        }

        /// <summary>
        /// Raised last by every menu operation, after the hub path is updated, so listeners see the
        /// final menu state.
        /// </summary>
        protected void MenuStateChanged()
        {
            if (_menuStateChanged != null)
            {
                _menuStateChanged(this, new EventArgs());
            }
        }

        void _autodetectModel_AutodetectFeedbackEvent(object sender, FeedbackEventArgs e)
        {
            RaiseFeedback(e.FeedbackEventData);
        }

        protected override Error ManufacturerIdUpdated()
        { 
            return tabEnableTest();           
        }

        protected override Error ECUIdUpdated()
        {
            return tabEnableTest();           
        }

        protected override Error VariantIdUpdated()
        {
            return tabEnableTest();            
        }

        private Error tabEnableTest()
        {
            Error error = null;
            bool bEnabled = false;
            try
            {
                if (bEnabled)
                {
                    EnableAttachedFormTab(this);
                }
                else
                {
                    DisableAttachedFormTab(this);
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ERROR_NUMBER_DISPLAY_MODEL_BASE | ERROR_NUM_TYPE_CORE | ERRO_NUM_TYPE_CSHARP_EXCEPTION,
                    "Exception in tabEnableTest().", "");
            }
            return error;
        }

        /// <summary>
        /// After one step up, single-item levels keep being climbed while CanGoUp allows, so levels
        /// passed over automatically on the way down are also passed over on the way up. The ECU
        /// check follows, then the data refresh, the hub path and the state event.
        /// </summary>
        private Error HandleMenuUp()
        {
            Error error = null;
            try
            {
                _menuManager.MenuUpSelected();

                if (_autoSelectSingleMenuItems)
                {
                    while (_menuManager.CurrentMenuItems.Count == 1 && CanGoUp)
                    {
                        _menuManager.MenuUpSelected();
                    }
                }
                CheckIfECUSelectionChanged();
                if (_cableDataRequired)
                {
                    GetCableData();
                }
                if (_connectorDataRequired)
                {
                    GetConnectorLocationData();
                }
                UpdateHubVehicleSelectionPath();

                MenuStateChanged();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErroNumbersVehicleSelection.VEHICLE_SELECTION_MENU_UP,
                    "Exception in HandleMenuUp().", "");
            }
            return error;
        }

        /// <summary>
        /// A subclass may override this; its tail order matters: autodetect can replace the
        /// selected ECU, so CheckIfECUSelectionChanged must run after it to act on the ECU
        /// autodetect settled on.
        /// </summary>
        protected virtual Error HandleMenuItemSelected(MenuItem3G menuItem)
        {
            Error error = null;
            Error autoError = null;
            try
            {
                _menuManager.MenuDownSelected(menuItem);

                if (_autoSelectSingleMenuItems)
                {
                    // autoselect single items later in menu
                    while (_menuManager.CurrentMenuItems.Count == 1 && _menuManager.SelectedEcuId == Guid.Empty)
                    {
                        _menuManager.MenuDownSelected(_menuManager.CurrentMenuItems[0]);
                    }
                }

                // check for autodetect first, which might change selected ecu
                autoError = CheckIfAutodetectRequired();

                error = CheckIfECUSelectionChanged();

                if (_cableDataRequired)
                {
                    GetCableData();
                }

                if (_connectorDataRequired)
                {
                    GetConnectorLocationData();
                }

                UpdateHubVehicleSelectionPath();

                MenuStateChanged();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErroNumbersVehicleSelection.VEHICLE_SELECTION_MENU_UP,
                    "Exception in HandleMenuItemSelected().", "");
            }

            // An autodetect error wins over both the ECU-change error and an exception error
            // caught later in the same call.
            if (autoError != null)
            {
                return autoError;
            }

            return error;
        }

        /// <summary>
        /// Runs only when the menu's ECU differs from ECUID and the database has an initial wakeup
        /// step for it. ECUID is first set to the menu's ECU, so if autodetect returns that same id
        /// the later change check sees no change. If autodetect returns Guid.Empty, the change
        /// check treats it as a deselection.
        /// </summary>
        protected Error CheckIfAutodetectRequired()
        {
            Error error = null;

            if (_menuManager.SelectedEcuId != ECUID)
            {
                WakeupStep initialAutodetectStep = _database.GetInitialAutodetectStep(_menuManager.SelectedEcuId);
                if (initialAutodetectStep != null)
                {
                    // stay on same ecu until till the next round of autodetecting
                    ECUID = _menuManager.SelectedEcuId;

                    _menuManager.SelectedEcuId = _autodetectModel.DoAutodetect(initialAutodetectStep, out error);

                    // On completion of the autodetect, update the menu mgr because the autodetect may have changed it (i.e. the Scorpio scenario)
                    if (_menuManager.SelectedEcuId != Guid.Empty)
                    {
                        _menuManager.SelectedECUName = _database.GetECU(_menuManager.SelectedEcuId).NameText.Text;
                        // Replaces any error set by DoAutodetect, so an autodetect error is
                        // returned only when the resulting ECU id is empty.
                        _sessionMgr.ObtainECUSystemFromAutodetect(_manufacturerId, _menuManager.SelectedEcuId, out error);
                    }
                }
            }

            return error;
        }

        /// <summary>
        /// Acts only when the menu's ECU differs from ECUID. A non-empty ECU starts comms when the
        /// setting is on or its mnemonic contains SYSTEM_EOBD. An empty ECU raises EcuDeselected
        /// and may stop comms. In both cases the hub is then told the new ECU id and that
        /// autodetect and the running state are reset to false.
        /// </summary>
        protected virtual Error CheckIfECUSelectionChanged()
        {
            Error error = null;

            if (_menuManager.SelectedEcuId != ECUID)
            {
                if (_menuManager.SelectedEcuId != Guid.Empty)
                {
                    ECUData eculData = _database.GetECU(_menuManager.SelectedEcuId);
                    if (StartCommsOnEcuSelection ||
                        eculData.Mnemonic.Contains("SYSTEM_EOBD"))
                    {
                        error = ObtainECUSystem(_menuManager.SelectedEcuId);
                        if (error != null)
                        {
                            SendFeedbackMsg(LanguageManager.Instance.GetString("VS_STARTCOMMS_FAILURE") + ".");

                            // failed so get rid of the ecu selection
                            if (!_showTabsOnCommsFail)
                            {
                                _menuManager.SelectedEcuId = Guid.Empty;
                                ECUID = Guid.Empty;
                                _menuManager.SelectedECUName = string.Empty;

                                // This early return skips the hub update, so the hub keeps its
                                // previous SELECTED_ECU_ID.
                                return error;
                            }
                        }

                    }
                }

                IDictionary<HubAccessId, object> data = new Dictionary<HubAccessId, object>();

                // let the options have a say in whether comms are to be stopped
                if (_menuManager.SelectedEcuId == Guid.Empty)
                {
                    // Note - empty guid always needs to be set so that
                    // other applications can react appropriately, this is
                    // different to other null, or no defaults etc. 
                    if (EcuDeselected != null)
                    {
                        // invoke this for consumers to check the IsECUSelected property
                        EcuDeselected.Invoke(this, new EventArgs());
                    }

                    // check if we should stop comms, or if the individual application wants to.
                    if (_autoStopCommsOnECUDeselected)
                    {
                        CleanUpSystemResources();
                        CloseDownAllComms();
                    }
                }

                // end of stop comms options

                data.Clear();
                data.Add(HubAccessId.IS_AUTODETECT_SUCCESSFUL, false);  // The autodetect needs redoing that's the concept.
                data.Add(HubAccessId.VEHICLE_IS_RUNNING, false);
                data.Add(HubAccessId.SELECTED_ECU_ID, _menuManager.SelectedEcuId);
                _hubAccess.SetData(data);
            }

            return error;
        }

        /// <summary>
        /// Shows a message with one OK response under the vehicle-selection identifier; the user's
        /// answer comes back through ResponseSelected and goes to the base class.
        /// </summary>
        private void SendFeedbackMsg(string text)
        {
            List<FeedbackEventResponse> responses = new List<FeedbackEventResponse>();
            responses.Add(new FeedbackEventResponse(FeedbackEventResponseType.OK));
            FeedbackEventDataFlexiMsg fe = new FeedbackEventDataFlexiMsg(FEEDBACKIDENT_VEHICLE_SELECTION, responses, text);
            RaiseFeedback(fe);
        }


        /// <summary>
        /// Unlike HandleMenuUp, the cable and connector refresh runs here before the ECU check, so
        /// the data reflects the new menu even if comms fail.
        /// </summary>
        protected virtual Error HandleMenuReset()
        {
            Error error = null;
            try
            {
                _menuManager.ResetMenuSystem();
                if (_autoSelectSingleManufacturer && _menuManager.CurrentMenuItems.Count == 1)
                {
                    _menuManager.MenuDownSelected(_menuManager.CurrentMenuItems[0]);
                    if (_autoSelectSingleMenuItems)
                    {
                        while (_menuManager.CurrentMenuItems.Count == 1)
                        {
                            _menuManager.MenuDownSelected(_menuManager.CurrentMenuItems[0]);
                        }
                    }
                }
                if (_cableDataRequired)
                {
                    GetCableData();
                }
                if (_connectorDataRequired)
                {
                    GetConnectorLocationData();
                }
                CheckIfECUSelectionChanged();
                UpdateHubVehicleSelectionPath();
                MenuStateChanged();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErroNumbersVehicleSelection.VEHICLE_SELECTION_MENU_RESET,
                    "Exception in HandleMenuReset().", "");
            }
            return error;
        }

        /// <summary>
        /// The ECU check, path publish and state event run in both branches, so listeners are
        /// notified even when no full path matched.
        /// </summary>
        private Error HandleAutoSelectMenu(List<string> selectionMnemonics)
        {
            Error error = null;
            try
            {
                // When the mnemonics do not resolve to a full path, the menu goes back to the top
                // rather than staying part way. The ECU check still runs in that case.
                if (_menuManager.AutoSelectMenu(selectionMnemonics))
                {
                    CheckIfECUSelectionChanged();
                    UpdateHubVehicleSelectionPath();
                    MenuStateChanged();
                }
                else
                {
                    _menuManager.ResetMenuSystem();
                    CheckIfECUSelectionChanged();
                    UpdateHubVehicleSelectionPath();
                    MenuStateChanged();
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErroNumbersVehicleSelection.VEHICLE_SELECTION_MENU_UP,
                    "Exception in HandleAutoSelectMenu().", "");
            }
            return error;
        }

        /// <summary>
        /// Writes only the menu path key; the ECU keys are written separately by
        /// CheckIfECUSelectionChanged.
        /// </summary>
        protected void UpdateHubVehicleSelectionPath()
        {
            IDictionary<HubAccessId, object> data = new Dictionary<HubAccessId, object>();
            data.Add(HubAccessId.MENU_SELECTION_PATH, this.MenuPath);
            _hubAccess.SetData(data);
        }

        /// <summary>
        /// Looks the ECU up through DBData.Instance, not the menu manager, and publishes its name
        /// to the hub; any exception from the lookup or the hub write becomes a Fatal error.
        /// </summary>
        public Error SetSelectedSystemDetails(Guid ecuId)
        {
            Error error = null;
            try
            {
                IDictionary<HubAccessId, object> data = new Dictionary<HubAccessId, object>();
                ECUData ecuData = DBData.Instance.GetECU(ecuId);
                data.Add(HubAccessId.SELECTED_ECU_NAME, ecuData.NameText.Text);
                _hubAccess.SetData(data);

            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Fatal, ErroNumbersVehicleSelection.VEHICLE_SELECTION_SET_SELECTED_SYSTEM_DETAILS,
                    "Exception in SetSelectedSystemDetails().", "");
            }
            return error;
        }

        public void SetSelectionFromHealthCheck(Guid ecuId)
        {
            throw new NotSupportedException();
        }

        // Language configuration belongs to the scan tool (H8); the 3G model has none to enable,
        // request or start.
        public void EnableStartLanguageConfiguration()
        {
        }

        public Error RequestLanguage()
        {
            return null;
        }

        public Error RequestLanguageChange()
        {
            return null;
        }

        public Error StartLanguage()
        {
            return null;
        }

        public List<MenuItem3G> CurrentMenuSelections
        {
            get { return _menuManager.CurrentMenuItems; }
        }

        /// <summary>
        /// For example, with single-manufacturer auto-select on and only the manufacturer selected,
        /// going up returns false; with that option off, the same single selection returns true.
        /// </summary>
        public bool CanGoUp
        {
            get 
            {
                if (_menuManager != null && _menuManager.SelectedItemsList != null && _menuManager.SelectedItemsList.Count > 0)
                {
                    // check we are not at the first menu
                    if (_menuManager.SelectedItemsList.Count == 1 & _autoSelectSingleManufacturer)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// CanGoDown and CanResetMenu always return true, so the guards in MenuItemSelected,
        /// AutoSelectMenu and MenuReset always pass.
        /// </summary>
        public bool CanGoDown
        {
            get 
            {
                return true; 
            }
        }

        public bool CanResetMenu
        {
            get { return true; }
        }

        public bool IsECUSelected
        {
            get
            {
                if (_menuManager.SelectedEcuId != Guid.Empty)
                {
                    return true;
                }
                return false;
            }
        }

        public event EventHandler<EventArgs> EcuSelected;

        public event EventHandler<EventArgs> EcuDeselected;

        /// <summary>
        /// Clears the database memory cache when the user picks a different item at the configured
        /// level. With the level set to 2 and a MenuStack of 3, the first pick only records its id
        /// because the stored id is empty; a later pick of a different item there clears the cache.
        /// A level below 0 turns the check off.
        /// </summary>
        protected void CheckAndClearMemoryCache(MenuItem3G menuItem)
        {
            if ((_cacheResetMenuLevelValue >= 0) &&
                (_menuManager.MenuStack.Count - 1 == _cacheResetMenuLevelValue))
            {
                if ((menuItem.MenuItemId != _cacheResetMenuItemId) &&
                    (_cacheResetMenuItemId != Guid.Empty))
                {
                    _database.DbAccess.ClearMemoryCache();
                }
                _cacheResetMenuItemId = menuItem.MenuItemId;
            }
        }

        /// <summary>
        /// A missing or unparsable setting gives -1, which CheckAndClearMemoryCache treats as off.
        /// </summary>
        private void SetCacheResetMenuLevelValue()
        {
            int value;
            if (ConfigurationSettings.AppSettings.ContainsKey("CacheResetMenuLevelValue") &&
                    ParseUtil.TryParse(ConfigurationSettings.AppSettings["CacheResetMenuLevelValue"], out value))
            {
                _cacheResetMenuLevelValue = value;
            }
            else
            {
                _cacheResetMenuLevelValue = -1;
            }
        }

        /// <summary>
        /// Uses only the deepest selected item and keeps only cables whose part number has a
        /// mapping. Each kept item gets the mapped part number and localised cable and connector
        /// descriptions, with the database text as fallback. These CableItem objects come from
        /// DBData and are changed in place.
        /// </summary>
        protected void GetCableData()
        {
            _cableItemList.Clear();

            if (_menuManager.SelectedItemsList.Count > 0)
            {
                MenuItem3G finalSelection = _menuManager.SelectedItemsList[_menuManager.SelectedItemsList.Count - 1];

                foreach (CableItem currentCableItem in DBData.Instance.GetMenuItemCableInfo(finalSelection.MenuItemId))
                {
                    if (_cableMappings.ContainsKey(currentCableItem.CablePartNumber))
                    {
                        currentCableItem.CablePartNumber = _cableMappings[currentCableItem.CablePartNumber];
                        currentCableItem.CableDescription = LanguageManager.Instance.GetString(currentCableItem.CableDescriptionMnemonic, currentCableItem.CableDescription, false);
                        currentCableItem.ConnectorDescription = LanguageManager.Instance.GetString(currentCableItem.ConnectorDescriptionMnemonic, currentCableItem.ConnectorDescription, false);

                        _cableItemList.Add(currentCableItem);
                    }
                }
            }
            
            // Raised even when nothing is selected or nothing matched, so listeners can clear
            // their display.
            if (CablesUpdated != null)
            {
                CablesUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Reassigns the list field to the database result rather than filling the existing list,
        /// then localises each location description with the database text as fallback; the event
        /// fires even when nothing is selected.
        /// </summary>
        protected void GetConnectorLocationData()
        {
            _connectorLocationItemList.Clear();
            if (_menuManager.SelectedItemsList.Count > 0)
            {
                MenuItem3G finalSelection = _menuManager.SelectedItemsList[_menuManager.SelectedItemsList.Count - 1];

                // get menu item cable location information if available
                _connectorLocationItemList = DBData.Instance.GetMenuItemConnectorLocationInfo(finalSelection.MenuItemId);

                foreach (ConnectorLocationItem cli in _connectorLocationItemList)
                {
                    cli.ConnectorLocationDescription = LanguageManager.Instance.GetString(cli.ConnectorLocationDescriptionMnemonic, cli.ConnectorLocationDescription, false);
                }
            }
            if (ConnectorLocationsUpdated != null)
            {
                ConnectorLocationsUpdated(this, new EventArgs());
            }
        }

        private void ResetCableData()
        {
            _cableItemList.Clear();
            if (CablesUpdated != null)
            {
                CablesUpdated(this, new EventArgs());
            }
        }

        private void ResetConnectorLocationData()
        {
            _connectorLocationItemList.Clear();
            if (ConnectorLocationsUpdated != null)
            {
                ConnectorLocationsUpdated(this, new EventArgs());
            }
        }
    }
}
