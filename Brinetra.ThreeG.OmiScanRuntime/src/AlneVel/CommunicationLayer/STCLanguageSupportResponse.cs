/*
 * Turns the language support reply into a LanguageSupport payload, passing it the whole byte list;
 * returns true whenever that constructor completes.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class STCLanguageSupportResponse : STCBase
    {
        public STCLanguageSupportResponse() { Command = ScanToolSubCommand.LanguageSupportResponse; }

        public override bool ParseMessage(List<byte> messageBytes)
        {
            Payload = new LanguageSupport(messageBytes);
            return (Payload != null);
        }

    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
