/*
 * Decodes a software version reply into a dotted version string, a flags byte, an application type
 * and id, and a description, with an XML log form. A reply shorter than eight bytes leaves the
 * empty defaults set at the start of the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class SoftwareVersionData : ILogScan
    {
        #region Constant Offsets & Sizes

        private const int _minSize = 8;

        /// <summary>
        /// The three version bytes are stored lowest first: sub at 2, minor at 3, major at 4.
        /// </summary>
        private const int _subVerIdx = 2;
        private const int _minorVerIdx = 3;
        private const int _majorVerIdx = 4;
        private const int _flagsIdx = 5;
        private const int _applicationTypeIdx = 6;
        private const int _applicationIdIdx = 7; // ECU Type
        private const int _descriptionIdx = 8;

        #endregion

        #region Properties

        public string VersionNum { get; set; }
        public byte Flags { get; set; }
        public uint ApplicationType { get; set; }
        public uint ApplicationId { get; set; }
        public string Description { get; set; }

        #endregion Properties

        #region Constructors

        public SoftwareVersionData(List<byte> messageBytes)
        {
            VersionNum = string.Empty;
            Flags = 0;
            ApplicationType = 0;
            ApplicationId = 0;
            Description = string.Empty;

            if (messageBytes.Count >= _minSize)
            {
                // Built major first, so bytes 7, 2 and 1 at indices 2, 3 and 4 give '1.2.7'. Each
                // part is the byte's decimal value, with no padding.
                VersionNum = messageBytes[_majorVerIdx] + "." + messageBytes[_minorVerIdx] + "." +
                             messageBytes[_subVerIdx];
                Flags = messageBytes[_flagsIdx];
                // Type and id are single bytes, so ApplicationType and ApplicationId never exceed
                // 255 even though they are uint.
                ApplicationType = messageBytes[_applicationTypeIdx];
                ApplicationId = messageBytes[_applicationIdIdx];
                Description = ScanMath.ToChars(messageBytes, _descriptionIdx);
            }
        }

        #endregion

        #region ILogScan Members

        public string Info
        {
            get
            {
                StringBuilder xmlLog = new StringBuilder();

                // VersionNum and Description are logged as stored, while the numbers are written
                // with the invariant culture.
                LogHelper.AppendXML(xmlLog, "VersionNum", VersionNum);
                LogHelper.AppendXML(xmlLog, "Flags", Flags.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "ApplicationType", ApplicationType.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "ApplicationId", ApplicationId.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "Description", Description);

                return xmlLog.ToString();
            }
        }

        #endregion
    }
}
