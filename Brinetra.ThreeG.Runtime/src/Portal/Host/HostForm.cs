/*
 * Hosts plug-in controls as pages of a Krypton navigator inside a maximised form, and passes
 * error, feedback and hub data between them. The constructor styles the form from the LookFeel
 * singleton, loads the header control and subscribes to the error-handling singleton. On Load,
 * SetupGUI reads the configuration section, loads each tab's control from a DLL, wraps it in a
 * page and records it in _tabControlList. Page index and list index stay aligned because only
 * plugin tabs get a page and a list entry, so the selection, suspension and focus code can look up
 * either one by the same number. Error events from any thread are moved to the UI thread and shown
 * modally, and the dialog result is written back into the event data.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brinetra.ThreeG.CommonControls;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.Portal.Common;
using Brinetra.ThreeG.Runtime.Portal.PlugIns;
using ExpandingForm = Brinetra.ThreeG.Runtime.Portal.ProductionLineHost.ExpandingForm;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using System.Configuration;

using ErrorEventArgs = Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    /// <summary>
    /// Modular (tabbed) host
    /// Aims:
    /// 1. All Tabs are produced in this Sellatix Host Application
    /// 2. The Plug-In collection (TabsCollectionPlugIns) that is produced now represents
    /// everything that is needed to run this application , to add, move tabs just create a plugin 
    /// return it in the plugin assembly and add the tab you require to the tabs configuration
    /// </summary>
    public partial class HostForm : Portal.Host.Host
    {
        #region Private Members

        /// <summary>
        /// Signature used to re-invoke ShowMessage on the UI thread when feedback arrives from
        /// another thread.
        /// </summary>
        public delegate void ShowMessageDelegate(FeedbackEventArgs e);

        /// <summary>
        /// Singleton that raises the error, notification and feedback events. It is also asked for
        /// the device in use, the device status and the comms status when choosing error pages and
        /// status text.
        /// </summary>
        private ErrorHandlingModel _ehmInstance = Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling.ErrorHandlingModel.Instance;

        /// <summary>
        /// Holds the last error data received. Each error or notification event overwrites it
        /// before its dialog opens.
        /// </summary>
        private ErrorEventData _eventData;
        /// <summary>
        /// Each error event replaces this with a new dialog and disposes it once it closes.
        /// HostForm_Shown also creates an initial instance.
        /// </summary>
        private ErrorHandlerForm _errorHandlerForm;

        private LookFeel lookFeel = LookFeel.Instance;

        /// <summary>
        /// True shows translated phrases as tab text; false leaves tabs blank and puts the phrase
        /// in the tool-tip title. AddTabComponents sets it from the DisplayTabText setting before
        /// calling CreateTab, so new pages are built in the right mode.
        /// </summary>
        private bool _displayTabText = true;

        private ExpandingForm _expandingErrorForm;
        
        /// <summary>
        /// Header control that LookAndFeel places in pnlHeaderContainer. UpdateHeaderText rewrites
        /// its caption and HostForm_SuspendUIActivity switches its toolbar on and off.
        /// </summary>
        private IHeaderControl _header;

        /// <summary>
        /// Page indices disabled by a suspend request, so the matching resume re-enables only
        /// those. It holds at most 50 entries, and unused slots are zero.
        /// </summary>
        private int[] _tabNumberArray = new int[50];
        
        /// <summary>
        /// Represents a list of all TabControl Objects within the system
        /// </summary>
        private TabControlList _tabControlList;

        /// <summary>
        /// Currently selected TabControl object
        /// </summary>
        private TabControl _currentTabControl;

        /// <summary>
        /// SELLATIX Tabs configuration
        /// </summary>
        private IConfiguration _configuration;

        private Hashtable _menuControlMapping;
        /// <summary>
        /// Whether the UI is currently suspended. HostForm_SuspendUIActivity flips it on every
        /// call, so suspend and resume requests must alternate.
        /// </summary>
        private bool _suspended;
        #endregion

        public ExpandingForm ExpandingErrorForm 
        { 
            get
            {
                return _expandingErrorForm;
            }
        }

        /// <summary>
        /// Number of navigator pages, which equals the number of plugin tabs loaded by
        /// AddTabComponents.
        /// </summary>
        public int PageCount
        {
            get { return kNav.Pages.Count; }
        }

        /// <summary>
        /// InitializeComponent must run first because LookAndFeel restyles the kNav, kryptonManager
        /// and header panel it creates. The error-model handlers are attached here, before Load, so
        /// errors raised while the tabs load already reach this form.
        /// </summary>
        public HostForm()
        {
            InitializeComponent();
            _menuControlMapping = new Hashtable();
            LookAndFeel();
            _ehmInstance.ErrorEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorEvent);
            _ehmInstance.ErrorNotificationEvent += new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent);
            _ehmInstance.FeedbackEvent += new EventHandler<FeedbackEventArgs>(_ehmInstance_FeedbackEvent);

            this.Opacity = 0;
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Only a Dialog-type FeedbackEventDataMsg is acted on; any other feedback is ignored.
        /// Calls from other threads are re-invoked synchronously on the UI thread, so the caller
        /// blocks until both prompts are closed.
        /// </summary>
        protected override void ShowMessage(FeedbackEventArgs e)
        {

            if (this.InvokeRequired)
            {
                this.Invoke(new ShowMessageDelegate(ShowMessage), new object[] { e });
            }
            else
            {
                if (e.FeedbackEventData is FeedbackEventDataMsg)
                {
                    FeedbackEventDataMsg fedm = e.FeedbackEventData as FeedbackEventDataMsg;

                    switch (fedm.MsgType)
                    {
                        case FeedbackEventDataMsgType.Dialog:
                            {
                                OmiMessageBox turnIgnitionOFFMb = new OmiMessageBox(@"Turn ignition OFF (then press OK)", "Ignition OFF", MessageBoxButtons.OK, OmiMessageBoxIcon.Error);
                                turnIgnitionOFFMb.ShowDialog();
                                this.Cursor = Cursors.WaitCursor;

                                // Timeout is in milliseconds and is turned into whole seconds,
                                // dropping any remainder. For example, 2500 gives two one-second
                                // sleeps, and anything under 1000 gives no wait at all. The sleeps
                                // run on the UI thread between the two prompts while the wait
                                // cursor is shown.
                                int timeout = fedm.Timeout/1000;
                                for (int i = 0; i < timeout; i++)
                                {
                                    Thread.Sleep(1000);
                                }

                                this.Cursor = Cursors.Default;
                                OmiMessageBox turnIgnitionONMb = new OmiMessageBox(@"Turn ignition ON (then press OK)", "Ignition ON", MessageBoxButtons.OK, OmiMessageBoxIcon.Asterisk);
                                turnIgnitionONMb.ShowDialog();
                                // Reports back through the shared event data that the step did not
                                // fail, once the user has confirmed the ignition is on again.
                                fedm.Fail = false;
                                break;
                            }
                    }
                }
            }
        }

        #region LookAndFeel

        /// <summary>
        /// Applies the LookFeel settings to the form, the header panel, the navigator and the
        /// status bar. It runs once from the constructor after InitializeComponent, so it overrides
        /// designer values such as the HeaderBarCheckButtonGroup mode and the bar insets.
        /// </summary>
        private void LookAndFeel()
        {
            // See if the navigator global palette should be used, or the .NET palette supports
            this.kryptonManager.GlobalPaletteMode = lookFeel.GlobalPaletteMode;

            // With a Windows title bar, the border follows HostResizeable and the minimise box
            // follows AllowMinimize; without one, the form is borderless. The header panel hidden
            // in these branches is made visible again further down, so it is shown in every case.
            if (lookFeel.ShowWindowsHeader)
            {
                if (lookFeel.HostResizeable)
                {
                    this.FormBorderStyle = FormBorderStyle.Sizable;

                    if (lookFeel.AllowMinimize)
                    {
                        this.MinimizeBox = true;
                    }
                    this.pnlHeaderContainer.Visible = false;
                    // Size limits are applied only to a resizable form.
                    this.MinimumSize = lookFeel.HostMinSize;
                    this.MaximumSize = lookFeel.HostMaxSize;
                }
                else
                {
                    this.FormBorderStyle = FormBorderStyle.Fixed3D;
                    if (lookFeel.AllowMinimize)
                    {
                        this.MinimizeBox = true;
                    }
                    this.pnlHeaderContainer.Visible = false;

                }
            }
            else
            {
                    this.FormBorderStyle = FormBorderStyle.None;
            }

            //add the Control to the top of the main host frame
            IHeaderControl hc = new StandardHeaderControl();
            // A two-element setting names a DLL without its extension and a type inside it to use
            // as the header. A null setting, any other length, or a file not found on disk keeps
            // the StandardHeaderControl. A relative name is looked up against the current
            // directory.
            string[] controlSettings = lookFeel.TitleBarControl;

            if (controlSettings != null)
            {
                if (controlSettings.Length == 2)
                {
                    if (File.Exists(controlSettings[0] + ".dll"))
                    {
                        hc = (IHeaderControl)Assembly.LoadFrom(controlSettings[0] + ".dll").CreateInstance(controlSettings[1]);
                    }
                }
            }

            pnlHeaderContainer.Height = lookFeel.HostHeaderContainerHeight;
            pnlHeaderContainer.Controls.Add(hc as Control);
            (hc as Control).Dock = DockStyle.Fill;
            // The caption starts as the plain Title; UpdateHeaderText later appends the VIN and
            // the ECU name.
            hc.HeaderCaption = this.Title;
            _header = hc;
            // Exit requests go to RequestExit, and print requests go to the current tab's plugin.
            _header.ExitButtonPressed += new EventHandler(hostForm_ExitButtonPresed);
            _header.PrintButtonPressed += new EventHandler(hostForm_PrintButtonPresed);
            pnlHeaderContainer.Visible = true;

            panelNavigatorContainer.Padding = new Padding(lookFeel.NavigatorPadding);

            // From here on, the navigator mode comes from LookFeel, and the branches below style
            // either tab items or check buttons depending on that mode.
            kNav.NavigatorMode = lookFeel.NavigatorType; //gets the state of the tabs 
            kNav.Bar.BarOrientation = lookFeel.BarOrientation; //the bar where the tabs aresuch as Vertical or Horizontal
            kNav.Bar.BarFirstItemInset = lookFeel.BarFirstItemInset; // just how wide this is
            kNav.Bar.TabBorderStyle = lookFeel.TabStyle; // look like a normal tab in a vertical bar

            kNav.Bar.ItemMaximumSize = lookFeel.BarItemMaximumSize;
            kNav.Bar.ItemMinimumSize = lookFeel.BarItemMinimumSize;

            kNav.StateCommon.Bar.BarPaddingInside = new Padding(lookFeel.BarPaddingInsideLeft,
                                                                lookFeel.BarPaddingInsideTop,
                                                                lookFeel.BarPaddingInsideRight,
                                                                lookFeel.BarPaddingInsideBottom);

            kNav.StateCommon.Panel.ColorStyle = lookFeel.BarColourStyle;
            kNav.StateCommon.Panel.Color1 = lookFeel.BarColour1;
            kNav.StateCommon.Panel.Color2 = lookFeel.BarColour2;
            kNav.StateCommon.Panel.ColorAngle = lookFeel.BarColourAngle;

            kNav.StateCommon.HeaderGroup.Border.Draw = lookFeel.HeaderGroupBorderDraw;
            kNav.StateCommon.HeaderGroup.Border.DrawBorders = lookFeel.HeaderGroupBorderDrawBorders;

            // Status bar colours are set only when PaintStatusBar is on; otherwise the palette's
            // colours stay.
            if (lookFeel.PaintStatusBar)
            {
                khVCDStatusBar.StateCommon.Back.Color1 = lookFeel.StatusBarColour1;
                khVCDStatusBar.StateCommon.Back.Color2 = lookFeel.StatusBarColour2;
                khVCDStatusBar.StateCommon.Border.Color1 = lookFeel.StatusBarBorderColour1;
                khVCDStatusBar.StateCommon.Border.Color2 = lookFeel.StatusBarBorderColour2;
            }
            
            // BarTabGroup styles the navigator's tab items, and the two bar check-button modes
            // style check buttons. HeaderBarCheckButtonGroup matches neither branch and relies on
            // the per-page colours set in CreateTab.
            if (kNav.NavigatorMode == NavigatorMode.BarTabGroup)
            {
                kNav.StateCommon.Tab.Back.ColorAlign = lookFeel.TabColourAlign;
                kNav.StateCommon.Tab.Back.ColorAngle = lookFeel.TabColourAngle;
                kNav.StateCommon.Tab.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateCommon.Tab.Back.Draw = lookFeel.TabDraw;

                //Base
                kNav.StateNormal.Tab.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateNormal.Tab.Back.Color1 = lookFeel.TabBaseColour1;
                kNav.StateNormal.Tab.Back.Color2 = lookFeel.TabBaseColour2;
                kNav.StateNormal.Tab.Content.ShortText.Color1 = lookFeel.TabBaseFontColour;

                //Tracking
                kNav.StateTracking.Tab.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateTracking.Tab.Back.Color1 = lookFeel.TabTrackingColour1;
                kNav.StateTracking.Tab.Back.Color2 = lookFeel.TabTrackingColour2;
                kNav.StateTracking.Tab.Content.ShortText.Color1 = lookFeel.TabTrackingFontColour;

                //Pressed
                kNav.StatePressed.Tab.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StatePressed.Tab.Back.Color1 = lookFeel.TabPressedColour1;
                kNav.StatePressed.Tab.Back.Color2 = lookFeel.TabPressedColour2;
                kNav.StatePressed.Tab.Content.ShortText.Color1 = lookFeel.TabPressedFontColour;

                //Selected
                kNav.StateSelected.Tab.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateSelected.Tab.Back.Color1 = lookFeel.TabSelectedColour1;
                kNav.StateSelected.Tab.Back.Color2 = lookFeel.TabSelectedColour2;
                kNav.StateSelected.Tab.Content.ShortText.Color1 = lookFeel.TabSelectedFontColour;

                //Disabled
                kNav.StateDisabled.Tab.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateDisabled.Tab.Back.Color1 = lookFeel.TabDisabledColour1;
                kNav.StateDisabled.Tab.Back.Color2 = lookFeel.TabDisabledColour2;
                kNav.StateDisabled.Tab.Content.ShortText.Color1 = lookFeel.TabDisabledFontColour;
            }
            else if ((kNav.NavigatorMode == NavigatorMode.BarCheckButtonGroupOutside) || (kNav.NavigatorMode == NavigatorMode.BarCheckButtonGroupInside))
            {
                // The focus override changes only the focused button's text colours and turns off
                // the focus rectangle.
                if (lookFeel.CheckButtonOverrideFocus)
                {

                    //Focus buttonCheckOverride
                    kNav.OverrideFocus.CheckButton.Content.ShortText.Color1 = lookFeel.CheckButtonOverrideFocusShortTextColour1;
                    kNav.OverrideFocus.CheckButton.Content.ShortText.Color2 = lookFeel.CheckButtonOverrideFocusShortTextColour2;
                    kNav.OverrideFocus.CheckButton.Content.ShortText.ColorStyle = lookFeel.CheckButtonOverrideFocusShortTextColourStyle;
                    kNav.OverrideFocus.CheckButton.Content.DrawFocus = InheritBool.False;
                }


                kNav.StateCommon.CheckButton.Content.ShortText.TextH = lookFeel.CheckButtonContentShortTextHorizontalAlign;
                kNav.StateCommon.CheckButton.Content.ShortText.TextV = lookFeel.CheckButtonContentShortTextVerticalAlign;
                kNav.StateCommon.CheckButton.Content.ShortText.Font = lookFeel.CheckButtonFont;
                kNav.StateCommon.CheckButton.Content.ShortText.Font = lookFeel.CheckButtonFont;
                // In check-button modes, the header group background takes the same two bar
                // colours as the panel set above.
                kNav.StateCommon.HeaderGroup.Back.Color1 = lookFeel.BarColour1;
                kNav.StateCommon.HeaderGroup.Back.Color2 = lookFeel.BarColour2;
                kNav.StateCommon.CheckButton.Back.GraphicsHint = PaletteGraphicsHint.None;
                // The border is drawn two pixels wide with a fixed Switch25 style, whatever
                // LookFeel says.
                kNav.StateCommon.CheckButton.Border.ColorStyle = PaletteColorStyle.Switch25;
                kNav.StateCommon.CheckButton.Border.Width = 2;
                kNav.StateCommon.CheckButton.Back.ColorAlign = lookFeel.TabColourAlign;
                kNav.StateCommon.CheckButton.Back.ColorAngle = lookFeel.TabColourAngle;
                kNav.StateCommon.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateCommon.CheckButton.Back.Draw = lookFeel.TabDraw;
                kNav.StateCommon.CheckButton.Border.Rounding = lookFeel.CheckButtonRounding;

                kNav.StateCommon.CheckButton.Content.Padding = new Padding(lookFeel.CheckButtonPaddingLeft,
                                                                            lookFeel.CheckButtonPaddingTop,
                                                                            lookFeel.CheckButtonPaddingRight,
                                                                            lookFeel.CheckButtonPaddingBottom);

                //Base
                kNav.StateNormal.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateNormal.CheckButton.Back.Color1 = lookFeel.TabBaseColour1;
                kNav.StateNormal.CheckButton.Back.Color2 = lookFeel.TabBaseColour2;
                kNav.StateNormal.CheckButton.Border.Color1 = lookFeel.TabBaseBorderColour1;
                kNav.StateNormal.CheckButton.Border.Color2 = lookFeel.TabBaseBorderColour2;
                kNav.StateNormal.CheckButton.Content.ShortText.Color1 = lookFeel.TabBaseFontColour;

                //Tracking
                kNav.StateTracking.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateTracking.CheckButton.Back.Color1 = lookFeel.TabTrackingColour1;
                kNav.StateTracking.CheckButton.Back.Color2 = lookFeel.TabTrackingColour2;
                kNav.StateTracking.CheckButton.Border.Color1 = lookFeel.TabTrackingBorderColour1;
                kNav.StateTracking.CheckButton.Border.Color2 = lookFeel.TabTrackingBorderColour2;
                kNav.StateTracking.CheckButton.Content.ShortText.Color1 = lookFeel.TabTrackingFontColour;

                //Pressed
                kNav.StatePressed.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StatePressed.CheckButton.Back.Color1 = lookFeel.TabPressedColour1;
                kNav.StatePressed.CheckButton.Back.Color2 = lookFeel.TabPressedColour2;
                kNav.StatePressed.CheckButton.Border.Color1 = lookFeel.TabPressedBorderColour1;
                kNav.StatePressed.CheckButton.Border.Color2 = lookFeel.TabPressedBorderColour2;
                kNav.StatePressed.CheckButton.Content.ShortText.Color1 = lookFeel.TabPressedFontColour;

                //Selected
                kNav.StateSelected.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateSelected.CheckButton.Back.Color1 = lookFeel.TabSelectedColour1;
                kNav.StateSelected.CheckButton.Back.Color2 = lookFeel.TabSelectedColour2;
                kNav.StateSelected.CheckButton.Border.Color1 = lookFeel.TabSelectedBorderColour1;
                kNav.StateSelected.CheckButton.Border.Color2 = lookFeel.TabSelectedBorderColour2;
                kNav.StateSelected.CheckButton.Content.ShortText.Color1 = lookFeel.TabSelectedFontColour;

                //Disabled
                kNav.StateDisabled.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateDisabled.CheckButton.Back.Color1 = lookFeel.TabDisabledColour1;
                kNav.StateDisabled.CheckButton.Back.Color2 = lookFeel.TabDisabledColour2;
                kNav.StateDisabled.CheckButton.Border.Color1 = lookFeel.TabDisabledBorderColour1;
                kNav.StateDisabled.CheckButton.Border.Color2 = lookFeel.TabDisabledBorderColour2;
                kNav.StateDisabled.CheckButton.Content.ShortText.Color1 = lookFeel.TabDisabledFontColour;
            }
            
        }

        #endregion

        #region Overriden Event Handlers

        /// <summary>
        /// Re-translates every page from the phrase key that CreateTab stored in Tag. It writes the
        /// result to the text or to the tool-tip title, matching how the page was created, then
        /// rebuilds the header caption in the new language.
        /// </summary>
        protected override void LanguageUpdated()
        {
            if (_displayTabText)
            {
                foreach (KryptonPage tab in this.kNav.Pages)
                {
                    tab.Text = LanguageManager.Instance.GetString(tab.Tag.ToString());
                }
            }
            else
            {
                foreach (KryptonPage tab in this.kNav.Pages)
                {
                    tab.ToolTipTitle = LanguageManager.Instance.GetString(tab.Tag.ToString());
                }
            }

            UpdateHeaderText();
        }

        protected override void ManufacturerIdUpdated()
        {
        }

        /// <summary>
        /// The header shows the ECU name, so a new ECU id rebuilds it.
        /// </summary>
        protected override void ECUIdUpdated()
        {
            UpdateHeaderText();
        }

        /// <summary>
        /// Builds the header caption from Title, an optional VIN from the hub and the translated
        /// ECU name. An absent or unparsable VinInTitle setting counts as false. Example: with
        /// Title T, VIN V and ECU name E, the caption becomes "T&gt; VIN: V &gt; E"; without the
        /// VIN it is "T &gt; E"; when GetECU returns null it is just T.
        /// </summary>
        private void UpdateHeaderText()
        {
            bool vinInTitle = false;
            /* read VinInTitle setting */
            try
            {
                vinInTitle = !string.IsNullOrEmpty(ConfigurationManager.AppSettings[@"VinInTitle"]) && Convert.ToBoolean(ConfigurationManager.AppSettings[@"VinInTitle"]);
            }
            catch
            {
                vinInTitle = false;
            }

            ECUData ecu = DBData.Instance.GetECU(this.ECUID);
            string titlePart2 = null;

            if (ecu != null)
            {
                // The VIN is read from the hub up to three times. It is used only when the setting
                // is on and the value is a non-empty string.
                if ((vinInTitle) && (HubAccess.GetData(HubAccessId.HAIdVIN) != null) && (!string.IsNullOrEmpty((string)HubAccess.GetData(HubAccessId.HAIdVIN))))
                {
                    titlePart2 = string.Format(Title + "> VIN: {0}", (string)HubAccess.GetData(HubAccessId.HAIdVIN));
                    _header.HeaderCaption = string.Format(titlePart2 + " > {0}", LanguageManager.Instance.GetString(ecu.NameText.Mnemonic, ecu.NameText.Text, true));
                }
                else
                {
                    _header.HeaderCaption = string.Format(Title + " > {0}", LanguageManager.Instance.GetString(ecu.NameText.Mnemonic, ecu.NameText.Text, true));
                }
            }
            else
            {
                _header.HeaderCaption = this.Title;
            }

        }

        /// <summary>
        /// Shows the menu path in the status bar. A path containing "vehicle selection"
        /// (case-sensitive match) is cleared first and shown as empty.
        /// </summary>
        protected override void MenuPathUpdated()
        {
            if (MenuPath.Contains("vehicle selection"))
            {
                MenuPath = string.Empty;
            }

            khVCDStatusBar.Text = MenuPath;
        }

        #endregion

        #region Tab Control management

        /// <summary>
        /// Adds controls to the tab interface
        /// </summary>
        private void AddTabComponents()
        {
            // Any exception other than a ConfigurationErrorsException ends in the final catch. So
            // one failing tab stops the remaining tabs from loading and hides the form.
            try
            {
                //Create iCongfiguration object
                _configuration = ConfigurationManager.GetSection("TechcenterConfigData") as IConfiguration;
                //Create the tab control list to hold the controls
                _tabControlList = new TabControlList();

                // DisplayTabImage defaults to off and DisplayTabText defaults to on. An absent
                // value keeps the default, and a value that Convert.ToBoolean rejects, such as
                // "yes", throws FormatException and also falls back to the default.
                bool displayImage = false;
                /* read Display Tab Icon */
                try
                {
                    string value = ConfigurationManager.AppSettings[@"DisplayTabImage"];
                    displayImage = (!string.IsNullOrEmpty(value)) && Convert.ToBoolean(value);
                }
                catch
                {
                    displayImage = false;
                }

                try
                {
                    string value = ConfigurationManager.AppSettings[@"DisplayTabText"];
                    _displayTabText = string.IsNullOrEmpty(value) || Convert.ToBoolean(value);
                }
                catch
                {
                    _displayTabText = true;
                }

                // Tool-tips are needed only when tab text is hidden. They show the ToolTipTitle
                // that CreateTab fills with the translated phrase.
                kNav.ToolTips.AllowPageToolTips = !_displayTabText;

                kNav.ToolTips.MapText = MapKryptonPageText.ToolTipTitle;

                foreach (ITabInfo enTabCurrent in _configuration.Tabs)
                {
                    // A null control means the DLL file was not found. Tabs marked visible report
                    // this and hidden ones are skipped silently; no page is created in either
                    // case.
                    Control ctrlCurrentTab = AddComponent(enTabCurrent);
                    if (ctrlCurrentTab == null)
                    {
                        // If the control returned is null but the tab wants to be visible.
                        if (enTabCurrent.Visible)
                        {
                            MessageBox.Show("Tab Could not be loaded".Replace("<%=TABNAME%>", enTabCurrent.Name));
                        }
                        continue;
                    }

                    // Only PlugInBase controls get a page, so every page holds a plugin and page
                    // and list indices stay in step. The host listens for the plugin's requests to
                    // enable or disable its own tab and to suspend the rest of the UI.
                    PlugInBase plgTabCtrl = ctrlCurrentTab as PlugInBase;
                    if (plgTabCtrl != null)
                    {
                        // we need to know about disabled tabs
                        plgTabCtrl.DisableAttachedTab += new EventHandler<EventArgs>(HostForm_DisableAttachedTab);
                        plgTabCtrl.EnableAttachedTab += new EventHandler<EventArgs>(HostForm_EnableAttachedTab);
                        plgTabCtrl.SuspendUIActivity += new EventHandler<EventArgs>(HostForm_SuspendUIActivity);
                        KryptonPage pg = CreateTab(enTabCurrent.Name, enTabCurrent.TabPhrase);

                        if (displayImage)
                        {
                            pg = AddTabIcon(pg, plgTabCtrl);
                        }

                        pg.Controls.Add(ctrlCurrentTab);
                        ctrlCurrentTab.Dock = DockStyle.Fill;
                        ctrlCurrentTab.Visible = true;
                        // The page's initial enabled state comes from configuration. Plugins may
                        // change it later through their enable and disable events.
                        pg.Enabled = enTabCurrent.Enable;

                        // ControlName links the plugin back to its list entry, which is stored
                        // under the same tab name. ChangeTabVisibility and
                        // HostForm_SuspendUIActivity find the tab by this name.
                        plgTabCtrl.ControlName = enTabCurrent.Name;
                        plgTabCtrl.Hub = this.HubAccess;

                    }
                    else
                    {
                        MessageBox.Show("Not an SELLATIX Plugin".Replace("<%=TABNAME%>", enTabCurrent.Name));
                        continue;
                    }

                    //Add the created tab with controls to the tab list
                    _tabControlList.Add(ctrlCurrentTab, (kNav.Pages.Count - 1), enTabCurrent.Name);

                }//end of foreach

                // Each entry records Pages.Count - 1 taken right after CreateTab as its page
                // index. So with tabs A, B and C loaded, entry 1 holds B with TabNumber 1. The
                // first entry becomes current, and the Selecting handler that cancels selection of
                // disabled pages is attached only in BarTabGroup mode.
                if (_tabControlList.Count > 0)
                {
                    _currentTabControl = _tabControlList.Item(0);
                    if (kNav.NavigatorMode == NavigatorMode.BarTabGroup)
                    {
                        kNav.Selecting += 
                            new EventHandler<ComponentFactory.Krypton.Navigator.KryptonPageCancelEventArgs>(kNav_Selecting);
                    }
                    kNav.AllowPageDrag = false; //determines whether pages can be dragged
                    kNav.AllowPageReorder = false; //determines whether drag to reorder is allowed
                }
            }
            catch (ConfigurationErrorsException csEx)
            {
                // Only a missing configuration file hides the form with a message. Any other
                // ConfigurationErrorsException is caught without a message and the form stays
                // visible.
                if (csEx.InnerException is FileNotFoundException)
                {
                    Visible = false;
                    MessageBox.Show("Cannot Find Configuration File");
                }
            }
            catch
            {
                // Reached for any other failure. Examples are a null or wrongly typed
                // configuration section making the foreach throw, a TypeName without a comma, or
                // AddComponent's NullReferenceException.
                Visible = false;
                MessageBox.Show("Cannot Find Configuration Section");
            }
        }

        /// <summary>
        /// Switches between suspending and resuming the UI on each call from a plugin. The toolbar
        /// is set to the old _suspended value, so it is disabled on suspend and enabled on resume.
        /// </summary>
        void HostForm_SuspendUIActivity(object sender, EventArgs e)
        {
            _header.ToolbarEnabled = this._suspended;

            int count=0;
            //Clear the TabArray before use.
            if (!this._suspended)
            {
                // Suspend disables every other tab that is currently enabled and records its page
                // index. Tabs already disabled are left out, so resume does not enable them.
                // Example: when tab 1 of four enabled tabs suspends, pages 0, 2 and 3 are disabled
                // and the array starts 0, 2, 3, 0.
                for (int y=0; y<_tabNumberArray.Length; y++)
                {
                    _tabNumberArray[y] = 0;
                }
                //Find the attached Tab that caused this method to be triggered, loop through all the Tabs which are set to visible to the user.
                for (int count1 = 0; count1 < _tabControlList.Count; count1++)
                {
                    TabControl tabCtrl = _tabControlList.Item(count1);
                    //Ignore the Tab that triggered the disabling of the Gui
                    if (tabCtrl.Name != ((PlugInBase)sender).ControlName)
                        {
                            KryptonPage page = kNav.Pages[tabCtrl.TabNumber] as KryptonPage;
                            //Only disable if the Tab is currently enabled, limiting the amount of complexity needed in the re-enabling method.
                            if (page.Enabled)
                            {
                                page.Enabled = false;
                                _tabNumberArray[count] = tabCtrl.TabNumber;
                                count++;
                            }
                        }
                }
                this._suspended = !this._suspended;
            }
            else
            {
                // Resume walks all 50 slots. Slot 0 is processed even when it is zero, since zero
                // there can stand for page 0; zeros in later slots count as empty. With the array
                // 0, 2, 3, pages 0, 2 and 3 are enabled again. The recorded number is used as a
                // list index, which works because list and page indices match.
                for (int count2 = 0; count2 < _tabNumberArray.Length; count2++)
                {
                    if ((_tabNumberArray[count2] != 0) || (count2==0))
                    {
                        TabControl tabCtrl = _tabControlList.Item(_tabNumberArray[count2]);
                        (kNav.Pages[tabCtrl.TabNumber]).Enabled = true;
                    }
                    
                }
                this._suspended = !this._suspended;
            }
        }

        /// <summary>
        /// A plugin's request to enable its own tab. It is passed to the UI thread synchronously
        /// before the page is touched.
        /// </summary>
        void HostForm_EnableAttachedTab(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<EventArgs>(HostForm_EnableAttachedTab), new object[] { sender,e });
            }
            else
            {
                ChangeTabVisibility(true, (PlugInBase)sender);
            }
        }

        /// <summary>
        /// Same as HostForm_EnableAttachedTab, but disables the plugin's tab.
        /// </summary>
        void HostForm_DisableAttachedTab(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<EventArgs>(HostForm_DisableAttachedTab), new object[] {sender,e });
            }
            else
            {
                ChangeTabVisibility(false, (PlugInBase)sender);
            }            
        }
        /// <summary>
        /// Finds the plugin's page by its ControlName and sets its enabled state. When
        /// DisplayTabImage is on (re-read from settings on each call), it also swaps the 32-pixel
        /// icon for the enabled or disabled variant. kNav_Selecting and HostForm_SuspendUIActivity
        /// both check the enabled state set here.
        /// </summary>
        private void ChangeTabVisibility(bool makeTabEnabled, PlugInBase _ctrl)
        {
            TabControl tabCtrl = _tabControlList.FindTab(_ctrl.ControlName);
            KryptonPage kPage = kNav.Pages[tabCtrl.TabNumber] as KryptonPage;

            bool displayImage = false;

            try
            {
                string value = ConfigurationManager.AppSettings[@"DisplayTabImage"];
                displayImage = (!string.IsNullOrEmpty(value)) && Convert.ToBoolean(value);
            }
            catch
            {
                displayImage = false;
            }

            if (makeTabEnabled)
            {
                kPage.Enabled = true;
                if (displayImage)
                {
                    kPage.ImageSmall = _ctrl.GetIcon(IconSize.px32, IconType.Enabled);
                }
            }
            else
            {
                kPage.Enabled = false;
                if (displayImage)
                {
                    kPage.ImageSmall = _ctrl.GetIcon(IconSize.px32, IconType.Disabled);
                }
            }
        }

        /// <summary>
        /// Selects the page recorded for the named tab. When the selection changes, this fires
        /// kNav_SelectedPageChanged.
        /// </summary>
        protected override void SetTabFocus(string _ctrlName)
        {
            TabControl tabCtrler = _tabControlList.FindTab(_ctrlName);
            kNav.SelectedIndex = tabCtrler.TabNumber;
        }

        /// <summary>
        /// Adds the Component depending on the Configuration setting at run time.
        /// </summary>
        private Control AddComponent(ITabInfo rTabInfo)
        {
            Control ctrlCurrentTab = null;
            // TypeName has the form "AssemblyFile,TypeName": the first part plus ".dll" is checked
            // on disk and loaded, and the second is the type to create. The parts are not trimmed,
            // so text after the comma is used exactly as written. A missing file returns null for
            // the caller to report; a file that exists but yields no instance throws, which ends
            // AddTabComponents' loop.
            string[] typeSett = rTabInfo.TypeName.Split(',');

            if (File.Exists(typeSett[0] + ".dll"))
            {
                ctrlCurrentTab = (Control)Assembly.LoadFrom(typeSett[0] + ".dll").CreateInstance(typeSett[1]);

                if (ctrlCurrentTab == null)
                {
                    throw new NullReferenceException(string.Format("Control failed to load: {0}, {1}", typeSett[0], typeSett[1]));
                }
            }
            return ctrlCurrentTab;
        }

        #endregion

        #region Form management

        /// <summary>
        /// Sets the enabled 32-pixel icon and aligns it horizontally. An ArgumentException from
        /// either step is swallowed, so the page is still returned and added.
        /// </summary>
        private KryptonPage AddTabIcon(KryptonPage page, PlugInBase plugInCtrl)
        {
            try
            {
                page.ImageSmall = plugInCtrl.GetIcon(IconSize.px32, IconType.Enabled);

                page.StateCommon.CheckButton.Content.Image.ImageH = lookFeel.CheckButtonImageHorizontalAlign;
            }
            catch (ArgumentException)
            {
                // Image size cannot be horizontally justified using the CheckButton.Content.Image.ImageH property if it is Large.
            }
            
            return page;
        }

        /// <summary>
        /// Creates a page, appends it to kNav and returns it. Because it is appended, its index is
        /// Pages.Count - 1 when this returns, which is what AddTabComponents records. The
        /// untranslated phrase is kept in Tag so LanguageUpdated can translate it again.
        /// </summary>
        private KryptonPage CreateTab(string tabName, string tabPhrase)
        {
            KryptonPage newtabPage = new KryptonPage();

            if (_displayTabText)
            {
                newtabPage.Text = LanguageManager.Instance.GetString(tabPhrase);
            }
            else
            {
                newtabPage.ToolTipTitle = LanguageManager.Instance.GetString(tabPhrase);
                newtabPage.Text = string.Empty;
                newtabPage.TextTitle = string.Empty;
            }

            newtabPage.Tag = tabPhrase;
            

            // Per-page check-button colours apply only in HeaderBarCheckButtonGroup mode. They
            // fill in for the navigator-level styling that LookAndFeel gives the other modes.
            if ((kNav.NavigatorMode != NavigatorMode.BarTabGroup) && (kNav.NavigatorMode == NavigatorMode.HeaderBarCheckButtonGroup))
            {
                //Base
                newtabPage.StateCommon.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                newtabPage.StateNormal.CheckButton.Back.Color1 = lookFeel.TabBaseColour1;
                newtabPage.StateCommon.CheckButton.Back.Color2 = lookFeel.TabBaseColour2;
                newtabPage.StateSelected.CheckButton.Back.Color1 = lookFeel.TabSelectedColour1;
                newtabPage.StateSelected.CheckButton.Back.Color2 = lookFeel.TabSelectedColour2;
                newtabPage.StateTracking.CheckButton.Back.Color1 = lookFeel.TabTrackingColour1;
                // Font
                newtabPage.StateCommon.CheckButton.Content.ShortText.Color1 = lookFeel.TabBaseFontColour;
                newtabPage.StateDisabled.CheckButton.Content.ShortText.Color1 = lookFeel.TabDisabledFontColour;
                //Disabled
                newtabPage.StateDisabled.CheckButton.Back.Color1 = lookFeel.TabDisabledColour1;
                newtabPage.StateDisabled.CheckButton.Back.Color2 = lookFeel.TabDisabledColour2;
                newtabPage.StateDisabled.CheckButton.Back.ColorStyle = lookFeel.TabDisabledColorStyle;
            }

            newtabPage.Padding = new Padding(0);
            //Add the page to the main container
            this.kNav.Pages.Add(newtabPage);

            return newtabPage;
        }

        void kNav_Selecting(object sender, ComponentFactory.Krypton.Navigator.KryptonPageCancelEventArgs e)
        {
            // Only allow enabled pages to be selected.
            e.Cancel = !e.Item.Enabled;
        }

        /// <summary>
        /// Runs on Load. It sizes the form to the whole primary screen, builds the tabs and selects
        /// the first page. It then sends the ECU id (when set) and the HACannedData flag to the
        /// hub. Tabs are built before the hub writes, so every plugin already holds its Hub
        /// reference.
        /// </summary>
        private void SetupGUI()
        {
            this.SetBounds(Screen.PrimaryScreen.Bounds.Left, Screen.PrimaryScreen.Bounds.Top, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
            
            AddTabComponents();

            if (kNav.Pages.Count > 0)
            {
                kNav.SelectedIndex = 0;
            }

            // Guid.Empty means no ECU, and then DS2DataId is not added.
            if (this.ECUID != Guid.Empty)
            {
                this.HubData.Add(HubAccessId.DS2DataId, this.ECUID);
                this.HubAccess.SetData(this.HubData);
            }

            this.HubData.Add(HubAccessId.HACannedData, true);
            this.HubAccess.SetData(this.HubData);
        }

        private void HostForm_Load(object sender, EventArgs e)
        {
            SetupGUI();
        }

        /// <summary>
        /// Closing by any route, including the title bar, runs ExitSystem.
        /// </summary>
        private void HostForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ExitSystem();
        }

        #endregion

        private void hostForm_ExitButtonPresed(object sender, EventArgs e)
        {
            RequestExit();
        }

        /// <summary>
        /// Forwards to the current tab's plugin. _currentTabControl is the first entry after
        /// loading and then follows page changes.
        /// </summary>
        private void hostForm_PrintButtonPresed(object sender, EventArgs e)
        {
            (_currentTabControl.Control as PlugInBase).OnPrintScreen();
        }

        /// <summary>
        /// Makes the list entry at the selected index current and focuses its control, then tells
        /// every plugin whether it is now selected. Both steps index the list by page index,
        /// relying on the one-to-one alignment set up in AddTabComponents. Example: with three
        /// pages and page 2 selected, plugins 0 and 1 get TabDeselected and plugin 2 gets
        /// TabSelected.
        /// </summary>
        private void kNav_SelectedPageChanged(object sender, EventArgs e)
        {
            if (_tabControlList != null)
            {
                _currentTabControl = _tabControlList.Item(kNav.SelectedIndex);
                if (_currentTabControl != null)
                {
                    _currentTabControl.Control.Focus();
                }
            }

            // This would throw if _tabControlList were null, because only the block above checks
            // it. Every page's control is cast to PlugInBase; a non-plugin tab gets no page and no
            // list entry.
            if (_tabControlList.Count != 0)
            {
                for (int i = 0; i < kNav.Pages.Count; i++)
                {
                    if (kNav.SelectedIndex == i)
                    {
                        ((PlugInBase)_tabControlList.Item(i).Control).TabSelected();
                    }
                    else
                    {
                        ((PlugInBase)_tabControlList.Item(i).Control).TabDeselected();
                    }
                }
            }
            
        }

        /// <summary>
        /// The dialog is shown modally on the UI thread, and the raising thread waits in Invoke
        /// until the user closes it. ErrorReturnStatus becomes Retry only when the dialog returns
        /// Retry, and Cancel for any other result, including simply closing it.
        /// </summary>
        private void _ehmInstance_ErrorEvent(object sender, ErrorEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorEvent), new object[] { sender, e });
            }
            else
            {
                _eventData = e.ErrorEventData;
                string htmlFilePath;
                // ChangeState supplies the language-specific error folder through its out
                // parameter. That folder, not the returned Uri, is what the dialog receives.
                ChangeState(_eventData, out htmlFilePath);

                _errorHandlerForm = new ErrorHandlerForm(e.ErrorEventData.ErrorContainer, htmlFilePath);
                if (_errorHandlerForm.ShowDialog() == System.Windows.Forms.DialogResult.Retry)
                {
                    e.ErrorEventData.ErrorReturnStatus = ErrorHandlingReturnStatus.Retry;
                }
                else
                {
                    e.ErrorEventData.ErrorReturnStatus = ErrorHandlingReturnStatus.Cancel;
                }
                _errorHandlerForm.Dispose();
            }
        }

        /// <summary>
        /// Handles notifications exactly as ErrorEvent does: same dialog and same Retry or Cancel
        /// result.
        /// </summary>
        private void _ehmInstance_ErrorNotificationEvent(object sender, ErrorEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent), new object[] { sender, e });
            }
            else
            {
                _eventData = e.ErrorEventData;

                string htmlFilePath;
                ChangeState(_eventData, out htmlFilePath);

                _errorHandlerForm = new ErrorHandlerForm(e.ErrorEventData.ErrorContainer, htmlFilePath);
                if (_errorHandlerForm.ShowDialog() == System.Windows.Forms.DialogResult.Retry)
                {
                    e.ErrorEventData.ErrorReturnStatus = ErrorHandlingReturnStatus.Retry;
                }
                else
                {
                    e.ErrorEventData.ErrorReturnStatus = ErrorHandlingReturnStatus.Cancel;
                }
                _errorHandlerForm.Dispose();
            }
        }

        /// <summary>
        /// Builds the error-page folder Data\ErrorFiles next to the executing assembly. It switches
        /// to a subfolder named after the current culture when one exists, for example
        /// ...\Data\ErrorFiles\en-GB.
        /// </summary>
        private Uri ChangeState(ErrorEventData eventData, out string errorFilePath)
        {
            StringBuilder sb = new StringBuilder();
            errorFilePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            errorFilePath = Path.GetDirectoryName(errorFilePath);
            sb.Append(errorFilePath);
            sb.Append(@"\Data\ErrorFiles\");
            errorFilePath = sb.ToString();

            if (Directory.Exists(Path.Combine(errorFilePath, LanguageManager.Instance.CurrentCulture.ToString()))==true)
            {
                errorFilePath = Path.Combine(errorFilePath, LanguageManager.Instance.CurrentCulture.ToString());
               
            }   
            
            // UnknownError.html is only the starting value, because the switch's default branch
            // replaces it for every device.
            Uri uri = new Uri(Path.Combine(errorFilePath, @"UnknownError.html"));

            

            // A VCAN device uses VCANDeviceError.html when not connected and
            // VCANDCommsErrorGeneral.html otherwise. Every other device uses DeviceError.html or
            // CommsErrorGeneral.html in the same way. Both values are read from the error model
            // when the error occurs.
            switch (this._ehmInstance.DeviceInUse)
            {
                case AvailableDevices.VCAN:
                    if (this._ehmInstance.DeviceStatus == DeviceStatus.NotConnected)
                    {
                        uri = new Uri(Path.Combine(errorFilePath, @"VCANDeviceError.html"));
                    }
                    else
                    {
                        uri = new Uri(Path.Combine(errorFilePath, @"VCANDCommsErrorGeneral.html"));
                    }
                    break;

                case AvailableDevices.MVCI:
                case AvailableDevices.CANQuery:
                default:
                    if (this._ehmInstance.DeviceStatus == DeviceStatus.NotConnected)
                    {
                        uri = new Uri(Path.Combine(errorFilePath, @"DeviceError.html"));
                    }
                    else
                    {
                        uri = new Uri(Path.Combine(errorFilePath, @"CommsErrorGeneral.html"));
                    }
                    break;
            }

            return uri;
        }

        /// <summary>
        /// Both branches call UpdateStatus, so every feedback event refreshes the status bar,
        /// whatever its data type.
        /// </summary>
        private void _ehmInstance_FeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (e.FeedbackEventData is FeedbackEventDataMsg)
            {
                UpdateStatus();
            }
            else
            {
                UpdateStatus();
            }
        }

        /// <summary>
        /// Clears the status bar text for every device status and, when connected, clears the
        /// description for every comms status. So each case leaves both blank.
        /// </summary>
        private void UpdateStatus()
        {
            switch (this._ehmInstance.DeviceStatus)
            {
                case DeviceStatus.Connected:

                    this.khVCDStatusBar.Text = "";
                    break;
                case DeviceStatus.NotConnected:
                default:
                    this.khVCDStatusBar.Text = "";
                    break;
            }
            if (_ehmInstance.DeviceStatus == Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling.DeviceStatus.Connected)
            {
                switch (this._ehmInstance.CommsStatus)
                {
                    case CommsStatus.Running:
                       
                        this.khVCDStatusBar.Values.Description = "";
                        break;
                    case CommsStatus.InError:
                       
                        this.khVCDStatusBar.Values.Description = "";
                        break;
                    default:
                        this.khVCDStatusBar.Values.Description = "";
                        break;
                }
            }
                
        }

        /// <summary>
        /// This method is called after the application layer has hopefully loaded up all its connections ect,
        /// this is the earliest we can set everything up, ie the Error formss.
        /// </summary>
        private void HostForm_Shown(object sender, EventArgs e)
        {
            _errorHandlerForm = new ErrorHandlerForm();

            // HubData is cleared first so that only the VisibilityMonitor flag goes out in this
            // update, not the entries added during SetupGUI.
            this.HubData.Clear();
            this.HubData.Add(HubAccessId.VisibilityMonitor, true);
            this.HubAccess.SetData(this.HubData);
        }

        private void HostForm_VisibleChanged(object sender, EventArgs e)
        {
            // Each time the form becomes visible, the first page is selected again, so hiding and
            // reshowing resets the tab choice.
            if (this.Visible)            
            {
                if (this.kNav.Pages.Count > 0)
                {
                    kNav.SelectedIndex = 0;
                }
            }
        }
    }
}
