// Stand-in for the Managed Wifi API's WlanClient over the Windows WLAN service (wlanapi.dll):
// only the members the extended utilities (012) call. The machine's Wi-Fi adapters are the lines
// of type 71 in the adapter table of the iphlpapi/netsh stand-ins ($THREEG_NET_DIR/adapters,
// default /tmp/threeg-net/adapters: {GUID}, name, type, description, ...); the networks in radio
// range are the lines (SSIDs) of $THREEG_NET_DIR/networks. Connect joins a network in range,
// Disconnect leaves it; each raises the WLAN service's notification.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace NativeWifi
{
    public class WlanClient
    {
        private const int Ieee80211Type = 71;
        private readonly Dictionary<Guid, WlanInterface> _interfaces = new Dictionary<Guid, WlanInterface>();

        internal static string StateFile(string name)
        {
            var dir = Environment.GetEnvironmentVariable("THREEG_NET_DIR");
            return Path.Combine(string.IsNullOrEmpty(dir) ? "/tmp/threeg-net" : dir, name);
        }

        public WlanInterface[] Interfaces
        {
            get
            {
                var result = new List<WlanInterface>();
                var table = StateFile("adapters");
                foreach (var line in File.Exists(table) ? File.ReadAllLines(table) : new string[0])
                {
                    var f = line.Split('\t');
                    if (f.Length < 4 || f[2] != Ieee80211Type.ToString()) continue;
                    var id = new Guid(f[0]);
                    WlanInterface wlanInterface;
                    if (!_interfaces.TryGetValue(id, out wlanInterface))
                        _interfaces[id] = wlanInterface = new WlanInterface(id, f[1], f[3]);
                    result.Add(wlanInterface);
                }
                return result.ToArray();
            }
        }

        public class WlanInterface
        {
            public delegate void WlanNotificationEventHandler(Wlan.WlanNotificationData notifyData);

            public event WlanNotificationEventHandler WlanNotification;

            private string _connectedSsid;
            private Wlan.WlanConnectionMode _connectionMode;

            internal WlanInterface(Guid id, string name, string description)
            {
                InterfaceGuid = id;
                InterfaceName = name;
                InterfaceDescription = description;
            }

            public Guid InterfaceGuid { get; private set; }
            public string InterfaceName { get; private set; }
            public string InterfaceDescription { get; private set; }

            public Wlan.WlanInterfaceState InterfaceState
            {
                get { return _connectedSsid == null ? Wlan.WlanInterfaceState.Disconnected : Wlan.WlanInterfaceState.Connected; }
            }

            /// <summary>Throws, as the WLAN service does, when the interface is not connected.</summary>
            public Wlan.WlanConnectionAttributes CurrentConnection
            {
                get
                {
                    if (_connectedSsid == null) throw new Win32Exception(0x139F); // ERROR_INVALID_STATE
                    return new Wlan.WlanConnectionAttributes { isState = Wlan.WlanInterfaceState.Connected, wlanConnectionMode = _connectionMode, profileName = _connectedSsid };
                }
            }

            /// <summary>
            /// The flags are ignored, and every network is given as an ad hoc (Independent) network
            /// with no profile name, whereas the WLAN service reports each network's real BSS type
            /// and profile.
            /// </summary>
            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                var result = new List<Wlan.WlanAvailableNetwork>();
                var file = StateFile("networks");
                foreach (var ssid in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                {
                    if (ssid.Length == 0) continue;
                    var bytes = new byte[32];
                    var length = Encoding.ASCII.GetBytes(ssid, 0, Math.Min(ssid.Length, 32), bytes, 0);
                    result.Add(new Wlan.WlanAvailableNetwork { dot11Ssid = new Wlan.Dot11Ssid { SSID = bytes, SSIDLength = (uint)length }, dot11BssType = Wlan.Dot11BssType.Independent, networkConnectable = true });
                }
                return result.ToArray();
            }

            public void Connect(Wlan.WlanConnectionMode mode, Wlan.Dot11BssType bssType, Wlan.Dot11Ssid ssid, Wlan.WlanConnectionFlags flags)
            {
                var name = Encoding.ASCII.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
                if (!Array.Exists(GetAvailableNetworkList(0), n => Encoding.ASCII.GetString(n.dot11Ssid.SSID, 0, (int)n.dot11Ssid.SSIDLength) == name))
                    throw new Win32Exception(0x4CF); // ERROR_NETWORK_UNREACHABLE
                _connectedSsid = name;
                _connectionMode = mode;
                // Raised on the caller's thread before Connect returns, with no ConnectionStart
                // before it, whereas the WLAN service connects asynchronously; the BSS type and
                // the flags are not used.
                Notify(Wlan.WlanNotificationCodeAcm.ConnectionComplete);
            }

            public void Disconnect()
            {
                _connectedSsid = null;
                // Raised at once, with no Disconnecting notification before it, and even when no
                // network was joined.
                Notify(Wlan.WlanNotificationCodeAcm.Disconnected);
            }

            private void Notify(Wlan.WlanNotificationCodeAcm code)
            {
                var handler = WlanNotification;
                if (handler != null)
                    handler(new Wlan.WlanNotificationData { notificationSource = Wlan.WlanNotificationSource.Acm, notificationCode = (int)code, interfaceGuid = InterfaceGuid });
            }
        }
    }
}
