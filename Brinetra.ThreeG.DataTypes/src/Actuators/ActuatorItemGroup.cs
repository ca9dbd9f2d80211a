using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.DataTypes.Actuators
{
    /// <summary>
    /// A named selection group holding actuator item ids, not the items themselves.
    /// </summary>
    public class ActuatorItemGroup
    {
        private Guid _groupId;
        private string _mnemonic = string.Empty;
        private string _description = string.Empty;

        private GroupState _state = GroupState.NotSelected;

        /// <summary>
        /// The unique id of the selection group
        /// </summary>
        public Guid GroupId
        {
            get { return _groupId; }
        }

        /// <summary>
        /// The mnemonic of the selection group
        /// </summary>
        public string Mnemonic
        {
            get { return _mnemonic; }
        }

        /// <summary>
        /// The description of the group
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The collection of unique ids of ActuatorItems associated with this group
        /// </summary>
        public List<Guid> ActuatorItems { get; set; }

        public GroupState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public ActuatorItemGroup(Guid groupId, string mnemonic, string description)
        {
            _groupId = groupId;
            _mnemonic = mnemonic;
            _description = description;
            ActuatorItems = new List<Guid>();
        }

        /// <summary>
        /// Duplicates are not filtered, and the list is recreated if it was set to null.
        /// </summary>
        public void AddActuatorItem(Guid liveItem)
        {
            if (ActuatorItems == null)
            {
                ActuatorItems = new List<Guid>();
            }
            ActuatorItems.Add(liveItem);
        }
    }
}
