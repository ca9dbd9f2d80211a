using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.Autodetect;
using Brinetra.ThreeG.DataTypes.EOBD;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.DataTypes.HealthCheck;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Services.Interfaces;
using Brinetra.ThreeG.Utilities.Conversion;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    /// <summary>
    /// The diagnostic services of one ECU over its channel. The base exchanges requests and
    /// answers (transactions), starts and stops communication and runs raw requests; the
    /// services of a diagnostic standard (ISO 14229, SAE J2190, CCP, EOBD) derive from it and
    /// implement the rest, which the base reports as not supported.
    /// </summary>
    public abstract class Service : IActuatorService
    {
        protected Channel _channel;
        protected FaultCodeDecoder _faultCodeDecoder;
        protected Configuration _config;

        /// <summary>
        /// Where an answer's data starts: after the service id.
        /// </summary>
        protected byte _dataOffset = 1;

        /// <summary>
        /// Where an answer's data starts (the actuator messages read their values from there).
        /// </summary>
        public byte DataPayloadOffset { get { return _dataOffset; } set { _dataOffset = value; } }

        /// <summary>
        /// How the standard's services read further answers; null reads one.
        /// </summary>
        protected Transaction.MoreToReadDelegate ai;

        /// <summary>
        /// Fault-code request and erase: service ids and status groups, from the configuration
        /// (DTCRequestServiceID, DTCRequestStatusGroup, DTCEraseServiceID, DTCEraseStatusGroup).
        /// </summary>
        protected byte _dtcRequestServiceId;
        protected byte[] _requestStatusGroupOfDtc;
        protected byte _dtcEraseServiceId;
        protected byte[] _eraseStatusGroupOfDtc;

        protected List<ForceDataItem> _forceDataItems = new List<ForceDataItem>();

        private readonly List<int> _periodicMessageIds = new List<int>();

        // Live data polling: the items read over and over on a thread of their own until stopped
        // (paused polling keeps the thread waiting), and the items InitialiseStartReadDataItems sets
        // for ProcessLiveDataItems.
        private readonly object _liveDataLock = new object();
        private List<LiveDataItem> _liveDataItems;
        private Thread _liveDataThread;
        private volatile bool _liveDataRunning;
        private volatile bool _liveDataPaused;

        protected Service(Channel channel, FaultCodeDecoder faultCodeDecoder, Configuration config)
        {
            _channel = channel;
            _faultCodeDecoder = faultCodeDecoder;
            _config = config ?? new Configuration();
        }

        public event LiveDataUpdateEventHandler LiveDataUpdateEvent;

        public event ForceUpdateEventHandler ForceUpdateEvent;

        public event EcuIdentUpdateEventHandler EcuIdentUpdateEvent;

        /// <summary>
        /// Progress of a long service (e.g. finding the ECUs), for the testing environment.
        /// </summary>
        public event EventHandler<FeedbackEventArgs> ProgressEvent;

        protected void OnProgress(FeedbackEventData progress)
        {
            EventHandler<FeedbackEventArgs> handler = ProgressEvent;
            if (handler != null)
            {
                handler(this, new FeedbackEventArgs(progress));
            }
        }

        protected void FireLiveDataUpdate(List<LiveDataItem> dataItems)
        {
            LiveDataUpdateEventHandler handler = LiveDataUpdateEvent;
            if (handler != null)
            {
                handler(this, new LiveDataUpdateEventArgs(dataItems));
            }
        }

        protected void FireForceUpdate(List<ForceDataItem> dataItems)
        {
            ForceUpdateEventHandler handler = ForceUpdateEvent;
            if (handler != null)
            {
                handler(this, new ForceUpdateEventArgs(dataItems));
            }
        }

        protected void FireEcuIdentUpdate(List<EcuIdentItem> dataItems)
        {
            EcuIdentUpdateEventHandler handler = EcuIdentUpdateEvent;
            if (handler != null)
            {
                handler(this, new EcuIdentUpdateEventArgs(dataItems, EcuMnemonic));
            }
        }

        public Channel Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public Configuration Config
        {
            get { return _config; }
        }

        public FaultCodeDecoder FaultCodeDecoder
        {
            get { return _faultCodeDecoder; }
        }

        /// <summary>
        /// The ECU's mnemonic, as its configuration names it.
        /// </summary>
        public virtual string EcuMnemonic
        {
            get { return _config.EcuMnemonic ?? (_config.KeyExists("EcuMnemonic") ? _config["EcuMnemonic"] : string.Empty); }
            set { _config.EcuMnemonic = value; }
        }

        /// <summary>
        /// How the system was chosen (manually, by autodetection, as EOBD...).
        /// </summary>
        public EcuSystemType EcuType { get; set; }

        /// <summary>
        /// The addresses of the ECUs that answered; none for a service of one ECU.
        /// </summary>
        public virtual IEnumerable<int> AvailableECUs
        {
            get { return new int[0]; }
        }

        public virtual bool IsCommsRunning
        {
            get { return _channel != null && _channel.IsCommsRunning; }
        }

        /// <summary>
        /// Whether the channel is open already.
        /// </summary>
        public virtual bool CheckChannelExists()
        {
            return _channel != null && _channel.IsOpen;
        }

        #region Communication

        /// <summary>
        /// Wakes the ECU; the standard's services send their start request.
        /// </summary>
        public virtual Error StartComms(out byte[][] keyBytes)
        {
            keyBytes = null;
            Message response;
            _channel.EcuMnemonic = EcuMnemonic;
            Error error = _channel.StartComms(null, out response);
            if (error == null && response != null && response.Length > 0)
            {
                keyBytes = new[] { response.Data.Take(response.Length).ToArray() };
            }

            return error ?? StartAllPeriodMessages();
        }

        public virtual Error StopComms(out byte[] responseData)
        {
            responseData = null;
            Error periodicError = StopAllPeriodicMessages();
            Message response;
            Error error = _channel.StopComms(null, out response);
            return error ?? periodicError;
        }

        /// <summary>
        /// Marks communication as started without waking the ECU (it is awake already).
        /// </summary>
        public virtual void SkipWakeUp()
        {
            Message response;
            _channel.StartComms(null, out response);
        }

        public virtual Error Close()
        {
            return _channel == null ? null : _channel.Close();
        }

        /// <summary>
        /// Sends tester present and checks that the ECU answers.
        /// </summary>
        public virtual Error CheckCommsActive()
        {
            return _channel.TesterPresent();
        }

        /// <summary>
        /// Starts the protocol's periodic messages on the channel.
        /// </summary>
        public virtual Error StartAllPeriodMessages()
        {
            Error error = null;
            if (_channel != null && _channel.Protocol != null)
            {
                for (int i = 0; error == null && i < _channel.Protocol.PeriodicMessages.Count; i++)
                {
                    int id;
                    error = _channel.StartPeriodicMessage(_channel.Protocol.PeriodicMessages[i], out id);
                    if (error == null)
                    {
                        _periodicMessageIds.Add(id);
                    }
                }
            }

            return error;
        }

        public virtual Error StopAllPeriodicMessages()
        {
            Error error = null;
            foreach (int id in _periodicMessageIds)
            {
                error = error ?? _channel.StopPeriodicMessage(id);
            }

            _periodicMessageIds.Clear();
            return error;
        }

        #endregion

        #region Transactions

        protected Transaction DoServiceTransaction(byte serviceId, Transaction.MoreToReadDelegate moreToRead, int dataStartPosition, params byte[] requestData)
        {
            List<byte> request = new List<byte> { serviceId };
            if (requestData != null)
            {
                request.AddRange(requestData);
            }

            return DoServiceTransaction(new Message(request.ToArray()), moreToRead, dataStartPosition);
        }

        protected Transaction DoServiceTransaction(byte serviceId, int dataStartPosition, params byte[] requestData)
        {
            return DoServiceTransaction(serviceId, null, dataStartPosition, requestData);
        }

        /// <summary>
        /// Sends the request and reads its answers: answers to other requests are skipped, "response
        /// pending" answers extend the wait, a negative answer ends the transaction with an error,
        /// and more answers are read while moreToRead asks for them.
        /// </summary>
        public virtual Transaction DoServiceTransaction(Message requestMsg, Transaction.MoreToReadDelegate moreToRead, int dataStartPosition)
        {
            Transaction transaction = new Transaction(requestMsg, dataStartPosition);
            transaction.Status = Transaction.TransactionStatus.InProgress;
            try
            {
                transaction.Error = _channel.Send(requestMsg);
                while (transaction.Error == null && transaction.Status == Transaction.TransactionStatus.InProgress)
                {
                    Message response;
                    Error error = _channel.Receive(out response);
                    if (error != null)
                    {
                        if (transaction.Responses.Length > 0)
                        {
                            transaction.Status = Transaction.TransactionStatus.Complete;
                        }
                        else
                        {
                            transaction.Status = Transaction.TransactionStatus.TimedOut;
                            transaction.Error = new Error(null, ErrorLevel.Major, ErrorNumberType.TransactionError, "No answer from the ECU to " + Hex(requestMsg) + ": " + error.ErrorDescription, EcuMnemonic ?? string.Empty);
                        }
                    }
                    else if (response == null || _channel.Protocol.IsResponsePending(response) || !_channel.Protocol.ResponseMatchesRequest(requestMsg, response))
                    {
                        continue;
                    }
                    else if (_channel.Protocol.IsNegativeResponse(response))
                    {
                        transaction.AddResponse(response);
                        transaction.Status = Transaction.TransactionStatus.NegativeResponse;
                        transaction.Error = new Error(null, ErrorLevel.Minor, _channel.Protocol.NegativeResponse(response), "Negative answer " + Hex(response) + " to " + Hex(requestMsg), EcuMnemonic ?? string.Empty);
                    }
                    else
                    {
                        transaction.AddResponse(response);
                        if (moreToRead == null || !moreToRead(transaction, response))
                        {
                            transaction.Status = Transaction.TransactionStatus.Complete;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                transaction.Status = Transaction.TransactionStatus.Failed;
                transaction.Error = new Error(ex, ErrorLevel.HardFail, ErrorNumberType.TransactionError, "Transaction failed: " + ex.Message, string.Empty);
            }

            return transaction;
        }

        /// <summary>
        /// Sends a message and reads its answer.
        /// </summary>
        public virtual Transaction Dispatch(Message message)
        {
            return DoServiceTransaction(message, null, _dataOffset);
        }

        /// <summary>
        /// Sends a request given as hexadecimal text ("01 0C") and gives the answer's data from
        /// dataStartPosition on, and the whole answer, as hexadecimal text.
        /// </summary>
        public virtual Error SendCommand(string requestData, int dataStartPosition, out string responseData, out string fullResponse)
        {
            responseData = fullResponse = string.Empty;
            Transaction transaction = DoServiceTransaction(new Message(ConvertUtil.ToByteArray(requestData)), null, dataStartPosition);
            if (transaction.Error == null)
            {
                fullResponse = Hex(transaction.ResponsePayload);
                responseData = BitConverter.ToString(transaction.PayloadData).Replace("-", " ");
            }

            return transaction.Error;
        }

        public virtual Error GRDoServiceTransaction(byte serviceId, string dataBytes)
        {
            return DoServiceTransaction(serviceId, _dataOffset, ConvertUtil.ToByteArray(dataBytes ?? string.Empty)).Error;
        }

        public virtual Error GRDoServiceTransactionMsg(string requestMessage)
        {
            return DoServiceTransaction(new Message(ConvertUtil.ToByteArray(requestMessage)), null, _dataOffset).Error;
        }

        /// <summary>
        /// Sends the request without waiting for an answer.
        /// </summary>
        public virtual Error GRDoServiceTransactionNoResponseCheck(byte serviceId, string dataBytes)
        {
            List<byte> request = new List<byte> { serviceId };
            request.AddRange(ConvertUtil.ToByteArray(dataBytes ?? string.Empty));
            return _channel.Send(new Message(request.ToArray()));
        }

        public virtual Error GRDoServiceTransactionMsgNoResponseCheck(string requestMessage)
        {
            return _channel.Send(new Message(ConvertUtil.ToByteArray(requestMessage)));
        }

        /// <summary>
        /// Sends the service id and the parameter id (hexadecimal text) and gives size bytes of the
        /// answer from dataPosition on as hexadecimal text.
        /// </summary>
        public virtual Error GRReadDataByServiceId(byte servicedId, string pid, int dataPosition, int size, out string responseData)
        {
            responseData = string.Empty;
            Transaction transaction = DoServiceTransaction(servicedId, 0, ConvertUtil.ToByteArray(pid ?? string.Empty));
            if (transaction.Error == null)
            {
                Message response = transaction.ResponsePayload;
                if (dataPosition + size > response.Length)
                {
                    return new Error(null, ErrorLevel.Minor, ErrorNumberType.InvalidInput, "The answer " + Hex(response) + " is too short", string.Empty);
                }

                responseData = BitConverter.ToString(response.Data, dataPosition, size).Replace("-", " ");
            }

            return transaction.Error;
        }

        /// <summary>
        /// Runs a diagnostic service; a transaction that ends without a complete answer gets an
        /// error with the given text.
        /// </summary>
        public virtual Transaction RequestDiagnosticService(byte serviceId, byte[] requestData, string failText)
        {
            Transaction transaction = DoServiceTransaction(serviceId, ai, _dataOffset, requestData ?? new byte[0]);
            if (transaction.Error == null && transaction.Status != Transaction.TransactionStatus.Complete)
            {
                transaction.Error = new Error(new Exception(failText), ErrorLevel.HardFail, ErrorNumberType.TransactionError, failText);
            }

            return transaction;
        }

        /// <summary>
        /// Reads a fault-code service id (hexadecimal) and its status group (hexadecimal bytes)
        /// from the configuration; false when the service id is not configured. Index n &gt; 0
        /// reads the keys with n appended.
        /// </summary>
        protected bool SetFaultCodeConfigs(int index, string serviceIdKey, string statusGroupKey)
        {
            string suffix = index > 0 ? index.ToString() : string.Empty;
            if (!_config.KeyExists(serviceIdKey + suffix))
            {
                return false;
            }

            byte serviceId = ConvertUtil.ToByte(_config[serviceIdKey + suffix]);
            byte[] statusGroup = _config.KeyExists(statusGroupKey + suffix) ? ConvertUtil.ToByteArray(_config[statusGroupKey + suffix]) : new byte[0];
            if (serviceIdKey.IndexOf("Erase", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                _dtcEraseServiceId = serviceId;
                _eraseStatusGroupOfDtc = statusGroup;
            }
            else
            {
                _dtcRequestServiceId = serviceId;
                _requestStatusGroupOfDtc = statusGroup;
            }

            return true;
        }

        /// <summary>
        /// Puts the bits of value that mask selects into existing, keeping its other bits; a zero
        /// mask selects the whole byte.
        /// </summary>
        public static byte HandleMaskMerge(byte mask, byte value, byte existing)
        {
            if (mask == 0)
            {
                mask = 0xFF;
            }

            return (byte)((existing & ~mask) | (value & mask));
        }

        protected static string Hex(Message message)
        {
            return message == null ? string.Empty : ConvertUtil.HexBytestoStr(message.Length, true, message.Data);
        }

        #endregion

        #region Services of the diagnostic standards

        protected Error NotSupported(string service)
        {
            return new Error(new NotSupportedException(service), ErrorLevel.Minor, ErrorNumberType.NotImplemented, GetType().Name + " does not support " + service, EcuMnemonic ?? string.Empty);
        }

        public virtual Error ReadIdent(out Ident ident)
        {
            ident = null;
            return NotSupported("ReadIdent");
        }

        public virtual Error ResetEcu(params byte[] resetMode)
        {
            return NotSupported("ResetEcu");
        }

        public virtual Error ReadData(byte id, int length, out byte[] data)
        {
            data = null;
            return NotSupported("ReadData");
        }

        public virtual Error ReadData(int id, int length, out byte[] data)
        {
            data = null;
            return NotSupported("ReadData");
        }

        public virtual Error ReadData(ushort id, int length, out byte[] data)
        {
            data = null;
            return NotSupported("ReadData");
        }

        public virtual Error WriteData(byte id, byte[] data)
        {
            return NotSupported("WriteData");
        }

        public virtual Error WriteData(int id, byte[] data)
        {
            return NotSupported("WriteData");
        }

        public virtual Error ReadMemory(int address, int length, out byte[] data)
        {
            data = null;
            return NotSupported("ReadMemory");
        }

        public virtual Error WriteMemory(int address, byte[] data)
        {
            return NotSupported("WriteMemory");
        }

        /// <summary>
        /// Reads the fault codes with the configured request service and decodes them.
        /// </summary>
        public virtual Error ReadFaults(out Fault[] faults, params object[] args)
        {
            faults = new Fault[0];
            if (_dtcRequestServiceId == 0 || _faultCodeDecoder == null)
            {
                return NotSupported("ReadFaults");
            }

            Transaction transaction = RequestDiagnosticService(_dtcRequestServiceId, _requestStatusGroupOfDtc, GetType().Name + " ReadFaults fail");
            _faultCodeDecoder.Clear();
            Error error = _faultCodeDecoder.DecodeFaultTransaction(transaction);
            faults = _faultCodeDecoder.Faults;
            return error;
        }

        public virtual Error ReadBitEncodedFaults(out Fault[] faults, Fault[] fullFaultList)
        {
            faults = new Fault[0];
            return NotSupported("ReadBitEncodedFaults");
        }

        public virtual Error DecodeBitEncodedFaults(out Fault[] faults, Fault[] fullFaultList, byte[] payloadData)
        {
            faults = new Fault[0];
            return NotSupported("DecodeBitEncodedFaults");
        }

        /// <summary>
        /// Erases the fault codes with the configured erase service.
        /// </summary>
        public virtual Error ClearFaults(out int count)
        {
            count = 0;
            if (_dtcEraseServiceId == 0)
            {
                return NotSupported("ClearFaults");
            }

            return RequestDiagnosticService(_dtcEraseServiceId, _eraseStatusGroupOfDtc, GetType().Name + " ClearFaults fail").Error;
        }

        public virtual Error StopFaultRead()
        {
            return null;
        }

        /// <summary>
        /// Sends the item's request; the answer's data after the echoed request is the item's
        /// payload, which it scales.
        /// </summary>
        public virtual Error ReadDataItem(LiveDataItem dataItem, out double readValue)
        {
            readValue = 0;
            Transaction transaction = DoServiceTransaction(dataItem.Request, null, dataItem.Request.Length);
            dataItem.ErrorContainer = transaction.Error;
            if (transaction.Error == null)
            {
                dataItem.RespPayload = transaction.PayloadData;
                dataItem.ProcessandScaleLiveData();
                if (!dataItem.DataValid)
                {
                    dataItem.ErrorContainer = new Error(null, ErrorLevel.Minor, ErrorNumberType.DatalayerNoLiveData, "The answer " + Hex(transaction.ResponsePayload) + " holds no value for " + dataItem.Mnemonic, EcuMnemonic ?? string.Empty);
                }

                readValue = dataItem.ScaledValue;
            }

            return dataItem.ErrorContainer;
        }

        public virtual Error ReadDataItemIsDigital(LiveDataItem liveItem, out string displayText)
        {
            displayText = string.Empty;
            return NotSupported("ReadDataItemIsDigital");
        }

        /// <summary>
        /// Starts polling the items: each round reads them all and raises LiveDataUpdateEvent,
        /// until StopReadDataItems (PauseReadDataItems holds the rounds).
        /// </summary>
        public virtual Error ReadDataItems(List<LiveDataItem> dataItems)
        {
            StopReadDataItems();
            lock (_liveDataLock)
            {
                _liveDataItems = new List<LiveDataItem>(dataItems);
                _liveDataRunning = true;
                _liveDataPaused = false;
                _liveDataThread = new Thread(PollLiveDataItems) { IsBackground = true, Name = "LiveData " + EcuMnemonic };
                _liveDataThread.Start();
            }

            return null;
        }

        /// <summary>
        /// Reads the items once, raising LiveDataUpdateEvent when raiseUpdate is set; the error is
        /// that of the first item that could not be read when none could.
        /// </summary>
        public virtual Error ReadDataItems(List<LiveDataItem> dataItems, bool raiseUpdate)
        {
            Error error = ReadDataItemsOnce(dataItems);
            if (raiseUpdate)
            {
                FireLiveDataUpdate(dataItems);
            }

            return error;
        }

        public virtual Error InitialiseStartReadDataItems(List<LiveDataItem> dataItems)
        {
            _liveDataItems = new List<LiveDataItem>(dataItems);
            return null;
        }

        /// <summary>
        /// Reads the items InitialiseStartReadDataItems set once and raises LiveDataUpdateEvent.
        /// </summary>
        public virtual Error ProcessLiveDataItems()
        {
            List<LiveDataItem> items = _liveDataItems;
            if (items == null)
            {
                return new Error(null, ErrorLevel.Minor, ErrorNumberType.DatalayerNoLiveData, "No live data items are set to read", EcuMnemonic ?? string.Empty);
            }

            return ReadDataItems(items, true);
        }

        /// <summary>
        /// Holds the polling until ReadDataItems starts it again.
        /// </summary>
        public virtual Error PauseReadDataItems()
        {
            _liveDataPaused = true;
            return null;
        }

        public virtual Error StopReadDataItems()
        {
            Thread thread;
            lock (_liveDataLock)
            {
                _liveDataRunning = false;
                thread = _liveDataThread;
                _liveDataThread = null;
            }

            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(5000);
            }

            return null;
        }

        private void PollLiveDataItems()
        {
            List<LiveDataItem> items = _liveDataItems;
            while (_liveDataRunning)
            {
                if (_liveDataPaused)
                {
                    Thread.Sleep(50);
                    continue;
                }

                ReadDataItemsOnce(items);
                if (_liveDataRunning && !_liveDataPaused)
                {
                    FireLiveDataUpdate(items);
                }
            }
        }

        private Error ReadDataItemsOnce(List<LiveDataItem> dataItems)
        {
            Error first = null;
            bool anyValid = false;
            foreach (LiveDataItem item in dataItems)
            {
                double value;
                Error error = ReadDataItem(item, out value);
                anyValid |= error == null;
                first = first ?? error;
            }

            return anyValid ? null : first;
        }

        /// <summary>
        /// Whether items can be made up from a request number (none by default).
        /// </summary>
        public virtual bool ManualLiveDataSupported
        {
            get { return false; }
        }

        public virtual LiveDataItem CreateManualLiveDataItem(int requestValue, int liveItemNumber)
        {
            return null;
        }

        /// <summary>
        /// The variant whose live items the ECU supports, for ECUs that report one; empty when it
        /// reports none.
        /// </summary>
        public virtual Error ObtainServiceSupportLiveDataItemsVariant(out string response)
        {
            response = string.Empty;
            return null;
        }

        public virtual Error ObtainServiceSupportedLiveDataItems(ref List<LiveDataItem> availableDataItems, Dictionary<int, LiveDataItem> allDataItems)
        {
            return NotSupported("ObtainServiceSupportedLiveDataItems");
        }

        /// <summary>
        /// The items of the mode the ECU supports, chosen from the standard's items.
        /// </summary>
        public virtual Error ObtainSupportedLiveDataItems(byte requestedMode, ref List<LiveDataItem> availableDataItems, Dictionary<int, EOBDDataItem> allEOBDDataItems, Dictionary<int, LiveDataItem> allDataItems)
        {
            return NotSupported("ObtainSupportedLiveDataItems");
        }

        /// <summary>
        /// The supported items of the mode for each ECU, keyed by ECU address.
        /// </summary>
        public virtual Error ObtainSupportedAllLiveDataItems(byte requestedMode, Dictionary<int, EOBDDataItem> allEOBDDataItems, Dictionary<int, LiveDataItem> allDataItems, ref Dictionary<int, List<LiveDataItem>> ecuDataItems)
        {
            return NotSupported("ObtainSupportedAllLiveDataItems");
        }

        public virtual Error ObtainSupportedPerformanceDataItems(byte requestedMode, ref List<PerformanceDataItem> availableItems, Dictionary<int, PerformanceDataItem> allItems)
        {
            return NotSupported("ObtainSupportedPerformanceDataItems");
        }

        /// <summary>
        /// Reads the values of the supported performance items.
        /// </summary>
        public virtual Error ObtainPerformanceData(ref List<PerformanceDataItem> items)
        {
            return NotSupported("ObtainPerformanceData");
        }

        public virtual Error ProcessReadDataRequest(ref Dictionary<string, Transaction> transactions)
        {
            return NotSupported("ProcessReadDataRequest");
        }

        public virtual Error ProcessReadDataResponses(List<LiveDataItem> dataItems, Dictionary<string, Transaction> transactions)
        {
            return NotSupported("ProcessReadDataResponses");
        }

        public virtual Error ReadFreezeFrameDataItems(ref List<LiveDataItem> supportedData)
        {
            return NotSupported("ReadFreezeFrameDataItems");
        }

        /// <summary>
        /// Reads the freeze frame items of each ECU, keyed by ECU address.
        /// </summary>
        public virtual Error ReadFreezeFrameDataItems(ref Dictionary<int, List<LiveDataItem>> ecuDataItems)
        {
            return NotSupported("ReadFreezeFrameDataItems");
        }

        public virtual Error GRGetLiveItemValue(LiveDataItem liveItem, out string liveItemText, out float scaledValue, out string liveItemUnits)
        {
            liveItemText = liveItemUnits = string.Empty;
            scaledValue = 0;
            return NotSupported("GRGetLiveItemValue");
        }

        public virtual Error GRGetLiveItemValueIsDigital(LiveDataItem liveItem, out string liveItemText, out string displayText, out string scaledValue)
        {
            liveItemText = displayText = scaledValue = string.Empty;
            return NotSupported("GRGetLiveItemValueIsDigital");
        }

        public virtual Error ReadEcuIdentItems(List<EcuIdentItem> dataItems)
        {
            return NotSupported("ReadEcuIdentItems");
        }

        public virtual Error ProcessIdentRequests(ref Dictionary<string, Transaction> transactions)
        {
            return NotSupported("ProcessIdentRequests");
        }

        public virtual Error ProcessIdentResponses(List<EcuIdentItem> dataItems, Dictionary<string, Transaction> transactions)
        {
            return NotSupported("ProcessIdentResponses");
        }

        public virtual Error ProcessIdentKeyBytesAndUnsolicitedResponse(List<EcuIdentItem> dataItems, Message m)
        {
            return NotSupported("ProcessIdentKeyBytesAndUnsolicitedResponse");
        }

        public virtual Error ReadVIN(out string vin)
        {
            vin = string.Empty;
            return NotSupported("ReadVIN");
        }

        public virtual Error WriteVIN(string vin)
        {
            return NotSupported("WriteVIN");
        }

        public virtual Error ReadSerialNumber(out string serialNumber)
        {
            serialNumber = string.Empty;
            return NotSupported("ReadSerialNumber");
        }

        public virtual Error ReadHardwareNumber(out string hwNumber)
        {
            hwNumber = string.Empty;
            return NotSupported("ReadHardwareNumber");
        }

        public virtual Error ReadSoftwareNumber(out string swNumbder)
        {
            swNumbder = string.Empty;
            return NotSupported("ReadSoftwareNumber");
        }

        public virtual Error ForceDataItem(ForceDataItem dataItem, int forceIndex)
        {
            return NotSupported("ForceDataItem");
        }

        public virtual Error SetupForceValues(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            return NotSupported("SetupForceValues");
        }

        /// <summary>
        /// Takes the items as the running force outputs and sends each its value.
        /// </summary>
        public virtual Error StartForceDataItems(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            _forceDataItems = new List<ForceDataItem>(dataItems);
            return UpdateForceDataItems(dataItems, updateValues);
        }

        /// <summary>
        /// Gives each item its value from updateValues (keyed by the item's UID), activates it
        /// through this service's transactions and reports the items, each with its own error.
        /// </summary>
        public virtual Error UpdateForceDataItems(List<ForceDataItem> dataItems, Dictionary<Guid, byte[]> updateValues)
        {
            foreach (ForceDataItem item in dataItems)
            {
                byte[] value;
                if (updateValues != null && updateValues.TryGetValue(item.UID, out value))
                    item.UpdateValue(value);
                item.ErrorContainer = item.Activate(ForceRequest);
            }
            FireForceUpdate(dataItems);
            return null;
        }

        private Error ForceRequest(Message request, out byte[] response)
        {
            Transaction transaction = DoServiceTransaction(request, ai, _dataOffset);
            response = transaction.ResponsePayload == null ? null : transaction.ResponsePayload.Data;
            return transaction.Error;
        }

        public virtual Error ProcessForceDataRequest()
        {
            return NotSupported("ProcessForceDataRequest");
        }

        /// <summary>
        /// Holds the running force outputs without stopping them.
        /// </summary>
        public virtual Error PauseForceDataItems()
        {
            return NotSupported("PauseForceDataItems");
        }

        /// <summary>
        /// The items of dbItems (keyed by request value) that the ECU reports as supported for the
        /// request mode (a service id such as 0x2F).
        /// </summary>
        public virtual Error ObtainSupportedForceItems(byte requestedMode, ref List<ForceDataItem> availableItems, Dictionary<int, ForceDataItem> dbItems)
        {
            return NotSupported("ObtainSupportedForceItems");
        }

        /// <summary>
        /// The force items the ECU's service reports, from dbItems; the service may filter or
        /// replace the list.
        /// </summary>
        public virtual Error ObtainServiceSupportedForceDataItems(ref List<ForceDataItem> availableItems, Dictionary<int, ForceDataItem> dbItems)
        {
            return NotSupported("ObtainServiceSupportedForceDataItems");
        }

        /// <summary>
        /// The item numbers the ECU's service supports; a service with no such list leaves it as
        /// it is.
        /// </summary>
        public virtual Error ObtainServiceSupportedItems(ref List<int> items)
        {
            return null;
        }

        /// <summary>
        /// The actuators of the list that the ECU's service supports; a service with no such list
        /// keeps them all.
        /// </summary>
        public virtual Error ObtainServiceSupportedItems(ref List<ActuatorItem> items)
        {
            return null;
        }

        public virtual Error StopForceDataItems()
        {
            return null;
        }

        public virtual Error RequestTestResults(TestItem testItem)
        {
            return NotSupported("RequestTestResults");
        }

        public virtual Error RequestO2SensorTestResults(byte sensorId, TestItem testItem)
        {
            return NotSupported("RequestO2SensorTestResults");
        }

        public virtual Error StopTest(TestItem testItem)
        {
            return null;
        }

        /// <summary>
        /// The request a text stands for; the base reads the text as hexadecimal bytes.
        /// </summary>
        public virtual Message DecodeRequestStructure(RequestStructureType type, string rawData)
        {
            return new Message(ConvertUtil.ToByteArray(rawData ?? string.Empty));
        }

        public virtual Error ReadVehicleInfoData(ref List<VInfoItem> supportedPIDS)
        {
            return NotSupported("ReadVehicleInfoData");
        }

        public virtual Transaction RequestSelfTestResults(SelfTestItem testItem)
        {
            return new Transaction(testItem == null ? null : testItem.Request, _dataOffset) { Status = Transaction.TransactionStatus.Failed, Error = NotSupported("RequestSelfTestResults") };
        }

        public virtual Error StopSelfTest(SelfTestItem testItem)
        {
            return null;
        }

        public virtual Error StartTest(TestItem testItem)
        {
            return NotSupported("StartTest");
        }

        /// <summary>
        /// The health check options a gateway knows: the items selected for the scan, the physical
        /// layers its units use and their numeric addresses. A service with no gateway list leaves
        /// all three as they are.
        /// </summary>
        public virtual Error InitialiseDynamicHealthCheckOptions(ref List<HealthCheckItem> selectedItems, ref AutodetectPhysicalLayer physicalLayers, ref List<int> ecuAddresses)
        {
            return NotSupported("InitialiseDynamicHealthCheckOptions");
        }

        /// <summary>
        /// The guided routines of the database list that the ECU supports; the service may filter
        /// or replace the list.
        /// </summary>
        public virtual Error ObtainSupportedGuidedRoutines(ref List<GuidedRoutineDataItem> routines)
        {
            return NotSupported("ObtainSupportedGuidedRoutines");
        }

        /// <summary>
        /// The tests of allTestItems the ECU supports, keyed by test id.
        /// </summary>
        public virtual Error ObtainSupportedTestItems(List<TestItem> allTestItems, ref Dictionary<int, TestItem> availableTests)
        {
            return NotSupported("ObtainSupportedTestItems");
        }

        /// <summary>
        /// The supported tests of each ECU, keyed by ECU address, then by test id.
        /// </summary>
        public virtual Error ObtainAllSupportedTestItems(List<TestItem> allTestItems, ref Dictionary<int, Dictionary<int, TestItem>> availableTests)
        {
            return NotSupported("ObtainAllSupportedTestItems");
        }

        /// <summary>
        /// The oxygen sensors present, keyed by sensor number (1 is bank 1 sensor 1), with their names.
        /// </summary>
        public virtual Error ObtainSupportedO2Sensors(ref Dictionary<int, string> availableO2Sensors)
        {
            return NotSupported("ObtainSupportedO2Sensors");
        }

        public virtual Error ObtainSupportedO2SensorTestItems(byte sensor, List<TestItem> allO2SensorTestItems, ref Dictionary<int, TestItem> availableO2Tests)
        {
            return NotSupported("ObtainSupportedO2SensorTestItems");
        }

        /// <summary>
        /// Whether the monitors the ECU supports have all completed.
        /// </summary>
        public virtual Error ObtainMonitoringStatus(ref bool status)
        {
            return NotSupported("ObtainMonitoringStatus");
        }

        public virtual Error ObtainSupportedOnBoardSystemTestsOrComponents(ref Dictionary<int, List<Mode08TestID>> supportedTests)
        {
            return NotSupported("ObtainSupportedOnBoardSystemTestsOrComponents");
        }

        public virtual Error RequestControlOnBoardSystemTestOrComponent(byte testId)
        {
            return NotSupported("RequestControlOnBoardSystemTestOrComponent");
        }

        /// <summary>
        /// Runs the ECU's security access; an ECU that needs none has nothing to run.
        /// </summary>
        public virtual Error DoSecurityAccessRoutine()
        {
            return null;
        }

        /// <summary>
        /// The versions of the J2534 interface the channel runs on.
        /// </summary>
        public virtual Error ReadPassThruVersion(ref string firmwareVersion, ref string dllVersion, ref string apiVersion)
        {
            J2534Device device = _channel == null ? null : _channel.Device as J2534Device;
            if (device == null)
            {
                return NotSupported("ReadPassThruVersion");
            }

            return device.ReadPassThruVersion(out firmwareVersion, out dllVersion, out apiVersion);
        }

        public virtual Error CheckO2SensorsSupported()
        {
            return NotSupported("CheckO2SensorsSupported");
        }

        public virtual void HandleRealTimeRequests()
        {
        }

        public virtual void HandleRealTimeResponses()
        {
        }

        public virtual void HandleForceOutput()
        {
        }

        public virtual void HandleLoggingRequest()
        {
        }

        #endregion
    }
}
