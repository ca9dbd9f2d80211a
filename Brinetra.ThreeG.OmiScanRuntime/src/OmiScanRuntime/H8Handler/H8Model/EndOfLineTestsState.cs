using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// This class handles statechanges on the h8 state machine
    /// </summary>
    [SupportedOperations(H8Operations.EndOfLineTestsInitialised)]
    [SupportedOperations(H8Operations.EndOfLineTestItemSelected)]
    class EndOfLineTestsState : H8StateBase
    {
        /// <summary>
        /// initializes a new instance of the <see cref="EndOfLineTestsState"/> class.
        /// </summary>
        /// <param name="h8Model">The h8 model.</param>
        /// <param name="session">The session.</param>
        /// <param name="state">The state.</param>
        public EndOfLineTestsState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
            // An empty list marks this state as sitting at its own start point, which
            // CanStartEndOfLineTests relies on.
            _omiScanList.Clear();
        }

        /// <summary>
        /// Gets a value indicating whether [can start end of line tests].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [can start end of line tests]; otherwise, <c>false</c>.
        /// </value>
        public override bool CanStartEndOfLineTests
        {
            // Starting is allowed only while no tool list is shown and at least one provider
            // exists.
            get { return _omiScanList.Count == 0 && _endOfLineProviders.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether [can naviagate back].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [can naviagate back]; otherwise, <c>false</c>.
        /// </value>
        public override bool EndOfLineTestsCanNaviagateBack
        {
            // A non-empty list means the tool is inside a test menu, so back navigation is
            // possible.
            get { return _omiScanList.Count > 0; }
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
                case H8Operations.EndOfLineTestsInitialised:
                    H8Model.Instance.SignalModelStateChanged();
                    break;
                case H8Operations.EndOfLineTestItemSelected:
                    {
                        // Position is set before the lookup, so it changes even when the parameter
                        // is not a string.
                        H8CurrentPosition = H8Position.InEndOfLineTests;
                        // A non-string or missing first parameter sends no selection; an unknown
                        // key throws from the provider lookup.
                        String val = paramList[0] as String;
                        if (val != null)
                            _omiScanSession.EcuMenuSelect(EndOfLineTestProviders[val]);
                    }
                    break;
            }
        }

        /// <summary>
        /// OmiScanLists the complete.
        /// </summary>
        /// <param name="listType">Type of the list.</param>
        /// <param name="omiScanList">The omi scan list.</param>
        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            // Returning to the ECU menu clears the list so CanStartEndOfLineTests becomes true
            // again.
            if (IsEcuMenu(omiScanList))
            {
                _omiScanList.Clear();
                H8CurrentPosition = H8Position.AtEcuMenu;
                H8ModelObject.SignalModelStateChanged();
                return;
            }
            base.OmiScanListComplete(listType, omiScanList);
        }
    }
}
