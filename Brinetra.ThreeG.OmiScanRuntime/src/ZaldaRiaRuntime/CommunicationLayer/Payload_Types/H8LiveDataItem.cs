/*
 * Parses one live-data line message into its display line index, unique id and title, and carries
 * a LiveDataReading for the value and units. ToString and the ILogScan Info text report the line
 * index, unique id and the reading's value and units, but neither includes the title.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class H8LiveDataItem : ILogScan
    {
        /// <summary>
        /// A message shorter than six bytes leaves LCDLineIdx and UniqueId at zero and Title empty.
        /// </summary>
        private const int _minSize = 6;
        private const int _lcdLineIndexIdx = 2;
        private const int _uniqueIdIdx = 4;
        private const int _textIdx = 6;

        public int LCDLineIdx { get; set; }
        public int UniqueId { get; set; }
        public string Title { get; set; }
        public LiveDataReading Reading { get; set; }

        public H8LiveDataItem()
        {
            Title = string.Empty;
            Reading = new LiveDataReading();
        }

        /// <summary>
        /// Chains to the default constructor, so Title and Reading are never null, even for a short
        /// message. Reading is not filled from these bytes, so its value and units stay empty until
        /// it is replaced.
        /// </summary>
        public H8LiveDataItem(List<byte> messageBytes)
            : this()
        {
            if (messageBytes.Count >= _minSize)
            {
                LCDLineIdx = ScanMath.GetInt16(messageBytes, _lcdLineIndexIdx);
                UniqueId = ScanMath.GetInt16(messageBytes, _uniqueIdIdx);
                Title = ScanMath.ToChars(messageBytes, _textIdx);
            }
        }

        public override string ToString()
        {
            return "Lcd Line Idx: " + LCDLineIdx + " Unique Id: " + UniqueId + " Value: " + Reading.Value +
                     " Units: " + Reading.Units;
        }

        #region ILogScan Members

        public string Info
        {
            get
            {
                StringBuilder xmlLog = new StringBuilder();

                LogHelper.AppendXML(xmlLog, "LCDLineIdx", LCDLineIdx.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "UniqueId", UniqueId.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "ReadingValue", Reading.Value);
                LogHelper.AppendXML(xmlLog, "ReadingUnits", Reading.Units);
                
                return xmlLog.ToString();
            }
        }

        #endregion

    }
}
