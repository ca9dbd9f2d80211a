/*
 * Decodes a readiness message into the readiness type at index 2, the supported result at index 5
 * and text from index 6.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class SystemReadinessMessage
    {
        private const int _minSize = 7;

        private const int _typeIdx = 2;
        private const int _supportedIdx = 5;
        private const int _textIdx = 6;

        public SystemReadiness SysReadinessType { get; private set; }
        public int TestId { get; private set; }
        public SystemReadinessResult Supported { get; private set; }
        public string Text { get; private set; }

        public SystemReadinessMessage(List<byte> messageBytes)
        {
            // These defaults remain when the message is shorter than seven bytes, so a short
            // message reads as an Invalid, not-supported item with empty text.
            SysReadinessType = SystemReadiness.Invalid;
            TestId = 0;
            Supported = SystemReadinessResult.NotSupported;
            Text = string.Empty;


            if (messageBytes.Count >= _minSize)
            {

                // Both bytes are cast to their enums without a range check.
                SysReadinessType = (SystemReadiness)messageBytes[_typeIdx];
                Supported = (SystemReadinessResult)messageBytes[_supportedIdx];
                Text = ScanMath.ToChars(messageBytes, _textIdx);
            }
        }
    }
}
