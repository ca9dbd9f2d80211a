// Stand-in for the Managed Wifi API's Wlan declarations (the native WLAN API types): only the
// members the extended utilities (012) use.
using System;

namespace NativeWifi
{
    public static class Wlan
    {
        public enum WlanInterfaceState
        {
            NotReady = 0,
            Connected = 1,
            AdHocNetworkFormed = 2,
            Disconnecting = 3,
            Disconnected = 4,
            Associating = 5,
            Discovering = 6,
            Authenticating = 7
        }

        [Flags]
        public enum WlanGetAvailableNetworkFlags
        {
            IncludeAllAdhocProfiles = 0x1,
            IncludeAllManualHiddenProfiles = 0x2
        }

        public enum WlanConnectionMode
        {
            Profile = 0,
            TemporaryProfile,
            DiscoverySecure,
            DiscoveryUnsecure,
            Auto,
            Invalid
        }

        public enum Dot11BssType
        {
            Infrastructure = 1,
            Independent = 2,
            Any = 3
        }

        [Flags]
        public enum WlanConnectionFlags
        {
            HiddenNetwork = 0x1,
            AdhocJoinOnly = 0x2,
            IgnorePrivacyBit = 0x4,
            EapolPassthrough = 0x8
        }

        [Flags]
        public enum WlanNotificationSource
        {
            None = 0,
            Acm = 0x8
        }

        public enum WlanNotificationCodeAcm
        {
            ConnectionStart = 9,
            ConnectionComplete = 10,
            Disconnected = 21
        }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        /// <summary>
        /// Holds four of the native structure's fields; signal quality, the security settings and
        /// the flags are absent.
        /// </summary>
        public struct WlanAvailableNetwork
        {
            public string profileName;
            public Dot11Ssid dot11Ssid;
            public Dot11BssType dot11BssType;
            public bool networkConnectable;
        }

        public struct WlanConnectionAttributes
        {
            public WlanInterfaceState isState;
            public WlanConnectionMode wlanConnectionMode;
            public string profileName;
        }

        public struct WlanNotificationData
        {
            public WlanNotificationSource notificationSource;
            public int notificationCode;
            public Guid interfaceGuid;

            /// <summary>The code as the enum of its source.</summary>
            public object NotificationCode
            {
                // Only the ACM source is turned into its enum here; the library also maps MSM
                // codes, and any other source gives the raw int.
                get { return notificationSource == WlanNotificationSource.Acm ? (object)(WlanNotificationCodeAcm)notificationCode : notificationCode; }
            }
        }

        public struct WlanConnectionNotificationData
        {
            public WlanConnectionMode wlanConnectionMode;
            public string profileName;
            public Dot11Ssid dot11Ssid;
            public Dot11BssType dot11BssType;
        }
    }
}
