/*
 * Talks to the scan unit through a J2534 pass-thru interface. The constructor picks the registered
 * device whose name and type match configuration. Open loads that device's library, opens the
 * device and connects one channel at 38400 baud. Reads, writes and handshake-line changes then go
 * through PassThruIoctl with vendor ioctl ids, using unmanaged buffers that are freed after each
 * call. A reset is split in two: BeginReset drives DTR and RTS low, and CompleteReset sets the
 * mode line and then adds DTR. After CompleteReset, the next successful read discards a lone zero
 * byte. deviceLock serializes the native calls that use the channel.
 */
using System;
using System.Runtime.InteropServices;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Registry;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.OmiScanRuntime.OmiCommDotNet;

namespace Brinetra.ThreeG.BravitecScanRuntime.BravitecCommDotNet
{
    public class PassThruConnection : IConnection
    {
        public delegate void PortMonitoringDelegate();

        #region Private Vars

        /// <summary>
        /// Ioctl ids for PassThruIoctl: READ_H8 is used by ReadPassThruData, WRITE_H8 by
        /// WritePassThruData and SET_HS_H8 by SetResetCommand.
        /// </summary>
        private const int READ_H8 = 0x00010003;
        private const int WRITE_H8 = 0x00010004;
        private const int SET_HS_H8 = 0x00010005;
        /// <summary>
        /// Protocol id passed to PassThruConnect when the channel is opened.
        /// </summary>
        private const uint H8_OMISCAN_PROTOCOL = 0x0000A000;
        /// <summary>
        /// Line bit masks that SetResetValuesForMode combines. For example, RTS_High | DTR_High
        /// gives 0xC000, which drives both lines high.
        /// </summary>
        private const uint RTS_High = 0x00008000;
        private const uint DTR_High = 0x00004000;
        private const uint DTR_And_RTS_Low = 0x00000000;
        /// <summary>
        /// Size of the receive buffer handed to the driver on each read. SerialMessageBulder
        /// accepts the same value as its largest frame length.
        /// </summary>
        private const uint MAX_PACKET_LENGTH = 4128;

        /// <summary>
        /// Per instance, unlike the static lock in FtdiDirectDriveConnection.
        /// </summary>
        private object deviceLock = new object(); //Object for Threadsafe work

        private uint _deviceId;
        private int _channelId;
        /// <summary>
        /// These defaults survive only if reading configuration throws before the matching
        /// assignment.
        /// </summary>
        private string _selectedDeviceName = "Vehicle Interface";
        private string _selectedDeviceType = "DashTwo";
        private string _selectedDeviceRegistry = "Brinetra Ltd. - BravitecPassThru";
        /// <summary>
        /// Set as soon as the library loads, so ClosePassThruDevice unloads it even when opening
        /// the device or channel fails later.
        /// </summary>
        private bool _driverLoaded;
        /// <summary>
        /// Set by CompleteReset and cleared by the next successful ReadData, which drops a single
        /// zero byte when it is the whole read.
        /// </summary>
        private bool _checkForNullChar;
        /// <summary>
        /// Left null by the constructor when no registered device matches the configured name and
        /// type.
        /// </summary>
        private J2534DeviceInformation _registryInformation;

        #endregion

        #region Public Functions

