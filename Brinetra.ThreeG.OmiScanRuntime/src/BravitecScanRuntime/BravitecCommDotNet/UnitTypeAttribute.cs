/*
 * Provides extension methods on any enum value that read one flag from an attribute on the
 * matching enum field. GetAttribute uses reflection to find the member named by the value and
 * returns its first attribute of the requested type, or null when there is none.
 * IsSELLATIXSupported, IsBanterAfterReset and IsRTSInverted each read one property of that result.
 * A value whose field lacks the attribute therefore makes the property access throw
 * NullReferenceException. SELLATIXSupportedAttribute carries the flag for the first of these
 * methods.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.BravitecScanRuntime.BravitecCommDotNet
{
    public static class UnitTypeAttributes
    {
        public static bool IsSELLATIXSupported(this Enum en)
        {
            return GetAttribute<SELLATIXSupportedAttribute>(en).SELLATIXSupported;
        }

        public static bool IsBanterAfterReset(this Enum en)
        {
            return GetAttribute<UnitResetAttribute>(en).HasMenuBanter;
        }

        public static bool IsRTSInverted(this Enum en)
        {
            return GetAttribute<RTSLineAttribute>(en).IsInverted;
        }

        public static T GetAttribute<T>(Enum en) where T : System.Attribute
        {
            Type type = en.GetType();  // gets type handler
            // ToString gives the field name for a defined value. An undefined value such as 99
            // becomes the text "99", which matches no member, so the result is null.
            MemberInfo[] memInfo = type.GetMember(en.ToString()); // gets information on the member

            if (memInfo != null && memInfo.Length > 0)
            {
                Object[] attrs = memInfo[0].GetCustomAttributes(typeof(T), false);

                // assuming there is only one attribute of this type... only check the first one
                if (attrs != null && attrs.Length > 0)
                {
                    return (T)attrs[0];
                }
            }
            // For an attribute class, default(T) is null.
            return default(T);
        }

    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class SELLATIXSupportedAttribute : Attribute
    {
        public bool SELLATIXSupported { get; private set; }
        public SELLATIXSupportedAttribute(bool p_SELLATIXSupported)
            : base()
        {
            this.SELLATIXSupported = p_SELLATIXSupported;
        }
    }
}
