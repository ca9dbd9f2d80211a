using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// This contains the EobService
    /// </summary>
    [SupportedOperations(H8Operations.EOBDInitialise)]
    [SupportedOperations(H8Operations.EOBDItemSelected)]
    internal class EobdState : H8StateBase
    {
        private List<H8LiveDataItem> _liveItemsList = new List<H8LiveDataItem>();

        public EobdState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
            H8CurrentPosition = H8Position.InEOBD;
            // Scan lists from the previous state are cleared so EOBD starts with none held.
            _omiScanList.Clear();
            
        }
        /// <summary>
        /// OmiScan can only start EOBD within the Eobd menu
        /// </summary>
        public override bool CanStartEOBD
        {
            // EOBD can start only when no scan lists are held and at least one EOBD provider
            // exists.
            get { return _omiScanList.Count == 0 && _eobdProviders.Count > 0; }
        }

        /// <summary>
        /// Override this method to give correct control over the Esc button
        /// </summary>
        public override bool EOBDCanNavigateBack
        {
            get
            {
                // Esc navigates back only while a scan list is held.
                return (_omiScanList.Count > 0);
            }
        }

        protected override void ExitState()
        {
           
        }

        #region PerformOperation

        /// <summary>
        /// Call this method to perform an operation in this state.
        /// </summary>
        /// <param name="opp"></param>
        /// <param name="paramList"></param>
        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.EOBDInitialise:
                    H8Model.Instance.SignalModelStateChanged();
                    return;
                case H8Operations.EOBDItemSelected:
                    //Select the menu item the user has chosen
                    if (paramList[0] is string)
                    {
                        // The string is used as a key into EOBDProviders; non-string selections
                        // are ignored.
                        _omiScanSession.EcuMenuSelect(EOBDProviders[(string)paramList[0]]);
                    }
                    return;
            }
        }

        #endregion

        #region OmiScan Response Methods

        /// <summary>
        /// - Remove the containing  List from the list of scan lists as this is the information entered by the scanner 
        ///- The model object will not signal an event and so an intermediate event must be sent here.
        /// </summary>
        /// <param name="listType"></param>
        /// <param name="omiScanList"></param>
        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            // An ECU menu list clears the held scan lists and completes the DTC read here, without
            // reaching the base handler.
            if (IsEcuMenu(omiScanList))
            {
                _omiScanList.Clear();
                FaultListBuilder.Instance.DtcReadComplete();
                H8ModelObject.SignalModelStateChanged();
                return;
            }

            base.OmiScanListComplete(listType, omiScanList);
        }

        /// <summary>
        /// Called by the runtime when the Payload list is complete
        /// </summary>
        /// <param name="liveDataItems">A collection of payload information</param>
        public override void LiveDataListComplete(List<H8LiveDataItem> liveDataItems)
        {
            // The list is replaced, not merged, so readings only reach items from the most recent
            // live data list.
            _liveItemsList = liveDataItems;
        }

        /// <summary>
        /// This method is called by the OmiScan runtime when a live data reading is returned.
        /// </summary>
        /// <param name="reading">The unprocessed reading information</param>
        public override void LiveDataRead(LiveDataReading reading)
        {
            // A reading at index 0 with an empty value is dropped, so it never overwrites the
            // stored reading of a line 0 item.
            if (reading.Index == 0 && reading.Value == string.Empty)
            {
                return;
            }
            // Every item sharing the reading's LCD line index gets the same reading; a reading
            // with no matching line is ignored.
            foreach (H8LiveDataItem item in _liveItemsList)
            {
                if (item.LCDLineIdx == reading.Index)
                {
                    item.Reading = reading;
                }
            }
        }


        /// <summary>
        /// Method is called when a list of DTCs is returned by the runtime
        /// </summary>
        /// <param name="DTCList">Collection of FaultType objects</param>
        public override void DTCsRead(List<FaultType> DTCList)
        {
            // A null or empty list raises no event and logs nothing.
            if (DTCList != null)
            {
                if (DTCList.Count > 0)
                {
                    //This is a freeze-frame set of data
                    if (DTCList[0].FaultInfo.HasFrameNumber)
                    {
                        // The model is signalled before the freeze-frame data is logged.
                        H8ModelObject.SignalFreezeFrameReceived(DTCList, _liveItemsList);

                        LogCommon logValues = new LogCommon();
                        logValues.LogFreeze(Log, DTCList, _liveItemsList);
                    }
                    else
                    {
                        H8ModelObject.SignalDtcListReceived(DTCList);

                    }
                }
            }
        }


        #endregion
    }
}
