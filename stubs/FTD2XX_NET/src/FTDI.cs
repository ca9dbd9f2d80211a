// Stand-in for FTDI's managed D2XX wrapper (FTD2XX_NET.FTDI) with the members the code calls.
// FTDI USB-serial devices are the kernel's /dev/ttyUSB* ports here (in name order); a device
// is opened by its index (OpenByLocation takes the location as that index) and driven through
// System.IO.Ports.SerialPort.
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_OTHER_ERROR = 18
        }

        public enum FT_DATA_BITS : byte
        {
            FT_BITS_7 = 7,
            FT_BITS_8 = 8
        }

        public enum FT_STOP_BITS : byte
        {
            FT_STOP_BITS_1 = 0,
            FT_STOP_BITS_2 = 2
        }

        public enum FT_PARITY : byte
        {
            FT_PARITY_NONE = 0,
            FT_PARITY_ODD = 1,
            FT_PARITY_EVEN = 2,
            FT_PARITY_MARK = 3,
            FT_PARITY_SPACE = 4
        }

        public enum FT_FLOW_CONTROL : ushort
        {
            FT_FLOW_NONE = 0x0000,
            FT_FLOW_RTS_CTS = 0x0100,
            FT_FLOW_DTR_DSR = 0x0200,
            FT_FLOW_XON_XOFF = 0x0400
        }

        private SerialPort _port;

        public bool IsOpen
        {
            get { return _port != null && _port.IsOpen; }
        }

        private static string[] Devices()
        {
            return Directory.Exists("/dev") ? Directory.GetFiles("/dev", "ttyUSB*").OrderBy(d => d, StringComparer.Ordinal).ToArray() : new string[0];
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)Devices().Length;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByIndex(uint index)
        {
            string[] devices = Devices();
            if (index >= devices.Length)
            {
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }

            try
            {
                _port = new SerialPort(devices[index], 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 100, WriteTimeout = 1000 };
                _port.Open();
                return FT_STATUS.FT_OK;
            }
            catch (Exception)
            {
                _port = null;
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }
        }

        public FT_STATUS OpenByLocation(uint location)
        {
            return OpenByIndex(location);
        }

        public FT_STATUS Close()
        {
            if (_port == null)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }

            _port.Close();
            _port = null;
            return FT_STATUS.FT_OK;
        }

        /// <summary>
        /// Closes the port; the device is opened again by the caller.
        /// </summary>
        public FT_STATUS CyclePort()
        {
            // This stub only closes the port. The real FTDI CyclePort also makes the device
            // re-enumerate on the USB bus, as if it were unplugged and plugged in again.
            return Close();
        }

        private FT_STATUS Apply(Action<SerialPort> setting)
        {
            if (!IsOpen)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }

            try
            {
                setting(_port);
                return FT_STATUS.FT_OK;
            }
            catch (ArgumentException)
            {
                return FT_STATUS.FT_INVALID_PARAMETER;
            }
            catch (IOException)
            {
                return FT_STATUS.FT_IO_ERROR;
            }
        }

        public FT_STATUS SetBaudRate(uint BaudRate)
        {
            return Apply(p => p.BaudRate = (int)BaudRate);
        }

        public FT_STATUS SetDataCharacteristics(FT_DATA_BITS DataBits, FT_STOP_BITS StopBits, FT_PARITY Parity)
        {
            return Apply(p =>
            {
                p.DataBits = (int)DataBits;
                p.StopBits = StopBits == FT_STOP_BITS.FT_STOP_BITS_2 ? System.IO.Ports.StopBits.Two : System.IO.Ports.StopBits.One;
                p.Parity = (System.IO.Ports.Parity)(int)Parity;
            });
        }

        public FT_STATUS SetFlowControl(FT_FLOW_CONTROL FlowControl, byte Xon, byte Xoff)
        {
            // This stub maps FT_FLOW_DTR_DSR to no handshake and ignores the Xon and Xoff
            // characters. The real FTDI supports DTR/DSR flow control and uses the given Xon and
            // Xoff characters.
            return Apply(p => p.Handshake = FlowControl == FT_FLOW_CONTROL.FT_FLOW_RTS_CTS ? Handshake.RequestToSend
                : FlowControl == FT_FLOW_CONTROL.FT_FLOW_XON_XOFF ? Handshake.XOnXOff : Handshake.None);
        }

        public FT_STATUS SetRTS(bool Enable)
        {
            return Apply(p => p.RtsEnable = Enable);
        }

        public FT_STATUS SetDTR(bool Enable)
        {
            return Apply(p => p.DtrEnable = Enable);
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            uint written = 0;
            FT_STATUS status = Apply(p =>
            {
                p.Write(dataBuffer, 0, numBytesToWrite);
                written = (uint)numBytesToWrite;
            });
            numBytesWritten = written;
            return status;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            uint available = 0;
            FT_STATUS status = Apply(p => available = (uint)p.BytesToRead);
            RxQueue = available;
            return status;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            uint read = 0;
            FT_STATUS status = Apply(p =>
            {
                try
                {
                    while (read < numBytesToRead)
                    {
                        read += (uint)p.Read(dataBuffer, (int)read, (int)(numBytesToRead - read));
                    }
                }
                catch (TimeoutException)
                {
                }
            });
            numBytesRead = read;
            return status;
        }
    }
}
