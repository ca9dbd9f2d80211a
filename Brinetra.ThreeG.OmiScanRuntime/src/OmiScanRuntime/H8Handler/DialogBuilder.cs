using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Brinetra.TwoG.Logging;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using MsgBoxTranslatedButton = Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types.MsgBoxTranslatedButton;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// Handles the SELLATIX commands, passed down from the scantool, and converts them to objects that can be passed up to DS2
    /// </summary>
    class DialogBuilder : ICommunications, IScanMSGBuilder
    {
        /// <summary>
        /// Created once in the static constructor; every caller shares this single instance and its
        /// list and progress state.
        /// </summary>
        private static readonly DialogBuilder _instance;

        private ScanToolComms _scanTool;
        private DialogCallBackDelegate _dialogCallBack;
        /// <summary>
        /// Highest attempt count seen since the count last rose; used as the progress bar maximum
        /// for comms attempts.
        /// </summary>
        private int _maxCount;
        /// <summary>
        /// Count from the previous comms-attempt message; a rise above it starts a new progress
        /// range.
        /// </summary>
        private int _lastCount;
        /// <summary>
        /// When true, vehicle identity goes to the log instead of being shown as a dialog.
        /// </summary>
        private bool _bPlayingBackStream;

        /// <summary>Message Box Progress Bar Max Value</summary>
        private int _ProgressBarMax = 1;

        //OBD Diagnostic Messages
        private string _systemControlItem = string.Empty;
        /// <summary>
        /// Accumulates MIL status items between the start and end markers; a start marker clears
        /// it.
        /// </summary>
        private List<MilStatusMessage> _milStatusList;
        private List<SystemReadinessMessage> _sysReadyList;
        private List<NonContinuousTestItem> _nonContinuousTestsList;

        //OBD Diagnostic Items Dictionary
        private Dictionary<VehicleInfoType, string> _vehicleInfoTitles;

        /// <summary>
        /// The static constructor created the singleton of this type of class.
        /// </summary>
        static DialogBuilder()
        {
            _instance = new DialogBuilder();
        }

        /// <summary>
        /// The private constructor of this class. Initialises all other data members of this class.
        /// </summary>
        private DialogBuilder()
        {
            // The lists and the title dictionary must exist before the first command arrives,
            // because the handlers add to them without null checks.
            _milStatusList = new List<MilStatusMessage>();
            _sysReadyList = new List<SystemReadinessMessage>();
            _nonContinuousTestsList = new List<NonContinuousTestItem>();
            _vehicleInfoTitles = new Dictionary<VehicleInfoType, string>();

            // Fills the titles used for vehicle identity rows and for log event names during
            // playback.
            InitialiseVehicleInfoTitleDictionary();
        }

        /// <summary>
        /// <para>Singleton Implementation</para>
        /// <para>The property is called to get an instance of this type. The instance has already been initalised in the
        /// static constructor and so it is simply a matter of returning the instance.</para>
        /// </summary>
        public static DialogBuilder Instance
        {
            get { return _instance; }
        }

        #region IScanMSGBuilder

        /// <summary>
        /// We have no concept of resetting the scantool within OmiScan
        /// </summary>
        public void Reset()
        {
            // Any caller of Reset gets an exception, so the scan tool must not depend on it.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// This is called by the scantool, for every command that is sent down the communication layer. In
        /// turn the scantool will call the commands subscriber event that has been registered here.
        /// </summary>
        /// <param name="scanTool">The scantool to subscribe</param>
        public void Subscribe(ScanToolComms scanTool)
        {
            // Kept so Unsubscribe can detach from the same scan tool later.
            _scanTool = scanTool;
            // A second Subscribe without Unsubscribe attaches the handler again, and each command
            // is then handled twice.
            _scanTool._scanToolCommandReceived += _scanTool__scanToolCommandReceived;
        }
        public void Unsubscribe()
        {
            // Guards against Unsubscribe being called before any Subscribe.
            if (_scanTool != null)
            {
                _scanTool._scanToolCommandReceived -= _scanTool__scanToolCommandReceived;
            }
        }

        public void StreamingPlayback(bool bPlayingBackStream)
        {
            _bPlayingBackStream = bPlayingBackStream;
        }

        #endregion




        /// <summary>
        /// The callback is invoked without a null check, so it must be set before any command that
        /// builds a dialog arrives.
        /// </summary>
        public void SetCallBack(DialogCallBackDelegate callBack)
        {
            _dialogCallBack = callBack;
        }

        /// <summary>
        /// Builds and passes to the call back a standard dialog object, based
        /// on the supplied screen message box object.
        /// </summary>
        /// <param name="screenMessageBox"></param>
        private void BuildDialog(ScreenMessageBox screenMessageBox)
        {
            List<OmiScanButton> buttonList = new List<OmiScanButton>();
            // Keys is treated as a bit mask: one button for each enum flag set in it. For example,
            // if Keys holds ACCEPT and GOBACK, two buttons are added in enum order.
            foreach (ScanToolKeys key in Enum.GetValues(typeof(ScanToolKeys)))
            {
                switch (key)
                {
                    // NO_KEY and KEY_MOMENT never produce a button, even if their bits are present
                    // in the mask.
                    case ScanToolKeys.NO_KEY:
                        break;
                    case ScanToolKeys.KEY_MOMENT:
                        break;
                    default:
                        // Matches only when every bit of this key is set in the mask, so a
                        // composite key value needs all of its bits.
                        if (key == (key & screenMessageBox.Keys))
                        {
                            buttonList.Add(new OmiScanButton(key));
                        }
                        break;
                }
            }

            _dialogCallBack(new OmiScanDialog(DialogType.Standard, screenMessageBox.MsgText, buttonList));

        }

        /// <summary>
        /// This method builds an SELLATIX Dialog from the supplise SELLATIX message box object. This
        /// dialog could be an exit dialog or a progress dialog which should not have buttons.
        /// </summary>
        /// <param name="obj">Valid accepted input is BOX_CLOSE, BOX_PROGRESS_INIT, BOX_PROGRESS_BUTTTON_INIT,
        /// BOX_PROGRESS_UPDATE, BOX_PROGRESS_BUTTTON_UPDATE</param>
        private void BuildDialog(SELLATIXMessageBox sellatixMessageBox)
        {
            switch (sellatixMessageBox.BoxType)
            {
                //This dialog type is used to indicate that the one should be closed
                case SELLATIXMessageBoxType.BOX_CLOSE:
                    _dialogCallBack(new OmiScanDialog(DialogType.Close));
                    break;
                    
                //This dialog type is used to initialise a progress bar dialog
                case SELLATIXMessageBoxType.BOX_PROGRESS_INIT:
                case SELLATIXMessageBoxType.BOX_PROGRESS_BUTTTON_INIT:
                    // Init messages only store the maximum and show nothing; the following update
                    // messages display the bar.
                    _ProgressBarMax = sellatixMessageBox.ProgressBarMaxValue;
                    break;

                //This dialog is used to upgrade the progress bar dialog
                case SELLATIXMessageBoxType.BOX_PROGRESS_UPDATE:
                case SELLATIXMessageBoxType.BOX_PROGRESS_BUTTTON_UPDATE:
                    // The stored maximum overrides whatever maximum the update message carries.
                    sellatixMessageBox.ProgressBarMaxValue = _ProgressBarMax;
                    // A value past the maximum is reset to 0, which then shows as a full bar after
                    // the inversion below.
                    if (sellatixMessageBox.ProgressBarValue > _ProgressBarMax)
                        sellatixMessageBox.ProgressBarValue = 0;
                    // The bar counts down: with a maximum of 10 and a value of 3, the index passed
                    // is 7.
                    _dialogCallBack(new OmiScanDialog(DialogType.Progress, _ProgressBarMax - sellatixMessageBox.ProgressBarValue, sellatixMessageBox.ProgressBarMaxValue, sellatixMessageBox.MsgText, sellatixMessageBox.KeyList));
                    break;

                //Else display a standard dialog
                default:
                    _dialogCallBack(new OmiScanDialog(DialogType.Standard, sellatixMessageBox.MsgText, sellatixMessageBox.KeyList));
                    break;
            }
        }

        /// <summary>
        /// Builds and passes back a dialog indicating the comms attempt, with a progress bar.
        /// </summary>
        /// <param name="commsAttempt">The VehicleCommandsAttempt object recieved</param>
        private void BuildDialog(VehicleCommsAttempt commsAttempt)
        {
            // A rise in the count is taken as a new series of attempts, so the maximum is re-based
            // on it.
            if (commsAttempt.Count > _lastCount)
            {
                _maxCount = commsAttempt.Count;
            }
            _lastCount = commsAttempt.Count;

            // Shows progress as attempts used up. For example, with a maximum of 5 and a count of
            // 2 the index is 3; it never goes below 0.
            int index = _maxCount > commsAttempt.Count ? (_maxCount - commsAttempt.Count) : 0;

            _dialogCallBack(new OmiScanDialog(DialogType.Progress, index, _maxCount, Phrases.StartingCommsPleaseWait, new List<OmiScanButton>()));
        }
        /// <summary>
        /// This method handles the case where the diagnostic tool has sent an sellatix_vehicle_id command down the 
        /// communication layer. This message contain identify information about the vehicle. A further message
        /// contains type of id given e.g. VIN, Engine Type and so on. This message will populate an SELLATIX dialog
        /// with this information.
        /// </summary>
        /// <param name="obj">Information about the vehicle e.g. VIN, Hardware ID</param>
        private void BuildDialog(VehicleIdMessage vehicleIdMessage)
        {
            // During playback nothing is shown; only identity types that have a title are logged,
            // and other types are dropped.
            if (_bPlayingBackStream)//We are playing back a log file don't dispaly this information
            {
                VehicleInfoType type = vehicleIdMessage.Type;
				String callback;
                if (_vehicleInfoTitles.TryGetValue(type, out callback))
				{
					// Removes any '#' characters so the title can be used as a log event name.
					callback = callback.Replace("#", string.Empty);
					if (type == VehicleInfoType.VIN)
						{
							// Adds the VIN to the automatic log file path so the log can be
							// matched to the vehicle.
							LogManager.Instance.FilePathAuto = "-VIN" + vehicleIdMessage.Text ; 
						}
					LogManager.Instance.EventText(callback, vehicleIdMessage.Text);
                }
            }
            else
            {
                //Build a table which contains the data description and data value
                DataTable infoTable = new DataTable();
                //Find the data description for this item of vehcicle info
                String title;
                if (!_vehicleInfoTitles.TryGetValue(vehicleIdMessage.Type, out title))
                {
                    // An unknown type is shown by its enum name with a '#' prefix, so the title is
                    // never empty here.
                    title = "#" + Enum.GetName(typeof(VehicleInfoType), vehicleIdMessage.Type);
                }
                infoTable.Columns.Add(string.Empty, typeof(string));
                List<OmiScanButton> buttonList;

                // The branch with one column is taken only when a dictionary title is itself an
                // empty string.
                if (title == string.Empty)
                {
                    infoTable.Rows.Add(new object[] { vehicleIdMessage.Text });
                }
                else
                {
                    // The second column is added only in this branch, so that the row has room for
                    // both title and value.
                    infoTable.Columns.Add(string.Empty, typeof(string));
                    infoTable.Rows.Add(new object[] { title, vehicleIdMessage.Text });
                }
                buttonList = CreateButtonOKAsGoBack();

                _dialogCallBack(new OmiScanDialog(DialogType.DataTable, infoTable, buttonList));
            }
        }

        /// <summary>
        /// Builds and passes back a MultiLanguage Dialog
        /// </summary>
        /// <param name="obj">MultiLanguageMessageBox Object</param>
        private void BuildDialog(MultiLanguageMessageBox MultiMsgBox)
        {
            List<OmiScanButton> buttonList = new List<OmiScanButton>();
            foreach (MultiLanguageMessageBox.MultiLangMsgboxButton button in MultiMsgBox.Buttons)
            {
                // Each button takes the persistence of its message box.
                buttonList.Add(new OmiScanButton(button.retKey, button.LookupId, button.Text, MultiMsgBox.Persistence));
            }

            // The text is set to "Test", but the real text is given by TextMultiLang and
            // LanguageId, which are set just below.
            OmiScanDialog dialog = new OmiScanDialog(DialogType.MultiLanguage, "Test", buttonList);
            dialog.TextMultiLang = MultiMsgBox.TextMultiLang;
            dialog.LanguageId = MultiMsgBox.LanguageId;

            _dialogCallBack(dialog);
        }

        /// <summary>
        /// Builds and passes back a Dialog with text entry click OK to continue and Cancel to Abort
        /// </summary>
        /// <param name="obj">SELLATIXInputBox type Object</param>
        private void BuildDialog(SELLATIXInputBox sellatixInputBox)
        {
            List<OmiScanButton> buttonList = new List<OmiScanButton>()     //Create the OK button
                                                {
                                                    new OmiScanButton(ButtonType.Ok, ScanToolKeys.ACCEPT),
                                                    new OmiScanButton(ButtonType.Cancel, ScanToolKeys.GOBACK)
                                                };

            // Button captions for the dialog, in the same order as buttonList: Ok, then Cancel.
            List<MsgBoxTranslatedButton> text4Buttons = new List<MsgBoxTranslatedButton>()
                                                {
                                                    new MsgBoxTranslatedButton(ButtonType.Ok),
                                                    new MsgBoxTranslatedButton(ButtonType.Cancel)
                                                };



            OmiScanDialog dialog = new OmiScanDialog(DialogType.InputBox, sellatixInputBox.TextMultiLang, buttonList, sellatixInputBox);
            dialog.TextMultiLang = sellatixInputBox.TextMultiLang;
            dialog.LanguageId = sellatixInputBox.LanguageId;
            dialog.Text4Buttons = text4Buttons;

            _dialogCallBack(dialog);
        }

        /// <summary>
        /// Create the vehicle info title dictionary. The data is stored as columns in the DataTable.
        /// </summary>
        private void InitialiseVehicleInfoTitleDictionary()
        {
            // Clearing first lets this run more than once without Add throwing on a key that
            // already exists.
            _vehicleInfoTitles.Clear();
            _vehicleInfoTitles.Add(VehicleInfoType.CalibrationId, Phrases.CalibrationId);
            _vehicleInfoTitles.Add(VehicleInfoType.CalibrationNumber, Phrases.CalibrationNumber);
            _vehicleInfoTitles.Add(VehicleInfoType.ChassisNumber, Phrases.ChassisNumber);
            _vehicleInfoTitles.Add(VehicleInfoType.CMName, Phrases.CMName);
            _vehicleInfoTitles.Add(VehicleInfoType.CodingNumber, Phrases.CodingNumber);
            _vehicleInfoTitles.Add(VehicleInfoType.CodingUnitNumber, Phrases.CodingUnitNumber);
            _vehicleInfoTitles.Add(VehicleInfoType.DiagnosticDataId, Phrases.DiagnosticDataId);
            _vehicleInfoTitles.Add(VehicleInfoType.EngineType, Phrases.EngineType);
            _vehicleInfoTitles.Add(VehicleInfoType.Everything, Phrases.Everything);
            _vehicleInfoTitles.Add(VehicleInfoType.HardwareNumber, Phrases.HardwareNumber);
            _vehicleInfoTitles.Add(VehicleInfoType.HardwareVersion, Phrases.HardwareVersion);
            _vehicleInfoTitles.Add(VehicleInfoType.ManPartNumber, Phrases.ManufacturerPartNumber);
            _vehicleInfoTitles.Add(VehicleInfoType.ManufactureDate, Phrases.ManufactureDate);
            _vehicleInfoTitles.Add(VehicleInfoType.MapNumber, Phrases.MapNumber);
            _vehicleInfoTitles.Add(VehicleInfoType.PROMId, Phrases.PROMId);
            _vehicleInfoTitles.Add(VehicleInfoType.SoftwareNumber, Phrases.SoftwareNumber);
            _vehicleInfoTitles.Add(VehicleInfoType.SoftwareVersion, Phrases.SoftwareVersion);
            _vehicleInfoTitles.Add(VehicleInfoType.SupplierName, Phrases.SupplierName);
            _vehicleInfoTitles.Add(VehicleInfoType.SupplierPartNumber, Phrases.SupplierPartNumber);
            _vehicleInfoTitles.Add(VehicleInfoType.VIN, Phrases.VIN);
        }

        /// <summary>
        /// The diagnostic tool sends back MIL status information one OmiScanMilStatus at a time.
        /// When this message is received it is directly passed up to a data architecture for placing
        /// in a list for each MilStatusMessage object.
        /// </summary>
        /// <param name="obj">MilStatusMessage</param>
        private void BuildMilList(MilStatusMessage milStatusMessage)
        {
            switch (milStatusMessage.Index)
            {
                // The end marker itself is not added to the list; its arrival logs the list and
                // shows it.
                case ((int)MilStatusMessage.StatusType.EndOfListItems):
                    _milStatusList.TrimExcess();
                    MilStatusLog();
                    BuildMilStatusDialog();
                    return;
                // The start marker clears the list and is then stored as the first item.
                case ((int)MilStatusMessage.StatusType.StartOfListItems):
                    _milStatusList.Clear();
                    break;
                default:
                    break;
            }
            _milStatusList.Add(milStatusMessage);
        }

        /// <summary>
        /// Builds a data table containing the MIL status data and passes it back as a dialog.
        /// </summary>
        private void BuildMilStatusDialog()
        {
            DataTable milTable = new DataTable("MIL_STATUS");
            milTable.Columns.Add(Phrases.ControlModuleId, typeof(string));
            milTable.Columns.Add(Phrases.MILStatus, typeof(string));

            foreach (MilStatusMessage item in _milStatusList)
            {
                // Each row shows the control module id and the MIL status as text.
                milTable.Rows.Add(new object[] { item.CMId, item.MilStatus.ToString() });
            }
            List<OmiScanButton> buttonList = CreateButtonOKAsGoBack();
            _dialogCallBack(new OmiScanDialog(DialogType.DataTable, milTable, buttonList));
        }

        /// <summary>
        /// Log all the MIL status information
        /// </summary>
        private void MilStatusLog()
        {
            StringBuilder sb = new StringBuilder();
            foreach (MilStatusMessage item in _milStatusList)
            {
                List<cLogElement> attributes = new List<cLogElement>()
                {
                    new cLogElement("CMDid", item.CMId),
                    new cLogElement("Status", item.MilStatus.ToString())
                };
                // Each item becomes one built event line; all lines are written together as a
                // single MilStatus XML event.
                sb.AppendLine(LogManager.Instance.EventBuild("MilStatus", attributes));
            }
            LogManager.Instance.EventXML("MilStatus", sb.ToString());
        }



        /// <summary>
        /// The diagnostic tool sends back SystemReadiness test information one OmiScanSystemReadiness at a time.
        /// When this message is recevied it is directly passed up to a data architecture for placing
        /// in a list for each OmiScanSystemReadiness Object.
        /// </summary>
        /// <param name="obj">SystemReadinessMessage</param>
        private void BuildSystemReadinessList(SystemReadinessMessage systemReadinessMessage)
        {
            switch (systemReadinessMessage.SysReadinessType)
            {
                // SystemReadinessList marks the end of the list: it logs and shows what has been
                // collected, and is not added itself.
                case (SystemReadiness.SystemReadinessList):
                    {
                        _sysReadyList.TrimExcess();
                        SystemReadinessLog();
                        BuildSystemReadinessDialog();
                        return;
                    }
                // MisfireMonitoring is taken as the first item of a new list: the list is cleared,
                // then this item is added.
                case (SystemReadiness.MisfireMonitoring):
                    {
                        _sysReadyList.Clear();
                        break;
                    }
                default:
                    break;
            }
            _sysReadyList.Add(systemReadinessMessage);
        }

        /// <summary>
        /// Build the System Readiness table list
        /// </summary>
        private void BuildSystemReadinessDialog()
        {
            DataTable readinessTable = new DataTable("SYSTEM_READINESS_TESTS");
            readinessTable.Columns.Add(Phrases.SystemReadinessTest, typeof(string));
            readinessTable.Columns.Add(Phrases.Result, typeof(string));

            foreach (SystemReadinessMessage item in _sysReadyList)
            {
                readinessTable.Rows.Add(new object[] { item.Text, item.Supported.ToString() });
            }

            List<OmiScanButton> buttonList = CreateButtonOKAsGoBack();
            _dialogCallBack(new OmiScanDialog(DialogType.DataTable, readinessTable, buttonList));
        }

        /// <summary>
        /// Log all the System Readiness tests information
        /// </summary>
        private void SystemReadinessLog()
        {
            StringBuilder sb = new StringBuilder();
            foreach (SystemReadinessMessage item in _sysReadyList)
            {
                List<cLogElement> attributes = new List<cLogElement>();
                attributes.Add(new cLogElement("Description", item.Text));
                attributes.Add(new cLogElement("Status", item.Supported.ToString()));
                sb.AppendLine(LogManager.Instance.EventBuild("Item", attributes));
            }
            LogManager.Instance.EventXML("Readiness", sb.ToString());
        }


        /// <summary>
        /// The diagnostic tool sends back Non-Continuous test information one item at a time.
        /// Items are collected in a list; when the last item is received a dialog is built from the list.
        /// </summary>
        /// <param name="obj"></param>
        private void BuildNonContinuousTestsList(NonContinuousTestItem nonContinuousTestItem)
        {
            switch (nonContinuousTestItem.Index)
            {
                // The end marker shows the table and is not added; unlike the MIL and readiness
                // lists, these results are not logged.
                case ((int)NonContinuousTestItem.ItemType.EndOfListItems):
                    _nonContinuousTestsList.TrimExcess();
                    BuildNonContinuousTestsDialog();
                    return;
                // The start marker is kept as the first row of the table.
                case ((int)NonContinuousTestItem.ItemType.StartOfListItems):
                    _nonContinuousTestsList.Clear();
                    break;
                default:
                    break;
            }
            _nonContinuousTestsList.Add(nonContinuousTestItem);
        }

        /// <summary>
        /// Build a dialog to display the non-continuous tests results
        /// </summary>
        private void BuildNonContinuousTestsDialog()
        {
            DataTable tabulatedNonContinuous = new DataTable("NON_CONTINUOUS_TESTS");
            // These three columns are typed int, so Rows.Add throws if a value cannot be stored as
            // an int.
            tabulatedNonContinuous.Columns.Add(Phrases.OBDComponentId, typeof(int));
            tabulatedNonContinuous.Columns.Add(Phrases.LiveValue, typeof(int));
            tabulatedNonContinuous.Columns.Add(Phrases.SpecifiedLimit, typeof(int));
            tabulatedNonContinuous.Columns.Add(Phrases.LimitType, typeof(string));
            tabulatedNonContinuous.Columns.Add(Phrases.Status, typeof(string));

            foreach (NonContinuousTestItem item in _nonContinuousTestsList)
            {
                tabulatedNonContinuous.Rows.Add(new object[] { item.OBDComponentId, item.LiveValue, item.SpecifiedLimit, item.Limit, item.Status });
            }
            List<OmiScanButton> buttonList = CreateButtonOKAsGoBack();
            _dialogCallBack(new OmiScanDialog(DialogType.DataTable, tabulatedNonContinuous, buttonList));
        }

        /// <summary>
        /// This entails display of the Available EOBD System Control
        /// application with an input dialog with subdialogues and a results
        /// window.
        /// </summary>
        /// <param name="obj"></param>
        private void BuildSystemControlRequestDialog(ActuatorListItem selectedItem)
        {
            // Stored so that later actuator responses are shown under the same item title.
            _systemControlItem = selectedItem.Text;
            // A request starts with a five-byte payload of zeros until a response supplies the
            // values.
            List<byte> payload = new List<byte>() { 0x00, 0x00, 0x00, 0x00, 0x00 };

            _dialogCallBack(new OmiScanDialog(DialogType.EOBDSystemControl, _systemControlItem, payload, CreateSystemControlButtons()));
        }
        private void BuildSystemControlResponseDialog(ActuatorMessage actuatorMessage)
        {
            _dialogCallBack(new OmiScanDialog(DialogType.EOBDSystemControl, _systemControlItem, actuatorMessage.Value, CreateSystemControlButtons()));
        }
        private List<OmiScanButton> CreateSystemControlButtons()
        {
            //Create the buttons for the dialog
            return new List<OmiScanButton>()
                        {
                            new OmiScanButton(ButtonType.Ok, ScanToolKeys.ACCEPT, true),
                            new OmiScanButton(ButtonType.Cancel, ScanToolKeys.GOBACK, false)
                        };
        }

        private List<OmiScanButton> CreateButtonOKAsGoBack()
        {
            //Create the buttons for the dialog
            return new List<OmiScanButton>()
                        {
                            new OmiScanButton(ButtonType.Ok, ScanToolKeys.GOBACK)
                        };
        }

        #region Event handlers

        private void _scanTool__scanToolCommandReceived(object obj, STCReceivedEventArgs e)
        {
            // Payloads are cast with 'as', so a payload of the wrong type reaches the builder as
            // null.
            switch (e.Command.Command)
            {
                case ScanToolSubCommand.ScreenMessageBox:
                    BuildDialog(e.Command.Payload as ScreenMessageBox);
                    break;

                case ScanToolSubCommand.SellatixMessageBox:
                    BuildDialog(e.Command.Payload as SELLATIXMessageBox);
                    break;

                case ScanToolSubCommand.MultiLanguageMessageBox:
                    BuildDialog(e.Command.Payload as MultiLanguageMessageBox);
                    break;

                case ScanToolSubCommand.VehicleCommsTries:
                    BuildDialog(e.Command.Payload as VehicleCommsAttempt);
                    break;

                case ScanToolSubCommand.MilStatusMessage:
                    BuildMilList(e.Command.Payload as MilStatusMessage);
                    break;

                case ScanToolSubCommand.SystemReadinessMessage:
                    BuildSystemReadinessList(e.Command.Payload as SystemReadinessMessage);
                    break;

                case ScanToolSubCommand.VehicleIdMessage:
                    BuildDialog(e.Command.Payload as VehicleIdMessage);
                    break;

                case ScanToolSubCommand.NonContinuousTests:
                    BuildNonContinuousTestsList(e.Command.Payload as NonContinuousTestItem);
                    break;

                case ScanToolSubCommand.ActuatorsListItem:
                    BuildSystemControlRequestDialog(e.Command.Payload as ActuatorListItem);
                    break;
                case ScanToolSubCommand.ActuatorsMessage:
                    BuildSystemControlResponseDialog(e.Command.Payload as ActuatorMessage);
                    break;
                case ScanToolSubCommand.SellatixInputBox:
                    {
                        BuildDialog(e.Command.Payload as SELLATIXInputBox);
                        break;
                    }

                //Not Handled here...
                case ScanToolSubCommand.SendEcuMessage:
                case ScanToolSubCommand.SelectEcuRequest:
                 break;

                default:
                    break;
            }
        }

        #endregion
    }
}
