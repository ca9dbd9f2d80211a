/*
 * Builds and runs a health-check scan over the ECUs reachable for a selected vehicle menu.
 * CreateHealthCheckItemList clears the lists and starts a background thread that first tries a
 * gateway-driven list for certain makes and otherwise builds one from database ECU groups
 * (autodetect entries before manual ones), then raises HealthCheckListCompletedEvent.
 * DoHealthCheckScan, under _lockObject, picks items by ECU type, closes open comms and contacts
 * each item in turn, raising name, found and progress events and reading faults through the shared
 * FaultCodeModel. AbortHealthCheckScan raises the abort flag that the scan loop checks between
 * items, then waits on the same lock before resetting it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Autodetect;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.HealthCheck;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.FaultCodes;
using Brinetra.ThreeG.Runtime.AppLayer.HealthCheck;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Runtime.CommsFramework;

namespace Brinetra.ThreeG.Runtime.UIModelLayer.HealthCheck
{
    public class HealthCheckModel : AppLayerModelBase, IHealthCheckModel
    {
        public AutodetectModel AutodetectModel { get; private set; }
        readonly FaultCodeModel _faultCodeModel;

        private const string EobdMnemonic = "ECU_NAME_ABSTRACT_SYSTEM_EOBD";

        public event EventHandler<HealthCheckItemListEventArgs> HealthCheckListCompletedEvent;
        public event EventHandler<HealthCheckItemEventArgs> InitialiseEcuFoundEvent;
        public event EventHandler<HealthCheckItemEventArgs> EcuTypeFoundEvent;
        public event EventHandler<EventArgs> ScanningItemsUpdateCompletedEvent;
        public event EventHandler<HealthCheckStatusStringEventArgs> ScanningItemEcuNameEvent;
        public event EventHandler<HealthCheckScanningEventArgs> ScanningItemsUpdateEvent;

        private List<HealthCheckItem> _healthCheckItemsSelectedForScan;
        private List<HealthCheckItem> _healthCheckItems;
        private Dictionary<string, string> _autodetectEcuList;

        /// <summary>
        /// Only items built by the gateway-driven list set GatewaySystemsDetected, so this is true
        /// only after that path produced at least one item.
        /// </summary>
        public bool GatewaySystemsAvailable
        {
            get
            {
                if (_healthCheckItems != null)
                {
                    return _healthCheckItems.Any(item => item.GatewaySystemsDetected);
                }
                return false;
            }
        }

        private readonly object _lockObject = new object();
        /// <summary>
        /// ECUs whose type mnemonic appears here are skipped in both passes of the database-built
        /// list.
        /// </summary>
        private readonly List<string> _ecuTypeExclusionlist = new List<string> { "ECU_TYPE_GUIDEDROUTINE" };

        public HealthCheckModel()
        {
            AutodetectModel = new AutodetectModel();
            _faultCodeModel = new FaultCodeModel(false);

            _healthCheckItemsSelectedForScan = new List<HealthCheckItem>();
            _healthCheckItems = new List<HealthCheckItem>();
            // Keys are hex strings such as "0x1F"; values are ECU mnemonics that are later looked
            // up with GetECUFromMnemonic.
            _autodetectEcuList = AutodetectEcuFileReader.GetAutodetectEcusList();

            CreateEobdHealthCheckItem();
        }

        /// <summary>
        /// Holds _lockObject for the whole scan, so a second scan or an abort's reset waits until
        /// this one returns.
        /// </summary>
        public void DoHealthCheckScan(List<string> ecuTypesToScan)
        {
            lock (_lockObject)
            {
                ScanInProgress = true;

                // ScanHealthCheckItems only appends, so the selection is emptied here to keep
                // items from an earlier scan out.
                _healthCheckItemsSelectedForScan.Clear();

                // A scan has at least the EOBD entry to try, when the database holds one, even
                // when no list was built for the make.
                if (_healthCheckItems.Count == 0)
                {
                    var eobdItem = CreateEobdHealthCheckItem();
                    if (eobdItem != null)
                    {
                        _healthCheckItems.Add(eobdItem);
                    }
                }

                _faultCodeModel.AllowErrorForm = false;
                // Closes any connections left open before the first item is contacted.
                SessionManager.Instance.CloseAllComms();

                // ScanHealthCheckItems returns false only when the abort flag was already set on
                // entry; a scan stopped part-way still returns true and raises the completed
                // event.
                if (ScanHealthCheckItems(ecuTypesToScan))
                {
                    if (ScanningItemsUpdateCompletedEvent != null)
                    {
                        ScanningItemsUpdateCompletedEvent(this, new EventArgs());
                    }
                }
                    
                ScanInProgress = false;
            }
        }

        /// <summary>
        /// Autodetect items use the ECU found during the scan, and only once one was found;
        /// otherwise the fault model keeps whatever ECUID it last had. Faults are copied onto the
        /// item only when the read returned no error and produced a list.
        /// </summary>
        public void ReadFaultsFor(HealthCheckItem healthCheckItem)
        {
            if (healthCheckItem.IsAutoDetect)
            {
                if (healthCheckItem.DetectedEcuId != System.Guid.Empty)
                {
                    _faultCodeModel.ECUID = healthCheckItem.DetectedEcuId;
                }
            }
            else
            {
                _faultCodeModel.ECUID = healthCheckItem.EcuId;
            }

            healthCheckItem.FaultsErrorContainer = _faultCodeModel.ReadFaults();
            if (healthCheckItem.FaultsErrorContainer == null && _faultCodeModel.Faults != null)
            {
                healthCheckItem.Faults = _faultCodeModel.Faults;
            }
        }

        /// <summary>
        /// Picks the ECU the same way as ReadFaultsFor; after a clear with no error it re-reads
        /// faults, so the item's Faults show what remains after the clear.
        /// </summary>
        public void ClearFaultsFor(HealthCheckItem healthCheckItem)
        {
            if (healthCheckItem.IsAutoDetect)
            {
                if (healthCheckItem.DetectedEcuId != System.Guid.Empty)
                {
                    _faultCodeModel.ECUID = healthCheckItem.DetectedEcuId;
                }
            }
            else
            {
                _faultCodeModel.ECUID = healthCheckItem.EcuId;
            }

            healthCheckItem.FaultsErrorContainer = _faultCodeModel.ClearFaults();
            if (healthCheckItem.FaultsErrorContainer == null)
            {
                ReadFaultsFor(healthCheckItem);
            }
        }

        public bool ScanInProgress { get; private set; }

        /// <summary>
        /// The flag is set outside the lock so a running scan loop can see it; the lock then blocks
        /// until DoHealthCheckScan returns, and only then are the flag and layer flags reset. With
        /// no scan running, the reset happens at once.
        /// </summary>
        public void AbortHealthCheckScan()
        {
            AutodetectModel.AbortSignal = true;

            lock (_lockObject)
            {
                AutodetectModel.AbortSignal = false;
                AutodetectModel.SupportLayersFlags = AutodetectPhysicalLayer.None;
            }
        }

        private void RaiseEcuFoundEvent(HealthCheckItem healthCheckItem)
        {
            if (InitialiseEcuFoundEvent != null)
            {
                InitialiseEcuFoundEvent(this, new HealthCheckItemEventArgs(healthCheckItem));
            }
        }

        private void RaiseScanningItemEcuNameEvent(string ecuName)
        {
            if (ScanningItemEcuNameEvent != null)
            {
                ScanningItemEcuNameEvent(this, new HealthCheckStatusStringEventArgs(ecuName));
            }
        }

        private void RaiseScanningItemsUpdateEvent(HealthCheckItem healthCheckItem, int percentComplete)
        {
            if (ScanningItemsUpdateEvent != null)
            {
                ScanningItemsUpdateEvent(this, new HealthCheckScanningEventArgs(healthCheckItem, percentComplete));
            }
        }

        /// <summary>
        /// Integer division truncates: 1 of 3 gives 33 and 3 of 3 gives 100. Callers only pass a
        /// maximum greater than zero.
        /// </summary>
        private int CalculatePercent(int current, int maximum)
        {
            return (current * 100) / maximum;
        }

        /// <summary>
        /// "ECU_TYPE_ALL_SYSTEMS" selects every item; otherwise an item is selected only when its
        /// EcuType is in the list exactly. The abort flag is checked once before selection and
        /// again before each item.
        /// </summary>
        private bool ScanHealthCheckItems(List<string> ecuTypesToScan)
        {
            if (AutodetectModel.AbortSignal)
            {
                _log.Debug(string.Format("Unable to begin scan of healthcheck items - reason : AutodetectModel.AbortSignal"));
                return false;
            }
            
            if (ecuTypesToScan.Contains("ECU_TYPE_ALL_SYSTEMS"))
            {
                foreach (HealthCheckItem healthCheckItem in _healthCheckItems)
                {
                    _healthCheckItemsSelectedForScan.Add(healthCheckItem);
                }
            }
            else
            {
                foreach (HealthCheckItem healthCheckItem in _healthCheckItems)
                {
                    if (ecuTypesToScan.Contains(healthCheckItem.EcuType))
                    {
                        _healthCheckItemsSelectedForScan.Add(healthCheckItem);
                    }
                }
            }

            int counter = 0;
            if (_healthCheckItemsSelectedForScan != null && _healthCheckItemsSelectedForScan.Count > 0)
            {
                foreach (HealthCheckItem healthCheckItem in _healthCheckItemsSelectedForScan)
                {
                    if (AutodetectModel.AbortSignal)
                    {
                        break;
                    }
                    
                    // The counter is pre-incremented, so the first of four items reports 25 and
                    // the last reports 100.
                    ScanHealthCheckItem(healthCheckItem, CalculatePercent(++counter, _healthCheckItemsSelectedForScan.Count));
                }
            }
            return true;
        }

        /// <summary>
        /// Items with an autodetect ECU are found by running the autodetect sequence from its
        /// initial step; items with only a fixed EcuId are contacted directly by starting comms. An
        /// item with neither ID raises no events. Any exception is logged and swallowed, so the
        /// loop in ScanHealthCheckItems goes on to the next item.
        /// </summary>
        private void ScanHealthCheckItem(HealthCheckItem healthCheckItem, int percentComplete)
        {
            try
            {
                // A zero value leaves the layer flags from the menu or from an earlier item in
                // place.
                if (healthCheckItem.EcuMnemonicPhysicalLayers != 0)
                {
                    AutodetectModel.SupportLayersFlags = (AutodetectPhysicalLayer)healthCheckItem.EcuMnemonicPhysicalLayers;
                }

                if (healthCheckItem.AutodetectEcuId != Guid.Empty)
                {
                    RaiseScanningItemEcuNameEvent(healthCheckItem.AutodetectEcuName);
                    WakeupStep aStep = _database.GetInitialAutodetectStep(healthCheckItem.AutodetectEcuId);
                    if (aStep != null)
                    {
                        Error error;

                        var passedEcu = AutodetectModel.DoAutodetect(aStep, out error);
                        // An empty result means autodetect found no ECU, so no ECU system is
                        // obtained and the error from DoAutodetect decides the outcome.
                        if (passedEcu != Guid.Empty)
                        {
                            _sessionMgr.ObtainECUSystemFromAutodetect(_manufacturerId, passedEcu, out error);
                        }

                        // DetectedEcuId is stored before the lookup; faults are read and the found
                        // event raised only when the detected ID resolves to an ECU in the
                        // database.
                        if (error == null)
                        {
                            ECUData ecu = _database.GetECU(passedEcu);
                            healthCheckItem.DetectedEcuId = passedEcu;
                            if (ecu != null)
                            {
                                ReadFaultsFor(healthCheckItem);

                                RaiseEcuFoundEvent(healthCheckItem);
                            }
                        }
                        else
                        {
                            healthCheckItem.ErrorContainer = error;
                        }
                    }
                    // Raised whether or not an initial step existed or detection succeeded, so
                    // progress still advances for failed items.
                    RaiseScanningItemsUpdateEvent(healthCheckItem, percentComplete);
                }
                else if (healthCheckItem.EcuId != System.Guid.Empty)
                {
                    RaiseScanningItemEcuNameEvent(healthCheckItem.EcuName);
                    
                    Error error;
                    var ecuSys = _sessionMgr.ObtainECUSystem(_manufacturerId, healthCheckItem.EcuId, true, out error);
                    if (error == null)
                    {
                        byte[][] Service21ResponseBytes;
                        error = ecuSys.Services.StartComms(out Service21ResponseBytes);
                        // Faults are read and the found event raised only once comms have started.
                        if (error == null)
                        {
                            ReadFaultsFor(healthCheckItem);

                            RaiseEcuFoundEvent(healthCheckItem);
                        }
                    }
                    else
                    {
                        healthCheckItem.ErrorContainer = error;
                    }
                    RaiseScanningItemsUpdateEvent(healthCheckItem, percentComplete);
                }
            }
            catch (Exception ex)
            {
                _log.Debug("HealthCheckModel - exception in ScanHealthCheckItem ", ex);
            }
        }

        /// <summary>
        /// Both lists are cleared on the calling thread before the worker starts; the method
        /// returns at once, and the finished list arrives through HealthCheckListCompletedEvent.
        /// </summary>
        public void CreateHealthCheckItemList(MenuItem3G menuSelection)
        {
            if (_healthCheckItemsSelectedForScan != null && _healthCheckItemsSelectedForScan.Count > 0)
            {
                _healthCheckItemsSelectedForScan.Clear();
            }

            if (_healthCheckItems != null && _healthCheckItems.Count > 0)
            {
                _healthCheckItems.Clear();
            }

            AutodetectModel.SupportLayersFlags = (AutodetectPhysicalLayer)(_database.GetPhysicalLayersFromMenuItemId(menuSelection.MenuItemId));
            var thread = new Thread(() => AddEcusToHealthCheckItemList(menuSelection));
            thread.Start();
        }


        /// <summary>
        /// Runs only for the makes that GetDynamicEcuMnemonicForVehicleSelection recognises: it
        /// autodetects the gateway ECU on CAN and K-line with its own AutodetectModel, opens that
        /// ECU's system and asks its services which ECUs it identified. Returns whether
        /// _healthCheckItems holds anything, which, with the list cleared beforehand, means whether
        /// this path added items.
        /// </summary>
        private bool CreateDynamicHealthCheckItemList(MenuItem3G menuSelection)
        {
            var ecuMnemonic = GetDynamicEcuMnemonicForVehicleSelection(menuSelection.MenuItemMnemonic);
            if (!string.IsNullOrEmpty(ecuMnemonic))
            {
                _log.Debug(string.Format("HealthCheckModel.CreateDynamicHealthCheckOptions. ecuMnemonic = {0}", ecuMnemonic));
                SessionManager.Instance.CloseAllComms();
                Error error = null;
                var ecuData = _database.GetECUFromMnemonic(ecuMnemonic);
                if (ecuData != null)
                {
                    var step = _database.GetInitialAutodetectStep(ecuData.Id);
                    if (step != null)
                    {
                        var autodetectModel = new AutodetectModel {SupportLayersFlags = AutodetectPhysicalLayer.CAN | AutodetectPhysicalLayer.KLINE};//VAG = CAN, BENTLEY = KLINE, OBDII = both

                        var passedEcu = autodetectModel.DoAutodetect(step, out error);
                        // If detection found nothing, the lookup can replace ecuData with null,
                        // and then no ECU system is obtained below.
                        ecuData = _database.GetECU(passedEcu);
                    }

                    //if step is not null, then ecuData will be set by the time we hit the next block, so recheck...
                    if (ecuData != null)
                    {
                        //add comms menu for this ecu to the session
                        error = ObtainECUSystem(ecuData.Id);
                    }
                }
                if (error == null && _ecuSystem != null)
                {
                    AutodetectPhysicalLayer physicalLayer = AutodetectPhysicalLayer.None;

                    List<int> identifiedEcuList = new List<int>();
                    // The services fill the physical layer and the identified ECU numbers, and
                    // receive the selection list by reference.
                    _ecuSystem.Services.InitialiseDynamicHealthCheckOptions(ref _healthCheckItemsSelectedForScan, ref physicalLayer, ref identifiedEcuList);

                    Dictionary<string, string> ecusList = _autodetectEcuList;

                    // Gateway-built items carry no per-item layers, so this setting stays in force
                    // for every one of them during the scan.
                    AutodetectModel.SupportLayersFlags = physicalLayer;

                    foreach (var ecuId in identifiedEcuList)
                    {
                        // Formats each number as two uppercase hex digits with a "0x" prefix, e.g.
                        // 31 becomes "0x1F", to match the keys of the autodetect ECU list.
                        var hexVal = string.Format("0x{0}", ecuId.ToString("X2"));
                        if (ecusList.ContainsKey(hexVal))
                        {
                            ECUData ecuData2 = _database.GetECUFromMnemonic(ecusList[hexVal]);
                            if (ecuData2 != null && ecuData2.Id != System.Guid.Empty)
                            {
                                var healthCheck = new HealthCheckItem
                                {
                                    IsAutoDetect = true,
                                    AutodetectEcuId = ecuData2.Id,
                                    AutodetectEcuName = ecuData2.NameText.Text,
                                    EcuType = ecuData2.TypeText.Mnemonic,
                                    GatewaySystemsDetected = true,
                                };

                                _healthCheckItems.Add(healthCheck);
                            }
                        }
                    }

                    if (_healthCheckItems == null || _healthCheckItems.Count == 0)
                    {
                        _log.Info("no dynamic health check items found for : " + ecuMnemonic);
                    }
                }
            }
            return _healthCheckItems.Any();
        }

        /// <summary>
        /// Runs on the worker thread started by CreateHealthCheckItemList.
        /// </summary>
        private void AddEcusToHealthCheckItemList(MenuItem3G menuItem3G)
        {
            if (!CreateDynamicHealthCheckItemList(menuItem3G))
            {
                List<EcuDataGroup> ecuList = _database.GetAll3GEcusAngGroupsFromMenuId(menuItem3G.MenuItemId);

                //add the autodetect ecus first. Otherwise autodetect is called on ecus already identified. this tries to call 
                //vag security access - but the system is already security unlocked, causing a service not supported pfc message to be sent, closing the connection.
                //although health check handles this fault and ignores it, it would jeopardise the scan.
                //health check doesn't call init_link unless the item is an autodetect.
                foreach (EcuDataGroup healthCheckEcuData in ecuList)
                {
                    if (healthCheckEcuData.ecuData != null)
                    {
                        if (!_ecuTypeExclusionlist.Contains(healthCheckEcuData.ecuData.TypeText.Mnemonic))
                        {
                            if (!string.IsNullOrEmpty(healthCheckEcuData.ecuData.TypeText.Mnemonic))
                            {
                                if (_healthCheckItems != null)
                                {
                                    foreach (var item in _healthCheckItems)
                                    {

                                        if (item.AutodetectEcuId == healthCheckEcuData.ecuData.Id)
                                        {
                                            break;
                                        }
                                    }

                                    // Autodetect ECUs are added first; entries whose name contains
                                    // "eobd" in any case are left out.
                                    if (healthCheckEcuData.ecuData.IsAutodetect)
                                    {
                                        var healthCheck = new HealthCheckItem
                                        {
                                            AutodetectEcuId = healthCheckEcuData.ecuData.Id,
                                            AutodetectEcuName = healthCheckEcuData.ecuData.NameText.Text,
                                            EcuMnemonicPhysicalLayers = healthCheckEcuData.ecuGroupItem.EcuMnemonicPhysicalLayers,
                                            EcuType = healthCheckEcuData.ecuData.TypeText.Mnemonic,
                                            GatewaySystemsDetected = false,
                                            IsAutoDetect = true
                                        };

                                        if (!healthCheckEcuData.ecuData.NameText.Text.ToLower().Contains("eobd"))
                                        {
                                            _healthCheckItems.Add(healthCheck);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Manual ECUs are collected separately so that the check below compares only
                // against the autodetect items already in the list.
                List<HealthCheckItem> manualEcusItems = new List<HealthCheckItem>();

                foreach (EcuDataGroup healthCheckEcuData in ecuList)
                {
                    if (healthCheckEcuData.ecuData != null)
                    {
                        if (!_ecuTypeExclusionlist.Contains(healthCheckEcuData.ecuData.TypeText.Mnemonic))
                        {
                            if (!string.IsNullOrEmpty(healthCheckEcuData.ecuData.TypeText.Mnemonic))
                            {
                                if (!healthCheckEcuData.ecuData.IsAutodetect)
                                {
                                    if (_healthCheckItems != null)
                                    {
                                        // A manual ECU is skipped when an autodetect item already
                                        // has its type mnemonic; for example, an autodetect item
                                        // of some type hides every manual ECU of that same type.
                                        if (!_healthCheckItems.Any(item => (string.Compare(healthCheckEcuData.ecuData.TypeText.Mnemonic, item.EcuType) == 0)))
                                        {
                                            var newItem = new HealthCheckItem
                                            {
                                                EcuId = healthCheckEcuData.ecuData.Id,
                                                EcuName = healthCheckEcuData.ecuData.NameText.Text,  
                                                EcuMnemonicPhysicalLayers = healthCheckEcuData.ecuGroupItem.EcuMnemonicPhysicalLayers,
                                                EcuType = healthCheckEcuData.ecuData.TypeText.Mnemonic,
                                                GatewaySystemsDetected = false,
                                                IsAutoDetect = false /* there is a separate one (autodetect ecu) in the structure */
                                            };

                                            // Entries named with "eobd" are dropped, and a second
                                            // entry with the same EcuId is not added twice.
                                            if (!healthCheckEcuData.ecuData.NameText.Text.ToLower().Contains("eobd") &&
                                                    manualEcusItems.All(manualItem => manualItem.EcuId != newItem.EcuId))
                                            {
                                                manualEcusItems.Add(newItem);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (manualEcusItems.Count > 0)
                {
                    if (_healthCheckItems != null)
                    {
                        _healthCheckItems.AddRange(manualEcusItems);
                    }
                }
            }

            // Raised even when the list is empty, as long as there is a subscriber.
            if (HealthCheckListCompletedEvent != null)
            {
                if (_healthCheckItems != null)
                {
                        _log.Info("Created initial health check items list : count = "+ _healthCheckItems.Count);

                    HealthCheckListCompletedEvent(this, new HealthCheckItemListEventArgs(_healthCheckItems));
                }
            }
        }

        /// <summary>
        /// Returns null when the EOBD mnemonic is not in the database or maps to an empty ID.
        /// Unlike the other builders, EcuType takes the type's Text rather than its Mnemonic, so a
        /// type filter in ScanHealthCheckItems is compared against that text. The item is not
        /// autodetect, so a scan contacts it directly through its EcuId.
        /// </summary>
        private HealthCheckItem CreateEobdHealthCheckItem()
        {
            var ecuData = _database.GetECUFromMnemonic(EobdMnemonic);
            if (ecuData != null)
            {
                if (ecuData.Id != Guid.Empty)
                {
                    var healthCheck = new HealthCheckItem
                    {
                        EcuId = ecuData.Id,
                        EcuName = ecuData.NameText.Text,
                        EcuType = ecuData.TypeText.Text
                    };

                    return healthCheck;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Returns the gateway autodetect mnemonic for the five listed menus; any other menu gets
        /// an empty string, which makes CreateDynamicHealthCheckItemList skip the gateway path.
        /// </summary>
        private string GetDynamicEcuMnemonicForVehicleSelection(string vehicleSelection)
        {
            if (vehicleSelection == "MENU_AUDI" ||
                vehicleSelection == "MENU_BENTLEY" ||
                vehicleSelection == "MENU_SEAT" ||
                vehicleSelection == "MENU_SKODA" ||
                vehicleSelection == "MENU_VW")
            {
                return "ECU_NAME_ABSTRACT_VAG_BODY_GATEWAY_AUTODETECT";
            }
                        
            return string.Empty;
        }

    }
}
