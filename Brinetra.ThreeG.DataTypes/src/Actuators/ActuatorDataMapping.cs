/*
 * Holds one entry of a digital actuator mapping: a RequestData, raw data bytes, display order and
 * text, payload length, request order and delay, plus ids linking it to its map and to a
 * request/response. ActuatorItem keys lists of these by integer in ActuatorDigitalMappingGroups,
 * and ActuatorForceData carries either one of them or a list of them.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.DataTypes.Actuators
{
    public class ActuatorDataMapping
    {
        /// <summary>
        /// This property seems to be unused
        /// </summary>
        [Obsolete("Seems to be unused")]
        public Guid UID { get; set; }

        public RequestData RequestData { get; set; }

        /// <summary>
        /// This property seems to be unused
        /// </summary>
        [Obsolete("Seems to be unused")]
        public string OverrideTX { get; set; }

        /// <summary>
        /// This property seems to be unused
        /// </summary>
        [Obsolete("Seems to be unused")]
        public string OverrideRX { get; set; }

        public List<byte> Data { get; set; }

        public int DisplayOrder { get; set; }

        public string DisplayText { get; set; }

        public int PayloadLength { get; set; }

        /// <summary>
        /// This property seems to be unused
        /// </summary>
        [Obsolete("Seems to be unused")]
        public int DataLength { get; set; }

        public int RequestOrder { get; set; }

        public int RequestDelay { get; set; }

        public Guid ActuatorMapId { get; set; }

        public Guid RequestResponseId { get; set; }

        public string Mnemonic { get; set; }

        public ActuatorDataMapping() { }

        /// <summary>
        /// Fills every property except ActuatorMapId, RequestResponseId and Mnemonic, which keep
        /// their defaults. The data list is stored by reference, not copied.
        /// </summary>
        public ActuatorDataMapping(Guid uid, RequestData request, List<byte> data, int displayOrder,
                                        string displayText, int payloadLength, int dataLength, int requestOrder, int requestDelay)
        {
            UID = uid;
            RequestData = request;
            Data = data;
            DisplayOrder = displayOrder;
            DisplayText = displayText;
            PayloadLength = payloadLength;
            DataLength = dataLength;
            RequestOrder = requestOrder;
            RequestDelay = requestDelay;
        }
    }

}
