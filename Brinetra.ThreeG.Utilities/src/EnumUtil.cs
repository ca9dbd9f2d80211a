using System;
using System.Diagnostics;
using System.Reflection;

namespace Brinetra.ThreeG.Utilities
{
    public static class EnumUtil
    {
        /// <summary>
        /// Parses the specified value.
        /// </summary>
        /// <param name="value">String being parsed as Enum.</param>
        [DebuggerStepThrough]
        public static T Parse<T>(string value)
        {
            // Matching ignores case. Comma-separated names and numeric strings are accepted too.
            return (T) Enum.Parse(typeof(T), value, true);
        }

        [DebuggerStepThrough]
        public static bool TryParse<T>(string value, out T type)
        {
            var ret = false;

            try
            {
                type = (T) Enum.Parse(typeof(T), value, true);
                ret = true;
            }
            catch
            {
                type = default(T);
            }
            return ret;
        }

        [DebuggerStepThrough]
        public static Enum[] GetValues(Type enumType)
        {
            // Only direct enum types pass this check.
            if (enumType.BaseType != Type.GetType("System.Enum"))
                throw new ArgumentException("enumType parameter is not an System.Enum");
            // The public static fields of an enum are its members, in declaration order.
            FieldInfo[] fields = enumType.GetFields(BindingFlags.Public | BindingFlags.Static);
            Enum[] values = new Enum[fields.Length];
            for (int i = 0; i < fields.Length; i++) values[i] = (Enum)fields[i].GetValue(null);
            return values;
        }

        /// <summary>
        /// Used to simulate the Enum.HasFlag() method
        /// </summary>
        /// <param name="variable">The enumeration variable or field.</param>
        /// <param name="value">The value used for the comparison.</param>
        /// <returns>True if the flag is set, otherwise false.</returns>
        [DebuggerStepThrough]
        public static bool HasFlag(System.Enum variable, System.Enum value)
        {
            if (variable == null)
                return false;

            if (value == null)
                throw new ArgumentNullException("value");

            // Not as good as the .NET 4 version of this function, but should be good enough
            if (!Enum.IsDefined(variable.GetType(), value))
            {
                throw new ArgumentException(
                    string.Format(
                        "Enumeration type mismatch.  The flag is of type '{0}', was expecting '{1}'.",
                        value.GetType(), variable.GetType()));
            }

            // Example: variable 0x06, value 0x04 gives 0x06 & 0x04 == 0x04, which is true.
            ulong num = Convert.ToUInt64(value);
            return ((Convert.ToUInt64(variable) & num) == num);
        }
    }
}
