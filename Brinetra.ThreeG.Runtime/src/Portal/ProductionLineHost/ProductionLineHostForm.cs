/*
 * Hosts production-line plug-ins as pages of a Krypton navigator inside a borderless or windowed
 * form whose look comes from LookFeel settings. The constructor initialises the hub, applies the
 * look and subscribes to hub and error-model events; Load then reads the "TechcenterConfigData"
 * section and loads each tab's control from its assembly. Every plug-in gets a navigator page and
 * an entry in _tabControlList that records its page index. Later page changes, hub focus requests
 * and plug-in enable or disable requests all find the page through that index. Error events from
 * the error model are shown modally in an ExpandingForm placed below the header, and static
 * handlers report unhandled exceptions and write them to a file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using Brinetra.ThreeG.Runtime.Portal.Common;
using Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using TabControl = Brinetra.ThreeG.Runtime.Portal.TabControl;
using TabControlList = Brinetra.ThreeG.Runtime.Portal.Host.TabControlList;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Diagnostics;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using System.Threading;
using Brinetra.ThreeG.DataTypes.Feedback;
using ErrorEventArgs = Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs;

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLineHost
{
    public partial class ProductionLineHostForm : KryptonForm
    {
        #region Private Members

        /// <summary>
        /// Error data from the latest error or notification event, set just before its form is
        /// shown.
        /// </summary>
        private ErrorEventData _eventData;
        private ExpandingForm _expandingErrorForm;

        /// <summary>
        /// Static so the static exception handlers can marshal to the UI thread and close the
        /// application.
        /// </summary>
        private static Form _mainForm ;
        private ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;
        private IHeaderControl _header;
        private TabControlList _tabControlList;
        /// <summary>
        /// Tab entry of the selected page; the print button acts on it and kNav_SelectedPageChanged
        /// replaces it.
        /// </summary>
        private TabControl _currentTabControl;
        private IConfiguration _configuration;
        private IDictionary<HubAccessId, object> _hubData = new Dictionary<HubAccessId, object>();
        private IDBData database = DBData.Instance;
        private LookFeel lookFeel = LookFeel.Instance;
        private Hashtable _menuControlMapping;
        private IHubAccess _hubAccess = Hub.Instance;

        protected Guid _manufacturerId = Guid.Empty;
        protected Guid _ecuId = Guid.Empty;

        /// <summary>
        /// Starts false; each SuspendUIActivity call flips it, so calls alternate between locking
        /// and unlocking the UI.
        /// </summary>
        private bool _suspended;

        #endregion

        #region Public dataMembers
        protected Guid _languageId;
        protected string _title;
        #endregion

        #region Properties
        /// <summary>
        /// Null until the Shown handler or the first error event creates it.
        /// </summary>
        public ExpandingForm ExpandingErrorForm
        {
            get { return _expandingErrorForm; }
        }

        /// <summary>
        /// Counts navigator pages, which is one page per plug-in that loaded.
        /// </summary>
        public int PageCount
        {
            get { return kNav.Pages.Count; }
        }

        public Guid LanguageId
        {
            get { return _languageId; }
            set { _languageId = value; }
        }

        public Guid ManufacturerID
        {
            get { return _manufacturerId; }
            set { _manufacturerId = value; }
        }

        public Guid ECUID
        {
            get { return _ecuId; }
            set { _ecuId = value; }
        }

        /// <summary>
        /// Reads the system name phrase on every call and stores it in _title before returning it.
        /// </summary>
        public string Title
        {
            get { return _title = ApplicationPhrases.Text(ApplicationPhrases.Mnemonic.systemName); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Its value is read when the header is created, so the header caption shows the system
        /// name.
        /// </summary>
        public ProductionLineHostForm()
        {
            // Must run first, because LookAndFeel and the event handlers use kNav, kryptonManager
            // and pnlHeaderContainer.
            InitializeComponent();

            if (_hubAccess != null)
            {
                // The hub is initialised before this form subscribes to its update events.
                _hubAccess.Initialise();
            }
            else
            {
                MessageBox.Show("Error Initialising Hub");
            }

            _menuControlMapping = new Hashtable();

            _hubAccess._vehicleSelectionUpdated += _hub__vehicleSelectionUpdated;

            // Applied in the constructor, before Load adds the tab pages, so pages added later use
            // the palette and bar settings set here.
            LookAndFeel();

            FunctionTrace.Enabled = true;

            if (_ehmInstance != null)
            {
                // The error model can raise these events on other threads; each handler marshals
                // itself to the UI thread.
                _ehmInstance.ErrorEvent += _ehmInstance_ErrorEvent;
                _ehmInstance.ErrorNotificationEvent += _ehmInstance_ErrorNotificationEvent;
                _ehmInstance.FeedbackEvent += _ehmInstance_FeedbackEvent;
            }
            else
            {
                MessageBox.Show("Error Initialising Error Handling Module");
            }

            // Hub messages carrying a SetPageFocus entry move the navigator to the named tab.
            _hubAccess._messagesUpdated += _hubAccess__messagesUpdated;
        }

        /// <summary>
        /// Handles a hub message batch; only the SetPageFocus entry is acted on, and its value must
        /// be the tab name string given to SetTabFocus.
        /// </summary>
        void _hubAccess__messagesUpdated(object obj, HubUpdateEventArgs e)
        {
            var tabSelected = "";

            foreach (var key in e._data.Keys)
            {
                if (key == HubAccessId.SetPageFocus)
                {
                    tabSelected = (string) (e._data[key]);
                    SetTabFocus(tabSelected);
                }
            }
        }
        #endregion

        #region GUI effects and construction
        /// <summary>
        /// Applies the LookFeel settings to the window frame, the header panel and the navigator. A
        /// window header gives a sizable or fixed 3D frame, and with no window header the form has
        /// no border. Both frame cases take their size limits from LookFeel. Tab colours are set
        /// only in BarTabGroup mode and check-button styling only in the two check-button modes;
        /// other modes get the common bar and panel settings only.
        /// </summary>
        private void LookAndFeel()
        {
            kryptonManager.GlobalPaletteMode = lookFeel.GlobalPaletteMode;

            if (lookFeel.ShowWindowsHeader)
            {
                if (lookFeel.HostResizeable)
                {
                    FormBorderStyle = FormBorderStyle.Sizable;
                    if (lookFeel.AllowMinimize == true) MinimizeBox = true;
                    pnlHeaderContainer.Visible = false;

                    MinimumSize = lookFeel.HostMinSize;
                    MaximumSize = lookFeel.HostMaxSize;
                }
                else
                {
                    FormBorderStyle = FormBorderStyle.Fixed3D;

                    if (lookFeel.AllowMinimize == true) MinimizeBox = true;
                    pnlHeaderContainer.Visible = false;

                    MinimumSize = lookFeel.HostMinSize;
                    MaximumSize = lookFeel.HostMaxSize;
                }
            }
            else
            {
                FormBorderStyle = FormBorderStyle.None;

                MinimumSize = lookFeel.HostMinSize;
                MaximumSize = lookFeel.HostMaxSize;
            }

            // Default header; it is replaced below when LookFeel names a custom header in another
            // assembly.
            Control header = new StandardHeaderControl();

            var headerControl = lookFeel.TitleBarControl;
            // TitleBarControl must hold two strings, an assembly base name and a type name, and
            // the assembly file must exist as that name plus ".dll"; otherwise the standard header
            // stays.
            if (headerControl != null && headerControl.Length == 2 && File.Exists(headerControl[0] + ".dll"))
            {
                var dll = Assembly.LoadFrom(headerControl[0] + ".dll");
                // The created type must be a Control that implements IHeaderControl, because of
                // the casts below.
                header = (Control)dll.CreateInstance(headerControl[1]);
            }

            pnlHeaderContainer.Controls.Add(header);
            header.Dock = DockStyle.Fill;
            ((IHeaderControl)header).HeaderCaption = Title;
            _header = header as IHeaderControl;
            // The header's exit and print buttons lead to RequestExit and to the current plug-in's
            // print handler.
            _header.ExitButtonPressed += ProductionLineHostForm_ExitButtonPresed;
            _header.PrintButtonPressed += ProductionLineHostForm_PrintButtonPresed;

            pnlHeaderContainer.Visible = true;

            // A single value sets equal padding on all four sides.
            panelNavigatorContainer.Padding = new Padding(lookFeel.NavigatorPadding);

            //NAVIGATOR
            kNav.NavigatorMode = lookFeel.NavigatorType;

            //BAR
            kNav.Bar.BarOrientation = lookFeel.BarOrientation;
            kNav.Bar.BarFirstItemInset = lookFeel.BarFirstItemInset;
            kNav.Bar.TabBorderStyle = lookFeel.TabStyle;
            kNav.Bar.ItemMaximumSize = lookFeel.BarItemMaximumSize;
            kNav.Bar.ItemMinimumSize = lookFeel.BarItemMinimumSize;

            kNav.StateCommon.Bar.BarPaddingInside = new Padding(lookFeel.BarPaddingInsideLeft, lookFeel.BarPaddingInsideTop, lookFeel.BarPaddingInsideRight, lookFeel.BarPaddingInsideBottom);
            kNav.StateCommon.Panel.ColorStyle = lookFeel.BarColourStyle;
            kNav.StateCommon.Panel.Color1 = lookFeel.BarColour1;
            kNav.StateCommon.Panel.Color2 = lookFeel.BarColour2;
            kNav.StateCommon.Panel.ColorAngle = lookFeel.BarColourAngle;

            kNav.StateCommon.HeaderGroup.Border.Draw = lookFeel.HeaderGroupBorderDraw;
            kNav.StateCommon.HeaderGroup.Border.DrawBorders = lookFeel.HeaderGroupBorderDrawBorders;

            // The mode is read back after being set from LookFeel, so the styling chosen matches
            // the mode in use.
            if (kNav.NavigatorMode == NavigatorMode.BarTabGroup)
            {
                kNav.StateCommon.Tab.Back.ColorAlign = lookFeel.TabColourAlign;
                kNav.StateCommon.Tab.Back.ColorAngle = lookFeel.TabColourAngle;
                kNav.StateCommon.Tab.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateCommon.Tab.Back.Draw = lookFeel.TabDraw;

                kNav.StateNormal.Tab.Back.Color1 = lookFeel.TabBaseColour1;
                kNav.StateNormal.Tab.Back.Color2 = lookFeel.TabBaseColour2;
                kNav.StateNormal.Tab.Content.ShortText.Color1 = lookFeel.TabBaseFontColour;

                kNav.StateTracking.Tab.Back.Color1 = lookFeel.TabTrackingColour1;
                kNav.StateTracking.Tab.Back.Color2 = lookFeel.TabTrackingColour2;
                kNav.StateTracking.Tab.Content.ShortText.Color1 = lookFeel.TabTrackingFontColour;

                kNav.StatePressed.Tab.Back.Color1 = lookFeel.TabPressedColour1;
                kNav.StatePressed.Tab.Back.Color2 = lookFeel.TabPressedColour2;
                kNav.StatePressed.Tab.Content.ShortText.Color1 = lookFeel.TabPressedFontColour;

                kNav.StateSelected.Tab.Back.Color1 = lookFeel.TabSelectedColour1;
                kNav.StateSelected.Tab.Back.Color2 = lookFeel.TabSelectedColour2;
                kNav.StateSelected.Tab.Content.ShortText.Color1 = lookFeel.TabSelectedFontColour;

                kNav.StateDisabled.Tab.Back.Color1 = lookFeel.TabDisabledColour1;
                kNav.StateDisabled.Tab.Back.Color2 = lookFeel.TabDisabledColour2;
                kNav.StateDisabled.Tab.Content.ShortText.Color1 = lookFeel.TabDisabledFontColour;
            }
            else if (kNav.NavigatorMode == NavigatorMode.BarCheckButtonGroupOutside || kNav.NavigatorMode == NavigatorMode.BarCheckButtonGroupInside)
            {
                if (lookFeel.CheckButtonOverrideFocus)
                {
                    kNav.OverrideFocus.CheckButton.Content.ShortText.Color1 = lookFeel.CheckButtonOverrideFocusShortTextColour1;
                    kNav.OverrideFocus.CheckButton.Content.ShortText.Color2 = lookFeel.CheckButtonOverrideFocusShortTextColour2;
                    kNav.OverrideFocus.CheckButton.Content.ShortText.ColorStyle = lookFeel.CheckButtonOverrideFocusShortTextColourStyle;
                    kNav.OverrideFocus.CheckButton.Content.DrawFocus = InheritBool.False;
                }

                kNav.StateCommon.CheckButton.Content.ShortText.TextH = lookFeel.CheckButtonContentShortTextHorizontalAlign;
                kNav.StateCommon.CheckButton.Content.ShortText.TextV = lookFeel.CheckButtonContentShortTextVerticalAlign;
                kNav.StateCommon.CheckButton.Content.ShortText.Font = lookFeel.CheckButtonFont;
                kNav.StateCommon.CheckButton.Content.ShortText.Font = lookFeel.CheckButtonFont;

                kNav.StateCommon.HeaderGroup.Back.Color1 = lookFeel.BarColour1;
                kNav.StateCommon.HeaderGroup.Back.Color1 = lookFeel.BarColour2;

                kNav.StateCommon.CheckButton.Back.ColorAlign = lookFeel.TabColourAlign;
                kNav.StateCommon.CheckButton.Back.ColorAngle = lookFeel.TabColourAngle;
                kNav.StateCommon.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateCommon.CheckButton.Back.Draw = lookFeel.TabDraw;
                kNav.StateCommon.CheckButton.Border.Rounding = lookFeel.CheckButtonRounding;
                kNav.StateCommon.CheckButton.Content.Padding = new Padding(lookFeel.CheckButtonPaddingLeft, lookFeel.CheckButtonPaddingTop, lookFeel.CheckButtonPaddingRight, lookFeel.CheckButtonPaddingBottom);

                kNav.StateNormal.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateNormal.CheckButton.Back.Color1 = lookFeel.TabBaseColour1;
                kNav.StateNormal.CheckButton.Back.Color2 = lookFeel.TabBaseColour2;
                kNav.StateNormal.CheckButton.Border.Color1 = lookFeel.TabBaseBorderColour1;
                kNav.StateNormal.CheckButton.Border.Color2 = lookFeel.TabBaseBorderColour2;
                kNav.StateNormal.CheckButton.Content.ShortText.Color1 = lookFeel.TabBaseFontColour;

                kNav.StateTracking.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateTracking.CheckButton.Back.Color1 = lookFeel.TabTrackingColour1;
                kNav.StateTracking.CheckButton.Back.Color2 = lookFeel.TabTrackingColour2;
                kNav.StateTracking.CheckButton.Border.Color1 = lookFeel.TabTrackingBorderColour1;
                kNav.StateTracking.CheckButton.Border.Color2 = lookFeel.TabTrackingBorderColour2;
                kNav.StateTracking.CheckButton.Content.ShortText.Color1 = lookFeel.TabTrackingFontColour;

                kNav.StatePressed.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StatePressed.CheckButton.Back.Color1 = lookFeel.TabPressedColour1;
                kNav.StatePressed.CheckButton.Back.Color2 = lookFeel.TabPressedColour2;
                kNav.StatePressed.CheckButton.Border.Color1 = lookFeel.TabPressedBorderColour1;
                kNav.StatePressed.CheckButton.Border.Color2 = lookFeel.TabPressedBorderColour2;
                kNav.StatePressed.CheckButton.Content.ShortText.Color1 = lookFeel.TabPressedFontColour;

                kNav.StateSelected.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateSelected.CheckButton.Back.Color1 = lookFeel.TabSelectedColour1;
                kNav.StateSelected.CheckButton.Back.Color2 = lookFeel.TabSelectedColour2;
                kNav.StateSelected.CheckButton.Border.Color1 = lookFeel.TabSelectedBorderColour1;
                kNav.StateSelected.CheckButton.Border.Color2 = lookFeel.TabSelectedBorderColour2;
                kNav.StateSelected.CheckButton.Content.ShortText.Color1 = lookFeel.TabSelectedFontColour;

                kNav.StateDisabled.CheckButton.Back.ColorStyle = lookFeel.TabColourStyle;
                kNav.StateDisabled.CheckButton.Back.Color1 = lookFeel.TabDisabledColour1;
                kNav.StateDisabled.CheckButton.Back.Color2 = lookFeel.TabDisabledColour2;
                kNav.StateDisabled.CheckButton.Border.Color1 = lookFeel.TabDisabledBorderColour1;
                kNav.StateDisabled.CheckButton.Border.Color2 = lookFeel.TabDisabledBorderColour2;
                kNav.StateDisabled.CheckButton.Content.ShortText.Color1 = lookFeel.TabDisabledFontColour;
            }
        }

        #endregion

        #region Exception handling Delegate functions

        /// <summary>
        /// Runs for exceptions on any thread; when off the UI thread it invokes
        /// HandleUnhandledExceptions on _mainForm so the dialogs belong to the UI thread.
        /// </summary>
        private static void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (_mainForm.InvokeRequired)
            {
                object[] args = { e.ExceptionObject };
                UnhandledException handler = HandleUnhandledExceptions;
                _mainForm.Invoke(handler, args);
            }
            else
            {
                HandleUnhandledExceptions(e.ExceptionObject as Exception);
            }
        }

        /// <summary>
        /// Exceptions on the UI thread already run here, so they are handled directly without
        /// marshalling.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            HandleUnhandledExceptions(e.Exception);
        }

        /// <summary>
        /// Delegate matching HandleUnhandledExceptions so it can be passed to Control.Invoke.
        /// </summary>
        private delegate void UnhandledException(Exception e);

        /// <summary>
        /// Shows an Abort/Retry/Ignore warning titled with the system name; Abort closes the main
        /// form, and Retry or Ignore leave it open. If showing that dialog throws, a fixed error
        /// message is shown and the form is closed. The exception is then written to file in both
        /// paths.
        /// </summary>
        private static void HandleUnhandledExceptions(Exception e)
        {
            try
            {
                var productName = ApplicationPhrases.Text(ApplicationPhrases.Mnemonic.systemName);

                if (MessageBox.Show("Techcentre was unable to complete the requested operation.", productName,
                        MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning) == DialogResult.Abort)
                {
                    _mainForm.Close();
                }
            }
            catch
            {
                MessageBox.Show("An error has occurred and Techcentre must close.", "Techcentre", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                _mainForm.Close();
            }

            SaveExceptionFile(e);
        }

        /// <summary>
        /// Keeps only the latest exception: any earlier file in the current directory is deleted,
        /// then the time, a blank line and the exception text are written. Any failure while
        /// writing is swallowed, so reporting never throws.
        /// </summary>
        private static void SaveExceptionFile(Exception e)
        {
            var fileName = Environment.CurrentDirectory + "\\Exception.txt";
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                var file = new StreamWriter(fileName);
                file.WriteLine(DateTime.Now);
                file.WriteLine("");
                file.WriteLine(e.ToString());
                file.Close();
            }
            catch
            {
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Fires when the Global vehicle attributes values are updated
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        protected void _hub__vehicleSelectionUpdated(Object obj, HubUpdateEventArgs e)
        {
            // Only ManufacturerId and ECUId entries are used; their values must be boxed Guids for
            // the casts, and each update calls its overridable hook after the field is set.
            foreach (HubAccessId key in e._data.Keys)
            {
                switch (key)
                {
                    case HubAccessId.ManufacturerId:
                        _manufacturerId = (Guid)(e._data[key]);
                        ManufacturerIdUpdated();
                        break;

                    case HubAccessId.ECUId:
                        _ecuId = (Guid)(e._data[key]);
                        ECUIdUpdated();
                        break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Fires when the language is updated
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private void _hub__languageUpdated(Object obj, HubUpdateEventArgs e)
        {
            // Stores the new language before LanguageUpdated runs, so an override sees the new
            // value.
            _languageId = (Guid)(e._data[HubAccessId.LanguageId]);

            LanguageUpdated();
        }

        /// <summary>
        /// Empty hooks for derived forms; each runs after its matching field has been updated from
        /// the hub.
        /// </summary>
        protected virtual void LanguageUpdated()
        {
        }

        protected virtual void ManufacturerIdUpdated()
        {
        }

        protected virtual void ECUIdUpdated()
        {
        }

        #region Add and validate TabControls
        /// <summary>
        /// Builds one navigator page per configured tab that loads as a ProductionLinePlugInBase,
        /// wiring its enable, disable and suspend events and giving it its name and the hub. A
        /// missing configuration section leaves _configuration null, so reading Tabs throws
        /// NullReferenceException, which hides the form and shows a message. A missing
        /// configuration file hides the form the same way.
        /// </summary>
        private void AddTabComponents()
        {
            try
            {
                _configuration = ConfigurationManager.GetSection("TechcenterConfigData") as IConfiguration;
                _tabControlList = new TabControlList();

                foreach (ITabInfo tabInfo in _configuration.Tabs)
                {
                    // Null when the tab's assembly file is absent; a visible tab is then skipped
                    // with a message.
                    Control _control = AddComponent(tabInfo);

                    if (_control == null && tabInfo.Visible)
                    {
                        MessageBox.Show("Tab Could not be loaded".Replace("<%=TABNAME%>", tabInfo.Name));
                        continue;
                    }

                    ProductionLinePlugInBase _tcPlugIn = _control as ProductionLinePlugInBase;

                    if (_tcPlugIn != null)
                    {
                        _tcPlugIn.DisableAttachedTab += ProductionLineHostForm_DisableAttachedTab;
                        _tcPlugIn.EnableAttachedTab += ProductionLineHostForm_EnableAttachedTab;
                        _tcPlugIn.SuspendUIActivity += ProductionLineHostForm_SuspendUIActivity;


                        // The page is created only after the control is known to be a plug-in, so
                        // skipped tabs take no page index.
                        var page = (Control)CreateTab(tabInfo.Name, tabInfo.TabPhrase, _tcPlugIn.GetIcon(IconSize.px32, IconType.Enabled));
                        page.Controls.Add(_control);

                        _control.Dock = DockStyle.Fill;
                        _control.Visible = true;
                        // The page's Enabled state comes from the configuration, and in tab mode
                        // kNav_Selecting refuses to select disabled pages.
                        page.Enabled = tabInfo.Enable;

                        _tcPlugIn.ControlName = tabInfo.Name;
                        // The plug-in receives the hub instance, so it can raise hub messages such
                        // as SetPageFocus.
                        _tcPlugIn.Hub = _hubAccess;
                    }
                    else
                    {
                        MessageBox.Show("Not an SELLATIX Plugin".Replace("<%=TABNAME%>", tabInfo.Name));
                        continue;
                    }

                    // The tab number recorded is the index of the most recently added navigator
                    // page, the one CreateTab just added for this plug-in. A tab that is no plug-in
                    // gets neither a page nor an entry, so entries and pages stay in line.
                    _tabControlList.Add(_control, kNav.Pages.Count - 1, tabInfo.Name);
                }

                // With at least one plug-in, the first one starts as current and page dragging and
                // reordering are turned off, so page indexes keep matching the recorded tab
                // numbers.
                if (_tabControlList.Count > 0)
                {
                    _currentTabControl = _tabControlList.Item(0);

                    if (kNav.NavigatorMode == NavigatorMode.BarTabGroup)
                    {
                        // Only tab mode cancels selection of disabled pages through this handler.
                        kNav.Selecting += kNav_Selecting;
                    }

                    kNav.AllowPageDrag = false;
                    kNav.AllowPageReorder = false;
                }
            }
            catch (ConfigurationErrorsException xcpt)
            {
                if (xcpt.InnerException is FileNotFoundException)
                {
                    Visible = false;
                    MessageBox.Show("Cannot Find Configuration File");
                }
            }
            catch (NullReferenceException)
            {
                Visible = false;
                MessageBox.Show("Cannot Find Configuration Section");
            }
        }
        /// <summary>
        /// Refuses a page change when the target page is disabled.
        /// </summary>
        private void kNav_Selecting(object sender, KryptonPageCancelEventArgs e)
        {
            e.Cancel = !e.Item.Enabled;
        }

        /// <summary>
        /// Flips the navigator and header toolbar. With _suspended false, the first call disables
        /// both and sets _suspended true; the next call enables them again and sets it back to
        /// false.
        /// </summary>
        private void ProductionLineHostForm_SuspendUIActivity(object sender, EventArgs e)
        {
            kNav.Enabled = _suspended;

            _header.ToolbarEnabled = _suspended;

            _suspended = !_suspended;
        }

        /// <summary>
        /// The sender must be the plug-in itself; its ControlName, set when the tab was loaded,
        /// finds its page.
        /// </summary>
        private void ProductionLineHostForm_EnableAttachedTab(object sender, EventArgs e)
        {
            var plugIn = (ProductionLinePlugInBase)sender;

            ChangeTabVisibility(true, plugIn.ControlName);
        }

        private void ProductionLineHostForm_DisableAttachedTab(object sender, EventArgs e)
        {
            var plugIn = (ProductionLinePlugInBase)sender;

            ChangeTabVisibility(false, plugIn.ControlName);
        }

        /// <summary>
        /// Changes the page's Enabled state, not its visibility, through the tab number stored when
        /// the page was added.
        /// </summary>
        private void ChangeTabVisibility(bool makeTabEnabled, string _ctrlName)
        {
            TabControl tabElement = _tabControlList.FindTab(_ctrlName);
            KryptonPage page = kNav.Pages[tabElement.TabNumber];

            if (makeTabEnabled)
                page.Enabled = true;
            else
                page.Enabled = false;
        }
        #endregion

        #region Add TabContent
        /// <summary>
        /// Selects the page recorded for the named tab; nothing happens while the navigator has no
        /// pages.
        /// </summary>
        private void SetTabFocus(string _ctrlName)
        {
            TabControl tabElement = _tabControlList.FindTab(_ctrlName);

            if (kNav.Pages.Count > 0)
                kNav.SelectedIndex = tabElement.TabNumber;
        }

        /// <summary>
        /// TypeName holds "assembly,type": the part before the first comma plus ".dll" is loaded
        /// from the path relative to the working directory, and the part after it names the type. A
        /// missing file returns null. A type that cannot be created throws NullReferenceException,
        /// which AddTabComponents catches as a missing section and stops loading tabs.
        /// </summary>
        private Control AddComponent(ITabInfo rTabInfo)
        {
            String[] s;
            Control returnControl = null;

            s = rTabInfo.TypeName.Split(',');
            if (File.Exists(s[0] + ".dll"))
            {
                Assembly dll = Assembly.LoadFrom(s[0] + ".dll");
                returnControl = (Control)dll.CreateInstance(s[1]);
                if (returnControl == null)
                {
                    throw new NullReferenceException(string.Format("Control failed to load: {0}, {1}", s[0], s[1]));
                }
            }
            return returnControl;
        }

        /// <summary>
        /// The worker has no work to do, so it completes straight away and its completion handler
        /// runs FadeIn.
        /// </summary>
        private void FadeInAsync()
        {
            var fadeWorker = new BackgroundWorker();
            fadeWorker.RunWorkerCompleted += delegate { FadeIn(); };
            fadeWorker.RunWorkerAsync();
        }

        public void FadeIn()
        {
            Fade(false);
        }

        private void FadeOut()
        {
            Fade(true);
        }

        /// <summary>
        /// Changes opacity in ten equal steps: delta is 50/500 = 0.1, and i runs from 500/50 = 10
        /// down to 1. Fading in adds 0.1 ten times for a total of +1.0, and fading out subtracts
        /// the same. No pause runs between steps.
        /// </summary>
        private void Fade(bool Out)
        {
            const float steps = 50;
            const int pause = 500;

            float dellta = (Out ? -steps : steps) / pause;

            for (float i = pause / steps; i > 0; i--)
            {
                Opacity += dellta;
            }
        }

        /// <summary>
        /// Creates a navigator page whose text is the localised phrase named by tabPhrase, or the
        /// raw tabPhrase when parsing it as a mnemonic throws ArgumentException. It colours the
        /// page from LookFeel and adds it last to kNav, so its index is Pages.Count - 1.
        /// </summary>
        private KryptonPage CreateTab(string tabName, string tabPhrase, Image icon)
        {
            var _tempTab = new KryptonPage();

            try
            {
                _tempTab.Text = ApplicationPhrases.Text(EnumUtil.Parse<ApplicationPhrases.Mnemonic>(tabPhrase));
            }
            catch (ArgumentException)
            {
                _tempTab.Text = tabPhrase;
            }

            _tempTab.StateCommon.Page.ColorStyle = PaletteColorStyle.RoundedSkinner;
            _tempTab.StateNormal.Tab.Back.Color1 = lookFeel.TabBaseColour1;
            _tempTab.StateSelected.Tab.Back.Color1 = lookFeel.TabSelectedColour1;
            _tempTab.StateTracking.Tab.Back.Color1 = lookFeel.TabTrackingColour1;

            _tempTab.Padding = new Padding(0);

            kNav.Pages.Add(_tempTab);

            return _tempTab;
        }

        #endregion
        #region Form events
        /// <summary>
        /// Called from Load, so the bounds, tabs and first selection are set before the form is
        /// first shown. The requested bounds cover the primary screen, but the form keeps within
        /// the minimum and maximum sizes set in LookAndFeel.
        /// </summary>
        private void SetupGUI()
        {
            // Occupy the main screen only.
            SetBounds(Screen.PrimaryScreen.Bounds.Left, Screen.PrimaryScreen.Bounds.Top, Screen.PrimaryScreen.Bounds.Width,
                Screen.PrimaryScreen.Bounds.Height);

            // Add Tab Controls
            AddTabComponents();

            // Show first Tab
            if (kNav.Pages.Count > 0)
                kNav.SelectedIndex = 0;
        }

        private void ProductionLineHostForm_Load(object sender, EventArgs e)
        {
            SetupGUI();
        }

        /// <summary>
        /// Only a Yes answer closes the form; No leaves it open.
        /// </summary>
        private void RequestExit()
        {
            var result = MessageBox.Show("Are you sure you want to exit?", "Confirm exit", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            switch (result)
            {
                case DialogResult.Yes:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Drops this form's reference to the hub when the form closes.
        /// </summary>
        private void ExitSystem()
        {
            _hubAccess = null;
        }

        private void ProductionLineHostForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ExitSystem();
        }

        private void ProductionLineHostForm_ExitButtonPresed(object sender, EventArgs e)
        {
            RequestExit();
        }

        /// <summary>
        /// Acts on the selected tab only, and only when its control is a plug-in.
        /// </summary>
        private void ProductionLineHostForm_PrintButtonPresed(object sender, EventArgs e)
        {
            var plugIn = _currentTabControl == null ? null : _currentTabControl.Control as ProductionLinePlugInBase;

            if (plugIn != null)
                plugIn.OnPrintScreen();
        }

        /// <summary>
        /// Looks up the current tab by the selected page index, which works because list entries
        /// and pages share indexes. It then tells the selected plug-in that it was selected and
        /// every other plug-in that it was deselected. For three pages with page 1 selected, pages
        /// 0 and 2 get TabDeselected and page 1 gets TabSelected.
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

            if (_tabControlList.Count != 0)
            {
                for (int index = 0; index < kNav.Pages.Count; index++)
                {
                    if (kNav.SelectedIndex == index)
                    {
                        ((ProductionLinePlugInBase)_tabControlList.Item(index).Control).TabSelected();
                        _currentTabControl.Control.Focus();
                    }
                    else
                    {
                        ((ProductionLinePlugInBase)_tabControlList.Item(index).Control).TabDeselected();
                    }
                }
            }
        }

        #endregion
        #region Error handling

        /// <summary>
        /// Shows every error modally with a retry button. A call from another thread re-invokes
        /// this handler on the UI thread and returns, so the body runs once, on the UI thread.
        /// </summary>
        private void _ehmInstance_ErrorEvent(object sender, ErrorEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorEvent), new object[] { sender, e });
                return;
            }

            _eventData = e.ErrorEventData;

            var url = ChangeState(_eventData);

            // _expandingErrorForm is created in the Shown handler; an error raised before then,
            // such as while the tabs load, creates it here.
            if (_expandingErrorForm == null)
                _expandingErrorForm = new ExpandingForm(this);
            _expandingErrorForm.InitialiseErrorForm(url, e.ErrorEventData);
            // Lines the error form up below the header: its top sits the header height below the
            // host's top, and it is that much shorter than the host.
            _expandingErrorForm.Top = Top + pnlHeaderContainer.Height;
            _expandingErrorForm.Height = Height - pnlHeaderContainer.Height;
            _expandingErrorForm.ShowRetryButton();
            // Blocks until the error form closes; the host is then repainted.
            _expandingErrorForm.ShowDialog();

            Refresh();
        }

        /// <summary>
        /// Shows a notification without a retry button, and only while the error form is idle.
        /// Setting its status to displayed before showing it means notifications that arrive while
        /// it is shown are skipped.
        /// </summary>
        private void _ehmInstance_ErrorNotificationEvent(object sender, ErrorEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<ErrorEventArgs>(_ehmInstance_ErrorNotificationEvent), new object[] { sender, e });
                return;
            }

            if (_expandingErrorForm == null)
                _expandingErrorForm = new ExpandingForm(this);

            if (_expandingErrorForm.ErrorFormStatus == ErrorFormState.idle)
            {
                _expandingErrorForm.ErrorFormStatus = ErrorFormState.displayed;

                _eventData = e.ErrorEventData;

                var url = ChangeState(_eventData);

                _expandingErrorForm.InitialiseErrorForm(url, e.ErrorEventData);
                _expandingErrorForm.Top = Top + pnlHeaderContainer.Height;
                _expandingErrorForm.Height = Height - pnlHeaderContainer.Height;
                _expandingErrorForm.HideRetryButton();
                _expandingErrorForm.ShowDialog();
                Refresh();
            }
        }

        /// <summary>
        /// Determines which error file to show
        /// </summary>
        /// <param name="eventData"></param>
        private Uri ChangeState(ErrorEventData eventData)
        {
            var tempPath = new System.Text.StringBuilder();

            string dataPath = Assembly.GetExecutingAssembly().Location;
            // This assembly's folder, without a trailing separator.
            dataPath = Path.GetDirectoryName(dataPath);

            tempPath.Append(dataPath);
            tempPath.Append(@"\Data\ErrorFiles\");
            dataPath = tempPath.ToString();

            var uri = new Uri(dataPath + "UnknownError.html");

            return uri;
        }

        #endregion
        /// <summary>
        /// Message feedback and any other feedback both lead to UpdateStatus.
        /// </summary>
        private void _ehmInstance_FeedbackEvent(object sender, FeedbackEventArgs e)
        {
            if (e.FeedbackEventData is FeedbackEventDataMsg)
            {
                UpdateStatus();
                return;
            }

            UpdateStatus();
        }

        private void UpdateStatus()
        {
        }

        /// <summary>
        /// Creates the error form once the host is on screen; an error event raised before this
        /// creates its own.
        /// </summary>
        private void ProductionLineHostForm_Shown(object sender, EventArgs e)
        {
            _expandingErrorForm = new ExpandingForm(this);
        }

        /// <summary>
        /// Selects the first page each time the form becomes visible, provided any page exists.
        /// </summary>
        private void ProductionLineHostForm_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && kNav.Pages.Count > 0)
            {
                kNav.SelectedIndex = 0;                
            }
        }
    }
}
