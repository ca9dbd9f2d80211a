/*
 * Decodes a multi-language message box from a scan tool message, exposing its text lookup, box
 * settings and buttons for display and logging. The constructor walks the bytes with a single
 * moving position, calling ItemFromMsg and ScanMath for the two-byte and zero-terminated fields.
 * Every later field's offset therefore depends on the length of the text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;


namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    public class MultiLanguageMessageBox : ILogScan
    {
        private const int MlBoxHeaderSize = 2;

        /// <summary>
        /// One button: the key the tool expects back when it is pressed, plus a text lookup id that
        /// is filled in only after all six key bytes have been read.
        /// </summary>
        public class MultiLangMsgboxButton
        {
            public ScanToolKeys retKey { get; set; }
            public int LookupId { get; set; }
            public string Text { get; set; }

            public MultiLangMsgboxButton(ScanToolKeys Key)
            {
                LookupId = 0;
                Text = string.Empty;
                retKey = Key;
            }
        }
        public int LookupId { get; set; }
        public MsgBoxText TextMultiLang { get; set; }
        public int BoxType { get; set; }
        public int Icon { get; set; }
        public bool Persistence { get; set; }
        public int DefaultButtonNo { get; set; }
        public List<MultiLangMsgboxButton> Buttons = new List<MultiLangMsgboxButton>();
        public int LanguageId { get; set; }

        public MultiLanguageMessageBox(List<byte> messageBytes)
        {
            // Layout after the two header bytes: language id, Int16 text lookup id,
            // zero-terminated text, box type, icon, persistence, default button, six key bytes,
            // then one Int16 lookup id for each kept button.
            const int SKIP_ID_SIZE = MlBoxHeaderSize;
            int iPos = SKIP_ID_SIZE;
            
            //Get the Language ID first
            LanguageId = messageBytes[iPos++];
            int iNewPos;
            TextMultiLang = ItemFromMsg(messageBytes, iPos, out iNewPos); //Extract LookUpId for Text
            iPos = iNewPos;
            string sText = ScanMath.stringFromZeroTermBytes(messageBytes, iPos, out iNewPos);
            iPos = iNewPos;
            TextMultiLang.Text = sText;
            BoxType = messageBytes[iPos];
            Icon = messageBytes[++iPos];
            // Any nonzero byte counts as persistent.
            Persistence = messageBytes[++iPos] == 0 ? false : true;
            DefaultButtonNo = messageBytes[++iPos];
            //Extract 6 LookUp Ids for buttons
            for (var i = 0; i < 6; ++i)
            {
                ++iPos;
                var scanKey = (ScanToolKeys)messageBytes[iPos];
                // NO_KEY slots are skipped, so Buttons holds only real keys, in byte order, and
                // may have fewer than six entries.
                if (scanKey != ScanToolKeys.NO_KEY)
                {
                    Buttons.Add(new MultiLangMsgboxButton((ScanToolKeys)messageBytes[iPos]));  //extract button info
                }
            }
            //Extract 6 Int16 LookUp Ids for each buttons
            ++iPos;
            // Only Buttons.Count Int16 values are read, and they are assigned in order. With key
            // bytes K1, NO_KEY, K2, the first value goes to K1 and the second to K2. If
            // DefaultButtonNo was at position p, the keys sit at p+1 to p+6 and the ids start at
            // p+7.
            for (var i = 0; i < 6; ++i)
            {
                if (i < Buttons.Count)
                {
                    Buttons[i].LookupId = messageBytes.GetInt16(iPos);
                    iPos += sizeof(Int16)  /*=2*/;
                }
            }
        }
        /// <summary>
        /// Reads the text lookup id at iPos and marks the text as language-id based; iNewPos is two
        /// past iPos, where the zero-terminated text begins.
        /// </summary>
        private static MsgBoxText ItemFromMsg(List<byte> messageBytes, int iPos, out int iNewPos)
        {
            var oRet = new MsgBoxText();

            oRet.LookUpId = ScanMath.GetInt16(messageBytes, iPos);
            oRet.StringFormat = SELLATIXInputBox.enuStringFormats.LangId;

            iNewPos = iPos + sizeof(short);

            return oRet;
        }

        public string Info
        {
            get
            {
                // Button keys and lookup ids are not part of this text.
                var sb = new StringBuilder();
                sb.AppendXML("LookupId", LookupId.ToString(CultureInfo.InvariantCulture));
                sb.AppendXML("Text", TextMultiLang.Text);
                sb.AppendXML("BoxType", BoxType.ToString(CultureInfo.InvariantCulture));
                sb.AppendXML("Icon", Icon.ToString(CultureInfo.InvariantCulture));
                sb.AppendXML("Persistence", Persistence.ToString());
                sb.AppendXML("DefaultButtonNo", DefaultButtonNo.ToString(CultureInfo.InvariantCulture));
                sb.AppendXML("LanguageId", LanguageId.ToString(CultureInfo.InvariantCulture));

                return sb.ToString();
            }
        }
    }

} //End namespace Brinetra.ThreeG.AlneVel.CommunicationLayer
