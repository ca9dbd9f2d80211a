/*
 * Holds one result row as an ID plus an ordered list of (field type, text) pairs, read back with
 * an internal cursor: GetFirst rewinds to the first pair and GetNext moves on by one.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Utilities;

namespace Brinetra.ThreeG.Runtime.AppLayer.TechDataLink
{
    public class TechDataItem
    {
        /// <summary>
        /// The key is nullable so the end marker (null, null) can be returned.
        /// </summary>
        private List<KeyValuePair<TechDataFieldType?, string>> techDataList = new List<KeyValuePair<TechDataFieldType?, string>>();

        private string techDataID = "";

        public string TechDataID
        {
            get { return techDataID; }
            set { techDataID = value; }
        }

        private int itemIndex;

        public TechDataItem()
        {
            itemIndex = 0;
            techDataList.Clear();
        }

        /// <summary>
        /// Duplicate field types are kept, in insertion order.
        /// </summary>
        public void AddItem(TechDataFieldType fieldType, string Value)
        {
            techDataList.Add(new KeyValuePair<TechDataFieldType?, string>(fieldType, Value));
        }

        public KeyValuePair<TechDataFieldType?, string> GetFirst()
        {
            this.itemIndex = 0;
            return GetValueAtIndex();
        }

        public KeyValuePair<TechDataFieldType?, string> GetNext()
        {
            // GetNext before any GetFirst starts at index 1 and skips the first pair.
            this.itemIndex++;
            return GetValueAtIndex();
        }

        private KeyValuePair<TechDataFieldType?, string> GetValueAtIndex() {

            // Past the end the (null, null) pair is returned, and further GetNext calls keep
            // returning it.
            if (itemIndex >= techDataList.Count)
            {
                return new KeyValuePair<TechDataFieldType?, string>(null, null);
            }

            return this.techDataList[itemIndex];
        
        }

    }

}
