/*
 * Defines the vocabulary of the H8 screen model. H8Position names where a state currently is, and
 * H8Operations lists the requests that can be passed to a state. IH8State is the contract each
 * state implements: the screen calls MenuUp, PerformOperation, OmiScanListSelect and
 * DialogResponse, while list, dialog, live data, application mode and fault events are pushed into
 * the same state. IH8StateManager is a separate internal view that exposes capability flags and
 * one named method per feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// VehicleSelectionState uses only InVehicleSelectionMenu and AtEcuMenu. It switches between
    /// them each time a list completes.
    /// </summary>
    public enum H8Position
    {
        Initializing,
        Unwinding,
        InVehicleSelectionMenu,
        AtEcuMenu,
        InDTC,
        InLiveData,
        InEOBD,
        InActuators,
        InSpecialFunction,
        InSystemInfo,
        InDeviceInfo,
        InLogging,
        InReFlashManagment,
        InEndOfLineTests
    }

    /// <summary>
    /// A state declares which of these it handles with SupportedOperations attributes. Operations
    /// it does not handle fall through to a default case and do nothing.
    /// </summary>
    public enum H8Operations
    {
        None,
        VehicleSelectionInitialise,
        MenuJump,
        SetManufactureId,
        DTCInitialise,
        DtcsRead,
        DtcsClear,
        LiveDataInitialise,
        LiveDataStart,
        LiveDataStop,
        LiveDataSelect,
        LiveDataDeselect,
        EOBDInitialise,
        EOBDItemSelected,
        SpecialFunctionInitialise,
        SpecialFunctionItemSelected,
        ActuatorsInitialise,
        SystemInfoInitialise,
        SystemInfoItemSelected,
        DeviceInformationInitialise,
        LanguageSupport,
        SetLanguage,
        SetSerialNumber,
        ReadSerialNumber,
        SetSecurityKey,
        ReadSecurityKey,
        ReadHardwareType,
        ReadSWVersion,
        ReadVersionCommonCode,
        ReFlashManagerStateInitialise,
        ReadFlashBank,
        ReadRFIBLocation,
        ReadReFlashMemMapVersion,
        RFIBItemSelected,
        LogsUpload,
        EndOfLineTestsInitialised,
        EndOfLineTestItemSelected
    }
}

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    public interface IH8State
    {
        H8Model H8ModelObject { get; }
        /// <summary>
        /// Keyed by each item's Id string. VehicleSelectionState replaces the whole dictionary for
        /// every non-ECU list, and a duplicate id keeps the first item.
        /// </summary>
        Dictionary<String, OmiScanListItem> OmiScanList { get; }
        /// <summary>
        /// Maps menu text to menu id. When an ECU list repeats a text, only the first id is kept.
        /// </summary>
        Dictionary<String, ScanToolMenuId> EcuMenuItems { get; }
        List<H8LiveDataItem> AvailableLiveDataItems { get; }
        List<H8LiveDataItem> SelectedLiveDataItems { get; }

        /*************************************************
        *    Operations allowed for the H8 Screen        *
        *************************************************/

        void MenuUp();
        /// <summary>
        /// paramList is read by position and unboxed to the expected types, so callers must pass
        /// exactly what the operation needs. For example, MenuJump needs two ints (appId,
        /// endPoint), and SetManufactureId needs one int.
        /// </summary>
        void PerformOperation(H8Operations opp, params object[] paramList);
        void DialogResponse(OmiScanButton selection);
        /// <summary>
        /// Two overloads let a selection be made either by item text or by numeric id.
        /// </summary>
        void OmiScanListSelect(String item);
        void OmiScanListSelect(int itemId);

        /// <summary>
        /// VehicleSelectionState responds by signalling a model state change.
        /// </summary>
        void Initialized();
        void DialogRequest(OmiScanDialog dialog);

        void LiveDataListComplete(List<H8LiveDataItem> liveDataItems);
        void LiveDataRead(LiveDataReading reading);

        /**********************************
         * Events that drive the G-H8 states 
         * *******************************/

        /*********************************
		 * Menu List Events
		 * *******************************/
        void OmiScanListComplete(OmiScanListType listType, List<OmiScanListItem> omiScanList);

        /*********************************
		 * Application Mode Events
		 * *******************************/
        void H8AppModeChanged(OmiScanApplicationMode h8AppMode);


	    /*********************************
		 * Updating the faults for the Dtc State.
		 * *******************************/
        void DTCsRead(List<FaultType> DTCList);
    }

    //Interface for memeber access from the StateManager
	interface IH8StateManager		
	{	
		H8Model H8Model { get; }
        /// <summary>
        /// Write-only property: the manager pushes in the number of supported live data items and
        /// cannot read it back.
        /// </summary>
        int LiveDataItemsSupported { set; }

        /// <summary>
        /// Capability flags a caller can check before invoking the matching fault or live data
        /// action below.
        /// </summary>
        bool CanReadFaults { get; }
        bool CanClearFaults { get; }
        bool CanStartLiveData { get; }
        bool CanStopLiveData { get; }
        bool CanAddLiveDataItem { get; }
        bool CanRemoveLiveDataItem { get; }

        /// <summary>
        /// Unlike IH8State.OmiScanList, which is a dictionary, this exposes only the item strings
        /// as a list.
        /// </summary>
        List<String> OmiScanList { get; }
        List<H8LiveDataItem> AvailableLiveDataItems { get; }
        List<H8LiveDataItem> SelectedLiveDataItems { get; }
        OmiScanDialog Dialog { get; }

        //*************************************************
        // Known required features
        //*************************************************

        void MenuUpSelected();
        /// <summary>
        /// Returns a bool, whereas VehicleSelectionState's own MenuJump returns nothing.
        /// </summary>
        bool MenuJump(int appId, int endPoint);
        void SetManufactureId(int manufacturerId);
        void OmiScanListSelect(String itemText);

        void DialogOptionSelected(OmiScanButton item);

        void VehicleSelectionInitialise();
        /// <summary>
        /// The fault operations return an Error object instead of void, so a caller can inspect the
        /// result.
        /// </summary>
        Error FaultInitialise();
        Error ReadFaults();
        Error ClearFaults();

        void LiveDataInitialise();
        void LiveDataStart();
        void LiveDataStop();
        void LiveDataSelect(List<H8LiveDataItem> items);
        void LiveDataDeselect(List<H8LiveDataItem> items);

        void EOBDInitialise();
        void SpecialFunctionInitialise();
        void SystemInfoInitialise();
    };
}
