using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Download
{
    /// <summary>
    /// One contiguous block of data to download, starting at Address.
    /// </summary>
    public class DataBlock
    {
        private readonly List<byte> _data = new List<byte>();

        public uint Address { get; set; }

        public byte[] Data
        {
            get { return _data.ToArray(); }
        }

        public int Length
        {
            get { return _data.Count; }
        }

        /// <summary>
        /// Appends data at the end of the block.
        /// </summary>
        public void Add(byte[] data)
        {
            if (data != null)
            {
                _data.AddRange(data);
            }
        }

        public void Clear()
        {
            _data.Clear();
        }
    }
}
