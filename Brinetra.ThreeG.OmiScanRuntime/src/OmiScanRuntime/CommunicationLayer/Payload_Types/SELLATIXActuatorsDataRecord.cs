/*
 * Decodes two actuator messages from raw bytes. ActuatorListItem reads a little-endian index and
 * number, then turns the remaining bytes into text, one character per byte. ActuatorMessage
 * accepts only a ten-byte message whose byte 4 equals 13 and keeps its last five bytes as the
 * value.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    // Used data record type
    // RCT_ACTUATOR_LIST, RCT_NEW_ACTUATOR, RCT_LINE_ACTUATOR, RCT_RAW_UPDATE_ACTUATOR, RCT_FORMAT_UPDATE_ACTUATOR, RCT_INPUT_ACTUATOR

    public class ActuatorListItem
    {
        private const int _minSize = 6;
        private const int _IndexIdx = 2;
        private const int _numberIdx = 4;
        private const int _textIdx = 6;

        private int _actuatorIndex;
        private int _actuatorNumber;
        private string _text;

        public int ActuarorIndex { get { return _actuatorIndex; } }

        public int ActuatorNumber { get { return _actuatorNumber; } }

        public string Text { get { return _text; } }

        public ActuatorListItem(List<byte> messageBytes)
        {
            // Shorter messages leave both numbers at 0 and Text null; a message of exactly six
            // bytes gives empty text.
            if (messageBytes.Count >= _minSize)
            {
                // Bytes 2-3 and 4-5 are read low byte first: 0x10 then 0x01 gives 16 + 256 = 272.
                _actuatorIndex = ((messageBytes[2] + (messageBytes[3] * 256)));
                _actuatorNumber = ((messageBytes[4] + (messageBytes[5] * 256)));
                List<byte> textBytes = messageBytes.GetRange(_textIdx, (messageBytes.Count - _textIdx));
                _text = BuildString(textBytes);
            }
        }

        private static string BuildString(IEnumerable<byte> textBytes)
        {
            var text = new StringBuilder();
            foreach (byte b in textBytes)
                text.Append(Convert.ToChar(b));
            return text.ToString();
        }
    }

    public class ActuatorMessage
    {
        /// <summary>
        /// Ten bytes in all; with data starting at offset 5, exactly five value bytes remain.
        /// </summary>
        private const int _size = 1 + 2 + 1 + 1 + 5;
        private const int _formatIdx = 4;
        private const int _dataIdx = 5;

        private int _actuatorIndex;
        private List<byte> _value = new List<byte>(5);

        public int ActuatorIndex { get { return _actuatorIndex; } }

        public List<byte> Value { get { return _value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public ActuatorMessage(List<byte> messageBytes)
        {
            // Any other length is passed over without error, leaving Value as an empty list.
            // Within a ten-byte message, only format byte 13 is accepted; any other value throws.
            if (messageBytes.Count == _size)
            {
                _actuatorIndex = messageBytes[_actuatorIndex];
                if (messageBytes[_formatIdx] == 13)
                    _value = messageBytes.GetRange(_dataIdx, (messageBytes.Count - _dataIdx));
                else
                    throw new Exception("Invalid Omiscan Data format specified");
            }
        }
    }
}
