/*
 * Adds, verifies and strips a checksum on a byte list. EmptyChecksum reports a Length of zero.
 */
using System.Collections.Generic;

namespace Elbenor.Dataservers.DataserverFramework
{
    public interface IChecksumGenerator
    {
        void AppendChecksum(ref List<byte> data);
        bool Check(List<byte> data);
        void RemoveChecksum(ref List<byte> data);
        byte Length { get; }
    }
}
