using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCLiveDataItemsSupported : STCBase
    {
        private const int _iMsgSize = 3;
        private const int _iItemsSupportedIndex = 2;

        public STCLiveDataItemsSupported()
        {
            Command = ScanToolSubCommand.LiveDataItemsSupported;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            if (_iMsgSize == messageBytes.Count)
            {
                // Stores the raw byte, so Payload is a boxed byte rather than a payload class.
                Payload = messageBytes[_iItemsSupportedIndex]; // yes.. it's a double up, but sometimes THIS carries a Byte!
            }
            // Payload stays as set by any earlier parse when the length check fails, so a reused
            // instance can still report true.
            return Payload != null;
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
