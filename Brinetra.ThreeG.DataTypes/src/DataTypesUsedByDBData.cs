using System;
using System.Collections.Generic;

// Data types that the runtime's DBData reads rows into (ident tests, guided routine list).
namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// How an ident test compares the response byte at its offset with its value.
    /// </summary>
    public enum IdentMatchType
    {
        Invalid,
        Equal,
        NotEqual
    }

    /// <summary>
    /// One ident test of an ECU variant: the response at Offset compared with Value.
    /// </summary>
    public class IdentMatch
    {
        public IdentMatch(int offset, IdentMatchType matchType, string value)
        {
            Offset = offset;
            MatchType = matchType;
            Value = value;
        }

        public int Offset { get; private set; }
        public IdentMatchType MatchType { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// The ident tests of one qualifier group of an ECU variant; all must match.
    /// </summary>
    public class IdentMatchGroup : List<IdentMatch>
    {
        public IdentMatchGroup(Guid ecuId, Guid variantId)
        {
            EcuId = ecuId;
            VariantId = variantId;
        }

        public Guid EcuId { get; private set; }
        public Guid VariantId { get; private set; }
    }

    /// <summary>
    /// A guided routine listed for an ECU: its texts, its file and its place in the list.
    /// </summary>
    public class GuidedRoutineDataItem
    {
        public GuidedRoutineDataItem(int index, Guid ecuId, string ecuMnemonic, string nameMnemonic, string descriptionMnemonic, string filename, int routineOrder)
        {
            Index = index;
            EcuId = ecuId;
            ECUMnemonic = ecuMnemonic;
            NameMnemonic = nameMnemonic;
            DescriptionMnemonic = descriptionMnemonic;
            Filename = filename;
            RoutineOrder = routineOrder;
        }

        public int Index { get; private set; }
        public Guid EcuId { get; private set; }
        public string ECUMnemonic { get; set; }
        public string NameMnemonic { get; private set; }
        /// <summary>The title text of NameMnemonic, set by the guided routine model.</summary>
        public string Name { get; set; }
        public string DescriptionMnemonic { get; private set; }
        public string Filename { get; private set; }
        public int RoutineOrder { get; private set; }

        /// <summary>
        /// Sorts by RoutineOrder, then by Name.
        /// </summary>
        public static int CompareByOrderAndName(GuidedRoutineDataItem a, GuidedRoutineDataItem b)
        {
            int order = a.RoutineOrder.CompareTo(b.RoutineOrder);
            return order != 0 ? order : string.Compare(a.Name, b.Name, StringComparison.CurrentCulture);
        }
    }
}
