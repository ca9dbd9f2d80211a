/*
 * Drives a scan unit through an FTDI USB device with the FTD2XX driver. Open picks the first
 * device by index, or the device at a stored location, then sets 38400 baud, 8 data bits, 1 stop
 * bit, no parity and no flow control. Data moves as raw bytes that the caller frames. A reset sets
 * RTS as a mode line, XORed with a per-unit inversion flag, then closes, reopens and pulses DTR.
 * The last reset mode is kept so that Ack writes only after a Menu reset. One static lock, shared
 * by every instance, covers Open, Close and WriteData.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using FTD2XX_NET;
using System.IO.Ports;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;

namespace Brinetra.ThreeG.BravitecScanRuntime.BravitecCommDotNet
{
    public class FtdiDirectDriveConnection : IConnection
    {
        #region Variables

        //FTDI Driver
        private FTDI _FTDI = new FTDI();

        //ScanMaster Variables
        private ResetMode _ResetMode;
        /// <summary>
        /// Zero means open by index 0 with retries. Any other value is an FTDI location id opened
        /// with OpenByLocation, and it is reused by every later Open.
        /// </summary>
        private UInt32 _location = 0;
        /// <summary>
        /// XORed with the wanted mode level in CompleteReset, so an inverted unit gets the opposite
        /// RTS state.
        /// </summary>
        private bool _InvertModeLine = true;

        //Constants
        private const int _baudRate = 38400;
        /// <summary>
        /// Number of extra one-second retries after the first OpenByIndex attempt, so a missing
        /// device costs about 10 seconds before Open fails.
        /// </summary>
        private const int MAX_OPEN_RETRYS = 10;

        #endregion

        #region Implementations of IConnection

        public FtdiDirectDriveConnection(UnitType unitType)
        {
            _InvertModeLine = unitType.IsRTSInverted();
        }

        /// <summary>
        /// Stores the location before opening, so ReOpen and ToggleReset later reopen the same
        /// device. Passing 0 switches to index mode.
        /// </summary>
        public Result Open(uint location)
        {
            _location = location;
            return Open();
        }

        public Result Open(string description)
        {
            throw new Exception("FTDI Direct Drive Conection does not support Open(string description) method");
        }

        public bool IsOpen
        {
            get
            {
                return (_FTDI != null && _FTDI.IsOpen);
            }
        }

        /// <summary>
        /// Each step runs only if the one before returned FT_OK. The result stays ERROR unless
        /// count, open, baud rate, data format and flow control all succeed. An open device is
        /// closed first, so calling this twice reopens cleanly with the current _location.
        /// </summary>
        public Result Open()
        {
            Result result = Result.ERROR;

            lock (_lockObj)
            {
                if (IsOpen)
                {
                    Close();
                }

                UInt32 ftdDeviceCount = 0;
                // Only the status of this call gates the open; no device is chosen from the count.
                FTDI.FT_STATUS ftStatus = _FTDI.GetNumberOfDevices(ref ftdDeviceCount);

                if (ftStatus == FTDI.FT_STATUS.FT_OK)
                {
                    if (_location == 0)
                    {
                        ftStatus = _FTDI.OpenByIndex(0);
                        // Stops at the first FT_OK. The worst case is 11 attempts spaced one
                        // second apart.
                        for (int i = 0; ((ftStatus != FTDI.FT_STATUS.FT_OK) && i < MAX_OPEN_RETRYS); i++)
                        {
                            Thread.Sleep(1000);
                            ftStatus = _FTDI.OpenByIndex(0);
                        }
                    }
                    else
                    {
                        // A location open gets one CyclePort and one retry instead of the timed
                        // retry loop.
                        ftStatus = _FTDI.OpenByLocation(_location);
                        if (ftStatus != FTDI.FT_STATUS.FT_OK)
                        {
                            // Devices replugged after a port reset aren't always properly reenumerated.
                            // This works around the problem.
                            _FTDI.CyclePort();
                            ftStatus = _FTDI.OpenByLocation(_location);
                        }
                    }
                    if (ftStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        ftStatus = _FTDI.SetBaudRate(_baudRate);
                        if (ftStatus == FTDI.FT_STATUS.FT_OK)
                        {
                            ftStatus = _FTDI.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8, 
                                FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_NONE);
                            if (ftStatus == FTDI.FT_STATUS.FT_OK)
                            {
                                ftStatus = _FTDI.SetFlowControl(FTDI.FT_FLOW_CONTROL.FT_FLOW_NONE, 0, 0);
                                if (ftStatus == FTDI.FT_STATUS.FT_OK)
                                {
                                    result = Result.NO_ERROR;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Makes two attempts, each after a 100 ms pause and an explicit Close. COMMS_LOST is
        /// returned only when both calls to Open fail.
        /// </summary>
        public Result ReOpen()
        {
            Result result = Result.COMMS_LOST;

            for (int i = 0; i < 2; i++)
            {
                Thread.Sleep(100);
                Close();

                if (Open() == Result.NO_ERROR)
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
                if ((_FTDI != null) && (_FTDI.IsOpen))
                {
                    _FTDI.Close();
                }
            }
        }

        /// <summary>
        /// Nothing happens at the start of a reset here; the line changes are all done in
        /// CompleteReset.
        /// </summary>
        public Result BeginReset()
        {
            return Result.NO_ERROR;
        }

        /// <summary>
        /// Program asks for RTS level true and Menu for false. Example: Program on a unit with
        /// _InvertModeLine true gives true ^ true = false, so RTS is driven low. Any other mode
        /// returns ERROR without touching the lines, but it is still stored in _ResetMode.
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

            // Recorded before the line changes, so Ack follows the requested mode even when the
            // reset fails.
            _ResetMode = mode;

            if (resetUnit)
            {
                _FTDI.SetRTS(_InvertModeLine ^ level);

                // Gives the RTS level 50 ms to settle before the DTR pulse in ToggleReset.
                Thread.Sleep(50);
                result = ToggleReset();
            }

            return result;
        }

        /// <summary>
        /// Returns ERROR_RECONNECTING when the device is closed, when the driver reports an error,
        /// or on a short write. For example, 8 bytes written out of 10 counts as a failure.
        /// </summary>
        public Result WriteData(byte[] data)
        {
            Result result = Result.ERROR_RECONNECTING;

            lock (_lockObj)
            {
                if (_FTDI.IsOpen)
                {
                    uint items_written = 0;

                    if (_FTDI.Write(data, data.Length, ref items_written) == FTDI.FT_STATUS.FT_OK)
                    {
                        if (data.Length == items_written)
                        {
                            result = Result.NO_ERROR;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Does not wait for data: it asks how many bytes are queued and reads exactly that many.
        /// With nothing queued it returns an empty array, zero bytes and NO_ERROR. The result is
        /// ERROR only when the count query or the read fails, and data is replaced in every case.
        /// </summary>
        public Result ReadData(ref byte[] data, out uint numBytes)
        {
            Result result = Result.ERROR;
            UInt32 ftdiBytesAvaliable = 0;
            data = new byte[0];
            numBytes = 0;

            if (_FTDI.GetRxBytesAvailable(ref ftdiBytesAvaliable) == FTDI.FT_STATUS.FT_OK)
            {
                if (ftdiBytesAvaliable > 0)
                {
                    data = new byte[ftdiBytesAvaliable];
                    if (_FTDI.Read(data, ftdiBytesAvaliable, ref numBytes) == FTDI.FT_STATUS.FT_OK)
                    {
                        result = Result.NO_ERROR;
                    }
                }
                else
                {
                    result = Result.NO_ERROR;
                }
            }

            return result;
        }

        /// <summary>
        /// After a Menu reset this writes the single byte 0x04, the same byte RS232Connection names
        /// _endOfText. The write result is not checked.
        /// </summary>
        public void Ack()
        {
            if (_ResetMode == ResetMode.Menu)
            {
                this.WriteData(new byte[] { 0x04 });
            }
        }

        /// <summary>
        /// Changes the rate of the open device only. The next Open, including the one inside
        /// ToggleReset, puts it back to 38400.
        /// </summary>
        public bool SetBaudRate(int baudRate)
        {
            return (_FTDI.SetBaudRate((uint)baudRate) == FTDI.FT_STATUS.FT_OK);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Closing and reopening reapplies the line settings before the pulse. DTR goes high for 50
        /// ms and then low, and only the status of the final SetDTR(false) can turn a good open
        /// into ERROR.
        /// </summary>
        private Result ToggleReset()
        {
            Close();
            Result result = Open();

            if (result == Result.NO_ERROR)
            {
                _FTDI.SetDTR(true);

                Thread.Sleep(50);
                if (_FTDI.SetDTR(false) != FTDI.FT_STATUS.FT_OK)
                {
                    result = Result.ERROR;
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Static, so every FtdiDirectDriveConnection instance in the process waits on the same
        /// lock.
        /// </summary>
        static object _lockObj = new object();
    }
}
