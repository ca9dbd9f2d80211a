namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Globalization;

    /// <summary>
    /// Fault code information is exchanged between the scan-tool and the SELLATIX (Analyser Module?)    
    /// The DTC Info message is sent once for each detailing SELLATIX information about a particular fault code.    
    /// The scan tool has been developed on the assumption that information about a generic fault code will be sent fault description, env conditions and freeze frame respectively.
    /// This sequence must be followed as the scan-tool parses each message and stores up each envcon and freeze frame details for display when the description/env con/freeze frame key is selected for a particular fault code.    
    /// </summary>
    public class DTCInfo : ILogScan
    {
        #region Attributes And Properties

        /// <summary>
        /// Values not listed here can still be cast from the message byte and stay as raw numbers.
        /// </summary>
        public enum enuDTCInfoMSGType : byte
        {
            eMSG_Type_EnvCon = 1,
            eMSG_Type_Freeze = 2,
        }

        public int FaultCodeIndex { get; private set; }
        public enuDTCInfoMSGType MSGType { get; private set; }
        public byte GroupId { get; private set; }
        public int ListId { get; private set; }
        public int Id { get; private set; }
        public string Description { get; private set; }
        public string Result { get; private set; }
        public string Units { get; private set; }
        public bool EndOfList { get; private set; }

        #endregion Attributes And Properties

        #region Constructors
       
        /// <summary>
        /// Initializes a new instance of the <see cref="DTCInfo"/> class.
        /// </summary>
        /// <param name="messageBytes">The message bytes.</param>
        public DTCInfo(List<byte> messageBytes)
        {
            // Ten bytes or more are parsed as an entry; anything shorter marks the end of the list
            // and leaves every other field at its default.
            if (messageBytes.Count > 9)
            {
                this.EndOfList = false;
                int iPos;
                // Starts after the command and sub command bytes. Layout: index 2 fault code index
                // (2 bytes), 4 message type, 5 group, 6 list id (2 bytes), 8 id (2 bytes), then
                // from 10 three zero-terminated strings.
                int iIdx = 2;

                FaultCodeIndex = ScanMath.IntFrom2ScanBytes(messageBytes, iIdx);
                MSGType = (enuDTCInfoMSGType)messageBytes[iIdx += 2];
                GroupId = messageBytes[++iIdx];
                ListId = ScanMath.IntFrom2ScanBytes(messageBytes, ++iIdx);
                Id = ScanMath.IntFrom2ScanBytes(messageBytes, iIdx += 2);

                iIdx += 2;
                // Each read returns the position after its terminator, so description, result and
                // units must stay in this order.
                Description = ScanMath.stringFromZeroTermBytes(messageBytes, iIdx, out iPos).Trim();
                iIdx = iPos;

                Result = ScanMath.stringFromZeroTermBytes(messageBytes, iIdx, out iPos).Trim();
                iIdx = iPos;

                Units = ScanMath.stringFromZeroTermBytes(messageBytes, iIdx, out iPos).Trim();
            }
            else
            {
                this.EndOfList = true;
            }
        }
        #endregion Constructors

        #region ILogScan

        public string Info
        {
            get
            {
                var strBldr = new StringBuilder();
                // An end-of-list item logs an empty string.
                if (!EndOfList)
                {
                    LogHelper.AppendXML(strBldr, "FaultCodeIndex", FaultCodeIndex.ToString(CultureInfo.InvariantCulture));
                    LogHelper.AppendXML(strBldr, "MSGType", MSGType.ToString());
                    LogHelper.AppendXML(strBldr, "ListId", ListId.ToString(CultureInfo.InvariantCulture));
                    LogHelper.AppendXML(strBldr, "Id", Id.ToString(CultureInfo.InvariantCulture));
                    LogHelper.AppendXML(strBldr, "Description", ScanMath.EncodeXMLString(Description));
                    LogHelper.AppendXML(strBldr, "Result", ScanMath.EncodeXMLString(Result));
                    LogHelper.AppendXML(strBldr, "Units", ScanMath.EncodeXMLString(Units));
                }
                return strBldr.ToString();
            }
        }
        #endregion ILogScan
    }
}
