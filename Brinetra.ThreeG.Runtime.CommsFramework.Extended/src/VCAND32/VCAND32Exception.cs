/*
 * An exception type for XL driver failures. CheckForError builds it from the status name and the
 * driver's error string, then wraps it in an Error.
 */
using System;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.VCAND32
{
    public class VCAND32Exception : ApplicationException
    {
        public VCAND32Exception()
        {
        }

        public VCAND32Exception(string message)
            : base(message)
        {
        }

        public VCAND32Exception(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
