/*
 * Signature for handling a request Message: returns an Error and outputs response bytes.
 */
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.DataTypes.ForceData
{
    public delegate Error ServiceCallback(Message requestMsg, out byte[] response);
}
