using Elbenor.Dataservers.DataserverFramework.Configuration;

namespace Elbenor.Dataservers.OBDPassThruServer
{
    /// <summary>
    /// The OBDPassThruConfigurationAccess provides the necessary overrides to 
    /// provide the correct Registry settings for this class.
    /// </summary>
    public class OBDPassThruConfigurationAccess : ConfigurationAccess
    {
        #region Protected Members

        /// <summary>
        /// Overridden Key for the Reg Entry
        /// </summary>
        protected override string ServerKeyName
        {
            // ServerKeyName, ServerBaudRate and ServerTCPPort are fixed constants here. The port
            // is always 1650, and the baud rate is the string "0".
            get
            {
                return "EOBD";
            }
        }

        /// <summary>
        /// Overridden Baud for the Reg Entry
        /// </summary>
        protected override string ServerBaudRate
        {
            get
            {
                return "0";
            }
        }

        /// <summary>
        /// Overridden Port for the Reg Entry
        /// </summary>
        protected override int ServerTCPPort
        {
            get
            {
                return 1650;
            }
        }

        #endregion
    }
}
