using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.EOBD;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// A live item of the EOBD standard with the PID its meaning relies on, if any: the oxygen
    /// sensor items mean one sensor when PID $13 is supported and another under PID $1D.
    /// </summary>
    public class EOBDDataItem : LiveDataItem
    {
        public EOBDDataItem(LiveDataItem item, PIDReliance reliance)
            : base(item.UID, item.Request, item.Mnemonic, item.ShortDescription, item.MoreDetail, item.Units,
                   item.IsLittleEndian, item.IsSigned, item.IsDigital, item.IsString, item.MinValue, item.MaxValue,
                   item.DataWidth, item.DataPosition, item.Mask, item.Scaler, item.Offset, item.DecimalPlaces)
        {
            UnitsMnemonic = item.UnitsMnemonic;
            ScalingId = item.ScalingId;
            ScalerClass = item.ScalerClass;
            Reliance = reliance;
        }

        public PIDReliance Reliance { get; private set; }

        /// <summary>
        /// Whether a control unit supporting these PIDs offers the item: always, when it relies on
        /// no PID.
        /// </summary>
        public bool IsSupported(ICollection<ParameterID> supportedPids)
        {
            return Reliance == null || Reliance.IsMet(supportedPids);
        }
    }
}
