using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    /// <summary>
    /// Sub-command byte of a scan tool message. Invalid is 0xff, not 0, because 0 is StationId.
    /// </summary>
    public enum ScanToolSubCommand : byte
    {
        Invalid = 0xff,
        StationId = 0x0,
        SetBaudRate = 0x0B,
        EraseBlock = 0x0C,
        SerialNumber = 0x0F,
        CommonCodeVersion = 18,
        EnhanceProgramDataBlock = 21, // 0x15
        FlashSizeHalf = 22, // 0x16
        SupportedBaudRate = 23, // 0x17
        ReadFlashBank = 24, // 0x18
        HardwareType = 25, // 0x19
        FaultDataBlock = 0x20,
        PendingTests = 0x23,
        NonContinuousTests = 0x25,
        LookUpDtc = 38, // 0x26
        DTCInfo = 39, // 0x27
        IicSetup = 40, // 0x28
        IicGetKey = 41, // 0x29
        FaultsActivePrevious = 43, // 0x2B
        ReadRFIBLocation = 44, // 0x2C
        ReFlashMemMapVersion = 45, // 0x2D
        ScreenData = 48, // 0x30
        ScreenErase = 49, // 0x31
        ScreenGotoXy = 50, // 0x32
        IconRequest = 51, // 0x33
        ScreenMessageBox = 54, // 0x36
        ScreenReady = 55, // 0x37
        SoftwareVersionRequest = 57, // 0x39
        SoftwareVersionData = 58, // 0x3A
        SelectLanguage = 59, // 0x3B
        SellatixMessageBox = 60, // 0x3C
        SellatixOmiWindowRequest = 61, // 0x3D
        LanguageSupportRequest = 62, // 0x3E
        LanguageSupportResponse = 63, // 0x3F
        KeysRemoteChange = 64, // 0x40
        KeysScanToolChange = 65, // 0x41
        MultiLanguageMessageBox = 66, // 0x42
        AreYouStillThere = 68, // 0x44
        Idle = 69, // 0x45
        CommandProcessingMessage = 70, // 0x46 the unit is still working on the last command (value not given by the code)
        // 0x50 - <cmd>
        InitSerialComms = 0x50,
        VehicleCommsTries = 81, // 0x51
        SendEcuMessage = 0x53,
        SelectEcuRequest = 84, // 0x54
        SystemReadinessMessage = 85, // 0x55
        VehicleIdMessage = 86, // 0x56
        MilStatusMessage = 87, // 0x57
        ManufacturersIdMessage = 88, // 0x58
        SendEcuListIdMessage = 89, // 0x59
        SendListItemMessage = 90, // 0x5A
        SelectListItemMessage = 91, // 0x5B
        LogCustom = 104, // 0x68
        // 0x70 - <cmd>
        DoMenu = 112, // Do Menu
        CurrentMenu = 113, // current menu
        WholeMenu = 114,
        LiveDataItem = 116,
        LiveData = 117,
        MenuJump = 120,
        LiveDataItemSelect = 121,
        ActuatorsListItem = 122, // Actutators item
        ActuatorsMessage = 123, // Starrt stop actuator
        MsgStream = 130, // 0x82
        SellatixInputBox = 131, // 0x83
        // 0xa0 -- Additional for new SELLATIX commands
        RequestSecurityAccess = 160, // 0xa0
        ActivateUnit = 161, // 0xA1
        LiveDataItemsSupported = 162, // 0xa2
        SecurityStatusMessage = 163, // 0xa3 the unit reports the security key was set (value not given by the code)
    };

    /// <summary>
    /// Command byte. A response is the command with ResponseMask set: 0x10 | 0x80 = 0x90.
    /// </summary>
    public enum ScanToolCommand : byte
    {
        // ReSharper disable InconsistentNaming
        Invalid = 0x00,
        Command = 0x10,
        STCCommand = Command,
        ResponseMask = 0x80,
        Response = Command | ResponseMask,
        Other = 0x01
    };

    /// <summary>
    /// Key bit flags, which can be combined, e.g. UP | DOWN = 0x18.
    /// </summary>
    [Flags]
    public enum ScanToolKeys
    {
        NO_KEY = 0,
        GOBACK = 0x1,
        ACCEPT = 0x2,
        LEFT_RIGHT = 0x4,
        UP = 0x8,
        DOWN = 0x10,
        EXCLEMATION = 0x20,
        KEY_MOMENT = 0x80,
        // No and PrevPage are answers of the runtime's own dialogs; the scan tool has no such key
        No = 0x40,
        PrevPage = 0x100
    };

    /// <summary>
    /// Low members are single-icon bits that combine. Values from 0x7A to 0x7F are whole
    /// combination codes and must not be OR-ed with other members.
    /// </summary>
    [Flags]
    public enum ScanToolIcon
    {
        ESCAPE = 0x0001,
        ACCEPT = 0x0002,
        LEFT_RIGHT = 0x0004,
        UP = 0x0008,
        DOWN = 0x0010,
        EXCLEMATION = 0x0020,
        BUSY = 0x0040,
        /// <summary>
        /// 0x0f equals ESCAPE | ACCEPT | LEFT_RIGHT | UP.
        /// </summary>
        ANYKEY_ICON = 0x0000f,
        LEUD_ICON = 0x7F,
        REUD_ICON = 0x7E,
        EUED_ICON = 0x7D,
        LL_ICON = 0x7C,
        RR_ICON = 0x7B,
        TICK_UPDN_LR_ESC_ICON = 0x7A
    };

    public enum ButtonType
    {
        H8Defined = 0,
        On = 1,
        Off = 2,
        Ok = 3,
        Cancel = 4,
        Yes = 5,
        No = 6,
        Accept = 7,
        Back = 8,
        Exclemation = 9,
        LeftRight = 10,
        Up = 11,
        Down = 12,
        ClearDTC = 13,
        Abort = 14,
        Page1 = 15,
        Page2 = 16,
        Fault = 17,
        Quit = 18
    };

    /// <summary>
    /// A scan tool message. ParseMessage reports with its result whether the bytes were accepted,
    /// and CreateMessage builds the outgoing bytes.
    /// </summary>
    public interface IScanToolCommand
    {
        List<byte> RawData { get; set; }
        ScanToolSubCommand Command { get; set; }
        Object Payload { get; set; }

        bool ParseMessage(List<byte> messageBytes);
        List<byte> CreateMessage();
        String ToString();
    }

    /// <summary>
    /// Sent message that waits for replies. TimeOuts holds the wait values in order, and
    /// Msgs2Ignore lists sub-commands to skip while waiting.
    /// </summary>
    interface ITxResponceMSG
    {
        Queue<int> TimeOuts { get; set; }
        List<ScanToolSubCommand> Msgs2Ignore { get; set; }
    }
}
