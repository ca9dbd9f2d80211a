/*
 * Marks an enum field with a HasMenuBanter flag, read back through the IsBanterAfterReset
 * extension method.
 */
using System;

namespace Brinetra.ThreeG.BravitecScanRuntime.BravitecCommDotNet
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
    class UnitResetAttribute : Attribute
    {
        public bool HasMenuBanter { get; private set; }
        public UnitResetAttribute(bool p_hasMenuBanter):base()
        {
            this.HasMenuBanter = p_hasMenuBanter;
        }
    }
}
