/*
 * Serves as the common base for the scan tool's navigation states. It holds the list last received
 * from the session, the ECU menu sorted into feature groups, and the availability flags that views
 * and derived states read. A new state is built from the previous one, which is first told to exit
 * and whose data then carries over. Incoming events, such as a finished list, a dialog request or
 * an application mode change, are stored here and then signalled on the model so views can
 * refresh. User actions are forwarded to the session. SetSupportedActions turns the raw ECU menu
 * into groups and flags, and a lock flag hides most of those groups until it is cleared.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using System.Threading;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    abstract internal class H8StateBase : IH8State
    {
        #region Private Fields

        /// <summary>
        /// Model this state reports to. It is set once in the constructor and exposed through
        /// H8ModelObject, and it is used to signal list, dialog and mode changes.
        /// </summary>
        private H8Model _h8Model;

        /// <summary>
        /// Not carried over by CopyStateProperties, so each new state starts with an empty list
        /// here.
        /// </summary>
        protected List<string> _menuSelections = new List<string>();

        /// <summary>
        /// Emptied by ClearSupportedActions but not refilled by SetSupportedActions.
        /// </summary>
        protected Dictionary<string, EcuItem> _ecuListMenuItems = new Dictionary<string, EcuItem>();

        /// <summary>
        /// Current list keyed by item Id. OmiScanListComplete refills it, the OmiScanListSelect
        /// overloads look items up in it, and AtMenuOf inspects its first entry.
        /// </summary>
        protected Dictionary<string, OmiScanListItem> _omiScanList = new Dictionary<string, OmiScanListItem>();

        protected OmiScanSession _omiScanSession;

        /// <summary>
        /// Raw ECU menu entries keyed by menu text. SetSupportedActions reads it as its input and
        /// never clears it, while the provider dictionaries below are derived from it using the
        /// same keys.
        /// </summary>
        protected Dictionary<string, ScanToolMenuId> _ecuMenuItems = new Dictionary<string, ScanToolMenuId>();

        protected Dictionary<string, ScanToolMenuId> _liveDataProviders = new Dictionary<string, ScanToolMenuId>();

        protected Dictionary<string, ScanToolMenuId> _eobdProviders = new Dictionary<string, ScanToolMenuId>();

        protected Dictionary<string, ScanToolMenuId> _specialFunctionProviders = new Dictionary<string, ScanToolMenuId>();

        protected Dictionary<string, ScanToolMenuId> _systemInfoProviders = new Dictionary<string, ScanToolMenuId>();

        protected Dictionary<string, ScanToolMenuId> _endOfLineProviders = new Dictionary<string, ScanToolMenuId>();

        protected Dictionary<string, ScanToolMenuId> _rfibProviders = new Dictionary<string, ScanToolMenuId>();

        /// <summary>
        /// Holds option codes rather than menu keys. If two menu entries carry the same DTC option,
        /// that option appears twice here.
        /// </summary>
        protected List<H8_ECU_OPTIONS> _DTCInfoProviders = new List<H8_ECU_OPTIONS>();

        protected List<H8LiveDataItem> _allLiveDataItems = new List<H8LiveDataItem>();

        protected List<H8LiveDataItem> _availableLiveItems = new List<H8LiveDataItem>();

        protected List<H8LiveDataItem> _selectedLiveItems = new List<H8LiveDataItem>();
        
        /// <summary>
        /// Like _menuSelections, this list is not copied to the next state.
        /// </summary>
        protected List<string> _selectionPath = new List<string>();

        private H8Position _h8Position;

        /// <summary>
        /// These availability flags are set only by SetSupportedActions, reset by
        /// ClearSupportedActions, and copied forward by CopyStateProperties.
        /// </summary>
        protected bool _readDtcsAvailable;

        protected bool _clearDtcsAvailable;

        protected bool _actuatorsAvailable;

        /// <summary>
        /// While this is true, the read-DTC, live data, actuator, EOBD, special function and
        /// end-of-line availability properties report false. DTC clear and system info availability
        /// ignore it.
        /// </summary>
        protected bool _ecuMenuOptionsLocked;

        protected bool _readRFIBAvalible;

        protected OmiScanDialog _dialog;

        protected OmiScanListType _listType;

        protected OmiScanApplicationMode _h8AppMode;

        protected ScanToolLanguage _currentLanguage;

        protected List<ScanToolLanguage> _supportedLanguages = new List<ScanToolLanguage>();

        /// <summary>
        /// A value of 0 means unset. The LiveDataItemsSupported getter replaces it with the default
        /// on first read.
        /// </summary>
        private int m_iLiveDataItemsSupported;

        /// <summary>
        /// Static, so one lock is shared by every state instance and serialises all IsListOfType
        /// calls across states.
        /// </summary>
        private static readonly object LockObjIsListOfType = new object();

        #endregion // Private Fields

        #region C'tors

        /// <summary>
        /// Created unsignalled and owned by this state object. It is not passed on by
        /// CopyStateProperties.
        /// </summary>
        public ManualResetEvent _menuChangedEvent = new ManualResetEvent(false);
        
        /// <summary>
        /// Logs the runtime type name, so the log shows the concrete derived state being entered,
        /// not this base class.
        /// </summary>
        public H8StateBase(
            H8Model h8Model,
            OmiScanSession omiScanSession)
        {
            Brinetra.ThreeG.H8Debuging.H8Debug.Text("*** State Change *** " + this.GetType().Name);

            _h8Model = h8Model;
            _omiScanSession = omiScanSession;
        }

        /// <summary>
        /// Chains to the two-argument constructor first, so the log line and the model and session
        /// assignments happen before the previous state is handled.
        /// </summary>
        public H8StateBase(
            H8Model h8Model, 
            OmiScanSession  omiScanSession,
            H8StateBase previousState)
            : this(h8Model, omiScanSession)
        {
            // With a null previous state, the new state keeps its own freshly created empty
            // collections and false flags.
            if (previousState != null)
            {
                // Exit runs before the copy, so whatever the previous state's ExitState leaves in
                // its fields is what this state inherits.
                previousState.ExitState();

                CopyStateProperties(previousState);
            }
        }

        #endregion // C'tors

        #region Public Properties

        /// <summary>
        /// This read only field holds the number of Live Data Items that can 
        /// be shown on screen at one time.
        /// </summary>
        public int LiveDataItemsSupportedDefault
        {
            get { return 4; }
        }

        /// <summary>
        /// This is read/write field that can be accessed by the view. It 
        /// provides a way for the Live Data Items to show the correct 
        /// number of H8LiveData strings by checking the number of Live 
        /// Data Items selected. It represents the actual number of lines
        /// that should be drawn on the screen.
        /// </summary>
        public int LiveDataItemsSupported
        {
            get
            {
                // A value set to 0 (or never set) falls back to the default of 4 on the next read.
                // Negative values are returned unchanged.
                if (m_iLiveDataItemsSupported == 0)
                {
                    m_iLiveDataItemsSupported = LiveDataItemsSupportedDefault;
                }

                return m_iLiveDataItemsSupported;
            }
            set { m_iLiveDataItemsSupported = value; }
        }
        
        /// <summary>
        /// Both device-information permissions follow CanReturnToTopLevelMenu, which is false here.
        /// They only become true in states that override that property.
        /// </summary>
        public bool CanGetOmiscanDeviceInformation { get { return this.CanReturnToTopLevelMenu; } }

        public bool CanSetOmiscanDeviceInformation { get { return this.CanReturnToTopLevelMenu; } }

        public bool UseTopLevelMenu{get;set;}
        #region Vehicle Selection

        public virtual bool VehicleMenuCanGoForward { get { return false; } }

        public virtual bool VehicleMenuCanGoBack { get { return false; } }

        public virtual bool VehicleMenuCanReset { get { return false; } }

        public virtual bool VehicleMenuCanJump { get { return false; } }

        /// <summary>
        /// True for LIVE_DATA and for LIVE_N_ITEMS through LIVE_N_ITEMS_17, 18 options in all. Any
        /// other value, including ones outside the enum, gives false.
        /// </summary>
        public bool IsLiveDataMenu(H8_ECU_OPTIONS H8_Ecu_Option)
        {
            bool blnRet = false;
            switch (H8_Ecu_Option)
            {
                case H8_ECU_OPTIONS.LIVE_DATA:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_2:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_3:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_4:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_5:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_6:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_7:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_8:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_9:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_10:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_11:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_12:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_13:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_14:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_15:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_16:
                case H8_ECU_OPTIONS.LIVE_N_ITEMS_17:
                    blnRet = true;
                    break;
                default:
                    break;
            }
            return blnRet;
        }


        /// <summary>
        /// Returns false for a null item or a non-menu item. Otherwise it compares the menu item's
        /// MenuLevel with the numeric value of the requested level.
        /// </summary>
        private bool IsListOfType(
            H8_MENU_LEVELS Level2Match,
            OmiScanListItem omiListItem)
        {
            lock (LockObjIsListOfType)
            {
                bool blnRet = false;
                if (omiListItem != null && omiListItem.ListType == OmiScanListType.Menu)
                {
                    // The ListType check above means only Menu entries reach this cast, and their
                    // Value is read as a ScanToolMenuItem.
                    blnRet = (omiListItem.Value as ScanToolMenuItem).MenuId.MenuLevel == (int)Level2Match;
                }
                return blnRet;
            }
        }
        public bool AtTopLevelMenu { get { return AtMenuOf(H8_MENU_LEVELS.MENU_TOP); } }
        public bool AtECULevelMenu { get { return AtMenuOf(H8_MENU_LEVELS.MENU_ECU); } }
        /// <summary>
        /// Decides from the first entry the dictionary enumerates and ignores the rest. An empty
        /// list gives false.
        /// </summary>
        private bool AtMenuOf(H8_MENU_LEVELS p_Level)
        {
            bool blnRet = false;
            if (_omiScanList != null)
            {
                OmiScanListItem omiScanListItem1 = null;
                // The loop breaks on its first pass, so it only fetches one entry without needing
                // to know any key.
                foreach (KeyValuePair<string, OmiScanListItem> kvp in _omiScanList)
                {
                    omiScanListItem1 = kvp.Value;
                    break;
                }
                if (omiScanListItem1 != null)
                {
                    blnRet = IsListOfType(p_Level, omiScanListItem1);
                }
            }
            return blnRet;
        }
        public bool IsEcuMenu(List<ScanToolMenuItem> menu)
        {
            // A list of fewer than two items is not an ECU menu. Only the
            // second item's level is tested against 254.
            if (menu.Count > 1 && menu[1].MenuId.MenuLevel == 254)
            {
                //If the menu options are not live data related we are looking at a ECU menu
                foreach (ScanToolMenuItem menuItem in menu)
                {
                    // Item 0 is also tested here. For example, a list whose second item has level
                    // 254 but whose every item is a live data option returns false, while one
                    // non-live item is enough to return true at once.
                    if (!IsLiveDataMenu((H8_ECU_OPTIONS)menuItem.MenuId.MenuKey))
                    {
                        return true;
                    }
                }                
            }
            return false;
        }
        
        public bool IsEcuMenu(List<OmiScanListItem> list) 
        {
            bool blnRet = false;
            // Only the first entry's ListType is checked before every entry is converted to a menu
            // item.
            if (list != null && list.Count > 0 && list[0].ListType == OmiScanListType.Menu)
            {
                List<ScanToolMenuItem> p_TMis = new List<ScanToolMenuItem>();
                foreach (OmiScanListItem omiScanListItem in list)
                {
                    p_TMis.Add(omiScanListItem.Value as ScanToolMenuItem);
                }
                blnRet = IsEcuMenu(p_TMis);
            }
            return blnRet;
        }


        #endregion Vehicle Selection

        #region Basic Properties

        /// <summary>
        /// Each menu-available property combines "some provider was found" with the lock flag,
        /// except DTCClearMenuAvailable and SystemInfoMenuAvailable, which do not check the lock.
        /// </summary>
        public virtual bool DTCReadMenuAvailable { get { return _readDtcsAvailable && !_ecuMenuOptionsLocked; } }

        public virtual bool DTCClearMenuAvailable { get { return _clearDtcsAvailable; } }
        
        #region DTC Properties

        public virtual bool CanReadDtcs { get { return false; } }

        public virtual bool CanClearDtcs { get { return false; } }

        #endregion DTC Properties

        #region Live Data Properties

        /// <summary>
        /// The base state never runs live data, so it reports Stopped and every Can... capability
        /// below is false until a derived state overrides it.
        /// </summary>
        public virtual LiveDataModelState LiveDataModelState { get { return LiveDataModelState.Stopped; } }

        public virtual bool LiveDataMenuAvailable { get {  return _liveDataProviders.Count > 0 && !_ecuMenuOptionsLocked; } }

        public virtual bool CanStartLiveData { get { return false; } }

        public virtual bool CanStopLiveData { get { return false; } }

        public virtual bool CanAddLiveDataItem { get { return false; } }

        public virtual bool CanRemoveLiveDataItem { get { return false; } }

        #endregion Live Data Properties

        #region Actuator Properties

        public bool ActuatorMenuAvailable { get { return _actuatorsAvailable && !_ecuMenuOptionsLocked; } }
     
        public virtual bool CanStartActuators { get { return false; } }

        public virtual bool ActuatorsCanNavigateBack { get { return false; } }

        #endregion Actuator Properties

        #region EOBD Properties

        public bool EOBDMenuAvailable { get { return _eobdProviders.Count > 0 && !_ecuMenuOptionsLocked; } }

        public virtual bool CanStartEOBD { get { return false; } }

        public virtual bool EOBDCanNavigateBack { get { return false; } }

        #endregion EOBD Properties

        #region Special Function Properties

        public bool SpecialFunctionMenuAvailable { get { return _specialFunctionProviders.Count > 0 && !_ecuMenuOptionsLocked; } }

        public virtual bool CanStartSpecialFunction { get { return false; } }

        public virtual bool SpecialFunctionCanNavigateBack { get { return false; } }

        #endregion Special Function Properties

        #region System Info Properties

        /// <summary>
        /// Unlike the other menu checks, this ignores _ecuMenuOptionsLocked.
        /// </summary>
        public bool SystemInfoMenuAvailable { get { return _systemInfoProviders.Count > 0; } }

        #endregion Special Function Properties

        #region End Of Line Function Properties

        public bool EndOfLineFunctionMenuAvalible { get { return _endOfLineProviders.Count > 0 && !_ecuMenuOptionsLocked; } }

        public virtual bool CanStartEndOfLineTests { get { return false; } }

        public virtual bool EndOfLineTestsCanNaviagateBack { get { return false; } }

        #endregion End Of Line Function Properties

        #endregion Basic Properties

        #region Computed Properties

        /// <summary>
        /// This property is used by the generic implementations of the H8State interface's finctions
        /// to determine the behaviour of the device at any time, with an override in H8EcuOnlineState
        /// to artificially override those requests.
        /// </summary>
        public bool ECUMenuOptionsLocked { get { return _ecuMenuOptionsLocked; } }

        /// <summary>
        /// This property is not part of the H8State interface, it is a generic property used
        /// by all derived classes to implement lower level functionality, it is overridden
        /// by any state that can implement this property.
        /// </summary>
        public virtual bool CanReturnToTopLevelMenu { get { return false; } }

        /// <summary>
        /// This property is not part of the H8State interface, used to determine
        /// if the M1 has dispatched the expected UP request.
        /// </summary>
        public virtual bool IsAtTopLevelMenu { get { return false; } }

        #endregion Computed Properties

        public OmiScanDialog Dialog { get { return _dialog; } }

        public OmiScanListType ListType { get { return _listType; } }

        public Dictionary<string, OmiScanListItem> OmiScanList { get { return _omiScanList; } }

        public List<string> MenuSelections { get { return _menuSelections; } }

        public Dictionary<string, EcuItem> EcuListMenuItems { get { return _ecuListMenuItems; } }

        public Dictionary<string, ScanToolMenuId> EcuMenuItems { get { return _ecuMenuItems; } }

        /// <summary>
        /// Returns the same dictionary as EOBDProviders.
        /// </summary>
        public Dictionary<string, ScanToolMenuId> EOBDDataProviders { get { return _eobdProviders; } }

        public Dictionary<string, ScanToolMenuId> LiveDataProviders { get { return _liveDataProviders; } }

        public Dictionary<string, ScanToolMenuId> EOBDProviders { get { return _eobdProviders; } }

        public Dictionary<string, ScanToolMenuId> SpecialFunctionProviders { get { return _specialFunctionProviders; } }
        public Dictionary<string, ScanToolMenuId> EndOfLineTestProviders { get { return _endOfLineProviders; } }
        public Dictionary<string, ScanToolMenuId> RFIBProviders { get { return _rfibProviders; } }

        public Dictionary<string, ScanToolMenuId> SystemInfoProviders { get { return _systemInfoProviders; } }

        public List<H8LiveDataItem> AvailableLiveDataItems { get { return _availableLiveItems; } }

        public List<H8LiveDataItem> SelectedLiveDataItems { get { return _selectedLiveItems; } }

        public List<H8_ECU_OPTIONS> DTCInfoProviders { get { return _DTCInfoProviders; } }

        public H8Position H8CurrentPosition
        {
            get { return _h8Position; }
            set
            {
                // Logs on every assignment, including when the same position is set again.
                _h8Position = value;
                Brinetra.ThreeG.H8Debuging.H8Debug.Text("*** H8 Position Change*** " + _h8Position.ToString());
            }
        }

        public H8Model H8ModelObject { get { return _h8Model; } }

        public OmiScanApplicationMode H8AppMode { get { return _h8AppMode; } }

        public ScanToolLanguage CurrentLanguage { get { return _currentLanguage; } }

        public List<ScanToolLanguage> SupportedLanguages { get { return _supportedLanguages; } }

        public void Log(string sEvent, string sXML2Add)
        {
            // Logging goes through the session held by this state.
            _omiScanSession.Log(sEvent, sXML2Add);
        }

        //this is to make sure that all models implement this property that signifies that this model is H8
        public virtual bool CanDoReFlashManagment { get { return false; } }

        #endregion // Public Properties

        #region Protected Methods

        /// <summary>
        /// Rebuilds every feature group from _ecuMenuItems. Each entry is filed by its MenuKey read
        /// as an ECU option. Example: {"A": DTC_READ, "B": LIVE_N_ITEMS_3, "C": BLEEDING} gives
        /// DTCInfoProviders [DTC_READ] with read DTCs available, live data providers {"B"}, and
        /// special function providers {"C"}.
        /// </summary>
        protected void SetSupportedActions()
        {
            // Clearing first is what keeps the Add calls below from meeting keys left by an
            // earlier run. It also empties the current list and the ECU list items.
            ClearSupportedActions();

            foreach (string menuItem in _ecuMenuItems.Keys)
            {
                ScanToolMenuId currentMenuId = _ecuMenuItems[menuItem];

                H8_ECU_OPTIONS ecuOption = (H8_ECU_OPTIONS)currentMenuId.MenuKey;

                // Live data options are tested before the switch, so none of them can fall into
                // the special function default.
                if (IsLiveDataMenu(ecuOption))
                {
                    _liveDataProviders.Add(menuItem, currentMenuId);
                    continue;
                }
                switch (ecuOption)
                {
                    // UNKNOWN entries are dropped and appear in no group.
                    case H8_ECU_OPTIONS.UNKNOWN:
                        continue;
                    case H8_ECU_OPTIONS.DTC_READ:
                    case H8_ECU_OPTIONS.CON:
                    case H8_ECU_OPTIONS.DTC_READ_ALL:
                    case H8_ECU_OPTIONS.EOBD_READ_ALL:
                        _DTCInfoProviders.Add(ecuOption);
                        _readDtcsAvailable = true;
                        continue;
                    // Erase only sets the flag. It adds no provider entry.
                    case H8_ECU_OPTIONS.DTC_ERASE:
                        _clearDtcsAvailable = true;
                        continue;
                    case H8_ECU_OPTIONS.MIL:
                    case H8_ECU_OPTIONS.O2_SENSOR:
                    case H8_ECU_OPTIONS.NON_CON:
                    case H8_ECU_OPTIONS.SYSTEM:
                    case H8_ECU_OPTIONS.SYS_READY:
                    case H8_ECU_OPTIONS.FREEZE:
                    case H8_ECU_OPTIONS.OBD_STATUS:
                    case H8_ECU_OPTIONS.TST_SETUP:
                    case H8_ECU_OPTIONS.GENERAL_INFO:
                        _eobdProviders.Add(menuItem, currentMenuId);
                        continue;
                    // Actuators are tracked by the flag alone.
                    case H8_ECU_OPTIONS.ACT:
                        _actuatorsAvailable = true;
                        continue;
                    case H8_ECU_OPTIONS.INFO:
                    case H8_ECU_OPTIONS.RESTART:
                    case H8_ECU_OPTIONS.PRINT:
                    case H8_ECU_OPTIONS.KOEO:
                    case H8_ECU_OPTIONS.KOER:
                    case H8_ECU_OPTIONS.EMISSION:
                    case H8_ECU_OPTIONS.EMISSION_CLR:
                    case H8_ECU_OPTIONS.OUTPUT:
                    case H8_ECU_OPTIONS.TUNE:
                    case H8_ECU_OPTIONS.IMMOB:
                    case H8_ECU_OPTIONS.CIRCUIT:
                    case H8_ECU_OPTIONS.PROGRAM:
                    case H8_ECU_OPTIONS.ADVANCE:
                    case H8_ECU_OPTIONS.MIXTURE:
                    case H8_ECU_OPTIONS.BABS3CH:
                    case H8_ECU_OPTIONS.BABS4CH:
                    case H8_ECU_OPTIONS.VEHICLE_SEL:
                    case H8_ECU_OPTIONS.BASIC_SETTINGS:
                    case H8_ECU_OPTIONS.ADAPTION:
                    case H8_ECU_OPTIONS.ECM_LOGIN:
                    case H8_ECU_OPTIONS.ENCODE_ECU:
                    case H8_ECU_OPTIONS.LRN_SECURITY:
                    case H8_ECU_OPTIONS.MAINTENANCE:
                    case H8_ECU_OPTIONS.VIN:
                    case H8_ECU_OPTIONS.PN:
                    case H8_ECU_OPTIONS.BLEEDING:
                    case H8_ECU_OPTIONS.ECU_DATA:
                    case H8_ECU_OPTIONS.STORE_DATA:
                    case H8_ECU_OPTIONS.SERVICE_RESET:
                    case H8_ECU_OPTIONS.COMMANDS:
                    case H8_ECU_OPTIONS.SELF_TEST:
                    case H8_ECU_OPTIONS.REGENERATE:
                    case H8_ECU_OPTIONS.CONFIGURE:
                    case H8_ECU_OPTIONS.INJECT_PROG:
                    case H8_ECU_OPTIONS.DPF:
                    case H8_ECU_OPTIONS.CALIBRATION:
                    case H8_ECU_OPTIONS.ECU_SWAP:
                    case H8_ECU_OPTIONS.RELEASE_EPB:
                    case H8_ECU_OPTIONS.RESET_EPB:
                    case H8_ECU_OPTIONS.CHANGE_REAR_PADS:
                    case H8_ECU_OPTIONS.PAD_THICKNESS:
                    case H8_ECU_OPTIONS.BRAKEREPAIRS:
                    case H8_ECU_OPTIONS.RESET_BRAKES:
                    case H8_ECU_OPTIONS.SECURITY_ACCESS:
                    case H8_ECU_OPTIONS.SERVICE:
                    case H8_ECU_OPTIONS.WIGGLE_TEST:
                        _specialFunctionProviders.Add(menuItem, currentMenuId);
                        continue;
                    case H8_ECU_OPTIONS.EOL_STATICTEST:
                    case H8_ECU_OPTIONS.EOL_STATICTEST_POSTDYNAMICTEST:
                    case H8_ECU_OPTIONS.EOL_CONFIGURATION:
                        _endOfLineProviders.Add(menuItem, currentMenuId);
                        continue;
                    case H8_ECU_OPTIONS.READ_RFIB:
                        _readRFIBAvalible = true;
                        _rfibProviders.Add(menuItem, currentMenuId);
                        continue;

                    // Any option not named above, including values outside the enum, is treated as
                    // a special function.
                    default:
                        _specialFunctionProviders.Add(menuItem, currentMenuId);
                        continue;
                }
            }
        }

        /// <summary>
        /// Leaves _ecuMenuItems and the lock flag untouched, so SetSupportedActions can rebuild
        /// from the same source and a lock survives a rebuild.
        /// </summary>
        public void ClearSupportedActions()
        {
            _readDtcsAvailable = false;
            _clearDtcsAvailable = false;
            _actuatorsAvailable = false;
            _readRFIBAvalible = false;

            _liveDataProviders.Clear();
            _eobdProviders.Clear();
            _specialFunctionProviders.Clear();
            _systemInfoProviders.Clear();
            _ecuListMenuItems.Clear();
            _allLiveDataItems.Clear();
            _availableLiveItems.Clear();
            _selectedLiveItems.Clear();
            _DTCInfoProviders.Clear();
            _endOfLineProviders.Clear();
            _rfibProviders.Clear();
            _omiScanList.Clear();
        }

        protected void CopyStateProperties(H8StateBase state)
        {
            // Copies references rather than cloning, so the new state and the previous one share
            // the same list and dictionary instances. A Clear or Add in either state is seen by
            // both. The read DTC and actuator availability flags are copied from the fields, so
            // the lock flag is kept separate and a later unlock shows those menus again.
            _h8Position = state._h8Position;
            _readDtcsAvailable = state._readDtcsAvailable;
            // Read through the virtual property rather than the field, so a previous state that
            // overrides DTCClearMenuAvailable passes on its overridden answer.
            _clearDtcsAvailable = state.DTCClearMenuAvailable;
            _actuatorsAvailable = state._actuatorsAvailable;
            _ecuMenuOptionsLocked = state.ECUMenuOptionsLocked;
            _listType = state._listType;
            _omiScanList = state.OmiScanList;
            _ecuListMenuItems = state._ecuListMenuItems;
            _ecuMenuItems = state.EcuMenuItems;
            _eobdProviders = state.EOBDProviders;
            _liveDataProviders = state.LiveDataProviders;
            _allLiveDataItems = state._allLiveDataItems;
            _availableLiveItems = state.AvailableLiveDataItems;
            _selectedLiveItems = state.SelectedLiveDataItems;
            _specialFunctionProviders = state.SpecialFunctionProviders;
            _systemInfoProviders = state.SystemInfoProviders;
            _dialog = state.Dialog;
            _h8AppMode = state.H8AppMode;
            _currentLanguage = state._currentLanguage;
            _supportedLanguages = state._supportedLanguages;
            _DTCInfoProviders = state._DTCInfoProviders;
            _endOfLineProviders = state._endOfLineProviders;
            _readRFIBAvalible = state._readRFIBAvalible;
            _rfibProviders = state._rfibProviders;
        }

        protected void UpdateH8Position(H8Position position)
        {
        }

        public void LockECUMenuOptions()
        {
            // Signals through the static H8Model.Instance rather than this state's _h8Model, so
            // observers of that instance re-read the availability properties.
            _ecuMenuOptionsLocked = true;
            H8Model.Instance.SignalModelStateChanged();
        }

        public void UnLockECUMenuOptions()
        {
            // Clearing the lock restores the menus whose providers or flags are still set, without
            // rebuilding them.
            _ecuMenuOptionsLocked = false;
            H8Model.Instance.SignalModelStateChanged();
        }

        #endregion

        #region Actions

        /// <summary>
        /// Called by the constructor on the previous state just before its data is copied into the
        /// new state.
        /// </summary>
        protected abstract void ExitState();

        #region Public Methods

        public virtual void PerformOperation(
            H8Operations opp,
            params object[] paramList)
        {
            // Derived states that support operations must override this. The base always throws.
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void MenuUp()
        {
            _omiScanSession.MenuUp();            
        }

        public virtual void DialogResponse(OmiScanButton selection)
        {
            // A null selection is dropped and nothing is sent to the session.
            if (selection != null)
            {
                _omiScanSession.DialogResponse(selection.Value);
            }
        }

        public void DialogResponse(OmiScanButton selection, List<byte> response)
        {
            _omiScanSession.DialogResponse(selection.Value, response);
        }

        public void DialogResponce(DialogType eDialogType, OmiScanButton selection, string sText)
        {
            _omiScanSession.DialogResponse(eDialogType, selection.Value, sText);
        }

        public virtual void Initialized()
        {
        }

        public virtual void DialogRequest(OmiScanDialog dialog)
        {
            // Stored before signalling, so anything reacting to the signal reads the new dialog
            // through Dialog.
            _dialog = dialog;

            //Messy hack to sync views, without having to merge H8StateModelManager and H8Model
            H8ModelObject.SignalDialogRequested();
        }

        public virtual void LiveDataListComplete(List<H8LiveDataItem> liveDataItems)
        {
        }

        public virtual void LiveDataRead(LiveDataReading reading)
        {
        }

        public virtual void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            // Refills the same dictionary instance in place. Duplicate Ids keep their first
            // occurrence; for example, items with Ids "3", "3", "5" leave two entries, "3" (the
            // first one) and "5".
            _omiScanList.Clear();
            foreach (OmiScanListItem OSLI in omiScanList)
            {
                if (!_omiScanList.ContainsKey(OSLI.Id))
                {
                    _omiScanList.Add(OSLI.Id, OSLI); 
                }
            }

            // The list type and contents are both updated before the signal below, so listeners
            // see a consistent list.
            _listType = listType;

            //Messy hack to sync views, without having to merge H8StateModelManager and H8Model
            H8ModelObject.SignalListRecieved();
        }

        public virtual void OmiScanListSelect(string item)
        {
            OmiScanListItem value;
            // An Id not in the current list is ignored without error.
            if (this.OmiScanList.TryGetValue(item, out value))
            {
                _omiScanSession.OmiScanListSelect(value);
            }
        }

        public virtual void OmiScanListSelect(List<string> items)
        {
            // Sends at most one selection, for the first Id present. For example, ["9", "2", "5"]
            // with "2" and "5" both in the list selects only "2".
            foreach (string item in items)
            {
                OmiScanListItem value;
                if (this.OmiScanList.TryGetValue(item, out value))
                {
                    _omiScanSession.OmiScanListSelect(value);
                    break;
                }
            }
        }

        /// <summary>
        /// Matches by menu key rather than by list Id, skipping null and non-menu entries. The
        /// first match is sent; with no match, nothing is sent.
        /// </summary>
        public virtual void OmiScanListSelect(int itemId)
        {
            foreach (KeyValuePair<string, OmiScanListItem> listItem in this.OmiScanList)
            {
                OmiScanListItem omiListItem = listItem.Value;
                if(omiListItem != null)
                {
                    if (omiListItem.ListType == OmiScanListType.Menu)
                    {
                        ScanToolMenuItem item = (ScanToolMenuItem)listItem.Value.Value;
                        if(itemId == item.MenuId.MenuKey)
                        {
                            _omiScanSession.OmiScanListSelect(omiListItem);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the item straight to the session, without checking it against the current list.
        /// </summary>
        public virtual void OmiScanListSelect(OmiScanListItem item)
        {
            _omiScanSession.OmiScanListSelect(item);
        }

        public virtual void H8AppModeChanged(OmiScanApplicationMode h8AppMode)
        {
            // The mode is stored before the model is signalled, so handlers read the new value
            // from H8AppMode.
            _h8AppMode = h8AppMode;

            //Messy hack to sync views, without having to merge H8StateModelManager and H8Model
            H8ModelObject.SignalH8AppModeChanged(h8AppMode);

            // Enum.GetName returns null for a value the enum does not define, and the log line
            // then ends after the prefix.
            Brinetra.ThreeG.H8Debuging.H8Debug.Text("H8 Aplication Mode Changed: " + Enum.GetName(typeof(OmiScanApplicationMode), _h8AppMode));
        }

        #endregion Public Methods

        #region OBD Actions

        /// <summary>
        /// The base state ignores DTC results and device information. States that handle them
        /// override these.
        /// </summary>
        public virtual void DTCsRead(List<FaultType> DTCList)
        {
        }

        public virtual void OmiscanDeviceInformation(DeviceInfoType deviceInfoType, Object deviceInfo) {}

        #endregion OBD Actions

        /// <summary>
        /// An auto-property that CopyStateProperties does not carry over, so each new state starts
        /// at 0.
        /// </summary>
        public int LoggingAppId {get;set;}
        
        public void RUStillThere()
        {
            // Forwards a presence check to the session unchanged.
            _omiScanSession.RUStillThere();
        }

        #endregion Actions

    }
}
