namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534
{
    /// <summary>
    /// An installed J2534 device as its registry entry describes it: the configuration
    /// utility's device information, plus the register layout it was read with and the
    /// protocols it supports.
    /// </summary>
    public class J2534DeviceInformation : ConfigurationUtility.J2534DeviceInformation
    {
        public J2534DeviceInformation(string regHive, string name, string vendor, string configApp, string functionLib, string version, J2534Version layout, string[] protocols)
            : base(regHive, name, vendor, configApp, functionLib)
        {
            Version = version;
            Layout = layout;
            Protocols = protocols ?? new string[0];
        }

        /// <summary>
        /// The device's version as the settings name it (PassThruVersion).
        /// </summary>
        public string Version { get; private set; }

        public J2534Version Layout { get; private set; }

        /// <summary>
        /// Names of the protocols the registry entry enables, e.g. "ISO15765" or "CAN_PS".
        /// </summary>
        public string[] Protocols { get; private set; }

        /// <summary>
        /// "Name - Version", as J2534Information.DeviceNames lists the device.
        /// </summary>
        public string DisplayName
        {
            get { return Name + " - " + Version; }
        }
    }
}
