using System;
using Brinetra.ThreeG.Utilities.Conversion;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Brinetra
{
    /// <summary>
    /// Reads a configuration value as a number, the way the device classes call it
    /// (channel.Config["J1962PrimaryPin"].ToUInt16()).
    /// </summary>
    internal static class ConfigValueExtensions
    {
        public static ushort ToUInt16(this string value)
        {
            return Convert.ToUInt16(ConvertUtil.ToUInt32(value));
        }

        public static uint ToUInt32(this string value)
        {
            return ConvertUtil.ToUInt32(value);
        }
    }
}
