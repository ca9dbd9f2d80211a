using System;
using System.Collections.Generic;
using NativeWifi;
using System.Net.NetworkInformation;
using Brinetra.Tools.NetworkInterfaceConfiguration;
using Brinetra.ThreeG.Utilities.Conversion;

namespace Brinetra.ThreeG.Utilities.WLanConnDisCon
{
    /// <summary>
    /// Singleton. The static initializer runs the private constructor on first use of the type.
    /// With no WLAN interface, that throw makes every later access fail with
    /// TypeInitializationException.
    /// </summary>
    public class WLANHelperNative : IWLANHelper
    {
        #region Private Fields
        /// <summary>
        /// These statics are shared by all callers. Connect, disconnect and status calls overwrite
        /// them, and MatchesSSID reads _requiredInterfaceSSID, so such calls must not interleave.
        /// </summary>
        private static string _requiredInterfaceSSID = "LTI VCI 33";
        private static string _requiredLaptopDeviceDescription = "Intel(R) Centrino(R) Advanced-N 6205";
        /// <summary>
        /// Index into _wlanClient.Interfaces. It starts at 0 and changes only when
        /// IsConnectToInterface or Disconnect finds a matching description; the last match wins.
        /// </summary>
        private static int _laptopDeviceNumber = 0;
        #endregion

        private static WlanClient _wlanClient;

        private static readonly WLANHelperNative _instance = new WLANHelperNative();

        private WLANHelperNative()
        {
            //// instantiate the WLAN Client
            _wlanClient = new WlanClient();

            //// if the number of wireless devices is greater than 0 then let's register the WlanNotification
            if (_wlanClient.Interfaces != null && _wlanClient.Interfaces.Length > 0)
            {
                // The handler is attached to the interface at index 0 only. Later changes to
                // _laptopDeviceNumber do not move it.
                _wlanClient.Interfaces[_laptopDeviceNumber].WlanNotification += this.WLANHelper_WlanNotification;
            }
            else
            {
                throw new Exception("No device available");
            }

        }

        /// <summary>
        /// This method returns the instance of the WLANHelperNative
        /// </summary>
        public static WLANHelperNative Instance
        {
            get
            {
                return WLANHelperNative._instance;
            }
        }

        #region Events
        /// <summary>
        /// This event is fired whenever an (dis)association has been triggered
        /// </summary>
        public event EventHandler<NotifyEventArgs> WlanConnectionEvent;
        #endregion

        #region Methods
        /// <summary>
        /// This method returns the wiFi laptop device attributes
        ///     0 = device name
        ///     1 = device description 
        ///     2 = device state
        /// </summary>
        /// <returns></returns>
        public string[] GetInterfaceDetails()
        {
            // Empty array when there is no interface. Otherwise three entries, in order name,
            // description and state, for the interface at _laptopDeviceNumber.
            List<string> result = new List<string>();

            //// if the number of wireless devices is greater than 0 we can proceed to get our interface details
            if (_wlanClient.Interfaces != null && _wlanClient.Interfaces.Length > 0)
            {
                result.Add(_wlanClient.Interfaces[_laptopDeviceNumber].InterfaceName);
                result.Add(_wlanClient.Interfaces[_laptopDeviceNumber].InterfaceDescription);
                result.Add(_wlanClient.Interfaces[_laptopDeviceNumber].InterfaceState.ToString());
            }

            return result.ToArray();
        }

        /// <summary>
        /// This method is the callback of for the WLanNotifcation event
        /// </summary>
        /// <param name="notifyData"></param>
        /// <param name="connNotifyData"></param>
        private void WLANHelper_WlanConnectionNotification(NativeWifi.Wlan.WlanNotificationData notifyData, NativeWifi.Wlan.WlanConnectionNotificationData connNotifyData)
        {
            if (WlanConnectionEvent != null)
            {
                WlanConnectionEvent(this, new NotifyEventArgs(notifyData));
            }
        }

        /// <summary>
        /// This method gets all the Interface Descriptions with their corresponding Interface Name in a Dictionary
        ///     key = Interface Description
        ///     Value = Interface Name
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetArrayOfAvailableConnections()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            //// get the array of interfaces from the instance of the WlanClient and then loop through each interface and add the Interface description and Interface name as the 
            //// key/value pair to the result parameter
            if (_wlanClient.Interfaces != null && _wlanClient.Interfaces.Length > 0)
            {
                foreach (WlanClient.WlanInterface wlanInterface in _wlanClient.Interfaces)
                {
                    // Two interfaces with the same description make Add throw ArgumentException,
                    // which reaches the caller.
                    result.Add(wlanInterface.InterfaceDescription, wlanInterface.InterfaceName);
                }
            }
            return result;
        }

