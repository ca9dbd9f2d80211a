/*
 * Parses a message-box command into text, box type, data type and data, and for the simple box
 * types builds the matching button list. The list constructor strips the two command bytes, reads
 * the zero-terminated text, then reads the fields that follow it. The copy constructor carries
 * only those four values, so the extended box classes can fill in the rest. CanParse is virtual
 * and decides which box types each class accepts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class SELLATIXMessageBox : IOTCMessageBox, ILogScan
    {
        #region Properties
        public string MsgText { get; set; } 
        public SELLATIXMessageBoxType BoxType { get; set; } 
        public int DataType { get; set; } 
        public int Data { get; set; } 
        public int ProgressBarValue { get; set; } 
        public int ProgressBarMaxValue { get; set; } 
        public ScanToolKeys DefaultKey { get; set; } 
        public List<OmiScanButton> KeyList { get; set; } 
        public int Icon { get; set; } 
        public bool ProgressBarValueEnabled { get; set; } 
        public bool DefaultKeyEnabled { get; set; } 
        public bool KeyListEnabled { get; set; } 
        public bool IconEnabled { get; set; } 
        #endregion

        #region Contructors


        /// <summary>
        /// The two command bytes are removed from the caller's own list, so after this call that
        /// list starts at the message text.
        /// </summary>
        public SELLATIXMessageBox(List<byte> messageBytes)
        {
            // Get rid of the command bytes
            messageBytes.RemoveRange(0, 2);

            // Get the message text
            MsgText = GetZeroTerminatedString(messageBytes);

            // How far into messageBytes is the start of the defined options message?
            int iDefinedOptionMsgData = MsgText.Length;

            // Each text byte becomes one char, so the text length is also the terminator's index.
            // With the text 'Hi', the terminator is at 2, the box type at 3, the data type at 4
            // and the data from 5, and the list must hold more than 5 bytes. Text with no
            // terminator uses up the whole list and leaves these fields at their defaults.
            if (messageBytes.Count > iDefinedOptionMsgData + 3)
            {
                // Only the low six bits of the type byte select the box type; the top two bits are
                // dropped.
                BoxType = (SELLATIXMessageBoxType)((messageBytes[iDefinedOptionMsgData + 1]) & 0x3F);
                DataType = messageBytes[iDefinedOptionMsgData + 2];
                Data = ScanMath.GetInt16(messageBytes, iDefinedOptionMsgData + 3);

                if (CanParse())
                {
                    PoulateKeys();
                    ProgressBarValueEnabled = false;
                    DefaultKeyEnabled = false;
                    ProgressBarValueEnabled = false;
                    IconEnabled = false;
                }
                
            }
        }

        /// <summary>
        /// De-referencing constructor. used for collapsing the inheritance chain
        /// </summary>
        /// <param name="theBase"></param>
        public SELLATIXMessageBox(SELLATIXMessageBox theBase)
        {
            // Only the four parsed fields are copied, so keys, icon and progress values start at
            // their defaults in the new object.
            MsgText = theBase.MsgText;
            BoxType = theBase.BoxType;
            DataType = theBase.DataType;
            Data = theBase.Data;
        }
        #endregion

        /// <summary>
        /// Positive buttons (Ok, On, Yes) map to ACCEPT and negative ones (Cancel, Off, No) map to
        /// GOBACK. BOX_CLOSE, and types such as BOX_WAIT and BOX_INFORMATION that pass CanParse but
        /// have no case here, end with an empty list and KeyListEnabled set to false.
        /// </summary>
        void PoulateKeys()
        {

             KeyList = new List<OmiScanButton>();
             switch (this.BoxType)
             { 
                 case SELLATIXMessageBoxType.BOX_CANCEL:
                     KeyList.Add(new OmiScanButton(ButtonType.Cancel, ScanToolKeys.GOBACK));
                     break;

                 case SELLATIXMessageBoxType.BOX_OFF:
                     KeyList.Add(new OmiScanButton(ButtonType.Off, ScanToolKeys.GOBACK));
                     break;

                 case SELLATIXMessageBoxType.BOX_OK:
                     KeyList.Add(new OmiScanButton(ButtonType.Ok, ScanToolKeys.ACCEPT));
                     break;

                 case SELLATIXMessageBoxType.BOX_OK_CANCEL:
                     KeyList.Add(new OmiScanButton(ButtonType.Ok, ScanToolKeys.ACCEPT));
                     KeyList.Add(new OmiScanButton(ButtonType.Cancel, ScanToolKeys.GOBACK));
                     break;

                 case SELLATIXMessageBoxType.BOX_ON:
                     KeyList.Add(new OmiScanButton(ButtonType.On, ScanToolKeys.ACCEPT));
                     break;

                 case SELLATIXMessageBoxType.BOX_ON_OFF:
                     KeyList.Add(new OmiScanButton(ButtonType.On, ScanToolKeys.ACCEPT));
                     KeyList.Add(new OmiScanButton(ButtonType.Off, ScanToolKeys.GOBACK));
                     break;

                 case SELLATIXMessageBoxType.BOX_YES_NO:
                     KeyList.Add(new OmiScanButton(ButtonType.Yes, ScanToolKeys.ACCEPT));
                     KeyList.Add(new OmiScanButton(ButtonType.No, ScanToolKeys.GOBACK));
                     break;

                 case SELLATIXMessageBoxType.BOX_CLOSE:
                     break;
             }


            KeyList.TrimExcess();
            KeyListEnabled = KeyList.Count > 0;
        }

        /// <summary>
        /// Lists the box types the base parser handles; subclasses override it to accept their own
        /// types instead.
        /// </summary>
        public virtual bool CanParse()
        {
            return (BoxType == SELLATIXMessageBoxType.BOX_CLOSE ||
                    BoxType == SELLATIXMessageBoxType.BOX_OK ||
                    BoxType == SELLATIXMessageBoxType.BOX_ON ||
                    BoxType == SELLATIXMessageBoxType.BOX_OFF ||
                    BoxType == SELLATIXMessageBoxType.BOX_ON_OFF ||
                    BoxType == SELLATIXMessageBoxType.BOX_YES_NO ||
                    BoxType == SELLATIXMessageBoxType.BOX_CANCEL ||
                    BoxType == SELLATIXMessageBoxType.BOX_WAIT ||
                    BoxType == SELLATIXMessageBoxType.BOX_INFORMATION ||
                    BoxType == SELLATIXMessageBoxType.BOX_OK_CANCEL);
        }

        /// <summary>
        /// Reads from index 0 up to, but not including, the first zero byte, or to the end if there
        /// is none, without changing the list. An empty list gives an empty string.
        /// </summary>
        protected static string GetZeroTerminatedString(List<byte> messageBytes)
        {
            StringBuilder zeroTerminatedString = new StringBuilder();
            if (messageBytes.Count > 0)
            {
                int index = 0;
                while (index < messageBytes.Count && messageBytes[index] != 0)
                {
                    zeroTerminatedString.Append(Convert.ToChar(messageBytes[index++]));
                }
            }

            return zeroTerminatedString.ToString();
        }
        #region ILogScan Members

        public string Info
        {
            get
            {
                StringBuilder xmlLog = new StringBuilder();

                // Only the message text goes through ScanMath.EncodeXMLString; the other three
                // values are enum names or numbers.
                LogHelper.AppendXML(xmlLog, "MsgText", ScanMath.EncodeXMLString(MsgText));
                LogHelper.AppendXML(xmlLog, "BoxType", BoxType.ToString());
                LogHelper.AppendXML(xmlLog, "DataType", DataType.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "Data", Data.ToString(CultureInfo.InvariantCulture));

                return xmlLog.ToString();
            }
        }

        #endregion
    }
}
