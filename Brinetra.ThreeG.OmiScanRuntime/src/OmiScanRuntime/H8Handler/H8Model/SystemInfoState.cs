/*
 * Selects system information providers by key and sends their menu entry through the session. A
 * completed ECU menu list clears _omiScanList and notifies; other lists go to the base handling.
 * Unlike the other states here, the constructor also calls CopyStateProperties with the previous
 * state.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    [SupportedOperations(H8Operations.SystemInfoInitialise)]
    [SupportedOperations(H8Operations.SystemInfoItemSelected)]
    class SystemInfoState : H8StateBase
    {
        public SystemInfoState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
            CopyStateProperties(state);
        }

        protected override void ExitState()
        {
        }

        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.SystemInfoInitialise:
                    H8Model.Instance.SignalModelStateChanged();
                    break;

                case H8Operations.SystemInfoItemSelected:
                    // The position becomes InSystemInfo even when the key is null or not a string;
                    // in that case no select is sent.
                    H8CurrentPosition = H8Position.InSystemInfo;
                    string sfKey = paramList[0] as string;

                    if (sfKey != null)
                    {
                        _omiScanSession.EcuMenuSelect(SystemInfoProviders[sfKey]);
                    }
                    break;
            }
        }

        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            if (IsEcuMenu(omiScanList))
            {
                _omiScanList.Clear();
                H8ModelObject.SignalModelStateChanged();
            }
            else
            {
                base.OmiScanListComplete(listType, omiScanList);
            }
        }
    }
}
