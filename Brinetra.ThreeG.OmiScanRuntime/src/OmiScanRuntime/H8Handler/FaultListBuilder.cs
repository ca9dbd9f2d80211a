/*
 * Turns fault data blocks from the scan tool into a list of faults with looked-up text, logs them,
 * and hands the list to a registered callback. Incoming fault blocks are collected in a
 * DTCListBuilder. When a block marks the data complete, a build is armed with a 30 second timeout,
 * and after DtcReadComplete the next Idle message starts ProcessFaultData. Processing then walks
 * the DTC items one at a time: each item becomes a FaultType and a text lookup is sent. The
 * LookUpDtc reply fills in the text and advances _faultProcessingCounter, and then the next Idle
 * message, or a 4 second timeout, moves on to the next item. During stream playback the same walk
 * runs on a stream message whose Start flag is false, and playback is paused until the walk
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Timers;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.TwoG.Logging;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class FaultListBuilder : IScanMSGBuilder
    {
        private ScanToolComms _scanTool;
        /// <summary>
        /// The one-shot timer for the current wait, either the 30 s list-build timeout or the 4 s
        /// text-lookup timeout; starting one always stops and drops the previous one.
        /// </summary>
        private System.Timers.Timer _timerWait4Reply;
        private readonly DTCListBuilder _dtcListBuilder = new DTCListBuilder();
        private readonly List<FaultType> _faultList = new List<FaultType>();
        /// <summary>
        /// Index of the DTC item being processed; after a text reply or timeout it equals the
        /// number of items finished, and processing ends when it reaches the item count.
        /// </summary>
        private int _faultProcessingCounter;
        private FaultCodesCallBack _faultCodesCallBack;
        /// <summary>
        /// Set when a complete fault block arms a build; DtcReadComplete acts only while it is set,
        /// and it clears the flag.
        /// </summary>
        private bool _faultBuildInitialised;
        private bool _bPlayingBackStream;
        /// <summary>
        /// True while stream playback is held off so fault text can be looked up; whichever branch
        /// of ProcessFaultData finishes the list clears it and re-enables playback.
        /// </summary>
        private bool _bPlayBackPaused;

        /// <summary>
        /// When true, the next Idle message from the scan tool calls ProcessFaultData; it is set by
        /// DtcReadComplete and by each text request.
        /// </summary>
        private bool _bAwaitingIdle;

        /// <summary>
        /// The only instance, created by the static constructor; the private constructor stops
        /// other code from creating more, so every user shares the same fault-list state.
        /// </summary>
        public static FaultListBuilder Instance { get; private set; }

        static FaultListBuilder()
        {
            Instance = new FaultListBuilder();
        }

        private FaultListBuilder(){}

        public void Reset()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Subscribe(ScanToolComms scanTool)
        {
            _scanTool = scanTool;
            _scanTool._scanToolCommandReceived += _scanTool__scanToolCommandReceived;
        }

        public void Unsubscribe()
        {
            // Does nothing if Subscribe was never called; the scan tool reference is kept after
            // the handler is detached.
            if (_scanTool != null)
            {
                _scanTool._scanToolCommandReceived -= _scanTool__scanToolCommandReceived;
            }
        }

        public void StreamingPlayback(bool bPlayingBackStream)
        {
            // While true, completed fault blocks do not start a build, finished lists are cleared
            // instead of reported, and stream messages with Start false trigger processing.
            _bPlayingBackStream = bPlayingBackStream;
        }

        public void SetCallBack(FaultCodesCallBack faultCodesCallBack)
        {
            _faultCodesCallBack = faultCodesCallBack;
        }

        public void DtcReadComplete()
        {
            // Ignored unless InitiateFaultListBuild has armed a build; otherwise it cancels the 30
            // s timeout so DtcReadCompleteTimeout does not report, resets the counter and lets the
            // next Idle message start processing.
            if (_faultBuildInitialised)
            {
                TimerWait4ReplyStop();

                _faultProcessingCounter = 0;

                _bAwaitingIdle = true;

                _faultBuildInitialised = false;
            }
        }

        public void ClearDTCList()
        {
            // Clears both the built faults and the builder's collected data, so the next build
            // starts from nothing.
            _faultList.Clear();
            _faultProcessingCounter = 0;
            _dtcListBuilder.Clear();
        }

        private void TimerWait4ReplyStop()
        {
            if (_timerWait4Reply != null)
            {
                _timerWait4Reply.Stop();
                _timerWait4Reply = null;
            }
        }

        private void TimerWait4Reply(ElapsedEventHandler CallbackFunction, double Time2Wait)
        {
            // Stopping first keeps at most one timer alive; otherwise an earlier timer could still
            // fire and run its callback.
            TimerWait4ReplyStop();

            // AutoReset false makes the timer fire once; with no SynchronizingObject set, Elapsed
            // runs on a thread-pool thread.
            _timerWait4Reply = new System.Timers.Timer(Time2Wait) { AutoReset = false };
            _timerWait4Reply.Elapsed += CallbackFunction;
            _timerWait4Reply.Start();
        }

        private void AddFaultInformation(FaultDataBlock faultData)
        {
            // Cleared on every block so that DataStatusComplete reports only whether this block
            // completed the data, which the command handler checks right after.
            if (_dtcListBuilder.DataStatusComplete)
            {
                _dtcListBuilder.DataStatusComplete=false;
            }

            // Only a DataComplete block leaves DataStatusComplete true, so only that kind starts a
            // list build; the other two kinds first accumulate data or status on the builder.
            switch (faultData.DataStatus)
            {
                case OmiScanDataStatus.DataComplete:
                    _dtcListBuilder.DataStatusComplete = true;
                    _dtcListBuilder.AddData(faultData);
                    _dtcListBuilder.ClearStatus(faultData);
                    _dtcListBuilder.ClearInfo();
                    break;
                case OmiScanDataStatus.IsAdditionalData:
                    _dtcListBuilder.StatusComplete = true;
                    _dtcListBuilder.AddStatus(faultData);
                    break;
                case OmiScanDataStatus.HasAdditionalData:
                    _dtcListBuilder.DataComplete = true;
                    _dtcListBuilder.AddData(faultData);
                    break;
                default:
                    break;
            }
        }

        private void InitiateFaultListBuild()
        {
            // The list is rebuilt from scratch; if DtcReadComplete does not arrive within 30 s,
            // DtcReadCompleteTimeout hands the callback the list as it stands, cleared here.
            _dtcListBuilder.SyncDataAndStatus();

            _faultList.Clear();
            _faultProcessingCounter = 0;

            _faultBuildInitialised = true;

            TimerWait4Reply(DtcReadCompleteTimeout, 30000);
        }

        private string[] ParseFaultText(string combinedText)
        {
            // The character with code 11 separates the fault text from the status text in a lookup
            // reply.
            char c = Convert.ToChar(11);

            // Without the separator the result is { whole text, empty string }; with it, Split
            // returns every piece (e.g. "A", separator, "B" gives { "A", "B" }), and the caller
            // uses only the first two.
            string[] arrStrings = new string[2] { string.Empty, string.Empty };

            if (combinedText.Contains(c.ToString(CultureInfo.InvariantCulture)))
            {
                arrStrings = combinedText.Split(c);
            }
            else
            {
                arrStrings[0] = combinedText;
            }

            return arrStrings;
        }

        /// <summary>
        /// Each call does one step: it either finishes the build or processes the item at
        /// _faultProcessingCounter and sends its text lookup, and the next call comes from an Idle
        /// message or the text timeout.
        /// </summary>
        private void ProcessFaultData()
        {
            DTCListItemWithECU dtcListItemWithEcu = _dtcListBuilder.OmiScanDTCList();

            List<DTCListItem> dtcListItem = dtcListItemWithEcu.ListItem;
            // No DTC items: only the ECU name is logged, and the callback receives null instead of
            // a list.
            if (dtcListItem.Count == 0)
            {
                _faultList.TrimExcess();

                LogManager.Instance.EventText("ECU", FaultCodesECU2String(dtcListItemWithEcu.ECUNumber));

                _faultCodesCallBack.Invoke(null);

                if (_bPlayBackPaused)
                {
                    _bPlayBackPaused = false;
                    _scanTool.PlayBackEnable(true);
                }
            }
            else if (_faultProcessingCounter == dtcListItem.Count)
            {
                // Every item has been processed: faults, environment data and freeze frames are
                // logged, then the list is reported, except during playback, where it is discarded
                // after logging.
                _faultList.TrimExcess();

                // The first item's ECU number names the ECU in the log.
                LogFaults(dtcListItem[0].ECUNumber);
                LogEnvironmentalCon();
                LogFreeze();

                if (_bPlayingBackStream)
                {
                    ClearDTCList();
                }
                else
                {
                    _faultCodesCallBack.Invoke(_faultList);
                }

                if (_bPlayBackPaused)
                {
                    _bPlayBackPaused = false;
                    _scanTool.PlayBackEnable(true);
                }
            }
            else
            {
                // Builds the fault for the item at the counter.
                DTCListItem dtcItem = dtcListItem[_faultProcessingCounter];

                //Sent the ECU
                if (_faultProcessingCounter == 0)
                {
                    // The ECU is selected on the scan tool only before the first item;
                    // Convert.ToUInt16 throws OverflowException for an ECU number outside 0 to
                    // 65535.
                    SendECUId2ScanTool(Convert.ToUInt16(dtcItem.ECUNumber));
                }

                FaultDisplayType faultDisplayType = dtcItem.DisplayType;
                FaultType fault = new FaultType(FaultInformation.Parse(dtcItem.Data),
                                                faultDisplayType);

                // Attaches every info record whose FaultCodeIndex equals this item's position,
                // e.g. with counter 2 only records indexed 2 are added; end-of-list markers never
                // are.
                foreach (DTCInfo dtcI in _dtcListBuilder.InfoListGet())
                {
                    if (!dtcI.EndOfList && (dtcI.FaultCodeIndex == _faultProcessingCounter))
                    {
                        fault.DTCInfoAdd(dtcI);
                    }
                }

                // The fault is added before its text request, so the LookUpDtc reply finds it at
                // _faultList[_faultProcessingCounter].
                _faultList.Add(fault);

                FaultCodeTextRequest(dtcItem);
            }
        }

        private void FaultCodeTextRequest(DTCListItem DTCLstItem)
        {
            // Cancels any previous wait, then blocks the calling thread for 50 ms before the
            // command is sent.
            TimerWait4ReplyStop();

            Thread.Sleep(50);

            // Set before sending so that the Idle message after the reply continues with the next
            // item.
            _bAwaitingIdle = true;

            STCLookUpDtc cmd = new STCLookUpDtc();
            cmd.Payload = new LookupDtcRequest(0, DTCLstItem.ECUNumber, DTCLstItem.Data, DTCLstItem.Status);
            _scanTool.SendCommand(cmd);

            // If no reply arrives within 4 s, TextReadCompleteTimeout leaves this item without
            // text and moves on.
            TimerWait4Reply(TextReadCompleteTimeout, 4000);
        }

        private void SendECUId2ScanTool(ushort uiECUId)
        {
            // Sends a one-element selection list holding the ECU id, after the same 50 ms pause
            // used before text requests.
            Thread.Sleep(50);

            List<ushort> slectedList = new List<ushort>
                                           {
                                               uiECUId
                                           };
            STCLiveDataItemSelect cmd = new STCLiveDataItemSelect();
            cmd.Payload = slectedList;
            _scanTool.SendCommand(cmd);
        }

        private void LogFaults(int iECU)
        {
            // The ECU name is logged first; an unknown code logs an empty name.
            LogManager.Instance.EventText("ECU", FaultCodesECU2String(iECU));

            // One entry, so the loop below writes a single DTCs block; each further DTC type would
            // get its own block.
            var faultTypeLstNames = new Dictionary<OmiScanDTCType, string>
                                        {
                                            {OmiScanDTCType.DTC_FaultCode, "DTC"},
                                        };

            foreach (OmiScanDTCType faultType in faultTypeLstNames.Keys)
            {
                // The whole block is skipped when every fault is freeze-frame; an empty fault list
                // counts as that.
                if (FaultsAreJustFreezeFrame())
                {
                    continue;
                }

                string strFaultType = faultTypeLstNames[faultType];

                var strBuilder =
                    new StringBuilder(string.Format("<{0}s>", strFaultType) + "\n");

                foreach (FaultType fault in _faultList)
                {
                    if (fault.FaultInfo.DTCType != faultType)
                    {
                        continue;
                    }

                    // CMid is written as two upper-case hex digits with a CM$ prefix, e.g. 10
                    // gives CM$0A; Code1 falls back to "-" when the fault has no codes.
                    var LogEntryItems = new List<cLogElement>
                                            {
                                                new cLogElement("CMDid", "CM$" + fault.FaultInfo.CMid.ToString("X2")),
                                                new cLogElement("FMI", "FMI" + fault.FaultInfo.FMI),
                                                new cLogElement("Code1", fault.FaultCodes.Count > 0 ? fault.FaultCodes[0] : "-"),
                                                new cLogElement("Description", fault.FaultText)
                                            };

                    strBuilder.AppendLine(LogManager.Instance.EventBuild(strFaultType, LogEntryItems));
                }
                strBuilder.Append(string.Format("</{0}s>", strFaultType));

                LogManager.Instance.EventXML(strFaultType, strBuilder.ToString());
            }
        }

        private void LogEnvironmentalCon()
        {
            const string strEnvironmentType = "Env";

            var strBuilder =
                new StringBuilder(string.Format("<{0}s>", strEnvironmentType) + "\n");

            foreach (FaultType fault in _faultList)
            {
                // Only fault-code entries get an enclosing EnvDTC element, and environment items
                // of other faults are written without one, so the opening and closing lines must
                // use the same test.
                bool isActualFault = fault.FaultInfo.DTCType == OmiScanDTCType.DTC_FaultCode;

                if (isActualFault)
                {
                    strBuilder.AppendLine(string.Format("<{0}DTC CMid=\"{1}\" Code1=\"{2}\" Description=\"{3}\">",
                                                          strEnvironmentType,
                                                          "CM$" + fault.FaultInfo.CMid.ToString("X2"),
                                                          fault.FaultCodes.Count > 0 ? fault.FaultCodes[0] : "-",
                                                          fault.FaultText));
                }

                foreach (DTCInfoEnviron envInfo in fault.DTCInfoEnvironmentGet())
                {
                    var LogEntryItems = new List<cLogElement>
                                            {
                                                new cLogElement("Item", envInfo.Item),
                                                new cLogElement("First", envInfo.First),
                                                new cLogElement("Last", envInfo.Last)
                                            };

                    strBuilder.AppendLine(LogManager.Instance.EventBuild(strEnvironmentType, LogEntryItems));
                }

                if (isActualFault)
                {
                    strBuilder.AppendLine(string.Format("</{0}DTC>", strEnvironmentType));
                }
            }

            // The Envs block is logged even when no fault has environment data.
            strBuilder.Append(string.Format("</{0}s>", strEnvironmentType));

            LogManager.Instance.EventXML(strEnvironmentType, strBuilder.ToString());
        }

        private void LogFreeze()
        {
            const string strEnvironmentType = "FREEZEFRAMEDTCS";

            var strBuilder =
                new StringBuilder(string.Format("<{0}>", strEnvironmentType) + "\n");

            // Unlike the environment log, nothing is logged unless at least one fault carries
            // freeze-frame info.
            if (FaultsHaveDTCInfoFreezeFrame())
            {
                foreach (FaultType fault in _faultList)
                {
                    bool isActualFault = fault.FaultInfo.DTCType == OmiScanDTCType.DTC_FaultCode;

                    if (isActualFault)
                    {
                        strBuilder.AppendLine(string.Format("<FreezeFrameDTC CMid=\"{0}\" Code1=\"{1}\" Description=\"{2}\">",
                                                              "CM$" + fault.FaultInfo.CMid.ToString("X2"),
                                                              fault.FaultCodes.Count > 0 ? fault.FaultCodes[0] : "-",
                                                              fault.FaultText));
                    }

                    foreach (DTCInfoFreeze dtcInfoFreeze in fault.DTCInfoFreezeGet())
                    {
                        var LogEntryItems = new List<cLogElement>
                                                {
                                                    new cLogElement("Item", dtcInfoFreeze.Item),
                                                    new cLogElement("Data", dtcInfoFreeze.Data)
                                                };

                        strBuilder.AppendLine(LogManager.Instance.EventBuild("Freeze", LogEntryItems));
                    }

                    if (isActualFault)
                    {
                        strBuilder.AppendLine("</FreezeFrameDTC>");
                    }
                }

                strBuilder.Append(string.Format("</{0}>", strEnvironmentType));

                LogManager.Instance.EventXML("Freeze frame DTCs", strBuilder.ToString());
            }
        }

        private bool FaultsAreJustFreezeFrame()
        {
            // Starts true, so an empty list counts as all freeze-frame; the first fault of another
            // type ends the scan.
            bool isJustFreezeFrame = true;

            foreach (FaultType fault in _faultList)
            {
                if (fault.FaultInfo.DTCType != OmiScanDTCType.DTC_FreezeFrame)
                {
                    isJustFreezeFrame = false;
                    break;
                }
            }

            return isJustFreezeFrame;
        }

        private bool FaultsHaveDTCInfoFreezeFrame()
        {
            bool dtcInfoFreezeFrame = false;

            foreach (FaultType fault in _faultList)
            {
                // Finding any freeze record is enough: the inner break leaves after the first one,
                // and the outer break stops the scan.
                foreach (DTCInfoFreeze dtcInfoFreeze in fault.DTCInfoFreezeGet())
                {
                    dtcInfoFreezeFrame = true;
                    break;
                }

                if (dtcInfoFreezeFrame)
                {
                    break;
                }
            }

            return dtcInfoFreezeFrame;
        }

        private string FaultCodesECU2String(int iECU)
        {
            // Maps the ECU codes 1792 to 1808 to display names; any other code returns the empty
            // string.
            var strEcu = "";

            switch (iECU)
            {
                case 1792:
                    strEcu = "EDC 15";
                    break;
                case 1793:
                    strEcu = "EDC 16 BS3";
                    break;
                case 1794:
                    strEcu = "EDC 16 BS4";
                    break;
                case 1795:
                    strEcu = "EDC 17";
                    break;
                case 1796:
                    strEcu = "CNG OH4.0";
                    break;
                case 1797:
                    strEcu = "CNG EGC 2";
                    break;
                case 1798:
                    strEcu = "CNG EDC 10";
                    break;
                case 1799:
                    strEcu = "ACU";
                    break;
                case 1800:
                    strEcu = "BCU";
                    break;
                case 1801:
                    strEcu = "AMT WABCO";
                    break;
                case 1802:
                    strEcu = "ABS WABCO";
                    break;
                case 1803:
                    strEcu = "DCM 2.5";
                    break;
                case 1804:
                    strEcu = "EDC 17 EGR";
                    break;
                case 1805:
                    strEcu = "EDC 17 SCR";
                    break;
                case 1806:
                    strEcu = "EGC 10 V2";
                    break;
                case 1807:
                    strEcu = "CUMMINS";
                    break;
                case 1808:
                    strEcu = "CNG OH6.0";
                    break;
            }

            return strEcu;
        }

        private void DtcReadCompleteTimeout(object sender, ElapsedEventArgs e)
        {
            // The read did not complete in time: the builder's completion flag is dropped and the
            // list is reported as it stands.
            TimerWait4ReplyStop();
            _dtcListBuilder.DataStatusComplete = false;
            _faultCodesCallBack.Invoke(_faultList);
        }

        private void TextReadCompleteTimeout(object sender, ElapsedEventArgs e)
        {
            // The text lookup timed out: the item keeps no text, _bAwaitingIdle is cleared so a
            // later Idle does not repeat the step, and the next item is processed at once.
            TimerWait4ReplyStop();

            _bAwaitingIdle = false;
            _faultProcessingCounter++;
            ProcessFaultData();
        }

        #region Event handlers
        private void _scanTool__scanToolCommandReceived(object obj, STCReceivedEventArgs e)
        {
            ScanToolSubCommand subCommand = e.Command.Command;
            switch (subCommand)
            {
                case ScanToolSubCommand.MsgStream:
                {
                    var payload = e.Command as STCMsgStream;
                    if (!payload.NoStreams)
                    {
                        // During playback, a stream message with Start false pauses playback,
                        // rebuilds the list from the collected data and processes it; with no
                        // data, playback resumes at once.
                        if (_bPlayingBackStream && !payload.Start)
                        {
                            _bPlayBackPaused = true;
                            _scanTool.PlayBackEnable(false);
                            _dtcListBuilder.SyncDataAndStatus();
                            _faultList.Clear();
                            _faultProcessingCounter = 0;

                            if (_dtcListBuilder.HasData)
                            {
                                ProcessFaultData();
                            }
                            else
                            {
                                _bPlayBackPaused = false;
                                _scanTool.PlayBackEnable(true);
                            }
                        }
                    }
                }
                    break;
                case ScanToolSubCommand.PendingTests:
                case ScanToolSubCommand.FaultDataBlock:
                case ScanToolSubCommand.FaultsActivePrevious:
                    {
                        // A build starts only on a DataComplete block and only outside playback;
                        // during playback the data waits for the stream message.
                        AddFaultInformation(e.Command.Payload as FaultDataBlock);

                        if (_dtcListBuilder.DataStatusComplete && !_bPlayingBackStream)
                        {
                            InitiateFaultListBuild();
                        }
                    }

                    break;
                case ScanToolSubCommand.LookUpDtc:
                    {
                        // The reply cancels the 4 s text timeout.
                        TimerWait4ReplyStop();

                        // The counter advances only when a fault exists at its position to receive
                        // the text.
                        if (_faultList.Count > _faultProcessingCounter)
                        {
                            var ltDTC = e.Command.Payload as LookupDtcResponse;

                            string[] parts = ParseFaultText(ltDTC.FaultText);

                            _faultList[_faultProcessingCounter].FaultText = parts[0];
                            _faultList[_faultProcessingCounter].StatusText = parts[1];

                            _faultProcessingCounter++;
                        }
                    }
                    break;
                case ScanToolSubCommand.DTCInfo:
                    {
                        var payload = e.Command.Payload as DTCInfo;
                        // End-of-list markers are not stored; the other records are kept for
                        // ProcessFaultData to attach by FaultCodeIndex.
                        if (!payload.EndOfList)
                        {
                            _dtcListBuilder.InfoAdd(payload);
                        }
                    }
                    break;
                case ScanToolSubCommand.Idle:
                    {
                        // Idle messages matter only after DtcReadComplete or a text request; the
                        // flag is cleared first, so one Idle drives one processing step.
                        if (_bAwaitingIdle)
                        {
                            _bAwaitingIdle = false;
                            ProcessFaultData();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
