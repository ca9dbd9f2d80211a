/*
 * Presents several ECU services, held in a dictionary keyed by instance name, as one Service.
 * Nearly every operation is forwarded unchanged to the entry named by DefaultEcuInstance, so that
 * property must hold a key present in the dictionary before any forwarded call; a missing key
 * makes the dictionary indexer throw KeyNotFoundException. CheckChannelExists and Close act on all
 * entries instead. Live-data and force updates from the default entry are re-raised through this
 * object's own events, using the subscriptions set up in InitialiseStartReadDataItems and
 * StartForceDataItems. ReadFaults also tags each returned fault with the default key.
 */
using System;
using System.Collections.Generic;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Strategies;
using Brinetra.ThreeG.Runtime.CommsFramework.Bytes;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;
using Brinetra.ThreeG.Runtime.CommsFramework.Frames;
using Brinetra.ThreeG.Runtime.CommsFramework.State;
using Brinetra.ThreeG.Runtime.CommsFramework.Templates;
using Brinetra.ThreeG.Runtime.CommsFramework.Helpers;
using Brinetra.ThreeG.Runtime.CommsFramework.Apps;
using Brinetra.ThreeG.Runtime.CommsFramework.AppTemplates;
using Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes;
using Brinetra.ThreeG.Runtime.CommsFramework.Diagnostics;

