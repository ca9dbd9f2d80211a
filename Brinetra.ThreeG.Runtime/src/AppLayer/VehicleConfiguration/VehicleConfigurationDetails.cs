using System;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.VehicleConfiguration
{
    /// <summary>
    /// The vehicle configuration file (VehicleConfiguration.xml): for each control unit, the data
    /// blocks written to it, their fields, and each field's subfields with their options.
    /// </summary>
    [XmlRoot("VehicleConfigurationDetails", Namespace = "", IsNullable = false)]
    public class VehicleConfigurationDetails
    {
        [XmlElement("EcuConfig")]
        public VehicleConfigurationDetailsEcuConfig[] EcuConfig { get; set; }
    }

    public class VehicleConfigurationDetailsEcuConfig
    {
        [XmlAttribute]
        public string EcuMnemonic { get; set; }

        [XmlAttribute("numBlocks")]
        public byte numBlocksByte { get; set; }

        [XmlElement("DataBlock")]
        public VehicleConfigurationDetailsEcuConfigDataBlock[] DataBlock { get; set; }
    }

    public class VehicleConfigurationDetailsEcuConfigDataBlock
    {
        /// <summary>The identifier the block is written and read under.</summary>
        [XmlAttribute("PID")]
        public byte PIDByte { get; set; }

        [XmlAttribute("Block")]
        public byte BlockByte { get; set; }

        [XmlAttribute("length")]
        public byte lengthByte { get; set; }

        [XmlElement("Datafield")]
        public VehicleConfigurationDetailsEcuConfigDataBlockDatafield[] Datafield { get; set; }
    }

    public class VehicleConfigurationDetailsEcuConfigDataBlockDatafield
    {
        /// <summary>The byte of the block the field's subfields share.</summary>
        [XmlAttribute("byteNumber")]
        public byte byteNumberByte { get; set; }

        [XmlAttribute]
        public VehicleConfigurationDetailsEcuConfigDataBlockDatafieldValueType valueType { get; set; }

        [XmlElement("Subfield")]
        public VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfield[] Subfield { get; set; }
    }

    /// <summary>
    /// An enumerated field takes the chosen option's own value; a hex field takes the value given.
    /// </summary>
    public enum VehicleConfigurationDetailsEcuConfigDataBlockDatafieldValueType : byte
    {
        enumerated,
        hex,
    }

    public class VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfield
    {
        [XmlAttribute]
        public string mnemonic { get; set; }

        /// <summary>The bits of the field's byte the subfield holds.</summary>
        [XmlAttribute("mask")]
        public byte maskByte { get; set; }

        [XmlAttribute("dataLength")]
        public byte dataLengthByte { get; set; }

        [XmlAttribute("defaultValue")]
        public byte defaultValueByte { get; set; }

        /// <summary>A subfield the user may not choose is always written with its default.</summary>
        [XmlAttribute]
        public bool selectable { get; set; }

        [XmlElement("Option")]
        public VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfieldOption[] Option { get; set; }
    }

    public class VehicleConfigurationDetailsEcuConfigDataBlockDatafieldSubfieldOption
    {
        [XmlAttribute]
        public string mnemonic { get; set; }

        [XmlAttribute("value")]
        public byte valueByte { get; set; }
    }

    /// <summary>
    /// The configuration items of the selected control unit; null when the file has none for it.
    /// </summary>
    public class VehicleConfigurationEventArgs : EventArgs
    {
        public VehicleConfigurationDetailsEcuConfig EcuConfigItems { get; set; }
    }
}
