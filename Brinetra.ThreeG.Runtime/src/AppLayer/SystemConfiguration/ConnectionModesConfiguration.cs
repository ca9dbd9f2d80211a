/*
 * Reads three connection-mode switches from the ConnectionModes section of the executable's
 * configuration file and exposes them as static flags. The first read of any flag creates a single
 * instance. The base constructor loads the section, and PopulateConfiguration copies its values
 * into private fields, so later reads return these cached values without opening the file again.
 * When the section is absent, the base class builds one through BuildConfigurationSection, adds it
 * to the file and saves it, so a first run gives USB on and WiFi and Bluetooth off.
 */
namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    using System.Configuration;

    internal class ConnectionModesConfiguration : CustomConfigurationBase<ConnectionModesConfiguration.ConnectionModesSection>
    {
        #region Section






        //        <ConnectionModes 
        //  Bluetooth="true|false"
        //  USB="true|false"
        //  WiFi="true|false" />



        #region ConnectionModesSection

        /// <summary>
        /// Used to define the application specific properties used by the DCU.
        /// </summary>
        public class ConnectionModesSection : ConfigurationSection
        {
            /// <summary>
            /// These names serve both as the XML attribute names and as the keys passed to the
            /// section's indexer, so renaming one changes what the file must contain.
            /// </summary>
            private const string _BLUETOOTH = "Bluetooth";
            private const string _WIFI = "WiFi";
            private const string _USB = "USB";





            [ConfigurationProperty(_WIFI, DefaultValue = false, IsRequired = false)]
            public bool WiFi
            {
                get
                {
                    return (bool)this[_WIFI];
                }
                set
                {
                    this[_WIFI] = value;
                }
            }

            [ConfigurationProperty(_USB, DefaultValue = true, IsRequired = true)]
            public bool USB
            {
                get
                {
                    return (bool)this[_USB];
                }
                set
                {
                    this[_USB] = value;
                }
            }

            [ConfigurationProperty(_BLUETOOTH, DefaultValue = false, IsRequired = false)]
            public bool Bluetooth
            {
                get
                {
                    return (bool)this[_BLUETOOTH];
                }
                set
                {
                    this[_BLUETOOTH] = value;
                }
            }


        }
        #endregion
        #endregion

        private const string SECTION = "ConnectionModes";


        static ConnectionModesConfiguration _instance;
        private bool wifi;
        private bool usb;
        private bool bluetooth;


        /// <summary>
        /// Sets the section name before any instance exists, because the base constructor's Load
        /// looks up the section by this name.
        /// </summary>
        static ConnectionModesConfiguration()
        {
            SectionName = SECTION;
        }
        protected ConnectionModesConfiguration() { }

        /// <summary>
        /// Created on first access and then reused, so the file is read once for the lifetime of
        /// the process.
        /// </summary>
        private static ConnectionModesConfiguration Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ConnectionModesConfiguration();
                }
                return ConnectionModesConfiguration._instance;
            }
        }

        public static bool WiFi
        {
            get { return Instance.wifi; }
        }
        public static bool USB
        {
            get { return Instance.usb; }
        }
        public static bool Bluetooth
        {
            get { return Instance.bluetooth; }
        }
        protected override void PopulateConfiguration(ConnectionModesSection section)
        {
            if (section != null)
            {
                ConnectionModesSection ocs = (ConnectionModesSection)section;
                this.bluetooth = ocs.Bluetooth;
                this.usb = ocs.USB;
                this.wifi = ocs.WiFi;
            }
        }
        /// <summary>
        /// Copies the cached flags back into the section; the base Save calls this only when the
        /// section was marked as changed.
        /// </summary>
        protected override void PopulateSection(ConnectionModesSection section)
        {
            if (section != null)
            {
                section.Bluetooth = this.bluetooth;
                section.USB = this.usb;
                section.WiFi = this.wifi;
            }
        }
        /// <summary>
        /// A new section starts with the declared defaults: USB true, WiFi and Bluetooth false.
        /// </summary>
        protected override ConnectionModesSection BuildConfigurationSection()
        {
            return new ConnectionModesSection();
        }
    }
}
