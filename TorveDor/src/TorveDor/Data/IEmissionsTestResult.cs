/*
 * Contract for the emissions test record kept on a work order. It holds vehicle details, the
 * engine temperature check, the limits used, the overall result, and software and calibration
 * data, all as text, plus one spark sub-result and one compression sub-result.
 */
using Newtonsoft.Json;

namespace TorveDor.Data
{
    public interface IEmissionsTestResult
    {
        string GetVehicleMake();
        string GetVehicleModel();
        string GetVehicleVRM();
        string GetVehicleOdometerReading();
        string GetVehicleEngineSize();
        string GetVehicleFuelType();
        string GetStartDateTime();
        string GetEngineTempMinLimit();
        string GetEngineTempValue();
        string GetEngineTempTestResult();
        string GetLimitsUsed();
        string GetOverallTestResult();
        string GetSoftwareVersion();
        string GetCalibrationDueDate();
        ISparkTestResult GetSparkTestResult();
        /// <summary>
        /// The petrol and smoke commands treat a null return as no sub-result yet; the smoke
        /// commands then create one and pass it to SetCompressionTestResult.
        /// </summary>
        ICompressionTestResult GetCompressionTestResult();
        void SetCompressionTestResult(ICompressionTestResult result);
        void SetSparkTestResult(ISparkTestResult result);
        void SetVehicleMake(string make);
        void SetVehicleModel(string model);
        void SetVehicleVRM(string vrm);
        void SetVehicleOdometerReading(string odo);
        void SetVehicleEngineSize(string engineSize);
        void SetStartDateTime(string startDateTime);
        void SetEngineTempMinLimit(string tempMinLimit);
        void SetEngineTempValue(string engineTempValue);
        void SetSoftwareVersion(string softwareVer);
        void SetCalibrationDueDate(string calDue);
        void SetFuelType(string fuelType);
        void SetEngineTempTestResult(string tempTestResult);
        void SetLimitsUsed(string limitsUsed);
        void SetOverallTestResult(string overallResult);
    }
}
