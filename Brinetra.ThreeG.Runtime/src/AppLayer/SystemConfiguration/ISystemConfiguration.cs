using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration
{
    /// <summary>
    /// Bit values with 0x04 unused, so they can be combined with bitwise OR; there is no zero
    /// member and no Flags attribute.
    /// </summary>
    public enum ConnectionModes
    {
        Bluetooth = 0x01,
        USB = 0x02,
        Wifi = 0x08,
        /// <summary>
        /// 0x10, distinct from Bluetooth 0x01.
        /// </summary>
        BluetoothRadio = 0x10
    }
    /// <summary>
    /// Defines a System Configuration Model
    /// </summary>
    public interface ISystemConfigurationModel : IAppLayerModelBase, IDisposable
    {
        /// <summary>
        /// Gets the name of the company.
        /// </summary>
        string CurrentCompanyName { get; set; }
        
        /// <summary>
        /// Gets the telephone number of the company.
        /// </summary>
        string CurrentCompanyTelephone { get; set; }

        /// <summary>
        /// Gets or sets the current company address.
        /// </summary>
        /// <value>The current company address.</value>
        string CurrentCompanyAddress  { get; set; }

        /// <summary>
        /// Current Language in use
        /// </summary>
        string CurrentLanguage { get; set; }

        /// <summary>
        /// Typed as ConnectionMode, not the ConnectionModes enum above.
        /// </summary>
        ConnectionMode CurrentConnectionMode { get; set; }

        ///<summary>
        /// Connection Modes Supported by the VCI
        ///</summary>
        List<ConnectionMode> SupportedConnectionModes { get; }

        /// <summary>
        /// Keyed by language; keys are what RequestLanguageChange is expected to receive.
        /// </summary>
        Dictionary<string, string> SupportedLanguages { get; }

        /// <summary>
        /// Sets or Gets an indication of whether wireless has been configured on the VCI
        /// </summary>
        bool WirelessConfigured { get; set; }

        /// <summary>
        /// Returns false when the change is not accepted; CurrentLanguage is not implied to change
        /// in that case.
        /// </summary>
        bool RequestLanguageChange(string language);
    }
}
