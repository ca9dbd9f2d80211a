/*
 * Builds a three-byte remote key-change command whose last byte is the Payload converted with
 * Convert.ToByte.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCKeysRemoteChange : STCBase, ITxResponceMSG
    {
        public STCKeysRemoteChange()
        {
            Command = ScanToolSubCommand.KeysRemoteChange;
        }

        public override List<byte> CreateMessage()
        {
            // Payload must convert to a number from 0 to 255, or Convert.ToByte throws.
            List<byte> message = new List<byte>() { 
                (byte)ScanToolCommand.Command, 
                (byte)Command,
                Convert.ToByte(Payload)};
            message.TrimExcess();
            return message;
        }
        #region ITxResponceMSG Members

        /// <summary>
        /// TimeOuts and Msgs2Ignore stay null unless a caller assigns them.
        /// </summary>
        public Queue<int> TimeOuts { get; set; }

        public List<ScanToolSubCommand> Msgs2Ignore { get; set; }

        #endregion
    }
}
