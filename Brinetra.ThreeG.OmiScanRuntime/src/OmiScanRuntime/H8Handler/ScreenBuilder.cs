/*
 * Turns scan tool screen commands into four-line, twenty-character screen dialogs for the
 * on-screen UI, and switches between screen mode and data-source mode. A single instance is
 * created statically, hooked to a ScanToolComms with Subscribe, and given its two callbacks with
 * SetCallBack, which must happen before any command arrives because both delegates are invoked
 * without a null check. Incoming ScreenErase, ScreenGotoXy and ScreenData commands edit a shared
 * character grid and cursor. A changed line immediately produces a dialog through the dialog
 * callback. A 250 ms timer, run only in screen mode, can also push a dialog when lines are flagged
 * as new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
    /// <summary>
    /// This class provides the facility to translate comms messages from scantool to
    /// screen based messages that can be read by the on screen ui
    /// </summary>
    class ScreenBuilder : ICommunications, IScanMSGBuilder 
    {
        /// <summary>
        /// Held so that Unsubscribe can detach the handler from the same object that Subscribe
        /// attached it to.
        /// </summary>
        private ScanToolComms _scanTool;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so timer-driven dialogs can
        /// arrive on a different thread than command-driven ones.
        /// </summary>
        private Timer _updateTimer = new Timer();
        /// <summary>
        /// Grid of the whole display, indexed [line, char], with 4 lines of 20 characters each.
        /// </summary>
        private OmiScanChar[,] _screenChars = new OmiScanChar[_numLines, _numCharsPerLine];
        private DialogCallBackDelegate _screenCompleteCallBack;
        private OmiScanApplicationModeDelegate _modeChangeCallBack;
        private List<OmiScanButton> _options = new List<OmiScanButton>();
        private const int _numLines = 4;
        private const int _numCharsPerLine = 20;
        private OmiScanApplicationMode _applicationMode;
        /// <summary>
        /// Per-line flags marking text that has changed since the last dialog was sent. Index i
        /// matches screen line i.
        /// </summary>
        private List<Boolean> _newText = new List<Boolean>(_numLines);
        private bool _newKeys = false;
        /// <summary>
        /// _line and _char form the write cursor that AddText uses. They must stay within 0–3 and
        /// 0–19 to index _screenChars.
        /// </summary>
        private int _line;
        private int _char;
        /// <summary>
        /// True after an erase until text is written; while true the timer does not send dialogs.
        /// </summary>
        private bool _screenClear = true;
        private static readonly ScreenBuilder _instance;


        /// <summary>
        /// Initializes the <see cref="ScreenBuilder"/> class.
        /// </summary>
        static ScreenBuilder()
        {
            // The only instance, created once when the type is first used.
            _instance = new ScreenBuilder();
        }

        /// <summary>
        /// private constructor
        /// </summary>
        private ScreenBuilder()
        {
            // Starts every cell as a space that carries its own column and line, matching what
            // StartScreen later rebuilds.
            for (int i = 0; i < _numLines; i++)
            {
                for (int j = 0; j < _numCharsPerLine; j++)
                {
                    _screenChars[i, j] = new OmiScanChar(' ', j, i);
                }
            }
            for (int i = 0; i < _numLines; i++)
            {
                _newText.Add(false);
            }
            _updateTimer.Elapsed += new ElapsedEventHandler(updateTimer_Elapsed);
            // The interval is set here, but the timer only starts when screen mode is entered.
            _updateTimer.Interval = 250;
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ScreenBuilder Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Subscribes the specified scan tool.
        /// </summary>
        /// <param name="scanTool">The scan tool.</param>
        public void Subscribe(ScanToolComms scanTool)
        {
            _scanTool = scanTool;
            // Each call adds another handler; Unsubscribe removes one. The new delegate there
            // compares equal because it has the same target and method.
            _scanTool._scanToolCommandReceived += new ScanToolComms.ScanToolCommandReceived(_scanTool__scanToolCommandReceived);
        }

        /// <summary>
        /// Unsubscribes this instance.
        /// </summary>
        public void Unsubscribe()
        {
            if (_scanTool != null)
                _scanTool._scanToolCommandReceived -= new ScanToolComms.ScanToolCommandReceived(_scanTool__scanToolCommandReceived);
        }

        /// <summary>
        /// Handles the _scanToolCommandReceived event of the _scanTool control.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="e">The <see cref="Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.STCReceivedEventArgs"/> instance containing the event data.</param>
        void _scanTool__scanToolCommandReceived(object obj, STCReceivedEventArgs e)
        {
            switch (e.Command.Command)
            {
                case ScanToolSubCommand.SellatixOmiWindowRequest:
                    // The payload is unboxed as a bool: true selects screen mode, false selects
                    // data-source mode. The change handler runs even when the mode is unchanged,
                    // so a repeated screen request clears the screen again.
                    _applicationMode = (bool)e.Command.Payload ? OmiScanApplicationMode.ScreenMode : OmiScanApplicationMode.DataSourceMode;
                    ApplicationModeChanged();
                    break;
                case ScanToolSubCommand.ScreenData:
                    // Screen data switches to screen mode only on a transition. Entering screen
                    // mode erases the grid, so doing it on every packet would wipe text already
                    // written.
                    if (_applicationMode != OmiScanApplicationMode.ScreenMode)
                    {
                        _applicationMode = OmiScanApplicationMode.ScreenMode;
                        ApplicationModeChanged();
                    }
                    // The payload is expected to be the raw character bytes for the current cursor
                    // position.
                    AddText(e.Command.Payload as List<byte>);
                    break;
                case ScanToolSubCommand.ScreenErase:
                    StartScreen();
                    break;
                case ScanToolSubCommand.ScreenGotoXy:
                    SetScreenPosition(e.Command.Payload as ScreenPosition);
                    break;
                case ScanToolSubCommand.WholeMenu:
                    // A whole-menu message means the tool is sending structured data again, so
                    // only screen mode needs to be left.
                    if (_applicationMode == OmiScanApplicationMode.ScreenMode)
                    {
                        _applicationMode = OmiScanApplicationMode.DataSourceMode;
                        ApplicationModeChanged();
                    }
                    break;
                case ScanToolSubCommand.IconRequest:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Tries to parse the icon code.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="icon">The icon.</param>
        /// <returns>true if convertion succesfull, false otherwise</returns>
        private bool TryParseIconCode(int value, out OmiScanIconCode icon)
        {
            Boolean flag = false;
            // The out value is always the plain cast. The return value only tells whether it names
            // known icons.
            icon = (OmiScanIconCode)value;
            try
            {
                // Enum.Parse accepts a numeric string for any value, including undefined ones. The
                // check below therefore decides validity: a single defined member passes, and so
                // does a flag combination whose ToString lists several names separated by commas.
                OmiScanIconCode name = (OmiScanIconCode)Enum.Parse(typeof(OmiScanIconCode), value.ToString());
                if (Enum.IsDefined(typeof(OmiScanIconCode), name)
                    || name.ToString().Contains(","))
                    flag = true;
            }
            catch
            {
                throw;
            }
            return flag;
        }

        /// <summary>
        /// Tries to parse the icon combination code.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="icon">The icon.</param>
        /// <returns>true if convertion succesful, false otherwise</returns>
        private bool TryParseIconCombinationCode(int value, out OmiScanIconCombinationCode icon)
        {
            Boolean flag = false;
            icon = (OmiScanIconCombinationCode)value;
            try
            {
                // Enum.IsDefined throws ArgumentException when the value's type differs from the
                // enum's underlying type; that exception is passed to the caller.
                if (Enum.IsDefined(typeof(OmiScanIconCombinationCode), value))
                    flag = true;
            }
            catch (ArgumentException)
            {
                throw;
            }
            return flag;
        }

        /// <summary>
        /// Converts to scan tool keys.
        /// </summary>
        /// <param name="iconCode">The icon code.</param>
        /// <returns>the required scan too keys event</returns>
        private ScanToolKeys ConvertToKeys(OmiScanIconCode iconCode)
        {
            ScanToolKeys key = ScanToolKeys.NO_KEY;
            // Every icon flag whose bits are all present in iconCode adds its key. For example,
            // Up|Down yields UP|DOWN.
            foreach (OmiScanIconCode icon in Enum.GetValues(typeof(OmiScanIconCode)))
            {
                if ((icon & iconCode) == icon)
                {
                    switch (icon)
                    {
                        case OmiScanIconCode.NoIcon:
                            // NoIcon and Busy add only NO_KEY, so they add no real key.
                            key |= ScanToolKeys.NO_KEY;
                            break;
                        case OmiScanIconCode.GoBack:
                            key |= ScanToolKeys.GOBACK;
                            break;
                        case OmiScanIconCode.Accept:
                            key |= ScanToolKeys.ACCEPT;
                            break;
                        case OmiScanIconCode.LeftRight:
                            key |= ScanToolKeys.LEFT_RIGHT;
                            break;
                        case OmiScanIconCode.Up:
                            key |= ScanToolKeys.UP;
                            break;
                        case OmiScanIconCode.Down:
                            key |= ScanToolKeys.DOWN;
                            break;
                        case OmiScanIconCode.Explination:
                            key |= ScanToolKeys.EXCLEMATION;
                            break;
                        case OmiScanIconCode.Busy:
                            key |= ScanToolKeys.NO_KEY;
                            break;
                        default:
                            break;
                    }
                }
            }

            return key;
        }

        /// <summary>
        /// Converts to scan tool keys.
        /// </summary>
        /// <param name="icon">The icon.</param>
        /// <returns>the required scan tool key event</returns>
        private ScanToolKeys ConvertToKeys(OmiScanIconCombinationCode icon)
        {
            ScanToolKeys key = ScanToolKeys.NO_KEY;
            // Each combination code maps to a fixed key set. Codes not listed return NO_KEY.
            switch (icon)
            {
                case OmiScanIconCombinationCode.AnyKey:
                    key = ScanToolKeys.GOBACK | ScanToolKeys.ACCEPT | ScanToolKeys.LEFT_RIGHT | ScanToolKeys.UP | ScanToolKeys.DOWN | ScanToolKeys.EXCLEMATION;
                    break;
                case OmiScanIconCombinationCode.REUD_ICON:
                case OmiScanIconCombinationCode.LEUD_ICON:
                    key = ScanToolKeys.GOBACK | ScanToolKeys.LEFT_RIGHT | ScanToolKeys.UP | ScanToolKeys.DOWN;
                    break;
                case OmiScanIconCombinationCode.EUED_ICON:
                    key = ScanToolKeys.GOBACK | ScanToolKeys.UP | ScanToolKeys.DOWN | ScanToolKeys.EXCLEMATION;
                    break;
                case OmiScanIconCombinationCode.LL_ICON:
                case OmiScanIconCombinationCode.RR_ICON:
                    key = ScanToolKeys.LEFT_RIGHT;
                    break;
                case OmiScanIconCombinationCode.TickUpDownLeftRightEscape:
                    key = ScanToolKeys.GOBACK | ScanToolKeys.ACCEPT | ScanToolKeys.LEFT_RIGHT | ScanToolKeys.UP | ScanToolKeys.DOWN;
                    break;
            }
            return key;
        }

        /// <summary>
        /// Screens the complete.
        /// </summary>
        private void ScreenComplete()
        {
            // All change flags are reset before the callback runs, so the timer will not resend
            // this same screen.
            _newKeys = false;
            _newText.Clear();
            for (int i = 0; i < _numLines; i++)
            {
                _newText.Add(false);
            }
            // The dialog is always a snapshot of the whole grid, not just the changed line.
            _screenCompleteCallBack(BuildDialog());
        }

        /// <summary>
        /// Sets the screen position.
        /// </summary>
        /// <param name="screenPosition">The screen position.</param>
        private void SetScreenPosition(ScreenPosition screenPosition)
        {
            // No range check is made here; AddText relies on these values indexing the 4 by 20
            // grid.
            _line = screenPosition.LineNumber;
            _char = screenPosition.CharPosition;
        }

        /// <summary>
        /// Adds the text.
        /// </summary>
        /// <param name="list">The list.</param>
        private void AddText(List<byte> list)
        {
            // Snapshots the current line so that only a real change triggers a dialog. Rewriting
            // identical text sends nothing.
            List<char> oldChars = new List<char>();
            for (int i = 0; i < _numCharsPerLine; i++)
            {
                oldChars.Add(_screenChars[_line, i].Value);
            }
            foreach (byte item in list)
            {
                // Convert.ToChar turns each byte into the char with the same code.
                _screenChars[_line, _char] = new OmiScanChar(Convert.ToChar(item), _char, _line);
                // Writing wraps within the same line: with _char at 18, three bytes land in
                // columns 18, 19 and 0, and _line does not advance.
                _char = _char < 19 ? _char + 1 : 0;
            }

            for (int i = 0; i < _numCharsPerLine; i++)
            {
                // Only the line being written is compared, because AddText never writes to another
                // line.
                if (oldChars[i] != _screenChars[_line, i].Value)
                {
                    _newText[_line] = true;
                    // ScreenComplete clears every flag, including the one just set, so a changed
                    // line is reported immediately rather than waiting for the timer.
                    ScreenComplete();
                    break;
                }
            }
            _screenClear = false;
        }

        /// <summary>
        /// Starts the screen.
        /// </summary>
        private void StartScreen()
        {
            for (int i = 0; i < _numLines; i++)
            {
                for (int j = 0; j < _numCharsPerLine; j++)
                {
                    _screenChars[i, j] = new OmiScanChar(' ', j, i);
                }
            }
            _newText.Clear();
            for (int i = 0; i < _numLines; i++)
            {
                _newText.Add(false);
            }
            // An erase also moves the cursor home and rebuilds the button list, so the next dialog
            // starts from a blank state.
            _line = 0;
            _char = 0;
            InitialiseOptions();
            _screenClear = true;
        }

        /// <summary>
        /// Initialises the options.
        /// </summary>
        private void InitialiseOptions()
        {
            _options.Clear();
            // Adds one enabled button for every ScanToolKeys value except NO_KEY and KEY_MOMENT,
            // using the enum name as its label.
            foreach (ScanToolKeys key in Enum.GetValues(typeof(ScanToolKeys)))
            {
                switch (key)
                {
                    case ScanToolKeys.NO_KEY:
                        break;
                    case ScanToolKeys.KEY_MOMENT:
                        break;
                    default:
                        _options.Add(new OmiScanButton(key.ToString(), key, true));
                        break;
                }
            }
        }

        /// <summary>
        /// Creates the string.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>the required string</returns>
        private string CreateString(int line)
        {
            string result = string.Empty;
            for (int i = 0; i < _numCharsPerLine; i++)
            {
                // Always returns exactly 20 characters, trailing spaces included, because every
                // cell holds a character.
                result += Convert.ToString(_screenChars[line, i].Value);
            }
            return result;
        }

        /// <summary>
        /// Builds the dialog.
        /// </summary>
        /// <returns>an Omiscan Diaglog</returns>
        private OmiScanDialog BuildDialog()
        {
            // The text holds the four 20-character lines joined by newlines, with no trailing
            // newline.
            string txt = CreateString(0) + System.Environment.NewLine +
                            CreateString(1) + System.Environment.NewLine +
                            CreateString(2) + System.Environment.NewLine +
                            CreateString(3);
            // Cells are added line by line, left to right, giving 80 characters in reading order.
            List<OmiScanChar> omiChars = new List<OmiScanChar>();
            for (int i = 0; i < _numCharsPerLine; i++)
            {
                omiChars.Add(_screenChars[0, i]);
            }
            for (int i = 0; i < _numCharsPerLine; i++)
            {
                omiChars.Add(_screenChars[1, i]);
            }
            for (int i = 0; i < _numCharsPerLine; i++)
            {
                omiChars.Add(_screenChars[2, i]);
            }
            for (int i = 0; i < _numCharsPerLine; i++)
            {
                omiChars.Add(_screenChars[3, i]);
            }
            return new OmiScanDialog(type: DialogType.Screen, text: txt, screenChars: omiChars, options: _options);
        }

        /// <summary>
        /// Applications the mode changed.
        /// </summary>
        private void ApplicationModeChanged()
        {
            // Leaving screen mode stops the timer before notifying. Entering it notifies first,
            // then erases the grid and starts the timer.
            switch (_applicationMode)
            {
                case OmiScanApplicationMode.DataSourceMode:
                    _updateTimer.Stop();
                    _modeChangeCallBack(_applicationMode);
                    break;
                case OmiScanApplicationMode.ScreenMode:
                    _modeChangeCallBack(_applicationMode);
                    StartScreen();
                    StartTimer();
                    break;
                default:
                    // Any mode value other than the two handled ones is treated as an error.
                    throw new Exception("Unhandled Application mode");
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // This always throws, so callers must not rely on Reset.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Handles the Elapsed event of the updateTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs"/> instance containing the event data.</param>
        void updateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A dialog is sent when a line is flagged as new or _newKeys is set, but never while
            // the screen is still clear from an erase.
            if (_newText.Contains(true) ||
                _newKeys)
            {
                if (!_screenClear)
                    ScreenComplete();
            }
        }

        /// <summary>
        /// Sets the call back.
        /// </summary>
        /// <param name="dialogCallBack">The dialog call back.</param>
        /// <param name="modeCallBack">The mode call back.</param>
        public void SetCallBack(DialogCallBackDelegate dialogCallBack, OmiScanApplicationModeDelegate modeCallBack)
        {
            // Both callbacks are replaced together. The dialog callback is used by ScreenComplete
            // and the mode callback by ApplicationModeChanged.
            _screenCompleteCallBack = dialogCallBack;
            _modeChangeCallBack = modeCallBack;
        }

        /// <summary>
        /// Starts the timer.
        /// </summary>
        private void StartTimer()
        {
            // Checking Enabled keeps repeated screen-mode entries from restarting a timer that is
            // already running.
            if (!_updateTimer.Enabled)
                _updateTimer.Start();
        }

        /// <summary>
        /// Streamings the playback.
        /// </summary>
        /// <param name="bPlayingBackStream">if set to <c>true</c> [b playing back stream].</param>
        public void StreamingPlayback(bool bPlayingBackStream)
        {
            //do nothing
        }
    }
}
