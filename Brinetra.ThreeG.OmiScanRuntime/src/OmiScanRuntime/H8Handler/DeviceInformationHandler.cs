/*
 * One shared instance listens to scan tool commands and turns device replies into calls on a
 * single callback, each carrying a DeviceInfoType tag and a payload. Subscribe attaches to a
 * ScanToolComms command event and keeps the tool so that replies can be sent back on it.
 * SetCallBack must be called before any handled command arrives, because the callback is invoked
 * directly. MonitorIdle and ManufactureId can only be written from outside, and they decide how
 * Idle and manufacturers-ID requests are answered.
 */
using System;

using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    internal class DeviceInformationHandler : ICommunications, IScanMSGBuilder
    {
        private ScanToolComms _scanTool;
        private DeviceInformationDelegate _callBack;
        private bool _monitorIdle;
        private int _manufactureId;
        private bool _isManufactureIdSet;

        /// <summary>
        /// Arms a one-shot flag: the next Idle command reports IdleRead once and then clears it.
        /// </summary>
        public bool MonitorIdle
        {
            private get { return _monitorIdle; }
            set { _monitorIdle = value; }
        }

        /// <summary>
        /// Setting the ID also marks it as set, and nothing clears that mark. Until it is set,
        /// manufacturers-ID requests get no reply.
        /// </summary>
        public int ManufactureId
        {
            private get
            {
                return _manufactureId;
            }
            set
            {
                _isManufactureIdSet = true;
                _manufactureId = value;
            }
        }
        #region ICommunications Members

        /// <summary>
        /// Created once by the static constructor; the private constructor keeps other code from
        /// making more instances.
        /// </summary>
        private static readonly DeviceInformationHandler _instance;
        
        static DeviceInformationHandler()
        {
            _instance = new DeviceInformationHandler();
        }

        private DeviceInformationHandler()
        {

        }
        public static DeviceInformationHandler Instance
        {
            get
            {
                return _instance;
            }
        }
        public void Reset()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The tool is kept for SendCommand replies. A second Subscribe replaces it, and
        /// Unsubscribe detaches only from the tool that was kept.
        /// </summary>
        public void Subscribe(ScanToolComms scanTool)
        {
            _scanTool = scanTool;
            _scanTool._scanToolCommandReceived += _scanTool__scanToolCommandReceived;
        }

        /// <summary>
        /// Does nothing if Subscribe was never called, and leaves the stored tool in place.
        /// </summary>
        public void Unsubscribe()
        {
            if (_scanTool != null)
            {
                _scanTool._scanToolCommandReceived -= _scanTool__scanToolCommandReceived;
            }
        }

        public void StreamingPlayback(Boolean bPlayingBackStream)
        {

        }
        #endregion

        public void SetCallBack(DeviceInformationDelegate callBack)
        {
            _callBack = callBack;
        }

        /// <summary>
        /// Dispatches on the sub-command; sub-commands without a case are ignored. The `as` casts
        /// give null when a payload has a different type.
        /// </summary>
        private void _scanTool__scanToolCommandReceived(Object obj, STCReceivedEventArgs e)
        {
            ScanToolSubCommand subCommand = e.Command.Command;

            switch (subCommand)
            {
                case ScanToolSubCommand.SerialNumber:
                    var strInfo = e.Command.Payload as String;
                    _callBack(DeviceInfoType.SerialNumber, strInfo);
                    break;
                case ScanToolSubCommand.IicGetKey:
                    var strKey = e.Command.Payload as String;
                    _callBack(DeviceInfoType.SecurityKey, strKey);
                    break;

                case ScanToolSubCommand.SoftwareVersionData:
                    var versionData = e.Command.Payload as SoftwareVersionData;
                    // Only these two descriptions are reported, and as the same AppVersionNumber
                    // kind that CommonCodeVersion uses; other version records are dropped.
                    if (versionData.Description == "Data Bank" || versionData.Description == "Data Bank VCI")
                    {
                        _callBack(DeviceInfoType.AppVersionNumber, versionData.VersionNum);
                    }
                    break;

                case ScanToolSubCommand.CommonCodeVersion:
                    _callBack(DeviceInfoType.AppVersionNumber, e.Command.Payload.ToString());
                    break;

                case ScanToolSubCommand.LanguageSupportResponse:
                    _callBack(DeviceInfoType.LanguageSupport, e.Command.Payload);
                    break;

                case ScanToolSubCommand.Idle:
                    // The flag is cleared before the callback, so a second Idle is ignored until
                    // MonitorIdle is set true again.
                    if (_monitorIdle)
                    {
                        _monitorIdle = false;
                        // Call back to acknowledge we received the idle message
                        _callBack(DeviceInfoType.IdleRead, null);
                    }
                    break;

                case ScanToolSubCommand.ManufacturersIdMessage:
                    if (_isManufactureIdSet)
                    {
                        // Answers the request by sending the stored ID back through the same scan
                        // tool.
                        var scanMsg = new STCManufacturersIdMessage { Payload = new ManufacturersId((int)ManufactureId, 0x0) };
                        _scanTool.SendCommand(scanMsg);
                    }
                    break;

                case ScanToolSubCommand.SupportedBaudRate:
                    // Callback to acknowledge we received the baud rate response
                    _callBack(DeviceInfoType.BaudRateChanged, null);
                    break;

                case ScanToolSubCommand.RequestSecurityAccess:
                    RequestSecurityAccessResponse msg = e.Command.Payload as RequestSecurityAccessResponse;
                    _callBack(DeviceInfoType.SecuritySeedReceived, msg.Seed);
                    break;

                case ScanToolSubCommand.ActivateUnit:
                    var sta = e.Command.Payload as ActivateUnitResponse;
                    _callBack(DeviceInfoType.ActivateUnitResponse, sta.Status);
                    break;

                case ScanToolSubCommand.ReadFlashBank:
                    var flashBank = e.Command.Payload as ReadFlashInformationBlock;
                    _callBack(DeviceInfoType.FlashBank, flashBank);
                    break;

                case ScanToolSubCommand.ReadRFIBLocation:
                    // An unboxing cast: the payload must be a boxed int, or InvalidCastException
                    // is thrown.
                    int rfibLoc = (int)e.Command.Payload;
                    _callBack(DeviceInfoType.RFIBLocation, rfibLoc);
                    break;


                case ScanToolSubCommand.ReFlashMemMapVersion:
                    int memMapVersion = (int)e.Command.Payload;
                    _callBack(DeviceInfoType.ReFlashMemMapVersion, memMapVersion);
                    break;

                case ScanToolSubCommand.HardwareType:
                    var hardwareInfo = e.Command.Payload as HardwareInfo;
                    _callBack(DeviceInfoType.HardwareType, hardwareInfo);
                    break;
            }
        }
    }
}
