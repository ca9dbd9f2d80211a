/*
 * Carries the 32-bit seed from a security-access response; the seed can only be set by the
 * constructor.
 */
using System;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public class RequestSecurityAccessResponse
    {
        public RequestSecurityAccessResponse(UInt32 seed)
        {
            this.Seed = seed;
        }

        public UInt32 Seed { get; private set; }
    }
}
