/*
 * Provides a base user control for portal plug-in tabs that keeps a shared hub reference, reacts
 * to hub notifications and offers shared helpers for icons, printing, header painting and feedback
 * prompts. The constructor subscribes to four hub events. Each handler then calls a virtual hook
 * such as LanguageUpdated or FaultAnalysisDetailsUpdated that derived plug-ins override. Localised
 * caption fields are filled by ObtainText and read later by OnPrintScreen when it builds the print
 * header. Tab state changes go outward through three events that the hosting form can subscribe
 * to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.CommonControls;
using Brinetra.ThreeG.Utilities.Hub;
using ComponentFactory.Krypton.Toolkit;
using Brinetra.ThreeG.Utilities.Localisation;
using System.Text;

using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.CommsFramework;
using PrintScreen = Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns.PrintScreen;
using System.Threading;

namespace Brinetra.ThreeG.Runtime.Portal.PlugIns
{
    /// <summary>
    /// Base for every plug-in tab; derived classes override the virtual hooks rather than the hub
    /// subscriptions, which are wired once per instance in the constructor.
    /// </summary>
    public class PlugInBase : UserControl
    {
        #region Inner events
        /// <summary>
        /// Raised by DisableAttachedFormTab with the caller's sender and null event args, so
        /// handlers must not dereference the args.
        /// </summary>
        public event EventHandler<EventArgs> DisableAttachedTab;

        public event EventHandler<EventArgs> EnableAttachedTab;

        /// <summary>
        /// Raised by ToggleUISuspensionState; like the other two events it carries no state, so the
        /// subscriber decides whether it is a suspend or a resume.
        /// </summary>
        public event EventHandler<EventArgs> SuspendUIActivity;
        #endregion

        #region Properties
        public PlugIn PlugInType { get; set; }
        #endregion

        #region Private data members & enums

        protected IContainer components;
        protected Guid _languageId;
        protected Guid _manufacturerId;
        protected Guid _ecuId;
        protected string _customProperties;
        protected IHubAccess _hub;
        protected KryptonPalette plugInPalette;
        protected string _ctrlName;
       
        /// <summary>
        /// Starts empty and then caches the last SelectedVIN value pushed through the
        /// vehicle-details hub event.
        /// </summary>
        protected string _vin = string.Empty;

        /// <summary>
        /// These caption fields stay empty until ObtainText runs, so a print before any language
        /// update yields headers without labels.
        /// </summary>
        protected string GENERIC_VIN_AS_READ = string.Empty;
        protected string GENERIC_VIN_AS_ENTERED = string.Empty;
        protected string GENERIC_SYSTEM = string.Empty;
        protected string GENERIC_HARDWARE_NUMBER = string.Empty;
        protected string GENERIC_CALIBRATION_NUMBER = string.Empty;

        #endregion

        #region Constructor
        /// <summary>
        /// Hub reads _hub, so the subscriptions below attach to the singleton just assigned;
        /// assigning another hub later through the Hub setter leaves these handlers attached to the
        /// original instance.
        /// </summary>
        public PlugInBase()
        {
            _hub = global::Brinetra.ThreeG.Utilities.Hub.Hub.Instance;

            Hub._languageUpdated += new LanguageUpdatedEventHandler(_hub__languageUpdated);
            Hub._vehicleDetailsUpdated += new VehicleDetailsUpdatedEventHandler(_hub__vehicleDetailsUpdated);
            Hub._vehicleSelectionUpdated += new VehicleSelectionUpdatedEventHandler(_hub__vehicleSelectionUpdated);
            Hub._faultAnalysisDetailsUpdated += new FaultAnalysisUpdatedEventHandler(_hub__faultAnalysisDetailsUpdated);
        }
        #endregion

        #region Abstract and Virtual methods
        /// <summary>
        /// Obtains language specific text from the Language Manager
        /// </summary>
        protected virtual void ObtainText()
        {
            // Each caption is looked up by a key equal to the field's own name, so adding a
            // caption means adding both a field and a matching language key.
            GENERIC_VIN_AS_READ = LanguageManager.Instance.GetString("GENERIC_VIN_AS_READ");
            GENERIC_VIN_AS_ENTERED = LanguageManager.Instance.GetString("GENERIC_VIN_AS_ENTERED");
            GENERIC_SYSTEM = LanguageManager.Instance.GetString("GENERIC_SYSTEM");
            GENERIC_HARDWARE_NUMBER = LanguageManager.Instance.GetString("GENERIC_HARDWARE_NUMBER");
            GENERIC_CALIBRATION_NUMBER = LanguageManager.Instance.GetString("GENERIC_CALIBRATION_NUMBER");
        }

        /// <summary>
        /// Update the UI text
        /// </summary>
        protected virtual void UpdateUIText()
        {
        }

        public virtual void TabSelected()
        {
        }

        public virtual void TabDeselected()
        {
        }

        /// <summary>
        /// Order matters: text is reloaded first so UpdateUIText overrides see the new captions.
        /// </summary>
        protected virtual void LanguageUpdated()
        {
            ObtainText();
            UpdateUIText();
        }

        protected virtual void FaultAnalysisDetailsUpdated()
        {
        }

        #region Suspending, Disabling and Enabling Tabs

        /// <summary>
        /// Every public raiser checks for subscribers first, so calling one on an unhosted plug-in
        /// does nothing.
        /// </summary>
        public void ToggleUISuspensionState(object sender)
        {
            if (SuspendUIActivity != null)
            {
                SuspendUIActivity(sender, null);
            }
        }

        public void DisableAttachedFormTab(object sender)
        {
            if (DisableAttachedTab != null)
            {
                DisableAttachedTab(sender, null);
            }
        }

        public void EnableAttachedFormTab(object sender)
        {
            if (EnableAttachedTab != null)
            {
                EnableAttachedTab(sender, null);
            }
        }
        #endregion

        /// <summary>
        /// Requests a tab switch by publishing the target plug-in's name under CurrentPlugIn; the
        /// hub subscribers perform the actual change.
        /// </summary>
        protected void SwitchTabFocus(string plugInName)
        {
            //Post to our hub 
            IDictionary<HubAccessId, object> hubData = new Dictionary<HubAccessId, object>();
            hubData.Add(HubAccessId.CurrentPlugIn, plugInName);
            _hub.SetData(hubData);
        }

        protected void PostHubShutdownMessage()
        {
            //Post to our hub 
            IDictionary<HubAccessId, object> hubData = new Dictionary<HubAccessId, object>();
            // Publishes the AppShutdown key with the value false; listeners react to the key and
            // value as the hub delivers them.
            hubData.Add(HubAccessId.AppShutdown, false);
            _hub.SetData(hubData);
        }

        #region Hub Event Handlers

        protected virtual void _hub__vehicleSelectionUpdated(object obj, HubUpdateEventArgs e)
        {
        }

        /// <summary>
        /// Calls the hook once for each LaunchScreenEntered key in the update; since dictionary
        /// keys are unique, that is at most one call per notification.
        /// </summary>
        void _hub__faultAnalysisDetailsUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId hubAccessId in e._data.Keys)
            {
                switch (hubAccessId)
                {
                    case HubAccessId.LaunchScreenEntered:
                        FaultAnalysisDetailsUpdated();
                        break;
                }
            }
        }

        /// <summary>
        /// Only SelectedVIN is handled; the cast throws InvalidCastException if the hub stores a
        /// non-string under that key, while a null value is accepted and stored.
        /// </summary>
        protected virtual void _hub__vehicleDetailsUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId hubAccessId in e._data.Keys)
            {
                switch (hubAccessId)
                {
                    case HubAccessId.SelectedVIN:
                        {
                            if (_vin != (string)e._data[hubAccessId])
                            {
                                _vin = (string)e._data[hubAccessId];
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The three language cases do nothing; whatever keys arrive, LanguageUpdated runs exactly
        /// once after the loop, even for an empty update.
        /// </summary>
        protected virtual void _hub__languageUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId hubAccessId in e._data.Keys)
            {
                switch (hubAccessId)
                {
                    case HubAccessId.CurrentLanguageOfPortal:
                        break;

                    case HubAccessId.CurrentLanguageCodeOfPortal:
                        break;

                    case HubAccessId.CurrentLanguageIndexOfPortal:
                        break;
                }
            }
            LanguageUpdated();
        }

        #endregion

        protected string GetPhraseByID(int phraseID)
        {
            return string.Empty;
        }
        #endregion

        #region Members

        /// <summary>
        /// Standard dispose pattern: the component container is released only on an explicit
        /// dispose, never from a finaliser pass.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public string CustomProperties
        {
            get { return _customProperties; }
            set { _customProperties = value; }
        }

        public IHubAccess Hub
        {
            get { return _hub; }
            set { this._hub = value; }
        }

        public string ControlName
        {
            get { return _ctrlName; }
            set { _ctrlName = value; }
        }

        /// <summary>
        /// Scans this type's assembly resources for the GIF or PNG name; for each resource name the
        /// GIF pattern is tested before the PNG one, and the first name matching either wins.
        /// </summary>
        public virtual Image GetIcon(IconSize size, IconType type)
        {
            // For example, if (int)size were 16 and type DehighlightedNormal, the pattern is
            // "TabImages.TabImage 16 n g.gif"; any other IconType selects "d".
            string iconNameDefault = string.Format("TabImages.TabImage {0} {1} {2}", (int)size, type == IconType.DehighlightedNormal ? "n" : "d", "g.gif");
            string iconNamePNG = string.Format("TabImages.TabImage {0} {1} {2}", (int)size, type == IconType.DehighlightedNormal ? "n" : "d", "p.png");
            string iconName = string.Empty;

            try
            {
                string[] resourceNames = Assembly.GetAssembly(GetType()).GetManifestResourceNames();
                if (resourceNames != null)
                {
                    foreach (string name in resourceNames)
                    {
                        if (name.Contains(iconNameDefault))
                        {
                            iconName = iconNameDefault;
                            break;
                        }

                        if (name.Contains(iconNamePNG))
                        {
                            iconName = iconNamePNG;
                            break;
                        }
                    }
                }
                // Bitmap(Type, string) resolves the resource relative to the type's namespace, so
                // a match found by Contains can still fail to load here; an empty name also
                // throws, and both cases fall into the catch.
                Bitmap bitmap = new Bitmap(GetType(), iconName);
                string[] resourceNames2 = Assembly.GetAssembly(GetType()).GetManifestResourceNames();
                return bitmap;
            }
            catch (Exception ex)
            {
                // The fallback is a size-by-size pixel bitmap showing a black question mark, so
                // callers always get an image and never an exception.
                Bitmap bitmap = new Bitmap((int)size, (int)size);
                using (Graphics graph = Graphics.FromImage(bitmap))
                {
                    using (Font font = new Font(FontFamily.GenericSansSerif, 12.0F))
                    {
                        graph.DrawString("?", font, Brushes.Black, new RectangleF(0, 0, (int)size, (int)size), StringFormat.GenericDefault);
                    }
                }
                return bitmap;
            }
        }

        /// <summary>
        /// Prints Plugin Screen
        /// </summary>
        public virtual void OnPrintScreen()
        {
            // A dash is the placeholder printed for any value the hub does not return.
            string swPartNumber = "-";
            string vin = "-";
            string vinRead = "-";
            string hwPartNumber = "-";
            string calPartNumber = "-";

            HubAccessId[] hubAccessIds = new HubAccessId[]
            {
                HubAccessId.SelectedSWPartNumber,
                HubAccessId.SelectedVIN,
                HubAccessId.VinFoundInFCF,
                HubAccessId.SelectedCalPartNumber,
                HubAccessId.SelectedHWPartNumber,
                HubAccessId.CalibrationNumber,
                HubAccessId.HardwareNumber
            };
            // One batched read fetches every key the header might need; missing keys simply leave
            // the dash defaults.
            IDictionary<HubAccessId, object> hubData = Hub.GetData(hubAccessIds);
            object value;

            if (hubData.TryGetValue(HubAccessId.SelectedSWPartNumber, out value))
            {
                swPartNumber = (string)value;
            }
            if (hubData.TryGetValue(HubAccessId.SelectedVIN, out value))
            {
                vin = (string)value;
            }
            if (hubData.TryGetValue(HubAccessId.VinFoundInFCF, out value))
            {
                vinRead = (string)value;
            }
            // CalibrationNumber takes priority: when the hub supplies it, the hardware number
            // comes from HardwareNumber; otherwise both come from the Selected calibration and
            // hardware part numbers.
            if (hubData.TryGetValue(HubAccessId.CalibrationNumber, out value))
            {
                calPartNumber = (string)value;
            }
            // A hub value that is itself the string "-" is treated like a missing calibration
            // number and also triggers the fallback branch.
            if (calPartNumber == "-")
            {
                if (hubData.TryGetValue(HubAccessId.SelectedCalPartNumber, out value))
                {
                    calPartNumber = (string)value;
                }
                if (hubData.TryGetValue(HubAccessId.SelectedHWPartNumber, out value))
                {
                    hwPartNumber = (string)value;
                }
            }
            else
            {
                if (hubData.TryGetValue(HubAccessId.HardwareNumber, out value))
                {
                    hwPartNumber = (string)value;
                }
            }

            try
            {
                PrintDialog printDialog = new PrintDialog();
                printDialog.AllowCurrentPage = false;
                printDialog.AllowPrintToFile = false;
                printDialog.AllowSelection = false;
                printDialog.AllowSomePages = false;
                printDialog.PrintToFile = false;
                printDialog.ShowHelp = false;
                printDialog.ShowNetwork = false;

                // Cancelling the dialog returns before any preview is built; the chosen printer
                // settings are not passed on to PrintScreen.
                if (printDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The VIN is read again through a single-key call; a null or zero-length result
                // gives PrintScreen an empty VIN instead of null.
                string printData = (string)Hub.GetData(HubAccessId.SelectedVIN);
                PrintScreen ps = null;

                if (printData != null
                     && printData.Length > 0)
                {
                    ps = new PrintScreen(this, printData);

                }
                else
                {
                    ps = new PrintScreen(this, string.Empty);
                }

                StringBuilder sb = new StringBuilder();
                // The header is the current local time on one line, then VIN entered, VIN read and
                // system, then hardware and calibration numbers, each tab-indented and separated
                // by a backslash.
                sb.Append(string.Format("\n\t{0}\n", DateTime.Now.ToString()));
                sb.Append(string.Format("\t{0} - {1} \\ {2} - {3} \\  {4} - {5}\n",
                        GENERIC_VIN_AS_ENTERED, vin, GENERIC_VIN_AS_READ, vinRead, GENERIC_SYSTEM, swPartNumber));
                sb.Append(string.Format("\t{0} - {1} \\ {2} - {3}\n",
                        GENERIC_HARDWARE_NUMBER, hwPartNumber, GENERIC_CALIBRATION_NUMBER, calPartNumber));

                ps.HeaderString = sb.ToString();
                ps.PrintPreviewScreen();
            }
            catch (Exception ex)
            {
                // Any failure from dialog, hub read or print preview is shown to the user in full
                // rather than rethrown.
                MessageBox.Show(string.Format("Exception Printing Screen \n {0}", ex.ToString()));
            }
        }

        protected int CurrentLanguage
        {
            get
            {
                // Unboxes the hub value directly, so it throws if the stored value is null or not
                // a boxed int.
                return (int)Hub.GetData(HubAccessId.CurrentLanguageCodeOfPortal);
            }
        }
        #endregion

        #region Non-Member Methods

        /// <summary>
        /// Designer-style setup that creates the component container later released by Dispose and
        /// sets a 976 by 548 default size.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // PlugInBase
            // 
            this.Name = "PlugInBase";
            this.Size = new System.Drawing.Size(976, 548);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets the icon for this instance.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <returns>image</returns>
        protected virtual Image OnGetIcon(IconSize size, IconType type)
        {
            // Unlike GetIcon there is no resource scan or PNG option; a missing GIF resource drops
            // straight to the question-mark fallback.
            string iconName = string.Format("TabImages.TabImage {0} {1} g.gif",
                            (int)size, type == IconType.DehighlightedNormal ? "n" : "d");

            try
            {
                Bitmap bitmap = new Bitmap(GetType(), iconName);
                string[] resourceNames = Assembly.GetAssembly(this.GetType()).GetManifestResourceNames();
                return bitmap;
            }
            catch (Exception ex)
            {
                Bitmap bitmap = new Bitmap((int)size, (int)size);

                using (Graphics graph = Graphics.FromImage(bitmap))
                {
                    using (Font font = new Font(FontFamily.GenericSansSerif, 12.0F))
                    {
                        graph.DrawString("?", font,
                                            Brushes.Black,
                                            new RectangleF(0, 0, (int)size, (int)size),
                                            StringFormat.GenericDefault);
                    }
                }

                return bitmap;
            }
        }

        /// <summary>
        /// Gets the header colour (RGB) for this instance (reads from the app.config file)
        /// </summary>
        /// <returns></returns>
        public int[] getHeaderColour()
        {
            // Parses "PlugInHeaderColour" as comma-separated R,G,B; for example "200,100,50" gives
            // {200, 100, 50}, and any values after the third are ignored.
            int[] hColor;
            try
            {
                String[] vals = ConfigurationManager.AppSettings["PlugInHeaderColour"].Split(",".ToCharArray());
                hColor = new int[3];
                for (int i = 0; i < hColor.Length; i++)
                {
                    // Convert.ToInt16 accepts surrounding spaces such as " 100" but throws on
                    // non-numeric text or numbers outside the Int16 range.
                    hColor[i] = Convert.ToInt16(vals[i]);
                }
            }
            catch
            {
                // A missing key (null Split), fewer than three parts or any parse error all end
                // here, giving a mid grey of 135 for each channel.
                hColor = new int[3] { 135, 135, 135 };
            }
            return hColor;
        }

        /// <summary>
        /// Fills the panel with a color that is stored into the configuration file under "PlugInHeaderColour" key
        /// </summary>
        /// <param name="p"></param>
        /// <param name="e"></param>
        public void fillPanel(Panel p, PaintEventArgs e)
        {
            // The colour is re-read from configuration on every paint call, so a changed value
            // appears once the configuration is reloaded.
            int[] hColor = getHeaderColour();
            Graphics g = e.Graphics;
            {
                Rectangle headerRect = new Rectangle(0, 0, p.Width, p.Height);
                // The vertical gradient runs from white at the top edge to the configured colour
                // at the bottom edge of the panel's client area.
                using (LinearGradientBrush headerBrush = new LinearGradientBrush(headerRect, Color.White, Color.FromArgb(hColor[0], hColor[1], hColor[2]), LinearGradientMode.Vertical))
                {
                    g.FillRectangle(headerBrush, headerRect);
                    g.FillRectangle(headerBrush, 0, 0, p.Width, p.Height);
                }
            }
        }

        /// <summary>
        /// Feedback event handling for user feedback when the plugin can't handle it. E.g. Prime Faults, etc.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FeedbackEventHandler(FeedbackEventArgs e)
        {

            if (e.FeedbackEventData is FeedbackEventDataMsg)
            {
                // Handling FeedbackEventDataMsg here ...
                FeedbackEventDataMsg tmpFeedbackEventData = (e.FeedbackEventData) as FeedbackEventDataMsg;
                // Only the ignition-off timeout message type is acted on; every other message type
                // falls to the empty default case.
                FeedbackEventDataMsgType tmpFeedbackEventDataMsgType = tmpFeedbackEventData.MsgType;

                switch (tmpFeedbackEventDataMsgType)
                {
                    case FeedbackEventDataMsgType.MsgTypeIgnitionOffTimeout:
                        {
                            // The modal message boxes and the sleep loop run on the calling
                            // thread, which stays blocked for the whole prompt sequence.
                            MessageBox.Show("Turn ignition OFF (then press OK)", "Ignition OFF", MessageBoxButtons.OK);
                            // Integer division counts whole seconds: a Timeout of 2500 gives two
                            // one-second sleeps, and anything under 1000 gives none.
                            for (int i = 0; i < tmpFeedbackEventData.Timeout / 1000; i++)
                            {
                                Thread.Sleep(1000);
                            }
                            MessageBox.Show("Turn ignition ON (then press OK)", "Ignition ON", MessageBoxButtons.OK);
                            // Clearing Fail after the second prompt reports the step as handled
                            // back to whoever raised the feedback event.
                            tmpFeedbackEventData.Fail = false;

                            break;
                        }
                    default:
                        break;
                }
            }
            else if (e.FeedbackEventData is FeedbackEventDataStatus)
            {
                // Status feedback is recognised and cast but nothing further is done with it here.
                FeedbackEventDataStatus tmpFeedbackEventData = (e.FeedbackEventData) as FeedbackEventDataStatus;
            }

        }
        #endregion
    }
}
