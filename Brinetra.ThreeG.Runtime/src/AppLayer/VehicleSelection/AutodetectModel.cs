/*
 * Drives vehicle autodetection as a chain of database-defined steps: DoAutodetect loops from an
 * initial wakeup step, and ProcessStep dispatches each step to a handler for wakeup, command or
 * user-input steps. Each handler returns either the next step or a detected ECU id. Wakeup steps
 * open communications through the session manager and store the returned bytes in _keyBytes, which
 * later command steps may read instead of sending a request. Command steps match their response
 * against a lookup table. User-input steps post a list to the GUI through AutodetectFeedbackEvent
 * and block until ResponseSelected or AbortSignal releases them, so the answer must come from a
 * different thread than the loop; once the loop ends, one final message reports success, a failure
 * ECU or a failure text.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Autodetect;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.Utilities.Localisation;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection
{
    public class AutodetectModel : AppLayerModelBase
    {
        #region feedback identifier constants

        /// <summary>
        /// Identifier put on plain messages and list selections. The two below mark the final
        /// message when no ECU was found, chosen by whether the last error was a VCI connect
        /// failure.
        /// </summary>
        public static readonly string FEEDBACKIDENT_AUTODETECT = "Autodetect";
        public static readonly string FEEDBACKIDENT_AUTODETECT_CONNECT_FAILED = "AutodetectConnectFailed";
        public static readonly string FEEDBACKIDENT_AUTODETECT_COMMS_FAILED = "AutodetectCommsFailed";

        #endregion

        /// <summary>
        /// Set when a step ends on its FailureEcuId rather than a success ECU; DoAutodetect uses it
        /// to pick the final message and clears it before returning.
        /// </summary>
        private bool _isFailure;
        /// <summary>
        /// Created unsignalled. ProcessStep for a UserInputStep resets it and blocks on it, and
        /// ResponseSelected sets it once the user has answered the list, or AbortSignal sets it.
        /// </summary>
        private readonly ManualResetEvent _userInputWaitEvent = new ManualResetEvent(false);
        /// <summary>
        /// Filled by StartComms in a wakeup step. Command steps read element 0 as key bytes and
        /// element 1 as unsolicited data, so such command steps depend on an earlier wakeup step
        /// having run.
        /// </summary>
        private byte[][] _keyBytes;
        /// <summary>
        /// Last command response, with the class response preferred; appended to the failure text
        /// when a run ends on a known failure ECU.
        /// </summary>
        private string _responseData;

        /// <summary>
        /// Localised labels read once at construction by ObtainText.
        /// </summary>
        private string _wakeupStepText;
        /// <summary>
        /// Caption of the list item the user picked; cleared before each list is shown, and stays
        /// null when the wait is released without a ListSelect answer.
        /// </summary>
        private string _userInputResponse;
        private string _autodetectSuccess;

        /// <summary>
        /// Physical layer of the wakeup step being processed, parsed from its class name; None when
        /// the name can't be parsed.
        /// </summary>
        private AutodetectPhysicalLayer _currentWakeupStepLayer;
     
        public event EventHandler<FeedbackEventArgs> AutodetectFeedbackEvent;

        public AutodetectModel()
        {
            ObtainText();
        }

        /// <summary>
        /// Derived classes may return false to skip the 0% progress message sent before the
        /// connection attempt; the post-connect progress then reports 0 instead of 50.
        /// </summary>
        protected virtual bool ShowInitialWakeUpFeedback
        {
            get
            {
                return true;
            }
        }

        #region Public
        /// <summary>
        /// Physical layers the current interface supports. None lets every wakeup step run;
        /// otherwise a step whose layer isn't among the flags is skipped to its failure step.
        /// </summary>
        public AutodetectPhysicalLayer SupportLayersFlags
        {
            get; set;
        }

        /// <summary>
        /// Volatile because it is set from another thread while the autodetect loop reads it
        /// between steps.
        /// </summary>
        private volatile bool _abortSignal;

        public bool AbortSignal
        {
            get
            {
                return _abortSignal;
            }
            set
            {
                _abortSignal = value;
                // Only setting true releases the wait; setting false leaves the event as it is.
                if (value)
                {
                    _userInputWaitEvent.Set();
                }
            }
        }
        #endregion

        #region Autodetect
        /// <summary>
        /// Runs the step chain and returns the detected ECU id, or Guid.Empty when none was found.
        /// error holds the last step's error, or the close-all result if no step ran. Blocks the
        /// calling thread during user-input steps.
        /// </summary>
        public Guid DoAutodetect(WakeupStep initialWakeupStep, out Error error)
        {
            // Closes any open communications first so the wakeup step can open its own; this
            // result is replaced by the first step's error.
            error = _sessionMgr.CheckAndCloseAllComms();

            bool processingComplete = false;
            AutodetectStep currentStep = initialWakeupStep;
            AutodetectStep nextStep;
            Guid detectedEcu = Guid.Empty;

            string displayText = string.Empty;

            // AbortSignal is checked between steps, and setting it also releases a step that is
            // blocked waiting for user input.
            while (!AbortSignal && !processingComplete && currentStep != null)
            {
                // Each step reports its outcome through nextStep, detectedEcu and
                // processingComplete. The loop ends when a step completes, returns no next step,
                // or abort is set; a step's error doesn't stop the loop if the step also names a
                // next step.
                error = ProcessStep(currentStep, out nextStep, out detectedEcu, out displayText, out processingComplete);
                // foreach step processing may send an update or progress to the user
                // this sets up the initial update. Basically, send the text that is setup in the step processing
                if (displayText != null && !processingComplete)
                {
                    SendFeedbackMsg(displayText); // this will send a msg box up to eventpath
                }
                // The next step's texts are localised by mnemonic before it runs. A wakeup step
                // shows DisplayText in its progress messages, and a failure ECU ending shows
                // FailureEcuText.
                if (nextStep != null)
                {
                    // get the next step
                    nextStep.DisplayText = LanguageManager.Instance.GetString(nextStep.DisplayMnemonic, nextStep.DisplayText, false);
                    nextStep.FailureEcuText = LanguageManager.Instance.GetString(nextStep.FailureEcuMnemonic, nextStep.FailureEcuText, false);
                }
                currentStep = nextStep;
            }

            // if still no ECU detected give up with an error
            if (detectedEcu == Guid.Empty)
            {
                // A VCI connect failure gets its own identifier and text. Any other error, or none
                // (for instance after an abort or an unmatched user choice), reports the generic
                // autodetect failure.
                if (error != null)
                {
                    if (error.ErrorNumber == ErrorCodes.VCI_CONNECT_FAILED)
                    {
                        SendFeedbackMsg(FEEDBACKIDENT_AUTODETECT_CONNECT_FAILED,
                                LanguageManager.Instance.GetString("GENERIC_VCICONNECTFAILED"));
                    }
                    else
                    {
                        SendFeedbackMsg(FEEDBACKIDENT_AUTODETECT_COMMS_FAILED,
                            LanguageManager.Instance.GetString("AUTODETECT_FAILURE") + ".");                       

                    }
                        

                }
                else
                {
                    SendFeedbackMsg(FEEDBACKIDENT_AUTODETECT_COMMS_FAILED,
                            LanguageManager.Instance.GetString("AUTODETECT_FAILURE") + ".");
                }
            }
            else
            {
                // Not a failure: the ECU came from a step's SuccessEcuId or from a lookup entry,
                // so its localised name goes into the success message.
                if (!_isFailure)
                {
                    // get the ECU to display the ECU name as part of the feedback
                    var ecu = DBData.Instance.GetECU(detectedEcu);
                    ecu.NameText.Text = LanguageManager.Instance.GetString(ecu.NameText.Mnemonic, ecu.NameText.Text, false);
                    SendSuccessFeedback(ecu);                    
                }
                else
                {
                    // Failure ECU. If the database has no such ECU, only the failure text is sent.
                    // Otherwise the last response data is appended: text "X" with response "1A2B"
                    // gives "X:", a blank line, then "1A2B". Nothing is sent when the failure text
                    // is empty.
                    if (DBData.Instance.GetECU(detectedEcu) == null)
                    {
                        SendFeedbackMsg(displayText);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(displayText))
                        {
                            if (!string.IsNullOrEmpty(_responseData))
                            {
                                SendFeedbackMsg(displayText + ":\n\n" + _responseData);
                            }
                            else
                            {
                                SendFeedbackMsg(displayText);
                            }
                        }
                    }

                }
                
                
            }
            // Cleared so the next run starts from a success state.
            _isFailure = false;
            return detectedEcu;
        }
        
        /// <summary>
        /// Formats as success label, " : ", then the ECU name; derived classes may override.
        /// </summary>
        protected virtual void SendSuccessFeedback(ECUData ecuData)
        {
            SendFeedbackMsg(string.Format("{0} : {1}", _autodetectSuccess, ecuData.NameText.Text));
        }


        /// <summary>
        /// Sends a plain message under the general autodetect identifier.
        /// </summary>
        protected virtual void SendFeedbackMsg(string text)
        {

                SendFeedbackMsg(FEEDBACKIDENT_AUTODETECT, text);
            
        }

        /// <summary>
        /// Used to send a feedback request to the GUI
        /// Works in the same way as SendErrorFeedbackMsg but does not
        /// disable the mdiparent and passes an ident to the GUI so the GUI displays the
        /// feedback relevant to the current session
        /// </summary>
        /// <param name="ident">string, gui specifc identifier to ensure response is only routed to autodetect view</param>
        /// <param name="text">string, textual response defined on the server</param>
        protected virtual void SendFeedbackMsg(string ident, string text)
        {
            // Only builds the message when someone is subscribed. The single Ok response is
            // ignored by ResponseSelected, so answering this message never releases a user-input
            // wait.
            if (AutodetectFeedbackEvent != null)
            {
                // setup an ok response for flexibility initially for simplicity 
                var okResponse = new FeedbackEventResponse(FeedbackEventResponseType.Ok);
                // encode for passing across the wcf connection to the gui host
                var okResponseList = new List<FeedbackEventResponse> { okResponse };
                var feedbackEventData = new FeedbackEventDataFlexiMsg(ident, okResponseList, text);
                FeedbackEventArgs feedbackEventArgs = new FeedbackEventArgs(feedbackEventData);
                OnAutodetectFeedbackChanged(feedbackEventArgs);
            }
        }

        /// <summary>
        /// Progress message with no identifier. The wakeup step sends percentComplete as 0, 50 or
        /// 100, and busy marks the GUI as working.
        /// </summary>
        protected virtual void SendFeedbackWaitMsg(string text, int percentComplete, bool busy)
        {
            if (AutodetectFeedbackEvent != null)
            {
                var progEventData = new FeedbackEventDataProgress(busy, percentComplete, text);
                FeedbackEventArgs feedbackEventArgs = new FeedbackEventArgs(progEventData);
                OnAutodetectFeedbackChanged(feedbackEventArgs);
            }
        }

        /// <summary>
        /// Sorts the caller's list in place, even with no subscriber, then offers each option as a
        /// ListSelect response whose caption is the option text. ResponseSelected returns that
        /// caption and the user-input step matches it against its own unsorted lookup entries, so
        /// sorting changes only display order.
        /// </summary>
        protected virtual void SendFeedbackListSelectMsg(string messageText, List<string> options)
        {
            //  options only contains the items to be displayed in the listbox ( capability or ecu name etc )
            options.Sort();
            if (AutodetectFeedbackEvent != null)
            {
                var listSelectResponses = new List<FeedbackEventResponse>();
                foreach (string item in options)
                {
                    listSelectResponses.Add(new FeedbackEventResponse(FeedbackEventResponseType.ListSelect, item));
                }
                
                var listselectEventData = new FeedbackEventDataListSelect(FEEDBACKIDENT_AUTODETECT, listSelectResponses, messageText);
                FeedbackEventArgs feedbackEventArgs = new FeedbackEventArgs(listselectEventData);
                OnAutodetectFeedbackChanged(feedbackEventArgs);
            }
            
        }

        /// <summary>
        /// Raises the event synchronously on the calling thread, which is the autodetect thread for
        /// every message sent from this class.
        /// </summary>
        protected void OnAutodetectFeedbackChanged(FeedbackEventArgs feedbackEventArgs)
        {
            if (AutodetectFeedbackEvent != null)
            {
                AutodetectFeedbackEvent(this, feedbackEventArgs);
            }
        }

        # endregion


        /// <summary>
        /// Called with the user's answer to a feedback message; always returns null. Ok answers are
        /// ignored because every flexi message sent here carries only an Ok response.
        /// </summary>
        public override Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response)
        {
            try
            {
                if (response.ResponseType == FeedbackEventResponseType.ListSelect)
                {
                    _userInputResponse = response.Caption;
                    // Releases the worker thread blocked in the user-input step.
                    _userInputWaitEvent.Set();
                }
                else if (response.ResponseType != FeedbackEventResponseType.Ok)
                {
                    // Any other answer to the list releases the wait with no choice made.
                    _userInputWaitEvent.Set();
                }

            }
            catch (Exception e)
            {
                new Error(e, ErrorLevel.None, ErrorCodes.APP_FAIL_MESSAGEBOX, "Failed to set feedback", string.Empty);
            }

            return null;
        }

        // simply task that is needs to do is calculate the next step
        private Error ProcessStep(AutodetectStep currentStep, out AutodetectStep nextStep, out Guid detectedEcuId, out string displayText, out bool processComplete)
        {
            _log.DebugFormat(string.Format("Processing autodetect step: {0}", currentStep.Mnemonic));
            Error localError;
            // Dispatches on runtime type. Any step that is neither a WakeupStep nor a CommandStep
            // is cast to UserInputStep, so another subtype would throw InvalidCastException.
            if (currentStep is WakeupStep)
            {
                localError = ProcessStep((WakeupStep)currentStep, out nextStep, out detectedEcuId, out displayText, out processComplete);
            }
            else if (currentStep is CommandStep)
            {
                localError = ProcessStep((CommandStep)currentStep, out nextStep, out detectedEcuId, out displayText, out processComplete);
            }
            else
            {
                localError = ProcessStep((UserInputStep)currentStep, out nextStep, out detectedEcuId, out displayText, out processComplete);
            }
            return localError;
        }

        /// <summary>
        /// Wakeup step: connects to the ECU system and starts communications, then branches on
        /// success or failure to either an ECU id or a next step.
        /// </summary>
        private Error ProcessStep(WakeupStep currentStep, out AutodetectStep nextStep, out Guid detectedEcuId, out string displayText, out bool processComplete)
        {
            // default all return params
            nextStep = null;
            // Default error returned when the step is skipped because its layer isn't supported;
            // it is replaced once the connection is attempted.
            Error error = new Error((Exception)null, ErrorLevel.Warning, ErrorCodes.VCI_COMMS_FAILED, string.Empty, string.Empty);
            displayText = null;
            processComplete = false;
            detectedEcuId = Guid.Empty;
            // check if wake up step is supported on current comms interface
            _database.GetAutodetectProtocolLayer(currentStep.WakeupStepID);
            AssemblyClassData physicalLayer =_database.GetAutodetectPhysicalLayer(currentStep.WakeupStepID);
            try
            {
                // Drops the last 21 characters of the physical layer class name and parses the
                // rest case-insensitively as an AutodetectPhysicalLayer name. A shorter name, a
                // null class or an unknown value is caught and becomes None.
                string physicalLayerString = physicalLayer.ClassName.Substring(0, physicalLayer.ClassName.Length - 21);
                _currentWakeupStepLayer = (AutodetectPhysicalLayer)Enum.Parse(typeof(AutodetectPhysicalLayer), physicalLayerString, true);
            }
            catch
            {
                _currentWakeupStepLayer = AutodetectPhysicalLayer.None;
            }
            
            if (SupportLayersFlags == AutodetectPhysicalLayer.None || EnumUtil.HasFlag(SupportLayersFlags, _currentWakeupStepLayer))
            {

                // foreach step processing may send an update or progress to the user
           

                if (ShowInitialWakeUpFeedback)
                {
                    this.SendFeedbackWaitMsg(string.Format("{0}: {1}", _wakeupStepText, currentStep.DisplayText), 0, true);
                }

                // Obtains the ECU system for this step. On error the step returns with no next
                // step, which ends the loop, and DoAutodetect reports a connect failure when that
                // is the error code.
                _ecuSystem = _sessionMgr.ObtainAutodetectSystem(currentStep, out error);

                this.SendFeedbackWaitMsg(string.Format("{0}: {1}", _wakeupStepText, currentStep.DisplayText), ShowInitialWakeUpFeedback ? 50 : 0, true);

                if (error != null)
                {
                    return error;
                }

                _ecuSystem.Services.EcuType = EcuSystemType.EOBD; // leave at eobd

                // Starting comms also yields the key bytes and any unsolicited response that later
                // command steps read.
                error = _ecuSystem.Services.StartComms(out _keyBytes);

                this.SendFeedbackWaitMsg(string.Format("{0}: {1}", _wakeupStepText, currentStep.DisplayText), 100, true);

                // On either outcome, a fixed ECU id ends the run; otherwise the matching next step
                // is loaded. A FailureEcuId ending flags the run as a failure and shows
                // FailureEcuText.
                if (error != null)
                {
                    if (currentStep.FailureEcuId != Guid.Empty)
                    {
                        detectedEcuId = currentStep.FailureEcuId;
                        displayText = currentStep.FailureEcuText;
                        processComplete = true;
                        _isFailure = true;
                    }
                    else
                    {
                        nextStep = _database.GetAutodetectStep(currentStep.FailureNextStepId);
                    }
                }
                else
                {
                    if (currentStep.SuccessEcuId != Guid.Empty)
                    {
                        detectedEcuId = currentStep.SuccessEcuId;
                        processComplete = true;
                    }
                    else
                    {
                        nextStep = _database.GetAutodetectStep(currentStep.SuccessNextStepId);
                    }
                }
            }
            else
            {
                // Unsupported layer: goes straight to the failure step without a connection
                // attempt, returning the default comms-failed error.
                nextStep = _database.GetAutodetectStep(currentStep.FailureNextStepId);
            }

            return error;
        }

       
        /// <summary>
        /// Command step: obtains a response string from the stored key bytes, the stored
        /// unsolicited data or a sent request. It then looks that string up to choose an ECU or a
        /// next step.
        /// </summary>
        private Error ProcessStep(CommandStep currentStep, out AutodetectStep nextStep, out Guid detectedEcuId, out string displayText, out bool processComplete)
        {
            // default all ret params
            nextStep = null;
            detectedEcuId = Guid.Empty;
            displayText = null;
            processComplete = false;
            string responseStr = string.Empty;
            string classResponseStr = string.Empty;
            Error error = null;

            if (currentStep.UseKeyBytes)
            {
                // hack to handle dice + CAN and others...
                if (_keyBytes != null && _keyBytes.Length > 0 && _keyBytes[0].Length > 0)
                {
                    responseStr = ConvertUtil.HexBytestoStr(_keyBytes[0].Length, true, _keyBytes[0]);
                }
                else
                {
                    error = new Error(new Exception("Missing or invalid keybytes"), ErrorLevel.Fault, ErrorCodes.APP_FAIL_MESSAGEBOX, "Missing or invalid keybytes", String.Empty);
                }
            }
            else if (currentStep.UseUnsolicited)
            {
                if (_keyBytes != null && _keyBytes.Length > 1 && _keyBytes[1].Length > 0)
                {
                    // Takes the unsolicited bytes from BytePosition to the end; for example, 6
                    // bytes with BytePosition 2 gives the last 4.
                    byte[] unsolicitedData = new byte[_keyBytes[1].Length - currentStep.BytePosition];
                    Array.Copy(_keyBytes[1], currentStep.BytePosition, unsolicitedData, 0, _keyBytes[1].Length - currentStep.BytePosition);

                    responseStr = ConvertUtil.HexBytestoStr(unsolicitedData.Length, true, unsolicitedData);
                }
                else
                {
                    error = new Error(new Exception("Missing or invalid unsolicited response"), ErrorLevel.Fault, ErrorCodes.APP_FAIL_MESSAGEBOX, "Missing or invalid unsolicited response", String.Empty);
                }
            }
            else
            {
                // Sends RequestBytes, passing BytePosition to SendCommand, which fills both the
                // raw response and a class response.
                error = _ecuSystem.Services.SendCommand(currentStep.RequestBytes, currentStep.BytePosition, out responseStr, out classResponseStr);
            }

            // On error the lookup is skipped and the step falls through to its failure handling
            // below.
            if (error == null)
            {
                _responseData = !string.IsNullOrEmpty(classResponseStr) ? classResponseStr : responseStr;

                // based on response lookup next step
                List<AutodetectLookupDataItem> lookupTableData = currentStep.LookupTable.LookupData;
                // Entries are tried in table order and the first match wins. The response is cut
                // to the entry's length, so an entry matches as a case-insensitive prefix: a
                // 4-character entry against a 10-character response compares the first 4. A
                // response shorter than the entry never matches it.
                for (int i = 0; i < lookupTableData.Count; i++)
                {
                    string currentResponse = responseStr;

                    if (currentResponse.Length > lookupTableData[i].ResponseData.Length)
                    {
                        currentResponse = responseStr.Substring(0, lookupTableData[i].ResponseData.Length);
                    }
                    if (lookupTableData[i].ResponseData.Equals(currentResponse, StringComparison.OrdinalIgnoreCase))
                    {
                        if (lookupTableData[i].EcuId != Guid.Empty)
                        {
                            detectedEcuId = lookupTableData[i].EcuId;
                            processComplete = true;
                            break;
                        }
                        else
                        {
                            nextStep = DBData.Instance.GetAutodetectStep(lookupTableData[i].StepId);
                            break;
                        }
                    }
                }
            }

            // if no return parameters still set
            if (!processComplete && nextStep == null)
            {
                // checck for an end point result
                if (currentStep.FailureEcuId != Guid.Empty)
                {
                    detectedEcuId = currentStep.FailureEcuId;
                    displayText = currentStep.FailureEcuText;
                    processComplete = true;
                    _isFailure = true;
                }
                else
                {
                    // no luck goto failıre step
                    nextStep = DBData.Instance.GetAutodetectStep(currentStep.FailureNextStepId);
                }
            }

            return error;
        }

        /// <summary>
        /// User-input step: offers each lookup entry's ResponseData as a list choice and maps the
        /// chosen caption to an ECU or a next step; always returns null.
        /// </summary>
        private Error ProcessStep(UserInputStep currentStep, out AutodetectStep nextStep, out Guid detectedEcuId, out string displayText, out bool processComplete)
        {
            // default all returns
            nextStep = null;
            detectedEcuId = Guid.Empty;
            displayText = null;
            processComplete = false;

            List<AutodetectLookupDataItem> lookupTableData = currentStep.LookupTable.LookupData;

            List<string> reponseDisplayList = new List<string>();

            foreach (AutodetectLookupDataItem curItem in lookupTableData)
            {
                reponseDisplayList.Add(curItem.ResponseData);
            }

            // The choice is cleared and the event reset before the list is sent, so an earlier
            // answer or release can't satisfy this wait.
            _userInputResponse = null;
            _userInputWaitEvent.Reset();
            SendFeedbackListSelectMsg(currentStep.DisplayText, reponseDisplayList);
            // Blocks with no timeout until ResponseSelected is called or AbortSignal is set. A
            // choice that matches no entry leaves both results unset, which ends the loop.
            if (!AbortSignal)
            {
                _userInputWaitEvent.WaitOne();
            }

            // Matching uses exact, case-sensitive string equality against the returned caption.
            for (int i = 0; i < lookupTableData.Count; i++)
            {
                if (lookupTableData[i].ResponseData == _userInputResponse)
                {
                    if (lookupTableData[i].EcuId != Guid.Empty)
                    {
                        detectedEcuId = lookupTableData[i].EcuId;
                        processComplete = true;
                    }
                    else
                    {
                        nextStep = _database.GetAutodetectStep(lookupTableData[i].StepId);
                    }
                    break;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Reads the success and wakeup-step labels once; the fields keep the strings fetched at
        /// construction.
        /// </summary>
        private void ObtainText()
        {
            _autodetectSuccess = LanguageManager.Instance.GetString("AUTODETECT_SUCCESS");
            _wakeupStepText = LanguageManager.Instance.GetString("AUTODETECT_WAKEUP_STEP");
        }
    }
}
