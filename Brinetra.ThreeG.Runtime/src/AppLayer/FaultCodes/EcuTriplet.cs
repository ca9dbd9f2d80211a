#region Namespace Declarations
using System;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// Immutable identity of an ECU, made of manufacturer, ECU and variant GUIDs; it is compared
    /// by value through Equals and the operators.
    /// </summary>
    public class EcuTriplet
    {
        private readonly Guid manId, ecuId, varId;

        /// <summary>
        /// The manufacturer identifier
        /// </summary>
        public Guid Manufacturer
        {
            get
            {
                return manId;
            }
        }

        /// <summary>
        /// The ECU identifier
        /// </summary>
        public Guid Ecu
        {
            get
            {
                return ecuId;
            }
        }

        /// <summary>
        /// The variant identifier
        /// </summary>
        public Guid Variant
        {
            get
            {
                return varId;
            }
        }

        public EcuTriplet(Guid manufacturer, Guid ecu, Guid variant)
        {
            manId = manufacturer;
            ecuId = ecu;
            varId = variant;
        }

        public override bool Equals(object obj)
        {
            // Compares by value when obj is a triplet, so default collection comparers work.
            EcuTriplet other = obj as EcuTriplet;
            return (object)other != null && Equals(other);
        }

        public bool Equals(EcuTriplet other)
        {
            // Two triplets are equal only when all three GUIDs match; passing a null other throws.
            if (manId == other.Manufacturer && ecuId == other.Ecu && varId == other.Variant)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Combines the three GUIDs, consistent with Equals.
            return unchecked(manId.GetHashCode() ^ (ecuId.GetHashCode() * 397) ^ (varId.GetHashCode() * 31));
        }

        public static bool operator ==(EcuTriplet a, EcuTriplet b)
        {
            // Two null references are equal; a single null operand makes == false.
            if (((object)a == null) || ((object)b == null))
            {
                return (object)a == null && (object)b == null;
            }

            return a.Equals(b);
        }

        public static bool operator !=(EcuTriplet a, EcuTriplet b)
        {
            // The negation of ==, so two null references are not unequal.
            return !(a == b);
        }
    }
}
