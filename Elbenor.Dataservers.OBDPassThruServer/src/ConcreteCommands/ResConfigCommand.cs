/*
 * Builds the session's list of readable test results when a client sends RESCONFIG, and reports
 * how many entries the list holds. GetResponse acts only in Comm mode. It empties
 * SessionData.SupportedTests and asks the system test model for every supported EOBD test item. It
 * then reads each item's results for each ECU and stores them tagged as Mode 6, and
 * RetrieveO2SensorTests adds oxygen-sensor results tagged as Mode 5. RESULTS later indexes into
 * this list, so its order and count decide which ids a client can request.
 */
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.AppLayer.SystemTest;
using Brinetra.ThreeG.DataTypes.Errors;
using System.Text;
using System;
using System.Collections.Generic;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class ResConfigCommand : OBDPassThruCommand
    {
        /// <summary>
        /// get the string which references the command
        /// </summary>
        public override string CommandString
        {
            get
            {
                return @"RESCONFIG";
            }
        }

        /// <summary>
        /// Outer key is the ECU id and the inner dictionary holds that ECU's test items; the whole
        /// map is replaced on each Comm-mode call.
        /// </summary>
        private Dictionary<int, Dictionary<int, Brinetra.ThreeG.DataTypes.TestItem>> _allAvailableTests;

        /// <summary>
        /// constructor
        /// </summary>
        public ResConfigCommand()
        {
            _allAvailableTests = new Dictionary<int, Dictionary<int, TestItem>>();
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            // Check if we're in comms mode and loop through all available tests if we are
            if (Mode == HostMode.Comm)
            {
                // The list is reused and then cleared, so a repeated RESCONFIG rebuilds it from
                // empty instead of appending to earlier results.
                if (SessionData.SupportedTests == null)
                {
                    SessionData.SupportedTests = new List<Elbenor.Dataservers.OBDPassThruServer.EOBDTestResultsData>();
                }
                SessionData.SupportedTests.Clear();

                // This must succeed before GetAllAvailableTestItems is read; on failure the list
                // stays empty and LastError keeps the error.
                LastError = Models.SystemTestModel.ObtainAllEOBDSupportedTestItems();
                if (LastError != null)
                {
                    return "FAILED";
                }
                _allAvailableTests = Models.SystemTestModel.GetAllAvailableTestItems();
                if (_allAvailableTests != null && _allAvailableTests.Count > 0)
                {
                    // Every result is tagged with the ECU key whose own test dictionary is walked.
                    foreach (int ecuID in _allAvailableTests.Keys)
                    {
                        Dictionary<int, TestItem> test = _allAvailableTests[ecuID];
                        {
                            // foreach casts each value to EOBDTestItem, so an item of any other
                            // TestItem type would throw an InvalidCastException out of
                            // GetResponse.
                            foreach (EOBDTestItem item in test.Values)
                            {
                                bool readingAborted = false;
                                // An item's results are kept only when this read leaves LastError
                                // null and EOBDTestResults non-empty; otherwise the item is
                                // skipped and the walk goes on. LastError is overwritten for each
                                // item, so after the loop it holds the outcome of the last read.
                                LastError = Models.SystemTestModel.ReadTestResults(item, ref readingAborted);
                                if (item.EOBDTestResults != null && (item.EOBDTestResults.Length > 0) && LastError == null)
                                {
                                    for (int i = 0; i < item.EOBDTestResults.Length; i++)
                                    {
                                      EOBDTestResultsData eOBDTestResults = new EOBDTestResultsData()
                                      {
                                            TestResult = item.EOBDTestResults[i],
                                            Mode = (int)OBDPassThruServer.Mode6,
                                            EcuID = ecuID
                                        };

                                        // Contains uses EOBDTestResultsData's equality, so a
                                        // result that compares equal to one already listed is not
                                        // added a second time.
                                        if (!SessionData.SupportedTests.Contains(eOBDTestResults))
                                        {
                                            SessionData.SupportedTests.Add(eOBDTestResults);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The model fills this dictionary; keys are sensor numbers, and only the keys are
                // used below.
                Dictionary<int, string> availableO2Sensors = new Dictionary<int, string>();
                
                // Obtain the available o2 sensors
                Models.SystemTestModel.ObtainEOBDSupportedO2Sensors(ref availableO2Sensors);

                // Obtain the o2 sensor tests for mode 5
                if (availableO2Sensors.Count > 0)
                {
                    RetrieveO2SensorTests(availableO2Sensors);
                }
               
                // For example, 12 Mode 6 results plus 3 Mode 5 results produce "ResultItems: 15".
                StringBuilder sb = new StringBuilder("ResultItems: ");
                sb.Append(SessionData.SupportedTests.Count);

                return sb.ToString();
            }
            // Reached in any mode other than Comm, without touching the existing list.
            return "FAILED";
        }

        /// <summary>
        /// Retrieves the oxygen sensor tests
        /// </summary>
        /// <param name="_availableO2Sensors"></param>
        private void RetrieveO2SensorTests(Dictionary<int, string> _availableO2Sensors)
        {
            // One dictionary is shared by all sensors and cleared before each fill, so items from
            // one sensor do not carry over to the next.
            Dictionary<int, Brinetra.ThreeG.DataTypes.TestItem> o2SensorTests = new Dictionary<int, Brinetra.ThreeG.DataTypes.TestItem>();
            byte sensorValue = 0x00;
            try
            {
                // Request each Oxygen Sensor with an available bank number
                foreach (KeyValuePair<int, string> item in _availableO2Sensors)
                {
                    sensorValue = (byte)item.Key;
                    // A key of zero is skipped, which also stops the shift below from using a
                    // negative count.
                    if (sensorValue != (byte)0x00)
                    {
                        o2SensorTests.Clear();

                        // Retrieve all of the test items for the o2 sensor
                        Models.SystemTestModel.ObtainSupportedO2SensorTestItems(sensorValue, ref o2SensorTests);
                        // Turns the sensor number into a single-bit mask for the result read:
                        // sensor 1 becomes 0x01 and sensor 3 becomes 1 << 2 = 0x04. The item
                        // lookup above still received the unshifted number.
                        sensorValue = (byte)(1 << ((int)sensorValue - 1));

                        foreach (TestItem testItem in o2SensorTests.Values)
                        {
                            bool readingAborted = false;

                            // Retrieve the test results for the o2 sensor test item
                            Error err = Models.SystemTestModel.ReadO2SensorTestResults(sensorValue, testItem, ref readingAborted);
                            EOBDTestItem eobdTestItem;
                            // A direct cast throws for a non-EOBD item, and the catch below
                            // absorbs that exception, which ends the walk over all remaining
                            // sensors.
                            eobdTestItem = (EOBDTestItem)testItem;
                            if (err == null)
                            {
                                if (eobdTestItem.EOBDTestResults != null && (eobdTestItem.EOBDTestResults.Length > 0))
                                {
                                    foreach (EOBDTestResult testResult in eobdTestItem.EOBDTestResults)
                                    {
                                        // Entries added here do not set EcuID and are not checked
                                        // against existing entries before they are added.
                                        SessionData.SupportedTests.Add(new EOBDTestResultsData()
                                        {
                                            TestResult = testResult,
                                            Mode = (int)OBDPassThruServer.Mode5
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