using Brinetra.ThreeG.DataTypes.Constants;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    /// <summary>
    /// Derives from Service but owns no channel of its own. Subclasses inherit the forwarding and
    /// may override the virtual members, such as CheckChannelExists and the live-data handler.
    /// </summary>
    public abstract class CompositeService : Service
    {
        /// <summary>
        /// Keyed by ECU instance name. The constructor stores the caller's dictionary reference, so
        /// entries the caller adds or removes later are seen here. It may be null, which only
        /// ServicesCount tolerates.
        /// </summary>
        protected Dictionary<string, Service> _services;

        /// <summary>
        /// The default ecu instance to perform updates against.
        /// </summary>
        public string DefaultEcuInstance { get; set; }

        /// <summary>
        /// Gives zero when no dictionary was supplied; otherwise it gives the entry count, which is
        /// also zero for an empty dictionary.
        /// </summary>
        public int ServicesCount
        {
            get 
            {
                if (_services == null)
                {
                    return 0;
                }
                else
                {
                    return _services.Count;
                }
            }
        }

        /// <summary>
        /// The base receives a null channel, fault decoder and configuration, so the composite
        /// holds no communication state itself; that state lives in the wrapped services. Neither
        /// argument is checked here.
        /// </summary>
        public CompositeService(Dictionary<string, Service> services, string defaultEcuInstance) : base((Channel)null, (FaultCodeDecoder)null, (Configuration)null)
        {
            _services = services;
            DefaultEcuInstance = defaultEcuInstance;
        }

        /// <summary>
        /// Checks all services to see if there is a channel available..
        /// </summary>
        public virtual bool CheckChannelExists()
        {
            // Starts false, so an empty dictionary yields false. The loop stops at the first
            // service whose Channel is set: with three entries where only the second has a
            // channel, the third is never checked and true is returned.
            bool isExists = false;

            foreach (Service service in _services.Values)
            {
                if (service.Channel != null)
                {
                    isExists = true;
                    break;
                }
            }

            return isExists;
        }

        /// <summary>
        /// Reflects only the default unit. Whether the other entries are running has no effect on
        /// this value.
        /// </summary>
        public override bool IsCommsRunning
        {
            get
            {
                return _services[DefaultEcuInstance].IsCommsRunning;
            }
        }

        public override Error CheckCommsActive()
        {
            return _services[DefaultEcuInstance].CheckCommsActive();
        }

        public override Error CheckO2SensorsSupported()
        {
            return _services[DefaultEcuInstance].CheckO2SensorsSupported();
        }

        /// <summary>
        /// The count reports faults cleared on the default unit only; the other entries are not
        /// touched.
        /// </summary>
        public override Error ClearFaults(out int count)
        {
            return _services[DefaultEcuInstance].ClearFaults(out count);
        }

        public override Error Close()
        {
            // Null means success. It stays null when the dictionary is empty or when every Close
            // succeeds.
            Error error = null;

            foreach (Service service in _services.Values)
            {
                // Each call overwrites the previous result. The earlier value was always null,
                // since the loop leaves on the first failure.
                error = service.Close();

                // The cast to object forces a reference comparison, so any == operator defined on
                // Error is bypassed. Services after the first failing one, in dictionary
                // enumeration order, are not closed, and that first error is returned.
                if ((object)error != null)
                {
                    break;
                }
            }

            return error;
        }

        public override Error DecodeBitEncodedFaults(out Fault[] faults, Fault[] fullFaultList, byte[] payloadData)
        {
            return _services[DefaultEcuInstance].DecodeBitEncodedFaults(out faults, fullFaultList, payloadData);
        }

        public override Brinetra.ThreeG.DataTypes.Message DecodeRequestStructure(RequestStructureType type, string rawData)
        {
            return _services[DefaultEcuInstance].DecodeRequestStructure(type, rawData);
        }

        public override Transaction Dispatch(Brinetra.ThreeG.DataTypes.Message message)
        {
            return _services[DefaultEcuInstance].Dispatch(message);
        }

        public override Error ForceDataItem(Brinetra.ThreeG.DataTypes.ForceDataItem dataItem, int forceIndex)
        {
            return _services[DefaultEcuInstance].ForceDataItem(dataItem, forceIndex);
        }

        public override Error GRDoServiceTransaction(byte serviceId, string dataBytes)
        {
            return _services[DefaultEcuInstance].GRDoServiceTransaction(serviceId, dataBytes);
        }

        public override Error GRDoServiceTransactionMsg(string requestMessage)
        {
            return _services[DefaultEcuInstance].GRDoServiceTransactionMsg(requestMessage);
        }

        public override Error GRDoServiceTransactionMsgNoResponseCheck(string requestMessage)
        {
            return _services[DefaultEcuInstance].GRDoServiceTransactionMsgNoResponseCheck(requestMessage);
        }

        public override Error GRDoServiceTransactionNoResponseCheck(byte serviceId, string dataBytes)
        {
            return _services[DefaultEcuInstance].GRDoServiceTransactionNoResponseCheck(serviceId, dataBytes);
        }

        public override Error GRGetLiveItemValue(LiveDataItem liveItem, out string liveItemText, out float scaledValue, out string liveItemUnits)
        {
            return _services[DefaultEcuInstance].GRGetLiveItemValue(liveItem, out liveItemText, out scaledValue, out liveItemUnits);
        }

        public override Error GRGetLiveItemValueIsDigital(LiveDataItem liveItem, out string liveItemText, out string displayText, out string scaledValue)
        {
            return _services[DefaultEcuInstance].GRGetLiveItemValueIsDigital(liveItem, out liveItemText, out displayText, out scaledValue);
        }

        public override Error GRReadDataByServiceId(byte servicedId, string pid, int dataPosition, int size, out string responseData)
        {
            return _services[DefaultEcuInstance].GRReadDataByServiceId(servicedId, pid, dataPosition, size, out responseData);
        }

        /// <summary>
        /// This handler and the three below drive only the current default unit. After
        /// DefaultEcuInstance changes, they service the new default, not units that were started
        /// earlier.
        /// </summary>
        public override void HandleForceOutput()
        {
            _services[DefaultEcuInstance].HandleForceOutput();            
        }

        public override void HandleRealTimeRequests()
        {
            _services[DefaultEcuInstance].HandleRealTimeRequests();            
        }

        public override void HandleRealTimeResponses()
        {
            _services[DefaultEcuInstance].HandleRealTimeResponses();            
        }

        public override void HandleLoggingRequest()
        {
            _services[DefaultEcuInstance].HandleLoggingRequest();
        }

        public override Error InitialiseStartReadDataItems(List<LiveDataItem> dataItems)
        {
            // Any handler attached by an earlier call, on any unit, is removed first, so each live
            // update is raised once through this service and only from the current default unit.
            foreach (Service service in _services.Values)
            {
                service.LiveDataUpdateEvent -= new LiveDataUpdateEventHandler(CompositeService_LiveDataUpdateEvent);
            }
            // The handler is attached before the start call below, so updates raised while the
            // unit starts reading already reach this object.
            _services[DefaultEcuInstance].LiveDataUpdateEvent += new LiveDataUpdateEventHandler(CompositeService_LiveDataUpdateEvent);            
            return _services[DefaultEcuInstance].InitialiseStartReadDataItems(dataItems);
        }

        public override Error ProcessForceDataRequest()
        {
            return _services[DefaultEcuInstance].ProcessForceDataRequest();
        }

        /// <summary>
        /// The dictionary is passed by ref straight through, so if the default unit replaces it,
        /// the caller's variable sees the replacement.
        /// </summary>
        public override Error ProcessIdentRequests(ref Dictionary<string, Transaction> transactions)
        {            
            return _services[DefaultEcuInstance].ProcessIdentRequests(ref transactions);
        }

        public override Error ProcessIdentResponses(List<EcuIdentItem> dataItems, Dictionary<string, Transaction> transactions)
        {            
            return _services[DefaultEcuInstance].ProcessIdentResponses(dataItems, transactions);
        }

        public override Error ProcessIdentKeyBytesAndUnsolicitedResponse(List<EcuIdentItem> dataItems, Brinetra.ThreeG.DataTypes.Message m)
        {            
            return _services[DefaultEcuInstance].ProcessIdentKeyBytesAndUnsolicitedResponse(dataItems, m);
        }

        public override Error ProcessReadDataRequest(ref Dictionary<string, Transaction> transactions)
        {
            return _services[DefaultEcuInstance].ProcessReadDataRequest(ref transactions);
        }

        public override Error ProcessReadDataResponses(List<LiveDataItem> dataItems, Dictionary<string, Transaction> transactions)
        {
            return _services[DefaultEcuInstance].ProcessReadDataResponses(dataItems, transactions);
        }

        public override Error ReadBitEncodedFaults(out Fault[] faults, Fault[] fullFaultList)
        {
            return _services[DefaultEcuInstance].ReadBitEncodedFaults(out faults, fullFaultList);
        }

        /// <summary>
        /// The overload is chosen by the static type of id at the call site, and each one forwards
        /// to the same-typed overload on the default unit. A plain literal such as 5 binds to the
        /// int version, not the byte one.
        /// </summary>
        public override Error ReadData(byte id, int length, out byte[] data)
        {
            return _services[DefaultEcuInstance].ReadData(id, length, out data);
        }

        public override Error ReadData(int id, int length, out byte[] data)
        {
            return _services[DefaultEcuInstance].ReadData(id, length, out data);
        }

        public override Error ReadData(ushort id, int length, out byte[] data)
        {
            return _services[DefaultEcuInstance].ReadData(id, length, out data);
        }

        public override Error ReadIdent(out Ident ident)
        {
            return _services[DefaultEcuInstance].ReadIdent(out ident);
        }

        public override Error ReadDataItem(LiveDataItem dataItem, out double readValue)
        {
            return _services[DefaultEcuInstance].ReadDataItem(dataItem, out readValue);
        }
        
        public override Error ReadDataItems(List<LiveDataItem> dataItems)
        {
            return _services[DefaultEcuInstance].ReadDataItems(dataItems);
        }

        public override Error ReadDataItemIsDigital(LiveDataItem liveItem, out string displayText)
        {
            return _services[DefaultEcuInstance].ReadDataItemIsDigital(liveItem, out displayText);
        }

        public override Error ReadEcuIdentItems(List<EcuIdentItem> dataItems)
        {
            return _services[DefaultEcuInstance].ReadEcuIdentItems(dataItems);
        }

        public override Error ReadFaults(out Fault[] faults, params object[] args)
        {
            // The default unit's error is kept and returned unchanged, whether or not faults are
            // stamped below.
            Error error = _services[DefaultEcuInstance].ReadFaults(out faults, args);

            // The faults array may be null, so it is checked before the loop. A non-null array is
            // stamped even when error is set.
            if (faults != null)
            {
                foreach (Fault fault in faults)
                {
                    // Overwrites whatever the unit set. With DefaultEcuInstance "Engine", every
                    // fault read gets DtcSystem "Engine", which names the dictionary entry it came
                    // from.
                    fault.DtcSystem = DefaultEcuInstance;
                }
            }

            return error;
        }

        /// <summary>
        /// The list is passed by ref, so the default unit may fill it or replace it, and the caller
        /// sees the result.
        /// </summary>
        public override Error ReadFreezeFrameDataItems(ref List<LiveDataItem> supportedData)
        {
            return _services[DefaultEcuInstance].ReadFreezeFrameDataItems(ref supportedData);
        }
        
        public override Error ReadHardwareNumber(out string hwNumber)
        {
            return _services[DefaultEcuInstance].ReadHardwareNumber(out hwNumber);
        }

        public override Error ReadMemory(int address, int length, out byte[] data)
        {
            return _services[DefaultEcuInstance].ReadMemory(address, length, out data);
        }
        
        public override Error ReadSerialNumber(out string serialNumber)
        {
            return _services[DefaultEcuInstance].ReadSerialNumber(out serialNumber);
        }

        public override Error ReadSoftwareNumber(out string swNumbder)
        {
            return _services[DefaultEcuInstance].ReadSoftwareNumber(out swNumbder);
        }

        public override Error ReadVehicleInfoData(ref List<VInfoItem> supportedPIDS)
        {
            return _services[DefaultEcuInstance].ReadVehicleInfoData(ref supportedPIDS);
        }

        public override Error ReadVIN(out string vin)
        {
            return _services[DefaultEcuInstance].ReadVIN(out vin);
        }

        public override Error RequestO2SensorTestResults(byte sensorId, TestItem testItem)
        {
            return _services[DefaultEcuInstance].RequestO2SensorTestResults(sensorId, testItem);
        }

        public override Transaction RequestSelfTestResults(SelfTestItem testItem)
        {
            return _services[DefaultEcuInstance].RequestSelfTestResults(testItem);
        }

        public override Error RequestTestResults(TestItem testItem)
        {
            return _services[DefaultEcuInstance].RequestTestResults(testItem);
        }

        /// <summary>
        /// The params array is forwarded as it is. When the caller gives no arguments, it is an
        /// empty array rather than null.
        /// </summary>
        public override Error ResetEcu(params byte[] resetMode)
        {
            return _services[DefaultEcuInstance].ResetEcu(resetMode);
        }

        public override Error SendCommand(string requestData, int dataStartPosition, out string responseData, out string fullResponse)
        {
            return _services[DefaultEcuInstance].SendCommand(requestData, dataStartPosition, out responseData, out fullResponse);
        }
        
        public override Error SetupForceValues(List<Brinetra.ThreeG.DataTypes.ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            return _services[DefaultEcuInstance].SetupForceValues(dataItems, updateValues);
        }

        public override void SkipWakeUp()
        {
            _services[DefaultEcuInstance].SkipWakeUp();
        }

        /// <summary>
        /// Starts only the default unit; the other entries stay as they were. The key bytes come
        /// from that unit alone.
        /// </summary>
        public override Error StartComms(out byte[][] keyBytes)
        {
            return _services[DefaultEcuInstance].StartComms(out keyBytes);
        }

        /// <summary>
        /// The removal below touches only the current default unit. A force handler attached while
        /// a different unit was default stays on that unit.
        /// </summary>
        public override Error StartForceDataItems(List<Brinetra.ThreeG.DataTypes.ForceDataItem> dataItems, Dictionary<Guid,byte[]> updateValues)
        {
            // Any handler attached by an earlier call is removed first, so repeated starts raise
            // each force update once. The subscription is made before the start so early
            // updates are received.
            _services[DefaultEcuInstance].ForceUpdateEvent -= new ForceUpdateEventHandler(CompositeService_ForceDataUpdateEvent);
            _services[DefaultEcuInstance].ForceUpdateEvent += new ForceUpdateEventHandler(CompositeService_ForceDataUpdateEvent);
            return _services[DefaultEcuInstance].StartForceDataItems(dataItems, updateValues);
        }

        /// <summary>
        /// Stops only the default unit. Close, by contrast, acts on every entry.
        /// </summary>
        public override Error StopComms(out byte[] responseData)
        {
            return _services[DefaultEcuInstance].StopComms(out responseData);
        }

        public override Error StopFaultRead()
        {
            return _services[DefaultEcuInstance].StopFaultRead();
        }

        /// <summary>
        /// The force-update subscription stays in place after stopping. A later StartForceDataItems
        /// removes it before adding it again, so updates are still raised once.
        /// </summary>
        public override Error StopForceDataItems()
        {
            return _services[DefaultEcuInstance].StopForceDataItems();
        }

        /// <summary>
        /// The live-data subscription also stays in place. The next InitialiseStartReadDataItems
        /// clears it from every unit before re-attaching it.
        /// </summary>
        public override Error StopReadDataItems()
        {
            return _services[DefaultEcuInstance].StopReadDataItems();
        }

        public override Error StopSelfTest(SelfTestItem testItem)
        {
            return _services[DefaultEcuInstance].StopSelfTest(testItem);
        }

        public override Error StopTest(TestItem testItem)
        {
            return _services[DefaultEcuInstance].StopTest(testItem);
        }

        public override Error UpdateForceDataItems(List<Brinetra.ThreeG.DataTypes.ForceDataItem> dataItems, Dictionary<Guid,byte[]> updateValues)
        {
            return _services[DefaultEcuInstance].UpdateForceDataItems(dataItems, updateValues);
        }

        public override Error WriteData(byte id, byte[] data)
        {
            return _services[DefaultEcuInstance].WriteData(id, data);
        }

        public override Error WriteData(int id, byte[] data)
        {
            return _services[DefaultEcuInstance].WriteData(id, data);
        }

        public override Error WriteMemory(int address, byte[] data)
        {
            return _services[DefaultEcuInstance].WriteMemory(address, data);
        }

        public override Error WriteVIN(string vin)
        {
            return _services[DefaultEcuInstance].WriteVIN(vin);
        }

        /// <summary>
        /// Public and virtual, so derived classes can change how live updates are re-raised. The
        /// sender is dropped and only e.DataItems is passed on, so subscribers to this object
        /// cannot tell which unit produced them.
        /// </summary>
        public virtual void CompositeService_LiveDataUpdateEvent(Object obj, LiveDataUpdateEventArgs e)
        {
            FireLiveDataUpdate(e.DataItems);
        }

        /// <summary>
        /// Private, unlike the live-data handler, so derived classes cannot override it. Like that
        /// handler, it passes on only e.DataItems and drops the sender.
        /// </summary>
        private void CompositeService_ForceDataUpdateEvent(Object obj, ForceUpdateEventArgs e)
        {
            FireForceUpdate(e.DataItems);            
        }
    }
}
