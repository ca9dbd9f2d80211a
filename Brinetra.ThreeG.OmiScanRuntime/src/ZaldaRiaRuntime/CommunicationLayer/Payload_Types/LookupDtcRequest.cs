/*
 * Immutable request for the text of a fault code, naming the application id, the ECU code, the
 * fault and an extra-data code, with an XML log form for ILogScan.
 */
using System.Globalization;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class LookupDtcRequest : ILogScan
    {
        public int AppId { get; private set; }
        public int EcuCode { get; private set; }
        public OmiScanDtc Fault { get; private set; }
        public OmiScanDtc ExtraData { get; private set; }

        public LookupDtcRequest(int p_appId, int p_ecuCode, OmiScanDtc p_fault, OmiScanDtc p_extraData)
        {
            AppId = p_appId;
            EcuCode = p_ecuCode;
            Fault = p_fault;
            ExtraData = p_extraData;
        }

        #region ILogScan Members

        /// <summary>
        /// Logs AppId, EcuCode and the fault's DTC bytes as text. ExtraData is not logged, and a
        /// null Fault throws when Info is read.
        /// </summary>
        public string Info
        {
            get
            {
                StringBuilder xmlLog = new StringBuilder();

                LogHelper.AppendXML(xmlLog, "AppId", AppId.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "EcuCode", EcuCode.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "Fault", ScanMath.BytesAsString(Fault.DTCBytes));
                
                return xmlLog.ToString();
            }
        }

        #endregion
    }
}
