/*
 * Groups the EOBD diagnostic modes behind one model. Most ModeNN methods hand off to a sub-model
 * for live data, freeze frames, fault codes, system tests or ECU identification. A few methods
 * talk to the ECU system directly through the base class. The Guid constructor looks up the
 * generic EOBD ECU by its fixed mnemonic and copies that ECU's id into the real-time, freeze-frame
 * and system-test sub-models. Methods that need a specific ECU first check the ECU id stored in
 * the hub under the mode 01 key, and fall back to the generic mnemonic when that id does not lead
 * to an EOBD mnemonic. Failures come back as Error objects, and null means success.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.EOBD;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.FaultCodes;
using Brinetra.ThreeG.Runtime.AppLayer.FreezeFrame;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;

namespace Brinetra.ThreeG.Runtime.AppLayer.EOBD
{
    public class EOBDModel : AppLayerModelBase, IEOBDModel
    {

        /// <summary>
        /// ECU record found for the generic EOBD mnemonic. It stays null when the database has no
        /// such entry, and when the fault/real-time constructor is used.
        /// </summary>
        private ECUData _ecu;

        /// <summary>
        /// The sub-models below are created by the constructors and can be swapped through the
        /// matching property setters. A setter does not copy the ECU id into the new instance.
        /// </summary>
        private RealTime.RealTimeModel _realTimeModel;

        private FreezeFrameModel _freezeFrameModel;

        private IFaultCodeModel _faultCodeModel;

        private EOBDSystemTestModel _systemTestModel;

        private EcuIdentification.EcuIdentificationModel _ecuInfoModel;

        #region Propreties
        #region ECU Info
        public string EcuEobdMnemonic
        {
            get { return _ecuEobdMnemonic; }
        }

        public IDBData DbInstance
        {
            get { return _dbInstance; }
        }
        #endregion
        #region Realtime Data access
        public RealTime.RealTimeModel RealTimeModel
        {
            get
            {
                return _realTimeModel;
            }

            set
            {
                _realTimeModel = value;
            }
        }
        #endregion
        #region Freeze Frame Data access

        public FreezeFrameModel FreezeFrameModel
        {
            get
            {
                return _freezeFrameModel;
            }

            set
            {
                _freezeFrameModel = value;
            }
        }
        #endregion
        #region Fault Code access
        public IFaultCodeModel FaultCodeModel
        {
            get
            {
                return _faultCodeModel;
            }

            set
            {
                _faultCodeModel = value;
            }
        }
        #endregion
        #region System Test
        public EOBDSystemTestModel SystemTestModel
        {
            get
            {
                return _systemTestModel;
            }

            set
            {
                _systemTestModel = value;
            }
        }
        #endregion
        #region ISystemTestModel
        /// <summary>
        /// Exposes the same system test instance through its interface type. This property is
        /// read-only, so replacing the instance goes through SystemTestModel.
        /// </summary>
        public SystemTest.ISystemTestModel ISystemTestModel
        {
            get
            {
                return _systemTestModel;
            }
        }
        #endregion
        #region VehicleID
        public EcuIdentification.EcuIdentificationModel EcuInfoModel
        {
            get
            {
                return _ecuInfoModel;
            }

            set
            {
                _ecuInfoModel = value;
            }
        }
        #endregion
        #region IVehicleIDModel
        /// <summary>
        /// Exposes the same identification instance as EcuInfoModel, typed as its interface.
        /// </summary>
        public EcuIdentification.IEcuIdentificationModel IEcuIdentificationModel
        {
            get
            {
                return _ecuInfoModel;
            }
        }
        #endregion
        #endregion


        #region Fields
        private readonly LanguageManager _languageMngr = LanguageManager.Instance;
        private readonly ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;
        private readonly IHubAccess _hub = Hub.Instance;
        /// <summary>
        /// The generic EOBD mnemonic. It is both the database lookup key and the substring that a
        /// hub-derived mnemonic must contain to be accepted.
        /// </summary>
        private readonly string _ecuEobdMnemonic = "ECU_NAME_ABSTRACT_SYSTEM_EOBD";
        /// <summary>
        /// These initialisers run before any constructor body, so _dbInstance is already set when
        /// the Guid constructor looks up the ECU.
        /// </summary>
        private readonly IDBData _dbInstance = DBData.Instance;
        #endregion

        #region Constructors
        /// <summary>
        /// Chains to the Guid constructor with empty manufacturer, variant and language ids, so the
        /// ECU lookup still runs.
        /// </summary>
        public EOBDModel()
            : this(Guid.Empty, Guid.Empty, Guid.Empty)
        {
        }

        /// <summary>
        /// Takes existing fault and real-time models and builds fresh freeze-frame, system-test and
        /// ECU-info models. No database lookup happens here, so no ECU id is assigned and no
        /// sub-model ECUID is set.
        /// </summary>
        public EOBDModel(FaultCodeModel faultCodeModel, RealTime.RealTimeModel realTimeModel)
        {
            _faultCodeModel = faultCodeModel;
            _realTimeModel = realTimeModel;
            _freezeFrameModel = new FreezeFrameModel();
            _systemTestModel = new EOBDSystemTestModel();
            _ecuInfoModel = new EcuIdentification.EcuIdentificationModel();
        }

        public EOBDModel(Guid manufacturerId, Guid variantId, Guid languageId)
        {
            _manufacturerId = manufacturerId;
            // When no ECU matches the mnemonic, _ecuId keeps its prior value, and that value is
            // still passed to the sub-models below.
            _ecu = _dbInstance.GetECUFromMnemonic(_ecuEobdMnemonic);
            if (_ecu != null)
            {
                _ecuId = _ecu.Id;
            }
            _variantId = variantId;
            _languageId = languageId;

            _realTimeModel = new RealTime.RealTimeModel();
            _faultCodeModel = new FaultCodes.FaultCodeModel(false, manufacturerId, _ecuId, Guid.Empty, languageId);
            _freezeFrameModel = new FreezeFrameModel();
            _systemTestModel = new EOBDSystemTestModel();
            _ecuInfoModel = new EcuIdentification.EcuIdentificationModel(manufacturerId, _ecuId, languageId);
            // In this chained assignment the right-most assignment runs first, and the same _ecuId
            // lands in all three models.
            _realTimeModel.ECUID = _freezeFrameModel.ECUID = _systemTestModel.ECUID = _ecuId;
        }

        #endregion
        #region Private Members

        /// <summary>
        /// Returns a mnemonic only when the hub holds a non-empty Guid whose database mnemonic
        /// contains the generic EOBD mnemonic. Every other case yields string.Empty, including a
        /// hub value that is not a boxed Guid and so fails to unbox. Callers read string.Empty as a
        /// signal to use the generic mnemonic.
        /// </summary>
        private string GetEOBDMnemonicFromHubEcuId()
        {
            object ecuId = _hub.GetData(HubAccessId.MODE01_ECU_ID);
            if (ecuId != null)
            {
                try
                {
                    Guid newEcuId = (Guid)ecuId;
                    if (newEcuId != System.Guid.Empty)
                    {
                        string newEcuMnemonic = _dbInstance.GetMnemonicFromECUId(newEcuId);
                        if (!string.IsNullOrEmpty(newEcuMnemonic) && newEcuMnemonic.Contains(_ecuEobdMnemonic))
                        {
                            return newEcuMnemonic;
                        }
                    }
                }
                catch (Exception)
                {
                    //any cast exception caught here
                    return string.Empty;
                }
            }
            return string.Empty;
        }

        #endregion
        #region IEOBDModel implementation
        /// <summary>
        /// Lists the ECU addresses reported by the ECU system as upper-case hex text without a
        /// prefix; for example, 232 becomes "E8". The list is empty rather than null when the
        /// system cannot be obtained or has no services.
        /// </summary>
        public Error GetAvailableECUs(out List<string> availableEOBDECUs)
        {

            availableEOBDECUs = new List<string>();
            Error error = null;
            string EOBDMnemonic = GetEOBDMnemonicFromHubEcuId();
            if (EOBDMnemonic != string.Empty)
            {
                // The hub-derived variant is preferred so the ECU system is built for that
                // specific EOBD entry; otherwise the generic entry is used.
                error = ObtainECUSystem(_dbInstance.GetECUFromMnemonic(EOBDMnemonic).Id);

            }
            else
            {
                error = ObtainECUSystem(_dbInstance.GetECUFromMnemonic(_ecuEobdMnemonic).Id);
            }
            if (error == null && _ecuSystem != null && _ecuSystem.Services != null)
            {
                foreach (int ecu in _ecuSystem.Services.AvailableECUs)
                {
                    availableEOBDECUs.Add(ecu.ToString("X"));
                }
            }

            return error;
        }

        /// <summary>
        /// Starts from true and changes only once the ECU system is obtained, becoming false on a
        /// CAN physical layer. On error the caller gets true together with the error.
        /// </summary>
        public Error CheckO2SensorTestSupported(out bool isSupported)
        {

            isSupported = true;
            string EOBDMnemonic = GetEOBDMnemonicFromHubEcuId();
            Error error;
            if (EOBDMnemonic != string.Empty)
            {
                error = ObtainECUSystem(_dbInstance.GetECUFromMnemonic(EOBDMnemonic).Id);

            }
            else
            {
                error = ObtainECUSystem(_dbInstance.GetECUFromMnemonic(_ecuEobdMnemonic).Id);
            }
            if (error == null)
            {
                isSupported = _ecuSystem.Services.Channel.PhysicalLayer != PhysicalLayer.CAN;
            }
            return error;
        }

        /// <summary>
        /// Modes 01 and 02 return the sub-model's result as is; no ECU system is obtained here.
        /// </summary>
        public Error Mode01_ReadCurrentPowertrainDiagnosticData()
        {
            return _realTimeModel.StartLiveDataSession();
        }

        public Error Mode02_ReadPowertrainFreezeFrameData()
        {
            return _freezeFrameModel.ReadAllECUFreezeFrame();
        }

     

        /// <summary>
        /// Modes 03, 07 and 10 share one call: a single byte matching the mode number in the method
        /// name, passed as the only element of the params array.
        /// </summary>
        public Error Mode03_ReadEmissionRelatedDTCs()
        {
            var faultParams = new byte[] { 0x03 };
            return _faultCodeModel.ReadFaults(new object[] { faultParams });
        }

        public Error Mode04_EraseTroubleCodes()
        {
            return _faultCodeModel.ClearFaults();
        }

        /// <summary>
        /// The caller's dictionary is passed by reference, so the system test model may fill it or
        /// replace it outright.
        /// </summary>
        public Error Mode05_ReadO2SensorMonitoringTestResults(ref Dictionary<int, string> availableO2Sensors)
        {
            return _systemTestModel.ObtainEOBDSupportedO2Sensors(ref availableO2Sensors);
        }

        public Error Mode06_ReadMonitoringTestResults()
        {
            return _systemTestModel.CreateEOBDTestList();
        }

        public Error Mode06_ReadAllMonitoringTestResults()
        {
            return _systemTestModel.ObtainAllEOBDSupportedTestItems();
        }

        public Error Mode07_ReadPendingTroubleCodes()
        {
            var faultParams = new byte[] { 0x07 };
            return _faultCodeModel.ReadFaults(new object[] { faultParams });
        }

        /// <summary>
        /// Converts the service's per-key lists of Mode08TestID into EOBDItemID entries. Each entry
        /// carries the id's byte value and a localised label looked up with the id's ToString text.
        /// allMode08TIDs is always a fresh dictionary, and it stays empty on failure.
        /// </summary>
        public Error Mode08_GetSupportedOnBoardSystemTestorComponents(out Dictionary<int, List<EOBDItemID>> allMode08TIDs)
        {
            Dictionary<int, List<Mode08TestID>> retmsg = new Dictionary<int, List<Mode08TestID>>();
            allMode08TIDs = new Dictionary<int, List<EOBDItemID>>();
            Error error;
            // On any failure the comms state is checked and all sessions are closed if comms have
            // dropped; the original error is returned.
            if ((error = ObtainECUSystem()) == null)
            {
                if ((error = _ecuSystem.Services.ObtainSupportedOnBoardSystemTestsOrComponents(ref retmsg)) == null)
                {
                    foreach (var item in retmsg)
                    {
                        var mode08Items = new List<EOBDItemID>();
                        foreach (var tid in item.Value)
                        {
                            mode08Items.Add(new EOBDItemID((byte)tid, _languageMngr.GetString(tid.ToString())));
                        }
                        // Add cannot meet a duplicate here because the keys come from another
                        // dictionary.
                        allMode08TIDs.Add(item.Key, mode08Items);
                    }
                }
                else
                {
                    if (_ecuSystem.Services.CheckCommsActive() != null)
                    {
                        _sessionMgr.CloseAllComms();
                    }
                }
            }
            else
            {
                // The null checks cover the case where obtaining the system failed before
                // _ecuSystem or its services were set.
                if (_ecuSystem != null && _ecuSystem.Services != null && _ecuSystem.Services.CheckCommsActive() != null)
                {
                    _sessionMgr.CloseAllComms();
                }
            }
            return error;
        }

        /// <summary>
        /// Unlike the other modes, this one catches thrown exceptions. It closes all comms and
        /// replaces whatever error was held with a critical CommsDLL error.
        /// </summary>
        public Error Mode08_RequestControlofOnBoardSystemTestorComponent(byte testId)
        {
            Error error = null;
            try
            {
                if ((error = ObtainECUSystem()) == null)
                {
                    if (error == null)
                    {
                        error = _ecuSystem.Services.RequestControlOnBoardSystemTestOrComponent(testId);
                    }
                }
                else
                {
                    if (_ecuSystem != null && _ecuSystem.Services != null && _ecuSystem.Services.CheckCommsActive() != null)
                    {
                        _sessionMgr.CloseAllComms();
                    }
                }
            }
            catch
            {
                _sessionMgr.CloseAllComms();
                error = new DataTypes.Errors.Error(new Exception("try/catch error in Mode08_RequestControlofOnBoardSystemTestorComponent"), ErrorLevel.Critical, ErrorNumberType.CommsDLL,
          "", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Reads identification for one ECU only: the hub-derived EOBD mnemonic when present,
        /// otherwise the generic one.
        /// </summary>
        public Error Mode09_ReadVehicleInformation()
        {
            string EOBDMnemonic = GetEOBDMnemonicFromHubEcuId();
            if (EOBDMnemonic != string.Empty)
            {
                return _ecuInfoModel.ReadAllEcuInfo(new string[] { EOBDMnemonic });

            }
            else
            {
                return _ecuInfoModel.ReadAllEcuInfo(new string[] { _ecuEobdMnemonic });
            }

        }

        public Error Mode10_ReadPermanentTroubleCodes()
        {
            var faultParams = new byte[] { 0x0A };
            return _faultCodeModel.ReadFaults(new object[] { faultParams });
        }
        /// <summary>
        /// Same call as the mode reads, but the byte is left at its default value instead of
        /// holding a mode number.
        /// </summary>
        public Error ReadAllTroubleCodes()
        {
            var faultParams = new byte[1];
            return _faultCodeModel.ReadFaults(new object[] { faultParams });
        }
        #endregion

    }
}
