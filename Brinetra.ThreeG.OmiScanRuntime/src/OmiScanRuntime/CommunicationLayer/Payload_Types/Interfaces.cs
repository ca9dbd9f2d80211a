/*
 * Declares two payload contracts. IFaultFormatParser pairs a CanParse check on a data format with
 * a Parse that turns a list of fault bytes into DTC objects. IOTCMessageBox carries a message
 * box's text, type, data, progress values, default key, button list and icon.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;


namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types
{
    public interface IFaultFormatParser
    {
        bool CanParse(OmiScanDataFormat formatId);
        List<OmiScanDtc> Parse(OmiScanDataFormat format, List<byte> faultBytes);
    }

    public interface IOTCMessageBox
    {
        String MsgText { get; set; }
        SELLATIXMessageBoxType BoxType { get; set; }

        int DataType { get; set; }
        int Data { get; set; }
        int ProgressBarValue { get; set; }
        int ProgressBarMaxValue { get; set; }
        ScanToolKeys DefaultKey { get; set; }
        List<OmiScanButton> KeyList { get; set; }
        int Icon { get; set; }

        /// <summary>
        /// The four Enabled flags are get-only. Implementers derive them to say which optional
        /// fields apply, and callers cannot set them.
        /// </summary>
        bool ProgressBarValueEnabled { get; }
        bool DefaultKeyEnabled { get; }
        bool KeyListEnabled { get; }
        bool IconEnabled { get; }

        bool CanParse();
    }
}
