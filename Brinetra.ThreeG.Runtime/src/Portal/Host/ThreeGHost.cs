using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using Brinetra.ThreeG.CommonControls;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.Portal.PlugIns;
using Brinetra.ThreeG.Runtime.Portal.ThreeGMdiEventManager;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Diagnostics;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    public partial class ThreeGHost : KryptonForm
    {
        protected Form newSplash;
        protected KryptonNavigator _navMainTabControl;

        protected ErrorEventData _eventData;
        private ErrorHandlerForm _errorHandlingForm;

        protected bool _suspended;
        protected List<KryptonPage> _suspendedPages;
        private IDictionary<HubAccessId, object> _hubData;
        protected IHubAccess _hubAccess;
        private bool displaysReleaseNotes = false;

        private Guid _languageId = Guid.Empty;
        private Guid _manufacturerId = Guid.Empty;
        private Guid _ecuId = Guid.Empty;
        private string _menuPath = string.Empty;

        protected Manufacturer _manufacturer = Manufacturer.All;

        private string _releaseNotesPath = string.Empty;

        public ThreeGHost()
        {
            _hubData = new Dictionary<HubAccessId, object>();
            _hubAccess = Hub.Instance;
            _hubAccess.Initialise();
            _hubAccess._vehicleSelectionUpdated += _hubAccess__vehicleSelectionUpdated;
            _hubAccess._languageUpdated += _hubAccess__languageUpdated;
            _hubAccess._messagesUpdated += _hubAccess__messagesUpdated;

            _suspendedPages = new List<KryptonPage>();

            Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling.ErrorHandlingModel.Instance.ErrorEvent += new System.EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(this._ehmInstance_ErrorEvent);
            Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling.ErrorHandlingModel.Instance.ErrorNotificationEvent += new System.EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(this._ehmInstance_ErrorNotificationEvent);

#if DEBUG
            FunctionTrace.Enabled = true;
#else
            FunctionTrace.Enabled = false;
#endif

        }

        protected void _hubAccess__languageUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId key in e._data.Keys)
            {
                switch (key)
                {
                    case HubAccessId.Culture:
                        Thread.CurrentThread.CurrentCulture = (CultureInfo)e._data[key];
                        LanguageUpdated();
                        break;

                    case HubAccessId.LanguageId:
                        this._languageId = (Guid)e._data[HubAccessId.LanguageId];
                        break;

                    case HubAccessId.Language:
                        LanguageUpdated();
                        break;

                    default:
                        break;
                }
            }
        }

        protected void _hubAccess__messagesUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId key in e._data.Keys)
            {
                switch (key)
                {
                    case HubAccessId.WindowFocusRequest:
                        {
                            if (e._data[key] is string)
                                SetTabFocus(e._data[key] as string);
                            else if (Enum.IsDefined(typeof(PlugIn), e._data[key]))
                                SetPlugInFocus((PlugIn)e._data[key]);
                        }
                        break;

                    case HubAccessId.MainShutdown:
                        ShutdownRequest(e._data[key]);
                        break;

                    case HubAccessId.WriteFeedback:
                        ShowMessage(e._data[key] as FeedbackEventArgs);
                        break;

                    case HubAccessId.MinimiseBackground:
                        {
                            WindowState = FormWindowState.Minimized;
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        protected void _hubAccess__vehicleSelectionUpdated(object obj, HubUpdateEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<HubUpdateEventArgs>(this._hubAccess__vehicleSelectionUpdated), new object[] { obj, e });
                return;
            }

            foreach (HubAccessId key in e._data.Keys)
            {
                switch (key)
                {
                    // Here we will act on what has been provided in terms of
                    // a vehicle vector
                    case HubAccessId.Manufacturer:
                        ManufacturerUpdated(e._data[key] as string);
                        break;

                    case HubAccessId.ECUId:
                        this._ecuId = (Guid)e._data[key];
                        ECUIdUpdated();
                        break;

                    case HubAccessId.MenuPath:
                        _menuPath = e._data[key].ToString();
                        MenuPathUpdated();
                        break;

                    default:
                        break;
                }
            }
        }

        protected virtual void LanguageUpdated()
        {
            foreach (KryptonPage tab in _navMainTabControl.Pages)
            {
                tab.Text = LanguageManager.Instance.GetString(tab.TextDescription);
            }
        }

        protected virtual void SetTabFocus(string ctrlName)
        {
            KryptonPage page = FindPageForPlugin(ctrlName);
            if (page != null)
            {
                _navMainTabControl.SelectedPage = page;
            }
        }

        protected virtual void SetPlugInFocus(PlugIn plugInType)
        {
            foreach (KryptonPage page in _navMainTabControl.Pages)
            {
                if (plugInType == ((PlugInBase)page.Tag).PlugInType)
                {
                    if (InvokeRequired)
                    {
                        Invoke((MethodInvoker)delegate
                        {
                            _navMainTabControl.SelectedPage = page;
                        });
                    }
                    else
                    {
                        _navMainTabControl.SelectedPage = page;
                    }
                }
            }
        }

        /// <summary>
        /// Virtual function to display a message when and if requested by a plugin.
        /// 
        /// The function is taken as being virtual so it can be overloaed to cater
        /// for specific behaviour.
        /// </summary>
        /// <param name="feedbackEventArgs">FeedbackEventArgs object containing information on content of the message.</param>
        protected virtual void ShowMessage(FeedbackEventArgs feedbackEventArgs)
        {
            if (feedbackEventArgs.FeedbackEventData is FeedbackEventDataMsg)
            {
                FeedbackEventDataMsg messageData = feedbackEventArgs.FeedbackEventData as FeedbackEventDataMsg;
                FeedbackEventDataMsgType messageType = messageData.MsgType;
                switch (messageType)
                {
                    case FeedbackEventDataMsgType.TimedDisplayMsg:
                        ShowMessage(LanguageManager.Instance.GetString("GR_IGNITION_OFF"), string.Format("{0}{1}",LanguageManager.Instance.GetString("GR_KEY_IN_OFF_POSITION"),
                                                  " (then press OK)"), MessageBoxButtons.OK, OmiMessageBoxIcon.Information);
                        Application.DoEvents();
                        for (int i = 0; i < (messageData.Timeout) / 1000; i++)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                        ShowMessage(LanguageManager.Instance.GetString("GR_IGNITION_ON"), string.Format("{0}{1}", LanguageManager.Instance.GetString("GR_KEY_IN_ON_POSITION_ENGINE_OFF"),
                                                  " (then press OK)"), MessageBoxButtons.OK, OmiMessageBoxIcon.Question);
                        Application.DoEvents();
                        messageData.Fail = false;
                        break;
                    default:
                        break;
                }
            }
            else if (feedbackEventArgs.FeedbackEventData is FeedbackEventDataStatus)
            {
                FeedbackEventDataStatus statusEventData = feedbackEventArgs.FeedbackEventData as FeedbackEventDataStatus;
            }
        }

        protected virtual void ManufacturerUpdated(string manufacturer)
        {
            manufacturer = System.Text.RegularExpressions.Regex.Replace(manufacturer, @"[^a-zA-Z0-9]", string.Empty);
            if (!EnumUtil.TryParse<Manufacturer>(manufacturer, ref _manufacturer))
                _manufacturer = DataTypes.Manufacturer.All;
        }

        protected void PluginBase_SuspendUIActivity(object sender, EventArgs e)
        {
            if (!_suspended)
            {
                _suspendedPages.Clear();
                foreach (KryptonPage page in _navMainTabControl.Pages)
                {
                    if (page.Tag != (object)(sender as PlugInBase) && page.Enabled == true)
                    {
                        page.Enabled = false;
                        _suspendedPages.Add(page);
                    }
                }

                _suspended = true;
                return;
            }

            foreach (KryptonPage page in _suspendedPages)
            {
                page.Enabled = true;
            }

            _suspended = false;
        }

        protected void PluginBase_EnableAttachedTab(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<EventArgs>(this.PluginBase_EnableAttachedTab), new object[] { sender, e });
                return;
            }

            this.ChangeTabVisibility(true, (PlugInBase) sender);
        }

        protected void PluginBase_DisableAttachedTab(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<EventArgs>(this.PluginBase_DisableAttachedTab), new object[] { sender, e });
                return;
            }

            this.ChangeTabVisibility(false, (PlugInBase) sender);
        }

        protected void ChangeTabVisibility(bool makeTabEnabled, PlugInBase ctrl)
        {
            KryptonPage page = this.FindPageForPlugin(ctrl);

            if (page != null)
            {
                page.Enabled = makeTabEnabled;
            }
        }

        protected KryptonPage FindPageForPlugin(PlugInBase plugin)
        {
            KryptonPage page = null;

            foreach (KryptonPage tab in _navMainTabControl.Pages)
            {
                if (plugin == (tab.Tag as PlugInBase))
                {
                    page = tab;
                    break;
                }
            }

            return page;
        }

        protected KryptonPage FindPageForPlugin(string pluginName)
        {
            KryptonPage page = null;

            foreach (KryptonPage tab in _navMainTabControl.Pages)
            {
                if (pluginName == tab.TextDescription)
                {
                    page = tab;
                    break;
                }
            }

            return page;
        }

        protected virtual void RequestExit()
        {
            DialogResult dr = MessageBox.Show(LanguageManager.Instance.GetString("GENERIC_APP_EXIT_QUESTION"), LanguageManager.Instance.GetString("GENERIC_CONFIRM_EXIT"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
                Close();
        }

        protected virtual void ShutdownRequest(object hubData)
        {
            bool closeDown = true;
            try
            {
                closeDown = (bool)hubData;
            }
            catch
            {
                closeDown = true;
            }

            if (closeDown)
                RequestExit();
            else
                Close();
        }

        protected virtual void ExitSystem()
        {
            _hubData.Clear();
            _hubData.Add(HubAccessId.Upload, (Int32)0);
            _hubAccess.SetData(_hubData);

            _hubData.Clear();
            _hubData.Add(HubAccessId.Download, (Int32)0);
            _hubAccess.SetData(_hubData);

            _hubData.Clear();
            _hubData.Add(HubAccessId.DataEntryCollapse, (Int32)0);
            _hubAccess.SetData(_hubData);
            _hubData.Add(HubAccessId.ConnectToVehicle, (Int32)0);
            _hubAccess.SetData(_hubData);
        }

        protected virtual void CheckAndProgJ2534Device()
        {
        }

        /// <summary>
        /// Out of the box this form should handle any release notes on display
        /// 
        /// The current architecture splits the displaying of the release notes from other things so
        /// that the configurable release notes are easy to place in (other like applications
        /// can then use the same methods)
        /// </summary>
        protected virtual void HandleReleaseNotes()
        {
            bool firstRun = false;

            //Open the user.config file, and file the userSettings group, containing the application's settings
            UserSettingsGroup userSettingsSectionGroup = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).GetSectionGroup("userSettings") as UserSettingsGroup;

            if (userSettingsSectionGroup != null)
            {
                //Read the "FirstRun" setting. It will throw an exception if is not present in the config file
                try
                {
                    firstRun = Boolean.Parse(((userSettingsSectionGroup.Sections.Get(0) as ClientSettingsSection).Settings.Get("FirstRun").Value.ValueXml.InnerText));
                }
                catch (Exception)
                {
                    throw new InvalidOperationException("FirstRun setting not present in configuration");
                }
            }

            try
            {
                if (firstRun)
                {
                    string path;

                    if (string.IsNullOrEmpty(_releaseNotesPath))
                    {

                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ConfigurationManager.AppSettings["UserDataPath"]);
                        path = Path.Combine(path, "Documentation"); 
                        path = Path.Combine(path, LanguageManager.Instance.CurrentCulture.Name.ToString());
                        path = Path.Combine(path, "ReleaseNotes");
                        int lastIndexOfFullStop = Application.ProductVersion.LastIndexOf(".");
                        string ProductVersion_dynamically = ("v" + Application.ProductVersion.Substring(0, lastIndexOfFullStop));
                        path = Path.Combine(path, ProductVersion_dynamically);
                    }
                    else
                    {
                        path = _releaseNotesPath;
                    }

                    path = Path.Combine(path, "ReleaseNotes.pdf");

                    if (File.Exists(path))
                    {
                        ReleaseNotes rn = new ReleaseNotes(new Uri("file:///" + path), LanguageManager.Instance.GetString("GENERIC_CLOSE_RELEASENOTES"), Application.ProductName);
                        rn.ShowDialog();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region Fade-In and Fade-Out regions
        public System.Windows.Forms.Timer _tmrFadeToVisible;
        public System.Windows.Forms.Timer _tmrFadeToInvisible;

        public void EnableFadeIn()
        {
            _tmrFadeToVisible.Enabled = true;
        }

        public void EnableFadeOut()
        {
            _tmrFadeToInvisible.Enabled = true;
        }

        public void DisableFadeIn()
        {
            _tmrFadeToVisible.Enabled = false;
        }

        public void DisableFadeOut()
        {
            _tmrFadeToInvisible.Enabled = false;
        }

        protected void tmrFadeToVisible_Tick(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate { tmrFadeToVisible_Tick(sender, e); });
                return;
            }
            Opacity = Opacity + .05;
            if (Opacity >= .95)
            {
                Opacity = 1;
                _tmrFadeToVisible.Enabled = false;
            }
        }

        protected void tmrFadeToInvisible_Tick(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate { tmrFadeToInvisible_Tick(sender, e); });
                return;
            }
            Opacity = Opacity - .05;
            if (Opacity <= .05)
            {
                Opacity = 0;
                _tmrFadeToInvisible.Enabled = false;
                Close();
            }
        }
        #endregion

        public IDictionary<HubAccessId, object> HubData
        {
            get { return _hubData; }
        }

        public IHubAccess HubAccess
        {
            get { return _hubAccess; }
        }

        public Guid LanguageId
        {
            get { return _languageId; }
            set { _languageId = value;}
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

        protected string MenuPath
        {
            get { return _menuPath; }
            set { _menuPath = value; }
        }

        public bool DisplaysReleaseNotes
        {
            get { return displaysReleaseNotes; }
            set { displaysReleaseNotes = value; }
        }

        public string ReleaseNotesPath
        {
            get { return _releaseNotesPath; }
            set { _releaseNotesPath = value; }
        }

        public string Title
        {
            get { return _title = LanguageManager.Instance.GetString("TECHCENTRE_TITLE"); }
        }
        private string _title;

        #region Error Handling

        protected void _ehmInstance_ErrorEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(this._ehmInstance_ErrorEvent), new object[] { sender, e });
                return;
            }
            this._eventData = e.ErrorEventData;
            string errorFilePath = string.Empty;
            this.ChangeState(this._eventData, out errorFilePath);
            HandleShowErrorForm(ref e, errorFilePath);
        }

        protected void _ehmInstance_ErrorNotificationEvent(object sender, Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs>(this._ehmInstance_ErrorNotificationEvent), new object[] { sender, e });
                return;
            }
            this._eventData = e.ErrorEventData;
            string errorFilePath = string.Empty;
            this.ChangeState(this._eventData, out errorFilePath);
            HandleShowErrorForm(ref e, errorFilePath);
        }

        /// <summary>
        /// Displays the error handling form.
        /// 
        /// This can be overriden if necessary to change this behaviour.
        /// </summary>
        /// <param name="e">Error containing the data needed for the error handling form</param>
        /// <param name="errorFilePath">The path of the error file shown by the error handling form</param>
        protected virtual void HandleShowErrorForm(ref Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs e, string errorFilePath)
        {
            this._errorHandlingForm = new ErrorHandlerForm(e.ErrorEventData.ErrorContainer, errorFilePath);
            if (this._errorHandlingForm.ShowDialog(this) == DialogResult.Retry)
            {
                Application.DoEvents();
                e.ErrorEventData.ErrorReturnStatus = Brinetra.ThreeG.DataTypes.Errors.ErrorHandlingReturnStatus.Retry;
            }
            else
            {
                Application.DoEvents();
                e.ErrorEventData.ErrorReturnStatus = Brinetra.ThreeG.DataTypes.Errors.ErrorHandlingReturnStatus.OK;
            }
            this._errorHandlingForm.Dispose();
        }
        #endregion

        /// <summary>
        /// Shows a dialog message with a specified title, text and a variety of buttons and icons.
        /// </summary>
        public virtual DialogResult ShowMessage(string title, string message, MessageBoxButtons buttons, OmiMessageBoxIcon icon)
        {
            OmiMessageBox ommb = new OmiMessageBox(message, title, buttons, icon);
            return ommb.ShowDialog();
        }
    }
}
