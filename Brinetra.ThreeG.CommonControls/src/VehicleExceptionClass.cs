/*
 * An internal exception type with the three usual constructors, each passing its message and inner
 * exception unchanged to Exception.
 */
using System;

namespace Brinetra.ThreeG.CommonControls
{
    class VehicleExceptionClass : Exception
    {
        public VehicleExceptionClass()
        {
        }

        public VehicleExceptionClass(string message) :
            base(message)
        {
        }

        public VehicleExceptionClass(string message, Exception innerExecption) :
            base(message, innerExecption)
        {
        }
    }
}
