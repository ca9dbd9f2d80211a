/*
 * Event data for one device-information item: InfoType names the kind, and Info holds a value
 * whose type depends on that kind.
 */
using System;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class DeviceInformationEventArgs : EventArgs
    {
        public DeviceInfoType InfoType { get; private set; }
        public object Info { get; private set; }

        public DeviceInformationEventArgs(DeviceInfoType deviceInfoType, object info)
        {
            InfoType = deviceInfoType;
            Info = info;
        }
    }
}
