/*
 * Holds the content of one dialog to show: its type, plain or multi-language text and buttons,
 * plus, depending on the type, progress values, screen characters, a data table, system-control
 * result bytes or an input box. Each constructor fills a subset of these. Every constructor that
 * takes options replaces a null option list with an empty one. Two constructors throw when the
 * dialog type does not match the content they carry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    public class OmiScanDialog
    {
        private List<OmiScanButton> _options;
        private int _progress;
        /// <summary>
        /// The maximum stays 1 unless the progress-and-maximum constructor sets it; _screenChars
        /// and _table start as empty objects unless a constructor replaces them.
        /// </summary>
        private int _ProgressMax =1;
        private List<OmiScanChar> _screenChars = new List<OmiScanChar>();
        private DataTable _table = new DataTable();
        private List<byte> _systemControlResults;
        private SELLATIXInputBox _SELLATIXInputBox;

        public OmiScanDataFormat Fromat;

        public DialogType Type { get; set; }

        public List<MsgBoxTranslatedButton> Text4Buttons { get; set; }

        public MsgBoxText Title { get; set; }

        public string Text { get; set; }

        public MsgBoxText TextMultiLang { get; set; }

        public List<OmiScanButton> Options
        {
            get { return _options; }
        }

        public int Progress
        {
            get { return _progress; }
        }

        public int ProgressMax
        {
            get { return _ProgressMax; }
        }

        public List<OmiScanChar> ScreenChars
        {
            get { return _screenChars; }
        }

        public DataTable Table
        {
            get { return _table; }
        }

        public SELLATIXInputBox sellatixInputBox
        {
            get { return _SELLATIXInputBox; }
        }

        public List<byte> SystemControlResults
        {
            get { return _systemControlResults; }
        }

        public int LanguageId { get; set; }

        /// <summary>
        /// Only Type is set: Options and Text stay null and ProgressMax stays 1.
        /// </summary>
        public OmiScanDialog(DialogType type)
        {
            Type = type;
        }
        public OmiScanDialog(DialogType type, string text, List<OmiScanButton> options)
        {
            Type = type;
            Text = text;
            _options = options ?? new List<OmiScanButton>();
        }

        public OmiScanDialog(DialogType type, MsgBoxText TextMultiLang, List<OmiScanButton> options)
        {
            Type = type;
            this.TextMultiLang = TextMultiLang;
            _options = options ?? new List<OmiScanButton>();
        }

        /// <summary>
        /// Throws unless the type is Screen; the check runs after the chained constructor and the
        /// assignment, so screen characters need the Screen type.
        /// </summary>
        public OmiScanDialog(DialogType type, string text, List<OmiScanChar> screenChars, List<OmiScanButton> options)
            : this(type, text, options)
        {
            _screenChars = screenChars;
            if (type != DialogType.Screen)
            {
                throw new Exception("Screen Chars must only be used with Screen Dialog type");
            }
        }

        /// <summary>
        /// The maximum keeps its default of 1, e.g. progress 40 is stored against ProgressMax 1.
        /// </summary>
        public OmiScanDialog(DialogType type, int progress, string text, List<OmiScanButton> options)
            : this(type, text, options)
        {
            _progress = progress;
        }

        /// <summary>
        /// Both values are stored as given, with no check that progress lies between 0 and
        /// progressMax.
        /// </summary>
        public OmiScanDialog(DialogType type, int progress, int progressMax, string text, List<OmiScanButton> options)
            : this(type, text, options)
        {
            _progress = progress;
            _ProgressMax = progressMax;
        }

        /// <summary>
        /// Text is set to the empty string, and the constructor throws unless the type is
        /// DataTable.
        /// </summary>
        public OmiScanDialog(DialogType type, DataTable dataTable, List<OmiScanButton> options)
            : this(type, string.Empty, options)
        {
            _table = dataTable;
            if (type != DialogType.DataTable)
            {
                throw new Exception("Invalid DialogType specified");
            }
        }

        /// <summary>
        /// The result bytes are exposed through SystemControlResults; the dialog type is not
        /// checked here.
        /// </summary>
        public OmiScanDialog(DialogType type, string text, List<byte> results, List<OmiScanButton> options)
            : this(type, text, options)
        {
            _systemControlResults = results;
        }

        /// <summary>
        /// Chains to the multi-language constructor, so Text stays null and the input box is added
        /// on top of TextMultiLang and the options.
        /// </summary>
        public OmiScanDialog(DialogType type, MsgBoxText TextMultiLang, List<OmiScanButton> options, SELLATIXInputBox sellatixInputBox)
            : this(type, TextMultiLang, options)
        {
            _SELLATIXInputBox = sellatixInputBox;
        }
    }
}
