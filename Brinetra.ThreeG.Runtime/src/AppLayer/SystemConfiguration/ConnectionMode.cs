namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    using CommsFramework;

    /// <summary>
    /// Identifies the connection mode and its description.
    /// </summary>
    public class ConnectionMode
    {
        private ConnectionModes _connectionMode;
        private string _description;

        /// <summary>
        /// Gets the connection mode.
        /// </summary>
        public ConnectionModes Mode
        {
            get { return _connectionMode; }
        }
        /// <summary>
        /// Gets the mode description.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionMode class.
        /// </summary>
        /// <param name="connectionMode"></param>
        public ConnectionMode(ConnectionModes connectionMode)
        {
            _connectionMode = connectionMode;

            // A mode without a case here keeps a null Description.
            switch (_connectionMode)
            {
                case ConnectionModes.USB:
                    _description = "USB";
                    break;
                case ConnectionModes.Wifi:
                    _description = "WiFi";
                    break;
                case ConnectionModes.Bluetooth:
                    _description = "Bluetooth";
                    break;
                // BluetoothRadio is folded into Bluetooth, so Mode never returns BluetoothRadio
                // and both show as "Bluetooth".
                case ConnectionModes.BluetoothRadio:
                    _description = "Bluetooth";
                    _connectionMode = ConnectionModes.Bluetooth;
                    break;
            }
        }
    }
}
