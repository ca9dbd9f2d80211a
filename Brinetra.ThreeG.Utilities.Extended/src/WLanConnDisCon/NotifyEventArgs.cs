using System;
using NativeWifi;

namespace Brinetra.ThreeG.Utilities.WLanConnDisCon
{
    /// <summary>
    /// We need to derive from EventArgs because we use this as a paramater in our event implementatios
    /// in order for this to work it must have access to the Wlan Notification data (from the management API)
    /// so we pass this in in our class constructor. 
    /// </summary>
    public class NotifyEventArgs : EventArgs
    {
        private NativeWifi.Wlan.WlanNotificationData _notificationData;
        /// <summary>
        /// Holds the data from the WLAN notification callback so WlanConnectionEvent subscribers
        /// can inspect it.
        /// </summary>
        public NotifyEventArgs(NativeWifi.Wlan.WlanNotificationData notifyData)
        {
            NotificationData = notifyData;
        }

        /// <summary>
        /// WlanNotificationData from the network management API
        /// </summary>
        public NativeWifi.Wlan.WlanNotificationData NotificationData
        {
            get
            {
                return _notificationData;
            }
            set
            {
                _notificationData = value;
            }
        }

        /// <summary>
        /// returns the notification code of the notification data as a string
        /// </summary>
        /// <returns></returns>
        public string NotificationCode
        {
            get
            {
                // Converted on every read, so it reflects whatever NotificationData was last
                // assigned.
                return this._notificationData.NotificationCode.ToString();
            }
        }
    }
}
