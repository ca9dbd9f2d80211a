namespace BatteryMonitor.Properties {
    
    
    internal sealed partial class Settings {
        
        /// <summary>
        /// Where the charger answers status requests: a serial port ("COM1") or a network
        /// address ("127.0.0.1:4001").
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("COM1")]
        public string ChargerPort {
            get {
                return ((string)(this["ChargerPort"]));
            }
        }
    }
}
