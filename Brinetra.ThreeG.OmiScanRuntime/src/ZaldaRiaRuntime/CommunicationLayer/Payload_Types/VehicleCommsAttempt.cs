/*
 * Decodes a vehicle communication attempt message of exactly four bytes into the attempt count at
 * index 2 and the protocol at index 3.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class VehicleCommsAttempt
    {
        private const int _msgLen = 4;
        private const int _countIdx = 2;
        private const int _commsTypeIdx = 3;

        private CommsType _protocol;
        public CommsType Protocol
        {
            get { return _protocol; }
        }

        private int _count;
        public int Count
        {
            get { return _count; }
        }

        private bool _end;
        public bool End
        {
            get { return _end; }
        }


        public VehicleCommsAttempt(List<byte> messageBytes)
        {
            if (messageBytes.Count == _msgLen)
            {
                _protocol = (CommsType)messageBytes[_commsTypeIdx];

                _count = Convert.ToInt16(messageBytes[_countIdx]);
                // A count of zero marks the end of the attempts. A message of the wrong length
                // leaves the count at zero but End false, so End alone tells the two cases apart.
                if (_count == 0)
                {
                    _end = true;
                }

            }
        }

    }
}
