using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class MilStatusMessage
    {
        /// <summary>
        /// Index values that mark the first and the last message of a list (the values are not given by the code).
        /// </summary>
        public enum StatusType
        {
            StartOfListItems = 0x00,
            EndOfListItems = 0xFF
        }

        private const int _minSize = 4;

        private const int _indexIdx = 2;
        private const int _statusIdx = 3;
        private const int _cmIdIdx = 4;

        public int Index { get; private set; }
        public bool MilStatus { get; private set; }
        public string CMId { get; private set; }

        public MilStatusMessage(List<byte> messageBytes)
        {
            Index = 0;
            MilStatus = false;
            CMId = string.Empty;

            // The index and status are single bytes. Any non-zero status byte means the MIL is on.
            if (messageBytes.Count >= _minSize)
            {

                Index = messageBytes[_indexIdx];
                MilStatus = Convert.ToBoolean(messageBytes[_statusIdx]);
                // A four-byte message reads the text from byte 4, the first byte past the end.
                CMId = ScanMath.ToChars(messageBytes, _cmIdIdx);
            }
        }
    }
}
