/*
 * Decodes a screen message into the keys byte at index 2 and the text from index 3; a message
 * under three bytes gives NO_KEY and empty text.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class ScreenMessageBox
    {
        private const int _minSize = 3;
        private const int _keysIdx = 2;
        private const int _textIdx = 3;

        public string MsgText { get; set; }
        public ScanToolKeys Keys { get; set; }

        public ScreenMessageBox(List<byte> messageBytes)
        {
            if (messageBytes.Count >= _minSize)
            {
                try
                {
                    // The byte is parsed through its decimal text into ScanToolKeys; if the parse
                    // throws, the keys fall back to NO_KEY.
                    Keys = (ScanToolKeys)Enum.Parse(typeof(ScanToolKeys), messageBytes[_keysIdx].ToString());
                }
                catch
                {
                    Keys = ScanToolKeys.NO_KEY;
                }
                MsgText = ScanMath.ToChars(messageBytes, _textIdx);

            }
            else
            {
                Keys = ScanToolKeys.NO_KEY;
                MsgText = string.Empty;
            }
        }

    }
}
