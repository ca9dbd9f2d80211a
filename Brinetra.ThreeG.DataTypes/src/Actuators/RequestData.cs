/*
 * Named pair of request and response byte lists. The constructor stores the given lists by
 * reference, so later changes to them show through.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.DataTypes.Actuators
{
    public class RequestData
    {
        public RequestData() { }

        public RequestData(string mnemonic, List<byte> request, List<byte> response)
        {
            Mnemonic = mnemonic;
            Request = request;
            Response = response;
        }

        public string Mnemonic { get; set; }

        public List<byte> Request { get; set; }

        public List<byte> Response { get; set; }
    }
}
