// Stand-in for Vector's XL driver library .NET wrapper (vxlapi_NET20) with the members the
// code calls. It is the driver of a PC with no Vector hardware: the driver opens and keeps the
// application's channel configuration, but no hardware channel exists, so the channel mask is
// empty, opening a port is refused and every port call reports an invalid port.
using System;
using System.Collections.Generic;

namespace vxlapi_NET20
{
    public class XLClass
    {
        public enum XLstatus : short
        {
            XL_SUCCESS = 0,
            XL_PENDING = 1,
            XL_ERR_QUEUE_IS_EMPTY = 10,
            XL_ERR_QUEUE_IS_FULL = 11,
            XL_ERR_TX_NOT_POSSIBLE = 12,
            XL_ERR_NO_LICENSE = 14,
            XL_ERR_WRONG_PARAMETER = 101,
            XL_ERR_INVALID_CHAN_INDEX = 111,
            XL_ERR_INVALID_ACCESS = 112,
            XL_ERR_PORT_IS_OFFLINE = 113,
            XL_ERR_INVALID_PORT = 118,
            XL_ERR_HW_NOT_PRESENT = 129,
            XL_ERR_NO_RESOURCES = 152,
            XL_ERR_DLL_NOT_FOUND = 203,
            XL_ERROR = 255
        }

        public enum XLeventType : byte
        {
            XL_NO_COMMAND = 0,
            XL_RECEIVE_MSG = 1,
            XL_CHIP_STATE = 4,
            XL_TRANSCEIVER = 6,
            XL_TIMER = 8,
            XL_TRANSMIT_MSG = 10
        }

        public enum XLacceptanceFilter : uint
        {
            XL_CAN_STD = 1,
            XL_CAN_EXT = 2
        }

        public class xl_can_msg
        {
            public uint id;
            public ushort flags;
            public ushort dlc;
            public byte[] data = new byte[8];
        }

        public class xl_tag_data
        {
            public xl_can_msg can_Msg = new xl_can_msg();
        }

        public class xl_event
        {
            public byte tag;
            public byte chanIndex;
            public ulong timeStamp;
            public xl_tag_data tagData = new xl_tag_data();
        }
    }

    public class XLDriver
    {
        private bool _open;
        /// <summary>
        /// Application channel assignments, keyed by name, channel and bus type, live only in this
        /// object and are lost when it is dropped, whereas the real driver keeps them in the Vector
        /// hardware configuration.
        /// </summary>
        private readonly Dictionary<string, uint[]> _applConfig = new Dictionary<string, uint[]>();

        /// <summary>
        /// Succeeds every time here, whereas the real call fails when the Vector driver is not
        /// installed.
        /// </summary>
        public XLClass.XLstatus XL_OpenDriver()
        {
            _open = true;
            return XLClass.XLstatus.XL_SUCCESS;
        }

        public XLClass.XLstatus XL_CloseDriver()
        {
            _open = false;
            return XLClass.XLstatus.XL_SUCCESS;
        }

        public string XL_GetErrorString(XLClass.XLstatus status)
        {
            return status.ToString();
        }

        public XLClass.XLstatus XL_GetApplConfig(string appName, uint appChannel, ref uint hwType, ref uint hwIndex, ref uint hwChannel, uint busType)
        {
            uint[] config;
            if (!_open)
            {
                return XLClass.XLstatus.XL_ERR_DLL_NOT_FOUND;
            }

            if (!_applConfig.TryGetValue(appName + "/" + appChannel + "/" + busType, out config))
            {
                return XLClass.XLstatus.XL_ERROR;
            }

            hwType = config[0];
            hwIndex = config[1];
            hwChannel = config[2];
            return XLClass.XLstatus.XL_SUCCESS;
        }

        public XLClass.XLstatus XL_SetApplConfig(string appName, uint appChannel, uint hwType, uint hwIndex, uint hwChannel, uint busType)
        {
            if (!_open)
            {
                return XLClass.XLstatus.XL_ERR_DLL_NOT_FOUND;
            }

            _applConfig[appName + "/" + appChannel + "/" + busType] = new[] { hwType, hwIndex, hwChannel };
            return XLClass.XLstatus.XL_SUCCESS;
        }

        /// <summary>
        /// No hardware channel of any type is present.
        /// </summary>
        public ulong XL_GetChannelMask(int hwType, int hwIndex, int hwChannel)
        {
            return 0;
        }

        public XLClass.XLstatus XL_OpenPort(ref int portHandle, string userName, ulong accessMask, ref ulong permissionMask, uint rxQueueSize, uint busType)
        {
            permissionMask = 0;
            portHandle = -1;
            return accessMask == 0 ? XLClass.XLstatus.XL_ERR_INVALID_ACCESS : XLClass.XLstatus.XL_ERR_HW_NOT_PRESENT;
        }

        public XLClass.XLstatus XL_ClosePort(int portHandle)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_CanRequestChipState(int portHandle, ulong accessMask)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        [Obsolete("Use XL_CanSetChannelBitrate")]
        public XLClass.XLstatus XL_CanSetChannelParamsC200(int portHandle, ulong accessMask, byte btr0, byte btr1)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_CanSetChannelBitrate(int portHandle, ulong accessMask, uint bitrate)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_ActivateChannel(int portHandle, ulong accessMask, uint busType, uint flags)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_DeactivateChannel(int portHandle, ulong accessMask)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_SetNotification(int portHandle, ref int eventHandle, int queueLevel)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_FlushReceiveQueue(int portHandle)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_CanFlushTransmitQueue(int portHandle, ulong accessMask)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_CanTransmit(int portHandle, ulong accessMask, XLClass.xl_event xlEvent)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_Receive(int portHandle, ref XLClass.xl_event xlEvent)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_CanSetChannelAcceptance(int portHandle, ulong accessMask, uint code, uint mask, XLClass.XLacceptanceFilter idRange)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_CanAddAcceptanceRange(int portHandle, ulong accessMask, uint firstId, uint lastId)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }

        public XLClass.XLstatus XL_CanRemoveAcceptanceRange(int portHandle, ulong accessMask, uint firstId, uint lastId)
        {
            return XLClass.XLstatus.XL_ERR_INVALID_PORT;
        }
    }
}
