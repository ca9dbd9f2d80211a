/*
 * Windows CE implementation of IWLANHelper in which every member throws NotImplementedException,
 * so on Windows CE each call through WLANHelper throws as well.
 */
using System;

namespace Brinetra.ThreeG.Utilities.WiFi
{
    public class WLANHelperCE : IWLANHelper
    {
        #region IWLANHelper Members

        public bool ConnectToInterface(string VCI_SSID)
        {
            throw new NotImplementedException();
        }

        public bool IsConnectToInterface(string VCI_SSID, string laptopDeviceDescription)
        {
            throw new NotImplementedException();
        }

        public bool ReConnectToInterface(string VCI_SSID, string laptopDeviceDescription)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
