using System;
using System.Linq;
using Newtonsoft.Json;
using System.ComponentModel;
using Newtonsoft.Json.Converters;

namespace TorveDor.Data
{
    /// <summary>
    /// Holds one vehicle's emissions test and, optionally, its spark and compression sub-results.
    /// Only members marked JsonProperty are serialized, including the private ones.
    /// </summary>
    public class EmissionsTestResult : IEmissionsTestResult
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public enum FuelType
        {
            NONE,
            PETROL,
            DIESEL,
            LPG
        }

        /// <summary>
        /// NONE is written as null by TestResultConverter, while the other enums write NONE as
        /// text.
        /// </summary>
        [JsonConverter(typeof(TestResultConverter))]
        public enum TestResult {
            NONE,
            PASS,
            FAIL,
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public enum LimitsUsed
        {
            NONE,
            DEFAULT,
            MANUFACTURER,
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public enum OverallTestResult
        {
            NONE,
            FAILED,
            PASSED
        }

        /// <summary>
        /// No JsonProperty, so version, calibration date, make, model and VRM are set and read in
        /// code but are not serialized as fields.
        /// </summary>
        private String softwareVersion;
        private String calibrationDueDate;

        // Vehicle Details
        private String vehicleMake;
        private String vehicleModel;
        private String vehicleVRM;
        [JsonProperty]
        [DefaultValue("")]
        private String vehicleOdometerReading;
        [JsonProperty]
        [DefaultValue("")]
        private String vehicleEngineSize;
        [JsonProperty]
        [DefaultValue(FuelType.NONE)]
        private FuelType vehicleFuelType;

        /// <summary>
        /// No DefaultValue, so an empty start time is not treated as the default.
        /// </summary>
        [JsonProperty]
        private String startDateTime;

        [JsonProperty]
        [DefaultValue("")]
        private String engineTempMinLimit;
        [JsonProperty]
        [DefaultValue("")]
        private String engineTempValue;
        [JsonProperty]
        [DefaultValue(TestResult.NONE)]
        private TestResult engineTempTestResult;
        [JsonProperty]
        [DefaultValue(LimitsUsed.NONE)]
        private LimitsUsed limitsUsed;
        [JsonProperty]
        [DefaultValue(OverallTestResult.NONE)]
        private OverallTestResult overallTestResult;

        /// <summary>
        /// Private getter lets the serializer emit the sub-result under this name. The cast throws
        /// if another ISparkTestResult implementation is stored, and the entry is left out when the
        /// result is null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        private SparkTestResult sparkTestResult
        {
            get
            {
                return (SparkTestResult)_sparkTestResult;
            }
        }

        /// <summary>
        /// Same as the spark property: the cast requires a CompressionTestResult, and the entry is
        /// left out when no result is set.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        private CompressionTestResult compressionTestResult
        {
            get
            {
                return (CompressionTestResult)_compressionTestResult;
            }
        }

        private ISparkTestResult _sparkTestResult;
        private ICompressionTestResult _compressionTestResult;

        public EmissionsTestResult()
        {
        }

        public String GetVehicleMake()
        {
            return vehicleMake;
        }

        /// <summary>
        /// Gets the vehicle model.
        /// </summary>
        /// <returns></returns>
        public String GetVehicleModel()
        {
            return vehicleModel;
        }

        /// <summary>
        /// Gets the vehicle vrm.
        /// </summary>
        /// <returns></returns>
        public String GetVehicleVRM()
        {
            return vehicleVRM;
        }

        /// <summary>
        /// Gets the vehicle odometer reading.
        /// </summary>
        /// <returns></returns>
        public String GetVehicleOdometerReading()
        {
            return vehicleOdometerReading;
        }

        /// <summary>
        /// Gets the vehicle engine size.
        /// </summary>
        /// <returns></returns>
        public String GetVehicleEngineSize()
        {
            return vehicleEngineSize;
        }

        /// <summary>
        /// Gets the vehicle fuel type.
        /// </summary>
        /// <returns></returns>
        public String GetVehicleFuelType()
        {
            return vehicleFuelType.ToString();
        }

        /// <summary>
        /// Gets the start date time.
        /// </summary>
        /// <returns></returns>
        public String GetStartDateTime()
        {
            return startDateTime;
        }

        /// <summary>
        /// Gets the engine temperature minimum limit.
        /// </summary>
        /// <returns></returns>
        public String GetEngineTempMinLimit()
        {
            return engineTempMinLimit;
        }

        /// <summary>
        /// Gets the engine temperature value.
        /// </summary>
        /// <returns></returns>
        public String GetEngineTempValue()
        {
            return engineTempValue;
        }
        /// <summary>
        /// Gets the engine temperature test result.
        /// </summary>
        /// <returns></returns>
        public String GetEngineTempTestResult()
        {
            return engineTempTestResult.ToString();
        }

        public String GetLimitsUsed()
        {
            return limitsUsed.ToString();
        }

        public String GetOverallTestResult()
        {
            return overallTestResult.ToString();
        }

        public String GetSoftwareVersion()
        {
            return softwareVersion;
        }

        public String GetCalibrationDueDate()
        {
            return calibrationDueDate;
        }

        /// <summary>
        /// Gets the spark test result.
        /// </summary>
        /// <returns></returns>
        public ISparkTestResult GetSparkTestResult()
        {
            // Spark Test Result
            return _sparkTestResult;
        }

        /// <summary>
        /// Gets the compression test result.
        /// </summary>
        /// <returns></returns>
        public ICompressionTestResult GetCompressionTestResult()
        {
            // Compression Test Result
            return _compressionTestResult;
        }

        /// <summary>
        /// Determines whether [is valid fuel type] [the specified fuel type].
        /// </summary>
        /// <param name="fuelType">Type of the fuel.</param>
        /// <returns>
        ///   <c>true</c> if [is valid fuel type] [the specified fuel type]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidFuelType(String fuelType)
        {
            // These validators match names case-sensitively, such as "PETROL" but not "petrol".
            return Enum.GetNames(typeof(FuelType)).Contains(fuelType);
        }

        /// <summary>
        /// Determines whether [is valid limits used] [the specified limits used].
        /// </summary>
        /// <param name="limitsUsed">The limits used.</param>
        /// <returns>
        ///   <c>true</c> if [is valid limits used] [the specified limits used]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidLimitsUsed(String limitsUsed)
        {
            return Enum.GetNames(typeof(LimitsUsed)).Contains(limitsUsed);
        }

        /// <summary>
        /// Determines whether [is valid overall result] [the specified overall reult].
        /// </summary>
        /// <param name="overallReult">The overall reult.</param>
        /// <returns>
        ///   <c>true</c> if [is valid overall result] [the specified overall reult]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidOverallResult(String overallReult)
        {
            return Enum.GetNames(typeof(OverallTestResult)).Contains(overallReult);
        }

        /// <summary>
        /// determines whether [is valid test result] [the specified test result].
        /// </summary>
        /// <param name="testResult">The test result.</param>
        /// <returns>
        ///   <c>true</c> if [is valid test result] [the specified test result]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidTestResult(String testResult)
        {
            return Enum.GetNames(typeof(TestResult)).Contains(testResult);
        }
        /// <summary>
        /// Null clears the sub-result, and it is then left out of the JSON.
        /// </summary>
        public void SetCompressionTestResult(ICompressionTestResult result)
        {
            _compressionTestResult = result;
        }

        public void SetSparkTestResult(ISparkTestResult result)
        {
            _sparkTestResult = result;
        }

        public void SetVehicleMake(string make)
        {
            vehicleMake = make;
        }

        public void SetVehicleModel(string model)
        {
            vehicleModel = model;
        }

        public void SetVehicleVRM(string vrm)
        {
            vehicleVRM = vrm;
        }

        public void SetVehicleOdometerReading(string odo)
        {
            vehicleOdometerReading = odo;
        }

        public void SetVehicleEngineSize(string engineSize)
        {
            vehicleEngineSize = engineSize;
        }

        public void SetStartDateTime(string startdt)
        {
            startDateTime = startdt;
        }

        public void SetEngineTempValue(string tempValue)
        {
            engineTempValue = tempValue;
        }

        public void SetEngineTempMinLimit(string tempMinLimit)
        {
            engineTempMinLimit = tempMinLimit;
        }

        public void SetSoftwareVersion(string softwareVer)
        {
            softwareVersion = softwareVer;
        }

        public void SetCalibrationDueDate(string calDue)
        {
            calibrationDueDate = calDue;
        }

        public void SetFuelType(string fuel)
        {
            // Unrecognised names leave the current value unchanged. The same rule applies to the
            // three setters below.
            if (Enum.GetNames(typeof(FuelType)).Contains(fuel))
            {
                vehicleFuelType = (FuelType)Enum.Parse(typeof(FuelType), fuel, true);
            }
        }

        public void SetEngineTempTestResult(String testResult)
        {
            if (Enum.GetNames(typeof(TestResult)).Contains(testResult))
            {
                engineTempTestResult = (TestResult)Enum.Parse(typeof(TestResult), testResult, true);
            }
        }

        public void SetLimitsUsed(String limits)
        {
            if (Enum.GetNames(typeof(LimitsUsed)).Contains(limits))
            {
                limitsUsed = (LimitsUsed)Enum.Parse(typeof(LimitsUsed), limits, true);
            }
        }

        public void SetOverallTestResult(String overallResult)
        {
            if (Enum.GetNames(typeof(OverallTestResult)).Contains(overallResult))
            {
                overallTestResult = (OverallTestResult)Enum.Parse(typeof(OverallTestResult), overallResult, true);
            } 
        }
    }
}
