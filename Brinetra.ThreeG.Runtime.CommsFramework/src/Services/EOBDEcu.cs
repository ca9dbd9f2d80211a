/*
 * Records one ECU found by the EOBD support queries: the address it answered from and, per
 * service, the ids it flagged as supported. All values come through the constructor and are only
 * read afterwards; a null array means that service was not asked or gave no answer.
 */
using Brinetra.ThreeG.DataTypes.EOBD;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    /// <summary>
    /// One ECU that answered the EOBD requests: its address (the CAN identifier it answers from)
    /// and what it reported supporting for each service; null where it was not asked or did not
    /// answer.
    /// </summary>
    public class EOBDEcu
    {
        /// <summary>
        /// The key under which EOBDServices stores the ECU; 0 when the answer carried no source
        /// address.
        /// </summary>
        protected int _address;
        /// <summary>
        /// Mode $01 PIDs, the only set filled when communication starts; the other five arrays are
        /// passed as null there.
        /// </summary>
        protected ParameterID[] _supportedPowertrainDiagnosticData;
        protected ParameterID[] _supportedPowertrainFreezeFrameData;
        protected TestID[] _supportedO2SensorMonitoringTests;
        protected OBDMonitorID[] _supportedOnboardMonitoringTests;
        protected Mode08TestID[] _supportedOnboardControlTests;
        protected InfoType[] _supportedVehicleInformation;

        public EOBDEcu(int address,
            ParameterID[] supportedPowertrainDiagnosticData,
            ParameterID[] supportedPowertrainFreezeFrameData,
            TestID[] supportedO2SensorMonitoringTests,
            OBDMonitorID[] supportedOnboardMonitoringTests,
            Mode08TestID[] supportedOnboardControlTests,
            InfoType[] supportedVehicleInformation)
        {
            // The arrays are kept by reference, so changes made through the caller's array show in
            // the getters.
            _address = address;
            _supportedPowertrainDiagnosticData = supportedPowertrainDiagnosticData;
            _supportedPowertrainFreezeFrameData = supportedPowertrainFreezeFrameData;
            _supportedO2SensorMonitoringTests = supportedO2SensorMonitoringTests;
            _supportedOnboardMonitoringTests = supportedOnboardMonitoringTests;
            _supportedOnboardControlTests = supportedOnboardControlTests;
            _supportedVehicleInformation = supportedVehicleInformation;
        }

        public int Address
        {
            get { return _address; }
        }

        public ParameterID[] SupportedPowertrainDiagnosticData
        {
            get { return _supportedPowertrainDiagnosticData; }
        }

        public ParameterID[] SupportedPowertrainFreezeFrameData
        {
            get { return _supportedPowertrainFreezeFrameData; }
        }

        public TestID[] SupportedO2SensorMonitoringTests
        {
            get { return _supportedO2SensorMonitoringTests; }
        }

        public OBDMonitorID[] SupportedOnboardMonitoringTests
        {
            get { return _supportedOnboardMonitoringTests; }
        }

        public Mode08TestID[] SupportedOnboardControlTests
        {
            get { return _supportedOnboardControlTests; }
        }

        public InfoType[] SupportedVehicleInformation
        {
            get { return _supportedVehicleInformation; }
        }
    }
}
