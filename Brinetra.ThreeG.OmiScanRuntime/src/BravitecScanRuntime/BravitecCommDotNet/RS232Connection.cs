/*
 * Drives a scan unit over a System.IO.Ports serial port at 38400 baud, 8 data bits, 1 stop bit and
 * no parity. The port name is remembered so that ReOpen can return to the same port. A reset
 * pulses DTR for 50 ms, and CompleteReset first sets RTS to the mode level XORed with a per-unit
 * inversion flag. Open, Close, WriteData and ReadData run under a per-instance lock. Port
 * exceptions become Result codes instead of escaping.
 */
using System;
using System.IO.Ports;
using System.Threading;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;

namespace Brinetra.ThreeG.BravitecScanRuntime.BravitecCommDotNet
{
    public class RS232Connection : IConnection
    {
        #region Variables

        private SerialPort _serialPort = new SerialPort();
        /// <summary>
        /// Holds the enum's default value until CompleteReset records a real mode, so Ack writes
        /// nothing before then unless that default is Menu.
        /// </summary>
        private ResetMode _ResetMode = new ResetMode();
        private bool        _InvertModeLine = true;

        private object _lockObj = new object();

        private const int _serialConnectionDataRate = 38400;
        private const int _serialConnectionDataBits = 8;

        private const int _resetPulseTime = 50;
        /// <summary>
        /// Single byte that Ack writes after a Menu reset.
        /// </summary>
        private const byte _endOfText = 0x04;
        #endregion

        /// <summary>
        /// Remembered for ReOpen. It is null until the first call to Open(string).
        /// </summary>
        private string OpenDescription { get; set; }

        public RS232Connection(UnitType unitType)
        {
            _InvertModeLine = unitType.IsRTSInverted();
        }

        #region IConnection implementation

        public bool IsOpen
        {
            get
            {
                return (_serialPort != null && _serialPort.IsOpen);
            }
        }
        public Result Open()
        {
            // The no-argument overload always targets COM18.
            return this.Open("COM18");
        }
        public Result Open(uint location)
        {
            throw new Exception("The RS232Connection does not support Open(uint location) Method");
        }
        /// <summary>
        /// The description is the port name. An open port is closed first, and any exception from
        /// the settings or Open, such as an unknown or busy port, gives ERROR.
        /// </summary>
        public Result Open(string description)
        {
            Result result = Result.NO_ERROR;

            OpenDescription = description;

            lock (_lockObj)
            {
                if (this.IsOpen)
                {
                    this.Close();
                }

                try
                {
                    _serialPort.PortName = description;
                    _serialPort.BaudRate = _serialConnectionDataRate;
                    _serialPort.DataBits = _serialConnectionDataBits;
                    _serialPort.StopBits = StopBits.One;
                    _serialPort.Parity = Parity.None;

                    _serialPort.Open();
                }
                catch
                {
                    result = Result.ERROR;
                }
            }

            return result;
        }

        /// <summary>
        /// No explicit Close is needed because Open(string) closes an open port. If Open(string)
        /// was never called, setting PortName to null throws, both attempts fail, and the result is
        /// COMMS_LOST.
        /// </summary>
        public Result ReOpen()
        {
            Result result = Result.COMMS_LOST;

            for (int i = 0; i < 2; i++)
            {
                Thread.Sleep(100);

                if (Open(OpenDescription) == Result.NO_ERROR)
                {
                    result = Result.NO_ERROR;
                    break;
                }
            }
            return result;
        }
        public void Close()
        {
            lock (_lockObj)
            {
                if (_serialPort != null && this.IsOpen)
                {
                    _serialPort.Close();
                }
            }
        }

        /// <summary>
        /// Pulses DTR once. CompleteReset pulses it again after setting RTS.
        /// </summary>
        public Result BeginReset()
        {
            return this.ToggleReset();
        }

        /// <summary>
        /// Program asks for RTS true and Menu for false. For example, Program on a non-inverted
        /// unit gives false ^ true = true, so RtsEnable is set. Any other mode returns ERROR with
        /// the lines untouched, but it is still stored for Ack.
        /// </summary>
        public Result CompleteReset(ResetMode mode)
        {
            Result result = Result.ERROR;
            bool resetUnit = false;
            bool level = false;

            if (mode == ResetMode.Program)
            {
                resetUnit = true;
                level = true;
            }
            else if (mode == ResetMode.Menu)
            {
                resetUnit = true;
                level = false;
            }

            _ResetMode = mode;

            if (resetUnit)
            {
                try
                {
                    _serialPort.RtsEnable = _InvertModeLine ^ level;

                    Thread.Sleep(_resetPulseTime);
                    // Unlike the FTDI connection, the port stays open across the pulse.
                    result = this.ToggleReset();
                }
                catch
                {
                    result = Result.ERROR;
                }
            }

            return result;
        }

        /// <summary>
        /// Any exception from SerialPort.Write, including a closed port, becomes
        /// ERROR_RECONNECTING.
        /// </summary>
        public Result WriteData(byte[] data)
        {
            lock (_lockObj)
            {
                try
                {
                    _serialPort.Write(data, 0, data.Length);
                }
                catch
                {
                    return Result.ERROR_RECONNECTING;
                }
            }
            return Result.NO_ERROR;
        }
        /// <summary>
        /// Reads only what is already buffered, so it does not wait for data. With nothing pending
        /// it returns an empty array and NO_ERROR. An exception gives COMMS_LOST, not the
        /// ERROR_RECONNECTING that WriteData uses.
        /// </summary>
        public Result ReadData(ref byte[] data, out uint numBytes)
        {
            data = new byte[0];
            numBytes = 0;

            lock (_lockObj)
            {
                try
                {
                    int bytesToRead = _serialPort.BytesToRead;
                    if (bytesToRead > 0)
                    {
                        data = new byte[bytesToRead];
                        _serialPort.Read(data, 0, bytesToRead);

                        numBytes = (uint)bytesToRead;
                    }
                }
                catch
                {
                    return Result.COMMS_LOST;
                }
            }
            return Result.NO_ERROR;
        }
        public void Ack()
        {
            if (_ResetMode == ResetMode.Menu)
            {
                byte[] eot = new byte[] { _endOfText };
                this.WriteData(eot);
            }
        }

        /// <summary>
        /// The rate is fixed at 38400 when the port opens, so this always reports failure.
        /// </summary>
        public bool SetBaudRate(int baudRate)
        {
            return false;
        }

        #endregion

        #region Private members

        /// <summary>
        /// Holds DTR high for _resetPulseTime (50 ms) and then low. An exception at either step,
        /// such as a closed port, gives ERROR.
        /// </summary>
        private Result ToggleReset()
        {
            try
            {
                _serialPort.DtrEnable = true;
                Thread.Sleep(_resetPulseTime);
                _serialPort.DtrEnable = false;
            }
            catch
            {
                return Result.ERROR;
            }

            return Result.NO_ERROR;
        }
        #endregion
    }
}
