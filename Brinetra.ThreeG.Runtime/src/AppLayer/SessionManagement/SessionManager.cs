/*
 * Keeps one session manager that owns the ECU communication systems the system factory builds from
 * database configuration. It holds them in two inventories: ECU systems keyed by the hash of the
 * ECU Guid, and autodetect systems keyed by the hash of the wakeup-step Guid. Before a new system
 * is built, the comms of the held systems are closed and both inventories cleared; a held entry is
 * reused after the other systems are closed. In the autodetect flow, a wakeup-step system is
 * obtained first. ObtainECUSystemFromAutodetect then builds the detected ECU's system and, where
 * the types match, hands it the running autodetect channel with merged configuration before
 * starting keep-awake, periodic messages and security access. Failures come back as Error objects,
 * and one lock object guards both inventories.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Utilities.Logging;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Autodetect;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.DataTypes.Errors;
using System.Linq;

namespace Brinetra.ThreeG.Runtime.AppLayer.SessionManagement
{
    /// <summary>
    /// Created lazily on the first read of Instance. The inventories, lock and SelectedDevice are
    /// instance fields, so an object assigned through the Instance setter does not see the systems
    /// held by the previous one.
    /// </summary>
    public class SessionManager : ISessionManager
    {
        #region Declarations
        IThreeGLog _log = Logging.GetLog();
        private static ISessionManager instance;
        /// <summary>
        /// ECU systems are keyed by ecuId.GetHashCode(), an int, rather than by the Guid itself.
        /// Every lookup, insert and indexer use in this class applies the same hash, so keys stay
        /// consistent.
        /// </summary>
        private SystemInventory _systemInventory = new SystemInventory();
        /// <summary>
        /// Autodetect systems are keyed the same way by WakeupStepID.GetHashCode(). They are kept
        /// apart from the ECU inventory so that ObtainECUSystemFromAutodetect can find running
        /// wakeup channels and hand one over to a newly built ECU system.
        /// </summary>
        private AutodetectInventory _autodetectInventory = new AutodetectInventory();
        private SystemFactory _systemFactory = SystemFactory.Instance;
        private IDBData _database = DBData.Instance;
        /// <summary>
        /// One lock object used for both inventories: it guards adds and the close-and-clear loops
        /// of the ECU inventory and of the autodetect inventory alike.
        /// </summary>
        private Object _systemInventoryLock = new Object();
        #endregion

        #region Ctor() : Singleton
        private SessionManager() { }

        public static ISessionManager Instance
        {
            get
            {
                // The instance is built on the first read only; after that, the same object is
                // returned until the setter replaces it.
                if (instance == null)
                {
                    instance = new SessionManager();
                }
                return instance;
            }
            set
            {
                instance = value;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Defaults to VCD until a system is built. ObtainECUSystem, ObtainAutodetectSystem and
        /// ObtainECUSystemFromAutodetect overwrite it from the factory's DeviceInUse before
        /// checking whether creation succeeded, so it can change even when creation failed.
        /// </summary>
        public AvailableDevices SelectedDevice { get; set; } = AvailableDevices.VCD;

        #endregion

        #region Methods

        /// <summary>
        /// Asks the device factory for the VCD device and pings it only when it is already open.
        /// When the device is not open, no ping is sent and the error from GetDevice is returned
        /// unchanged.
        /// </summary>
        public Error PingVCD()
        {
            Device dev;
            Error er = DeviceFactory.Instance.GetDevice(AvailableDevices.VCD, out dev);
            if (dev.IsOpen)
            {
                er = dev.Ping();
            }
            return er;

        }

        /// <summary>
        /// Resolves a mnemonic to its ECUData and then builds or reuses the system through the Guid
        /// overload, with connect true and stop-comms on ECU change true. Each of the three failure
        /// paths creates and logs its own Error: an empty mnemonic, no ECUData found, or a null
        /// system returned without an error.
        /// </summary>
        public IEcuSystem ObtainECUSystem(string ecuMnemonic, Guid manufacturerId, out Error error)
        {
            IEcuSystem ecu = null;
            error = null;

            // Only the empty string is rejected here; null is not equal to "" and goes on to the
            // database lookup.
            if (ecuMnemonic != "")
            {
                ECUData ecuData = _database.GetECUFromMnemonic(ecuMnemonic);

                if (ecuData != null)
                {
                    ecu = ObtainECUSystem(manufacturerId, ecuData.Id, true, out error);
                    // The inner call can return null while leaving error null, so a generic
                    // retrieval error is made here. This way a null result from this overload
                    // always comes with an Error.
                    if (ecu == null && error == null)
                    {
                        error = new Error(null, ErrorLevel.Error, ErrorNumberType.RuntimeLayer_ECUInformationRetrieval, "Unable to create ECUSystem", "ECU Mnemonic = " + ecuMnemonic);
                        _log.Debug(error);
                    }
                }
                else
                {
                    error = new Error(null, ErrorLevel.Error, ErrorNumberType.RuntimeLayer_ECUInformationRetrieval, "Unable to obtain ECUData for Mnemonic", "ECU Mnemonic = " + ecuMnemonic);
                    _log.Debug(error);
                }
            }
            else
            {
                error = new Error(null, ErrorLevel.Error, ErrorNumberType.RuntimeLayer_InvalidParameter, "ECU Mnemonic is invalid", "");
                _log.Debug(error);
            }

            return ecu;
        }

        /// <summary>
        /// Defaults connect and sendStopCommsOnEcuChange to true.
        /// </summary>
        public IEcuSystem ObtainECUSystem(Guid manufacturerId, Guid ecuId, out Error error)
        {
            return ObtainECUSystem(manufacturerId, ecuId, true, out error);
        }

        /// <summary>
        /// Defaults sendStopCommsOnEcuChange to true.
        /// </summary>
        public IEcuSystem ObtainECUSystem(Guid manufacturerId, Guid ecuId, bool connect, out Error error)
        {
            return ObtainECUSystem(manufacturerId, ecuId, connect, out error, true);
        }

        /// <summary>
        /// Defaults connect to true, keeping the caller's stop-comms choice.
        /// </summary>
        public IEcuSystem ObtainECUSystem(Guid manufacturerId, Guid ecuId, out Error error, bool sendStopCommsOnEcuChange)
        {
            return ObtainECUSystem(manufacturerId, ecuId, true, out error, sendStopCommsOnEcuChange);
        }

        /// <summary>
        /// The core lookup-or-build path. A system already held for ecuId is reused after the other
        /// systems are closed. Otherwise, all comms are closed, both inventories are cleared, and a
        /// system is built from the database configuration of every mnemonic linked to ecuId. Only
        /// a successful build is stored. Errors and exceptions come back through error, not as
        /// thrown exceptions.
        /// </summary>
        public IEcuSystem ObtainECUSystem(Guid manufacturerId, Guid ecuId, bool connect, out Error error, bool sendStopCommsOnEcuChange)
        {
            SystemControl sysCtrl = null;
            IEcuSystem ecuSystem = null;

            error = null;
            try
            {
                // Reuse path. The other ECU systems with running comms are closed, along with
                // every autodetect system whatever its state. The held system is opened only when
                // that close reports no error.
                if (_systemInventory.Inventory.TryGetValue(ecuId.GetHashCode(), out sysCtrl))
                {
                    error = CheckAndCloseAllOtherComms(ecuId, sendStopCommsOnEcuChange);
                    if (error == null)
                    {
                        ecuSystem = sysCtrl.System;
                        // The argument is true only when the system's comms are not running. For
                        // example, a held system whose comms are still up is called with
                        // Open(false).
                        error = ecuSystem.Open(!ecuSystem.IsCommsRunning);
                    }
                }
                else
                {
                    IEcuSystem newSystem = null;
                    // New-system path. Closes running ECU systems and any autodetect system that
                    // is running or still holds a channel, then clears both inventories. As a
                    // result, the ECU inventory holds nothing but the system added below.
                    error = CheckAndCloseAllComms(sendStopCommsOnEcuChange);
                    if (error == null)
                    {
                        sysCtrl = new SystemControl();

                        // GetEcus maps each mnemonic to an ECU Id. The configuration and services
                        // dictionaries use the same mnemonics as keys, so the factory can pair
                        // each configuration with its service list.
                        Dictionary<string, Guid> Ecus = _database.GetEcus(ecuId);
                        Dictionary<string, Configuration> configurations = new Dictionary<string, Configuration>();
                        Dictionary<string, List<AssemblyClassData>> services = new Dictionary<string, List<AssemblyClassData>>();
                        foreach (string mnemonic in Ecus.Keys)
                        {
                            configurations.Add(mnemonic, _database.GetECUConfiguration(Ecus[mnemonic]));
                            services.Add(mnemonic, _database.GetECUServices(Ecus[mnemonic]));
                            if (this._log != null)
                            {
                                this._log.Debug("System Mnemonic: " + mnemonic);
                            }
                        }

                        // Two or more mnemonics take the multi-ECU overload, which also gets the
                        // database's DefaultEcuInstance. Exactly one mnemonic uses the plain
                        // overload.
                        if (Ecus.Keys.Count > 1)
                        {
                            error = _systemFactory.CreateEcu(configurations, services, connect, _database.DefaultEcuInstance, out newSystem);
                        }
                        else
                        {
                            error = _systemFactory.CreateEcu(configurations, services, connect, out newSystem);
                        }

                        // Sorting the case when the app uses SelectedDevice for its internal logic
                        sysCtrl.System = newSystem;
                        string className = _systemFactory.DeviceInUse.ToString();

                        // Enum.Parse is called with ignoreCase false, so the factory's DeviceInUse
                        // name must match an AvailableDevices member exactly. Otherwise it throws
                        // ArgumentException, which the catch below turns into an Error.
                        SelectedDevice = (AvailableDevices)Enum.Parse(typeof(AvailableDevices), className, false);
                        if (error == null)
                        {
                            sysCtrl.ECUID = ecuId;
                            sysCtrl.ManufacturerId = manufacturerId;

                            // Dictionary.Add throws on a duplicate key. Here the key was absent
                            // when checked, and the inventory has just been cleared.
                            lock (this._systemInventoryLock)
                            {
                                _systemInventory.Inventory.Add(ecuId.GetHashCode(), sysCtrl);  
                            }

                            ecuSystem = sysCtrl.System;
                        }
                        else
                        {
                            if (ecuSystem != null) { ecuSystem.Dispose(); }
                            ecuSystem = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the database, factory, Open or Enum.Parse is wrapped and
                // logged. ecuSystem may already be set when this runs, for example if Open throws
                // on the reuse path, so callers need to check both error and the returned system.
                error = new Error(ex, ErrorLevel.Error, ErrorNumberType.RuntimeLayer_ECUSystem, "Exception in ObtainECUSystem()", "");
                _log.Debug(error);
            }

            return ecuSystem;
        }

        /// <summary>
        /// Builds without closing other comms first, and returns a held system as is, without
        /// opening it. If the first CreateEcu fails, CloseAllComms closes everything, empties both
        /// inventories and clears down devices. The configuration is then reloaded from the
        /// database and creation is tried once more. SelectedDevice is left unchanged here, and
        /// exceptions are wrapped but not logged.
        /// </summary>
        public IEcuSystem ObtainECUSystemMANUAL(Guid manufacturerId, Guid ecuId, out Error error)
        {
            SystemControl sysCtrl = null;
            IEcuSystem ecuSystem = null;
            Dictionary<string, Configuration> configurations = new Dictionary<string, Configuration>();
            Dictionary<string, List<AssemblyClassData>> services = new Dictionary<string, List<AssemblyClassData>>();

            error = null;
            try
            {
                if (_systemInventory.Inventory.TryGetValue(ecuId.GetHashCode(), out sysCtrl))
                {
                    ecuSystem = sysCtrl.System;
                }
                else
                {
                    sysCtrl = new SystemControl();
                    IEcuSystem newSystem = null;
                    Dictionary<string, Guid> Ecus = _database.GetEcus(ecuId);
                    foreach (String mnemonic in Ecus.Keys)
                    {
                        configurations.Add(mnemonic, _database.GetECUConfiguration(Ecus[mnemonic]));
                        services.Add(mnemonic, _database.GetECUServices(Ecus[mnemonic]));
                    }

                    // Always uses the single-ECU CreateEcu overload with connect true, whatever
                    // the number of mnemonics.
                    error = _systemFactory.CreateEcu(configurations, services, true, out newSystem);

                    if (error == null)
                    {
                        sysCtrl.System = newSystem;
                        sysCtrl.ECUID = ecuId;
                        sysCtrl.ManufacturerId = manufacturerId;

                        lock (this._systemInventoryLock)
                        {
                            _systemInventory.Inventory.Add(ecuId.GetHashCode(), sysCtrl);
                        }

                        ecuSystem = sysCtrl.System;
                    }
                    else
                    {
                        // Full recovery close, including ClearDownDevices. If this close itself
                        // returns an error, no retry is made and that error is returned with a
                        // null system.
                        error = CloseAllComms();
                        if (error == null)
                        {
                            sysCtrl = new SystemControl();
                            // Both dictionaries are cleared before reloading, because
                            // Dictionary.Add would throw on the mnemonics already added by the
                            // first attempt.
                            configurations.Clear();
                            services.Clear();
                            foreach (String mnemonic in Ecus.Keys)
                            {
                                configurations.Add(mnemonic, _database.GetECUConfiguration(Ecus[mnemonic]));
                                services.Add(mnemonic, _database.GetECUServices(Ecus[mnemonic]));
                            }
                            error = _systemFactory.CreateEcu(configurations, services, true, out newSystem);

                            if (error == null)
                            {
                                sysCtrl.System = newSystem;
                                sysCtrl.ECUID = ecuId;
                                sysCtrl.ManufacturerId = manufacturerId;

                                lock (this._systemInventoryLock)
                                {
                                    _systemInventory.Inventory.Add(ecuId.GetHashCode(), sysCtrl);
                                }

                                ecuSystem = sysCtrl.System;
                            }
                            else
                            {
                                if (ecuSystem != null) { ecuSystem.Dispose(); }
                                ecuSystem = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Error, ErrorNumberType.RuntimeLayer_ECUSystem, "Exception in ObtainECUSystemMANUAL()", "");
            }

            return ecuSystem;
        }

        /// <summary>
        /// Builds or reuses the system for one autodetect wakeup step. A held step is returned
        /// after every ECU system and every other running autodetect system is closed. A new step
        /// starts from a full close-and-clear and is then built from the step's own wakeup
        /// configuration and autodetect services, under the mnemonic of the step's ECU. Only a
        /// successful build is stored in the autodetect inventory.
        /// </summary>
        public IEcuSystem ObtainAutodetectSystem(WakeupStep wakeupStep, out Error error)
        {
            AutodetectControl sysCtrl = null;
            IEcuSystem ecuSystem = null;

            error = null;
            try
            {
                if (_autodetectInventory.Inventory.TryGetValue(wakeupStep.WakeupStepID.GetHashCode(), out sysCtrl))
                {
                    // The held system is returned even when this close reports an error, so error
                    // and the returned system can both be set.
                    error = CheckAndCloseAllOtherAutodetectComms(wakeupStep.WakeupStepID);
                    ecuSystem = sysCtrl.System;
                }
                else
                {
                    error = CheckAndCloseAllComms();
                    if (error == null)
                    {
                        sysCtrl = new AutodetectControl();
                        IEcuSystem newSystem = null;

                        // Only one mnemonic is used, the one for the step's EcuID, so the
                        // single-ECU factory overload is always taken. The configuration comes
                        // from the wakeup step, not from the ECU's own configuration.
                        string mnemonic = this._database.GetMnemonicFromECUId(wakeupStep.EcuID);
                        Dictionary<string, Configuration> configurations = new Dictionary<string, Configuration>();
                        Dictionary<string, List<AssemblyClassData>> services = new Dictionary<string, List<AssemblyClassData>>();

                        List<AssemblyClassData> autodetectClasses = this._database.GetAutodetectServices(wakeupStep.WakeupStepID);
                        configurations.Add(mnemonic, this._database.GetAutodetectWakeupConfiguration(wakeupStep.WakeupStepID));
                        services.Add(mnemonic, autodetectClasses);

                        if (this._log != null)
                        {
                            this._log.Debug("AutoDetect Mnemonic: " + mnemonic);
                        }

                        bool configureChannel = true;

                        error = this._systemFactory.CreateEcu(configurations, services, configureChannel, out newSystem);
                        sysCtrl.System = newSystem;

                        // Sorting the case when the app uses SelectedDevice for its internal logic
                        string className = this._systemFactory.DeviceInUse.ToString();

                        this.SelectedDevice = (AvailableDevices)Enum.Parse(typeof(AvailableDevices), className, false);
                        if (error == null)
                        {
                            sysCtrl.AutodetectWakeupStepID = wakeupStep.WakeupStepID;
                            // The autodetect inventory is changed under the same lock as the ECU
                            // inventory.
                            lock (this._systemInventoryLock)
                            {
                                _autodetectInventory.Inventory.Add(wakeupStep.WakeupStepID.GetHashCode(), sysCtrl);
                            }

                            ecuSystem = sysCtrl.System;
                        }
                        else
                        {
                            if (ecuSystem != null) { ecuSystem.Dispose(); }
                            ecuSystem = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Error, ErrorNumberType.RuntimeLayer_ECUSystem, "Exception in ObtainAutodetectSystem()", "");
            }

            return ecuSystem;
        }

        /// <summary>
        /// Builds or reuses the ECU system named by a finished autodetect step, without waking it
        /// separately. The system is built with the configure flag false. Then every held
        /// autodetect entry is examined: an entry whose service, protocol and physical-layer types
        /// match and whose comms are running hands its channel to the ECU system. The channel's
        /// configuration is merged, and the ECU system configures it, keeps it awake, starts
        /// periodic messages and runs security access. An entry that does not match closes all
        /// comms and reopens the ECU system instead. Every examined entry is removed from the
        /// autodetect inventory afterwards.
        /// </summary>
        public IEcuSystem ObtainECUSystemFromAutodetect(Guid manufacturerId, Guid ecuId, out Error error)
        {
            error = null;
            IEcuSystem ecuSystem = null;
            try
            {
                SystemControl sysCtrl = null;
                if (_systemInventory.Inventory.TryGetValue(ecuId.GetHashCode(), out sysCtrl))
                {
                    // Only other running ECU systems are closed here. Autodetect systems are left
                    // running so the loop below can take over a matching channel.
                    lock (this._systemInventoryLock)
                    {
                        foreach (SystemControl otherCtrl in _systemInventory.Inventory.Values)
                        {
                            if (otherCtrl.ECUID != ecuId && otherCtrl.System.IsCommsRunning)
                            {
                                error = CloseSystemComms(otherCtrl, true);
                            }
                        }
                    }
                    ecuSystem = sysCtrl.System;
                }
                else
                {
                    sysCtrl = new SystemControl();
                    IEcuSystem newSystem;

                    Dictionary<string, Guid> ecus = _database.GetEcus(ecuId);
                    Dictionary<string, List<AssemblyClassData>> services = new Dictionary<string, List<AssemblyClassData>>();

                    // IgnoreCase comparer as SAE communications can return PCM but also pcm.
                    Dictionary<string, Configuration> configurations = new Dictionary<string, Configuration>(StringComparer.OrdinalIgnoreCase);
                    foreach(String mnemonic in ecus.Keys)
                    {
                        configurations.Add(mnemonic, _database.GetECUConfiguration(ecus[mnemonic]));
                        services.Add(mnemonic, _database.GetECUServices(ecus[mnemonic]));
                        if (this._log != null)
                        {
                            this._log.DebugFormat("Autodetected system mnemonic: {0}", mnemonic);
                        }
                    }

                    // False so the not-found ECU is not configured with the service we are 
                    // using for autodetect, ie. this should use "IgnoreWakeup"
                    bool configureFromAutodetect = false;
                    if (ecus.Keys.Count > 1)
                    {
                        error = _systemFactory.CreateEcu(configurations, services, configureFromAutodetect, this._database.DefaultEcuInstance, out newSystem);
                    }
                    else
                    {
                        error = _systemFactory.CreateEcu(configurations, services, configureFromAutodetect, out newSystem);
                    }

                    sysCtrl.System = newSystem;

                    // Sorting the case when the app uses SelectedDevice for its internal logic
                    string className = this._systemFactory.DeviceInUse.ToString();
                    // Same case-sensitive Enum.Parse rule as in ObtainECUSystem; it also runs
                    // before the error check.
                    this.SelectedDevice = (AvailableDevices)Enum.Parse(typeof(AvailableDevices), className, false);
                    if (error == null)
                    {
                        sysCtrl.ECUID = ecuId;
                        sysCtrl.ManufacturerId = manufacturerId;

                        lock (this._systemInventoryLock)
                        {
                            _systemInventory.Inventory.Add(ecuId.GetHashCode(), sysCtrl);
                        }

                        ecuSystem = sysCtrl.System;
                    }
                    else
                    {
                        if (ecuSystem != null) { ecuSystem.Dispose(); }
                        ecuSystem = null;
                    }
                }

                // Runs for both held and new systems. A failed creation leaves ecuSystem null, so
                // no hand-over is tried.
                if (ecuSystem != null)
                {
                    // Configure the added ECU from any of the running comms ecu channels found in the Inventory
                    // found when the autodetect step ended
                    // Get the ecu config from the control for the success ecu detect step and from the Inventory for the existing ecu
                    // if the comms mode matches, ie. vcd/vcd, scanmatik/scanmatik, 
                    List<int> deleteIntList = new List<int>();
                    foreach (AutodetectControl result in this._autodetectInventory.Inventory.Values)
                    {
                        IEcuSystem runningSystem = result.System;
                        // All four conditions must hold: the same concrete Services type, Protocol
                        // type and PhysicalLayer type, and running comms. For example, a running
                        // step whose protocol type differs from the ECU's goes to the else branch.
                        if ((runningSystem.Services.GetType() == ecuSystem.Services.GetType())
                            && (runningSystem.Services.Channel.Protocol.GetType() == ecuSystem.Services.Channel.Protocol.GetType())
                            && (runningSystem.Services.Channel.PhysicalLayer.GetType() == ecuSystem.Services.Channel.PhysicalLayer.GetType())
                            && runningSystem.IsCommsRunning)
                        {
                            // Matched entries are removed too, because their channel is handed to
                            // the ECU system below.
                            deleteIntList.Add(result.AutodetectWakeupStepID.GetHashCode());
                            // The new config for the autodetected ECU becomes the base configuration
                            Configuration ecuConfig = ecuSystem.Services.Channel.Config;
                            Configuration configFromAutodect = runningSystem.Services.Channel.Config;

                            // Set the parameter to use when configuring the services' channel from base configuration
                            bool configureChannel = true;
                            // ConfigureChannel in the CurrentDefault category overrides the
                            // default of true. Convert.ToBoolean throws on a value it cannot read
                            // as a Boolean, which the outer catch turns into an Error.
                            if (configFromAutodect.KeyExists("CurrentDefault", "ConfigureChannel"))
                            {
                                configureChannel = Convert.ToBoolean(configFromAutodect["ConfigureChannel"]);
                            }

                            // The autodetect configuration is passed as the final one, so its keys
                            // keep their values and the ECU configuration only adds the keys it
                            // lacks. Example: autodetect has A=1, the ECU has A=2 and B=3; the
                            // result has A=1 and B=3.
                            error = MergeConfigItems(ref configFromAutodect, ref ecuConfig);
                            if (error == null)
                            {
                                runningSystem.Services.Channel.Config = configFromAutodect;
                                // The ECU system now shares the autodetect system's channel
                                // object, so the connection woken during autodetect is reused,
                                // carrying the merged configuration set just above.
                                ecuSystem.Services.Channel = result.System.Services.Channel;
                                error = ecuSystem.Services.Channel.Configure(configureChannel);
                                // Each later step runs only when the earlier ones returned no
                                // error: configure, then keep-awake and periodic messages, then
                                // security access.
                                if (error == null)
                                {
                                    // This should always mean that the device is in KeepAwake mode
                                    // But calling it resets the inactivity period and makes the device 
                                    // keep communications going - This call is designed to keep devices awake 
                                    // like Ford and SPX Scanhawk.
                                    ecuSystem.Services.Channel.StartKeepAwake();

                                    error = ecuSystem.Services.StartAllPeriodMessages();
                                }

                                if (error == null)
                                {
                                    error = ecuSystem.Services.DoSecurityAccessRoutine();
                                }

                                if (error == null)
                                {
                                    // Only stored after the Security Access succeeded, so that a failed
                                    // access does not leave a system in the Inventory.
                                    this._systemInventory.Inventory[ecuId.GetHashCode()].System = ecuSystem;
                                }
                            }
                        }
                        else
                        {
                            // This branch is also reached when all types match but the autodetect
                            // system's comms have stopped; the same message is logged in that
                            // case.
                            if (this._log != null)
                            {
                                this._log.Error("ObtainECUSystemFromAutodetect: Physical layer mismatch");
                            }

                            deleteIntList.Add(result.AutodetectWakeupStepID.GetHashCode());
                            // clearInventories is false because this runs inside the loop over the
                            // autodetect inventory, and clearing it would break that enumeration.
                            // Running ECU systems are closed, which can include ecuSystem, and so
                            // are autodetect systems that run or hold a channel.
                            error = CheckAndCloseAllComms(true, false);

                            // Autodetect failed but there is no reason to not get an ECU system here
                            // Else code could cope with a null ecuSystem and pop up a message the user
                            // would understand better, but this is more efficient.
                            if (error == null)
                            {
                                // Reopens the ECU system with Open(false) after the close above,
                                // so the caller still gets a usable system when the hand-over was
                                // not possible.
                                error = ecuSystem.Open(false);
                            }
                        }
                    }

                    foreach (int key in deleteIntList)
                    {
                        this._autodetectInventory.Inventory.Remove(key);
                    }
                }
            }
            catch(Exception ex)
            {
                // As in the other Obtain methods, ecuSystem may already be set when an exception
                // is caught, so both outputs need checking.
                error = new Error(ex, ErrorLevel.Error, ErrorNumberType.RuntimeLayer_ECUSystem, "Exception in ObtainECUSystemFromAutodetect()", string.Empty);
            }

            return ecuSystem;
        }
        /// <summary>
        /// Qualifies system "IsCommsRunning" as the system used for all communications,
        /// since that is the responsibility of the Session Manager and the system's object
        /// own communications are only used for determining physical layer and protocol
        /// for use with the RuntimeFactory during the sole ECU System Interface creation.
        /// </summary>
        /// <param name="liveSystem"></param>
        /// <returns></returns>
        public Error ObtainLiveSystems(out List<IEcuSystem> liveSystem)
        {
            Error error = null;
            // The list is assigned before the try, so the caller always gets one: empty when no
            // comms run, and possibly partial if an exception stops the loop. Only the ECU
            // inventory is scanned; autodetect systems are never included.
            liveSystem = new List<IEcuSystem>();
            try
            {
                foreach (SystemControl sysCtrl in _systemInventory.Inventory.Values)
                {
                    if (sysCtrl.System.IsCommsRunning)
                    {
                        liveSystem.Add(sysCtrl.System);
                    }
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Error, ErrorNumberType.RuntimeLayer_LiveSystemAcquisition, "Exception in ObtainLiveSystems()", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// From where ECU selection and One time configuration to accept current parameters are provided
        /// Moves the new config from the service object into the final configuration if there are any keys
        /// that do not exist already. The service may be generic and may have the same parameter, eg. 'device' 
        /// but it would be a different name, eg ME7 'device=3', STG ME7 'device=19', so there are no conflicts.
        /// Service object keys for specific ECU or mutli ECU need to be different if the name and values are 
        /// to change from generic to specific.
        /// </summary>
        /// <param name="finalConfiguration"></param>
        /// <param name="serviceConfiguration"></param>
        /// <returns></returns>
        private Error MergeConfigItems(ref Configuration finalConfiguration, ref Configuration serviceConfiguration)
        {
            Error error = null;
            try
            {
                // Only the keys in the service configuration's current category are read, and any
                // key already in finalConfiguration keeps its value. Neither ref parameter is
                // reassigned, so the merge works by changing finalConfiguration in place.
                foreach (string key in serviceConfiguration.GetDictionaries()[serviceConfiguration.CurrentCategory.ToString()].Keys)
                {
                    if (!finalConfiguration.KeyExists(key))
                    {
                        finalConfiguration[key] = serviceConfiguration[key];
                    }
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Error, ErrorNumberType.RuntimeLayer_MergeConfigurationItem, "Exception in Merging Config Items()", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Defaults sendStopComms to true.
        /// </summary>
        private Error CheckAndCloseAllOtherComms(Guid ecuId)
        {
            return CheckAndCloseAllOtherComms(ecuId, true);
        }

        /// <summary>
        /// Setting sendStopComs to false is a risk that could leave the device not
        /// broadcasting communication. The device ought to be set up to broadcast
        /// comms after at most 2 wakeups for SPX Scanhawk and Ford failsafe mode,
        /// after at most 5 wakeups for the Ford UCDS service mode.
        /// The improvement made for Kwp sending Tester Keep Alive with suppress response, should make stopping comms un-necessary
        /// and just adds to the call stack as opposed to VCD sending single bytes, which can only send messages with response
        /// </summary>
        /// <param name="ecuId"></param>
        /// <param name="sendStopComms"></param>
        /// <returns></returns>
        private Error CheckAndCloseAllOtherComms(Guid ecuId, bool sendStopComms)
        {
            Error error = null;
            lock (this._systemInventoryLock)
            {
                // An ECU system is closed only when it belongs to another ECU and its comms are
                // running. Every autodetect system is closed whatever its state. Each close
                // overwrites error, so the returned Error is that of the last close performed.
                foreach(SystemControl sysCtrl in _systemInventory.Inventory.Values)
                {
                    if (sysCtrl.ECUID != ecuId && sysCtrl.System.IsCommsRunning)
                    {
                        error = CloseSystemComms(sysCtrl, sendStopComms);
                    }
                }

                foreach(AutodetectControl autodetectCtrl in _autodetectInventory.Inventory.Values)
                {
                    error = CloseAutodetectComms(autodetectCtrl);
                }
            }
            return error;
        }

        /// <summary>
        /// The mirror of CheckAndCloseAllOtherComms. Every ECU system is closed with stop-comms,
        /// running or not, while only the other autodetect steps with running comms are closed.
        /// Neither inventory is cleared.
        /// </summary>
        private Error CheckAndCloseAllOtherAutodetectComms(Guid autodetectStepId)
        {
            Error error = null;
            lock (this._systemInventoryLock)
            {
                foreach (SystemControl sysCtrl in _systemInventory.Inventory.Values)
                {
                    error = CloseSystemComms(sysCtrl);
                }

                foreach (AutodetectControl autodetectCtrl in _autodetectInventory.Inventory.Values)
                {
                    if (autodetectCtrl.AutodetectWakeupStepID != autodetectStepId && autodetectCtrl.System.IsCommsRunning)
                    {
                        error = CloseAutodetectComms(autodetectCtrl);
                    }
                }
            }
            return error;
        }

        /// <summary>
        /// Public default: sends stop-comms and clears both inventories.
        /// </summary>
        public Error CheckAndCloseAllComms()
        {
            return CheckAndCloseAllComms(true);
        }

        private Error CheckAndCloseAllComms(bool sendStopComms, bool clearInventories)
        {
            Error error = null;
            lock (this._systemInventoryLock)
            {
                // ECU systems are closed only while their comms run; a stopped system is left as
                // it is until the inventory is cleared below.
                foreach (SystemControl sysCtrl in _systemInventory.Inventory.Values)
                {
                    if (sysCtrl.System.IsCommsRunning)
                    {
                        error = CloseSystemComms(sysCtrl, sendStopComms);
                    }
                }

                // Each inventory is cleared only after its loop has finished, because calling
                // Clear during enumeration would throw.
                if (clearInventories)
                {
                    _systemInventory.Inventory.Clear();
                }

                foreach (AutodetectControl autodetectCtrl in _autodetectInventory.Inventory.Values)
                {
                    // An autodetect system is closed when it is running or still holds a channel,
                    // so a stopped step that kept its channel is also closed.
                    if (autodetectCtrl.System.IsCommsRunning || autodetectCtrl.System.Services.Channel != null)
                    {
                        error = CloseAutodetectComms(autodetectCtrl);
                    }
                }

                if (clearInventories)
                {
                    _autodetectInventory.Inventory.Clear();
                }
            }
            return error;
        }

        public Error CheckAndCloseAllComms(bool sendStopComms)
        {
            return CheckAndCloseAllComms(sendStopComms, true);
        }

        /// <summary>
        /// Expects a non-null error, and for the handled cases an ecuSystem held in the inventory,
        /// because FindEcuSystem returns null for an unknown system and those cases dereference the
        /// result. A seed failure stops comms and then closes the system. An invalid key or a
        /// negative response only stops comms and leaves the system open. Any other error number
        /// changes nothing. The StopComms errors and response payloads are discarded.
        /// </summary>
        public void EvaluateAndResetEcuSystemState(IEcuSystem ecuSystem, Error error)
        {
            SystemControl sysCtrl = FindEcuSystem(ecuSystem);
            byte[] responsePayload;

            switch (error.ErrorNumber)
            {
                case ErrorNumberType.VCDLayer_COMM_VCM_SEED_FAILED:
                    sysCtrl.System.Services.StopComms(out responsePayload);
                    sysCtrl.System.Close();
                    break;
                case ErrorNumberType.VCDLayer_COMM_VCM_KEY_INVALID:
                case ErrorNumberType.RuntimeLayer_COMM_RESPONSE_NEGATIVE:
                    // Cycle Communications regardless of the physical layer
                    // When communications is stopped, Cancel Security Lockout
                    // still sends the original request
                    sysCtrl.System.Services.StopComms(out responsePayload);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike CheckAndCloseAllComms, every system is closed whatever its state, and individual
        /// close errors are ignored. Both inventories are emptied and the device factory's devices
        /// are cleared down. Only the ClearDownDevices result is returned.
        /// </summary>
        public Error CloseAllComms()
        {
            lock (this._systemInventoryLock)
            {
                foreach (SystemControl sysCtrl in _systemInventory.Inventory.Values)
                {
                    CloseSystemComms(sysCtrl);
                }
                _systemInventory.Inventory.Clear();

                foreach (AutodetectControl autodetectCtrl in _autodetectInventory.Inventory.Values)
                {
                    CloseAutodetectComms(autodetectCtrl);
                }
                _autodetectInventory.Inventory.Clear();
            }

            return DeviceFactory.Instance.ClearDownDevices();
        }

        /// <summary>
        /// Defaults sendStopComms to true.
        /// </summary>
        private static Error CloseSystemComms(SystemControl sysCtrl)
        {
            return CloseSystemComms(sysCtrl, true);
        }

        private static Error CloseSystemComms(SystemControl sysCtrl, bool sendStopComms)
        {
            Error error = sysCtrl.System.Close(sendStopComms);
            return error;
        }

        /// <summary>
        /// Closes an autodetect system with the parameterless Close, so no stop-comms choice is
        /// passed for these systems.
        /// </summary>
        private static Error CloseAutodetectComms(AutodetectControl autodetectCtrl)
        {
            Error error = autodetectCtrl.System.Close();
            return error;
        }

        /// <summary>
        /// Compares each held system with Equals and returns the first match, or null when none
        /// matches. ecuSystem must not be null while the inventory has entries, since Equals is
        /// called on it.
        /// </summary>
        private SystemControl FindEcuSystem(IEcuSystem ecuSystem)
        {
            return _systemInventory.Inventory.Values.FirstOrDefault(sc => ecuSystem.Equals(sc.System));
        }

        /// <summary>
        /// Builds a system with the configure flag false. It does not touch either inventory, close
        /// comms or update SelectedDevice, so the caller owns the returned system. It uses the same
        /// one-versus-many mnemonic split as ObtainECUSystem.
        /// </summary>
        public Error CreateEcu(Guid manufacturerId, Guid ecuId, out IEcuSystem ecuSystem)
        {
            Dictionary<string, Configuration> configurations = new Dictionary<string, Configuration>();
            Dictionary<string, List<AssemblyClassData>> services = new Dictionary<string, List<AssemblyClassData>>();

            Dictionary<string, Guid> Ecus = _database.GetEcus(ecuId);
            foreach (String mnemonic in Ecus.Keys)
            {
                configurations.Add(mnemonic, _database.GetECUConfiguration(Ecus[mnemonic]));
                services.Add(mnemonic, _database.GetECUServices(Ecus[mnemonic]));
            }
            if (Ecus.Keys.Count > 1)
            {
                return _systemFactory.CreateEcu(configurations, services, false, _database.DefaultEcuInstance, out ecuSystem);
            }
            else
            {
                return _systemFactory.CreateEcu(configurations, services, false, out ecuSystem);
            }
        }
        #endregion


    }

    #region Control Classes
    /// <summary>
    /// An entry in the ECU inventory that pairs a system with the ECU and manufacturer Guids it was
    /// obtained for. The ECU Guid is what the close-other-comms loops compare.
    /// </summary>
    internal class SystemControl : IDisposable
    {
        #region IDisposable Members
        protected bool disposed;

        /// <summary>
        /// Closes the system and clears the reference and ids only on an explicit Dispose. disposed
        /// is set either way, so later calls do nothing. The nested lock(this) coming from
        /// Dispose() does not block, because Monitor locks are re-entrant for the same thread.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        _system.Close();
                        _system = null;
                        _ecuID = Guid.Empty;
                        _manufacturerId = Guid.Empty;
                    }
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region Properties
        private Guid _manufacturerId;
        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
            set { _manufacturerId = value; }
        }

        private Guid _ecuID;
        public Guid ECUID
        {
            get { return _ecuID; }
            set { _ecuID = value; }
        }

        private IEcuSystem _system;
        public IEcuSystem System
        {
            get { return _system; }
            set { _system = value; }
        }
        #endregion

    }

    /// <summary>
    /// Wraps the ECU inventory dictionary, keyed by the int hash of each ECU Guid; the setter can
    /// swap in a whole new dictionary.
    /// </summary>
    internal class SystemInventory
    {
        public SystemInventory()
        {
            _inventory = new Dictionary<int, SystemControl>();
        }

        private Dictionary<int, SystemControl> _inventory;
        public Dictionary<int, SystemControl> Inventory
        {
            get { return _inventory; }
            set { _inventory = value; }
        }

        /// <summary>
        /// Stops comms on each running system through its services and catches exceptions per
        /// entry, so one failure does not stop the rest. The inventory is then emptied even when
        /// some stops failed. Systems are not closed or disposed here, only stopped.
        /// </summary>
        public Error ClearDownSystemInventory()
        {
            Error error = null;
            string errorStr;
            foreach (SystemControl sysCtrl in _inventory.Values)
            {
                try
                {
                    if (sysCtrl.System.IsCommsRunning)
                    {
                        byte[] onlyOneCommsStoppedTimeException;
                        error = sysCtrl.System.Services.StopComms(out onlyOneCommsStoppedTimeException);
                        if (error != null)
                        {
                            errorStr = string.Format("Error, unable to stop communications on ECUID ({0})", sysCtrl.ECUID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    errorStr = string.Format("Error clearing down ECUID ({0})", sysCtrl.ECUID);
                    error = new Error(ex, ErrorLevel.Warning, ErrorNumberType.RuntimeLayer_InventoryManagement, errorStr, string.Empty);
                }
            }

            _inventory.Clear();

            return error;
        }
    }
    #endregion
}
