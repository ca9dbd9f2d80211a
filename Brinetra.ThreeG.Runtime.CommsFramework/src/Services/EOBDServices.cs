using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.EOBD;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    /// <summary>
    /// The EOBD services of SAE J1979 / ISO 15031-5 on any channel: $01 current data, $02 freeze
    /// frame, $03/$07/$0A stored, pending and permanent codes, $04 clear, $05 oxygen sensor tests,
    /// $06 on-board monitor results, $08 on-board tests, $09 vehicle information. Starting
    /// communication finds the ECUs that answer (by the address they answer from) and the PIDs
    /// they support; the supported items of a mode are asked for anew each time. Answer data is
    /// counted from the first byte after the echoed PID (after the frame number in $02).
    /// </summary>
    public class EOBDServices : Service
    {
        protected const string REQUESTING_SUPPORTED_POWERTRAIN_DATA_PIDS = "Requesting supported powertrain data PIDs";
        protected const string REQUESTING_SUPPORTED_POWERTRAIN_FREEZE_FRAME_PIDS = "Requesting supported freeze frame PIDs";
        protected const string REQUESTING_SUPPORTED_O2_SENSOR_MONITORING_TESTS = "Requesting supported oxygen sensor monitoring tests";
        protected const string REQUESTING_SUPPORTED_ON_BOARD_MONITORING_TESTS = "Requesting supported on-board monitoring tests";
        protected const string REQUESTING_SUPPORTED_ON_BOARD_SYSTEM_TEST_OR_COMPONENTS = "Requesting supported on-board system tests or components";
        protected const string REQUESTING_SUPPORTED_VEHICLE_INFORMATION = "Requesting supported vehicle information";
        protected const string STORING_REQUESTED_PID_DATA = "Storing the requested PID data";

        /// <summary>
        /// How many answers a request reads: all that come (functional addressing, where several
        /// ECUs may answer) or the first (physical addressing).
        /// </summary>
        protected Transaction.MoreToReadDelegate readMultipleDelegate;

        /// <summary>
        /// The ECUs found when communication started, by address.
        /// </summary>
        protected Dictionary<int, EOBDEcu> _eobdEcus = new Dictionary<int, EOBDEcu>();

        public EOBDServices(Channel channel, FaultCodeDecoder faultCodeDecoder, Configuration config)
            : base(channel, faultCodeDecoder as EOBDFaultCodeDecoder ?? new EOBDFaultCodeDecoder(), config)
        {
            bool functional = _config.KeyExists("Addressing") && string.Equals(_config["Addressing"], "Functional", StringComparison.OrdinalIgnoreCase);
            readMultipleDelegate = functional ? Transaction.ReadUntilTimeout : null;
        }

        public override IEnumerable<int> AvailableECUs
        {
            get { return _eobdEcus.Keys.ToList(); }
        }

        protected bool IsCan
        {
            get { return _channel.Protocol != null && _channel.Protocol.IsAnyCanPhysicalLayer(); }
        }

        #region Communication

        /// <summary>
        /// Wakes the ECUs and finds those that answer; no answer is an error.
        /// </summary>
        public override Error StartComms(out byte[][] keyBytes)
        {
            Error error = base.StartComms(out keyBytes);
            if (error == null)
            {
                error = FindEobdEcus();
            }

            if (error == null && _eobdEcus.Count == 0)
            {
                error = new Error(null, ErrorLevel.Major, ErrorNumberType.CommsError, "No EOBD ECU answered", EcuMnemonic ?? string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Asks every ECU for its supported mode $01 PIDs and keeps the ECUs that answer.
        /// </summary>
        protected virtual Error FindEobdEcus()
        {
            _eobdEcus = new Dictionary<int, EOBDEcu>();
            Dictionary<int, List<ParameterID>> pids = new Dictionary<int, List<ParameterID>>();
            OnProgress(new FeedbackEventDataProgress(true, 50, REQUESTING_SUPPORTED_POWERTRAIN_DATA_PIDS));
            Error error = GetSupportedPIDS(pids, RequestCurrentPowertrainDiagnosticData);
            foreach (KeyValuePair<int, List<ParameterID>> ecu in pids)
            {
                _eobdEcus.Add(ecu.Key, new EOBDEcu(ecu.Key, ecu.Value.ToArray(), null, null, null, null, null));
            }

            OnProgress(new FeedbackEventDataProgress(false, 100, STORING_REQUESTED_PID_DATA));
            return error;
        }

        #endregion

        #region Requests

        protected Transaction RequestCurrentPowertrainDiagnosticData(ushort pid)
        {
            return DoServiceTransaction(0x01, readMultipleDelegate, 2, (byte)pid);
        }

        protected Transaction RequestPowertrainFreezeFrameData(ushort pid)
        {
            return DoServiceTransaction(0x02, readMultipleDelegate, 3, (byte)pid, 0x00);
        }

        /// <summary>
        /// Mode $05 for one oxygen sensor (bit-mapped as PID $13 maps them: $01 is bank 1 sensor 1).
        /// </summary>
        protected Transaction RequestOxygenSensorMonitoringTestResults(byte testId, byte sensor)
        {
            return DoServiceTransaction(0x05, readMultipleDelegate, 3, testId, sensor);
        }

        protected Transaction RequestOnBoardMonitoringTestResults(ushort monitorId)
        {
            return DoServiceTransaction(0x06, readMultipleDelegate, 2, (byte)monitorId);
        }

        protected Transaction RequestOnBoardControlTestResults(ushort testId)
        {
            return DoServiceTransaction(0x08, readMultipleDelegate, 2, (byte)testId, 0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Mode $09; off CAN each answer carries a message count before its data.
        /// </summary>
        protected Transaction RequestVehicleInformation(ushort infoType)
        {
            return DoServiceTransaction(0x09, readMultipleDelegate, IsCan ? 2 : 3, (byte)infoType);
        }

        protected Transaction RequestEmissionRelatedDTCs()
        {
            return DoServiceTransaction(0x03, readMultipleDelegate, 1);
        }

        /// <summary>
        /// Stored codes on K-line, where each answer carries up to three codes.
        /// </summary>
        protected Transaction RequestKW2000EmissionRelatedDTCs()
        {
            return DoServiceTransaction(0x03, Transaction.ReadUntilTimeout, 1);
        }

        protected Transaction RequestEmissionRelatedDTCsLastTestOrCycle()
        {
            return DoServiceTransaction(0x07, readMultipleDelegate, 1);
        }

        protected Transaction RequestPermanentDTCs()
        {
            return DoServiceTransaction(0x0A, readMultipleDelegate, 1);
        }

        protected Transaction ClearEmissionRelatedDTCs()
        {
            return DoServiceTransaction(0x04, readMultipleDelegate, 1);
        }

        /// <summary>
        /// Reads the support bit maps of a service group by group ($00, $20, $40...) while an
        /// answer flags the next group, and adds each ECU's supported ids under its address. A
        /// failed first request is the error; a later one ends the walk.
        /// </summary>
        protected Error GetSupportedPIDS<T>(Dictionary<int, List<T>> availablePIDs, Func<ushort, Transaction> request)
            where T : IConvertible
        {
            for (int group = 0; group < 0x100; group += 0x20)
            {
                Transaction transaction = request((ushort)group);
                if (transaction.Error != null)
                {
                    return group == 0 ? transaction.Error : null;
                }

                bool next = false;
                foreach (Message response in transaction.Responses)
                {
                    int start = transaction.DataStartPosition;
                    if (response.Length < start + 4)
                    {
                        continue;
                    }

                    int ecu = response.SrcAddr ?? 0;
                    List<T> ids;
                    if (!availablePIDs.TryGetValue(ecu, out ids))
                    {
                        ids = new List<T>();
                        availablePIDs.Add(ecu, ids);
                    }

                    for (int bit = 0; bit < 32; bit++)
                    {
                        if ((response.Data[start + bit / 8] & (0x80 >> (bit % 8))) == 0)
                        {
                            continue;
                        }

                        int id = group + bit + 1;
                        if (bit == 31)
                        {
                            next = true;
                        }
                        else
                        {
                            ids.Add(typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), id) : (T)Convert.ChangeType(id, typeof(T)));
                        }
                    }
                }

                if (!next)
                {
                    break;
                }
            }

            return null;
        }

        private Transaction Completed(Transaction transaction, string failText)
        {
            if (transaction.Error == null && transaction.Status != Transaction.TransactionStatus.Complete)
            {
                transaction.Error = new Error(new Exception(failText), ErrorLevel.Major, ErrorNumberType.TransactionError, failText, EcuMnemonic ?? string.Empty);
            }

            return transaction;
        }

        #endregion

        #region Trouble codes

        /// <summary>
        /// Reads the codes of the service given as the first argument ($03 stored, the default;
        /// $07 pending; $0A permanent), from every ECU that answers.
        /// </summary>
        public override Error ReadFaults(out Fault[] faults, params object[] args)
        {
            byte mode = 0x03;
            if (args != null && args.Length > 0)
            {
                byte[] bytes = args[0] as byte[];
                if (bytes != null && bytes.Length > 0)
                {
                    mode = bytes[0];
                }
                else if (args[0] is byte)
                {
                    mode = (byte)args[0];
                }
            }

            Transaction transaction = mode == 0x07 ? RequestEmissionRelatedDTCsLastTestOrCycle()
                : mode == 0x0A ? RequestPermanentDTCs()
                : IsCan ? RequestEmissionRelatedDTCs() : RequestKW2000EmissionRelatedDTCs();
            ((EOBDFaultCodeDecoder)_faultCodeDecoder).CanBased = IsCan;
            _faultCodeDecoder.Clear();
            Error error = _faultCodeDecoder.DecodeFaultTransaction(transaction);
            faults = _faultCodeDecoder.Faults;
            return error;
        }

        /// <summary>
        /// Clears the codes, freeze frame and monitor results ($04); count is the number of ECUs
        /// that confirmed.
        /// </summary>
        public override Error ClearFaults(out int count)
        {
            Transaction transaction = ClearEmissionRelatedDTCs();
            count = transaction.Error == null ? transaction.Responses.Length : 0;
            return transaction.Error;
        }

        #endregion

        #region Live data and freeze frame

        public override Error ObtainSupportedLiveDataItems(byte requestedMode, ref List<LiveDataItem> availableDataItems, Dictionary<int, EOBDDataItem> allEOBDDataItems, Dictionary<int, LiveDataItem> allDataItems)
        {
            Dictionary<int, List<LiveDataItem>> ecuItems = new Dictionary<int, List<LiveDataItem>>();
            Error error = ObtainSupportedAllLiveDataItems(requestedMode, allEOBDDataItems, allDataItems, ref ecuItems);
            if (availableDataItems == null)
            {
                availableDataItems = new List<LiveDataItem>();
            }

            availableDataItems.Clear();
            foreach (LiveDataItem item in ecuItems.Values.SelectMany(items => items))
            {
                if (!availableDataItems.Contains(item))
                {
                    availableDataItems.Add(item);
                }
            }

            return error;
        }

        /// <summary>
        /// Asks the ECUs which PIDs of the mode ($01 or $02) they support and gives, for each ECU,
        /// the standard's items of those PIDs whose PID reliance is met; an item of allDataItems
        /// with the same id stands for the standard's item. No freeze frame is an error of its own.
        /// </summary>
        public override Error ObtainSupportedAllLiveDataItems(byte requestedMode, Dictionary<int, EOBDDataItem> allEOBDDataItems, Dictionary<int, LiveDataItem> allDataItems, ref Dictionary<int, List<LiveDataItem>> ecuDataItems)
        {
            if (ecuDataItems == null)
            {
                ecuDataItems = new Dictionary<int, List<LiveDataItem>>();
            }

            ecuDataItems.Clear();
            Dictionary<int, List<ParameterID>> pids = new Dictionary<int, List<ParameterID>>();
            Error error = GetSupportedPIDS(pids, requestedMode == 0x02 ? (Func<ushort, Transaction>)RequestPowertrainFreezeFrameData : RequestCurrentPowertrainDiagnosticData);
            if (requestedMode == 0x02 && (error != null || pids.Values.All(list => list.Count == 0)))
            {
                return new Error(error == null ? null : new Exception(error.ErrorDescription), ErrorLevel.INFORMATIONAL, ErrorNumbers.DATA.FREEZE_FRAME_DATA_NOT_EXISTING, "No freeze frame is stored", EcuMnemonic ?? string.Empty);
            }

            foreach (KeyValuePair<int, List<ParameterID>> ecu in pids)
            {
                List<LiveDataItem> items = new List<LiveDataItem>();
                foreach (EOBDDataItem item in allEOBDDataItems.Values)
                {
                    if (item.Request != null && item.Request.Length > 1 && ecu.Value.Contains((ParameterID)item.Request.Data[1]))
                    {
                        items.Add(item);
                    }
                }

                FilterLiveDataPIDS(ref items, ecu.Value);
                for (int i = 0; i < items.Count; i++)
                {
                    LiveDataItem own = allDataItems == null ? null : allDataItems.Values.FirstOrDefault(candidate => candidate.UID == items[i].UID);
                    items[i] = own ?? items[i];
                }

                ecuDataItems.Add(ecu.Key, items);
            }

            return error;
        }

        /// <summary>
        /// Drops the items whose meaning relies on a PID the ECU does (or does not) support, e.g.
        /// the bank 3 fuel trims without PID $1D.
        /// </summary>
        protected void FilterLiveDataPIDS(ref List<LiveDataItem> items, List<ParameterID> supportedPids)
        {
            items.RemoveAll(item => item is EOBDDataItem && !((EOBDDataItem)item).IsSupported(supportedPids));
        }

        public override Error ReadFreezeFrameDataItems(ref List<LiveDataItem> supportedData)
        {
            Error first = null;
            bool anyRead = false;
            foreach (LiveDataItem item in supportedData)
            {
                double value;
                Error error = ReadDataItem(item, out value);
                anyRead |= error == null;
                first = first ?? error;
            }

            // An ECU with no freeze frame stored lists no items (PID $02 only): nothing to read is no failure.
            if (!anyRead && supportedData.Count > 0)
            {
                return new Error(first == null ? null : new Exception(first.ErrorDescription), ErrorLevel.INFORMATIONAL, ErrorNumbers.DATA.FREEZE_FRAME_DATA_NOT_EXISTING, "No freeze frame item could be read", EcuMnemonic ?? string.Empty);
            }

            return null;
        }

        public override Error ReadFreezeFrameDataItems(ref Dictionary<int, List<LiveDataItem>> ecuDataItems)
        {
            Error error = null;
            foreach (int ecu in ecuDataItems.Keys.ToList())
            {
                List<LiveDataItem> items = ecuDataItems[ecu];
                error = error ?? ReadFreezeFrameDataItems(ref items);
            }

            return error;
        }

        #endregion

        #region Vehicle information

        /// <summary>
        /// Reads each item's request ($09 info types) and keeps the item's DataWidth bytes from its
        /// DataPosition in the answer after the echoed info type (after the item count), then
        /// reports the items read; an item without answer keeps its error.
        /// </summary>
        public override Error ReadEcuIdentItems(List<EcuIdentItem> dataItems)
        {
            Error first = null;
            bool anyRead = false;
            foreach (EcuIdentItem item in dataItems)
            {
                Transaction transaction = Completed(DoServiceTransaction(item.Request, null, item.Request.Length), "No answer to " + Hex(item.Request));
                item.ErrorContainer = transaction.Error;
                item.DataValid = transaction.Error == null;
                item.RespPayload = transaction.Error == null ? transaction.PayloadData.Skip(item.DataPosition).Take(item.DataWidth > 0 ? item.DataWidth : int.MaxValue).ToArray() : null;
                anyRead |= item.DataValid;
                first = first ?? transaction.Error;
            }

            FireEcuIdentUpdate(dataItems);
            return anyRead ? null : first;
        }

        /// <summary>
        /// The vehicle identification number ($09 $02), the 17 characters after the count.
        /// </summary>
        public override Error ReadVIN(out string vin)
        {
            vin = string.Empty;
            Transaction transaction = Completed(DoServiceTransaction(0x09, null, 2, 0x02), "No answer to the VIN request");
            if (transaction.Error == null)
            {
                byte[] data = transaction.PayloadData.Skip(1).ToArray();
                vin = Encoding.ASCII.GetString(data).Trim('\0', ' ');
            }

            return transaction.Error;
        }

        /// <summary>
        /// The performance items of $09 info type requestedMode (in-use performance tracking: $08
        /// spark, $0B compression ignition): those of allItems that request it, when an ECU lists
        /// the info type as supported.
        /// </summary>
        public override Error ObtainSupportedPerformanceDataItems(byte requestedMode, ref List<PerformanceDataItem> availableItems, Dictionary<int, PerformanceDataItem> allItems)
        {
            Dictionary<int, List<InfoType>> infoTypes = new Dictionary<int, List<InfoType>>();
            Error error = GetSupportedPIDS(infoTypes, RequestVehicleInformation);
            if (availableItems == null)
            {
                availableItems = new List<PerformanceDataItem>();
            }

            availableItems.Clear();
            if (error == null && infoTypes.Values.Any(types => types.Contains((InfoType)requestedMode)))
            {
                availableItems.AddRange(allItems.Values.Where(item => item.Request.Length == 2 && item.Request[0] == 0x09 && item.Request[1] == requestedMode));
            }

            return error;
        }

        /// <summary>
        /// Sends each items' request once and takes every item's counter from the answer after the
        /// echoed request; an item without answer keeps the error.
        /// </summary>
        public override Error ObtainPerformanceData(ref List<PerformanceDataItem> items)
        {
            Error first = null;
            foreach (IGrouping<string, PerformanceDataItem> request in items.GroupBy(item => Hex(item.Request)))
            {
                Message message = request.First().Request;
                Transaction transaction = Completed(DoServiceTransaction(message, null, message.Length), "No answer to " + request.Key);
                foreach (PerformanceDataItem item in request)
                {
                    item.ErrorContainer = transaction.Error;
                    item.RespPayload = transaction.Error == null ? transaction.PayloadData : null;
                    item.ProcessandScaleLiveData();
                }

                first = first ?? transaction.Error;
            }

            return first;
        }

        #endregion

        #region Tests and monitors

        public override Error ObtainSupportedTestItems(List<TestItem> allTestItems, ref Dictionary<int, TestItem> availableTests)
        {
            Dictionary<int, Dictionary<int, TestItem>> ecuTests = new Dictionary<int, Dictionary<int, TestItem>>();
            Error error = ObtainAllSupportedTestItems(allTestItems, ref ecuTests);
            if (availableTests == null)
            {
                availableTests = new Dictionary<int, TestItem>();
            }

            availableTests.Clear();
            foreach (KeyValuePair<int, TestItem> test in ecuTests.Values.SelectMany(tests => tests))
            {
                availableTests[test.Key] = test.Value;
            }

            return error;
        }

        /// <summary>
        /// The on-board monitors ($06) each ECU supports, as the tests of allTestItems with those
        /// monitor ids, keyed by ECU address, then by monitor id.
        /// </summary>
        public override Error ObtainAllSupportedTestItems(List<TestItem> allTestItems, ref Dictionary<int, Dictionary<int, TestItem>> availableTests)
        {
            if (availableTests == null)
            {
                availableTests = new Dictionary<int, Dictionary<int, TestItem>>();
            }

            availableTests.Clear();
            Dictionary<int, List<OBDMonitorID>> monitors = new Dictionary<int, List<OBDMonitorID>>();
            OnProgress(new FeedbackEventDataProgress(true, 50, REQUESTING_SUPPORTED_ON_BOARD_MONITORING_TESTS));
            Error error = GetSupportedPIDS(monitors, RequestOnBoardMonitoringTestResults);
            foreach (KeyValuePair<int, List<OBDMonitorID>> ecu in monitors)
            {
                Dictionary<int, TestItem> tests = new Dictionary<int, TestItem>();
                foreach (TestItem test in allTestItems)
                {
                    if (ecu.Value.Contains((OBDMonitorID)test.TestId) && !tests.ContainsKey(test.TestId))
                    {
                        tests.Add(test.TestId, test);
                    }
                }

                availableTests.Add(ecu.Key, tests);
            }

            OnProgress(new FeedbackEventDataProgress(false, 100, STORING_REQUESTED_PID_DATA));
            return error;
        }

        /// <summary>
        /// Reads the results of an on-board monitor ($06 with the item's request). On CAN each
        /// result is the monitor id, test id, unit-and-scaling id, value, minimum and maximum;
        /// off CAN it is the test id, a limit-type byte (bit 7: the limit is a minimum), the value
        /// and the limit.
        /// </summary>
        public override Error RequestTestResults(TestItem testItem)
        {
            Transaction transaction = Completed(DoServiceTransaction(testItem.Request, null, 1), "No answer to " + Hex(testItem.Request));
            if (transaction.Error != null)
            {
                return transaction.Error;
            }

            List<EOBDTestResult> results = new List<EOBDTestResult>();
            foreach (Message response in transaction.Responses)
            {
                byte[] d = response.Data;
                if (IsCan)
                {
                    for (int i = 1; i + 9 <= response.Length; i += 9)
                    {
                        results.Add(new EOBDTestResult
                        {
                            MonitorId = d[i],
                            TestId = d[i + 1],
                            UnitAndScale = d[i + 2],
                            TestValue = (ushort)((d[i + 3] << 8) | d[i + 4]),
                            MinTestLimit = (ushort)((d[i + 5] << 8) | d[i + 6]),
                            MaxTestLimit = (ushort)((d[i + 7] << 8) | d[i + 8])
                        });
                    }
                }
                else if (response.Length >= 7)
                {
                    ushort limit = (ushort)((d[5] << 8) | d[6]);
                    bool isMinimum = (d[2] & 0x80) != 0;
                    results.Add(new EOBDTestResult
                    {
                        MonitorId = testItem.TestId,
                        TestId = d[1],
                        UnitAndScale = (byte)(d[2] & 0x7F),
                        TestValue = (ushort)((d[3] << 8) | d[4]),
                        MinTestLimit = isMinimum ? limit : (ushort)0,
                        MaxTestLimit = isMinimum ? (ushort)0xFFFF : limit
                    });
                }
            }

            EOBDTestItem eobdItem = testItem as EOBDTestItem;
            if (eobdItem != null)
            {
                eobdItem.EOBDTestResults = results.ToArray();
            }

            return null;
        }

        /// <summary>
        /// The oxygen sensors present: PID $13 (two banks of four) or PID $1D (four banks of two),
        /// keyed by sensor number 1..8, the bit of the sensor in the PID.
        /// </summary>
        public override Error ObtainSupportedO2Sensors(ref Dictionary<int, string> availableO2Sensors)
        {
            if (availableO2Sensors == null)
            {
                availableO2Sensors = new Dictionary<int, string>();
            }

            availableO2Sensors.Clear();
            Error error = null;
            foreach (byte pid in new byte[] { 0x13, 0x1D })
            {
                Transaction transaction = Completed(RequestCurrentPowertrainDiagnosticData(pid), "No answer to 01 " + pid.ToString("X2"));
                if (transaction.Error != null)
                {
                    error = transaction.Error;
                    continue;
                }

                byte locations = transaction.PayloadData.Length > 0 ? transaction.PayloadData[0] : (byte)0;
                int sensorsPerBank = pid == 0x13 ? 4 : 2;
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((locations & (1 << bit)) != 0)
                    {
                        availableO2Sensors[bit + 1] = string.Format("Bank {0} - Sensor {1}", bit / sensorsPerBank + 1, bit % sensorsPerBank + 1);
                    }
                }

                return null;
            }

            return error;
        }

        /// <summary>
        /// The oxygen sensor tests ($05) one sensor (numbered 1..8) supports, keyed by test id.
        /// </summary>
        public override Error ObtainSupportedO2SensorTestItems(byte sensor, List<TestItem> allO2SensorTestItems, ref Dictionary<int, TestItem> availableO2Tests)
        {
            if (availableO2Tests == null)
            {
                availableO2Tests = new Dictionary<int, TestItem>();
            }

            availableO2Tests.Clear();
            byte sensorBit = (byte)(1 << (sensor - 1));
            Dictionary<int, List<TestID>> tests = new Dictionary<int, List<TestID>>();
            Error error = GetSupportedPIDS(tests, group => RequestOxygenSensorMonitoringTestResults((byte)group, sensorBit));
            foreach (TestID testId in tests.Values.SelectMany(list => list))
            {
                TestItem test = allO2SensorTestItems.FirstOrDefault(item => item.TestId == (int)testId);
                if (test != null)
                {
                    availableO2Tests[test.TestId] = test;
                }
            }

            return error;
        }

        /// <summary>
        /// Reads one oxygen sensor test ($05 with the item's test id and the sensor's bit): the
        /// value, then the minimum and maximum where the ECU gives them.
        /// </summary>
        public override Error RequestO2SensorTestResults(byte sensorId, TestItem testItem)
        {
            Transaction transaction = Completed(RequestOxygenSensorMonitoringTestResults((byte)testItem.TestId, sensorId), "No answer to oxygen sensor test " + testItem.TestId);
            if (transaction.Error != null)
            {
                return transaction.Error;
            }

            byte[] data = transaction.PayloadData;
            EOBDTestResult result = new EOBDTestResult
            {
                MonitorId = sensorId,
                TestId = testItem.TestId,
                TestValue = data.Length > 0 ? data[0] : (ushort)0,
                MinTestLimit = data.Length > 1 ? data[1] : (ushort)0,
                MaxTestLimit = data.Length > 2 ? data[2] : (ushort)0xFF
            };
            EOBDTestItem eobdItem = testItem as EOBDTestItem;
            if (eobdItem != null)
            {
                eobdItem.EOBDTestResults = new[] { result };
            }

            return null;
        }

        /// <summary>
        /// Whether the ECU runs oxygen sensor tests ($05 supported for its first sensor).
        /// </summary>
        public override Error CheckO2SensorsSupported()
        {
            Dictionary<int, string> sensors = new Dictionary<int, string>();
            Error error = ObtainSupportedO2Sensors(ref sensors);
            if (error == null && sensors.Count == 0)
            {
                error = new Error(null, ErrorLevel.Minor, ErrorNumberType.NotImplemented, "The ECU reports no oxygen sensors", EcuMnemonic ?? string.Empty);
            }

            if (error == null)
            {
                Dictionary<int, TestItem> tests = new Dictionary<int, TestItem>();
                error = ObtainSupportedO2SensorTestItems((byte)sensors.Keys.First(), new List<TestItem>(), ref tests);
            }

            return error;
        }

        /// <summary>
        /// Reads PID $01: status is set when every monitor the ECU supports has completed.
        /// </summary>
        public override Error ObtainMonitoringStatus(ref bool status)
        {
            Transaction transaction = Completed(RequestCurrentPowertrainDiagnosticData(0x01), "No answer to 01 01");
            if (transaction.Error == null)
            {
                byte[] d = transaction.PayloadData;
                if (d.Length < 4)
                {
                    return new Error(null, ErrorLevel.Minor, ErrorNumberType.InvalidInput, "The answer " + Hex(transaction.ResponsePayload) + " is too short", EcuMnemonic ?? string.Empty);
                }

                status = (d[1] & 0x07 & (d[1] >> 4)) == 0 && (d[2] & d[3]) == 0;
            }

            return transaction.Error;
        }

        /// <summary>
        /// The on-board tests ($08) each ECU supports, by ECU address.
        /// </summary>
        public override Error ObtainSupportedOnBoardSystemTestsOrComponents(ref Dictionary<int, List<Mode08TestID>> supportedTests)
        {
            if (supportedTests == null)
            {
                supportedTests = new Dictionary<int, List<Mode08TestID>>();
            }

            supportedTests.Clear();
            OnProgress(new FeedbackEventDataProgress(true, 50, REQUESTING_SUPPORTED_ON_BOARD_SYSTEM_TEST_OR_COMPONENTS));
            return GetSupportedPIDS(supportedTests, RequestOnBoardControlTestResults);
        }

        public override Error RequestControlOnBoardSystemTestOrComponent(byte testId)
        {
            return Completed(RequestOnBoardControlTestResults(testId), "No answer to on-board test " + testId).Error;
        }

        #endregion
    }
}
