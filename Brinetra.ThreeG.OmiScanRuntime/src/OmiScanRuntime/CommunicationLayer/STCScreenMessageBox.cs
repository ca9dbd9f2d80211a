/*
 * Wraps an incoming screen message box. The ScreenMessageBox constructor parses the whole message,
 * and this class adds only the subcommand identity.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
   public class STCScreenMessageBox:STCBase
    {
       public STCScreenMessageBox()
       {
           Command = ScanToolSubCommand.ScreenMessageBox;
       }

       public override bool ParseMessage(List<byte> messageBytes)
       {
           Payload = new ScreenMessageBox(messageBytes);
           return Payload != null;
       }
    }    
}
