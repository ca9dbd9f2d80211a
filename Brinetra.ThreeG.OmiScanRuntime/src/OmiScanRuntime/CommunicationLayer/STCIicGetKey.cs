/*
 * Sends a three-byte request for the IIC key and parses the reply, which carries the key as ASCII
 * text after the two header bytes.
 */
using System.Collections.Generic;
using System.Text;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCIicGetKey: STCBase
    {
        const int _shortKeyLen = 22;
        const int _longKeyLen = 27;
        const int _keyStart = 2;

        public STCIicGetKey()
        {
            Command = ScanToolSubCommand.IicGetKey;
        }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            bool result = false;

            // Only replies of 22 or 27 bytes are accepted, giving keys of 20 or 25 characters; a
            // 22-byte reply, for example, yields GetRange(2, 20). Other lengths return false and
            // leave Payload untouched.
            if (messageBytes.Count == _shortKeyLen || messageBytes.Count == _longKeyLen)
            {
                List<byte> byteKey = messageBytes.GetRange(_keyStart, messageBytes.Count - _keyStart);
                Payload = ASCIIEncoding.ASCII.GetString(byteKey.ToArray());
                result = true;
            }
            return result;
        }

        public override List<byte> CreateMessage()
        {
            List<byte> message = new List<byte>() {
                (byte)ScanToolCommand.Command,
                (byte)Command, 
                (byte)0 };  // delay 
            message.TrimExcess();
            RawData = message;
            return message;
        }
    }
}
