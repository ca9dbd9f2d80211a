/*
 * Marks an enum field with whether its unit's RTS mode line is inverted. Connections read it
 * through IsRTSInverted and XOR it with the wanted level.
 */
using System;

namespace Brinetra.ThreeG.BravitecScanRuntime.BravitecCommDotNet
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class RTSLineAttribute : Attribute
    {
        public bool IsInverted { get; private set; }

        public RTSLineAttribute(bool p_isInverted)  : base()
        {
            this.IsInverted = p_isInverted;
        }
    }
}
