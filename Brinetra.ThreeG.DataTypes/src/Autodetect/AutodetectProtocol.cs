/*
 * Flags enum with a single member, Undefined, equal to zero.
 */
using System;

namespace Brinetra.ThreeG.DataTypes.Autodetect
{
    [Flags]
    public enum AutodetectProtocol
    {
        Undefined = 0x0000
    }
}
