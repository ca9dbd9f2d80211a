/*
 * Builds the list of system tests for the selected ECU and runs, stops and reads those tests,
 * including O2 sensor tests, plus an ECU reset. When the ECU id changes, ECUIdUpdated clears the
 * shared lists and calls CreateTestList, which reads the EOBDSupport config value and then either
 * asks the ECU system's services for the supported test items or calls ObtainSystemTestItems. On
 * success FireListofSystemTests raises _newSystemTestListEvent with the shared collections
 * themselves. Most ECU operations first call ObtainECUSystem and report failure as a returned
 * Error, with null meaning success. The read methods repeat their request until
 * ErrorHandlingModel.HandleError returns ReportMessage_Only or the request succeeds.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.Scalings;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.DataTypes.Feedback;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemTest
{
    public class SystemTestModel : AppLayerModelBase, ISystemTestModel
    {
        /// <summary>
        /// Signature of _newSystemTestListEvent; subscribers receive this model as the sender and
        /// the three test collections in the event args.
        /// </summary>
        public delegate void NewSystemTestListEventHandler(object obj, SystemTestListEventArgs e);        
        /// <summary>
        /// Passed to the ECU services as the test item list they work from, returned as is by
        /// ReturnListofECULiveData, and cleared whenever the test list is rebuilt.
        /// </summary>
        protected List<TestItem> _allTestItems = new List<TestItem>();
        /// <summary>
        /// Filled by reference by the services' ObtainSupportedTestItems and cleared after several
        /// service errors; if it ends up empty and O2 sensors are not supported, ECUIdUpdated
        /// disables the attached form tab.
        /// </summary>
        protected Dictionary<int, TestItem> _availableTests = new Dictionary<int, TestItem>();

        // Expanded list of test items.
        // Keyed on CARB Pid and on TEST ID
        protected Dictionary<int, Dictionary<int, TestItem>> _allAvailableTests = new Dictionary<int, Dictionary<int, TestItem>>();
        /// <summary>
        /// Lookup from test id to description used by RendorEOBDScalingAndText; an id with no entry
        /// gets a generated text, so the table may be partial or empty.
        /// </summary>
        protected Dictionary<int, string> _eobdTIDList = new Dictionary<int, string>();

        // Additional O2 Sensor TestItems
        // Every sensor of each O2 Sensor PID requires a seperate Reqest
        protected List<TestItem> _allO2SensorTestItems = new List<TestItem>();
        /// <summary>
        /// Keyed by each result's UnitAndScale byte; a missing key or a null dictionary makes
        /// RendorEOBDScalingAndText throw, which ReadTestResults turns into a FatalError through
        /// its catch block.
        /// </summary>
        protected Dictionary<byte, EOBDScaling> _eobdScaling;        
        /// <summary>
        /// Reset to false at the start of every CreateTestList and set true only when the EOBD item
        /// lookup fails but the O2 sensor check succeeds; it keeps the form tab enabled even with
        /// no available tests.
        /// </summary>
        private bool o2SensorsSupported = false;

        private ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;

        private const string _fixedHeaderSystemTest = "SystemTest";

        /// <summary>
        /// Raised only by FireListofSystemTests; with no subscribers the raise is skipped.
        /// </summary>
        public event NewSystemTestListEventHandler _newSystemTestListEvent;

        /// <summary>
        /// Subscribes to the error handling singleton's two events; both handlers have empty
        /// bodies.
        /// </summary>
        public SystemTestModel()
        {            
            _ehmInstance.ErrorEvent += new EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(_ehmInstance_ErrorEvent);
            _ehmInstance.ErrorNotificationEvent += new EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent);
        }

        // Not used at present
        void _ehmInstance_ErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
        }

        // Not used at present
        void _ehmInstance_ErrorNotificationEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
        }

        /// <summary>
        /// Hooks this model's feedback and comms error handlers onto _ecuSystem, but only when the
        /// base call returns no Error, since only then can _ecuSystem be relied on.
        /// </summary>
        public override Error ObtainECUSystem()
        {
            Error error = base.ObtainECUSystem();
            if (error == null)
            {
                _ecuSystem.EcuSystemFeedbackEvent += new EventHandler<FeedbackEventArgs>(EcuSystem_FeedbackEvent);
                _ecuSystem.CommsErrorEvent += new EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(EcuSystem_CommsErrorEvent);
            }
            return error;
        }

        /// <summary>
        /// Closes every comms session before forwarding the event through CommsErrorEvent, and
        /// overwrites ErrorFilePath on the shared ErrorContainer so every listener sees the new
        /// path.
        /// </summary>
        void EcuSystem_CommsErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
            Brinetra.ThreeG.DataTypes.Errors.ErrorEventData ree = e.ErrorEventData;
            _sessionMgr.CloseAllComms();
            uint errorNumber = (uint)ree.ErrorContainer.ErrorNumber;
            ree.ErrorContainer.ErrorFilePath = "Full Error File Path";
            CommsErrorEvent(e);
        }

        public void EcuSystem_FeedbackEvent(object sender, FeedbackEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the test list for the new ECU id; only an exception thrown out of
        /// CreateTestList becomes the returned Error (as a Warning), while the Error that
        /// CreateTestList returns is not kept.
        /// </summary>
        protected override Error ECUIdUpdated()
        {
            Error error = null;

            if (_allTestItems != null)
            {
                _allTestItems.Clear(); 
            }

            if (_availableTests != null)
            {
                _availableTests.Clear();
            }

            try
            {                
                this.CreateTestList();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Warning, ErrorNumberType.UnHandledException, "Unable to create system test list", string.Empty);
            }

            // The tab is shown or hidden even when the list could not be built, and the decision
            // uses whatever the collections and flag hold at this point.
            if (_availableTests.Count == 0 && !o2SensorsSupported)
            {
                DisableAttachedFormTab(this);
            }
            else
            {
                EnableAttachedFormTab(this);
            }
            
            return error;
        }


        /// <summary>
        /// Same clearing and rebuild as ECUIdUpdated, but it returns CreateTestList's own Error and
        /// leaves the form tab untouched.
        /// </summary>
        public Error CreateEOBDTestList()
        {
            if (_allTestItems != null)
            {
                _allTestItems.Clear();
            }
            if (_availableTests != null)
            {
                _availableTests.Clear();
            }

            Error error = null;

            try
            {
                error = CreateTestList();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Warning, ErrorNumberType.UnHandledException, "Unable to create system test list", "method CreateEOBDTestList");
            }

            return error;

        }

        /// <summary>
        /// The config read sits outside the try block, so a value Convert.ToBoolean cannot parse
        /// throws to the caller, where ECUIdUpdated and CreateEOBDTestList turn it into a Warning.
        /// </summary>
        private Error CreateTestList()
        {
            Error error = null;
            // Check if targeted EOBD Testing
            bool eobdSupported = Convert.ToBoolean(DBData.Instance.GetECUConfigValue(_ecuId, "CurrentDefault", "EOBDSupport"), System.Globalization.CultureInfo.InvariantCulture);

            try
            {
                o2SensorsSupported = false;
                // If the EOBD item lookup fails, the O2 sensor check replaces its Error; for
                // example a failed lookup followed by a successful check leaves error null, sets
                // o2SensorsSupported and fires the list event with a possibly empty
                // _availableTests.
                if (eobdSupported)
                {
                    error = ObtainEOBDSupportedTestItems();
                    if (error != null)
                    {
                        error = CheckO2SensorsSupported();
                        if (error != null)
                        {
                            return error;
                        }
                        o2SensorsSupported = true;
                    }
                }
                else
                {
                    error = ObtainSystemTestItems();
                }
            }
            catch { }
            // Any exception inside the try is discarded, so error keeps the value it held before
            // the throw, and a throw before any assignment leaves it null and still fires the
            // event.
            if (error == null)
            {
                FireListofSystemTests();
            }
            return error;
        }

        /// <summary>
        /// Returns the field itself, so a later rebuild clears the list the caller holds.
        /// </summary>
        public virtual List<TestItem> ReturnListofECULiveData()
        {
            return _allTestItems;
        }

        /// <summary>
        /// Hands back the live dictionary, or a fresh empty one when the field is null.
        /// </summary>
        public virtual Dictionary<int, Dictionary<int, TestItem>> GetAllAvailableTestItems()
        {
            if (_allAvailableTests == null)
                return new Dictionary<int, Dictionary<int, TestItem>>();
            else
                return _allAvailableTests;
        }

        /// <summary>
        /// The event args carry references to the model's own collections, not copies, so handlers
        /// see later changes made here.
        /// </summary>
        private void FireListofSystemTests()
        {
            SystemTestListEventArgs e = new SystemTestListEventArgs();

            e.AllTestItems = _allTestItems;
            e.AvailableTests = _availableTests;
            e.AllAvailableTests = _allAvailableTests;

            if (_newSystemTestListEvent != null)
            {
                _newSystemTestListEvent(this, e);
            }
        }

        /// <summary>
        /// Returns null whatever GetECU does, so the non-EOBD path of CreateTestList always counts
        /// as success.
        /// </summary>
        public Error ObtainSystemTestItems()
        {
            DBData.Instance.GetECU(_ecuId);
            return null;
        }

        /// <summary>
        /// Order matters: the project specific local tests come first, and with the default
        /// ObtainLocalEOBDSystemTest its Warning is returned at once without contacting the ECU.
        /// </summary>
        private Error ObtainEOBDSupportedTestItems()
        {
            Error error = null;

            error = ObtainLocalEOBDSystemTest();

            if (error == null)
            {
                try
                {
                    error = ObtainECUSystem();
                    if (error == null)
                    {
                        // On a service error the partly filled _availableTests is cleared so no
                        // incomplete list is published.
                        error = _ecuSystem.Services.ObtainSupportedTestItems(_allTestItems, ref _availableTests);

                        if (error != null)
                        {
                            _availableTests.Clear();
                        }
                    }
                    else
                    {
                        // CheckCommsActive returns an Error; only a non-null result leads to
                        // closing all comms.
                        if (_ecuSystem.Services.CheckCommsActive() != null)
                        {
                            _sessionMgr.CloseAllComms();
                        }
                    }
                }
                catch
                {
                    // Any exception closes all comms and is reported as a FatalError in place of
                    // the original exception.
                    _sessionMgr.CloseAllComms();
                    error = new Error(new Exception("Unable to Obtain EOBD supported PID List"), ErrorLevel.FatalError,
                                ErrorNumberType.UnHandledException, "Unable to Obtain EOBD supported PID List", string.Empty);
                }
            }
            return error;
        }

        /// <summary>
        /// Fills the per PID, per test id dictionary instead of _availableTests and fires the list
        /// event itself on success; there is no try block here, so exceptions reach the caller.
        /// </summary>
        public virtual Error ObtainAllEOBDSupportedTestItems()
        {
            Error error = ObtainLocalEOBDSystemTest();
            if (error == null)
            {
                error = ObtainECUSystem();
                if (error == null)
                {
                    error = _ecuSystem.Services.ObtainAllSupportedTestItems(_allTestItems, ref _allAvailableTests);
                    if (error == null)
                    {
                        FireListofSystemTests();
                    }
                    else
                    {
                        // Only _availableTests is cleared here; _allAvailableTests keeps whatever
                        // the service left in it.
                        _availableTests.Clear();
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

            return error;
        }

        // Called when obtaining the Supported EOBD Tests
        // If using a standard source file (Audi, IXVIVAN, ISO, SAE) then nothing to do (return null) or 
        // if requiring to use a vehicle specific file then this method must be overwritten and should only be called once
        public virtual Error ObtainLocalEOBDSystemTest()
        {
            // The default returns a Warning, which makes ObtainEOBDSupportedTestItems and
            // ObtainAllEOBDSupportedTestItems stop before any ECU request; returning null from an
            // override lets them go on.
            return new Error(new Exception("Not implemented as project specific"), ErrorLevel.Warning,
                                ErrorNumberType.NotYetImplementedError, "Not implemented as project specific", string.Empty);
        }

        /// <summary>
        /// Uses the current _ecuSystem without calling ObtainECUSystem first, so it depends on an
        /// earlier successful call.
        /// </summary>
        public Error CheckO2SensorsSupported()
        {
            Error error = _ecuSystem.Services.CheckO2SensorsSupported();
            return error;
        }

        /// <summary>
        /// The caller's dictionary is passed on by reference for the services to fill; any
        /// exception becomes a FatalError.
        /// </summary>
        public Error ObtainEOBDSupportedO2Sensors(ref Dictionary<int, string> _availableO2Sensors)
        {
            Error error = null;

            try
            {
                error = ObtainECUSystem();
                if (error == null)
                {
                    error = _ecuSystem.Services.ObtainSupportedO2Sensors(ref _availableO2Sensors);
                }
            }
            catch
            {
                error = new Error(new Exception("Unable to Obtain EOBD supported O2 Sensor List"), ErrorLevel.FatalError,
                            ErrorNumberType.UnHandledException, "Unable to Obtain EOBD supported O2 Sensor List", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Loads the local O2 sensor tests first, then loops; a service error clears
        /// _availableTests and ends the loop when CheckCommsActive returns null, otherwise
        /// HandleError decides, so there is no fixed limit on attempts.
        /// </summary>
        public Error ObtainSupportedO2SensorTestItems(byte sensor, ref Dictionary<int, TestItem> availableO2Tests)
        {
            Error error = null;

            bool tryAgain = false;

            error = ObtainLocalO2SensorTests();

            if (error == null)
            {
                do
                {
                    try
                    {
                        tryAgain = false;
                        error = ObtainECUSystem();
                        if (error == null)
                        {
                            // Results are gathered against _allO2SensorTestItems and written into
                            // the caller's availableO2Tests.
                            error = _ecuSystem.Services.ObtainSupportedO2SensorTestItems(sensor, _allO2SensorTestItems, ref availableO2Tests);
                            if (error != null)
                            {
                                _availableTests.Clear();
                                if (_ecuSystem.Services.CheckCommsActive() == null)
                                {
                                    tryAgain = false;
                                }
                                else if (ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.ReportMessage_Only)
                                {
                                    tryAgain = true;
                                }
                            }
                        }
                        else
                        {
                            if (ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.ReportMessage_Only)
                            {
                                tryAgain = true;
                            }                                
                        }
                    }
                    catch (Exception ex)
                    {
                        error = new Error(ex, ErrorLevel.FatalError,
                                        ErrorNumberType.SystemTestException, "Try/Catch failure", string.Empty);
                        ErrorHandlingReturnStatus status = ErrorHandlingModel.Instance.HandleError(error);

                        // In the catch branch it retries when the handler returns anything other
                        // than ReportMessage_Only.
                        if (status != ErrorHandlingReturnStatus.ReportMessage_Only)
                            tryAgain = true;
                    }

                } while (tryAgain == true);
            }
            return error;
        }

        // Called when obtaining the Supported O2 Sensor Tests
        // If using a standard source file (Audi, IXVIVAN, ISO, SAE) then nothing to do (return null) or 
        // if requiring to use a vehicle specific file then this method must be overwritten and should only be called once
        public virtual Error ObtainLocalO2SensorTests()
        {
            // Default that stops ObtainSupportedO2SensorTestItems before its loop; an override
            // returning null enables the ECU request.
            return new Error(new Exception("Not implemented as project specific"), ErrorLevel.Warning,
                            ErrorNumberType.NotYetImplementedError, "Not implemented as project specific", string.Empty);
        }

        /// <summary>
        /// Records the request's Error on the test item, and on success applies O2 scaling and then
        /// reads the monitoring status into status; an Error from ObtainMonitoringStatus is
        /// returned without a retry.
        /// </summary>
        public Error ReadO2SensorTestResults(byte sensorId, TestItem testItem, ref bool status)
        {
            Error error = null;
            bool tryAgain = false;

            do
            {
                try
                {
                    tryAgain = false;
                    error = ObtainECUSystem();

                    if (error == null)
                    {

                        error = _ecuSystem.Services.RequestO2SensorTestResults(sensorId, testItem);

                        testItem.ErrorRecord = error;

                        if (error == null)
                        {
                            if (testItem.ErrorRecord == null)
                            {
                                this.RendorO2SensorScalingAndText(ref testItem);
                                error = _ecuSystem.Services.ObtainMonitoringStatus(ref status);
                            }
                        }
                        else
                        {
                            // A null result from CheckCommsActive ends the loop; otherwise a retry
                            // happens unless HandleError returns ReportMessage_Only.
                            if (_ecuSystem.Services.CheckCommsActive() == null)
                            {
                                tryAgain = false;
                            }
                            else if (ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.ReportMessage_Only)
                            {
                                tryAgain = true;
                            }
                        }
                    }
                    else
                    {
                        if (ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.ReportMessage_Only)
                        {
                            tryAgain = true;
                        }                            
                    }
                }
                catch (Exception ex)
                {
                    error = new Error(ex, ErrorLevel.FatalError,
                                    ErrorNumberType.SystemTestException, "Try/Catch failure", string.Empty);
                    ErrorHandlingReturnStatus handlingStatus = ErrorHandlingModel.Instance.HandleError(error);

                    // As in the normal error branches, an exception retries unless the handler
                    // returns ReportMessage_Only.
                    if (handlingStatus != ErrorHandlingReturnStatus.ReportMessage_Only)
                        tryAgain = true;
                }

            } while (tryAgain == true);

            return error;

        }



        /// <summary>
        /// Starts the given test; if the ECU system is unavailable all comms are closed, and
        /// exceptions are returned as a StartTestException FatalError.
        /// </summary>
        public Error StartTest(TestItem testItem)
        {
            Error error = null;
            try
            {
                error = ObtainECUSystem();

                if (error == null)
                {
                    error = _ecuSystem.Services.StartTest(testItem);
                }
                else
                {
                    _sessionMgr.CloseAllComms();
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.FatalError, ErrorNumberType.StartTestException, "Try/Catch failure", string.Empty);
            }
            return error;
        }

        /// <summary>
        /// Mirrors StartTest, with exceptions reported as StopTestException.
        /// </summary>
        public Error StopTest(TestItem testItem)
        {
            Error error = null;
            try
            {
                error = ObtainECUSystem();

                if (error == null)
                {
                    error = _ecuSystem.Services.StopTest(testItem);
                }
                else
                {
                    _sessionMgr.CloseAllComms();
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.FatalError, ErrorNumberType.StopTestException, "Try/Catch failure", string.Empty);
            }
            return error;
        }


        /// <summary>
        /// Works like ReadO2SensorTestResults but applies EOBD scaling and closes all comms before
        /// each HandleError call, so any retry starts from closed sessions.
        /// </summary>
        public virtual Error ReadTestResults(TestItem testItem, ref bool status)
        {
            Error error = null;
            bool tryAgain = false;

            do
            {
                try
                {
                    tryAgain = false;
                    error = ObtainECUSystem();

                    if (error == null)
                    {

                        error = _ecuSystem.Services.RequestTestResults(testItem);

                        testItem.ErrorRecord = error;

                        if (error == null)
                        {
                            if (testItem.ErrorRecord == null)
                            {
                                // Exceptions thrown while rendering, such as a missing scaling key
                                // or a test item that is not an EOBDTestItem, land in the catch
                                // block and can cause a retry.
                                this.RendorEOBDScalingAndText(ref testItem);
                                error = _ecuSystem.Services.ObtainMonitoringStatus(ref status);
                            }
                        }
                        else
                        {
                            if (_ecuSystem.Services.CheckCommsActive() == null)
                            {
                                tryAgain = false;
                            }
                            else
                            {
                                _sessionMgr.CloseAllComms();
                                if (ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.ReportMessage_Only)
                                {
                                    tryAgain = true;
                                }                                    
                            }
                        }
                    }
                    else
                    {
                        _sessionMgr.CloseAllComms();
                        if (ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.ReportMessage_Only)
                        {
                            tryAgain = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _sessionMgr.CloseAllComms();
                    error = new Error(ex, ErrorLevel.FatalError,
                                    ErrorNumberType.SystemTestException, "Try/Catch failure", string.Empty);
                    ErrorHandlingReturnStatus handlingStatus = ErrorHandlingModel.Instance.HandleError(error);

                    if (handlingStatus != ErrorHandlingReturnStatus.ReportMessage_Only)
                        tryAgain = true;
                }

            } while (tryAgain == true);

            return error;

        }

        /// <summary>
        /// The direct cast throws InvalidCastException for any test item that is not an
        /// EOBDTestItem; each result takes scaler, offset, unit and sign from the entry matching
        /// its UnitAndScale byte.
        /// </summary>
        protected void RendorEOBDScalingAndText(ref TestItem testItem)
        {
            EOBDScaling eobdScale;


            var eobdtestRest = ((EOBDTestItem)testItem).EOBDTestResults;

            foreach (EOBDTestResult testItemResult in eobdtestRest)
            {
                eobdScale = _eobdScaling[testItemResult.UnitAndScale];

                testItemResult.Scaler = eobdScale.Scaler;
                testItemResult.Offset = eobdScale.Offset;
                testItemResult.Units = eobdScale.Unit;
                testItemResult.Signed = eobdScale.Signed;

                // Overrides the table's sign flag: TestId 129 is marked signed even if its scaling
                // entry is unsigned, while TestId 127 keeps the table value.
                if (testItemResult.TestId > 127)
                    testItemResult.Signed = true;

                if (this._eobdTIDList.ContainsKey(testItemResult.TestId))
                    testItemResult.TestIdDescription = this._eobdTIDList[testItemResult.TestId];
                else
                    testItemResult.TestIdDescription = string.Format("Reserved Description (0x{0:X2})", testItemResult.TestId);
            }
        }

        /// <summary>
        /// Uses an as-cast, so items that are not EOBDTestItem are left unchanged; every result
        /// takes the item's own Scaling, Units and LongDescription, with offset 0 and unsigned
        /// values.
        /// </summary>
        private void RendorO2SensorScalingAndText(ref TestItem testItem)
        {
            EOBDTestItem eobdTi = testItem as EOBDTestItem;
            if (eobdTi != null)
            {
                foreach (EOBDTestResult testItemResult in eobdTi.EOBDTestResults)
                {
                    testItemResult.Scaler = eobdTi.Scaling;
                    testItemResult.Offset = 0.0;
                    testItemResult.Units = eobdTi.Units;
                    testItemResult.Signed = false;

                    testItemResult.TestIdDescription = eobdTi.LongDescription;
                }
                testItem = eobdTi;
            }
        }


        /// <summary>
        /// Tries at most three times: i++ &lt; 3 passes for i = 0, 1 and 2, and a successful reset
        /// sets status and ends the loop early.
        /// </summary>
        public Error ResetECU()
        {
            Error error = null;
            bool status = false;
            int i = 0;
            try
            {
                while (!status && i++ < 3)
                {
                    error = ObtainECUSystem();
                    if (error == null)
                    {
                        // An empty byte array is passed to ResetEcu; after three failures the last
                        // Error is returned, and HandleError's result is not used to decide on a
                        // retry.
                        error = _ecuSystem.Services.ResetEcu(new byte[0]);
                        if (error == null)
                        {
                            status = true;
                        }
                        else
                        {
                            ErrorHandlingModel.Instance.HandleError(error);
                        }
                    }
                    else
                    {
                        ErrorHandlingModel.Instance.HandleError(error);
                    }
                }
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.FatalError, ErrorNumberType.ResetEcuException, "Try/Catch failure", string.Empty);
            }

            return error;

        }

        /// <summary>
        /// Default returns a Warning that reports the operation as not implemented; an override is
        /// needed to write a VIN.
        /// </summary>
        public virtual Error WriteVIN(byte[] vin)
        {
            return new Error(new Exception("Not implemented as project specific"), ErrorLevel.Warning,
                                ErrorNumberType.NotYetImplementedError, "Not implemented as project specific", string.Empty);
        }



    }
}
