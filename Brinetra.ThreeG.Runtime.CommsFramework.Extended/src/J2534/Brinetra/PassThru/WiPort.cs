using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.WiPort;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Utilities.Conversion;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.J2534
{
    /// <summary>
    /// The VCI's Wi-Fi module, reached through the VCI's J2534 library (the device the
    /// "PassThruName" setting names): the device is opened for it, and its settings are read and
    /// written with the vendor ioctls GET/SET_WIPORT_CONFIG on the device, as "Name=value" lines
    /// (the IWiPortConfig property names; addresses dotted, byte arrays in hex). A device that
    /// cannot be opened gives GetWiPortConfig an Error back; any other J2534 failure is thrown as a
    /// J2534Exception named for the error.
    /// </summary>
    public class WiPort
    {
        public const int GET_WIPORT_CONFIG = 0x10010;
        public const int SET_WIPORT_CONFIG = 0x10011;
        private const int ConfigSize = 2048;

        private uint _deviceId;

        public bool IsOpen { get; private set; }

        /// <summary>
        /// Loads the VCI's library and opens the device.
        /// </summary>
        public J2534Error Open()
        {
            if (IsOpen)
            {
                return J2534Error.STATUS_NOERROR;
            }

            J2534DeviceInformation info;
            if (J2534Information.GetJ2534RegistryInfo(ConfigurationSettings.AppSettings["PassThruName"], out info) != null || !J2534Dll.LoadPassThruLibrary(info))
            {
                return J2534Error.ERR_DEVICE_NOT_CONNECTED;
            }

            J2534Error result = J2534Dll.PassThruOpen(null, ref _deviceId);
            IsOpen = result == J2534Error.STATUS_NOERROR;
            return result;
        }

        public J2534Error Close()
        {
            IsOpen = false;
            return J2534Dll.PassThruClose(_deviceId);
        }

        /// <summary>
        /// Fills config with the module's settings.
        /// </summary>
        public Error GetWiPortConfig(IWiPortConfig config)
        {
            // No VCI (or none that opens) is the wizard's error to show, not an exception.
            J2534Error result = Open();
            if (result != J2534Error.STATUS_NOERROR)
            {
                return new Error(new J2534Exception(result), ErrorLevel.Major, ErrorNumberType.DeviceError, "PassThruOpen failed: " + result, string.Empty);
            }

            string text = Ioctl(GET_WIPORT_CONFIG, string.Empty);
            foreach (string line in text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = line.IndexOf('=');
                PropertyInfo property = equals < 0 ? null : typeof(IWiPortConfig).GetProperty(line.Substring(0, equals));
                if (property != null)
                {
                    property.SetValue(config, Parse(property.PropertyType, line.Substring(equals + 1)), null);
                }
            }

            return null;
        }

        /// <summary>
        /// Writes config's settings to the module.
        /// </summary>
        public void SetWiPortConfig(IWiPortConfig config)
        {
            StringBuilder text = new StringBuilder();
            foreach (PropertyInfo property in typeof(IWiPortConfig).GetProperties())
            {
                if (property.Name == "PassPhrase" && !config.KeyIsPassphrase)
                {
                    // A raw (WEP) key has no passphrase text.
                    continue;
                }

                object value = property.GetValue(config, null);
                byte[] bytes = value as byte[];
                text.Append(property.Name).Append('=').Append(bytes != null ? ConvertUtil.HexBytestoStr(bytes.Length, false, bytes) : Convert.ToString(value, CultureInfo.InvariantCulture).TrimEnd('\0')).Append('\n');
            }

            Ioctl(SET_WIPORT_CONFIG, text.ToString());
        }

        private static object Parse(Type type, string value)
        {
            if (type == typeof(IPAddress))
            {
                return value.Length == 0 ? null : IPAddress.Parse(value);
            }

            if (type == typeof(byte[]))
            {
                return ConvertUtil.ToByteArray(value);
            }

            return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sends text to the module with the ioctl (opening the device first when needed) and gives
        /// its answer.
        /// </summary>
        private string Ioctl(int ioctlId, string text)
        {
            J2534Error result = Open();
            if (result != J2534Error.STATUS_NOERROR)
            {
                throw new J2534Exception(result);
            }

            byte[] input = Encoding.ASCII.GetBytes(text);
            IntPtr inBuffer = Marshal.AllocHGlobal(Math.Max(input.Length, 1));
            IntPtr outBuffer = Marshal.AllocHGlobal(ConfigSize);
            try
            {
                Marshal.Copy(input, 0, inBuffer, input.Length);
                J2534Dll.SBYTE_ARRAY inArray = new J2534Dll.SBYTE_ARRAY { NumOfBytes = (uint)input.Length, BytePtr = inBuffer };
                J2534Dll.SBYTE_ARRAY outArray = new J2534Dll.SBYTE_ARRAY { NumOfBytes = ConfigSize, BytePtr = outBuffer };
                result = J2534Dll.PassThruIoctl((int)_deviceId, ioctlId, ref inArray, ref outArray);
                if (result != J2534Error.STATUS_NOERROR)
                {
                    throw new J2534Exception(result);
                }

                byte[] output = new byte[Math.Min(outArray.NumOfBytes, ConfigSize)];
                Marshal.Copy(outBuffer, output, 0, output.Length);
                return Encoding.ASCII.GetString(output);
            }
            finally
            {
                Marshal.FreeHGlobal(inBuffer);
                Marshal.FreeHGlobal(outBuffer);
            }
        }
    }
}
