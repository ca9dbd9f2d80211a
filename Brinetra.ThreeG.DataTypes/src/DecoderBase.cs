/*
 * Base for decoders that turn stored bytes into a string through Decode, which also returns an
 * Error.
 */
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.DataTypes
{
    public abstract class DecoderBase
    {
        protected byte[] _data;
        public abstract Error Decode(out string decodedBytes);
        public DecoderBase()
        {
            
        }
        public DecoderBase(byte[] data)
        {
            // Copies the input, so later changes to the caller's array leave _data unchanged.
            _data = new byte[data.Length];
            System.Array.Copy(data, _data, data.Length);
        }
    } 
}
