/*
 * Handles device-level requests: language support and selection, serial number, security key,
 * hardware type and common code version. Each request is passed straight to the session. Replies
 * arrive through OmiscanDeviceInformation, which forwards each kind of data to the matching model
 * signal. Menu lists arrive through OmiScanListComplete. Setting the language locks ECU menu
 * options and raises _waitingForMenu. The next completed list clears the flag, unlocks the options
 * and signals the language change.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    [SupportedOperations(H8Operations.DeviceInformationInitialise)]
    [SupportedOperations(H8Operations.LanguageSupport)]
    [SupportedOperations(H8Operations.SetLanguage)]
    [SupportedOperations(H8Operations.SetSerialNumber)]
    [SupportedOperations(H8Operations.ReadSerialNumber)]
    [SupportedOperations(H8Operations.SetSecurityKey)]
    [SupportedOperations(H8Operations.ReadSecurityKey)]
    [SupportedOperations(H8Operations.ReadHardwareType)]
    [SupportedOperations(H8Operations.ReadSWVersion)]
    [SupportedOperations(H8Operations.ReadVersionCommonCode)]
    class OmiscanDeviceState : H8StateBase
    {
        /// <summary>
        /// Set by SetLanguage and cleared by the next OmiScanListComplete. It ties a language
        /// change to the next menu list that arrives.
        /// </summary>
        bool _waitingForMenu;

        public OmiscanDeviceState(H8Model h8Model, OmiScanSession session, H8StateBase state)
            : base(h8Model, session, state)
        {
        }

        public override bool CanReturnToTopLevelMenu { get { return true; } }

        protected override void ExitState()
        {

        }

        public override void PerformOperation(H8Operations opp, params object[] paramList)
        {
            switch (opp)
            {
                case H8Operations.DeviceInformationInitialise:
                    // Initialising only moves the position to InDeviceInfo and notifies; no
                    // request is sent.
                    H8CurrentPosition = H8Position.InDeviceInfo;
                    H8Model.Instance.SignalModelStateChanged();

                    break;

                case H8Operations.LanguageSupport:
                    // Options are locked around the language support request and unlocked as soon
                    // as the request call returns, not when the reply arrives.
                    LockECUMenuOptions();
                    _omiScanSession.RequestLanguageSupport();
                    UnLockECUMenuOptions();
                    break;

                case H8Operations.SetLanguage:

                    LockECUMenuOptions();

                    // paramList[0] must be a boxed ScanToolLanguage; the direct cast throws
                    // InvalidCastException for any other type.
                    ScanToolLanguage language = (ScanToolLanguage)paramList[0];

                    _omiScanSession.SetLanguage(language);

                    // Options stay locked until OmiScanListComplete sees this flag.
                    _waitingForMenu = true;

                    break;

                case H8Operations.SetSerialNumber:

                    LockECUMenuOptions();

                    // paramList[0] must be a boxed uint. A boxed int, for example, fails this
                    // unboxing cast even if its value would fit.
                    uint serialNumber = (uint)paramList[0];

                    _omiScanSession.SetSerialNumber(serialNumber);

                    break;

                case H8Operations.ReadSerialNumber:

                    _omiScanSession.ReadSerialNumber();

                    break;

                case H8Operations.SetSecurityKey:

                    LockECUMenuOptions();

                    string securityKey = (string)paramList[0];

                    _omiScanSession.SetSecurityKey(securityKey);
                    break;

                case H8Operations.ReadSecurityKey:
                    
                    _omiScanSession.ReadAppSecurityKey();

                    break;

                case H8Operations.ReadHardwareType:

                    _omiScanSession.ReadHardwareType();
                    break;

                case H8Operations.ReadVersionCommonCode:

                    _omiScanSession.ReadCommonCodeVersion();

                    break;

                case H8Operations.ReadSWVersion:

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

            // This is checked after either branch, so any completed list, whether or not it is the
            // ECU menu, ends the language wait.
            if (_waitingForMenu)
            {
                _waitingForMenu = false;
                UnLockECUMenuOptions();
                H8ModelObject.SignalLanguageChanged();
            }
        }

        public override void OmiscanDeviceInformation(DeviceInfoType deviceInfoType, object deviceInfo)
        {
            switch (deviceInfoType)
            {
                case DeviceInfoType.LanguageSupport:
                    // A LanguageSupport payload updates the current and supported languages before
                    // signalling; a payload of any other type is ignored.
                    LanguageSupport languages = deviceInfo as LanguageSupport;

                    if (languages != null)
                    {
                        _currentLanguage = languages.ActiveLanguage;
                        _supportedLanguages = languages.SupportedLanguages;
                        H8ModelObject.SignalLanguageSupportReceived(languages);
                    }
                    break;

                case DeviceInfoType.AppVersionNumber:
                    // The as casts in these cases pass null to the signal when the payload has a
                    // different type. Hardware info is the exception and is signalled only after a
                    // type check.
                    H8ModelObject.SignalVersionReceived(deviceInfo as string);

                    break;

                case DeviceInfoType.VersionNumbers4All:
                    H8ModelObject.SignalVersionNumbers4AllReceived(deviceInfo as List<SoftwareVersionData>);

                    break;

                case DeviceInfoType.SecurityKey:
                    H8ModelObject.SignalSecurityKeyReceived(deviceInfo as string);

                    break;

                case DeviceInfoType.SerialNumber:
                    H8ModelObject.SignalSerialReceived(deviceInfo as string);

                    break;

                case DeviceInfoType.HardwareType:
                    if (deviceInfo is HardwareInfo)
                        H8ModelObject.SignalHardwareTypeReceived(deviceInfo as HardwareInfo);

                    break;

                // These kinds need no handling in this state and are ignored.
                case DeviceInfoType.IdleRead:
                case DeviceInfoType.BaudRateChanged:
                case DeviceInfoType.SecuritySeedReceived:
                case DeviceInfoType.ActivateUnitResponse:
                case DeviceInfoType.FlashBank:
                case DeviceInfoType.RFIBLocation:
                case DeviceInfoType.ReFlashMemMapVersion:
                    break;
            }
        }
    }
}
