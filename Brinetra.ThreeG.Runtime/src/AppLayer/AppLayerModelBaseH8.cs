/*
 * Connects the shared H8Model scan-tool singleton and the hub to the 3G application layer. Model
 * lists become MenuItem3G lists, model dialogs become feedback events with localised text, and the
 * user's feedback responses are mapped back to the model's buttons. Connection and model-state
 * handlers stay attached for the object's whole life, while list, dialog and application-mode
 * handlers are attached only between TabSelected and TabDeselected. _vciStatus moves to Pending
 * when the device opens, to Running when the first list arrives, and to Stopped on StopVCI or lost
 * communications. The buttons of the last dialog are kept so that a later ResponseSelected call
 * can find the one the user picked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using Phrases = Brinetra.ThreeG.OmiScanRuntime.H8Handler.Phrases;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;

namespace Brinetra.ThreeG.Runtime.AppLayer
{
    /// <summary>
    /// Dispose must be called to detach the handlers the constructor attaches to the shared model
    /// and hub singletons. Until then those events keep a reference to this object and keep
    /// invoking its handlers.
    /// </summary>
    public abstract class AppLayerModelBaseH8 : IAppLayerModelBase, IDisposable
    {
        /// <summary>
        /// Holds the options of the last Standard, DataTable, Screen or EOBD dialog. It is the same
        /// list object as the model's Dialog.Options, not a copy. Progress and Close dialogs leave
        /// it unchanged, so the earlier buttons can still be resolved.
        /// </summary>
        private List<OmiScanButton> _currentH8Buttons = new List<OmiScanButton>();        
        /// <summary>
        /// Maps raw text sent by the model to LanguageManager keys. It is filled once in the
        /// constructor and read when translating dialog text and table column names.
        /// </summary>
        private Dictionary<string, string> _omiScanPhrases = new Dictionary<string, string>();
        /// <summary>
        /// Captured from the hub singleton when the object is built. The same instance is used to
        /// attach, post data and detach.
        /// </summary>
        protected IHubAccess _hub = Hub.Instance;

        /// <summary>
        /// Identifier given to every feedback built from a model dialog. ResponseSelected forwards
        /// a user's answer to the model only when the answer comes back with this identifier.
        /// </summary>
        protected readonly string FEEDBACKIDENT_H8GENERATED = "H8Generated";
        /// <summary>
        /// Identifier of the Reset/Quit message shown when the device fails to open or restart.
        /// Answers carrying it are not forwarded to the model.
        /// </summary>
        protected readonly string FEEDBACKIDENT_VCICONNECTFAILED = "VCIConnectFailed";
        /// <summary>
        /// Identifier of the Ok-only message shown when communications are lost.
        /// </summary>
        protected readonly string FEEDBACKIDENT_VCIDISCONNECTED = "VCIDisconnected";

        public AppLayerModelBaseH8()
        {
            try
            {
                // Reading the instance serves only as an existence test, and the value is
                // discarded.
                var instance = H8Model.Instance;
            }
            catch
            {
                // Reached when reading the instance threw. RS232 is the connection type used
                // whenever this constructor creates the model, and later constructions find the
                // instance already present.
                H8Model.CreateInstance(ConnectionType.RS232);
            }

            // These three handlers are attached to the shared singletons until Dispose, whether or
            // not its tab is selected. The list, dialog and mode handlers are
            // attached only while the tab is selected (see SubscribeToModelEvents).
            H8Model.Instance._CommunicationsLost += new EventHandler<EventArgs>(Instance__CommunicationsLost);
            H8Model.Instance._modelStateChanged += new EventHandler<EventArgs>(Instance__modelStateChanged);
            _hub._messagesUpdated += new MessagesUpdatedEventHandler(_hub__messagesUpdated);

            // Must run before any tab is selected, because the dialog handler reads the
            // dictionary. Dictionary.Add throws if two Phrases constants hold the same text, which
            // would make construction fail.
            InitialiseOmiScanPhrases();
        }

        /// <summary>
        /// Runs for every hub update. e._data may carry several ids at once; only
        /// UI_DisconnectVCIRequired is acted on and the other ids are passed over.
        /// </summary>
        protected void _hub__messagesUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId hubAccessId in e._data.Keys)
            {
                switch (hubAccessId)
                {
                    case HubAccessId.UI_DisconnectVCIRequired:
                        // Stops the model directly rather than through StopVCI, so _vciStatus is
                        // not changed on this path.
                        H8Model.Instance.Stop();
                        break;
                }
            }
        }

        /// <summary>
        /// Marks the VCI stopped, shows a message with only an Ok response, then resets so that
        /// listeners and tab availability are refreshed. The message uses
        /// FEEDBACKIDENT_VCIDISCONNECTED, so ResponseSelected does not pass the Ok press on to the
        /// model.
        /// </summary>
        void Instance__CommunicationsLost(object sender, EventArgs e)
        {
            _vciStatus = VCIStatus.Stopped;

            List<FeedbackEventResponse> feedbackResponseList = new List<FeedbackEventResponse>();
            feedbackResponseList.Add(new FeedbackEventResponse(FeedbackEventResponseType.Ok));
            // The text reuses the connect-failed phrase key; only the identifier tells this case
            // apart from a failed connect.
            RaiseFeedback(new FeedbackEventDataFlexiMsg(FEEDBACKIDENT_VCIDISCONNECTED, feedbackResponseList, LanguageManager.Instance.GetString("GENERIC_VCICONNECTFAILED")));

            Reset();
        }

        /// <summary>
        /// Receives every list the model produces while a tab is selected. The first list after the
        /// device opened (status Pending) only confirms the connection: the wait indicator is
        /// cleared, the status moves to Running, and that list itself is not shown.
        /// </summary>
        protected virtual void Instance__listReceived(object sender, EventArgs e)
        {
            if (_vciStatus == VCIStatus.Pending)
            {
                RaiseFeedback(new FeedbackEventDataWait(WaitReason.WaitingForCommunications, false));
                VCIConnected();
            }
            else
            {
                // Later lists are routed by the model's list type, and list types not named in the
                // switch are dropped.
                switch (H8Model.Instance.ListType)
                {
                    case OmiScanListType.Menu:
                        // The top-level menu is not forwarded. For deeper menus the first entry is
                        // dropped and the rest are shown; for example, a four-entry list passes on
                        // the entries at indexes 1 to 3.
                        if (!H8Model.Instance.AtTopLevelMenu)
                        {
                            HandleNewMenu(H8Model.Instance.OmiScanList.GetRange(1, H8Model.Instance.OmiScanList.Count - 1));
                        }
                        break;
                    case OmiScanListType.ECUList:
                        // ECU lists are shown without cancelling any open feedback, unlike plain
                        // lists.
                        HandleNewList(H8Model.Instance.OmiScanList);
                        break;
                    case OmiScanListType.List:
                        // A plain list first closes any feedback on screen, so an open dialog or
                        // wait message does not stay over the new list.
                        CancelFeedback();
                        HandleNewList(H8Model.Instance.OmiScanList);
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards model state changes to this layer's listeners, then re-checks whether the
        /// attached tab should be enabled. It is attached for the object's life, so it runs even
        /// when the tab is not selected.
        /// </summary>
        protected virtual void Instance__modelStateChanged(object sender, EventArgs e)
        {
            RaiseModelStateChanged();
            UpdateModelAvailable();
        }

        /// <summary>
        /// Turns the model's current dialog into one feedback event chosen by dialog type. Text and
        /// column names are translated by looking up the raw model text in _omiScanPhrases, and
        /// text with no entry is shown as sent. The translation is written back into the model's
        /// Dialog object, so any later reader of that dialog sees the translated text.
        /// </summary>
        protected virtual void Instance__dialogRequested(object sender, EventArgs e)
        {
            List<FeedbackEventResponse> feedbackResponseList;
            string lookupString = string.Empty;

            switch (H8Model.Instance.Dialog.Type)
            {
                case DialogType.Close:
                    // Close only removes the current feedback; _currentH8Buttons keeps the
                    // previous dialog's buttons.
                    CancelFeedback();
                    break;
                case DialogType.Progress:
                    lookupString = string.Empty;
                    // On a miss, TryGetValue sets lookupString to null, which is why the GetString
                    // call stays inside the if.
                    if (_omiScanPhrases.TryGetValue(H8Model.Instance.Dialog.Text, out lookupString))
                    {
                        H8Model.Instance.Dialog.Text = LanguageManager.Instance.GetString(lookupString);
                    }
                    // Progress dialogs carry no buttons, so _currentH8Buttons is left as it was.
                    RaiseFeedback(new FeedbackEventDataProgress(true, H8Model.Instance.Dialog.Progress, H8Model.Instance.Dialog.Text));
                    break;
                case DialogType.Standard:
                {
                    lookupString = string.Empty;
                    if (_omiScanPhrases.TryGetValue(H8Model.Instance.Dialog.Text, out lookupString))
                    {
                        H8Model.Instance.Dialog.Text = LanguageManager.Instance.GetString(lookupString);
                    }
                    // Stored before the responses are built, so a later ResponseSelected resolves
                    // against exactly these buttons in the same order.
                    _currentH8Buttons = H8Model.Instance.Dialog.Options;
                    feedbackResponseList = GetFeedbackResponsesFromH8ButtonList(_currentH8Buttons);
                    RaiseFeedback(new FeedbackEventDataFlexiMsg(FEEDBACKIDENT_H8GENERATED, feedbackResponseList, H8Model.Instance.Dialog.Text));
                }
                    break;
                case DialogType.DataTable:
                    // Each column header is renamed in place when its name has an entry. Renaming
                    // does not change the Columns collection, so the loop stays valid.
                    foreach (DataColumn col in H8Model.Instance.Dialog.Table.Columns)
                    {
                        string lookup = string.Empty;
                        if (_omiScanPhrases.TryGetValue(col.ColumnName, out lookup))
                        {
                            col.ColumnName = LanguageManager.Instance.GetString(lookup);
                        }
                    }
                    _currentH8Buttons = H8Model.Instance.Dialog.Options;
                    feedbackResponseList = GetFeedbackResponsesFromH8ButtonList(_currentH8Buttons);
                    RaiseFeedback(new FeedbackEventDataTable(FEEDBACKIDENT_H8GENERATED, feedbackResponseList, H8Model.Instance.Dialog.Table));
                    break;
                case DialogType.Screen:
                    // A subclass can return true to suppress 4x20 screens. In that case no mode
                    // change, feedback or button update is raised.
                    if (!Ignore4x20WindowRequest())
                    {
                        //Pressing the Back or Yes key is expected on these 4X20 screens
                        bool addBack = true;
                        bool addSelect = true;

                        // Checks whether the model already offers the accept or back key, so that
                        // each default is added at most once. For example, options [UP, ACCEPT]
                        // leave addSelect false and addBack true, giving [UP, ACCEPT, GOBACK].
                        foreach (OmiScanButton button in H8Model.Instance.Dialog.Options)
                        {
                            if (button.Value == ScanToolKeys.ACCEPT)
                            {
                                addSelect = false;
                            }                                          
                            else if (button.Value == ScanToolKeys.GOBACK)
                            {

                                addBack = false;
                            }
                        }

                        if (addSelect)
                        {
                            // Appended to the model's own options list, which _currentH8Buttons
                            // then points at. A press on these added keys is therefore resolved
                            // and sent to the model like any other button.
                            H8Model.Instance.Dialog.Options.Add(new OmiScanButton("ACCEPT", ScanToolKeys.ACCEPT, true));
                        }
                        if (addBack)
                        {
                            H8Model.Instance.Dialog.Options.Add(new OmiScanButton("GOBACK", ScanToolKeys.GOBACK, true));
                        }

                        _currentH8Buttons = H8Model.Instance.Dialog.Options;
                        feedbackResponseList = GetFeedbackResponsesFromH8ButtonList(_currentH8Buttons);

                        // Copies each character with its X and Y position into the feedback form,
                        // keeping the order of the model's character list.
                        List<FeedbackEventH8Char> screenChars = new List<FeedbackEventH8Char>();
                        foreach (OmiScanChar screenChar in H8Model.Instance.Dialog.ScreenChars)
                        {
                            screenChars.Add(new FeedbackEventH8Char(screenChar.Value, screenChar.X, screenChar.Y));
                        }

                        // The mode switches to 4x20 before the feedback is raised, so listeners
                        // see the mode change before the characters arrive.
                        RaiseAppScreenModeChanged(ApplicationScreenMode.H84x20Mode);
                        RaiseFeedback(new FeedbackEventDataH84x20(FEEDBACKIDENT_H8GENERATED, feedbackResponseList, screenChars));
                    }
                    break;
                case DialogType.EOBDSystemControl:
                    _currentH8Buttons = H8Model.Instance.Dialog.Options;
                    feedbackResponseList = GetFeedbackResponsesFromH8ButtonList(_currentH8Buttons);
                    // EOBD system-control dialogs send the model's result data together with the
                    // dialog's buttons.
                    RaiseFeedback(new FeedbackEventDataOutputValues(FEEDBACKIDENT_H8GENERATED, feedbackResponseList, H8Model.Instance.Dialog.SystemControlResults));                    
                    break;
            }
        }


        protected virtual void Instance__h8AppModeChanged(object sender, OmiScanAppModeChangedEventArgs e)
        {
            ApplicationScreenMode screenMode;

            // Only DataSourceMode shows the list view. Every other application mode falls back to the
            // 4x20 screen.
            if (e.AppMode == OmiScanApplicationMode.DataSourceMode)
            {
                screenMode = ApplicationScreenMode.H8DataSourceMode;
            }
            else
            {
                screenMode = ApplicationScreenMode.H84x20Mode;
            }

            // Raised on every call, even when the mode is the same as before. It reaches listeners
            // only while the tab is selected, because this handler is attached in
            // SubscribeToModelEvents.
            RaiseAppScreenModeChanged(screenMode);
        }
        /// <summary>
        /// Attaches the tab-scoped handlers. The _subscribedToEvents flag makes repeated calls do
        /// nothing, since attaching twice would run each handler twice per event.
        /// </summary>
        protected virtual void SubscribeToModelEvents()
        {
            if (!_subscribedToEvents)
            {
                H8Model.Instance._h8AppModeChanged += new EventHandler<OmiScanAppModeChangedEventArgs>(Instance__h8AppModeChanged);
                H8Model.Instance._listRecieved += new EventHandler<EventArgs>(Instance__listReceived);
                H8Model.Instance._dialogRequested += new EventHandler<EventArgs>(Instance__dialogRequested);
                _subscribedToEvents = true;
            }
        }
        /// <summary>
        /// Detaches what SubscribeToModelEvents attached. A newly built delegate for the same
        /// method and target removes the earlier one, because C# delegate removal compares target
        /// and method, not the delegate object.
        /// </summary>
        protected virtual void UnsubscribeFromModelEvents()
        {
            if (_subscribedToEvents)
            {
                H8Model.Instance._h8AppModeChanged -= new EventHandler<OmiScanAppModeChangedEventArgs>(Instance__h8AppModeChanged);
                H8Model.Instance._listRecieved -= new EventHandler<EventArgs>(Instance__listReceived);
                H8Model.Instance._dialogRequested -= new EventHandler<EventArgs>(Instance__dialogRequested);
                _subscribedToEvents = false;
            }
        }
        /// <summary>
        /// Tells listeners the model was reset and re-checks tab availability. An exception from
        /// either step, including one thrown by a ModelReset subscriber, is returned as a Severe
        /// Error instead of propagating; otherwise null is returned.
        /// </summary>
        protected virtual Error Reset()
        {
            Error error = null;

            try
            {
                RaiseModelReset();
                UpdateModelAvailable();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Severe, ErrorNumberType.AppLayerBaseResetException, "Exception in Reset", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Marks the VCI stopped only when Stop returns no error. On failure _vciStatus keeps its
        /// previous value and the model's error is returned.
        /// </summary>
        public Error StopVCI()
        {
            Error error = H8Model.Instance.Stop();
            if (error == null)
            {
                _vciStatus = VCIStatus.Stopped;
            }

            return error;
        }
        /// <summary>
        /// Restarts the link by stopping it, then starting it with DeviceOpenStatus as the callback
        /// that reports whether the device opened. If StopVCI fails, its error is returned and
        /// Start is not attempted.
        /// </summary>
        public Error ResetVCI()
        {
            Error error = null;
            error = StopVCI();
            if (error == null)
            {
                error = H8Model.Instance.Start(DeviceOpenStatus);
                if (error == null)
                {
                    // Shows a wait for the device; whether the device opened is reported through
                    // DeviceOpenStatus.
                    RaiseFeedback(new FeedbackEventDataWait(WaitReason.WaitingForDevice, true));
                }
                else
                {
                    // When Start fails, the user is offered Reset and Quit, and an Error with no
                    // inner exception is also returned to the caller.
                    List<FeedbackEventResponse> feedbackResponseList = new List<FeedbackEventResponse>();
                    feedbackResponseList.Add(new FeedbackEventResponse(FeedbackEventResponseType.Reset));
                    feedbackResponseList.Add(new FeedbackEventResponse(FeedbackEventResponseType.Quit));
                    RaiseFeedback(new FeedbackEventDataFlexiMsg(FEEDBACKIDENT_VCICONNECTFAILED, feedbackResponseList, LanguageManager.Instance.GetString("GENERIC_VCICONNECTFAILED")));
                    error = new Error(null, ErrorLevel.Severe, ErrorNumberType.VCIStartFailed, "Unable to Reset VCI", string.Empty);
                }

            }

            return error;
        }

        /// <summary>
        /// Called when a list arrives while the status is Pending. An override that skips the base
        /// call leaves the status at Pending, so each later list would again be treated as the
        /// first one.
        /// </summary>
        protected virtual void VCIConnected()
        {
            _vciStatus = VCIStatus.Running;
        }

        /// <summary>
        /// Callback given to H8Model.Start. A value of false means the device did not open: the
        /// communications wait is cleared and a Reset/Quit message is shown, with _vciStatus
        /// unchanged. A value of true only moves the status to Pending; Running follows when the
        /// first list is received.
        /// </summary>
        protected void DeviceOpenStatus(bool h8Status)
        {
            if (!h8Status)
            {
                RaiseFeedback(new FeedbackEventDataWait(WaitReason.WaitingForCommunications, false));
                List<FeedbackEventResponse> feedbackResponseList = new List<FeedbackEventResponse>();
                feedbackResponseList.Add(new FeedbackEventResponse(FeedbackEventResponseType.Reset));
                feedbackResponseList.Add(new FeedbackEventResponse(FeedbackEventResponseType.Quit));
                
                RaiseFeedback(new FeedbackEventDataFlexiMsg(FEEDBACKIDENT_VCICONNECTFAILED, feedbackResponseList, LanguageManager.Instance.GetString("GENERIC_VCICONNECTFAILED")));
            }
            else
            {
                _vciStatus = VCIStatus.Pending;
            }
        }

        /// <summary>
        /// Raised by CancelFeedback to ask listeners to remove whatever feedback is showing.
        /// </summary>
        public event EventHandler<EventArgs> AppLayerCancelFeedbackEvent;

        /// <summary>
        /// Carries every dialog, wait, progress and failure message built in this class.
        /// </summary>
        public event EventHandler<FeedbackEventArgs> AppLayerFeedbackEvent;

        public event EventHandler<EventArgs> ModelStateChanged;

        /// <summary>
        /// EnableAttachedTab and DisableAttachedTab are raised only by UpdateModelAvailable, and
        /// only when availability changes. Both pass null EventArgs.
        /// </summary>
        public event EventHandler<EventArgs> EnableAttachedTab;

        public event EventHandler<EventArgs> DisableAttachedTab;

        public event EventHandler<EventArgs> ModelReset;

        public event EventHandler<ErrorEventArgs> ErrorEvent;

        /// <summary>
        /// Raised with the menu items built from the model's list entries.
        /// </summary>
        public event EventHandler<AppLayerBase.ListReceivedEventArgs> ListReceived;

        public event EventHandler<AppLayerBase.AppScreenModeEventArgs> AppScreenModeChanged;

        /// <summary>
        /// Asks the model to go up one menu level. Any exception is returned as a Severe Error
        /// rather than thrown.
        /// </summary>
        public virtual Error MenuUpSelected()
        {
            Error error = null;

            try
            {
                H8Model.Instance.MenuUpSelected();
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Severe, ErrorNumberType.AppLayerBase1, "Exception in MenuUpSelected()", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Sends the item's name back to the model. That name is the raw list string
        /// ConvertOmiscanListToThreeGMenuItemList stored, so the model receives text it sent
        /// itself. A null menuOption throws inside the try and comes back as an Error.
        /// </summary>
        public virtual Error ListItemSelected(MenuItem3G menuOption)
        {
            Error error = null;

            try
            {
                H8Model.Instance.OmiScanListItemSelect(menuOption.MenuItemName);
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Severe, ErrorNumberType.AppLayerBase1, "Exception in SelectingResponse()", string.Empty);
            }

            return error;
        }

        /// <summary>
        /// Delegates with null response data, which selects the DialogOptionSelected call that
        /// takes no data.
        /// </summary>
        public virtual Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response)
        {
            return ResponseSelected(feedbackIdentifier, response, null);
        }

        /// <summary>
        /// Only answers to model-generated dialogs are forwarded. Answers to the VCI failure or
        /// disconnect messages fall through and return null, and so does a response that matches
        /// none of _currentH8Buttons.
        /// </summary>
        public virtual Error ResponseSelected(string feedbackIdentifier, FeedbackEventResponse response, List<byte> responseData)
        {
            Error error = null;
            try
            {
                if (feedbackIdentifier == FEEDBACKIDENT_H8GENERATED)
                {
                    OmiScanButton h8Button = GetH8ButtonFromFeedbackResponse(response);
                    if (h8Button != null)
                    {
                        if (responseData == null)
                        {
                            H8Model.Instance.DialogOptionSelected(h8Button);
                        }
                        else
                        {
                            H8Model.Instance.DialogOptionSelected(h8Button, responseData);
                        }


                        // A non-persistent button closes the feedback after the model has been
                        // told of the press; a persistent one leaves the feedback on screen.
                        if (!h8Button.Persistence)
                        {
                            CancelFeedback();
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Severe, ErrorNumberType.AppLayerBase1, "Exception in SelectingResponse()", string.Empty);
            }
            return error;
        }

        /// <summary>
        /// Posts the shutdown request to the hub as VCI_SystemShutdown, with the confirmation flag
        /// as its value; the hub's subscribers act on it. Only exceptions raised while posting are
        /// reported, as a Severe Error that records the flag.
        /// </summary>
        public Error SystemShutdown(bool confirmationRequired)
        {
            Error error = null;
            try
            {
                IDictionary<HubAccessId, object> hubUpdateEventData = new Dictionary<HubAccessId, object>();
                hubUpdateEventData.Add(HubAccessId.VCI_SystemShutdown, confirmationRequired);
                _hub.SetData(hubUpdateEventData);
            }
            catch (Exception ex)
            {
                error = new Error(ex, ErrorLevel.Severe, ErrorNumberType.AppLayerBaseShutDownException, "Exception whilst attempting to shutdown.", "Confirmation required = " + confirmationRequired.ToString());
            }

            return error;
        }

        /// <summary>
        /// Keys are the exact text the model sends, and values are LanguageManager keys. The
        /// dictionary uses the default string comparer, so lookups need an exact, case-sensitive
        /// match.
        /// </summary>
        private void InitialiseOmiScanPhrases()
        {
            _omiScanPhrases.Add(Phrases.StartingCommsPleaseWait, "GENERIC_STARTINGCOMMS");
            _omiScanPhrases.Add(Phrases.PROMId, "GENERIC_PROMID");
            _omiScanPhrases.Add(Phrases.ManufacturerPartNumber, "GENERIC_MANPARTNO");
            _omiScanPhrases.Add(Phrases.SoftwareNumber, "GENERIC_SOFTWARENO");
            _omiScanPhrases.Add(Phrases.SoftwareVersion, "GENERIC_SOFTWAREVER");
            _omiScanPhrases.Add(Phrases.HardwareNumber, "GENERIC_HARDWARENO");
            _omiScanPhrases.Add(Phrases.HardwareVersion, "GENERIC_HARDWAREVER");
            _omiScanPhrases.Add(Phrases.SupplierPartNumber, "GENERIC_SUPPLIERPARTNO");
            _omiScanPhrases.Add(Phrases.EngineType, "GENERIC_ENGINETYPE");
            _omiScanPhrases.Add(Phrases.VIN, "GENERIC_VIN");
            _omiScanPhrases.Add(Phrases.DiagnosticDataId, "GENERIC_DIAGNOSTICDATAID");
            _omiScanPhrases.Add(Phrases.CalibrationId, "GENERIC_CALIBRATIONID");
            _omiScanPhrases.Add(Phrases.CalibrationNumber, "GENERIC_CALIBRATIONNUMBER");
            _omiScanPhrases.Add(Phrases.CMName, "GENERIC_CMNAME");
            _omiScanPhrases.Add(Phrases.SupplierName, "GENERIC_SUPPLIERNAME");
            _omiScanPhrases.Add(Phrases.ManufactureDate, "GENERIC_MANUFACTUREDATE");
            _omiScanPhrases.Add(Phrases.ChassisNumber, "GENERIC_CHASSISNUMBER");
            _omiScanPhrases.Add(Phrases.CodingNumber, "GENERIC_CODINGNUMBER");
            _omiScanPhrases.Add(Phrases.CodingUnitNumber, "GENERIC_CODINGUNITNUMBER");
            _omiScanPhrases.Add(Phrases.MapNumber, "GENERIC_MAPNUMBER");
            _omiScanPhrases.Add(Phrases.Everything, "GENERIC_EVERYTHING");
            _omiScanPhrases.Add(Phrases.ControlModuleId, "GENERIC_CONTROLMODULEID");
            _omiScanPhrases.Add(Phrases.MILStatus, "GENERIC_MILSTATUS");
            _omiScanPhrases.Add(Phrases.SystemReadinessTest, "GENERIC_SYSTEMREADINESSTEST");
            _omiScanPhrases.Add(Phrases.Result, "GENERIC_RESULT");
            _omiScanPhrases.Add(Phrases.OBDComponentId, "GENERIC_OBDCOMPONENTID");
            _omiScanPhrases.Add(Phrases.LiveValue, "GENERIC_LIVEVALUE");
            _omiScanPhrases.Add(Phrases.SpecifiedLimit, "GENERIC_SPECIFIEDLIMIT");
            _omiScanPhrases.Add(Phrases.LimitType, "GENERIC_LIMITTYPE");
            _omiScanPhrases.Add(Phrases.Status, "GENERIC_STATUS");
            _omiScanPhrases.Add(Phrases.NonContinuousTests, "GENERIC_NONCONTINUOUSTESTS");
            _omiScanPhrases.Add(Phrases.O2SensorTests, "GENERIC_O2SENSORTESTS");
            _omiScanPhrases.Add(Phrases.O2SensorResults, "GENERIC_O2SENSORRESULTS");
            _omiScanPhrases.Add(Phrases.ActuatorSystemControlTests, "GENERIC_ACTUATORSYSTEMCONTROLTESTS");
            _omiScanPhrases.Add(Phrases.FreezeFrameDtc, "GENERIC_FREEZEFRAMEDTC");
            _omiScanPhrases.Add(Phrases.VehicleMakeMenu, "GENERIC_VEHICLEMAKEMENU");
            _omiScanPhrases.Add(Phrases.SelectMonitorGroup, "GENERIC_SELECTMONITORGROUP");
            _omiScanPhrases.Add(Phrases.SelectMonitor, "GENERIC_SELECTMONITOR");
            _omiScanPhrases.Add(Phrases.SelectTest, "GENERIC_SELECTTEST");
            _omiScanPhrases.Add(Phrases.ECUIDs, "GENERIC_ECUIDS");
            _omiScanPhrases.Add(Phrases.PerformanceData, "GENERIC_PERFORMANCEDATA");
            _omiScanPhrases.Add(Phrases.ECMData, "GENERIC_ECMDATA");
            _omiScanPhrases.Add(Phrases.PerformanceTracking, "GENERIC_PERFORMANCETRACKING");
        }

        /// <summary>
        /// Finds the dialog button a feedback response stands for, reversing
        /// GetFeedbackResponsesFromH8ButtonList. The response type is first mapped to a button
        /// type; response types not listed, such as Reset, keep the initial Ok. Returns null when
        /// no current button matches.
        /// </summary>
        private OmiScanButton GetH8ButtonFromFeedbackResponse(FeedbackEventResponse response)
        {
            ButtonType buttonType = ButtonType.Ok;

            switch (response.ResponseType)
            {
                case FeedbackEventResponseType.Generic:
                    buttonType = ButtonType.H8Defined;
                    break;
                case FeedbackEventResponseType.Yes:
                    buttonType = ButtonType.Yes;
                    break;
                case FeedbackEventResponseType.No:
                    buttonType = ButtonType.No;
                    break;
                case FeedbackEventResponseType.Options3:
                    buttonType = ButtonType.Up;
                    break;
                case FeedbackEventResponseType.Cleardtcs:
                    buttonType = ButtonType.ClearDTC;
                    break;
                case FeedbackEventResponseType.Abort:
                    buttonType = ButtonType.Abort;
                    break;
                case FeedbackEventResponseType.Next:
                    buttonType = ButtonType.Down;
                    break;
                case FeedbackEventResponseType.Back:
                    buttonType = ButtonType.Back;
                    break;
                case FeedbackEventResponseType.Page1:
                    buttonType = ButtonType.Page1;
                    break;
                case FeedbackEventResponseType.Page2:
                    buttonType = ButtonType.Page2;
                    break;
                case FeedbackEventResponseType.Ok:
                    buttonType = ButtonType.Ok;
                    break;
                case FeedbackEventResponseType.Fault:
                    buttonType = ButtonType.Fault;
                    break;
                case FeedbackEventResponseType.Quit:
                    buttonType = ButtonType.Quit;
                    break;
            }


            // The first match in list order wins. H8Defined buttons also need the same caption,
            // because several of them can share the Generic response type.
            foreach (OmiScanButton h8Button in _currentH8Buttons)
            {
                if (h8Button.Type == buttonType)
                {
                    if (h8Button.Type == ButtonType.H8Defined)
                    {
                        // For example, Generic responses captioned A and B both map to H8Defined,
                        // and only the caption decides which button is returned.
                        if (h8Button.Caption == response.Caption)
                        {
                            return h8Button;
                        }
                    }
                    else
                    {
                        return h8Button;
                    }
                }

                // Buttons whose type does not match are still matched by key value. This mirrors
                // the H8Defined-to-response mapping in GetFeedbackResponsesFromH8ButtonList, so
                // H8Defined buttons sent as Yes, Next, Page1 and so on resolve back.
                if (h8Button.Value == ScanToolKeys.ACCEPT && buttonType == ButtonType.Yes)
                    return h8Button;
                else if (h8Button.Value == ScanToolKeys.UP && buttonType == ButtonType.Up)
                    return h8Button;
                else if (h8Button.Value == ScanToolKeys.DOWN && buttonType == ButtonType.Down)
                    return h8Button;
                else if (h8Button.Value == ScanToolKeys.GOBACK && buttonType == ButtonType.Back)
                    return h8Button;
                else if (h8Button.Value == ScanToolKeys.No && buttonType == ButtonType.No)
                    return h8Button;
                else if (h8Button.Value == ScanToolKeys.LEFT_RIGHT && buttonType == ButtonType.Page1)
                    return h8Button;
                else if (h8Button.Value == ScanToolKeys.PrevPage && buttonType == ButtonType.Page2)
                    return h8Button;
            }


            // Reached when the loop finds no match, including when _currentH8Buttons is empty.
            return null;
        }

        /// <summary>
        /// Builds one response per button in the same order, so positions line up with
        /// _currentH8Buttons. Button types not listed in the switch become Ok with an empty
        /// caption.
        /// </summary>
        private List<FeedbackEventResponse> GetFeedbackResponsesFromH8ButtonList(List<OmiScanButton> omiScanButtonList)
        {
            List<FeedbackEventResponse> feedbackEventResponse = new List<FeedbackEventResponse>();
            foreach (OmiScanButton button in omiScanButtonList)
            {
                FeedbackEventResponseType feedbackButtonType = FeedbackEventResponseType.Ok;
                string caption = string.Empty;

                switch (button.Type)
                {
                    case ButtonType.H8Defined:
                        // Only H8Defined buttons carry a caption, so that
                        // GetH8ButtonFromFeedbackResponse can tell apart several Generic buttons.
                        // Every other response has an empty caption.
                        caption = button.Caption;
                        // H8Defined buttons bound to standard keys show as the matching standard
                        // response. Any other key shows as a Generic response labelled by its
                        // caption.
                        switch (button.Value)
                        {
                            case ScanToolKeys.ACCEPT:
                                feedbackButtonType = FeedbackEventResponseType.Yes;
                                break;
                            case ScanToolKeys.UP:
                                feedbackButtonType = FeedbackEventResponseType.Options3;
                                break;
                            case ScanToolKeys.DOWN:
                                feedbackButtonType = FeedbackEventResponseType.Next;
                                break;
                            case ScanToolKeys.GOBACK:
                                feedbackButtonType = FeedbackEventResponseType.Back;
                                break;
                            case ScanToolKeys.LEFT_RIGHT:
                                feedbackButtonType = FeedbackEventResponseType.Page1;
                                break;
                            case ScanToolKeys.PrevPage:
                                feedbackButtonType = FeedbackEventResponseType.Page2;
                                break;
                            case ScanToolKeys.No:
                                feedbackButtonType = FeedbackEventResponseType.No;
                                break;
                            default:
                                feedbackButtonType = FeedbackEventResponseType.Generic;
                                break;
                        }

                        break;
                    case ButtonType.Accept: // key-only buttons (013 types them by key) answer as their key does above
                    case ButtonType.Yes:
                        feedbackButtonType = FeedbackEventResponseType.Yes;
                        break;
                    case ButtonType.No:
                        feedbackButtonType = FeedbackEventResponseType.No;
                        break;
                    case ButtonType.Ok:
                        feedbackButtonType = FeedbackEventResponseType.Ok;
                        break;
                    case ButtonType.Up:
                        feedbackButtonType = FeedbackEventResponseType.Options3;
                        break;
                    case ButtonType.ClearDTC:
                        feedbackButtonType = FeedbackEventResponseType.Cleardtcs;
                        break;
                    case ButtonType.Abort:
                        feedbackButtonType = FeedbackEventResponseType.Abort;
                        break;
                    case ButtonType.Down:
                        feedbackButtonType = FeedbackEventResponseType.Next;
                        break;
                    case ButtonType.Back:
                        feedbackButtonType = FeedbackEventResponseType.Back;
                        break;
                    // LeftRight and Page1 both answer as Page1. On the way back, a Page1 response
                    // selects whichever comes first: a button of type Page1 or a button keyed
                    // LEFT_RIGHT.
                    case ButtonType.LeftRight:
                    case ButtonType.Page1:
                        feedbackButtonType = FeedbackEventResponseType.Page1;
                        break;
                    case ButtonType.Page2:
                        feedbackButtonType = FeedbackEventResponseType.Page2;
                        break;
                    case ButtonType.Fault:
                        feedbackButtonType = FeedbackEventResponseType.Fault;
                        break;
                    case ButtonType.Quit:
                        feedbackButtonType = FeedbackEventResponseType.Quit;
                        break;
                }

                FeedbackEventResponse response = new FeedbackEventResponse(feedbackButtonType, caption);
                feedbackEventResponse.Add(response);
            }

            return feedbackEventResponse;
        }

        /// <summary>
        /// Default list handling converts the entries and raises ListReceived. Subclasses can
        /// override it to filter or reshape lists.
        /// </summary>
        protected virtual void HandleNewList(List<string> omiscanList)
        {           
            List<MenuItem3G> menuItems = ConvertOmiscanListToThreeGMenuItemList(omiscanList);
            RaiseListReceived(menuItems);
        }

        /// <summary>
        /// Menus are treated as plain lists unless a subclass overrides this. The menu it receives
        /// has already lost its first entry.
        /// </summary>
        protected virtual void HandleNewMenu(List<string> omiscanList)
        {
            HandleNewList(omiscanList);
        }

        /// <summary>
        /// Each string becomes one MenuItem3G with the raw text as its name and N2Resource as its
        /// data source. An empty list gives an empty result.
        /// </summary>
        protected List<MenuItem3G>ConvertOmiscanListToThreeGMenuItemList(List<string> omiscanList)
        {
            List<MenuItem3G> menuItems = new List<MenuItem3G>();
            foreach (string menuOption in omiscanList)
            {
                MenuItem3G threeGMenuOption = new MenuItem3G();
                threeGMenuOption.DataSource = MenuDataSource.N2Resource;
                threeGMenuOption.MenuItemName = menuOption;
                menuItems.Add(threeGMenuOption);
            }

            return menuItems;
        }

        /// <summary>
        /// Each Raise method checks for subscribers first, since invoking a null event field would
        /// throw.
        /// </summary>
        protected void RaiseAppScreenModeChanged(ApplicationScreenMode screenMode)
        {
            if (AppScreenModeChanged != null)
            {
                AppScreenModeChanged(this, new Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase.AppScreenModeEventArgs(screenMode));
            }
        }

        protected void RaiseListReceived(List<MenuItem3G> menuItems)
        {
            if (ListReceived != null)
            {
                Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase.ListReceivedEventArgs eventArgs = new Brinetra.ThreeG.Runtime.AppLayer.AppLayerBase.ListReceivedEventArgs(menuItems);
                ListReceived(this, eventArgs);
            }
        }

        protected virtual void RaiseModelStateChanged()
        {
            if (ModelStateChanged != null)
            {
                ModelStateChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Always returns null. An exception from a subscriber propagates to the caller, and Reset
        /// catches it.
        /// </summary>
        protected Error RaiseModelReset()
        {
            if (ModelReset != null)
            {
                ModelReset(this, new EventArgs());
            }
            return null;
        }

        /// <summary>
        /// The data is wrapped in FeedbackEventArgs only when someone is listening.
        /// </summary>
        protected void RaiseFeedback(FeedbackEventData feedbackEventData)
        {
            if (AppLayerFeedbackEvent != null)
            {
                FeedbackEventArgs eventArgs = new FeedbackEventArgs(feedbackEventData);
                AppLayerFeedbackEvent(this, eventArgs);
            }
        }

        protected void CancelFeedback()
        {
            if (AppLayerCancelFeedbackEvent != null)
            {
                AppLayerCancelFeedbackEvent(this,new EventArgs());
            }
        }

        /// <summary>
        /// The last availability value passed on to listeners. It starts false, so the first check
        /// that returns true enables the tab.
        /// </summary>
        private bool _modelAvailable;

        /// <summary>
        /// Set by TabSelected and TabDeselected to record whether this model's tab is current.
        /// </summary>
        protected bool _modelActive;

        /// <summary>
        /// Guards the tab-scoped handlers against double attachment.
        /// </summary>
        protected bool _subscribedToEvents;

        /// <summary>
        /// Subclasses decide availability; the base answer of false keeps the tab disabled.
        /// </summary>
        protected virtual bool CheckModelAvailable()
        {
            return false;
        }

        /// <summary>
        /// Raises events only when the answer differs from the stored one. For example, the answers
        /// false, true, true raise EnableAttachedTab once, and a later false raises
        /// DisableAttachedTab once.
        /// </summary>
        protected void UpdateModelAvailable()
        {
            bool modelAvailableNow = CheckModelAvailable();
            if (_modelAvailable != modelAvailableNow)
            {
                _modelAvailable = modelAvailableNow;

                if (_modelAvailable)
                {
                    if (EnableAttachedTab != null)
                    {
                        EnableAttachedTab(this, null);
                    }
                }
                else
                {
                    if (DisableAttachedTab != null)
                    {
                        DisableAttachedTab(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses to drop 4x20 screen dialogs; the base shows all of them.
        /// </summary>
        protected virtual bool Ignore4x20WindowRequest()
        {
            return false;
        }

        /// <summary>
        /// Implemented by subclasses. It is called with true after the tab's handlers are attached
        /// and with false after they are detached.
        /// </summary>
        protected abstract void ActivateModel(bool activate);

        /// <summary>
        /// Connection state, changed by DeviceOpenStatus, the first received list, StopVCI and
        /// communications loss.
        /// </summary>
        protected VCIStatus _vciStatus;

        /// <summary>
        /// Detaches the tab handlers before deactivating, so list or dialog events the model raises
        /// during deactivation no longer reach this object. Always returns null.
        /// </summary>
        public Error TabDeselected()
        {
            UnsubscribeFromModelEvents();
            ActivateModel(false);
            _modelActive = false;

            return null;
        }
        /// <summary>
        /// Attaches the tab handlers before activating the model, so lists and dialogs raised once
        /// the model is active are handled. Always returns null.
        /// </summary>
        public Error TabSelected()
        {
            SubscribeToModelEvents();
            ActivateModel(true);
            _modelActive = true;

            return null;
        }

        /// <summary>
        /// The per-user application data folder plus the company and product names from the running
        /// assembly's attributes. It always ends with a backslash.
        /// </summary>
        public string MainDataDirectory
        {
            get
            {
                return System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + System.Windows.Forms.Application.CompanyName + @"\" + System.Windows.Forms.Application.ProductName + @"\";
            }
        }

        /// <summary>
        /// Adds the runtime type's name, so each subclass gets its own folder; for example, a
        /// subclass named ExampleModel yields ...\ExampleModel\.
        /// </summary>
        public string DataDirectory
        {
            get
            {
                return MainDataDirectory + GetType().Name + @"\";
            }
        }

        /// <summary>
        /// The ecu subfolder of DataDirectory, for example ...\ExampleModel\ecu\. No folder is
        /// created here.
        /// </summary>
        public string ECUSpecificDataDirectory
        {
            get
            {
                return DataDirectory + @"ecu\";
            }
        }

        /// <summary>
        /// Detaches the three handlers the constructor attached. The tab-scoped handlers are
        /// detached only by TabDeselected or UnsubscribeFromModelEvents.
        /// </summary>
        public virtual void Dispose()
        {
            H8Model.Instance._CommunicationsLost -= new EventHandler<EventArgs>(Instance__CommunicationsLost);
            H8Model.Instance._modelStateChanged -= new EventHandler<EventArgs>(Instance__modelStateChanged);
            _hub._messagesUpdated -= new MessagesUpdatedEventHandler(_hub__messagesUpdated);
        }

        /// <summary>
        /// Reports H8 unless a subclass overrides it.
        /// </summary>
        public virtual CurrentModelType ModelInUse
        {
            get
            {
                return CurrentModelType.H8;
            }
        }
    }
}
