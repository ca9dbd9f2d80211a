/*
 * Describes one scan-tool menu entry: its index number, its level and key as a ScanToolMenuId, and
 * its text. It is built either from a menu id alone or from a menu message, and has an XML log
 * form.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class ScanToolMenuItem : ILogScan
    {
        #region constants

        private const int _minSize = 5;
        private const int _indexIdx = 2;
        private const int _levelIdx = 3;
        private const int _keyIdx = 4;
        private const int _textIdx = 5;

        #endregion constants

        #region Properties

        public int MenuIndexNumber { get; set; }
        public ScanToolMenuId MenuId { get; set; }
        public string MenuText { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// When built this way, MenuIndexNumber stays zero and MenuText stays null.
        /// </summary>
        public ScanToolMenuItem(ScanToolMenuId p_MenuId)
        {
            MenuId = p_MenuId;
        }

        public ScanToolMenuItem(List<byte> messageBytes)
        {
            MenuIndexNumber = 0;
            MenuId = new ScanToolMenuId();
            MenuText = string.Empty;
            // A message shorter than five bytes keeps the zero index, a zero level and key, and
            // empty text. Otherwise, index, level and key are one byte each at indices 2 to 4, and
            // the text starts at 5.
            if (messageBytes.Count >= _minSize)
            {
                MenuIndexNumber = messageBytes[_indexIdx];
                MenuId.MenuLevel = messageBytes[_levelIdx];
                MenuId.MenuKey = messageBytes[_keyIdx];
                MenuText = ScanMath.ToChars(messageBytes, _textIdx);
            }
        }

        #endregion

        #region ILogScan Members

        public string Info
        {
            get
            {
                StringBuilder xmlLog = new StringBuilder();

                LogHelper.AppendXML(xmlLog, "MenuText", MenuText);
                LogHelper.AppendXML(xmlLog, "MenuIndex", MenuIndexNumber.ToString(CultureInfo.InvariantCulture));
                LogHelper.AppendXML(xmlLog, "MenuId", MenuId.ToString());
                
                return xmlLog.ToString();
            }
        }

        #endregion
    }
}