        /// <summary>
        /// Reads the device name, type and registry key from configuration. An exception partway
        /// through keeps the defaults for the settings not yet read.
        /// </summary>
        public PassThruConnection()
        {
            string[] passThruDevices = J2534Information.DeviceNames;

            try
            {
                _selectedDeviceName = ConfigurationSettings.AppSettings["PassThruName"];
                _selectedDeviceType = ConfigurationSettings.AppSettings["PassThruVersion"];
                // A missing PassThruRegistry key falls back to the same text as the field default.
                _selectedDeviceRegistry = ConfigurationSettings.AppSettings.ContainsKey("PassThruRegistry") ? ConfigurationSettings.AppSettings["PassThruRegistry"] : "Brinetra Ltd. - BravitecPassThru";
            }
            catch { }

            //Loop through the configured names look for a match
            foreach (string name in passThruDevices)
            {

                // Each registered name is split at '-'. For example, "Vehicle Interface - DashTwo"
                // gives the name "Vehicle Interface" and the type "DashTwo"; any text after a
                // second '-' is ignored.
                string foundName = name.Split('-')[0].TrimEnd();
                string foundType = name.Split('-')[1].TrimStart();
                if ((foundType == _selectedDeviceType) && foundName == _selectedDeviceName)
                {
                    J2534DeviceInformation devInformation;
                    J2534Information.GetJ2534RegistryInfo(foundName, foundType,_selectedDeviceRegistry, out devInformation);
                    _registryInformation = devInformation;
                    // The first match wins; later registered devices are not examined.
                    return;
                }
            }
        }

        public bool IsOpen
        {
            get
            {
                // Needs the library loaded and nonzero device and channel ids. ClosePassThruDevice
                // zeroes all three.
                return (_driverLoaded && (_deviceId > 0) && (_channelId > 0));
            }
        }

        public Result Open(uint location)
        {
            throw new Exception("PassThru Conection does not support Open(uint location) method");
        }

        public Result Open(string description)
        {
            throw new Exception("PassThru Conection does not support Open(string description) method");
        }
        /// <summary>
        /// On any failed step the partly opened device and the library are released straight away,
        /// leaving IsOpen false.
        /// </summary>
        public Result Open()
        {
            Result result = Result.NO_ERROR;

            if (!OpenPassThruDevice())
            {
                ClosePassThruDevice();
                result = Result.ERROR;
            }

            return result;
        }

