/*
 * Decodes a fault-text reply into the application id, the ECU code and the fault's description
 * string, with an XML log form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class LookupDtcResponse : ILogScan
    {
        private const int MinSize = 5;
        private const int AppIdIdx = 2;
        private const int ECUIdIdx = 3;
        private const int FaultTextIdx = 5;

        /// <summary>
        /// Assigned only inside the length check, so for a reply shorter than five bytes FaultText
        /// is null and AppId and EcuCode are zero.
        /// </summary>
        private readonly string _faultText;

        public int AppId { get; private set; }
        public int EcuCode { get; private set; }
        public string FaultText
        {
            get { return _faultText;  }
        }

        public LookupDtcResponse(List<byte> messageBytes)
        {
            if(messageBytes.Count >= MinSize)
            {
                AppId = messageBytes[AppIdIdx];
                EcuCode = ScanMath.GetInt16(messageBytes, ECUIdIdx);

                _faultText = string.Empty;

                // Every byte from index 5 to the end is text, so a reply of exactly five bytes
                // gives an empty FaultText.
                List<byte> faultTextBytes = messageBytes.GetRange(FaultTextIdx, messageBytes.Count - FaultTextIdx);

                foreach (byte textByte in faultTextBytes)
                {
                    // A byte of value 11 becomes the separator ' - ', and every other byte becomes
                    // the char with the same code. For example, the bytes of 'P0300', then 11,
                    // then 'Misfire' give 'P0300 - Misfire'.
                    if (textByte == 11)
                    {
                        _faultText += " - ";
                    }
                    else
                    {
                        _faultText += Convert.ToChar(textByte).ToString();
                    }
                }
            }
        }

        #region ILogScan Members

        public string Info
        {
            get
            {
                StringBuilder xmlLog = new StringBuilder();

                LogHelper.AppendXML(xmlLog, "AppId", AppId.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "EcuCode", EcuCode.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "FaultText", FaultText);
                
                return xmlLog.ToString();
            }
        }

        #endregion
    }
}
