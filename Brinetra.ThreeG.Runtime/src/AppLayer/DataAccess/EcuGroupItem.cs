/*
 * Plain data holders that pair an ECU record with its group settings, where ToString gives a short
 * label of the mnemonic and physical layers. Both fields of EcuDataGroup must be set before
 * ToString, because it reads through each of them.
 */
using System;

namespace Brinetra.ThreeG.Runtime.AppLayer.DataAccess
{
    public class EcuGroupItem
    {
        public int Priority { get; set; }
        public Guid EcuGroupItemID { get; set; }
        public int EcuMnemonicProtocols { get; set; }
        public int EcuMnemonicPhysicalLayers { get; set; }
    }

    public class EcuDataGroup
    {
        public ECUData ecuData;
        public EcuGroupItem ecuGroupItem;

        public override string ToString()
        {
            return ecuData.Mnemonic + " PhysicalLayers: " + ecuGroupItem.EcuMnemonicPhysicalLayers;
        }
    }
}
