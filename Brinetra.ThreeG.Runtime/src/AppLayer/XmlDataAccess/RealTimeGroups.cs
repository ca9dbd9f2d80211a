using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.Runtime.AppLayer.XmlDataAccess
{
    /// <summary>
    /// List of all User Defined Live Data Items
    /// </summary>
    [XmlRoot(Namespace = "http://www.brinetra.com"), Serializable]
    public class RealTimeGroups
    {
        private RealTimeSystemGroups[] _realTimeSystemGroup;
        /// <summary>
        /// Default file under the current directory. The string constructor replaces it.
        /// </summary>
        private string _newRtGrpFile = FolderPath.GetCurrentDirectory() + @"\Data\" + @"RealTimeData\RTGroups.xml";


        /// <summary>
        /// Shared by all instances and replaced on each GetGroupsItems call.
        /// </summary>
        public static RealTimeGroups _qbRtGroups;
        private IDBData database = DBData.Instance;

        /// <summary>
        /// Empty Contructor
        /// </summary>
        public RealTimeGroups() { }

        /// <summary>
        /// Constructor to allow a user defined Real-Time Group Xml location
        /// </summary>
        public RealTimeGroups( string xmlLocation )
        {
            _newRtGrpFile = xmlLocation + @"\RTGroups.xml";
        }

        public RealTimeGroups( RealTimeSystemGroups[] sysGroups )
        {
            _realTimeSystemGroup = sysGroups;
        }

        /// <summary>
        /// Details each of the User Defined Groups associated with a system
        /// </summary>
        [XmlElement( "RealTimeSystemGroup" )]
        public RealTimeSystemGroups[] RealTimeGroup
        {
            get => _realTimeSystemGroup;
            set => _realTimeSystemGroup = value;
        }

        /// <summary>
        /// Reads the Real-Time Group Xml file and deserializes
        /// Classes uses to process this data on the server
        /// </summary>
        /// <returns></returns>
        public List<LiveItemGroup> GetGroupsItems( Guid EcuId )
        {
            // Matching uses the ECU Mnemonic, not its display name. A system matches when this
            // name ends with the system's SystemMnemonic, and the match is case-sensitive.
            string ecuName = database.GetECU( EcuId ).Mnemonic;

            List<LiveItemGroup> returnList = new List<LiveItemGroup>();

            // Deserialize xml file
            DeserializeRtdGrpXml();
            if (_qbRtGroups == null) {
                return returnList;
            }

            // Cycle through the systems / groups and obtain items
            foreach (RealTimeSystemGroups rtGroup in _qbRtGroups.RealTimeGroup) {
                // Ensure correct System
                if (ecuName.EndsWith( rtGroup.SystemMnemonic )) {

                    // Obtain all the real-time groups
                    // NOTE: This doesn't support (Read Only)
                    // NOTE: Default groups don't need to be deserialized, since they
                    //       are already processed on the processor
                    foreach (RealTimeGroup rt in rtGroup.RealTimeGroupList) {
                        // GroupId is taken from the file, so the same group keeps its id across
                        // loads.
                        LiveItemGroup newRtGroup = new LiveItemGroup(rt.GroupId, rt.Mnemonic, rt.Description);

                        // Cycle through the groups items
                        List<Guid> ids = new List<Guid>();

                        // Items are added in file order. A group with no GroupItem elements is
                        // expected to give an empty, non-null array here.
                        foreach(RealTimeGroupItem item in rt.RealTimeItems) {
                            ids.Add( item.Uid ) ;
                        }
                        newRtGroup.LiveItems.AddRange( ids);

                        returnList.Add( newRtGroup );
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Deserializes the Real-Time Group Xml file
        /// </summary>
        private void DeserializeRtdGrpXml()
        {
            // Cleared first so a missing file leaves null rather than earlier data.
            _qbRtGroups = null;

            // Deserialize Real-Time Group XML Data File
            if (File.Exists( _newRtGrpFile )) {
                XmlSerializer deserializer = new XmlSerializer( typeof( RealTimeGroups ) );
                StreamReader reader = new StreamReader( _newRtGrpFile );
                _qbRtGroups = (RealTimeGroups)deserializer.Deserialize( reader );
                reader.Close();
            }
        }
    }
}
