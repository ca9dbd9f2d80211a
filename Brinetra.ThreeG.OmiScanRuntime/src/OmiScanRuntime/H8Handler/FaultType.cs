using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using System.Globalization;


namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// wrapper class for the FaultInformation class to allow for display formats
    /// </summary>
    public class FaultType
    {
        private FaultDisplayType _displayType;
        private FaultInformation _faultInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        public FaultType(FaultInformation fault, FaultDisplayType displayType)
        {
            _faultInfo = fault;
            _displayType = displayType;
            FaultText = string.Empty;
            StatusText = string.Empty;
        }

        public string FaultText { get; set; }

        public string StatusText { get; set; }

        /// <summary>
        /// Returns a list of the fault information including the IXVIVAN and ASCII fault codes
        /// </summary>
        public List<string> FaultCodes
        {
            get
            {
                // The list is built fresh on every read, so callers get a new copy of the codes
                // each time and changes to it are not kept.
                List<string> values = new List<string>();

                // OBDII Fault Codes
                if (FaultInfo.HasTroubleCode)
                {
                    // GENERATE TROUBLE CODE
                    values.Add(GenerateFaultText());
                }
                // CLASSII Fault Codes
                if (FaultInfo.HasIXVIVANTroubleCode)
                {
                    // A IXVIVAN code is added as its decimal number, formatted with the invariant
                    // culture so the text does not change with the user's locale.
                    values.Add(FaultInfo.IXVIVANTroubleCode.ToString(CultureInfo.InvariantCulture));
                }

                // CLASSII TEXT
                if (FaultInfo.HasIXVIVANTroubleCode)
                {
                    // The fault text is added only when a IXVIVAN code is present, so it always comes
                    // right after that code in the list.
                    values.Add(FaultInfo.FaultText);
                }

                return values;
            }
        }

        public FaultInformation FaultInfo
        {
            get { return _faultInfo; }
        }


        /// <summary>
        /// Entries are kept in the order they were added, and the environment extraction below
        /// relies on that order.
        /// </summary>
        private List<DTCInfo> m_DTCInfo = new List<DTCInfo>();

        public void DTCInfoAdd(DTCInfo DTCInf)
        {
            m_DTCInfo.Add(DTCInf);
        }

        /// <summary>
        /// get all
        /// </summary>
        public List<DTCInfo> DTCInfoGet()
        {
            // This returns the list itself rather than a copy, so callers that change it change
            // this fault's data.
            return this.m_DTCInfo;
        }

        /// <summary>
        /// Extract only those reading DTCs that are actually Environmental Conditions
        /// </summary>
        public List<DTCInfoEnviron> DTCInfoEnvironmentGet()
        {
            List<DTCInfoEnviron> MSGs = new List<DTCInfoEnviron>();
            foreach (DTCInfo d in m_DTCInfo)
            {
                if (d.MSGType == DTCInfo.enuDTCInfoMSGType.eMSG_Type_EnvCon)
                {
                    // A group 1 entry opens a row holding the first value. A group 2 entry fills
                    // in the last value of the row with the same ListId that is already in the
                    // list. Any other group is ignored.
                    switch (d.GroupId)
                    {
                        case 1:
                            MSGs.Add(new DTCInfoEnviron(0, d.ListId, d.Description, d.Result + " " + d.Units));
                            break;
                        case 2:
                            // A group 2 entry that comes before its group 1 row, or has no
                            // matching row, is dropped without notice. Only the first row with a
                            // matching ListId is updated.
                            foreach (DTCInfoEnviron selectedtemp in MSGs)
                            {
                                if (selectedtemp.ListId == d.ListId)
                                {
                                    selectedtemp.Last = d.Result + " " + d.Units;
                                    break;
                                }
                            }
                            break;
                    }
                }
            }
            return MSGs;
        }

        /// <summary>
        /// extract only the freeze frame DTCs
        /// </summary>
        public List<DTCInfoFreeze> DTCInfoFreezeGet()
        {
            List<DTCInfoFreeze> MSGs = new List<DTCInfoFreeze>();
            foreach (DTCInfo d in m_DTCInfo)
            {
                if (d.MSGType == DTCInfo.enuDTCInfoMSGType.eMSG_Type_Freeze)
                {
                    MSGs.Add(new DTCInfoFreeze(0, d.ListId, d.Description, d.Result + " " + d.Units));
                }
            }
            return MSGs;
        }


        /// <summary>
        /// this method converts the binary representation of hte fault data from the ECU into a readable
        /// format based on the selected type used to view the fault data in the form of P0-0233 or 
        /// hexadecimal, or decimal.
        /// </summary>
        /// <returns>string representation of the fault data</returns>
        private string GenerateFaultText()
        {
            string data = string.Empty;

            // A display type not covered here returns an empty string, and that empty string is
            // still added to FaultCodes.
            switch (_displayType)
            {
                case FaultDisplayType.Hex:
                    // For example, a trouble code of 4660 is shown as 1234, padded to at least
                    // four hex digits.
                    data = FaultInfo.TroubleCode.ToString("X4");
                    break;
                case FaultDisplayType.PCode:
                    data = GeneratePCode();
                    break;
                case FaultDisplayType.Decimal:
                    data = FaultInfo.TroubleCode.ToString(CultureInfo.InvariantCulture);
                    break;
                case FaultDisplayType.BCD:
                    // Each nibble holds one decimal digit, so printing four hex digits shows the
                    // BCD digits, so 0x0233 becomes 0233.
                    data = FaultInfo.TroubleCode.ToString("X4");
                    break;
            }

            return data;
        }


        /// <summary>
        /// this method takes the number from the ccm and converts into 3 parts
        /// the first being the first character of the code prefix; the second is the number
        /// the prefix designates just extract the leaded character and the remaining 
        /// 14 bits represents the DTC
        /// </summary>
        /// <returns>string representation of a PCode</returns>
        private string GeneratePCode()
        {
            string textFaultCode = string.Empty;
            int faultCode = _faultInfo.TroubleCode;
            // The low 14 bits hold the code number and the bits above them select the prefix
            // letter. For example, 0x4123 gives the prefix value 1 and the code 0123.
            int code = faultCode & 0x3FFF;
            int prefixCode = (faultCode >> 14); // introduce the "prefix" bits

            switch ((CodePrefix)(prefixCode))
            {
                case CodePrefix.P:
                    textFaultCode = "P-" + code.ToString("X4");
                    break;
                case CodePrefix.C:
                    textFaultCode = "C-" + code.ToString("X4");
                    break;
                case CodePrefix.B:
                    textFaultCode = "B-" + code.ToString("X4");
                    break;
                case CodePrefix.U:
                    textFaultCode = "U-" + code.ToString("X4");
                    break;
                // A prefix value that is not one of the four known letters gives an empty string.
                default:
                    break;
            }

            return textFaultCode;
        }
    }

    public class DTCInfoEnviron
    {
        public int FCId = 0;

        public int ListId = 0;

        public string Item = string.Empty;

        public string First = string.Empty;

        public string Last = string.Empty;

        public DTCInfoEnviron(int iFCId, int iListId, string sItem, string sFirst)
        {
            FCId = iFCId;
            ListId = iListId;
            Item = sItem;
            First = sFirst;
            Last = string.Empty;
        }
    }

    public class DTCInfoFreeze
    {
        public int FCId = 0;
        public int ListId = 0;
        public string Item = string.Empty;
        public string Data = string.Empty;

        public DTCInfoFreeze(int iFCId, int iListId, string sItem, string sData)
        {
            FCId = iFCId;
            ListId = iListId;
            Item = sItem;
            Data = sData;
        }
    }
}
