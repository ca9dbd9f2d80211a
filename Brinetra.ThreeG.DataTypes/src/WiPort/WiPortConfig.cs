using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using Brinetra.ThreeG.DataTypes.WiPort;

namespace Brinetra.ThreeG.DataTypes.WiPort
{
    /// <summary>
    /// Correlates to WiPort Configuration 
    /// </summary>
    public class WiPortConfig : IWiPortConfig
    {
        #region Private Fields
        /// <summary>
        /// All state is plain fields; only Authentication and the three address getters derive
        /// their values from other settings.
        /// </summary>
        private AuthenicationTypes _Authentication;
        private bool _AutoRate;
        private byte _channel;
        private IPAddress _IPAddress;
        private IPAddress _Gateway;
        private NetworkInterfaces _NetworkInterface;
        private NetworkTypes _NetworkType;
        private EncryptionTypes _EncryptionMethod;
        private bool _PowerManagementEnable;
        private string _SSID;
        private NetworkSecurtyTypes _SecurityType;
        private IPAddress _SubnetMask;
        private TxDataRates _TxDataRate;
        private TxPowerLevels _TxPowerLevel;
        private bool _dhcp;
        private string _dhcpHostName;
        private byte[] _encryptionKey;
        private bool _keyIsPassphrase;
        #endregion

        #region IWiPortConfig Members

        /// <summary>
        /// Get/Set the security authenitcation algorithm.
        /// This will automatically be set to Shared Authenitcation if the 
        /// Security Type is set to either WPA or WPA2.
        /// </summary>
        public AuthenicationTypes Authentication
        {
            // WPA and WPA2 always report Shared, whatever was stored; the stored value returns if
            // the security type changes back.
            get
            {
                if (SecurityType == NetworkSecurtyTypes.Wpa || SecurityType == NetworkSecurtyTypes.Wpa2)
                    return AuthenicationTypes.Shared;
                else
                    return _Authentication;
            }
            set
            {
                this._Authentication = value;
            }
        }

        public bool AutoRate
        {
            get
            {
                return this._AutoRate;
            }
            set
            {
                this._AutoRate = value;
            }
        }

        public byte Channel
        {
            get
            {
                return this._channel;
            }
            set
            {
                this._channel = value;
            }
        }

        public IPAddress Gateway
        {
            get
            {
                // If we are in DHCP then will not have a valid Gateway IP Address, and we get an exception
                // so in this case we simply return a null IP Address
                if (this._dhcp)
                    return IPAddress.Any;

                return this._Gateway;
            }
            set
            {
                this._Gateway = value;
            }
        }

        public IPAddress IPAddress
        {
            get
            {
                // If we are in DHCP then will not have a valid IP Address, and we get an exception
                // so in this case we simply return a null IP Address
                if (this._dhcp)
                    return IPAddress.Any;

                return this._IPAddress;
            }
            set
            {
                this._IPAddress = value;
            }
        }

        public NetworkInterfaces NetworkInterface
        {
            get
            {
                return this._NetworkInterface;
            }
            set
            {
                this._NetworkInterface = value;
            }
        }

        public NetworkTypes NetworkType
        {
            get
            {
                return this._NetworkType;
            }
            set
            {
                this._NetworkType = value;
            }
        }

        public EncryptionTypes EncryptionMethod
        {
            get
            {
                return this._EncryptionMethod;
            }
            set
            {
                this._EncryptionMethod = value;
            }
        }

        public bool PowerManagementEnable
        {
            get
            {
                return this._PowerManagementEnable;
            }
            set
            {
                this._PowerManagementEnable = value;
            }
        }

        public string SSID
        {
            get
            {
                return this._SSID;
            }
            set
            {
                this._SSID = value;
            }
        }

        public NetworkSecurtyTypes SecurityType
        {
            get
            {
                return this._SecurityType;
            }
            set
            {
                this._SecurityType = value;
            }
        }

