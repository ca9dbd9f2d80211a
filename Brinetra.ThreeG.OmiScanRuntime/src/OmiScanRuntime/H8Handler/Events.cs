using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.Runtime.CommsFramework;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// ECU menu option codes. Numbering is not continuous: 58 to 63, 98 and 100 to 106 are unused,
    /// and SELLATIX_NOT_SET (0xff) marks no option.
    /// </summary>
    public enum H8_ECU_OPTIONS
    {
        UNKNOWN = 0,            // "Unkown"
        MIL = 1,            // "a"-"MIL" 
        DTC_READ = 2,            // "a"-"DTC Read" 
        DTC_ERASE = 3,            // "a"-"DTC Erase"
        LIVE_DATA = 4,            // "a"-"Live Data" 
        O2_SENSOR = 5,            // "a"-"02 Sensor"
        NON_CON = 6,            // "a"-"Non-Continuous"
        CON = 7,            // "a"-"Continuous"
        SYSTEM = 8,            // "a"-"System Readiness" 
        INFO = 9,            // "a"-"ECU Information" 
        RESTART = 10,           // "a"-"ECU Restart" 
        SYS_READY = 11,           // "a"-"System Readiness" 
        FREEZE = 12,           // "a"-"Freeze Frame" 
        PRINT = 13,           // "a"-"Print" 
        ACT = 14,           // "a"-"Actuators" 
        KOEO = 15,           // "a"-"Koeo" 
        KOER = 16,           // "a"-"Koer" 
        EMISSION = 17,           // "a"-"Emissions Deactivated" 
        EMISSION_CLR = 18,           // "a"-"Clear Emissions" 
        OUTPUT = 19,           // "a"-"Output Tests" 
        TUNE = 20,           // "a"-"Tune Up" 
        IMMOB = 21,           // "a"-"Immobiliser" 
        CIRCUIT = 22,           // "a"-"Circuit Tests"
        PROGRAM = 23,           // "a"-"Program Keys" 
        ADVANCE = 24,           // "a"-"Advance Settings" 
        MIXTURE = 25,           // "a"-"Adjust Mixture" 
        OBD_STATUS = 26,           // "a"-"EOBD Status" 
        BABS3CH = 27,           // "a" use for 3 ch abs systems 
        BABS4CH = 28,           // "a" use for 4 ch abs systems
        DTC_READ_ALL = 29,          // "a"-"Read All"
        TST_SETUP = 30,          // "a"-"Test Setup"
        VEHICLE_SEL = 31,          // "a"-"vehicle sel menu"
        BASIC_SETTINGS = 32,          // "a"-"Basic Settings"
        ADAPTION = 33,          // "a"-"Adaption"
        ECM_LOGIN = 34,          // "a"-"ECM Login"
        ENCODE_ECU = 35,          // "a"-"Encode ECU" 
        LRN_SECURITY = 36,          // "a"-"Long Term Instutions" 
        MAINTENANCE = 37,          // "a"-"Maintenance Instructions" 
        VIN = 38,          // "a"-""  
        PN = 39,          // "a"-"Part Number" 
        BLEEDING = 40,          // "a"-""  
        ECU_DATA = 41,          // "a"-"" 
        LIVE_N_ITEMS = 42,          // "a"-"Live N Items"
        EOBD_READ_ALL = 43,          // "a"-"Read EOBD All Items"
        LIVE_N_ITEMS_2 = 44,          // "a"-"Live N Items" + MenuJump
        STORE_DATA = 45,          // "a"-"Store Data" + MenuJump
        SERVICE_RESET = 46,          // "a"-"Service Reset" + MenuJump
        COMMANDS = 47,         // "a"-"Commands"
        SELF_TEST = 48,          // "a"-"Self Test"
        REGENERATE = 49,          // "a"-"Regenerate"
        CONFIGURE = 50,          // "a"-"Configure"
        INJECT_PROG = 51,          // "a"-"Injector Programming"
        DPF = 52,          // "a"-"Diesel Particulate Filter Menu"
        CALIBRATION = 53,          // "a"-"Calibration"
        ECU_SWAP = 54,          // "a"-"ECU Swap"
        GENERAL_INFO = 55,          // "a"-"General Information"
        RELEASE_EPB = 56,          // "a"-"Release EPB"
        RESET_EPB = 57,          // "a"-"Reset EPB"
        LIVE_N_ITEMS_3 = 64,          // "a"-"Live N Items"
        LIVE_N_ITEMS_4 = 65,          // "a"-"Live N Items"
        LIVE_N_ITEMS_5 = 66,          // "a"-"Live N Items"
        LIVE_N_ITEMS_6 = 67,          // "a"-"Live N Items"
        LIVE_N_ITEMS_7 = 68,          // "a"-"Live N Items"
        LIVE_N_ITEMS_8 = 69,          // "a"-"Live N Items"
        LIVE_N_ITEMS_9 = 70,          // "a"-"Live N Items"
        LIVE_N_ITEMS_10 = 71,          // "a"-"Live N Items"
        LIVE_N_ITEMS_11 = 72,          // "a"-"Live N Items"
        LIVE_N_ITEMS_12 = 73,          // "a"-"Live N Items"
        LIVE_N_ITEMS_13 = 74,          // "a"-"Live N Items"
        LIVE_N_ITEMS_14 = 75,          // "a"-"Live N Items"
        LIVE_N_ITEMS_15 = 76,          // "a"-"Live N Items"
        CHANGE_REAR_PADS = 77,          // "a"-"Change Rear Pads" 
        PAD_THICKNESS = 78,          // "a"-"Pad Thickness" 
        BRAKEREPAIRS = 79,          // "a"-"Brake Repairs" 
        RESET_BRAKES = 80,          // "a"-"Reset Brakes" 
        SECURITY_ACCESS = 81,          // "a"-"Security Access"
        SERVICE = 82,          // "a"-"Service"
        WIGGLE_TEST = 83,          // "a"-"Wiggle Test"
        SAS_CALIBRATION = 84,          // "a"-"SAS Calibration"
        LONG_ACCEL_CALIBRATION = 85,          // "a"-"Long Accel Calibration"
        REPLACE_PARTS = 86,          // "a"-"Replace Parts"
        RESTRAINTS_BUILDMODE = 87,          // "a"-"Restraints Build Mode"
        CRASH_RESET = 88,          // "a"-"Crash Reset"
        SYSTEM_TEST = 89,         // "a"-"System Test"
        START_PARK_HEATING = 90,         // "a"-"Start/Stop Parked Heater"
        ADJ_PARAM = 91,         // "a"-"Adjust Parameters"
        SAVE_DATA = 92,         // "a"-"Save Data"
        CLEAR_DATA = 93,         // "a"-"Clear Data"
        READ_DATA = 94,         // "a"-"Read Data"
        LIVE_N_ITEMS_16 = 95,         // "a"-"Live N Items"
        LIVE_N_ITEMS_17 = 96,         // "a"-"Live N Items"
        EOL_STATICTEST = 97,         // "a"-"EOL Static Test"
        EOL_STATICTEST_POSTDYNAMICTEST=99,   // "a"-"EOL Static Post Dynamic Test"
        EOL_CONFIGURATION = 107,         // "a"-"EOL Configuration"
        READ_RFIB = 108,         // "a"-"Read re-flash info block"
        LEAKDETECTION = 109,        // "a"-"Leak Detection Test"
        I2CINJECTORCALIBRATION = 110,        // "a"-"Injector Calibration Test - 2 Cylinder"
        I3CINJECTORCALIBRATION = 111,        // "a"-"Injector Calibration Test - 3 Cylinder"
        SELLATIX_NOT_SET = 0xff
    };

    /// <summary>
    /// Menu level ids: top menu 249, ECU menu 254.
    /// </summary>
    public enum H8_MENU_LEVELS
    {
        MENU_TOP = 249,
        MENU_ECU = 254
    };

    public enum H8String
    {
        StartingCommsPleaseWait,
        ControlModuleId,
        MILStatus,
        SystemReadinessTest,
        Result,
        OBDComponentId,
        LiveValue,
        SpecifiedLimit,
        LimitType,
        Status
    }
}
