using System;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleConfiguration
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    public enum valueType
    {
        /// <remarks/>
        digital,
        /// <remarks/>
        analogue,
    }

    /// <remarks/>
    public enum valueDataType : byte
    {
        /// <remarks/>
        digital,
        /// <remarks/>
        analogue,
    }
}
