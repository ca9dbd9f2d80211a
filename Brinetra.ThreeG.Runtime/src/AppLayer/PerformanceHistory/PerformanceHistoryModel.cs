/*
 * Reads the in-use performance tracking counters from the ECU and passes them to subscribers of
 * _performanceInformationUpdateEvent. ObtainSupportedList fills _allPerformanceList with one entry
 * per counter, then asks the ECU services which entries are supported, which fills
 * _supportedPerformanceList. ReadPerformanceData then reads values into that supported list, and
 * FirePerformanceData raises the event with it. The two public read methods run this sequence in
 * the same order and close all comms on any failure. Only ReadPerformanceInformation passes
 * failures to ErrorHandlingModel, and it retries the whole sequence when the handler does not
 * answer Continue.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using System.IO;
using ErrorEventArgs = Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.AppLayer.PerformanceHistory
{
    /// <summary>
    /// This class is meant to support the reading of Performance Information from the ECU.
    /// </summary>
    public class PerformanceHistoryModel : AppLayerModelBase
    {
        #region Private objects 
        /// <summary>
        /// This Event Occurs when Performance Information is Acquired
        /// </summary>
        public event PerformanceInformationEventHandler _performanceInformationUpdateEvent;

        /// <summary>
        /// Every known counter, keyed by its index in _iptCounters. It is passed to the service as
        /// the pool that the supported list is chosen from.
        /// </summary>
        protected Dictionary<int, PerformanceDataItem> _allPerformanceList = new Dictionary<int, PerformanceDataItem>();
        /// <summary>
        /// Filled by the services call with ref in ObtainSupportedPerformanceDataItems and read
        /// again with ref in ReadPerformanceData, so the service may replace the list object.
        /// FirePerformanceData sends whatever this field holds after the last read.
        /// </summary>
        protected List<PerformanceDataItem> _supportedPerformanceList = new List<PerformanceDataItem>();
        #endregion

        #region Private Constants
        // Fixed strings use to create folder names
        private const string _fixedHeaderPerformanceHistory = "PerformanceHistory";
        /// <summary>
        /// Subscribed to in the constructor; ReadPerformanceInformation reaches the same model
        /// through ErrorHandlingModel.Instance.
        /// </summary>
        private ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor gets the instance of the PerformanceHistoryModel class
        /// </summary>
        public PerformanceHistoryModel()
        {
            // Both handlers are empty, so events raised by the shared error model reach this class
            // without any effect here.
            _ehmInstance.ErrorEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorEvent);
            _ehmInstance.ErrorNotificationEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent);
        }

        private void _ehmInstance_ErrorEvent(object sender, ErrorEventArgs e)
        {
            //shield from core layer's handling of errors
        }
        private void _ehmInstance_ErrorNotificationEvent(object sender, ErrorEventArgs e)
        {
            //shield from core layer's handling of notifications
        }

        #endregion


        /// <summary>
        /// ECU identity changes trigger no reload of the lists here; the call only returns a
        /// Verbose error saying so.
        /// </summary>
        protected override Error ECUIdUpdated()
        {
            // Returned as a non-null Error, so a caller that treats null as success will see this
            // as a failure.
            Error returnError = new Error(null, ErrorLevel.Verbose, ErrorNumber.ErrorNotImplementedAtThisLayer, "Not implemented as project specific", string.Empty);
           
            return returnError;
        }

        #region Private methods
        /// <summary>
        /// Clears both lists so each read starts empty rather than building on entries from a
        /// previous read.
        /// </summary>
        protected void InitialiseControl()
        {
            _allPerformanceList.Clear();
            _supportedPerformanceList.Clear();
        }

        /// <summary>
        /// Obtains the Performance Supported List 
        /// </summary>
        /// <returns>Error Object</returns>
        protected virtual Error ObtainSupportedList(bool CANEOBD)
        {
            // The in-use performance tracking counters of spark ignition engines (mode $09 info
            // type $08), two bytes each after the count byte; a project may override this.
            InitialiseControl();
            // One data item per name in _iptCounters, so 16 items with keys 0 to 15.
            for (int i = 0; i < _iptCounters.Length; i++)
            {
                // Each counter sits at DataPosition 1 + 2 * i with width 2. For example, i = 2
                // (CATCOMP1) gets position 5, so it uses bytes 5 and 6; i = 15 (EVAPCOND) gets
                // position 31.
                _allPerformanceList[i] = new PerformanceDataItem { Request = new Message(new byte[] { 0x09, 0x08 }), Mnemonic = _iptCounters[i],
                                                                   ShortDescription = _iptCounters[i], DataPosition = 1 + 2 * i, DataWidth = 2 };
            }
            // The range byte 0x08 matches the info type byte in each item's request message.
            return ObtainSupportedPerformanceDataItems(0x08);
        }

        private static readonly string[] _iptCounters = { "OBDCOND", "IGNCNTR", "CATCOMP1", "CATCOND1", "CATCOMP2", "CATCOND2", "O2SCOMP1", "O2SCOND1",
                                                          "O2SCOMP2", "O2SCOND2", "EGRCOMP", "EGRCOND", "AIRCOMP", "AIRCOND", "EVAPCOMP", "EVAPCOND" };

        /// <summary>
        /// Obtains Supported Performance Data Items
        /// </summary>
        /// <returns>Error Object</returns>
        protected Error ObtainSupportedPerformanceDataItems(Byte requestedRange)
        {
            // A null result means success, both from ObtainECUSystem and from the services call.
            Error returnError = null;
            try
            {
                // The ECU system must be obtained before _ecuSystem.Services is used; the services
                // call is skipped if this returns an error.
                returnError = ObtainECUSystem();
                if (returnError == null)
                {
                    returnError = _ecuSystem.Services.ObtainSupportedPerformanceDataItems(requestedRange, ref _supportedPerformanceList, _allPerformanceList);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are turned into a Debug-level Error instead of being thrown, so
                // callers see every failure as a returned value.
                returnError = new Error(ex, ErrorLevel.Debug, ErrorNumber.ErrorProceduralIssue, "Unable to Obtain EOBD supported PID List",string.Empty);
            }
            
            return returnError;
        }

        /// <summary>
        /// Reads Performance Data
        /// </summary>
        /// <returns>Error Object</returns>
        public Error ReadPerformanceData()
        {
            Error returnError = null;
            // If no ECU system has been obtained, nothing is read and null is returned, which
            // looks like success. Callers therefore run ObtainECUSystem first, as both read
            // methods do.
            if (_ecuSystem != null)
            {
                // The supported list goes in by ref; the values read are expected to land in its
                // items before FirePerformanceData hands the list out.
                returnError = _ecuSystem.Services.ObtainPerformanceData(ref _supportedPerformanceList);
            }

            return returnError;
        }


        /// <summary>
        /// Read Performance Information Quietly: 
        /// </summary>
        /// <returns>Returns the Error object </returns>
        public Error ReadPerformanceInformationQuiet()
        {
            // This is the quiet variant: failures are never passed to ErrorHandlingModel, only
            // closed down and returned to the caller.
            Error returnError = null;
            bool retryProcess = false;

            do
            {
                try
                {
                    retryProcess = false;
                    // Each step runs only when the one before it returned null; the first error
                    // stops the sequence.
                    returnError = ObtainECUSystem();
                    if (returnError == null)
                    {
                        // Only PhysicalLayer None and CAN (or ISO 15765 on CAN) are handled here:
                        // None asks ObtainSupportedList for the non-CAN list (false), CAN asks for
                        // the CAN list (true).
                        if (_ecuSystem.Services.Channel.PhysicalLayer == PhysicalLayer.None)
                        {
                            returnError = ObtainSupportedList(false);
                        }
                        else if (_ecuSystem.Services.Channel.PhysicalLayer == PhysicalLayer.CAN || _ecuSystem.Services.Channel.PhysicalLayer == PhysicalLayer.ISO15765)
                        {
                            returnError = ObtainSupportedList(true);
                        }
                        else
                        {
                            // This returns at once with an Invalid Input error and, unlike the
                            // other failure paths, does not call CloseAllComms.
                            return new Error(new Exception("Unable to determine Physical layer"), ErrorLevel.Verbose, ErrorNumber.ErrorInvalidInput, "Inavlid Physical Layer",string.Empty);
                        }

                        // Reached with an error either from the supported-list request or from the
                        // physical layer check.
                        if (returnError == null)
                        {
                            returnError = ReadPerformanceData();
                            if (returnError == null)
                            {
                                /// Fire the event here
                                FirePerformanceData();
                            }
                            else
                            {
                                // Comms are closed on every failure path in the try block except
                                // the physical layer return above.
                                _sessionMgr.CloseAllComms();
                            }
                        }
                        else
                        {
                            _sessionMgr.CloseAllComms();
                        }
                    }
                    else
                    {
                        _sessionMgr.CloseAllComms();
                    }
                }
                catch (Exception ex)
                {
                    _sessionMgr.CloseAllComms();
                    // An exception is logged at Debug level after comms are closed; the method
                    // still returns normally.
                    returnError = new Error(ex, ErrorLevel.Debug, ErrorNumber.ErrorProcessToJump, "Unknown Exception: ReadPerformanceQuiet",string.Empty);
                }
            } while (retryProcess);

            return returnError;
        }

        /// <summary>
        /// Read Performance Information: 
        /// </summary>
        /// <returns>Returns the Error object </returns>
        public Error ReadPerformanceInformation()
        {
            // Same sequence as ReadPerformanceInformationQuiet, but each failure is also passed to
            // ErrorHandlingModel.Instance.HandleError, which controls the loop.
            Error returnError = null;
            bool retryProcess = false;

            do
            {
                try
                {
                    // Reset at the start of each pass, so the loop ends unless this pass's failure
                    // path sets it again.
                    retryProcess = false;
                    returnError = ObtainECUSystem();
                    if (returnError == null)
                    {
                        if (_ecuSystem.Services.Channel.PhysicalLayer == PhysicalLayer.None)
                        {
                            returnError = ObtainSupportedList(false);
                        }
                        else if (_ecuSystem.Services.Channel.PhysicalLayer == PhysicalLayer.CAN || _ecuSystem.Services.Channel.PhysicalLayer == PhysicalLayer.ISO15765)
                        {
                            returnError = ObtainSupportedList(true);
                        }
                        else
                        {
                            // Unlike the quiet variant, an unknown layer becomes a Concern error.
                            // It then falls into the else branch at the error check below, so it
                            // is handled and may be retried like any other failure.
                            returnError = new Error(null, ErrorLevel.Concern, ErrorNumber.ErrorProcessToJump, "Unable to determine Physical layer", "");
                        }

                        if (returnError == null)
                        {
                            returnError = ReadPerformanceData();
                            if (returnError == null)
                            {
                                /// Fire the event here
                                FirePerformanceData();
                            }
                            else
                            {
                                _sessionMgr.CloseAllComms();
                                // Any status other than Continue repeats the whole sequence from
                                // ObtainECUSystem onward. Continue ends the loop, and the current
                                // error is returned.
                                if (ErrorHandlingModel.Instance.HandleError(returnError) != ErrorHandlingReturnStatus.Continue)
                                {
                                    retryProcess = true;
                                }
                            }
                        }
                        else
                        {
                            _sessionMgr.CloseAllComms();
                            if (ErrorHandlingModel.Instance.HandleError(returnError) != ErrorHandlingReturnStatus.Continue)
                            {
                                retryProcess = true;
                            }
                        }
                    }
                    else
                    {
                        _sessionMgr.CloseAllComms();
                        // If no ECU system was obtained, the same handling decides whether to try
                        // again.
                        if (ErrorHandlingModel.Instance.HandleError(returnError) != ErrorHandlingReturnStatus.Continue)
                        {
                            retryProcess = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _sessionMgr.CloseAllComms();
                    // Exceptions get the same Concern level and retry decision as returned errors,
                    // so an exception that keeps recurring repeats as long as the handler keeps
                    // asking to retry.
                    returnError = new Error(ex, ErrorLevel.Concern, ErrorNumber.ErrorProcessToJump, "Exception in ReadPerformanceInformation()", "");
                    if (ErrorHandlingModel.Instance.HandleError(returnError) != ErrorHandlingReturnStatus.Continue)
                    {
                        retryProcess = true;
                    }
                }
            } while (retryProcess);

            // Null only when a pass completed and the event was raised; otherwise this is the
            // error from the final pass.
            return returnError;
        }

        /// <summary>
        /// Fires the event to send the Performance Data to the calling form
        /// </summary>
        private void FirePerformanceData()
        {
            // With no subscribers nothing is built or raised, so a successful read then has no
            // visible effect.
            if (_performanceInformationUpdateEvent != null)
            {
                PerformanceHistoryEventArgs eventArgs = new PerformanceHistoryEventArgs();
                // The event carries the list field itself as filled by the last read, not a
                // rebuilt collection.
                eventArgs.PerformanceData = _supportedPerformanceList;
                /// Fire Event
                _performanceInformationUpdateEvent(this, eventArgs);
            }
        }
        #endregion

        /// <summary>
        /// Signature of the handler for _performanceInformationUpdateEvent; the sender is this
        /// model.
        /// </summary>
        public delegate void PerformanceInformationEventHandler(object obj, PerformanceHistoryEventArgs e);
    }
}
