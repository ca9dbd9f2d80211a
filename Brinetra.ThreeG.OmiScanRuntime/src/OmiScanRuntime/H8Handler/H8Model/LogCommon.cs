/*
 * Builds an XML-style text block of freeze frame faults and passes it to a log delegate supplied
 * by the caller. Each fault whose type is DTC_FreezeFrame gets one FreezeFrameDTC element followed
 * by every live data item with its formatted reading. The same item values therefore repeat under
 * each such fault. Nothing is logged when the live item list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model
{
    class LogCommon
    {
        /// <summary>
        /// Callback that takes an event label and the text to add to the log.
        /// </summary>
        public delegate void LogDelegate(string sEvent, string sXML2Add);

        public void LogFreeze(LogDelegate LogFunc, List<FaultType> DTCList, List<Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types.H8LiveDataItem> liveItemsList)
        {
            StringBuilder builder = new StringBuilder("<" + "FREEZEFRAMEDTCS" + ">" + "\n");

            // With no live items the method returns without logging, even when freeze frame faults
            // exist. With items but no freeze frame faults, an empty FREEZEFRAMEDTCS block is
            // still logged.
            if (liveItemsList.Count > 0)
            {
                foreach (FaultType faultType in DTCList)
                {
                    if (faultType.FaultInfo.DTCType == OmiScanDTCType.DTC_FreezeFrame)
                    {
                        // CMid is written as CM$ followed by two uppercase hex digits, so 10 gives
                        // CM$0A. Only the first fault code is written.
                        builder.AppendLine("<FreezeFrameDTC" +
                                          " CMid=\"" + "CM$" + faultType.FaultInfo.CMid.ToString("X2") + "\"" +
                                          " Code1=\"" + faultType.FaultCodes[0] + "\"" +
                                          " Description=\"" + faultType.FaultText + "\"" + ">");
                        builder.AppendLine("</" + "FreezeFrameDTC" + ">");

                        builder.AppendLine("<FreezeFrameItems" + ">");

                        foreach (H8LiveDataItem liveDataItem in liveItemsList)
                        {
                            builder.AppendLine("<FreezeFrameItem" +
                                              " Name=\"" + liveDataItem.Title + "\"" +
                                              " Value=\"" + LiveDataReadingToValue(liveDataItem.Reading) + "\"" +
                                              "/>");
                        }

                        builder.AppendLine("</" + "FreezeFrameItems" + ">");
                    }
                }

                builder.Append("</" + "FREEZEFRAMEDTCS" + ">");

                LogFunc.Invoke("Freeze frame DTCs", builder.ToString());
            }
        }
        private string LiveDataReadingToValue(LiveDataReading LDR)
        {
            // A null reading or an empty value gives an empty string. Units are trimmed at the end
            // and appended after a space only if anything remains. For example, value 12.5 with
            // units "V  " gives "12.5 V", and units of only spaces give "12.5".
            string s4Val = String.Empty;
            if (LDR != null && !String.IsNullOrEmpty(LDR.Value))
            {
                string sUnits = LDR.Units.TrimEnd();
                if (String.IsNullOrEmpty(sUnits))
                {
                    s4Val = LDR.Value;
                }
                else
                {
                    s4Val = LDR.Value + " " + sUnits;
                }
            }
            return s4Val;
        }
    }
}
