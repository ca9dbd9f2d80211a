using System;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// Shows Real-Time groups assocaited with a system
    /// </summary>
    [Serializable]
    public class RealTimeSystemGroups
    {
        private string _systemMnemonic;
        private RealTimeGroup[] _realTimeGroupList;

        public RealTimeSystemGroups() { }

        public RealTimeSystemGroups( RealTimeGroup[] groups, string systemMnemonic)
        {
            _realTimeGroupList = groups;

            // Bus names map to system mnemonics, so "pem bus" gives "PRIVIBEX_ECU_PEM". Any other
            // name is just uppercased, and a null name throws. Deserialization sets SystemMnemonic
            // directly and skips this mapping.
            switch( systemMnemonic.ToUpper()) {
                case "PEM BUS":
                    _systemMnemonic = "PRIVIBEX_ECU_PEM";
                    break;
                case "ESS BUS":
                    _systemMnemonic = "PRIVIBEX_ECU_ESS";
                    break;
                case "IP BUS":
                    _systemMnemonic = "PRIVIBEX_ECU_IPBUS";
                    break;
                default:
                    _systemMnemonic = systemMnemonic.ToUpper();
                    break;                
            }
        }

        /// <summary>
        /// GetGroupsItems matches this value against the end of the ECU mnemonic.
        /// </summary>
        [XmlAttribute( "RealTimeSystem" )]
        public string SystemMnemonic
        {
            get => _systemMnemonic;
            set => _systemMnemonic = value;
        }

        [XmlElement( "RealTimeGroup" )]
        public RealTimeGroup[] RealTimeGroupList
        {
            get => _realTimeGroupList;
            set => _realTimeGroupList = value;
        }
    }
}
