/*
 * Keeps a named group's live items as a list of ids: the constructor starts the list empty and
 * AddLiveItem appends to it, while State stays NotSelected, the enum's zero value, until it is
 * set.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// A named group of live items, held by their ids.
    /// </summary>
    public class LiveItemGroup
    {
        public LiveItemGroup(Guid uid, string mnemonic, string description)
        {
            UID = uid;
            Mnemonic = mnemonic;
            Description = description;
            LiveItems = new List<Guid>();
        }

        public Guid UID { get; set; }
        public string Mnemonic { get; set; }
        public string Description { get; set; }
        public List<Guid> LiveItems { get; set; }
        public GroupState State { get; set; }

        public void AddLiveItem(Guid itemId)
        {
            // There is no duplicate check, so an id added twice is held twice.
            LiveItems.Add(itemId);
        }
    }
}
