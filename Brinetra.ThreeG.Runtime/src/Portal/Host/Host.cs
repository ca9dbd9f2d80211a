using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities.Hub;
using ComponentFactory.Krypton.Toolkit;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using System.ComponentModel;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Utilities;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;
using Brinetra.ThreeG.Utilities.Diagnostics;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    public class Host : KryptonForm
    {
        #region Members

        Guid _languageId = Guid.Empty;
        Guid _manufacturerId = Guid.Empty;
        Guid _ecuId = Guid.Empty;
        string _menuPath = string.Empty;
        IDictionary<HubAccessId, object> _hubData;
        IHubAccess _hubAccess;
        string _title;
        bool _unhandledExceptionClose;
        protected Manufacturer _manufacturer;

        #endregion

        #region Properties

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

        protected string MenuPath
        {
            get { return _menuPath; }
            set { _menuPath = value; }
        }

        public string Title
        {
            // Reading Title always looks the string up again, so it follows the current language.
            // It also overwrites _title.
            get { return _title = LanguageManager.Instance.GetString("TECHCENTRE_TITLE"); }
        }

        /// <summary>
        /// When set to true, this property prevents user confirmation of Exit.
        /// This is primarily for use when an unhandled exception occurs.
        /// </summary>
        public bool UnhandledExceptionClose
        {
            get { return _unhandledExceptionClose; }
            set { _unhandledExceptionClose = value; }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Constructor for Host, initialises properties in System.Hub, and
        /// sets up handlers for events on the hub.
        /// </summary>
        public Host()
        {
            // In the designer, LicenseManager reports design time and this block is skipped, so
            // the hub, _hubData and the splash check stay unset. Members that use them assume a
            // runtime instance.
            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                //construct the splash screen bitmap location.
                string splashPath = Application.StartupPath + @"\" + @"Splash.bmp";

                //check the splash bitmap can be found
                if (File.Exists(splashPath))
                {
                    //save the splash path for 3G.Runtime.Host.MDI.exe to access
                    DBData.SplashPath = splashPath;
                }
                else
                {
                    // The form cannot be built without Splash.bmp in the startup folder, so a
                    // missing file stops the host before any hub handler is attached.
                    throw new FileNotFoundException("Splash screen bitmap could not be found at " + splashPath + ".", "Splash.bmp");
                }

                _hubData = new Dictionary<HubAccessId, object>();
                _hubAccess = Hub.Instance;
                // The hub is a shared instance. Initialise runs before the handlers are attached,
                // so any events it raises here reach none of this form's handlers.
                _hubAccess.Initialise();

                FunctionTrace.Enabled = true;

                // Create handlers for events on the hub
                _hubAccess._vehicleSelectionUpdated += new VehicleSelectionUpdatedEventHandler(_hubAccess__vehicleSelectionUpdated);
                _hubAccess._languageUpdated += new LanguageUpdatedEventHandler(_hubAccess__languageUpdated);
                _hubAccess._messagesUpdated += new MessagesUpdatedEventHandler(_hubAccess__messagesUpdated);
            }
        }

        /// <summary>
        /// Performs form based initialisation of labels, buttons etc
        /// </summary>
        public virtual void InitialiseResources()
        {
        }

        /// <summary>
        /// Language update event handler
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        protected void _hubAccess__languageUpdated(Object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId id in e._data.Keys)
            {
                switch (id)
                {

                    case HubAccessId.HOST_UPDATED:
                        // This is fired when either the language has changed, or we do a 
                        // complete initialise so want to re-draw the whole GUI 
                        // due to caption language changes.
                        Thread.CurrentThread.CurrentCulture = (CultureInfo)e._data[id];
                        LanguageUpdated();      // Update Text etc in any language dependant areas of the plugIn
                        break;

                    case HubAccessId.LANGUAGE_ID:
                        _languageId = (Guid)e._data[id];
                        break;

                    case HubAccessId.INITIALISE:
                        LanguageUpdated();
                        break;
                }
            }
        }

        /// <summary>
        /// Messages update event handler - handles focus, shutdown, feedback and minimise requests.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        protected void _hubAccess__messagesUpdated(Object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId id in e._data.Keys)
            {
                switch (id)
                {
                    case HubAccessId.ForceFocus:
                        // Force Windows/Panel tab to display
                        if (e._data[id] is string)
                        {
                            SetTabFocus(e._data[id] as string);
                        }
                        else if (Enum.IsDefined(typeof(PlugIn), e._data[id]))
                        {
                            SetPlugInFocus((PlugIn)e._data[id]);
                        }
                        break;

                    case HubAccessId.Shutdown:
                        // System.Shutdown request from Brinetra plugIn
                        ShutdownRequest(e._data[id]);
                        break;

                    case HubAccessId.FEEDBACK_MESSAGE:
                        // A payload that is not FeedbackEventArgs reaches ShowMessage as null.
                        ShowMessage(e._data[id] as FeedbackEventArgs);
                        break;

                    case HubAccessId.MinimizeMDIParentFormMesageQueue:
                        this.WindowState = FormWindowState.Minimized;
                        break;
                    case HubAccessId.PLUG_IN_INTERFACE:
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// VehicleSelectionUpdatedEventHandler - On changing of vehicle selection
        /// Reload resources, and refresh text etc
        /// </summary>
        /// <param name="obj">Event sender</param>
        /// <param name="e">Hub update event args</param>
        protected void _hubAccess__vehicleSelectionUpdated(Object obj, HubUpdateEventArgs e)
        {
            // Hub events may arrive on another thread. This handler marshals itself onto the UI
            // thread before touching controls. The language and message handlers do not, so
            // overrides they call may run off the UI thread.
            if (InvokeRequired)
                Invoke(new EventHandler<HubUpdateEventArgs>(_hubAccess__vehicleSelectionUpdated), new object[] { obj, e });
            else
            {
                foreach (HubAccessId id in e._data.Keys)
                {
                    switch (id)
                    {
                        case HubAccessId.ManufacturerUpdated:
                            // A null manufacturer would make Regex.Replace in ManufacturerUpdated
                            // throw, so this update must carry a string.
                            ManufacturerUpdated(e._data[id] as string);
                            break;

                        case HubAccessId.ECUIdUpdated:
                            _ecuId = (Guid)e._data[id];
                            ECUIdUpdated();
                            break;

                        case HubAccessId.EcuDescriptionUpdated:
                            // ToString throws on a null payload.
                            _menuPath = e._data[id].ToString();
                            MenuPathUpdated();
                            break;
                    }
                }
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Sets any form type language specific text fields
        /// ( e.g. Label captions).  This event should be overriden
        /// by the form.
        /// </summary>
        protected virtual void LanguageUpdated()
        {
        }
        /// <summary>
        /// Sets the tab/panel focus Control.     
        /// </summary>
        protected virtual void SetTabFocus(string ctrlName)
        {
        }
        /// <summary>
        /// Sets the plug in focus control. Notes: To be overriden if applicable.     
        /// </summary>
        protected virtual void SetPlugInFocus(PlugIn plugIn)
        {
        }
        /// <summary>
        /// Sets the feedback messages display area.
        /// </summary>
        protected virtual void ShowMessage(FeedbackEventArgs e)
        {
        }
        /// <summary>
        /// Generic method which should be overridden in inherited classes.
        /// </summary>
        protected virtual void ManufacturerIdUpdated()
        {
        }
        /// <summary>
        /// Generic method which can be overridden in inherited classes.
        /// </summary>
        protected virtual void ManufacturerUpdated(string manufacturer)
        {
            // Every character outside ASCII letters and digits is removed before parsing, so
            // spaces and punctuation in the name do not matter. A name that still does not parse
            // becomes Manufacturer.Unknown.
            manufacturer = Regex.Replace(manufacturer, @"[^a-zA-Z0-9]", string.Empty); //remove unwanted characters.
            if (!EnumUtil.TryParse<Manufacturer>(manufacturer, out _manufacturer))
                _manufacturer = Manufacturer.Unknown;
        }
        /// <summary>
        /// Generic method which should be overidden in inherited classes.
        /// </summary>
        protected virtual void ECUIdUpdated()
        {
        }
        /// <summary>
        /// Generic method which should be overidden in inherited classes.
        /// </summary>
        protected virtual void MenuPathUpdated()
        {
        }
        /// <summary>
        /// Check if the EOBD panel flag is set on the hub - Can be overridden to add additional controls.
        /// </summary>
        /// <returns>True if the EOBD panel flag is set, False if not</returns>
        protected virtual bool CheckIfEOBDSetOnHub()
        {
            object isEOBD;
            // GetData is expected to return a dictionary. A missing key reads as false, but a
            // stored value that is not a bool throws on the cast.
            return _hubAccess.GetData(new HubAccessId[] { HubAccessId.IsEOBDPanel })
                .TryGetValue(HubAccessId.IsEOBDPanel, out isEOBD)
                && (bool)isEOBD;
        }
        /// <summary>
        /// For generic Runtime apps - overidden in specific host applications such as the 
        /// Techcentre or EOBDCentre/ JDU clip-on.
        /// </summary>
        protected virtual void RequestExit()
        {
            DialogResult result = MessageBox.Show(LanguageManager.Instance.GetString("GENERIC_APP_EXIT_QUESTION"),
                                    LanguageManager.Instance.GetString("GENERIC_CONFIRM_EXIT"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
                Close();
        }
        /// <summary>
        /// PlugIn message handler
        /// Overidden in implementation host, for example, posts Techcentre.EXE
        /// </summary>
        /// <param name="hubData"></param>
        protected virtual void ShutdownRequest(object hubData)
        {
            bool prompt = true;

            try
            {
                //get the hubData as a boolean
                prompt = (bool)hubData;
            }
            catch
            {
                prompt = true;
            }

            //if the prompt flag indiccates to promt the user..
            if (prompt)
            {
                //call RequestExit which will prompt the user with a yes/no dialog for quit
                RequestExit();
            }
            else
            {
                //shutdown with no user confirmation (this is required for clip-on applications such as the JDU where 
                //there is no "normal" quit option - instead quitting will be controlled via a proximity sensor).
                this.Close();
            }
        }

        /// <summary>
        /// Exit the system
        /// </summary>
        protected virtual void ExitSystem()
        {
            // Clear down plugIn State

            // Reset WaitCursor
            _hubData.Clear();
            // Each request reuses the shared _hubData dictionary, so it is cleared before every
            // Add. Adding a key that is already present would throw.
            _hubData.Add(HubAccessId.WaitCursor, 0);
            _hubAccess.SetData(_hubData);

            // Clear Feedback Messages
            _hubData.Clear();
            _hubData.Add(HubAccessId.ClearFeedbackMessages, 0);
            _hubAccess.SetData(_hubData);

            // Clear UI Area to avoid list accumulations
            _hubData.Clear();
            _hubData.Add(HubAccessId.ClearPlugInInterface, 0);
            _hubAccess.SetData(_hubData);

            // _hubData is not cleared first, so ClearPlugInInterface goes out a second time
            // alongside ExecuteShutdown. Each earlier request is cleared and sent alone so the hub
            // sees them one at a time in this order.
            _hubData.Add(HubAccessId.ExecuteShutdown, 0);
            _hubAccess.SetData(_hubData);

            // After this, CheckIfEOBDSetOnHub and any further ExitSystem call would meet a null
            // _hubAccess, so this must be the last hub use.
            _hubAccess = null;
        }

        private void FadeInAsync()
        {
            var worker = new BackgroundWorker();
            // RunWorkerCompleted is raised on the thread that started the worker when that thread
            // has a synchronization context, so FadeIn can touch the form from here. The worker
            // has no DoWork handler, so the fade starts as soon as the empty run finishes.
            worker.RunWorkerCompleted += (sender, e) =>
            {
                FadeIn();
            };
            worker.RunWorkerAsync();
        }

        public void FadeIn()
        {
            Fade(false);
        }

        private void FadeOut()
        {
            Fade(true);
        }

        private void Fade(bool Out)
        {
            float Delta = 50F;
            int milliseconds = 500;
            var TempDelta = (Out == true) ? -Delta : Delta;
            // TempDelta is the opacity change per loop step. With Delta 50 and 500 milliseconds it
            // is 50 / 500 = 0.1, negated for a fade out, so ten steps move opacity by a full 1.0.
            TempDelta = TempDelta / milliseconds;
            // Runs milliseconds / Delta = 10 times. Nothing waits between steps, so the whole
            // change happens in one call on the calling thread rather than over 500 ms.
            for (var i = (float)(milliseconds / Delta); i > 0; i--)
            {
                // Form.Opacity is held between 0.0 and 1.0, so steps beyond either end leave it at
                // the limit.
                this.Opacity += TempDelta;
            }
        }
        #endregion Protected Methods
    }
}