        /// <summary>
        /// Same rule as IPAddress and Gateway: DHCP on gives IPAddress.Any instead of the stored
        /// mask.
        /// </summary>
        public IPAddress SubnetMask
        {
            get
            {
                // If we are in DHCP then will not have a valid Subnet Mask, and we get an exception
                // so in this case we simply return a null IP Address
                if (this._dhcp)
                    return IPAddress.Any;

                return this._SubnetMask;
            }
            set
            {
                this._SubnetMask = value;
            }
        }

        public TxDataRates TxDataRate
        {
            get
            {
                return this._TxDataRate;
            }
            set
            {
                this._TxDataRate = value;
            }
        }

        public TxPowerLevels TxPowerLevel
        {
            get
            {
                return this._TxPowerLevel;
            }
            set
            {
                this._TxPowerLevel = value;
            }
        }

        public bool DHCP
        {
            get
            {
                return this._dhcp;
            }
            set
            {
                this._dhcp = value;
            }
        }

        public string DhcpHostName
        {
            get
            {
                return this._dhcpHostName;
            }
            set
            {
                this._dhcpHostName = value;
            }
        }

        public bool KeyIsPassphrase
        {
            get
            {
                return this._keyIsPassphrase;
            }
            set
            {
                this._keyIsPassphrase = value;
            }
        }

        public byte[] EncryptionKey
        {
            get
            {
                return this._encryptionKey;
            }
            // Setting a raw key clears the passphrase flag; setting PassPhrase sets it again, so
            // the last setter called decides.
            set
            {
                this._encryptionKey = value;
                this._keyIsPassphrase = false; // now a fixed key, not pass phrase
            }
        }

        /// <summary>
        /// The passphrase is kept in a fixed 63-byte buffer, zero-padded after the text. The getter
        /// decodes the whole key, whatever its length, and drops the trailing NUL padding.
        /// </summary>
        public string PassPhrase
        {
            get
            {
                string str = null;

                if (this._encryptionKey != null && this._encryptionKey.Length > 0)
                    str = ASCIIEncoding.UTF8.GetString(this._encryptionKey, 0, this._encryptionKey.Length).TrimEnd('\0');
                else
                    str = string.Empty;

                return str;
            }
            set
            {
                // Text longer than 63 UTF-8 bytes makes CopyTo throw; shorter text leaves the rest
                // as zeros.
                this._encryptionKey = new byte[63];
                ASCIIEncoding.UTF8.GetBytes(value).CopyTo(this._encryptionKey, 0);  // we need this as byte array
                this._keyIsPassphrase = true; // encryption key is now a pass phrase
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a text description of the WiPort configuration.
        /// </summary>
        public override string ToString()
        {
            // Address fields go through the getters, so under DHCP they print as 0.0.0.0.
            return "Brinetra.PassThru.Config.WiPortConfig\n" +
                "IPAddress:             " + this.IPAddress + "\n" +
                "Subnet Mask:           " + this.SubnetMask + "\n" +
                "Gateway:               " + this.Gateway + "\n" +
                "DHCP:                  " + this.DHCP.ToString() + "\n" +
                "DHCP Host Name:        " + (this.DhcpHostName ?? string.Empty) + "\n" +
                "Network Interface:     " + this.NetworkInterface + "\n" +
                "SSID:                  " + (this.SSID ?? string.Empty) + "\n" +
                "Channel:               " + this.Channel + "\n" +
                "Network Securty Type:  " + this.SecurityType + "\n" +
                "Encryption:            " + this.EncryptionMethod + "\n" +
                "Authentication Type:   " + this.Authentication + "\n" +
                "Network Type:          " + this.NetworkType + "\n" +
                "AutoRate:              " + this.AutoRate.ToString() + "\n" +
                "PowerManagementEnable: " + this.PowerManagementEnable.ToString() + "\n" +
                "TxDataRate:            " + this.TxDataRate + "\n" +
                "TxPowerLevel:          " + this.TxPowerLevel + "\n";
        }
        #endregion
    }
}
