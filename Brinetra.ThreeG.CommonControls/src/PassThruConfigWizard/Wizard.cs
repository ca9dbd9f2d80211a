/*
 * Hosts a step-by-step wizard as a user control, with a title label on top, the current PageView
 * in the middle row of a table layout, and Back/Next buttons underneath. A WizardController is
 * created in the constructor with a reference to this control. The control exposes internal
 * members for it: SetMoveNext and SetMoveBack install the navigation delegates, ChangePageView
 * swaps pages, and FirstPage and LastPage relabel the buttons. Button state and captions travel
 * through public events that the control also subscribes to itself, so a host receives the same
 * enable and caption changes. On load, captions are requested from the host through TextRequired
 * before the controller starts the wizard.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views;
using Brinetra.ThreeG.DataTypes.Errors;
using System.Windows.Forms;
using System.Diagnostics;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard
{
    public partial class Wizard : UserControl
    {
        /*
         * ChangeNextButtonText ()
         * ChangeBackButtonText ()
         * AllowMoveNext (bool)
         * AllowMoveBack (bool)
         * WizardClosing (sender, args)
         * WizardComplete
         * WizardCancelled
         * TextRequired
         * 
         */

        protected string FINISHED;
        /// <summary>
        /// These captions stay null until UpdateText fills them from the host's TextRequired
        /// answers. LastPage and FirstPage later swap them onto the buttons.
        /// </summary>
        protected string NEXT;
        protected string BACK;
        protected string CLOSE;

        /// <summary>
        /// Created in the constructor and replaceable through Controller. DataFilePath, LoadConfig,
        /// SaveConfig, Restart and OnLoad all go through it.
        /// </summary>
        private WizardController _controller;
        /// <summary>
        /// Null until the first ChangePageView. MoveNext calls SaveData on it, so a page must be
        /// shown before Next is used.
        /// </summary>
        private PageView _currentPage;
        private PageView _previousPage;
        /// <summary>
        /// These cached flags mirror the last values sent through AllowMoveNext and AllowMoveBack.
        /// </summary>
        private bool _canMoveNext;
        private bool _canMoveBack;

        /// <summary>
        /// Every key is preset to an empty string so that the indexer lookups in UpdateText find a
        /// value even when no TextRequired handler answers. With no subscriber, all four captions
        /// become "".
        /// </summary>
        private static Dictionary<ScreenPhrases, string> BuildPhrasesDictionary()
        {
            Dictionary<ScreenPhrases, string> phrases = new Dictionary<ScreenPhrases, string>
                            {
                                {ScreenPhrases.WIZARD_BUTTON_BACK, ""},
                                {ScreenPhrases.WIZARD_BUTTON_NEXT, ""},
                                {ScreenPhrases.WIZARD_BUTTON_CLOSE, ""},
                                {ScreenPhrases.WIZARD_BUTTON_FINISHED, ""},
                                {ScreenPhrases.WIZARD_PLEASE_SELECT, ""}
                            };
            return phrases;
        }

        private void UpdateText()
        {
            Dictionary<ScreenPhrases, string> phrases = BuildPhrasesDictionary();
            // Handlers receive this same dictionary instance and write their captions into it,
            // which the lines below then read back.
            FireEvent(TextRequired, phrases);
            FINISHED = phrases[ScreenPhrases.WIZARD_BUTTON_FINISHED];
            NEXT = phrases[ScreenPhrases.WIZARD_BUTTON_NEXT];
            BACK = phrases[ScreenPhrases.WIZARD_BUTTON_BACK];
            CLOSE = phrases[ScreenPhrases.WIZARD_BUTTON_CLOSE];
            // The control's own handlers, attached in WireUpEvents, copy these values onto btnNext
            // and btnBack.
            FireEvent(ChangeNextButtonText, NEXT);
            FireEvent(ChangeBackButtonText, BACK);
        }

        /// <summary>
        /// WireUpEvents must run after InitializeComponent because its handlers touch the buttons.
        /// The controller is created last, once the control is fully set up.
        /// </summary>
        public Wizard()
        {
            InitializeComponent();
            WireUpEvents();
            _controller = new WizardController(this);
        }

        /// <summary>
        /// Falls back to an empty string when the controller has been set to null, and a set is
        /// then ignored.
        /// </summary>
        [DebuggerHidden]
        public string DataFilePath
        {
            get
            {
                if (_controller != null)
                    return _controller.DataFilePath;
                return string.Empty;
            }
            set
            {
                if (_controller != null)
                    _controller.DataFilePath = value;
            }
        }

        [DebuggerHidden]
        internal WizardController Controller 
        {
            get { return _controller; }
            set { _controller = value; }
        }

        [DebuggerHidden]
        internal PageView CurrentPage 
        {
            get { return _currentPage; }
        }

        [DebuggerHidden]
        internal bool CanMoveNext
        {
            get { return _canMoveNext; }
            // Raises AllowMoveNext on every assignment, even when the value is unchanged, and
            // OnAllowMoveNext then enables or disables btnNext.
            set { _canMoveNext = value; FireEvent(AllowMoveNext, value); }
        }

        [DebuggerHidden]
        internal bool CanMoveBack
        {
            get { return _canMoveBack; }
            set { _canMoveBack = value; FireEvent(AllowMoveBack, value); }
        }

        /// <summary>
        /// When the bar is hidden, a host can still navigate by calling MoveNext and MoveBack. It
        /// can track button state through AllowMoveNext, AllowMoveBack and the two ChangeText
        /// events.
        /// </summary>
        [DebuggerHidden]
        public bool ShowButtonBar
        {
            get { return pnlButtons.Visible; }
            set 
            {
                pnlButtons.Visible = value;
                if (value)
                {
                    // show button bar
                    pnlMain.RowCount = 2;
                    if (pnlMain.RowStyles.Count > 2)
                        pnlMain.RowStyles.RemoveAt(2);
                    WireUpLocalMoveEvents(true);
                }
                else
                {
                    // hide button bar
                    pnlMain.RowCount = 3;
                    if (pnlMain.RowStyles.Count != 3)
                        pnlMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 40));
                    WireUpLocalMoveEvents(false);
                }
            }
        }

        internal void ShowWaitCursor(bool waiting)
        {
            // A call from another thread is re-dispatched to the UI thread that owns the form.
            // Invoke waits for that call to finish, and this invocation then returns.
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(ShowWaitCursor), waiting);
                return;
            }

            // The control must sit on a form, because FindForm returns null otherwise.
            if (waiting)
                FindForm().Cursor = Cursors.WaitCursor;
            else
                FindForm().Cursor = Cursors.Default;
            Refresh();
        }

        /// <summary>
        /// Example: LastPage(true) relabels Next with the FINISHED caption, and LastPage(false)
        /// restores NEXT.
        /// </summary>
        internal void LastPage(bool lastPage)
        {
            if (lastPage)
                FireEvent(ChangeNextButtonText, FINISHED);
            else
                FireEvent(ChangeNextButtonText, NEXT);
        }

        /// <summary>
        /// On the first page, the Back button shows the CLOSE caption instead of BACK.
        /// </summary>
        internal void FirstPage(bool firstPage)
        {
            if (firstPage)
                FireEvent(ChangeBackButtonText, CLOSE);
            else
                FireEvent(ChangeBackButtonText, BACK);
        }

        /// <summary>
        /// Passing null disables Next through CanMoveNext and clears the delegate, so MoveNext then
        /// only saves the current page. Assigning the event inside the class replaces any earlier
        /// delegate rather than adding to it.
        /// </summary>
        internal void SetMoveNext(ChangePage method)
        {
            CanMoveNext = (method != null);
            MoveNextEvent = method;
        }

        internal void SetMoveBack(ChangePage method)
        {
            CanMoveBack = (method != null);
            MoveBackEvent = method;
        }

        /// <summary>
        /// This delegate is raised through PageView_DecideWhereNext whenever the current page
        /// raises its own DetailsEntered.
        /// </summary>
        internal void SetDetailsEntered(ChangePage method)
        {
            DetailsEntered = method;
        }

        /// <summary>
        /// Removes whatever occupies column 0, row 1 and puts the new page in that cell. The title
        /// is set and the control refreshed before LoadData runs, so the page is already on screen
        /// while its data loads.
        /// </summary>
        internal void ChangePageView(PageView newPage)
        {
            Control c = pnlMain.GetControlFromPosition(0, 1);
            pnlMain.Controls.Remove(c);
            c = null;
            newPage.Anchor = AnchorStyles.None;
            _previousPage = _currentPage;
            _currentPage = newPage;
            _currentPage.DetailsEntered += PageView_DecideWhereNext;
            pnlMain.Controls.Add(newPage, 0, 1);
            lblTitle.Text = newPage.Title;
            Refresh();
            newPage.LoadData();
        }

        /// <summary>
        /// Forwards the page's text requests to the host's TextRequired handlers, which fill the
        /// page's phrase dictionary.
        /// </summary>
        internal void RegisterTextRequired(PageView pageView)
        {
            pageView.TextRequired += OnPageViewTextRequired;
        }

        #region Events

        public event EventHandler WizardClosing;
        public event EventHandler WizardComplete;
        public event EventHandler WizardCancelled;
        public event ChangeText ChangeNextButtonText;
        public event ChangeText ChangeBackButtonText;
        public event CanMove AllowMoveNext;
        public event CanMove AllowMoveBack;
        public event RequestScreenText TextRequired;

        /// <summary>
        /// The Set methods assign these internal delegates directly.
        /// </summary>
        internal event ChangePage MoveNextEvent;
        internal event ChangePage MoveBackEvent;
        internal event ChangePage DetailsEntered;

        #endregion

        #region Virtual methods

        internal virtual void Complete()
        {
            FireEvent(WizardComplete, null, null);
        }

        internal virtual void Cancel()
        {
            FireEvent(WizardCancelled, null, null);
        }

        public virtual void Close()
        {
            FireEvent(WizardClosing, null, null);
        }

        /// <summary>
        /// Saves the current page before invoking the delegate, so the delegate runs with the
        /// page's entries already stored.
        /// </summary>
        public virtual void MoveNext()
        {
            _currentPage.SaveData();
            if (MoveNextEvent != null)
                MoveNextEvent();
        }

        /// <summary>
        /// Unlike MoveNext, this does not call SaveData, so edits on the current page are not saved
        /// when going back.
        /// </summary>
        public virtual void MoveBack()
        {
            if (MoveBackEvent != null)
                MoveBackEvent();
        }

        /// <summary>
        /// Returns the controller's Error result unchanged.
        /// </summary>
        public virtual Error LoadConfig()
        {
            return Controller.LoadData();
        }

        public virtual void SaveConfig()
        {
            Controller.SaveData();
        }

        public virtual void Restart()
        {
            Controller.StartWizard();
        }

        protected virtual void OnPageViewTextRequired(Dictionary<ScreenPhrases, string> phrases)
        {
            FireEvent(TextRequired, phrases);
        }

        #endregion

        #region Events

        protected virtual void OnMoveNextClick(object sender, EventArgs e)
        {
            MoveNext();
        }

        protected virtual void OnMoveBackClick(object sender, EventArgs e)
        {
            MoveBack();
        }

        protected virtual void OnAllowMoveBack(bool allow)
        {
            btnBack.Enabled = allow;
        }

        protected virtual void OnAllowMoveNext(bool allow)
        {
            btnNext.Enabled = allow;
        }

        protected virtual void OnChangeNextButtonText(string text)
        {
            btnNext.Text = text;
        }

        protected virtual void OnChangeBackButtonText(string text)
        {
            btnBack.Text = text;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Captions are filled before StartWizard, so FINISHED, NEXT, BACK and CLOSE are set
            // before the controller starts.
            UpdateText();
            Controller.StartWizard();
        }

        private void PageView_DecideWhereNext()
        {
            if (DetailsEntered != null)
                DetailsEntered();
        }

        #endregion

        #region Support

        /// <summary>
        /// A null delegate means there are no subscribers, so nothing happens. The args must match
        /// the delegate's parameters; for example, FireEvent(WizardComplete, null, null) passes a
        /// null sender and null EventArgs. DynamicInvoke wraps any exception from a handler in a
        /// TargetInvocationException.
        /// </summary>
        private void FireEvent(Delegate method, params object[] args)
        {
            if (method != null)
                method.DynamicInvoke(args);
        }

        private void WireUpLocalMoveEvents(bool wireup)
        {
            if (wireup)
            {
                // wire up centre buttons only
                btnNext.Click += OnMoveNextClick;
                btnBack.Click += OnMoveBackClick;
            }
            else
            {
                // unwire centre buttons
                btnNext.Click -= OnMoveNextClick;
                btnBack.Click -= OnMoveBackClick;
            }
        }

        /// <summary>
        /// These subscriptions make the public events drive the control's own buttons, so setting
        /// CanMoveNext or raising ChangeNextButtonText updates the UI.
        /// </summary>
        private void WireUpEvents()
        {
            AllowMoveBack += OnAllowMoveBack;
            AllowMoveNext += OnAllowMoveNext;
            ChangeBackButtonText += OnChangeBackButtonText;
            ChangeNextButtonText += OnChangeNextButtonText;
        }

        /// <summary>
        /// Example: LogChangePage("MoveNext", null) gives "MoveNext(null);". A non-null delegate
        /// contributes its target method's name instead.
        /// </summary>
        private string LogChangePage(string eventName, ChangePage next)
        {
            if (next != null)
                return string.Format("{0}({1});", eventName, next.Method.Name);
            return string.Format("{0}(null);", eventName);
        }

        #endregion
    }
}
