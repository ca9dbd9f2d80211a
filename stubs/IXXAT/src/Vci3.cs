// Stand-in for the IXXAT VCI 3 .NET API with the members the code calls. It is the VCI server
// of a PC with no IXXAT interface: the device list is empty, so no device, bus access layer or
// socket is ever handed out; their interfaces are declared for the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Ixxat.Vci3
{
    /// <summary>
    /// Declares the VCI server, the bus access layer and the CAN channel, control and message
    /// types. GetDeviceManager returns a manager whose device list is always empty, so a caller
    /// that enumerates it finds no device. Such a caller therefore never reaches
    /// OpenBusAccessLayer, a socket or the CAN interfaces, which have no implementation here.
    /// </summary>
    public interface IVciDeviceList : IEnumerable, IDisposable
    {
    }

    public interface IVciDeviceManager : IDisposable
    {
        IVciDeviceList GetDeviceList();
    }

    public interface IVciDevice : IDisposable
    {
        Bal.IBalObject OpenBusAccessLayer();
    }

    /// <summary>
    /// The VCI server: its device manager lists the interfaces present (none here).
    /// </summary>
    public static class VciServer
    {
        public static IVciDeviceManager GetDeviceManager()
        {
            return new DeviceManager();
        }

        private sealed class DeviceManager : IVciDeviceManager
        {
            public IVciDeviceList GetDeviceList()
            {
                return new DeviceList();
            }

            public void Dispose()
            {
            }
        }

        private sealed class DeviceList : IVciDeviceList
        {
            private readonly List<IVciDevice> _devices = new List<IVciDevice>();

            public IEnumerator GetEnumerator()
            {
                return _devices.GetEnumerator();
            }

            public void Dispose()
            {
            }
        }
    }
}

namespace Ixxat.Vci3.Bal
{
    public interface IBalObject : IDisposable
    {
        object OpenSocket(byte portNumber, Type socketType);
    }
}

namespace Ixxat.Vci3.Bal.Can
{
    [Flags]
    public enum CanOperatingModes : byte
    {
        Undefined = 0x00,
        Standard = 0x01,
        Extended = 0x02,
        ErrFrame = 0x04,
        ListOnly = 0x08,
        LowSpeed = 0x10
    }

    public enum CanFilter : byte
    {
        Std = 1,
        Ext = 2
    }

    public enum CanMsgFrameType : byte
    {
        Data = 0,
        Info = 1,
        Error = 2,
        Status = 3,
        Wakeup = 4,
        TimeOverrun = 5,
        TimeReset = 6
    }

    /// <summary>
    /// A CAN bit timing (the controller's BTR0/BTR1 values).
    /// </summary>
    public struct CanBitrate
    {
        public CanBitrate(byte btr0, byte btr1, string name)
            : this()
        {
            Btr0 = btr0;
            Btr1 = btr1;
            Name = name;
        }

        public byte Btr0 { get; private set; }

        public byte Btr1 { get; private set; }

        public string Name { get; private set; }

        public static CanBitrate Empty
        {
            get { return new CanBitrate(0, 0, "Empty"); }
        }

        public static CanBitrate Cia50KBit
        {
            get { return new CanBitrate(0x09, 0x1C, "Cia50KBit"); }
        }

        public static CanBitrate Cia125KBit
        {
            get { return new CanBitrate(0x03, 0x1C, "Cia125KBit"); }
        }

        public static CanBitrate Cia250KBit
        {
            get { return new CanBitrate(0x01, 0x1C, "Cia250KBit"); }
        }

        public static CanBitrate Cia500KBit
        {
            get { return new CanBitrate(0x00, 0x1C, "Cia500KBit"); }
        }

        public static CanBitrate Cia1000KBit
        {
            get { return new CanBitrate(0x00, 0x14, "Cia1000KBit"); }
        }
    }

    /// <summary>
    /// A CAN frame.
    /// </summary>
    public struct CanMessage
    {
        private byte[] _data;

        public uint TimeStamp { get; set; }

        public uint Identifier { get; set; }

        public CanMsgFrameType FrameType { get; set; }

        public byte DataLength { get; set; }

        public bool RemoteTransmissionRequest { get; set; }

        public bool ExtendedFrameFormat { get; set; }

        public byte get_Data(int index)
        {
            return _data == null ? (byte)0 : _data[index];
        }

        public void set_Data(int index, byte value)
        {
            if (_data == null)
            {
                _data = new byte[8];
            }

            _data[index] = value;
        }
    }

    public interface ICanLineStatus
    {
        bool IsStdModeEnabled { get; }
    }

    public interface ICanChannel : IDisposable
    {
        void Initialize(ushort receiveFifoSize, ushort transmitFifoSize, bool exclusive);

        ICanMessageReader GetMessageReader();

        ICanMessageWriter GetMessageWriter();

        void Activate();

        void Deactivate();
    }

    public interface ICanControl : IDisposable
    {
        ICanLineStatus LineStatus { get; }

        uint TimeStampCounterDivisor { get; }

        uint ClockFrequency { get; }

        void InitLine(CanOperatingModes operatingMode, CanBitrate bitrate);

        void SetAccFilter(CanFilter select, uint code, uint mask);

        void AddFilterIds(CanFilter select, uint code, uint mask);

        void StartLine();

        void StopLine();
    }

    public interface ICanMessageReader : IDisposable
    {
        ushort Threshold { get; set; }

        void AssignEvent(AutoResetEvent autoResetEvent);

        bool ReadMessage(out CanMessage message);
    }

    public interface ICanMessageWriter : IDisposable
    {
        ushort Threshold { get; set; }

        bool SendMessage(CanMessage message);
    }
}
