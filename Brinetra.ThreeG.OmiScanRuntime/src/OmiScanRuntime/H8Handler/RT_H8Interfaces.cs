/*
 * Delegate signatures for the H8 handler's callbacks. They cover initialisation, received
 * commands, completed lists, live data lists and readings, supported item counts, dialogs,
 * application mode, fault codes and text, custom logs, message streams and device information.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public delegate void InitializedDelegate();
    public delegate void MessageRecievedDelegate(IScanToolCommand cmd);
	/// <summary>
	/// Has the same signature as IH8State.OmiScanListComplete, so a state's method can be attached
	/// directly.
	/// </summary>
	public delegate void ListCompleteDelegate(OmiScanListType type, List<OmiScanListItem> omiScanList );
	public delegate void LiveDataListDelegate(List<H8LiveDataItem> liveDataList );
	public delegate void LiveDataDelegate(LiveDataReading liveData);
	public delegate void LiveDataItemsSupportedDelegate(int NoOfItems);
    public delegate void DialogCallBackDelegate(OmiScanDialog dialog);
	public delegate void OmiScanApplicationModeDelegate(OmiScanApplicationMode mode);
	/// <summary>
	/// Takes the same list of FaultType as IH8State.DTCsRead.
	/// </summary>
	public delegate void FaultCodesCallBack(List<FaultType> dtcList);
	public delegate void FaultTextCallBack(String faultText);
    public delegate void LogCustomDelegate(List<byte> log);
	public delegate void MSGStreamDelegate(MSGStreamEventArgs MSGStream);
    /// <summary>
    /// Has the same signature as the OmiscanDeviceInformation override in VehicleSelectionState.
    /// The info object is untyped, so receivers cast it according to deviceInfoType.
    /// </summary>
    public delegate void DeviceInformationDelegate(DeviceInfoType deviceInfoType, object info);
}

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    /// <summary>
    /// Has the same signature as FaultCodesCallBack but is declared in the H8Model namespace.
    /// </summary>
    public delegate void FaultCodesReadDelegate(List<FaultType> faultList);
}
