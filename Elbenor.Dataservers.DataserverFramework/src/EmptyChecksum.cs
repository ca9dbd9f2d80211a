/*
 * A checksum generator that does nothing: appending and removing leave the data unchanged, every
 * check passes, and the length is zero.
 */
using System.Collections.Generic;

namespace Elbenor.Dataservers.DataserverFramework
{
    public class EmptyChecksum : IChecksumGenerator
    {
        public void AppendChecksum(ref List<byte> data)
        {
        }

        public bool Check(List<byte> data)
        {
            return true;
        }

        public void RemoveChecksum(ref List<byte> data)
        {
        }

        public byte Length
        {
            get { return 0; }
        }
    }
}
