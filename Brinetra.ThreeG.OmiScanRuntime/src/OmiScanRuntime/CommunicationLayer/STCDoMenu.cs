/*
 * Builds the four-byte menu command sent to the scan tool: the command type, the DoMenu
 * subcommand, then the menu level and key read from a ScanToolMenuId payload. The built bytes are
 * also kept in RawData.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCDoMenu : STCBase, ITxResponceMSG
    {
        public STCDoMenu()
        {
            Command = ScanToolSubCommand.DoMenu;
        }

        public override List<byte> CreateMessage()
        {
            // Payload must be a ScanToolMenuId, and its level and key must each fit 0 to 255, or
            // Convert.ToByte throws OverflowException.
            ScanToolMenuId menu = Payload as ScanToolMenuId;
            List<byte> msg = new List<byte>() { 
                (byte)ScanToolCommand.Command, 
                (byte)Command, 
                Convert.ToByte(menu.MenuLevel),
                Convert.ToByte(menu.MenuKey) };
            msg.TrimExcess();
            RawData = msg;
            return msg;
        }

        #region ITxResponceMSG Members

        public Queue<int> TimeOuts { get; set; }

        public List<ScanToolSubCommand> Msgs2Ignore { get; set; }

        #endregion
    }
}
