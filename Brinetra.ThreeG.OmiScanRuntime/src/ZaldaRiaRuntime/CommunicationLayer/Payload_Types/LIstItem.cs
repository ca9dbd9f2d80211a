/*
 * Parses a list-entry message: the list id as one byte at index 2, a 16-bit position read from
 * index 3, an item id read from index 5, and text from index 7.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class ListItem
    {
        private const int _minSize = 7;

        private const int _listIdIdx = 2;
        private const int _indexIdx = 3;
        private const int _itemIdIdx = 5;
        private const int _textIdx = 7;

        public int ListId { get; private set; }
        public int Index { get; private set; }
        public int ItemId { get; private set; }
        public string Text { get; private set; }

        public ListItem(List<byte> messageBytes)
        {
            // Below seven bytes nothing is read, so the ints stay zero and Text stays null.
            if (messageBytes.Count >= _minSize)
            {
                ListId = messageBytes[_listIdIdx];
                Index = ScanMath.GetInt16(messageBytes, _indexIdx);
                ItemId = ScanMath.GetInt16(messageBytes, _itemIdIdx);
                Text = ScanMath.ToChars(messageBytes, _textIdx);
            }
        }
    }
}
