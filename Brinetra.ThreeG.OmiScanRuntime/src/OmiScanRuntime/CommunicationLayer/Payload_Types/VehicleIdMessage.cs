/*
 * Decodes a vehicle-identification message: byte 2 is cast to the info type, and every byte from
 * offset 3 onward becomes one character of Text.
 */
using System;
using System.Collections.Generic;


namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public class VehicleIdMessage
    {
        private const int _minSize = 3;
        private const int _typeIdx = 2;
        private const int _textIdx = 3;

        private VehicleInfoType _type;
        private string _text;

        public VehicleInfoType Type { get { return _type; } }

        public string Text { get { return _text; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public VehicleIdMessage(List<byte> messageBytes)
        {
            // Messages under three bytes leave Type at its default and Text null; a message of
            // exactly three bytes gives an empty Text.
            if (messageBytes.Count >= _minSize)
            {
                _type = (VehicleInfoType)messageBytes[_typeIdx];
                _text = string.Empty;
                foreach (byte b in messageBytes.GetRange(_textIdx, (messageBytes.Count - _textIdx)))
                    _text += Convert.ToChar(b);
            }
        }
    }
}
