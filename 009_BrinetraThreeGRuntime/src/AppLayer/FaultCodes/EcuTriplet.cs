#region Namespace Declarations
using System;
#endregion

namespace Brinetra.ThreeG.Runtime.AppLayer.FaultCodes
{
    /// <summary>
    /// Immutable identity of an ECU, made of manufacturer, ECU and variant GUIDs; it is compared
    /// only through the typed Equals and the operators.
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
            // Calling this always throws, so the type cannot be compared through object equality,
            // for example by default collection comparers.
            throw new System.Exception(
                "This method should not be in use as this will not allow for value comparison");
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
            // Calling this always throws, so the type cannot be used as a Dictionary key or
            // HashSet element.
            throw new System.Exception(
                "This method should not be in use as this will not allow for value comparison");
        }

        public static bool operator ==(EcuTriplet a, EcuTriplet b)
        {
            // Any null operand makes == false, even when both are null, so null checks must use a
            // cast to object or ReferenceEquals.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(EcuTriplet a, EcuTriplet b)
        {
            // Because == treats null specially, two null references compare as not equal.
            return !(a == b);
        }
    }
}
