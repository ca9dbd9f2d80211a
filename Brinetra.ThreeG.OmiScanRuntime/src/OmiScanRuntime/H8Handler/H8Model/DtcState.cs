using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// This class handles the operations between H8 state changes
    /// related to Dtc's
    /// </summary>
    [SupportedOperations(H8Operations.DTCInitialise)]
    [SupportedOperations(H8Operations.DtcsRead)]
    [SupportedOperations(H8Operations.DtcsClear)]
    class DtcState : H8StateBase
    {

        /// <summary>
        /// property to determine the DTC read
        /// state
        /// </summary>
        public override bool CanReadDtcs
        {
            // Reading is blocked while the ECU options are locked during a read in progress.
            get
            { return _readDtcsAvailable && !_ecuMenuOptionsLocked; }
        }

        /// <summary>
        /// property to determine the dtc clear State
        /// </summary>
        public override bool CanClearDtcs
        {
            get
            { return _clearDtcsAvailable && !_ecuMenuOptionsLocked; }
        }

        private List<H8LiveDataItem> _liveItemsList = new List<H8LiveDataItem>();

        /// <summary>
        /// initializes a new instance of the <see cref="DtcState"/> class.
        /// </summary>
        /// <param name="h8Model">The h8 model.</param>
        /// <param name="session">The session.</param>
        /// <param name="state">The state.</param>
        public DtcState(H8Model h8Model, OmiScanSession session,  H8StateBase state)
            : base(h8Model, session, state)
        {
            // Position and copied state properties are set at construction so the new state
            // continues from the previous one.
            H8CurrentPosition = H8Position.InDTC;
            CopyStateProperties(state);
        }

        protected override void ExitState()
        {

        }

        /// <summary>
        /// Performs the operation.
        /// used to pass in parameters for the operation.
        /// </summary>
        /// <param name="opp">The opp.</param>
        /// <param name="paramList">The param list.</param>
        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.DTCInitialise:
                    // Live data collected for an earlier read is discarded on every entry and
                    // operation.
                    _liveItemsList.Clear();
                    H8Model.Instance.SignalModelStateChanged();
                    UnLockECUMenuOptions();
                    break;
                case H8Operations.DtcsRead:
                    _liveItemsList.Clear();
                    // Options stay locked until DTCsRead unlocks them when the fault list arrives.
                    LockECUMenuOptions();
                    // The fault list is emptied before the request so results from different reads
                    // do not mix.
                    FaultListBuilder.Instance.ClearDTCList();
                    _omiScanSession.EcuMenuSelect(new ScanToolMenuId(Convert.ToInt32(H8_MENU_LEVELS.MENU_ECU),
                        Convert.ToInt32(ECUOptionDTCRead())));
                    break;
                // Erase does not lock the options, unlike read.
                case H8Operations.DtcsClear:
                    _liveItemsList.Clear();
                    FaultListBuilder.Instance.ClearDTCList();
                    _omiScanSession.EcuMenuSelect(new ScanToolMenuId(Convert.ToInt32(H8_MENU_LEVELS.MENU_ECU), 
                        Convert.ToInt32(H8_ECU_OPTIONS.DTC_ERASE)));
                    break;
            }
        }

        /// <summary>
        /// Lists the of options for read dtcs.
        /// </summary>
        /// <returns></returns>
        private H8_ECU_OPTIONS ECUOptionDTCRead()
        {
            // DTC_READ is the default; if the providers list a read-all option, the last one found
            // wins.
            H8_ECU_OPTIONS option = H8_ECU_OPTIONS.DTC_READ;
            foreach (H8_ECU_OPTIONS item in _DTCInfoProviders)
            {
                if (item == H8_ECU_OPTIONS.DTC_READ_ALL ||
                    item == H8_ECU_OPTIONS.EOBD_READ_ALL)
                    option = item;
            }
            return option;
        }

        /// <summary>
        /// OmiScanLists the complete.
        /// </summary>
        /// <param name="listType">Type of the list.</param>
        /// <param name="omiScanList">The omi scan list.</param>
        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            // A return to the ECU menu is taken as the end of the read, so the fault list builder
            // is told it is complete.
            if (IsEcuMenu(omiScanList))
            {
                FaultListBuilder.Instance.DtcReadComplete();
            }
        }

        /// <summary>
        /// LiveDatas the list complete.
        /// </summary>
        /// <param name="liveDataItems">The live data items.</param>
        public override void LiveDataListComplete(List<H8LiveDataItem> liveDataItems)
        {
            // The list is replaced rather than copied, so later readings update the items the
            // caller passed in.
            _liveItemsList = liveDataItems;
        }

        /// <summary>
        /// LiveDatas the read.
        /// </summary>
        /// <param name="reading">The reading.</param>
        public override void LiveDataRead(LiveDataReading reading)
        {
            // A reading at index 0 with an empty value is ignored.
            if ((reading.Index == 0) && (reading.Value == String.Empty))
            {
                return;
            }
            else
            {
                // A reading updates every item on the same LCD line, not just the first.
                foreach (H8LiveDataItem item in _liveItemsList)
                {
                    if (item.LCDLineIdx == reading.Index)
                        item.Reading = reading;
                }
            }
        }

        /// <summary>
        /// DTCs the read.
        /// </summary>
        /// <param name="DTCList">The DTC list.</param>
        public override void DTCsRead(List<FaultType> DTCList)
        {
            // Unlocks before signalling so listeners see the read and clear options enabled again.
            UnLockECUMenuOptions();
            H8ModelObject.SignalDtcListReceived(DTCList);
            // Freeze data is logged only when at least one fault was returned; null or empty lists
            // log nothing.
            if (DTCList != null && DTCList.Count > 0)
            {
                LogCommon log = new LogCommon();
                log.LogFreeze(Log, DTCList, _liveItemsList);
            }
        }
    }
}
