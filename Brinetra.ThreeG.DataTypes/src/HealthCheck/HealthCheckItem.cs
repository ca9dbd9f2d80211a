/*
 * Holds one ECU's health check result: its configured, autodetected and detected identities, any
 * faults read with their error containers, and detection flags, all as plain settable properties.
 */
using Brinetra.ThreeG.DataTypes.Errors;
using System;
namespace Brinetra.ThreeG.DataTypes.HealthCheck
{
    public class HealthCheckItem
    {
        private string _ecuType;
        public Guid EcuId { get; set; }
        public string EcuType
        {
            get { return _ecuType; }
            set { _ecuType = value; }
        }

        public string EcuName { get; set; }
        public Guid AutodetectEcuId { get; set; }
        public string AutodetectEcuName { get; set; }
        public Guid DetectedEcuId { get; set; }
        /// <summary>
        /// Derived from Faults on each read, so a null array counts as 0 rather than throwing, and
        /// an array of three faults gives 3.
        /// </summary>
        public int FaultCount { get { if (Faults != null) return Faults.Length; else return 0; } }
        public DataTypes.Fault[] Faults { set; get; }
        public Brinetra.ThreeG.DataTypes.Errors.Error FaultsErrorContainer { get; set; }
        public Brinetra.ThreeG.DataTypes.Errors.Error ErrorContainer { get; set; }
        public int EcuMnemonicPhysicalLayers { get; set; }
        public bool GatewaySystemsDetected { get; set; }
        public bool IsAutoDetect { get; set; }
    }
}
