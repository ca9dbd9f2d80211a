/*
 * The state for browsing vehicle selection menus until an ECU menu arrives. Each completed list
 * decides the position. An ECU menu rebuilds the map from menu text to id and signals that an ECU
 * was selected. Any other list replaces the item dictionary and signals deselection if an ECU was
 * active. The screen drives the state through MenuUp, OmiScanListSelect and PerformOperation;
 * these keep _selectionPath in step and forward jumps and manufacturer ids to the session. Every
 * completed list ends by signalling a model state change and setting _menuChangedEvent.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// These three attributes match the three cases PerformOperation handles.
    /// </summary>
    [SupportedOperations(H8Operations.VehicleSelectionInitialise)]
    [SupportedOperations(H8Operations.MenuJump)]
    [SupportedOperations(H8Operations.SetManufactureId)]
    class VehicleSelectionState : H8StateBase
    {
        #region Constructor
        /// <summary>
        /// Starts at the ECU menu when the base constructor leaves _ecuMenuItems non-empty, and at
        /// the selection menu otherwise.
        /// </summary>
        public VehicleSelectionState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
            //if we have ECU items then we must be inited in the ECU lsit.
            H8CurrentPosition = _ecuMenuItems.Count > 0 ? H8Position.AtEcuMenu : H8Position.InVehicleSelectionMenu;
        }
        #endregion

        #region Properties
        #region Actions for h8Model
        /// <summary>
        /// Going forward and jumping are both allowed only while the state is not at the ECU menu.
        /// </summary>
        public override bool VehicleMenuCanGoForward
        {
            [DebuggerStepThrough]
            get { return (H8CurrentPosition != H8Position.AtEcuMenu); }
        }

        /// <summary>
        /// Going back is allowed below the top level. It is also always allowed at the ECU menu,
        /// even when AtTopLevelMenu is true.
        /// </summary>
        public override bool VehicleMenuCanGoBack
        {
            [DebuggerStepThrough]
            get { return !AtTopLevelMenu || (H8CurrentPosition == H8Position.AtEcuMenu); }
        }

        public override bool VehicleMenuCanReset
        {
            [DebuggerStepThrough]
            get { return true; }
        }

        public override bool VehicleMenuCanJump
        {
            [DebuggerStepThrough]
            get { return (H8CurrentPosition != H8Position.AtEcuMenu); }
        }

        //Used by the Eobd State to Jump back to the toplevel
        public override bool CanReturnToTopLevelMenu
        {
            get { return H8CurrentPosition != H8Position.AtEcuMenu; }
        }

        #endregion
        #endregion

        #region Functions
        /// <summary>
        /// Does nothing unless AtTopLevelMenu is true, and it reports no error when the jump is
        /// skipped.
        /// </summary>
        void MenuJump(int appId, int endPoint)
        {
            if (AtTopLevelMenu)
            {
                _omiScanSession.MenuJump(appId, endPoint);
            }
        }

        void SetManufactureId(int manufactureId)
        {
            _omiScanSession.ManufactureIdMessage(manufactureId);
        }
        #region Common State Implementation

        /// <summary>
        /// Leaving this state performs no cleanup.
        /// </summary>
        protected override void ExitState()
        {

        }

        /// <summary>
        /// Drops the last recorded selection and then lets the base class move up. With an empty
        /// path, only the base call runs.
        /// </summary>
        public override void MenuUp()
        {
            if (_selectionPath.Count > 0)
            {
                _selectionPath.RemoveAt(_selectionPath.Count - 1);
            }
            base.MenuUp();
        }

        public override void OmiScanListSelect(string item)
        {
            // Pairs with MenuUp: each selection appends one entry and each MenuUp removes one, so
            // the path length follows menu depth.
            _selectionPath.Add(item);
            base.OmiScanListSelect(item);
        }

        public override void Initialized()
        {
            H8ModelObject.SignalModelStateChanged();

        }

        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.VehicleSelectionInitialise:
                    H8Model.Instance.SignalModelStateChanged();
                    break;
                case H8Operations.MenuJump:
                    // Arguments are unboxed by position: paramList[0] is appId and paramList[1] is
                    // endPoint. A missing or non-int argument throws.
                    MenuJump((int)paramList[0], (int)paramList[1]);
                    break;
                case H8Operations.SetManufactureId:
                    SetManufactureId((int)paramList[0]);
                    break;
                default:
                    break;
            }
        }

        public override void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList)
        {
            // The branch is chosen by IsEcuMenu from the list contents, not from listType.
            if (IsEcuMenu(omiScanList))
            {
                // Only a move from the selection menu rebuilds the ECU items and signals
                // selection. A repeated ECU list while already at the ECU menu just keeps the
                // position.
                if (H8CurrentPosition == H8Position.InVehicleSelectionMenu)
                {
                    //with a new ECU List we need to rebuild the items.
                    _ecuMenuItems.Clear();
                    H8CurrentPosition = H8Position.AtEcuMenu;
                    foreach (var item in omiScanList)
                    {
                        // Every item in an ECU list must carry a ScanToolMenuItem as its Value,
                        // because the cast result is used without a null check.
                        ScanToolMenuItem menuItem = item.Value as ScanToolMenuItem;
                        // Duplicate menu texts keep the first id. For example, two entries with
                        // the text "Engine" map to the first entry's MenuId.
                        if (!_ecuMenuItems.ContainsKey(menuItem.MenuText))
                        {
                            _ecuMenuItems.Add(menuItem.MenuText, menuItem.MenuId);
                        }
                    }
                    // Supported actions are enabled only on entering the ECU menu and are cleared
                    // in the other branch when leaving it.
                    SetSupportedActions();
                    H8ModelObject.SignalEcuSelected();
                }
                else
                    H8CurrentPosition = H8Position.AtEcuMenu;
            }
            else
            {
                // When the state leaves the ECU menu, actions are cleared and deselection is
                // signalled before the position changes.
                if (H8CurrentPosition == H8Position.AtEcuMenu)
                {
                    ClearSupportedActions();
                    H8ModelObject.SignalEcuDeselected();
                }
                H8CurrentPosition = H8Position.InVehicleSelectionMenu;
                // The dictionary is rebuilt from the new list alone, so items from an earlier list
                // do not remain.
                _omiScanList.Clear();
                foreach (var item in omiScanList)
                {
                    if (!(_omiScanList.ContainsKey(item.Id)))
                        _omiScanList.Add(item.Id, item);
                }
                // The list type is stored only for non-ECU lists.
                _listType = listType;
                H8ModelObject.SignalListRecieved();
            }
            // Both branches end here: listeners get a state change, and then _menuChangedEvent is
            // set.
            H8ModelObject.SignalModelStateChanged();
            _menuChangedEvent.Set();
        }

        /// <summary>
        /// Routes device information by type. deviceInfo is cast with as string, so a non-string
        /// value arrives as null, and any type other than these three is ignored.
        /// </summary>
        public override void OmiscanDeviceInformation(DeviceInfoType deviceInfoType, object deviceInfo)
        {
            switch (deviceInfoType)
            {
                case DeviceInfoType.AppVersionNumber:
                    H8ModelObject.SignalVersionReceived(deviceInfo as string);
                    break;
                case DeviceInfoType.SerialNumber:
                    H8ModelObject.SignalSerialReceived(deviceInfo as string);
                    break;
                case DeviceInfoType.SecurityKey:
                    H8ModelObject.SignalSecurityKeyReceived(deviceInfo as string);
                    break;
            }
        }

        #endregion
        #endregion
    }
}
