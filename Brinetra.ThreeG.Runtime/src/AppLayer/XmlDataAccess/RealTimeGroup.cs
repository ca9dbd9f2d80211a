using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// Defines a User deifiend Real Time Group
    /// </summary>
    [Serializable]
    public class RealTimeGroup
    {
        private string _mnemonic;
        private Guid _groupId;
        private string _description;
        private RealTimeGroupItem[] _realTimeItems;

        public RealTimeGroup() { }

        public RealTimeGroup( string mnemonic, string description, RealTimeGroupItem[] items )
        {
            _mnemonic = mnemonic;
            _description = description;
            _realTimeItems = items;
            // A new id is made only here. Deserialized groups take GroupID from the file.
            _groupId = Guid.NewGuid();            
        }


        [XmlAttribute( "GroupID" )]
        public Guid GroupId
        {
            get => _groupId;
            set => _groupId = value;
        }

        /// <summary>
        /// List of all items that should be displayed in the specified group
        /// </summary>
        [XmlElement( "GroupItem" )]
        public RealTimeGroupItem[] RealTimeItems
        {
            get => _realTimeItems;
            set => _realTimeItems = value;
        }

        /// <summary>
        /// Group Description 
        /// </summary>
        [XmlAttribute( "Description" )]
        public string Description
        {
            get => _description;
            set => _description = value;
        }

        /// <summary>
        /// Gets and Set the Mnemonic for this Group
        /// </summary>
        [XmlAttribute( "Mnemonic" )]
        public string Mnemonic
        {
            get => _mnemonic;
            set => _mnemonic = value;
        }
    }

}