        /// <summary>
        /// Two tries, each after a 100 ms pause and a full close. COMMS_LOST is returned only when
        /// both fail.
        /// </summary>
        public Result ReOpen()
        {
            Result result = Result.COMMS_LOST;

            for (int i = 0; i < 2; i++)
            {
                System.Threading.Thread.Sleep(100);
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
            ClosePassThruDevice();
        }

        /// <summary>
        /// Drops DTR and RTS together. It returns ERROR when the connection is not open or the
        /// ioctl fails.
        /// </summary>
        public Result BeginReset()
        {
            Result result = Result.ERROR;

            if (SetResetCommand(DTR_And_RTS_Low))
            {
                result = Result.NO_ERROR;
            }

            return result;
        }

        /// <summary>
        /// Sends two handshake commands 5 ms apart. Menu sends 0x0000 and then 0x4000, raising DTR
        /// last. Program sends 0x8000 and then 0xC000, so RTS is high before DTR is added. A mode
        /// other than these two throws from SetResetValuesForMode before any line changes.
        /// </summary>
        public Result CompleteReset(ResetMode mode)
        {
            Result result = Result.ERROR;

            uint modeValueOnly = 0;
            uint modeAndResetCompleteValue = 0;

            SetResetValuesForMode(mode, ref modeValueOnly, ref modeAndResetCompleteValue);

            if ((modeValueOnly != 0xFFFFFFFF) && (modeAndResetCompleteValue != 0x0000))
            {
                if (SetResetCommand(modeValueOnly))
                {
                    result = Result.NO_ERROR;
                }

                if (result == Result.NO_ERROR)
                {
                    System.Threading.Thread.Sleep(5);
                    if (SetResetCommand(modeAndResetCompleteValue))
                    {
                        result = Result.NO_ERROR;
                    }
                }
            }
            // Set whatever the outcome of the commands above. The unit can answer a reset with a
            // single zero byte, which ReadData then hides.
            _checkForNullChar = true;

            return result;
        }

        public Result WriteData(byte[] data)
        {
            if (!WritePassThruData(data))
            {
                return Result.ERROR_RECONNECTING;
            }

            return Result.NO_ERROR;
        }

        /// <summary>
        /// When nothing is received, or the read fails, data keeps the caller's array and numBytes
        /// is 0. An ioctl error becomes ERROR_RECONNECTING.
        /// </summary>
        public Result ReadData(ref byte[] data, out uint numBytes)
        {
            Result result = Result.NO_ERROR;
            numBytes = 0;

            if (ReadPassThruData(ref data, out numBytes))
            {
                if (_checkForNullChar)
                {
                    _checkForNullChar = false;

                    // Example: the first read after a reset returns [0x00], which is reported as 0
                    // bytes. A first read of [0x00, 0x10] passes through unchanged, yet the flag
                    // is still cleared.
                    if ((numBytes == 1) && (data[0] == 0))
                    {
                        numBytes = 0;
                    }
                }

                result = Result.NO_ERROR;
            }
            else
            {
                result = Result.ERROR_RECONNECTING;
            }
            return result;
        }

        public void Ack()
        {
            //Not used
        }

        /// <summary>
        /// The channel rate is fixed at 38400 by PassThruConnect, so this always reports failure.
        /// </summary>
        public bool SetBaudRate(int baudRate)
        {
            return false;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Each step depends on the one before. Open calls ClosePassThruDevice on false to undo
        /// whatever succeeded.
        /// </summary>
        private bool OpenPassThruDevice()
        {
            if (!J2534Dll.LoadPassThruLibrary(_registryInformation))
            {
                return false;
            }

            _driverLoaded = true;
    
            if (J2534Dll.PassThruOpen(null, ref _deviceId) != J2534Error.NO_ERROR)
            {
                return false;
            }

            // Flags are 0 and the rate is 38400. The driver writes the new channel id into
            // _channelId.
            if (J2534Dll.PassThruConnect(_deviceId, H8_OMISCAN_PROTOCOL, 0, 38400, ref _channelId) != J2534Error.NO_ERROR)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Disconnects the channel, closes the device and unloads the library under the lock, then
        /// zeroes the ids even if nothing was loaded. A second call therefore only clears fields.
        /// </summary>
        private void ClosePassThruDevice()
        {
            if (_driverLoaded)
            {
                lock (deviceLock)
                {
                    if (_channelId > 0)
                    {
                        J2534Dll.PassThruDisconnect(_channelId);
                    }

                    if (_deviceId > 0)
                    {
                        J2534Dll.PassThruClose(_deviceId);
                    }

                    J2534Dll.UnloadPassThruDll();
                }
            }

            _channelId = 0;
            _deviceId = 0;
            _driverLoaded = false;
        }

        /// <summary>
        /// Copies data into unmanaged memory and passes a two-byte output buffer. Both are freed
        /// inside the lock right after the ioctl, so nothing stays allocated on any return path.
        /// </summary>
        private bool WritePassThruData(byte[] data)
        {
            J2534Error resp = J2534Error.NO_ERROR;

            J2534Dll.SBYTE_ARRAY bytePtrWrite = CreateSByteArray(data);
            J2534Dll.SBYTE_ARRAY bytePtrRead = CreateSByteArray(new byte[2]);

            lock (deviceLock)
            {
                resp = J2534Dll.PassThruIoctl(_channelId, WRITE_H8, ref bytePtrWrite, ref bytePtrRead);

                FreeSByteArray(bytePtrWrite);
                FreeSByteArray(bytePtrRead);

                if (resp == J2534Error.INVALID_CHANNEL_ID)
                {
                    return false;
                }
            }
            return (resp == J2534Error.NO_ERROR);
        }

        /// <summary>
        /// The driver fills a 4128-byte unmanaged buffer. NumOfBytes is passed by ref and read back
        /// as the received count, and exactly that many bytes are copied into a new array. Both
        /// buffers are freed inside the lock after the copy.
        /// </summary>
        private bool ReadPassThruData(ref byte[] data, out uint numBytes)
        {
            byte[] tmp = new byte[MAX_PACKET_LENGTH];
            J2534Error resp = J2534Error.NO_ERROR;

            J2534Dll.SBYTE_ARRAY bytePtrRead = CreateSByteArray(new byte[2]);
            J2534Dll.SBYTE_ARRAY bytePtrBuffer = CreateSByteArray(tmp);
            numBytes = 0;

            lock (deviceLock)
            {
                resp = J2534Dll.PassThruIoctl(_channelId, READ_H8, ref bytePtrRead, ref bytePtrBuffer);
    
                //Check to make sure response was possitive
                if ((resp == J2534Error.NO_ERROR) && (bytePtrBuffer.NumOfBytes > 0))
                {
                    numBytes = bytePtrBuffer.NumOfBytes;
                    data = new Byte[bytePtrBuffer.NumOfBytes];
                    Marshal.Copy(bytePtrBuffer.BytePtr, data, 0, (int)bytePtrBuffer.NumOfBytes);
                }

                FreeSByteArray(bytePtrRead);
                FreeSByteArray(bytePtrBuffer);
            }

            return (resp == J2534Error.NO_ERROR);
        }

        /// <summary>
        /// Does nothing and returns false unless IsOpen. The value is narrowed to Int16, which in
        /// the default unchecked context keeps the low 16 bits (0xC000 becomes -16384), and it is
        /// pinned so that its address can be passed as the ioctl input with no output buffer.
        /// </summary>
        private bool SetResetCommand(uint resetValue)
        {
            J2534Error resp = J2534Error.FAILED;

            if (IsOpen)
            {
                lock (deviceLock)
                {
                    GCHandle passthruHandle = GCHandle.Alloc((Int16)resetValue, GCHandleType.Pinned);

                    resp = J2534Dll.PassThruIoctl(_channelId, SET_HS_H8, passthruHandle.AddrOfPinnedObject(), IntPtr.Zero);

                    passthruHandle.Free();
                }
            }

            return resp == J2534Error.NO_ERROR;
        }

        /// <summary>
        /// Allocates exactly data.Length bytes of unmanaged memory and copies the array into it.
        /// Every result must go to FreeSByteArray, as both callers do.
        /// </summary>
        private static J2534Dll.SBYTE_ARRAY CreateSByteArray(byte[] data)
        {
            J2534Dll.SBYTE_ARRAY sbyte_array = new J2534Dll.SBYTE_ARRAY { NumOfBytes = (uint)data.Length, BytePtr = Marshal.AllocHGlobal(data.Length) };
            Marshal.Copy(data, 0, sbyte_array.BytePtr, data.Length);
            return sbyte_array;
        }

        private static void FreeSByteArray(J2534Dll.SBYTE_ARRAY sbyte_array)
        {
            Marshal.FreeHGlobal(sbyte_array.BytePtr);
        }

        /// <summary>
        /// Menu maps to 0x0000 and then DTR_High. Program maps to RTS_High and then RTS_High |
        /// DTR_High. Any other mode throws, so CompleteReset sends nothing.
        /// </summary>
        private void SetResetValuesForMode(ResetMode mode, ref uint modeValueOnly, ref uint modeAndResetCompleteValue)
        {
            if (mode == ResetMode.Menu)
            {
                modeValueOnly = 0x0000;
                modeAndResetCompleteValue = DTR_High;
            }
            else if (mode == ResetMode.Program)
            {
                modeValueOnly = RTS_High;
                modeAndResetCompleteValue = RTS_High | DTR_High;
            }
            else
            {
                throw new Exception("Reset mode not known, unable to perform CompleteReset");
            }
        }

        /// <summary>
        /// The byte count is twice the element count: three Int16 values give NumOfBytes 6 and a
        /// 6-byte allocation.
        /// </summary>
        protected static J2534Dll.SBYTE_ARRAY CreateSByteArray(Int16[] data)
        {
            J2534Dll.SBYTE_ARRAY sbyte_array = new J2534Dll.SBYTE_ARRAY { NumOfBytes = (uint)(data.Length * 2), BytePtr = Marshal.AllocHGlobal((Int16)(2 * data.Length)) };
            Marshal.Copy(data, 0, sbyte_array.BytePtr, (Int16)data.Length);
            return sbyte_array;
        }

        #endregion
    }
}
