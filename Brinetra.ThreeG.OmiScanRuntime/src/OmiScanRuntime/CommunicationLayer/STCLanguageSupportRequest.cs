/*
 * Builds the outgoing language support request, a two-byte frame of 0x10 and the command byte, and
 * also stores it in RawData.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCLanguageSupportRequest : STCBase
    {  
        public STCLanguageSupportRequest() : base()
        {
            this.Command = ScanToolSubCommand.LanguageSupportRequest;
        }

        public override List<byte> CreateMessage()
        {
            var toReturn = new List<byte>() { 0x010, (byte)this.Command };
            this.RawData = toReturn;
            return toReturn;
        }
    }
}
