/*
 * A base class for production-line plug-in tab pages. It listens to the shared hub for language
 * and vehicle changes and sends them to virtual hooks that derived plug-ins override. It also lets
 * a plug-in raise events asking its host to enable, disable or suspend the containing tab. It
 * loads tab icons from embedded resources, with a drawn fallback. It can print the screen with a
 * vehicle header read from the hub, and it paints gradient header panels using a configured
 * colour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.CommsFramework.Extended;

using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;
using System.Configuration;
using ComponentFactory.Krypton.Toolkit;

using System.Drawing;
using System.Reflection;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Security;
using System.Text;
using System.Drawing.Drawing2D;
using System.Threading;

namespace Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns
{
    public class ProductionLinePlugInBase : UserControl
    {
        #region Private and Protected Variables
        /// <summary>
        /// Designer container. Dispose releases it when it is not null.
        /// </summary>
        protected IContainer components;
        /// <summary>
        /// Raised by DisableAttachedFormTab, EnableAttachedFormTab and ToggleUISuspensionState so
        /// the host can act on the tab holding this plug-in. Each is raised with null event args.
        /// </summary>
        public event EventHandler<EventArgs> DisableAttachedTab;
        public event EventHandler<EventArgs> EnableAttachedTab;
        public event EventHandler<EventArgs> SuspendUIActivity;
        protected Guid _languageId = Guid.Empty;
        protected Guid _manufacturerId = Guid.Empty;
        protected Guid _ecuId = Guid.Empty;
        /// <summary>
        /// Opaque string set by the host through CustomProperties. This class stores and returns it
        /// without parsing it.
        /// </summary>
        protected string _customProperties;
        /// <summary>
        /// Latest VIN pushed by the hub's vehicle-details event. The print header reads the VIN
        /// from the hub instead of this field.
        /// </summary>
        protected string _vin = "";
        protected IHubAccess _hub = null;
        protected KryptonPalette plugInPalette;
        protected string _ctrlName;
        /// <summary>
        /// Localised labels for the print header. They are filled by ObtainText, which the
        /// constructor does not call, so they are set only after a language update or an explicit
        /// call from a derived class.
        /// </summary>
        protected string GENERIC_VIN_AS_READ = "";
        protected string GENERIC_VIN_AS_ENTERED = "";
        protected string GENERIC_SYSTEM = "";
        protected string GENERIC_HARDWARE_NUMBER = "";
        protected string GENERIC_CALIBRATION_NUMBER = "";
        #endregion

        public ProductionLinePlugInBase()
        {
            // Subscribes to the singleton hub at construction. The base handlers forward to
            // virtual hooks, so derived classes receive updates by overriding them rather than
            // subscribing again.
            _hub = global::Brinetra.ThreeG.Utilities.Hub.Hub.Instance;

            _hub._languageUpdated +=
                      new LanguageUpdatedEventHandler(_hub__languageUpdated);

            _hub._vehicleDetailsUpdated +=
                      new VehicleDetailsUpdatedEventHandler(_hub__vehicleDetailsUpdated);

            _hub._vehicleSelectionUpdated +=
                     new VehicleSelectionUpdatedEventHandler(_hub__vehicleSelectionUpdated);

        }

        protected virtual void ObtainText()
        {
            // Each label is fetched by key from the language manager for the current language.
            // Derived classes that override this should call the base so the print header labels
            // stay filled.
            GENERIC_VIN_AS_READ = LanguageManager.Instance.GetString("GENERIC_VIN_AS_READ");
            GENERIC_VIN_AS_ENTERED = LanguageManager.Instance.GetString("GENERIC_VIN_AS_ENTERED");
            GENERIC_SYSTEM = LanguageManager.Instance.GetString("GENERIC_SYSTEM");
            GENERIC_HARDWARE_NUMBER = LanguageManager.Instance.GetString("GENERIC_HARDWARE_NUMBER");
            GENERIC_CALIBRATION_NUMBER = LanguageManager.Instance.GetString("GENERIC_CALIBRATION_NUMBER");
        }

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
        /// Strings are reloaded before the UI is updated, so UpdateUIText overrides see the new
        /// language's text.
        /// </summary>
        protected virtual void LanguageUpdated()
        {
            ObtainText();
            UpdateUIText();
        }

        public void ToggleUISuspensionState(object sender)
        {
            // The null check is needed because a field-like event with no subscribers is null, and
            // invoking it would throw.
            if (SuspendUIActivity != null)
            {
                SuspendUIActivity(sender, null);
            }
        }

        /// <summary> 
        /// Disables the tab containing this plugin
        /// </summary>
        public void DisableAttachedFormTab(object sender)
        {
            if (DisableAttachedTab != null)
            {
                DisableAttachedTab(sender, null);
            }
        }

        /// <summary> 
        /// Enables the tab containing this plugin
        /// </summary>
        public void EnableAttachedFormTab(object sender)
        {
            if (EnableAttachedTab != null)
            {
                EnableAttachedTab(sender, null);
            }
        }

        #region Event Handlers
        /// <summary>
        /// Handler for Vehicle Selection Updated
        /// </summary>
        protected virtual void _hub__vehicleSelectionUpdated(object obj, HubUpdateEventArgs e)
        {


        }
        /// <summary>
        /// Handler for vehicle details updated
        /// </summary>
        protected virtual void _hub__vehicleDetailsUpdated(object obj, HubUpdateEventArgs e)
        {

            // Only the VIN key is acted on, and any other keys in the update pass through
            // unchanged. The cast requires the VIN value to be a string, or it throws
            // InvalidCastException.
            foreach (HubAccessId hubEvt in e._data.Keys)
            {
                switch (hubEvt)
                {
                    case HubAccessId.VIN:
                        if (_vin != (string)e._data[hubEvt])
                        {
                            _vin = (string)e._data[hubEvt];
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Handler for language updated events
        /// </summary>
        protected virtual void _hub__languageUpdated(object obj, HubUpdateEventArgs e)
        {
            // LanguageUpdated runs once after the loop whatever keys arrived, so any language
            // event refreshes the text.
            foreach (HubAccessId hubEvt in e._data.Keys)
            {
                switch (hubEvt)
                {
                    case HubAccessId.LanguageId:
                        break;
                    case HubAccessId.ManufacturerId:
                        break;
                    case HubAccessId.ECUId:
                        break;
                }
            }

            LanguageUpdated();
        }
        #endregion

        protected String GetPhraseByID(Int32 phraseID)
        {
            return "";
        }

        /// <summary>
        /// Standard designer dispose pattern. Managed components are released only when called with
        /// disposing true.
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
            get
            {
                return (_customProperties);
            }

            set
            {
                _customProperties = value;
            }
        }
        /// <summary>
        /// Setting this changes where GetData calls go. The event subscriptions made in the
        /// constructor stay on Hub.Instance.
        /// </summary>
        public IHubAccess Hub
        {
            get
            {
                return (_hub);
            }
            set
            {
                _hub = value;
            }
        }
        public string ControlName
        {
            get
            {
                return _ctrlName;
            }

            set
            {
                _ctrlName = value;
            }
        }


        /// <summary>
        /// Called when the plugin is required to return an appropriate icon for it's tab
        /// </summary>
        /// <param name="size">Size of the tab icon</param>
        /// <param name="type">Type of the tab icon</param>
        /// <returns>The associated icon</returns>
        public Image GetIcon(IconSize size, IconType type)
        {
            // The resource name is built from the integer value of size and n for Normal or d
            // otherwise. For example, if size converts to 16 and type is Normal, the name is
            // "TabImages.TabImage 16 n g.gif". GetType() makes the lookup use the derived
            // plug-in's assembly and namespace, so each plug-in ships its own images.
            string imageName = String.Format("TabImages.TabImage {0} {1} g.gif", clsTypeConversions.cEnumToInt(size), ((type == IconType.Normal) ? "n" : "d"));

            try
            {
                Bitmap img = new Bitmap(GetType(), imageName);
                string[] imageNames = Assembly.GetAssembly(GetType()).GetManifestResourceNames();

                return (img);
            }
            catch (Exception)
            {
                // On any load failure, a square bitmap with side equal to the size value is
                // returned with a black "?" drawn in a 12-point sans-serif font, so the tab always
                // gets an image.
                Bitmap bitmap = new Bitmap(clsTypeConversions.cEnumToInt(size), clsTypeConversions.cEnumToInt(size));

                using (Graphics gfx = Graphics.FromImage(bitmap))
                {
                    using (Font font = new Font(FontFamily.GenericSansSerif, 12))
                    {
                        gfx.DrawString("?", font, Brushes.Black, new RectangleF(0, 0, (int)size, (int)size), StringFormat.GenericDefault);
                    }
                }

                return (bitmap);
            }
        }

        /// <summary>
        /// Called when the plugin should print it's display resources
        /// </summary>
        public virtual void OnPrintScreen()
        {
            // Each field defaults to "-" so the header still prints when the hub lacks that key.
            string ecuName = "-";
            string vin = "-";
            string vehicleType = "-";
            string partsNo = "-";
            string calNo = "-";
            
            HubAccessId[] ids = new HubAccessId[] {
                HubAccessId.ECUName,
                HubAccessId.VIN,
                HubAccessId.VehicleType,
                HubAccessId.CAL_NO,
                HubAccessId.PartsNumber
           };    

            // These string casts run before the try block, so a non-string hub value throws to the
            // caller instead of showing the error message box.
            IDictionary<HubAccessId, object> data = _hub.GetData(ids);
            object x;
            if (data.TryGetValue(HubAccessId.ECUName, out x))
            {
                ecuName = (string)x;
            }
            if (data.TryGetValue(HubAccessId.VIN, out x))
            {
                vin = (string)x;
            }
            if (data.TryGetValue(HubAccessId.VehicleType, out x))
            {
                vehicleType = (string)x;
            }
            if (data.TryGetValue(HubAccessId.CAL_NO, out x))
            {
                calNo = (string)x;
            }
            if (data.TryGetValue(HubAccessId.PartsNumber, out x))
            {
                partsNo = (string)x;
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

                // Cancelling the print dialog returns before anything is printed.
                if (printDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // A null or empty VIN is passed to PrintScreen as string.Empty.
                string vinAsRead = (string)_hub.GetData(HubAccessId.VIN);
                PrintScreen printScreen = null;
                if (vinAsRead != null && vinAsRead.Length > 0)
                {
                    printScreen = new PrintScreen(this, vinAsRead);
                }
                else
                {
                    printScreen = new PrintScreen(this, string.Empty);
                }

                // The header has three tab-indented lines: the current time, then identification
                // values, then hardware and calibration numbers. In the last two, label-value
                // pairs are separated by backslashes.
                StringBuilder sb = new StringBuilder();
                sb.Append(string.Format("\n\t{0}\n", DateTime.Now.ToString()));
                sb.Append(string.Format("\t{0} - {1} \\ {2} - {3} \\  {4} - {5}\n",
                    GENERIC_VIN_AS_ENTERED, vin, GENERIC_VIN_AS_READ, vehicleType, GENERIC_SYSTEM, ecuName));
                sb.Append(string.Format("\t{0} - {1} \\ {2} - {3}\n",
                    GENERIC_HARDWARE_NUMBER, partsNo, GENERIC_CALIBRATION_NUMBER, calNo));

                printScreen.HeaderString = sb.ToString();


                printScreen.PrintPreviewScreen();
            }
            catch (Exception ex)
            {
                // Any failure while setting up or previewing the print is reported in a message
                // box and not rethrown.
                MessageBox.Show(string.Format("Exception Printing Screen \n {0}", ex.ToString()));
            }
        }

        protected int CurrentLanguage
        {
            get
            {
                // The unboxing cast requires the hub to hold a boxed int for LanguageId. A null or
                // any other type throws.
                return (int)_hub.GetData(HubAccessId.LanguageId);
            }
        }
 
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ProductionLinePlugInBase
            // 
            this.Name = "ProductionLinePlugInBase";
            this.Size = new System.Drawing.Size(750, 500);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Builds the same resource name and "?" fallback as GetIcon. GetIcon does not call this
        /// method, so overriding it does not change what GetIcon returns.
        /// </summary>
        protected virtual Image OnGetIcon(IconSize size, IconType type)
        {
            string imageName = String.Format("TabImages.TabImage {0} {1} g.gif", clsTypeConversions.cEnumToInt(size), ((type == IconType.Normal) ? "n" : "d"));

            try
            {
                Bitmap img = new Bitmap(GetType(), imageName);
                string[] imageNames = Assembly.GetAssembly(GetType()).GetManifestResourceNames();


                return (img);

            }
            catch (Exception)
            {
                Bitmap bitmap = new Bitmap(clsTypeConversions.cEnumToInt(size), clsTypeConversions.cEnumToInt(size));

                using (Graphics gfx = Graphics.FromImage(bitmap))
                {
                    using (Font font = new Font(FontFamily.GenericSansSerif, 12))
                    {
                        gfx.DrawString("?", font, Brushes.Black, new RectangleF(0, 0, (int)size, (int)size), StringFormat.GenericDefault);
                    }
                }

                return (bitmap);
            }

        }

        public int[] getHeaderColour()
        {
            int[] rgb;
            try
            {
                // Reads a comma-separated RGB setting; for example, "200,100,50" gives {200, 100,
                // 50}. A missing key, fewer than three parts or non-numeric text throws inside the
                // try and gives grey {135, 135, 135}. Values within Int16 range but outside 0–255
                // are kept here and are rejected later by Color.FromArgb.
                string[] sHeaderColour = ConfigurationManager.AppSettings["PlugInHeaderColour"].Split(",".ToCharArray());
                rgb = new int[3];

                for (int i = 0; i < rgb.Length; i++)
                {
                    rgb[i] = Convert.ToInt16(sHeaderColour[i]);
                }
            }
            catch
            {
                rgb = new int[] { 135, 135, 135 };
            }

            return rgb;
        }

        public void fillPanel(Panel p, PaintEventArgs e)
        {
            // Meant to be called from a panel's Paint handler with that handler's event args. It
            // reads the configured colour on every paint and fills the whole panel with a vertical
            // gradient from white at the top to that colour at the bottom.
            int[] rgb = getHeaderColour();
            Graphics g = e.Graphics;
            Rectangle rectFill = new Rectangle(0, 0, p.Width, p.Height);

            using (LinearGradientBrush brFill = new LinearGradientBrush(rectFill, Color.White, Color.FromArgb(rgb[0], rgb[1], rgb[2]), LinearGradientMode.Vertical))
            {
                g.FillRectangle(brFill, rectFill);
                g.FillRectangle(brFill, 0, 0, p.Width, p.Height);
            }
        }


        #region FEED BACK EVENT HANDLERS
        protected virtual void FeedbackEventHandler(FeedbackEventArgs e)
        {
            if (e.FeedbackEventData is FeedbackEventDataMsg)
            {
                FeedbackEventDataMsg data = e.FeedbackEventData as FeedbackEventDataMsg;
                FeedbackEventDataMsgType dataMsgType = data.MsgType;

                // Handles the ignition-cycle prompt on the calling thread. Two modal message boxes
                // and the wait between them block that thread until the user confirms both steps.
                if (dataMsgType == FeedbackEventDataMsgType.OK__IGNITION_OFF_ON)
                {
                    MessageBox.Show("Turn ignition OFF (then press OK)", "Ignition OFF", MessageBoxButtons.OK);

                    // Waits in whole one-second sleeps. For example, a Timeout of 3000 gives three
                    // sleeps, and a Timeout under 1000 gives no wait.
                    for (int i = 0; i < (data.Timeout / 1000); i++)
                    {
                        Thread.Sleep(1000);
                    }

                    MessageBox.Show("Turn ignition ON (then press OK)", "Ignition ON", MessageBoxButtons.OK);

                    // Cleared only after the user has confirmed ignition ON, which marks the
                    // prompt as completed.
                    data.Fail = false;
                }

            }
            else if (e.FeedbackEventData is FeedbackEventDataStatus)
            {
                FeedbackEventDataStatus data = e.FeedbackEventData as FeedbackEventDataStatus;
            }
        }

        #endregion
    }
}
