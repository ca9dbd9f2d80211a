using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// static class that contains all the keys for the IPT.xml
    /// </summary>
    public static class Phrases
    {
        /// <summary>
        /// Starting communication, please wait.
        /// </summary>
        public static string StartingCommsPleaseWait = "#Starting communication, please wait.";
        
        /// <summary>
        /// PROM Id
        /// </summary>
        public static string PROMId = "#PROM Id";
        
        /// <summary>
        /// Manufacturer Part Number
        /// </summary>
        public static string ManufacturerPartNumber = "#Manufacturer Part Number";
        
        /// <summary>
        /// Software Number
        /// </summary>
        public static string SoftwareNumber = "#Software Number";
        
        /// <summary>
        /// Software Version
        /// </summary>
        public static string SoftwareVersion = "#Software Version";

        /// <summary>
        /// Hardware Number
        /// </summary>
        public static string HardwareNumber = "#Hardware Number";

        /// <summary>
        /// Hardware Version
        /// </summary>
        public static string HardwareVersion = "#Hardware Version";

        /// <summary>
        /// Supplier Part Number
        /// </summary>
        public static string SupplierPartNumber = "#Supplier Part Number";
        
        /// <summary>
        /// Engine Type
        /// </summary>
        public static string EngineType = "#Engine Type";

        /// <summary>
        /// VIN
        /// </summary>
        public static string VIN = "#VIN";

        /// <summary>
        /// Diagnostic Data Id
        /// </summary>
        public static string DiagnosticDataId = "#Diagnostic Data Id";

        /// <summary>
        /// Calibration Id
        /// </summary>
        public static string CalibrationId = "#Calibration Id";

        /// <summary>
        /// Calibration Number
        /// </summary>
        public static string CalibrationNumber = "#Calibration Number";

        /// <summary>
        /// Control Module Name
        /// </summary>
        public static string CMName = "#Control Module Name";

        /// <summary>
        /// Supplier Name
        /// </summary>
        public static string SupplierName = "#Supplier Name";

        /// <summary>
        /// Manufacture Date
        /// </summary>
        public static string ManufactureDate = "#Manufacture Date";
        
        /// <summary>
        /// Chassis Number
        /// </summary>
        public static string ChassisNumber = "#Chassis Number";
        
        /// <summary>
        /// Coding Number
        /// </summary>
        public static string CodingNumber = "#Coding Number";
        
        /// <summary>
        /// Coding Unit Number
        /// </summary>
        public static string CodingUnitNumber = "#Coding Unit Number";
        
        /// <summary>
        /// Map Number
        /// </summary>
        public static string MapNumber = "#Map Number";

        /// <summary>
        /// #Everything
        /// </summary>
        public static string Everything = "#Everything";

        /// <summary>
        /// Control Module Id
        /// </summary>
        public static string ControlModuleId = "#Control Module Id";

        /// <summary>
        /// MIL Status
        /// </summary>
        public static string MILStatus = "#MIL Status";

        /// <summary>
        /// System Readiness Test
        /// </summary>
        public static string SystemReadinessTest = "#System Readiness Test";

        /// <summary>
        /// Result
        /// </summary>
        public static string Result = "#Result";

        /// <summary>
        /// OBD Component Id
        /// </summary>
        public static string OBDComponentId = "#OBD Component Id";

        /// <summary>
        /// Live Value
        /// </summary>
        public static string LiveValue = "#Live Value";

        /// <summary>
        /// Specified Limit
        /// </summary>
        public static string SpecifiedLimit = "#Specified Limit";

        /// <summary>
        /// Limit Type
        /// </summary>
        public static string LimitType = "#Limit Type";

        /// <summary>
        /// Status
        /// </summary>
        public static string Status = "#Status";

        /// <summary>
        /// Non-Continuous Tests
        /// </summary>
        public static string NonContinuousTests = "#Non Continuous Tests";

        /// <summary>
        /// O2 Sensor Tests
        /// </summary>
        public static string O2SensorTests = "#O2 Sensor Tests";

        /// <summary>
        /// O2 Sensor Results
        /// </summary>
        public static string O2SensorResults = "#O2 Sensor Results";

        /// <summary>
        /// Actuator / System Control Tests
        /// </summary>
        public static string ActuatorSystemControlTests = "#Actuator / System Control Tests";

        /// <summary>
        /// Freeze Frame DTC
        /// </summary>
        public static string FreezeFrameDtc = "#Freeze Frame DTC";

        /// <summary>
        /// Vehicle Make Menu
        /// </summary>
        public static string VehicleMakeMenu = "#Vehicle Make Menu";

        /// <summary>
        /// Select Monitor Group
        /// </summary>
        public static string SelectMonitorGroup = "#Select Monitor Group";

        /// <summary>
        /// Select Monitor
        /// </summary>
        public static string SelectMonitor = "#Select Monitor";

        /// <summary>
        /// Select Test
        /// </summary>
        public static string SelectTest = "#Select Test";

        /// <summary>
        /// ECU IDs
        /// </summary>
        public static string ECUIDs = "#ECU IDs";

        /// <summary>
        /// Performance Data
        /// </summary>
        public static string PerformanceData = "#Performance Data";

        /// <summary>
        /// ECM Data
        /// </summary>
        public static string ECMData = "#ECM Data";

        /// <summary>
        /// Performance Tracking
        /// </summary>
        public static string PerformanceTracking = "#Performance Tracking";
    }
}
