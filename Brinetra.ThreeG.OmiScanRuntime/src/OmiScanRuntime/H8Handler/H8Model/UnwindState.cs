/*
 * Walks the device menu upward, one MenuUp per completed list, until it reaches the depth
 * requested at construction. Each list is stored in _omiScanList and checked. For EcuMenu depth
 * the walk stops at the ECU menu. For TopLevelMenu depth it continues past the ECU menu, clearing
 * supported actions on the way, until AtTopLevelMenu holds. IsUnwound becomes true at the target.
 * Dialogs other than Close are answered with MenuUp so the walk keeps going.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    class UnwindState : H8StateBase
    {
        public UnwindDepth Depth { get; private set; }

        public bool IsUnwound { get; private set; }

        public UnwindState(H8Model h8Model, OmiScanSession session, H8StateBase state, UnwindDepth depth)
            : base(h8Model, session, state)
        {
            Depth = depth;
            IsUnwound = false;
            H8CurrentPosition = H8Position.Unwinding;
        }

        protected override void ExitState()
        {
        }

        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            _omiScanList.Clear();
            foreach (OmiScanListItem item in omiScanList)
            {
                // For duplicate ids the first item is kept, since Add would throw on a repeated
                // key.
                if (!_omiScanList.ContainsKey(item.Id))
                {
                    _omiScanList.Add(item.Id, item);
                }
            }

            _listType = listType;

            if (Depth == UnwindDepth.EcuMenu)
            {
                // If the top level is reached before any ECU menu, the target becomes TopLevelMenu
                // and the walk ends there.
                if (!AtTopLevelMenu)
                {
                    if (IsEcuMenu(omiScanList))
                    {
                        IsUnwound = true;
                    }
                    else
                    {
                        _omiScanSession.MenuUp();
                    }
                }
                else
                {
                    Depth = UnwindDepth.TopLevelMenu;
                    IsUnwound = true;
                }
            }
            else if (Depth == UnwindDepth.TopLevelMenu)
            {
                if (!IsEcuMenu(omiScanList))
                {
                    // Actions are cleared and deselection is signalled only once, on the first
                    // non-ECU list after the ECU menu, because the position then changes to
                    // InVehicleSelectionMenu.
                    if (H8CurrentPosition == H8Position.AtEcuMenu)
                    {
                        ClearSupportedActions();
                        H8ModelObject.SignalEcuDeselected();
                    }

                    H8CurrentPosition = H8Position.InVehicleSelectionMenu;

                    if (!AtTopLevelMenu)
                    {
                        _omiScanSession.MenuUp();
                    }
                    else
                    {
                        IsUnwound = true;
                        H8ModelObject.SignalUnwoundToTopLevelMenu();
                    }
                }
                else
                {
                    // At the ECU menu the position is recorded and the walk keeps going up.
                    H8CurrentPosition = H8Position.AtEcuMenu;
                    _omiScanSession.MenuUp();
                }
            }
            else
            {
                // Any depth other than the two handled above throws.
                throw new Exception("Un handled Unwind depth specified");
            }
        }

        public override void DialogRequest(OmiScanDialog dialog)
        {
           if (dialog.Type != DialogType.Close)
           {
               _omiScanSession.MenuUp();
           }
       }
    }
}
