/*
 * Sets up the H8 model's starting state: construction marks the position as initializing, turns
 * off every DTC, actuator, RFIB and menu-lock flag, empties both live-item collections and selects
 * data-source mode. A completed list replaces the stored list, keyed by item Id.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    internal class InitialState : H8StateBase
    {
        public InitialState(H8Model h8Model, OmiScanSession omiScanSession)
            : base(h8Model, omiScanSession)
        {
            H8CurrentPosition = H8Position.Initializing;

            _readDtcsAvailable = false;
            _clearDtcsAvailable = false;
            _actuatorsAvailable = false;
            _ecuMenuOptionsLocked = false;
            _readRFIBAvalible = false;
            _availableLiveItems.Clear();
            _selectedLiveItems.Clear();
            _h8AppMode = OmiScanApplicationMode.DataSourceMode;
        }

        protected override void ExitState()
        {
        }

        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            base.PerformOperation(opp);
        }

        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            // Clearing first keeps only the latest list, so items from an earlier list never
            // linger.
            _omiScanList.Clear();
            foreach (OmiScanListItem listItem in omiScanList)
            {
                _omiScanList.Add(listItem.Id, listItem);
            }
            // The list type is stored together with the items it describes.
            _listType = listType;
        }
    }
}
