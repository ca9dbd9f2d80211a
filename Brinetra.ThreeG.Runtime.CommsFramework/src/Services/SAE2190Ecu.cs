/*
 * Describes an EOBD ECU that, on top of what the base type records, lists two sets of 16-bit
 * identifiers: one for mode 22 diagnostic data and one for mode 2F control by identifier. The
 * constructor passes the shared lists to the base constructor, then assigns the inherited fields
 * itself and stores the two extra lists, which the getters then expose.
 */
using System.Xml.Serialization;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.System;
using Brinetra.ThreeG.DataTypes.EOBD;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Runtime.CommsFramework.Services.Structs;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    public class SAE2190Ecu : EOBDEcu
    {
        #region PROPERTIES
        #region PROTECTED
        /// <summary>
        /// Held by reference: the array passed to the constructor is stored as it is, with no copy
        /// and no null check.
        /// </summary>
        protected ushort[] _supportedMode22DiagnosticData;
        protected ushort[] _supportedMode2FIOControlByPIDData;
        #endregion

        #region PUBLIC
        /// <summary>
        /// Returns the stored array itself, so any change a caller makes to its elements shows
        /// through this object.
        /// </summary>
        public ushort[] SupportedMode22DiagnosticData
        {
            get { return _supportedMode22DiagnosticData; }
        }
        public ushort[] SupportedMode2FIOControlByPIDData
        {
            get { return _supportedMode2FIOControlByPIDData; }
        }
        #endregion
        #endregion

        public SAE2190Ecu(int address,
            ParameterID[] supportedPowertrainDiagnosticData,
            ParameterID[] supportedPowertrainFreezeFrameData,
            TestID[] supportedO2SensorMonitoringTests,
            OBDMonitorID[] supportedOnboardMonitoringTests,
            Mode08TestID[] supportedOnboardControlTests,
            InfoType[] supportedVehicleInformation,
            ushort[] supportedMode22DiagnosticData,
            ushort[] supportedMode2FIOControlByPIDData)
        : base(address,
            supportedPowertrainDiagnosticData,
            supportedPowertrainFreezeFrameData,
            supportedO2SensorMonitoringTests,
            supportedOnboardMonitoringTests,
            supportedOnboardControlTests,
            supportedVehicleInformation)
        {
            // Runs after the base constructor has finished, so these assignments give the
            // inherited fields their final values.
            _address = address;
            _supportedPowertrainDiagnosticData = supportedPowertrainDiagnosticData;
            _supportedPowertrainFreezeFrameData = supportedPowertrainFreezeFrameData;
            _supportedO2SensorMonitoringTests = supportedO2SensorMonitoringTests;
            _supportedOnboardMonitoringTests = supportedOnboardMonitoringTests;
            _supportedOnboardControlTests = supportedOnboardControlTests;
            _supportedVehicleInformation = supportedVehicleInformation;
            _supportedMode22DiagnosticData = supportedMode22DiagnosticData;
            _supportedMode2FIOControlByPIDData = supportedMode2FIOControlByPIDData;
        }
    }
}
