/*
 * Adds ECU discovery, fault reading and a set of service request wrappers on top of the EOBD
 * service layer. FindEobdEcus is meant to run first. It asks each service for its supported-ID
 * bitmaps through GetSupportedPIDS and ExtractPIDData, and stores the results per ECU in
 * SAE2190Ecus. The Obtain methods read that table later to pick, from catalogues the caller
 * supplies, the items each ECU supports. ReadFaults drives the shared fault decoder in two passes:
 * stored codes first, then the last-test-or-cycle codes. The wrappers for services 0x22, 0x23,
 * 0x2F and 0x3B share one pattern: build the parameter bytes, run DoServiceTransaction, clear the
 * error when any reply arrived, and flag an incomplete status.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.EOBD;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Utilities.Attributes;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    /// <summary>
    /// Common EOBD Services as defined in SAE 2190 (EOBD specific)
    /// </summary>
    public class SAE2190Services : EOBDServices
    {
        #region Fields

        /// <summary>
        /// Supported-ID table per discovered ECU, keyed by the id GetSupportedPIDS takes from each
        /// reply. On ISO 15765 that id is the four header bytes read as one integer; on other links
        /// it is byte 2.
        /// </summary>
        private Dictionary<int, SAE2190Ecu> SAE2190Ecus;

        /// <summary>
        /// Progress texts that FindEobdEcus shows before the service 0x22 and 0x2F bitmap requests.
        /// </summary>
        protected const string REQUEST_SUPPORTED_SAE2190_MODE_22_DATA_PIDS = "Requesting supported SAE2190 Mode 22 Data PIDs";
        protected const string REQUEST_SUPPORTED_SAE2190_MODE_2F_DATA_PIDS = "Requesting supported SAE2190 Mode 2F Data PIDs";
        #endregion

        #region Methods

        /// <summary>
        /// Common fault retrieval methods
        /// </summary>
        /// <param name="channel">The communications interface</param>
        public SAE2190Services(Channel channel,FaultCodeDecoder faults,Configuration configuration)
            : base(channel, faults,configuration)
        {
        }

        /// <summary>
        /// Reads the stored emission codes, then marks the ones that the last-test-or-cycle (mode
        /// 07) reply also touches. All passes share the decoder's Faults collection: the
        /// stored-code decode fills it, every status is set to 0, the mode 07 reply is decoded into
        /// it without clearing, and non-zero statuses are then set to 1. The return value is the
        /// error of the last transaction assigned, or CheckCommsActive's result when that
        /// transaction failed. args is not read.
        /// </summary>
        [ThreeGInfo()]
        public override Error ReadFaults(out Fault[] faults, params Object[] args)
        {
            Transaction transaction;
            Error error = null;
            List<Fault> definiteFaults = new List<Fault>();
            List<Fault> possibleFaults = new List<Fault>();
            // On ISO 15765 the stored codes are requested directly with mode 03. CanBased is set
            // before the first decode because every decode below goes through this same decoder.
            if (_channel.PhysicalLayer == PhysicalLayer.ISO15765)
            {
                ((EOBDFaultCodeDecoder)_faultCodeDecoder).CanBased = true;
                transaction = RequestEmissionRelatedDTCs();
                if (transaction.Error == null)
                {
                    _faultCodeDecoder.Clear();
                    error = _faultCodeDecoder.DecodeFaultTransaction(transaction);
                }
            }
            else
            {
                ((EOBDFaultCodeDecoder)_faultCodeDecoder).CanBased = false;

                // Other links first send mode 01 PID 0x01 and pass that reply to GetFaultCount.
                // The full code list is requested only when the count is above zero.
                transaction = RequestCurrentPowertrainDiagnosticData(0x1);
                if (transaction.Error == null)
                {

                    // A reply that arrived but did not complete gets a critical error here. That
                    // skips mode 07 and leads to the CheckCommsActive branch below.
                    if (transaction.Status !=Transaction.TransactionStatus.Complete)
                    {
                        transaction.Error = new Error(new Exception("SAE2190Services RequestEmissionRelatedDTCs Mode 1 Pid 1 fail"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_READ_FAULTS_FAIL,
                        "SAE2190Services RequestEmissionRelatedDTCs Mode 1 Pid 1 fail", string.Empty);

                    }
                    else if (_faultCodeDecoder.GetFaultCount(transaction) > 0)
                    {
                        // The KW2000 code request replaces the mode 01 transaction, so its error
                        // now decides whether mode 07 is asked.
                        transaction = RequestKW2000EmissionRelatedDTCs();
                        if (transaction.Error == null)
                        {
                            _faultCodeDecoder.Clear();
                            error = _faultCodeDecoder.DecodeFaultTransaction(transaction);
                        }
                    }
                    else
                    {
                        // No stored codes: none of an earlier read are kept.
                        _faultCodeDecoder.Clear();
                    }
                }
                        
            }
            // Statuses are reset only after a decode without error. Every fault held at this point
            // starts at 0, so only statuses left non-zero by the mode 07 decode end as 1.
            if (error == null)
            {
                foreach (Fault fault in _faultCodeDecoder.Faults)
                {
                    fault.StatusValue = 0 ;
                }
            }
            // Mode 07 is asked only when both the stored-code decode and its transaction
            // succeeded. With zero stored codes on a non-CAN link, the transaction is still the
            // successful mode 01 one, so mode 07 is still asked.
            if (error == null && transaction.Error == null)
            {
                // We need to get the details of what faults were set last cycle
                transaction = RequestEmissionRelatedDTCsLastTestOrCycle();
            }
            // The reply is decoded on top of the faults already held, with no Clear, so the stored
            // codes stay in the list.
            if (transaction.Error == null)
            {
                // We need to compare the lists 
                _faultCodeDecoder.DecodeFaultTransaction(transaction);
                if (error == null)
                {
                    foreach (Fault fault in _faultCodeDecoder.Faults)
                    {
                        // Any non-zero status becomes 1, so after this pass a fault's status is
                        // either 0 or 1.
                        if (fault.StatusValue != 0)
                        {
                            fault.StatusValue = 1;
                        }
                    }
                }
            }
            else
            {
                // When the transaction failed, the result of CheckCommsActive replaces its error
                // and becomes the method's return value.
                transaction.Error = CheckCommsActive();
            }
            // The faults are taken from the decoder whatever happened. If the mode 03 request
            // failed, the decoder was not cleared, so they can still be those of an earlier read.
            faults = _faultCodeDecoder.Faults;
            return transaction.Error;
        }

        /// <summary>
        /// Sends clear-emission-codes (mode 04) and returns that transaction's error; count is
        /// always 0 here.
        /// </summary>
        [ThreeGInfo()]
        public override Error ClearFaults(out int count)
        {
            count = 0;
            return ClearEmissionRelatedDTCs().Error;
        }


        /// <summary>
        /// Selects the live data items supported by the found ECUs
        /// </summary>
        /// <param name="requestedMode">Not in EOBD</param>
        /// <param name="allDataItems">Returned list of obd object</param>
        /// <param name="allEOBDDataItems"> All possible EOBD data, we must select which are available</param>
        /// <param name="unusedExtendedModes">Not used</param>
        /// <returns>Error if fail</returns>
        [ThreeGInfo()]
        public override Error ObtainSupportedLiveDataItems(byte requestedMode, ref List<LiveDataItem> allDataItems, Dictionary<int, EOBDDataItem> allEOBDDataItems, Dictionary<int, LiveDataItem> unusedExtendedModes)
        {
            // Matches the caller's catalogue against each ECU's mode 01 PID list. An item is taken
            // when byte 1 of its request data equals the low byte of a supported PID. A PID
            // reported by two ECUs adds the matching item once for each ECU. requestedMode and
            // unusedExtendedModes are not read.
            Error error = null;
            try
            {
                // An existing list is emptied in place, so a caller holding that reference sees
                // the new contents. A null list is replaced and handed back through ref.
                if (allDataItems != null)
                {
                    allDataItems.Clear();
                }
                else
                {
                    allDataItems = new List<LiveDataItem>();
                }
                if (error == null)
                {
                    foreach (SAE2190Ecu ecu in SAE2190Ecus.Values)
                    {
                        foreach (ParameterID pid in ecu.SupportedPowertrainDiagnosticData)
                        {
                            // The cast keeps only the low 8 bits of the ParameterID value, and
                            // that byte is what gets compared with item.Request.Data[1].
                            int index = (byte)pid;
                            foreach (EOBDDataItem item in allEOBDDataItems.Values)
                            {
                                if (item.Request.Data[1] == index)
                                {
                                    allDataItems.Add(item);
                                }
                            }
                        }
                        List<int> myindecies = new List<int>();
                        foreach (ParameterID pid in ecu.SupportedPowertrainDiagnosticData)
                        {
                            int index = (byte)pid;
                            myindecies.Add(index);
                        }
                        // FilterLiveDataPIDS runs once per ECU, right after that ECU's matches are
                        // added. Each run covers the whole list built so far but passes only that
                        // ECU's PIDs.
                        FilterLiveDataPIDS(ref allDataItems, new List<ParameterID>(ecu.SupportedPowertrainDiagnosticData));
                    }
                }
            }
            catch
            {
                // Any exception in the loops, such as a request with fewer than two data bytes,
                // becomes this critical error. Items added before the exception stay in the list.
                error = new Error(new ApplicationException("Unable to Obtain EOBD supported PID List"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_OBTAIN_SUPPORTED_LIVE_DATA_ITEMS_FAIL,
                "Unable to Obtain EOBD supported PID List", string.Empty);

            }
            return error;
        }

        /// <summary>
        /// Adds the mode 22 data items supported by the found ECUs
        /// </summary>
        /// <param name="requestedMode">Not in EOBD</param>
        /// <param name="allDataItems">Returned list of obd object</param>
        /// <param name="allMode22DataItems"> All possible mode 22 data, we must select which are available</param>
        /// <returns>Error if fail</returns>
        [ThreeGInfo()]
        public Error ObtainSupportedSAE2190Mode22Items(byte requestedMode, ref List<LiveDataItem> allDataItems, Dictionary<int, LiveDataItem> allMode22DataItems)
        {
            // Unlike the other Obtain methods this one appends rather than clearing, so calling it
            // after ObtainSupportedLiveDataItems on the same list keeps both sets. Request bytes 1
            // and 2 of each item form a 16-bit data ID, which is compared with every ID the ECU
            // reported. requestedMode is not read.
            Error error = null;
            try
            {
                if (allDataItems == null)
                {
                    allDataItems = new List<LiveDataItem>();
                }
                
                if (error == null)
                {
                    foreach (SAE2190Ecu ecu in SAE2190Ecus.Values)
                    {
                        
                        foreach(int dataID in ecu.SupportedMode22DiagnosticData)
                        {
                            foreach(LiveDataItem item in allMode22DataItems.Values)
                            {
                                // Example: request data bytes 1 and 2 of 0x02 and 0x05 give (0x02
                                // << 8) + 0x05 = 0x0205. That matches an ECU which set the 0x08
                                // bit of the first byte of its 0x0200 group bitmap.
                                if( ((item.Request.Data[1] << 8) + (item.Request.Data[2])) == dataID )
                                {
                                    allDataItems.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Exceptions become this critical error, and the items already appended are left
                // in the list.
                error = new Error(new ApplicationException("Unable to Obtain EOBD supported PID List)"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_OBTAIN_SUPPORTED_MODE22_ITEMS_FAIL,
                "Unable to Obtain EOBD supported PID List", string.Empty);

            }
            return error;
        }


        /// <summary>
        /// Selects the performance data items supported by the found ECUs
        /// </summary>
        /// <param name="requestedMode">Not in EOBD</param>
        /// <param name="availableItems">Returned list of obd object</param>
        /// <param name="allItems"> All possible EOBD data, we must select which are available</param>
        /// <returns>Error if fail</returns>
        [ThreeGInfo()]
        public override Error ObtainSupportedPerformanceDataItems(byte requestedMode, ref List<PerformanceDataItem> availableItems, Dictionary<int, PerformanceDataItem> allItems)
        {
            // Delegates to the mode 22 performance filter. The 0x03 passed as pidHi is not read
            // there, so the result depends only on the ECUs' mode 22 IDs and the catalogue.
            return ObtainSupportedSAE2190Mode22PerformanceItems( requestedMode, 0x03, ref availableItems, allItems);
        }

        /// <summary>
        /// Selects the mode 22 performance data items supported by the found ECUs
        /// </summary>
        /// <param name="requestedMode">Not in EOBD</param>
        /// <param name="pidHi">Not used</param>
        /// <param name="allDataItems">Returned list of obd object</param>
        /// <param name="allMode22DataItems"> All possible mode 22 data, we must select which are available</param>
        /// <returns>Error if fail</returns>
        [ThreeGInfo()]
        public Error ObtainSupportedSAE2190Mode22PerformanceItems(byte requestedMode, byte pidHi, ref List<PerformanceDataItem> allDataItems, Dictionary<int, PerformanceDataItem> allMode22DataItems)
        {
            // Same 16-bit ID matching as ObtainSupportedSAE2190Mode22Items, but over performance
            // items, and the output list is cleared first. requestedMode and pidHi are not read.
            Error error = null;
            try
            {
                if (allDataItems != null)
                {
                    allDataItems.Clear();
                }
                else
                {
                    allDataItems = new List<PerformanceDataItem>();
                }

                if (error == null)
                {
                    foreach (SAE2190Ecu ecu in SAE2190Ecus.Values)
                    {

                        // An ID reported by several ECUs, or several catalogue items sharing bytes
                        // 1 and 2, adds an item more than once.
                        foreach (int dataID in ecu.SupportedMode22DiagnosticData)
                        {
                            foreach (PerformanceDataItem item in allMode22DataItems.Values)
                            {
                                if (((item.Request.Data[1] << 8) + (item.Request.Data[2])) == dataID)
                                {
                                    allDataItems.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                error = new Error(new ApplicationException("Unable to Obtain EOBD supported PID List)"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_OBTAIN_SUPPORTED_MODE22_PERFORMANCE_ITEMS_FAIL,
                "Unable to Obtain EOBD supported PID List", string.Empty);

            }
            return error;
        }

        /// <summary>
        /// Selects the mode 2F force data items supported by the found ECUs
        /// </summary>
        /// <param name="requestedMode">Not in EOBD</param>
        /// <param name="allDataItems">Returned list of obd object</param>
        /// <param name="allMode2FDataItems"> All possible mode 2F data, we must select which are available</param>
        /// <returns>Error if fail</returns>
        [ThreeGInfo()]
        public Error ObtainSupportedSAE2190Mode2FItems(byte requestedMode, ref List<ForceDataItem> allDataItems, Dictionary<int, ForceDataItem> allMode2FDataItems)
        {
            // Filters force items against each ECU's service 0x2F ID list, which discovery gathers
            // from group 0x0100 onward. Request bytes 1 and 2 are matched as a 16-bit ID, and the
            // output list is cleared first.
            Error error = null;
            try
            {
                if (allDataItems != null)
                {
                    allDataItems.Clear();
                }
                else
                {
                    allDataItems = new List<ForceDataItem>();
                }


                if (error == null)
                {
                    foreach (SAE2190Ecu ecu in SAE2190Ecus.Values)
                    {
                        
                        foreach(int dataID in ecu.SupportedMode2FIOControlByPIDData)
                        {
                            foreach(ForceDataItem item in allMode2FDataItems.Values)
                            {
                                if( ((item.Request.Data[1] << 8) + (item.Request.Data[2])) == dataID )
                                {
                                    allDataItems.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Exceptions in the loops become this critical error; items matched before the
                // exception remain.
                error = new Error(new ApplicationException("Unable to Obtain Mode 2F supported PID List"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_OBTAIN_SUPPORTED_MODE2F_ITEMS_FAIL,
                "Unable to Obtain Mode 2F supported PID List", string.Empty);

            }
            return error;
        }

        /// <summary>
        /// Requests the supported PIDs of each service from all responding ECUs
        /// and stores them per ECU
        /// </summary>
        [ThreeGInfo()]
        protected override Error FindEobdEcus()
        {
            // Walks a fixed sequence of support requests in which each case names the next step:
            // 01, 02, 05, 06, 08, 09, 0x22, 0x2F, then None ends the loop. Each step fills its own
            // per-service dictionary keyed by ECU id, and the ECU objects are built only after
            // every step has run. error is never assigned, so a failed request shows only as
            // missing or null entries.
            Error error = null;

            // The table is rebuilt on each discovery, with the base class's, which StartComms
            // counts and AvailableECUs lists. The Obtain* methods read it and throw a
            // NullReferenceException, reported as their error, if discovery has not run.
            SAE2190Ecus = new Dictionary<int, SAE2190Ecu>();
            _eobdEcus = new Dictionary<int, EOBDEcu>();

            // Discovery starts at mode 01, so the cases for 03, 04 and 07 are never reached from
            // this start.
            ServiceID nextServiceID = ServiceID.RequestCurrentPowertrainDiagnosticData_0x01;
            Dictionary<int, List<ParameterID>> tempDiagData_0x01 = new Dictionary<int, List<ParameterID>>();
            Dictionary<int, List<ParameterID>> tempFreezeFrame_0x02 = new Dictionary<int, List<ParameterID>>();
            Dictionary<int, List<TestID>> oxygenMonitoringTests_0x05 = new Dictionary<int, List<TestID>>();
            Dictionary<int, List<OBDMonitorID>> OBDMonitoringTests_0x06 = new Dictionary<int, List<OBDMonitorID>>();
            Dictionary<int, List<Mode08TestID>>  Mode08TestsSupported_0x08 = new Dictionary<int, List<Mode08TestID>>();
            Dictionary<int, List<InfoType>> vehicleInfoTypeSupported_0x09 = new Dictionary<int, List<InfoType>>();
            Dictionary<int, List<ushort>> dataItemsSuported_0x22 = new Dictionary<int, List<ushort>>();
            Dictionary<int, List<ushort>> ioControlsSupported_0x2F = new Dictionary<int, List<ushort>>();

            while (nextServiceID != ServiceID.None) 
            {
                switch (nextServiceID)
                {
                    case ServiceID.RequestCurrentPowertrainDiagnosticData_0x01:
                        // Progress advances 12 percent per service step, reaching 96 before the
                        // final report of 100.
                        OnProgress(new FeedbackEventDataProgress(true, 12, (REQUESTING_SUPPORTED_POWERTRAIN_DATA_PIDS)));
                        GetSupportedPIDS(tempDiagData_0x01, RequestCurrentPowertrainDiagnosticData);
                        nextServiceID = ServiceID.RequestPowertrainFreezeFrameData_0x02;
                        break;
                    case ServiceID.RequestPowertrainFreezeFrameData_0x02:
                        OnProgress(new FeedbackEventDataProgress(true, 24, (REQUESTING_SUPPORTED_POWERTRAIN_FREEZE_FRAME_PIDS)));
                        GetSupportedPIDS(tempFreezeFrame_0x02, RequestPowertrainFreezeFrameData);
                        nextServiceID = ServiceID.RequestOxygenSensorMonitoringTestResults_0x05;
                        break;
                    case ServiceID.RequestOxygenSensorMonitoringTestResults_0x05:
                        OnProgress(new FeedbackEventDataProgress(true, 36, (REQUESTING_SUPPORTED_O2_SENSOR_MONITORING_TESTS)));
                        // Mode 05 names a sensor in its request; the support bitmaps are asked
                        // for bank 1 sensor 1.
                        GetSupportedPIDS(oxygenMonitoringTests_0x05, group => RequestOxygenSensorMonitoringTestResults((byte)group, 0x01));
                        nextServiceID = ServiceID.RequestOnBoardMonitoringTestResults_0x06;
                        break;
                    case ServiceID.RequestOnBoardMonitoringTestResults_0x06:
                        OnProgress(new FeedbackEventDataProgress(true, 48, (REQUESTING_SUPPORTED_ON_BOARD_MONITORING_TESTS)));
                        GetSupportedPIDS(OBDMonitoringTests_0x06, RequestOnBoardMonitoringTestResults);
                        nextServiceID = ServiceID.RequestControl_0x08;
                        break;
                    case ServiceID.RequestControl_0x08:
                        OnProgress(new FeedbackEventDataProgress(true, 60, (REQUESTING_SUPPORTED_ON_BOARD_SYSTEM_TEST_OR_COMPONENTS)));
                        GetSupportedPIDS(Mode08TestsSupported_0x08, RequestOnBoardControlTestResults);
                        nextServiceID = ServiceID.RequestVehicleInformation_0x09;
                        break;
                    case ServiceID.RequestVehicleInformation_0x09:
                        OnProgress(new FeedbackEventDataProgress(true, 72, (REQUESTING_SUPPORTED_VEHICLE_INFORMATION)));
                        GetSupportedPIDS(vehicleInfoTypeSupported_0x09, RequestVehicleInformation);
                        nextServiceID = ServiceID.SAE2190RequestDiagnosticData_0x22;
                        break;
                    case ServiceID.SAE2190RequestDiagnosticData_0x22:
                        OnProgress(new FeedbackEventDataProgress(true, 84, (REQUEST_SUPPORTED_SAE2190_MODE_22_DATA_PIDS)));
                        // Service 0x22 support is read from two starting groups, 0x0200 and
                        // 0x0300. Both loops append to the same per-ECU list, so an ECU's mode 22
                        // IDs cover both ranges.
                        GetSupportedPIDS(0x0200, dataItemsSuported_0x22, SAE2190RequestDiagnosticData_Mode22);
                        GetSupportedPIDS(0x0300, dataItemsSuported_0x22, SAE2190RequestDiagnosticData_Mode22);
                        nextServiceID = ServiceID.SAE2190RequestIOControlByPIDData_0x2F;
                        break;
                    case ServiceID.SAE2190RequestIOControlByPIDData_0x2F:
                        OnProgress(new FeedbackEventDataProgress(true, 96, (REQUEST_SUPPORTED_SAE2190_MODE_2F_DATA_PIDS)));
                        // Service 0x2F support is read from group 0x0100. The method group binds
                        // to the single-ushort overload, since only that one matches the delegate
                        // without expanding params.
                        GetSupportedPIDS(0x0100, ioControlsSupported_0x2F, SAE2190RequestSupportedIOControlByPID_Mode2F);
                        nextServiceID = ServiceID.None;
                        break;
                    case ServiceID.RequestEmissionRelatedDTCs_0x03:
                    case ServiceID.ClearEmissionRelatedDTCs_0x04:
                    case ServiceID.RequestEmissionRelatedDTCsLastTestOrCycle_0x07:
                        break;
                }
            }
            // Only ECUs that answered the mode 01 support request get an entry. An ECU seen only
            // by other services is dropped, and any service an ECU did not answer leaves a null
            // array.
            foreach (int id in tempDiagData_0x01.Keys)
            {
                SAE2190Ecu ecu = new SAE2190Ecu(id,
                                          (tempDiagData_0x01.ContainsKey(id))? tempDiagData_0x01[id].ToArray() : null,
                                          (tempFreezeFrame_0x02.ContainsKey(id)) ? tempFreezeFrame_0x02[id].ToArray() : null,
                                          (oxygenMonitoringTests_0x05.ContainsKey(id)) ? oxygenMonitoringTests_0x05[id].ToArray() : null,
                                          (OBDMonitoringTests_0x06.ContainsKey(id)) ? OBDMonitoringTests_0x06[id].ToArray() : null,
                                          (Mode08TestsSupported_0x08.ContainsKey(id)) ? Mode08TestsSupported_0x08[id].ToArray() : null,
                                          (vehicleInfoTypeSupported_0x09.ContainsKey(id)) ? vehicleInfoTypeSupported_0x09[id].ToArray() : null,
                                          (dataItemsSuported_0x22.ContainsKey(id)) ? dataItemsSuported_0x22[id].ToArray() : null,
                                          (ioControlsSupported_0x2F.ContainsKey(id)) ? ioControlsSupported_0x2F[id].ToArray() : null);
                
                // The same ECU instance goes into both tables, so both views share one set of
                // supported-ID arrays.
                SAE2190Ecus.Add(id, ecu);
                _eobdEcus.Add(id, ecu);
            }
            OnProgress(new FeedbackEventDataProgress(false, 100, 2000, STORING_REQUESTED_PID_DATA));

            return error;
        }

        /// <summary>
        /// Requests one 32-bit support bitmap group at a time through Method, starting at pidGrp,
        /// and appends each responding ECU's decoded IDs to availablePIDs. It moves to the next
        /// group only while some reply in the current pass set the final bitmap bit. A null or
        /// failed transaction ends the loop, because nextGrpAvailable is reset at the top of each
        /// pass.
        /// </summary>
        protected void GetSupportedPIDS<T>(ushort pidGrp, Dictionary<int, List<T>> availablePIDs, SAE2190RequestMethodDelegate Method)
                where T : IConvertible
        {
            // payload is reused for every reply, and its four bytes are overwritten each time.
            byte[] payload = new byte[4];
            bool nextGrpAvailable = false;
            do
            {
                nextGrpAvailable = false;
                Transaction trans = Method(pidGrp);
                if (trans != null && trans.Error == null)
                {
                    foreach (Message response in trans.Responses)
                    {
                        int ecuId;
                        List<T> currentPIDList = new List<T>();
                        // On ISO 15765 the bitmap sits at data bytes 7 to 10, and the ECU id is
                        // the first four message bytes read big-endian. For example, 00 00 07 E8
                        // gives 0x7E8.
                        if (_channel.PhysicalLayer == PhysicalLayer.ISO15765)
                        {
                            Array.Copy(response.Data, 7, payload, 0, 4);
                            ecuId = (response[0] << 24) + (response[1] << 16) + (response[2] << 8) +(response[3]);
                        }
                        else
                        {
                            // On other links the ECU id is byte 2. The bitmap starts at byte 7
                            // when byte 3 is 0x49, and at byte 6 otherwise.
                            if (response[3] == 0x49)
                            {
                                Array.Copy(response.Data, 7, payload, 0, 4);
                                ecuId = response[2];
                            }
                            else
                            {
                                Array.Copy(response.Data, 6, payload, 0, 4);
                                ecuId = response[2];
                            }
                        }
                        // Passing nextGrpAvailable by ref lets any reply in this pass raise the
                        // flag, and ExtractPIDData never lowers it once set.
                        currentPIDList.AddRange(ExtractPIDData<T>(payload, pidGrp, ref nextGrpAvailable));
                        
                        // An ECU already in the table gets this group's IDs appended, so its list
                        // keeps group order.
                        if (availablePIDs.ContainsKey(ecuId))
                        {
                            availablePIDs[ecuId].AddRange(currentPIDList);
                        }
                        else
                        {
                            availablePIDs.Add(ecuId, currentPIDList);
                        }
                    }
                    // Reached only after a successful transaction. Groups then go 0x0200, 0x0220,
                    // 0x0240 and so on.
                    pidGrp += 0x20;
                }
            } while (nextGrpAvailable);
        }

        /// <summary>
        /// Decodes a 4-byte support bitmap, reading the bits most significant first. Bit k of 32,
        /// counting from 1, marks the ID whose low byte is pidGrp's low byte plus k, with pidGrp's
        /// high byte kept. The 32nd bit is the next-group flag, not an ID. Example: pidGrp 0x0200
        /// with data 80 00 00 01 yields only 0x0201 and sets nextGrpAvailable.
        /// </summary>
        protected T[] ExtractPIDData<T>(byte[] data, ushort pidGrp, ref bool nextGrpAvailable)
                where T : IConvertible
        {
            List<T> supportedPIDs= new List<T>();
            byte offset = 0x00;
            for (int i = 0; i < 4; i++)
            {
                double j = 7;
                double pidBase = 1;
                while (j >= 0)
                {
                    // pidBase runs 1 to 8 while j runs 7 down to 0. So within byte i the mask 2^j
                    // pairs the top bit with offset 1 and the bottom bit with offset 8, and i * 8
                    // shifts this to the later bytes.
                    if ((data[i] & (byte)Math.Pow(2, j)) > 0)
                    {
                        offset = (byte)(pidBase + (pidGrp & 0xFF) + (i * 8));
                        // The last bit of byte 3 gives the group's low byte plus 0x20. That bit is
                        // the continuation flag, so it is left out of the list.
                        if (offset != (pidGrp & 0xFF) + 0x20)
                        {
                            // The ushort is boxed and then unboxed to T, which succeeds only when
                            // T is ushort; any other T throws InvalidCastException.
                            supportedPIDs.Add((T)(object)((ushort)((pidGrp & 0xFF00) +offset)));
                        }
                    }
                    j = j - 1;
                    pidBase +=1;
                }
            }

            // The flag is only ever raised here. If an earlier reply already set it, it stays
            // true; the else branch leaves a false flag false.
            if (!nextGrpAvailable)
            {
                if ((data[3] & 0x01) > 0)
                {
                    nextGrpAvailable = true;
                }
                else
                {
                    nextGrpAvailable = false;
                }
            }
            return supportedPIDs.ToArray();
        }

        #endregion

        #region Service Routines

        /// <summary>
        /// Read data from address.
        /// </summary>
        [ThreeGInfo()]
        public override Error ReadMemory(int address, int length,
            out byte[] data)
        {
            data = null;
            return new Error(new NotImplementedException(),
                ErrorLevel.Critical,
                ErrorNumberType.GENERIC_COMMS_ERROR,
                "SAE2190Services ReadMemory",
                string.Empty); 
        }


        /// <summary>
        /// Read data by id.
        /// </summary>
        [ThreeGInfo()]
        public override Error ReadData(int id, int length,
            out byte[] data)
        {
            data = null;
            return new Error(new NotImplementedException(),
                ErrorLevel.Critical,
                ErrorNumberType.GENERIC_COMMS_ERROR,
                "SAE2190Services ReadData",
                string.Empty); 
        }


        /// <summary>
        /// Read data by id.
        /// </summary>
        [ThreeGInfo()]
        public override Error ReadData(byte id, int length, out byte[] data)
        {
            data = null;
            return new Error(new NotImplementedException(), 
                ErrorLevel.Critical, 
                ErrorNumberType.GENERIC_COMMS_ERROR,
                "SAE2190Services ReadData",
                string.Empty); 
        }


        /// <summary>
        /// Write data by id.
        /// </summary>
        [ThreeGInfo()]
        public override Error WriteData(int id, byte[] data)
        {
            return new Error(new NotImplementedException(), 
                ErrorLevel.Critical, 
                ErrorNumberType.GENERIC_COMMS_ERROR,
                "SAE2190Services WriteMemory",
                string.Empty); 
        }


        /// <summary>
        /// Ident is not read for this service.
        /// </summary>
        [ThreeGInfo()]
        public override Error ReadIdent(out Ident ident)
        {
            // Callers get a null error together with a null ident, so success here does not mean
            // an ident was read.
            ident = null;

            return null;
        }


        /// <summary>
        /// ECU reset routine.
        /// </summary>
        public override Error ResetEcu(params byte[] resetMode)
        {
            return ResetECU_Mode11(resetMode);
        }


        //Mode 22 request diagnostic data 16 bit service id.
        public override Error ReadData(ushort id, int length, out byte[] data)
        {
            // Sends service 0x22 with the 16-bit id; length is not read. data receives the
            // transaction's payload even when an error is returned.
            Transaction t = SAE2190RequestDiagnosticData_Mode22(id);
            data = t.PayloadData;
            return t.Error;
        }


        public override Error WriteMemory(int address, byte[] data)
        {
            // Write memory by address ($3D): the address, a size byte and the data. Only the low
            // 24 bits of the address and the low 8 bits of the length are sent.
            byte addHi = (byte)((address & 0x00FF0000) >> 16);
            byte addrMid = (byte)((address & 0xFF00) >> 8);
            byte addrLo = (byte)(address & 0xFF);

            // Example: address 0x12345678 with three data bytes gives parameters 34 56 78 03,
            // followed by the data. A null data throws here.
            byte[] parameters = new byte[4 + data.Length];
            parameters[0] = addHi;
            parameters[1] = addrMid;
            parameters[2] = addrLo;
            parameters[3] = (byte)data.Length;
            Array.Copy(data, 0, parameters, 4, data.Length);
            Transaction t = DoServiceTransaction((byte)0x3D, Transaction.ReadUntilTimeout, 1, parameters);
            data = t.PayloadData;
            return t.Error;
        }

        public override Error WriteData(byte id, byte[] data)
        {
            // Goes through service 0x3B with the id first and then the data bytes.
            Transaction t = SAE2190WriteData_Mode3B(id, data);
            data = t.PayloadData;
            return t.Error;
        }
        #endregion
        #region Process Definition
        /// <summary>
        /// Reset command
        /// </summary>
        /// <param name="resetMode">Byte[] reset mode</param>
        /// <returns>Reset status</returns>
        [ThreeGInfo()]
        public Error ResetECU_Mode11(params byte[] resetMode)
        {
            // Only the first byte of resetMode is sent as the parameter; further bytes are
            // ignored. An empty array sends 0x11 with no parameter, and a null array throws on
            // Length. Unlike the wrappers below, replies are read with readMultipleDelegate, and
            // an incomplete status is not turned into an error.
            Transaction transaction;
            if (resetMode.Length > 0)
            {
                transaction = DoServiceTransaction((byte)0x11, readMultipleDelegate, 0x01, resetMode[0]);
            }
            else
            {
                transaction = DoServiceTransaction((byte)0x11, readMultipleDelegate, 0x01);
            }
            return transaction.Error;
        }

        /// <summary>
        /// The wrappers from here on share one rule. Any received reply clears the transaction's
        /// error, and a transaction with no error whose status is not Complete then gets this
        /// service's critical error. With no replies, an error from the transport is kept as it is.
        /// </summary>
        [ThreeGInfo()]
        public Transaction SAE2190RequestDiagnosticData_Mode22(ushort pid)
        {
            // Example: pid 0x0205 is sent as 02 05, high byte first.
            byte[] parameters = new byte[2];
            parameters[0] = (byte)((pid & 0xFF00) >> 8);
            parameters[1] = (byte)(pid & 0xFF);
            Transaction t = DoServiceTransaction((byte)0x22, Transaction.ReadUntilTimeout, 1, parameters);
            if (t.Responses.Length > 0)
            {
                t.Error = null;
            }
            if ((t.Error == null) && (t.Status != Transaction.TransactionStatus.Complete))
            {
                t.Error = new Error(new Exception("SAE2190Services SAE2190RequestDiagnosticData_Mode22 fail"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_REQUEST_DIAGNOSTIC_DATA_MODE22_FAIL,
                "SAE2190Services SAE2190RequestDiagnosticData_Mode22 fail", string.Empty);

            }

            return t;

        }

        /// <summary>
        /// Shorthand with the high byte fixed at 0x02. A pid of 0x05 sends the same bytes as the
        /// ushort overload given 0x0205.
        /// </summary>
        [ThreeGInfo()]
        public Transaction SAE2190RequestDiagnosticData_Mode22(byte pid)
        {
            byte[] parameters = new byte[2];
            parameters[0] = 0x02;
            parameters[1] = pid;
            Transaction t = DoServiceTransaction((byte)0x22, Transaction.ReadUntilTimeout, 1, parameters);
            if (t.Responses.Length > 0)
            {
                t.Error = null;
            }
            if ((t.Error == null) && (t.Status != Transaction.TransactionStatus.Complete))
            {
                t.Error = new Error(new Exception("SAE2190Services SAE2190RequestDiagnosticData_Mode22 fail"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_REQUEST_DIAGNOSTIC_DATA_MODE22_FAIL,
                "SAE2190Services SAE2190RequestDiagnosticData_Mode22 fail", string.Empty);

            }

            return t;

        }

        /// <summary>
        /// Reads by a 24-bit address sent high byte first, with no size byte. The reply and status
        /// checks are the same as for the mode 22 wrappers.
        /// </summary>
        [ThreeGInfo()]
        public Transaction SAE2190RequestDiagnosticData_Mode23(byte addHi, byte addrMid, byte addrLo)
        {
            byte[] parameters = new byte[3];
            parameters[0] = addHi;
            parameters[1] = addrMid;
            parameters[2] = addrLo;
            Transaction t = DoServiceTransaction((byte)0x23, Transaction.ReadUntilTimeout, 1, parameters);
            if (t.Responses.Length > 0)
            {
                t.Error = null;
            }
            if ((t.Error == null) && (t.Status != Transaction.TransactionStatus.Complete))
            {
                t.Error = new Error(new Exception("SAE2190Services SAE2190RequestDiagnosticData_Mode23 fail"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_REQUEST_DIAGNOSTIC_DATA_MODE23_FAIL,
                "SAE2190Services SAE2190RequestDiagnosticData_Mode23 fail", string.Empty);

            }
            return t;

        }

        
        /// <summary>
        /// Sends service 0x2F with just the 16-bit id; discovery uses this overload for the support
        /// bitmaps.
        /// </summary>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.SecurityLevel)]
        public Transaction SAE2190RequestSupportedIOControlByPID_Mode2F(ushort pid)
        {
            byte[] parameters = new byte[2];
            parameters[0] =(byte)((pid & 0xFF00) >> 8);
            parameters[1] = (byte)(pid & 0xFF);
            Transaction t = DoServiceTransaction((byte)0x2F, Transaction.ReadUntilTimeout, 1, parameters);
            if (t.Responses.Length > 0)
            {
                t.Error = null;
            }
            if ((t.Error == null) && (t.Status != Transaction.TransactionStatus.Complete))
            {
                t.Error = new Error(new Exception("SAE2190Services RequestSupportedIOControlByPID_Mode2F fail"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_REQUEST_IO_CONTROL_BY_PID_MODE2F_FAIL,
                "SAE2190Services RequestSupportedIOControlByPID_Mode2F fail", string.Empty);

            }

            return t;

        }

        /// <summary>
        /// Sends the id high byte first, then the caller's bytes unchanged. For example, id 0x0110
        /// with data 03 01 gives 01 10 03 01. A null data throws, since its length sizes the
        /// buffer.
        /// </summary>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.SecurityLevel)]
        public Transaction SAE2190RequestSupportedIOControlByPID_Mode2F(ushort pid, params byte[] data)
        {
            byte[] parameters = new byte[2+data.Length];
            parameters[0] = (byte)((pid & 0xFF00) >> 8);
            parameters[1] = (byte)(pid & 0x00FF);
            Array.Copy(data, 0, parameters, 2, data.Length);
            Transaction t = DoServiceTransaction((byte)0x2F, Transaction.ReadUntilTimeout, 1, parameters);
            if (t.Responses.Length > 0)
            {
                t.Error = null;
            }
            if ((t.Error == null) && (t.Status != Transaction.TransactionStatus.Complete))
            {
                t.Error = new Error(new Exception("SAE2190Services RequestSupportedIOControlByPID_Mode2F fail"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_REQUEST_IO_CONTROL_BY_PID_MODE2F_FAIL,
                "SAE2190Services RequestSupportedIOControlByPID_Mode2F fail", string.Empty);

            }

            return t;

        }

        /// <summary>
        /// Parameters are the one-byte id followed by the data, so their length is data.Length + 1.
        /// </summary>
        [ThreeGInfo(ThreeGInfoAttribute.ThreeGInfoTypeEnum.SecurityLevel)]
        public Transaction SAE2190WriteData_Mode3B(byte pid, params byte[] data)
        {
            byte[] parameters = new byte[1 + data.Length];
            parameters[0] = pid;
            Array.Copy(data, 0, parameters, 1, data.Length);
            Transaction t = DoServiceTransaction((byte)0x3B, Transaction.ReadUntilTimeout, 1, parameters);
            if (t.Responses.Length > 0)
            {
                t.Error = null;
            }
            if ((t.Error == null) && (t.Status != Transaction.TransactionStatus.Complete))
            {
                t.Error = new Error(new Exception("SAE2190Services SAE2190WriteData_Mode3B fail"), ErrorLevel.Critical, ErrorNumberType.SAE2190_SERVICES_WRITE_DATA_MODE3B_FAIL,
                "SAE2190Services SAE2190WriteData_Mode3B fail", string.Empty);

            }

            return t;

        }

        /// <summary>
        /// Service bytes that FindEobdEcus uses as the states of its loop. Each member's value is
        /// its service byte, and None ends the loop.
        /// </summary>
        public enum ServiceID : byte
        { None = 0,
            RequestCurrentPowertrainDiagnosticData_0x01 = 0x01,
            RequestPowertrainFreezeFrameData_0x02 = 0x02,
            RequestEmissionRelatedDTCs_0x03 = 0x03,
            ClearEmissionRelatedDTCs_0x04 = 0x04,
            RequestOxygenSensorMonitoringTestResults_0x05 = 0x05,
            RequestOnBoardMonitoringTestResults_0x06 = 0x06,
            RequestEmissionRelatedDTCsLastTestOrCycle_0x07 = 0x07,
            RequestControl_0x08 = 0x08,
            RequestVehicleInformation_0x09 = 0x09,
            SAE2190InitiateDiagnosticOperation_0x10 = 0x10,
            SAE2190RequestModuleReset_0x11 = 0x11,
            SAE2190RequestDiagnosticTroublCodesData_0x13 = 0x13,
            SAE2190ClearDiagnosticTroublCodesData_0x14 = 0x14,
            SAE2190RequestDiagnosticData_0x22 = 0x22,
            SAE2190RequestDiagnosticData_0x23 = 0x23,
            SAE2190RequestDiagnosticData_0x24 = 0x24,
            SAE2190RequestIOControlByPIDData_0x2F = 0x2F,
            SAE2190RequestIOControlByDataValueIDData_0x30 = 0x30,
            SAE2190WriteData_Mode3B_0x3B = 0x3B
        }

        /// <summary>
        /// Shape of the request that GetSupportedPIDS calls. It receives the 16-bit start of a
        /// support group and returns the transaction; a null transaction ends the group loop.
        /// </summary>
        protected delegate Runtime.CommsFramework.Transaction SAE2190RequestMethodDelegate(ushort pid);
        #endregion
    }
}
