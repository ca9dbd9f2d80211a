using System;
using System.IO;
using System.Reflection;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// Turns the raw bytes of a live item into its value. This base reads the item's bits and
    /// applies its Scaler and Offset; the scaling classes named in the database derive from it.
    /// </summary>
    public class Scaling : IScaling
    {
        protected LiveDataItem _liveDataItem;

        public Scaling(LiveDataItem liveItem)
        {
            _liveDataItem = liveItem;
        }

        /// <summary>
        /// Creates the named scaling class for the item: the assembly is loaded from the file when
        /// it exists, else by its name, and the class is given the item.
        /// </summary>
        public static Scaling CreateScaling(string dllName, string nameSpace, string className, LiveDataItem liveItem)
        {
            Assembly assembly = File.Exists(dllName) ? Assembly.LoadFrom(dllName) : Assembly.Load(dllName);
            Type type = assembly.GetType(nameSpace + "." + className, true);
            return (Scaling)Activator.CreateInstance(type, liveItem);
        }

        public virtual bool Final { get { return true; } }

        public virtual Scaling Next(int pos)
        {
            return null;
        }

        public virtual double scale(byte[] rawData)
        {
            return loadData(rawData) * _liveDataItem.Scaler + _liveDataItem.Offset;
        }

        public virtual int scale(byte[] rawData, out byte[] outData)
        {
            outData = BitConverter.GetBytes(scale(rawData));
            return 0;
        }

        /// <summary>
        /// Reads DataWidth bytes from DataPosition (big-endian unless the item is little-endian),
        /// keeps the bits of Mask (0 keeps all) shifted down to bit 0, and reads them as two's
        /// complement when the item is signed.
        /// </summary>
        protected double loadData(byte[] rawData)
        {
            int width = Math.Max(1, Math.Min(_liveDataItem.DataWidth, 8));
            ulong raw = 0;
            for (int i = 0; i < width; i++)
            {
                int index = _liveDataItem.IsLittleEndian ? _liveDataItem.DataPosition + width - 1 - i : _liveDataItem.DataPosition + i;
                raw = (raw << 8) | rawData[index];
            }
            int bits = width * 8;
            ulong mask = _liveDataItem.Mask;
            if (mask != 0)
            {
                raw &= mask;
                while ((mask & 1) == 0)
                {
                    mask >>= 1;
                    raw >>= 1;
                }
                bits = 0;
                while (mask != 0)
                {
                    mask >>= 1;
                    bits++;
                }
            }
            if (_liveDataItem.IsSigned && bits < 64 && (raw & (1UL << (bits - 1))) != 0)
            {
                return (double)((long)raw - (1L << bits));
            }
            return raw;
        }
    }
}
