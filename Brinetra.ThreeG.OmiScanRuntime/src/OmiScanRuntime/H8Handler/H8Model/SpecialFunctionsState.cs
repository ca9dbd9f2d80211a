/*
 * Lists special functions and, when one is selected, sends the chosen provider's menu entry
 * through the session. A completed ECU menu list returns the position to the ECU menu; other lists
 * go to the base handling. The constructor empties _omiScanList, and both properties read that
 * list to decide whether a function can start or back navigation is possible.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    [SupportedOperations(H8Operations.SpecialFunctionInitialise)]
    [SupportedOperations(H8Operations.SpecialFunctionItemSelected)]
    class SpecialFunctionsState : H8StateBase
    {
        /// <summary>
        /// A function can start only while _omiScanList is empty and at least one provider exists.
        /// Back navigation checks the same list the other way round.
        /// </summary>
        public override bool CanStartSpecialFunction { get { return _omiScanList.Count == 0 && _specialFunctionProviders.Count>0; } }

        public override bool SpecialFunctionCanNavigateBack { get { return _omiScanList.Count > 0; } }

        public SpecialFunctionsState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
            _omiScanList.Clear();
        }

        protected override void ExitState()
        {
        }

        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.SpecialFunctionInitialise:
                    H8Model.Instance.SignalModelStateChanged();
                    break;

                case H8Operations.SpecialFunctionItemSelected:
                    // The position is set before the key check, so a null key still marks the
                    // state as in a special function, and no select is sent.
                    H8CurrentPosition = H8Position.InSpecialFunction;
                    string sfKey = paramList[0] as string;

                    if (sfKey != null)
                    {
                        _omiScanSession.EcuMenuSelect(SpecialFunctionProviders[sfKey]);
                    }

                    break;
            }
        }

        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            if (IsEcuMenu(omiScanList))
            {
                _omiScanList.Clear();
                H8CurrentPosition = H8Position.AtEcuMenu;

                H8ModelObject.SignalModelStateChanged();
            }
            else
            {
                base.OmiScanListComplete(listType, omiScanList);
            }

            
        }
    }
}