        /// <summary>
        /// This method gets list of available Networks SSID
        /// </summary>
        /// <returns></returns>
        public string[] GetListOfAvailableNetworks()
        {
            // SSIDs are decoded and trimmed exactly as in MatchesSSID, so a name returned here
            // compares equal in ConnectToInterface.
            List<string> result = new List<string>();

            //// get the available networks of the laptop interface and add each SSID once to the result
            if (_wlanClient.Interfaces != null && _wlanClient.Interfaces.Length > 0)
            {
                // retrieve available networks (including AdHoc)
                foreach (NativeWifi.Wlan.WlanAvailableNetwork foundNetWork in _wlanClient.Interfaces[_laptopDeviceNumber].GetAvailableNetworkList(NativeWifi.Wlan.WlanGetAvailableNetworkFlags.IncludeAllAdhocProfiles))
                {
                    //// convert the HexByte String to ASCII
                    string SSID = ConvertUtil.HexBytestoASCII((int)foundNetWork.dot11Ssid.SSIDLength, foundNetWork.dot11Ssid.SSID).TrimEnd();

                    //// for some reason this function GetAvailableNetworkList returns duplicates, so to get around this we use an if statement
                    if (!result.Contains(SSID))
                    {
                        // The list keeps first-seen order and holds each SSID once.
                        result.Add(SSID);
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// this function disconnects and re-connects to the required interface if it's already connected, if it's not connected it connects to the required interface
        ///     VCI_SSID = The SSID of the Network (i.e. it's name)
        ///     laptopDeviceDescription = the description of the device found in device manager
        /// </summary>
        /// <param name="VCI_SSID"></param>
        /// <param name="laptopDeviceDescription"></param>
        /// <returns></returns>
        public bool ReConnectToInterface(string VCI_SSID, string laptopDeviceDescription)
        {
            //// Assign the passed in values to appropriate global variables
            _requiredInterfaceSSID = VCI_SSID;
            _requiredLaptopDeviceDescription = laptopDeviceDescription;

            //// if we're connected we want to disconnect now
            if (this.IsConnectToInterface(VCI_SSID, laptopDeviceDescription))
            {
                // A disconnect is attempted only when already connected to VCI_SSID;
                // ConnectToInterface runs in either case. The interface index found here stays in
                // use unless ConnectToInterface's own search matches another interface.
                this.Disconnect(VCI_SSID, laptopDeviceDescription);
            }

            //// when we've disconnected or if we we're already disconnected we want to reconnect
            bool result = this.ConnectToInterface(VCI_SSID);

            return result;
        }

        public void ForceDisconnect(string VCI_SSID, string laptopDeviceDescription)
        {
            // Any error inside Disconnect is swallowed, so this never reports failure.
            this.Disconnect(VCI_SSID, laptopDeviceDescription);
        }

        /// <summary>
        /// This function connects the laptop Wifi interface to the passed in SSID
        /// </summary>
        /// <param name="VCI_SSID"></param>
        /// <returns></returns>
        public bool ConnectToInterface(string VCI_SSID)
        {
            bool result = false;
            //// assign the required SSID to a global variable so we can test when the MatchesSSID function is called
            _requiredInterfaceSSID = VCI_SSID;
            // lastKnownSSID goes in as the device description. This overwrites
            // _requiredLaptopDeviceDescription and moves the index only if some interface has
            // exactly that description.
            string lastKnownSSID = string.Empty;

            //// if we're already connected there is nothing to do
            if (!this.IsConnectToInterface(VCI_SSID, lastKnownSSID))
            {
                //// now try connect to the Interface
                try
                {
                    if (_wlanClient.Interfaces != null && _wlanClient.Interfaces.Length > 0)
                    {
                        NativeWifi.Wlan.WlanAvailableNetwork requiredNetwork;
                        // Returns the first network for which MatchesSSID is true, using the SSID
                        // stored above. With no match, Array.Find returns the type's default
                        // value.
                        requiredNetwork = Array.Find(_wlanClient.Interfaces[_laptopDeviceNumber].GetAvailableNetworkList(NativeWifi.Wlan.WlanGetAvailableNetworkFlags.IncludeAllAdhocProfiles), new Predicate<NativeWifi.Wlan.WlanAvailableNetwork>(MatchesSSID));

                        if (requiredNetwork.networkConnectable)
                        {
                            // Connects as an ad hoc (independent BSS) network and, per
                            // AdhocJoinOnly, only joins one that already exists rather than
                            // starting it.
                            _wlanClient.Interfaces[_laptopDeviceNumber].Connect(NativeWifi.Wlan.WlanConnectionMode.DiscoveryUnsecure, NativeWifi.Wlan.Dot11BssType.Independent, requiredNetwork.dot11Ssid, NativeWifi.Wlan.WlanConnectionFlags.AdhocJoinOnly);
                            
                            //// set a sleep on this thread
                            System.Threading.Thread.Sleep(1000);

                            // True means Connect returned without throwing. It does not confirm
                            // the link is up.
                            result = true;
                        }
                    }
                }
                catch
                {
                    //// set a sleep on this thread
                    System.Threading.Thread.Sleep(1000);

                    result = false;
                }
            }
            else
            {
                // Already connected to VCI_SSID on the current interface counts as success, with
                // no reconnect.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// This method disconnects the laptop Wifi interface to the passed in SSID and laptop device
        /// </summary>
        /// <param name="VCI_SSID"></param>
        /// <param name="laptopDeviceDescription"></param>
        protected void Disconnect(string VCI_SSID, string laptopDeviceDescription)
        {
            // Sets _laptopDeviceNumber to the last interface whose description matches. With no
            // match the previous index stays.
            int counter = 0;
            try
            {
                if (_wlanClient.Interfaces != null && _wlanClient.Interfaces.Length > 0)
                {
                    //// Get the laptop device number from the laptop Device description 
                    foreach (WlanClient.WlanInterface wlanInterface in _wlanClient.Interfaces)
                    {
                        if (wlanInterface.InterfaceDescription == laptopDeviceDescription)
                        {
                            _laptopDeviceNumber = counter;
                        }

                        counter++;
                    }

                    //// if the we are actually connect to our Interface SSID and we are connected then dissconnect
                    if (_wlanClient.Interfaces[_laptopDeviceNumber].CurrentConnection.profileName == VCI_SSID && _wlanClient.Interfaces[_laptopDeviceNumber].CurrentConnection.isState == NativeWifi.Wlan.WlanInterfaceState.Connected)
                    {
                        // Disconnects only when the current profile name equals VCI_SSID and the
                        // state is Connected. Every exception is swallowed.
                        _wlanClient.Interfaces[_laptopDeviceNumber].Disconnect();
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// This method returns true if a connection has been made
        /// </summary>
        /// <param name="VCI_SSID"></param>
        /// <param name="laptopDeviceDescription"></param>
        /// <returns></returns>
        public bool IsConnectToInterface(string VCI_SSID, string laptopDeviceDescription)
        {
            bool result = false;

            //// Assign the passed in values to global variables so that we can use in the MatchesSSID function
            _requiredInterfaceSSID = VCI_SSID;
            _requiredLaptopDeviceDescription = laptopDeviceDescription;
            // The same description search as in Disconnect, with the same side effect on
            // _laptopDeviceNumber.
            int counter = 0;

            try
            {
                if (_wlanClient.Interfaces != null && _wlanClient.Interfaces.Length > 0)
                {
                    //// Get the laptop device number from the laptop Device description 
                    foreach (WlanClient.WlanInterface wlanInterface in _wlanClient.Interfaces)
                    {
                        if (wlanInterface.InterfaceDescription == laptopDeviceDescription)
                        {
                            _laptopDeviceNumber = counter;
                        }

                        counter++;
                    }

                    //// return true if we have a connection
                    if (_wlanClient.Interfaces[_laptopDeviceNumber].CurrentConnection.profileName == VCI_SSID && _wlanClient.Interfaces[_laptopDeviceNumber].CurrentConnection.isState == NativeWifi.Wlan.WlanInterfaceState.Connected)
                    {
                        // Matches the profile name, not the broadcast SSID, so a profile named
                        // differently from its SSID never counts as connected.
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                result = false;
            }

            // False when there is no interface or when any call above throws.
            return result;
        }

        /// <summary>
        /// This method sets the WiFi interface to the static IP address
        /// </summary>
        /// <returns></returns>
        public bool SetStaticIP()
        {
            //// Static Ip
            string interfaceName = Array.Find(NetworkInterfaceHelper.GetNetworkInterfaceNames(), new Predicate<string>(ContainsWireless));
            // Uses the first adapter whose name contains "wireless". That need not be the
            // interface at _laptopDeviceNumber. Returns false when there is none.
            bool result = false;
            if (!(string.IsNullOrEmpty(interfaceName)))
            {
                result = NetworkInterfaceHelper.SetStaticIp(interfaceName, new System.Net.IPAddress(new byte[] { 192, 168, 0, 100 }), new System.Net.IPAddress(new byte[] { 255, 255, 255, 0 }), null);
            }
            return result;
        }

        /// <summary>
        /// This method sets the WiFi interface to DCHP
        /// </summary>
        /// <returns></returns>
        public bool SetDhcp()
        {
            //// Set Dhcp
            string interfaceName = Array.Find(NetworkInterfaceHelper.GetNetworkInterfaceNames(), new Predicate<string>(ContainsWireless));
            bool result = false;
            if (!(string.IsNullOrEmpty(interfaceName)))
            {
                result = NetworkInterfaceHelper.SetDhcp(interfaceName);
            }
            return result;
        }

        static bool ContainsWireless(string s)
        {
            // Lowercases before matching, so "Wireless Network Connection" and "wireless" both
            // match.
            return s.ToLower().Contains("wireless");
        }


        public Wlan.WlanConnectionAttributes GetCurrentConnection()
        {
            Wlan.WlanConnectionAttributes result = new Wlan.WlanConnectionAttributes();

            //// get the coonection attributes of the current interface
            if (_wlanClient.Interfaces != null && _wlanClient.Interfaces.Length > 0)
            {
                try
                {
                    // Polls at most 50 times at 250 ms, about 12.5 s in all, for the state to
                    // leave NotReady. CurrentConnection is read even if it never does.
                    for (int i = 0; i < 50; i++)
                    {
                        if (_wlanClient.Interfaces[_laptopDeviceNumber].InterfaceState != Wlan.WlanInterfaceState.NotReady)
                            break;
                        System.Threading.Thread.Sleep(250);
                    }
                    // Any exception leaves the default-constructed attributes as the result.
                    result = _wlanClient.Interfaces[_laptopDeviceNumber].CurrentConnection;
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// This method returns the current configuration for the Wifi Interface
        /// </summary>
        /// <returns></returns>
        public InterfaceDetails GetCurrentConfig()
        {
            // Null when no adapter name contains "wireless".
            InterfaceDetails result = null;
            string interfaceName = Array.Find(NetworkInterfaceHelper.GetNetworkInterfaceNames(), new Predicate<string>(ContainsWireless));
            if (!(string.IsNullOrEmpty(interfaceName)))
            {
                result = NetworkInterfaceHelper.GetCurrentConfiguration(interfaceName);
            }

            return result;


            
        }
        #endregion


        #region Private/Protected Methods
        /// <summary>
        /// This method is the callback of for the WLanNotifcation event
        /// </summary>
        /// <param name="notifyData"></param>
        private void WLANHelper_WlanNotification(NativeWifi.Wlan.WlanNotificationData notifyData)
        {
            // Forwards every notification from the interface without filtering. Subscribers must
            // check NotificationCode themselves.
            if (WlanConnectionEvent != null)
            {
                WlanConnectionEvent(this, new NotifyEventArgs(notifyData));
            }
        }

        /// <summary>
        /// The method is an anonymous method that is used in the Array.Find in the ConnectToInterface method to find the required WLanAvailable network device (nic)
        ///     nic = Network Interface Card
        /// </summary>
        /// <param name="nic"></param>
        /// <returns></returns>
        private static bool MatchesSSID(NativeWifi.Wlan.WlanAvailableNetwork nic)
        {
            //// nic network interface card

            //// convert the HexByte String to ASCII
            string SSID = ConvertUtil.HexBytestoASCII((int)nic.dot11Ssid.SSIDLength, nic.dot11Ssid.SSID).TrimEnd();

            // Exact, case-sensitive comparison against whatever SSID the most recent caller
            // stored.
            if (SSID == _requiredInterfaceSSID)
            {
                return true;
            }
            else
            {
                return false; 
            }
        }
        #endregion


    }
}
