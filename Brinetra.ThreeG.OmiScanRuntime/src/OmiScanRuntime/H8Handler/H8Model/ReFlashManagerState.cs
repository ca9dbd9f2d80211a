/*
 * Drives reflash management. Flash bank, RFIB location and memory map version reads go to the
 * session, and their replies are forwarded to model signals. Selecting an RFIB item starts idle
 * monitoring and selects that provider's menu entry. When an IdleRead reply then arrives,
 * monitoring stops and the model is told the RFIB application is active. Leaving the state clears
 * the ECU menu items and signals that the ECU is deselected.
 */
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    [SupportedOperations(H8Operations.ReFlashManagerStateInitialise)]
    [SupportedOperations(H8Operations.ReadFlashBank)]
    [SupportedOperations(H8Operations.ReadRFIBLocation)]
    [SupportedOperations(H8Operations.ReadReFlashMemMapVersion)]
    [SupportedOperations(H8Operations.RFIBItemSelected)]
    class ReFlashManagerState : H8StateBase
    {
        /// <summary>
        /// Available only with at least one RFIB provider and while ECU menu options are unlocked.
        /// </summary>
        public override bool CanDoReFlashManagment { get { return RFIBProviders.Count > 0 && !_ecuMenuOptionsLocked; } }

        public ReadFlashInformationBlock RFIBBlock { get; private set; }

        int m_AddressBase;        
        ReadFlashInformationBlock m_RFIB;

        public ReFlashManagerState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
        }

        protected override void ExitState()
        {
            _ecuMenuItems.Clear();
            H8Model.Instance.SignalEcuDeselected();
        }

        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.ReFlashManagerStateInitialise:
                    H8CurrentPosition = H8Position.InReFlashManagment;
                    H8Model.Instance.SignalModelStateChanged();
                    break;

                case H8Operations.ReadFlashBank:
                    // Expects three boxed ints in paramList, passed to ReadFlashBank in the same
                    // order. Any other boxed type fails the cast.
                    _omiScanSession.ReadFlashBank((int)paramList[0], (int)paramList[1], (int)paramList[2]);                    
                    break;

                case H8Operations.ReadRFIBLocation:
                    _omiScanSession.ReadRFIBLocation();
                    break;

                case H8Operations.ReadReFlashMemMapVersion:
                    _omiScanSession.ReadReFlashMemoryMapVersion();
                    break;

                case H8Operations.RFIBItemSelected:
                    string rfibKey = paramList[0] as string;

                    // Monitoring starts before the menu select, so the IdleRead reply handled in
                    // OmiscanDeviceInformation can stop it and signal the RFIB app as active. It
                    // starts even when the key turns out to be null.
                    _omiScanSession.DeviceInformationMonitorIdle();

                    // A null or non-string key skips the select.
                    if (rfibKey != null)
                    {
                        _omiScanSession.EcuMenuSelect(RFIBProviders[rfibKey]);
                    }

                    break;
            }
        }

        public override void OmiscanDeviceInformation(DeviceInfoType deviceInfoType, object deviceInfo)
        {
            switch (deviceInfoType)
            {
                case DeviceInfoType.ReFlashMemMapVersion:
                    // Each payload is type-checked before signalling, so a value of the wrong type
                    // is dropped without a signal.
                    if (deviceInfo is int)
                        H8ModelObject.SignalReFlashMemMapVersionReceived((int)deviceInfo);
                    break;

                case DeviceInfoType.RFIBLocation:
                    if (deviceInfo is int)
                        H8ModelObject.SignalRFIBLocationReceived((int)deviceInfo);
                    break;

                case DeviceInfoType.FlashBank:
                    if (deviceInfo is ReadFlashInformationBlock)
                        H8ModelObject.SignalFlashBankReceived(deviceInfo as ReadFlashInformationBlock);
                    break;

                case DeviceInfoType.IdleRead:

                    _omiScanSession.DeviceInformationStopMonitorIdle();
                    H8ModelObject.SignalRFIBAppActive();
                    break;

                case DeviceInfoType.BaudRateChanged:
                case DeviceInfoType.SecuritySeedReceived:
                case DeviceInfoType.ActivateUnitResponse:
                    break;
            }
        }
    }
}
