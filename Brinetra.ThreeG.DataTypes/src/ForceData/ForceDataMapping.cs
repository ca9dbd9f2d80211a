using System;

namespace Brinetra.ThreeG.DataTypes.ForceData
{
    /// <summary>
    /// One value a force data item can be set to: its request payload and the text shown for it.
    /// </summary>
    public class ForceDataMapping
    {
        public ForceDataMapping(Guid id, Message request, byte[] payload, int displayOrder, string displayText)
        {
            Id = id;
            Request = request;
            Payload = payload;
            DisplayOrder = displayOrder;
            DisplayText = displayText;
        }

        public Guid Id { get; set; }
        public Message Request { get; set; }
        public byte[] Payload { get; set; }
        public int DisplayOrder { get; set; }
        public string DisplayText { get; set; }
        public string OverrideTX { get; set; }
        public string OverrideRX { get; set; }
    }
}
