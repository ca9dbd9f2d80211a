/*
 * Drives the configuration form. At construction it collects the serial port names, gives each one
 * a display name from WMI where it can, and creates one helper object per device type with the
 * form as owner. On load it shows the vendor logo and translates its labels. It then adds a tab
 * for each available device; any unavailable device is forced to not in use and saved at once. UI
 * events are forwarded to the matching device object, and Save writes every available device's
 * settings in order while the Save and Exit buttons are locked. The "autosave" and "exit"
 * command-line arguments let the form save and close without user input.
 */
namespace ConfigurationUtility
{

    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO.Ports;
    using System.Management;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using ConfigurationUtility.Properties;

    using Microsoft.Win32;

    #endregion

    /// <summary>
    /// Summary description for ConfigUtilityMainForm.
    /// </summary>
    public partial class ConfigUtilityMainForm : Form
    {
        /// <summary>
        /// Event used for translation of the form text when the language is changed. 
        /// </summary>
        public event LanguageChangedDelegate LanguageChangedEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigUtilityMainForm" /> class.
        /// </summary>
        public ConfigUtilityMainForm()
        {
            // InitializeComponent must run first, because the column width lines below read list
            // views that it creates.
            InitializeComponent();

            // These are the raw port names from the system. The steps below rename them (on Mono),
            // trim them and sort them, and only then derive the display names, so _portNames is
            // built from the final sorted _ports.
            this._ports = new List<string>(SerialPort.GetPortNames());
            // Mono lists serial devices by path (/dev/ttyS0); they are numbered as COM ports from 1.
            if (Type.GetType("Mono.Runtime") != null) for (var i = 0; i < this._ports.Count; i++) this._ports[i] = "COM" + (i + 1);
            // On Mono the generated "COMn" names end in a digit, so this step leaves them
            // unchanged.
            this._ports = this.TrimC0MPortList(this._ports);
            // Sorting by numeric value puts COM2 before COM10, which a plain string sort would
            // reverse.
            this._ports.Sort(this.CompareComportsByNumber);
            // _portNames gets one entry per _ports entry in the same order, so index i in either
            // list refers to the same port. MakeGenericPortList reads _ports directly, so this
            // call must follow the assignments above.
            this._portNames = this.MakePortNamesList(this._ports);

            // Each device object is given the form. GetPortNames and GetCOMPorts are public, and
            // the port lists are already filled before any of these objects is created.
            this._cbt = new Cbt(this);
            this._cbtRemote = new CbtRemote(this);
            this._cdss6 = new Cdss6(this);
            this._cdss4 = new Cdss4(this);
            this._cdss1 = new Cdss1(this);
            this._cdss10 = new Cdss10(this);
            this._d680 = new D680(this);
            this._dx211_11 = new Dx211_11(this);
            this._dx260 = new Dx260(this);
            this._dx211_13 = new Dx211_13(this);
            this._smartcard = new Smartcard(this);
            this._gas297 = new Gas297(this);
            this._eobd = new EOBD(this);
            // The EOBD object reports a saved pass-through through this event, and the handler
            // clears the EOBD Bluetooth combo via SetPassthruSavedViewState.
            this._eobd.PassthruSavedEvent += this.EobdPassthruSavedEvent;
            this._language = new Language(this);
            this._pucLink = new PUCLink(this);
            this._ixlaren = new Ixlaren(this);
            this._hla = new Hla(this);

            // Subscribing here means languageCombo_SelectionChangeCommitted relabels the Save
            // button, the Exit button and the title after each language change.
            this.LanguageChangedEvent += this.TranslateFormText;

            // Makes the single column 25 pixels narrower than its list view, for each of the six
            // Bluetooth device lists.
            this.listViewCDSS6.Columns[0].Width = this.listViewCDSS6.Width - 25;
            this.listViewCDSS4.Columns[0].Width = this.listViewCDSS4.Width - 25;
            this.listViewCDSS10.Columns[0].Width = this.listViewCDSS10.Width - 25;
            this.listViewDX21111.Columns[0].Width = this.listViewDX21111.Width - 25;
            this.listViewDX21113.Columns[0].Width = this.listViewDX21113.Width - 25;
            this.listViewDX260.Columns[0].Width = this.listViewDX260.Width - 25;
        }

        /// <summary>
        /// Initialise all the tabs
        /// </summary>
        private void InitialseTabs()
        {
            // Read once and passed to every Hide...Tab check, so all vendor checks see the same
            // lower-case, trimmed name.
            var vendorName = this.GetVendorName();

            // Each device follows the same pattern. If it is available, and not hidden for this
            // vendor, its tab is added and initialised. Otherwise its Not in use radio is checked,
            // ConnectionChanged applies that choice, and SaveSettings writes it immediately, so
            // the unused state is stored even if the user never presses Save.
            if (this._cdss6.IsAvailable())
            {
                this.tabControl1.Controls.Add(this.Cdss6Tab);
                this._cdss6.InitialiseTab();
            }
            else
            {
                this.Cdss6NotInUseRadio.Checked = true;
                this._cdss6.ConnectionChanged();
                // Saving here does not depend on the Save button, so merely opening the form can
                // change stored settings for unavailable devices.
                this._cdss6.SaveSettings();
            }

            // A device that is installed but hidden for this vendor also takes the else path, so
            // its stored setting is overwritten with not in use.
            if (this._cdss4.IsAvailable() && (!this.HideCDSS4Tab(vendorName)))
            {
                this.tabControl1.Controls.Add(this.Cdss4Tab);
                this._cdss4.InitialiseTab();
            }
            else
            {
                this.Cdss4NotInUseRadio.Checked = true;
                this._cdss4.ConnectionChanged();
                this._cdss4.SaveSettings();
            }

            if (this._cdss10.IsAvailable() && (!this.HideCDSS10Tab(vendorName)))
            {
                this.tabControl1.Controls.Add(this.Cdss10Tab);
                this._cdss10.InitialiseTab();
            }
            else
            {
                this.Cdss10NotInUseRadio.Checked = true;
                this._cdss10.ConnectionChanged();
                this._cdss10.SaveSettings();
            }

            if (this._cbt.IsAvailable())
            {
                // Tabs appear in the order they are added here, which differs from the order
                // SaveSettingsAsync saves in.
                this.tabControl1.Controls.Add(this.CbtTab);
                this._cbt.InitialiseTab();
            }
            else
            {
                this.CbtNotInUseRadio.Checked = true;
                this._cbt.ConnectionChanged();
                this._cbt.SaveSettings();
            }

            if (this._hla.IsAvailable())
            {
                this.tabControl1.Controls.Add(this.HlaTab);
                this._hla.InitialiseTab();
            }
            else
            {
                this.HlaNotInUseRadio.Checked = true;
                this._hla.ConnectionChanged();
                this._hla.SaveSettings();
            }

            if (this._cbtRemote.IsAvailable())
            {
                this.tabControl1.Controls.Add(this.CbtRemoteTab);
                this._cbtRemote.InitialiseTab();
            }
            else
            {
                this.CbtRemoteNotInUseRadio.Checked = true;
                this._cbtRemote.ConnectionChanged();
                this._cbtRemote.SaveSettings();
            }

            // PUCLink and IXLAREN never both get a tab. With only one available, that one gets its
            // tab and the other is left unchanged. With neither, both are forced to not in use.
            // With both, neither tab is shown and neither setting is touched.
            if (!this._ixlaren.IsAvailable())
            {
                if (this._pucLink.IsAvailable())
                {
                    this.tabControl1.Controls.Add(this.PUCLinkTab);
                    this._pucLink.InitialiseTab();
                }
                else
                {
                    this.PUCLinkNotInUseRadio.Checked = true;
                    this._pucLink.ConnectionChanged();

                    this._pucLink.SaveSettings();
                }
            }

            // Runs only when PUCLink is absent, so a PUCLink installation never shows a IXLAREN tab
            // and never overwrites the IXLAREN setting.
            if (!this._pucLink.IsAvailable())
            {
                if (this._ixlaren.IsAvailable())
                {
                    this.tabControl1.Controls.Add(this.IxlarenTab);
                    this._ixlaren.InitialiseTab();
                }
                else
                {
                    this.IxlarenNotInUseRadio.Checked = true;
                    this._ixlaren.ConnectionChanged();

                    this._ixlaren.SaveSettings();
                }
            }

            if ((this._cdss1.IsAvailable()) && (!this.HideCDSS1Tab(vendorName)))
            {
                this.tabControl1.Controls.Add(this.Cdss1Tab);
                this._cdss1.InitialiseTab();
            }
            else
            {
                this.Cdss1NotInUseRadio.Checked = true;
                this._cdss1.ConnectionChanged();
                this._cdss1.SaveSettings();
            }

            if (this._d680.IsAvailable())
            {
                this.tabControl1.Controls.Add(this.D680Tab);
                this._d680.InitialiseTab();
            }
            else
            {
                this.D680NotInUseRadio.Checked = true;
                this._d680.ConnectionChanged();
                this._d680.SaveSettings();
            }

            if (this._dx211_11.IsAvailable())
            {
                this.tabControl1.Controls.Add(this.Dx211_11Tab);
                this._dx211_11.InitialiseTab();
            }
            else
            {
                this.Dx211_11NotInUseRadio.Checked = true;
                this._dx211_11.ConnectionChanged();
                this._dx211_11.SaveSettings();
            }

            if (this._dx260.IsAvailable())
            {
                this.tabControl1.Controls.Add(this.Dx260Tab);
                this._dx260.InitialiseTab();
            }
            else
            {
                this.Dx260NotInUseRadio.Checked = true;
                this._dx260.ConnectionChanged();
                this._dx260.SaveSettings();
            }

            if ((this._dx211_13.IsAvailable()) && (!this.HideDx21113Tab(vendorName)))
            {
                this.tabControl1.Controls.Add(this.Dx211_13Tab);
                this._dx211_13.InitialiseTab();
            }
            else
            {
                this.Dx211_13NotInUseRadio.Checked = true;
                this._dx211_13.ConnectionChanged();
                this._dx211_13.SaveSettings();
            }

            if ((this._smartcard.IsAvailable()) && (!this.HideSmartCardTab(vendorName)))
            {
                this.tabControl1.Controls.Add(this.SmartcardTab);
                this._smartcard.InitialiseTab();
            }
            else
            {
                this.SmartcardNotInUseRadio.Checked = true;
                this._smartcard.ConnectionChanged();
                this._smartcard.SaveSettings();
            }

            if ((this._gas297.IsAvailable()) && (!this.HideLegacy297Tab(vendorName)))
            {
                this.tabControl1.Controls.Add(this.Gas297Tab);
                this._gas297.InitialiseTab();
            }
            else
            {
                this.Gas297NotInUseRadio.Checked = true;
                this._gas297.ConnectionChanged();
                this._gas297.SaveSettings();
            }

            // EOBD uses SindriPassthruConnectionChanged in place of ConnectionChanged, matching
            // the EOBDConnectionChanged handler.
            if (this._eobd.IsAvailable())
            {
                this.tabControl1.Controls.Add(this.EOBDTab);
                this._eobd.InitialiseTab();
            }
            else
            {
                this.EOBDNotInUseRadio.Checked = true;
                this._eobd.SindriPassthruConnectionChanged();
                this._eobd.SaveSettings();
            }

            // Language has no not-in-use radio. When it is unavailable its tab is simply left out
            // and nothing is saved for it.
            if (this._language.IsAvailable())
            {
                this.tabControl1.Controls.Add(this.languageTab);
                this._language.InitialiseTab();
            }
        }

        /// <summary>
        /// Gets the name of the vendor.
        /// </summary>
        /// <returns>The vendor name in lower case, or an empty string.</returns>
        private string GetVendorName()
        {
            // Reads from HKEY_LOCAL_MACHINE. A missing key yields an empty name.
            var platformKey = Registry.LocalMachine.OpenSubKey("Software\\Elbenor\\Platform");
            
            if (platformKey == null)
            {
                return string.Empty;
            }

            // A missing VendorName value also yields an empty name, because of the default passed
            // to GetValue.
            var vendorName = platformKey.GetValue("VendorName", string.Empty).ToString();
            // The key is closed only on this path. When the key is missing there is nothing to
            // close.
            platformKey.Close();

            // Callers compare against lower-case, trimmed names, e.g. " Elbenor " becomes
            // "elbenor".
            return vendorName.ToLower().Trim();
        }

        /// <summary>
        /// Set the company logo, default is the elbenor logo
        /// </summary>
        private void SetLogoPicture()
        {
            // Choose vendor specific image
            var showImage = true;

            // Each branch calls GetVendorName again, so the registry is read once per comparison
            // until one matches. An empty name, from a missing key or value, falls into this first
            // branch and shows the Elbenor logo.
            if ((this.GetVendorName().ToLower() == "elbenor") || (this.GetVendorName() == string.Empty))
            {
                this.pictureBox1.Image = Resources.ElbenorLogoTransparentBackground;
            } 
            else if (this.GetVendorName().ToLower() == "evritra")
            {
                this.pictureBox1.Image = Resources.EvritraLogoTransparentBackground;
            }
            else if (this.GetVendorName().ToLower() == "alrilin")
            {
                this.pictureBox1.Image = Resources.AlrilinLogoTransparentBackground;
            } 
            else if (this.GetVendorName().ToLower() == "att")
            {
                this.pictureBox1.Image = Resources.ATTLogoTransparentBackground;
            } 
            else if (this.GetVendorName().ToLower() == "autoparts")
            {
                this.pictureBox1.Image = Resources.AutopartsLogoTransparentBackground;
            }
            else if (this.GetVendorName().ToLower() == "quarirex")
            {
                this.pictureBox1.Image = Resources.QuarirexLogoTransparentBackground;
            }
            else if (this.GetVendorName().ToLower() == "continental")
            {
                this.pictureBox1.Image = Resources.ContinentalLogoBlack500;
            }
            else if (this.GetVendorName().ToLower() == "brinetra")
            {
                this.pictureBox1.Image = Resources.BrinetraLogoTransparentBackground;
            }
            else if (this.GetVendorName().ToLower() == "symeria")
            {
                this.pictureBox1.Image = Resources.SymeriaRetroHorizontalSoftware333px;
            }
            else
            {
                // A vendor name not in this list hides the picture box.
                showImage = false;
            }
            
            this.pictureBox1.Visible = showImage;
        }

        /// <summary>
        /// Returns the form's own list, so a caller that changes it changes the names every other
        /// caller sees. Entries line up by index with GetCOMPorts.
        /// </summary>
        public List<string> GetPortNames()
        {
            return this._portNames;
        }

        /// <summary>
        /// Holds the trimmed, numerically sorted port identifiers, such as "COM3".
        /// </summary>
        public List<string> GetCOMPorts()
        {
            return this._ports;
        }

        /// <summary>
        /// Drops one trailing non-digit character from each name, so "COM4x" becomes "COM4"; a name
        /// ending in a digit is kept as it is. Only one character is removed, so "COM4xy" becomes
        /// "COM4x". The count and order of entries are preserved.
        /// </summary>
        public List<string> TrimC0MPortList(List<string> ports)
        {
            var ports1 = new List<string>();

            foreach (var portitem in ports)
            {
                if (!char.IsDigit(portitem[portitem.Length - 1]))
                {
                    // Remove last character
                    ports1.Add(portitem.Remove(portitem.Length - 1));
                }
                else
                {
                    ports1.Add(portitem);
                }
            }

            return ports1;
        }

        /// <summary>
        /// Make a port list that makes no sense, but at least the program won't crash on the older OSes that can't display the friendly COM port names.
        /// </summary>
        /// <returns>List of fake COM ports</returns>
        private List<string> MakeGenericPortList()
        {
            // Labels are numbered 1 to Count by position and do not reflect the actual port
            // numbers. With ports COM3 and COM7 this gives "Communications Port (COM1)" and
            // "Communications Port (COM2)".
            var outlist = new List<string>();

            // Reads _ports rather than a parameter, so _ports must already be assigned when this
            // runs.
            for (var i = 1; i <= this._ports.Count; i++)
            {
                outlist.Add("Communications Port (COM" + i.ToString() + ")");
            }

            return outlist;
        }

        private List<string> MakePortNamesList(List<string> ports)
        {
            var friendlyPorts = new List<string>();
            var portNames = new List<string>();

            // On Windows versions below 5.1, or under Mono, the WMI queries are skipped and
            // generic labels are returned instead.
            if (Environment.OSVersion.Version < new Version(5, 1) || Type.GetType("Mono.Runtime") != null) // Mono has no WMI
            {
                portNames = this.MakeGenericPortList();
                return portNames;
            }

            // get added devices
            var management = new ManagementObjectSearcher("SELECT * FROM Win32_SerialPort");
            // Win32_SerialPort entries take the form "COM3 - description". A COMException from
            // this query is shown in a message box, and the Plug and Play query below still runs.
            try
            {
                foreach (var o in management.Get())
                {
                    var managementObject = (ManagementBaseObject)o;
                    var descrip = managementObject.Properties["Description"].Value?.ToString();
                    var devid = managementObject.Properties["DeviceID"].Value?.ToString();
                    // Devices with no description or no ID are skipped.
                    if (descrip != null && devid != null)
                    {
                        friendlyPorts.Add(devid + " - " + descrip);
                    }
                }
            }
            catch (COMException e)
            {
                MessageBox.Show(string.Format("Message...{0} Inner exception...{1}", e.Message, e.InnerException));
            }

            // get existing devices
            management = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");

            // Exceptions from this second query are not caught here and propagate to the caller,
            // which is the constructor.
            foreach (var managementObject in management.Get())
            {
                var name = managementObject.Properties["Name"].Value?.ToString();

                // Plug and Play names carry the port in parentheses. Trace "USB Serial Port
                // (COM5)": idx is 16 and endidx is 21. Substring(17, 4) gives "COM5", and
                // Remove(16, 6) leaves "USB Serial Port " with its trailing space, so the entry
                // becomes "COM5 - USB Serial Port ".
                if (name != null && name.ToLowerInvariant().Contains("(com"))
                {
                    var idx = name.ToLowerInvariant().IndexOf("(com");
                    var endidx = name.ToLowerInvariant().IndexOf(')', idx);
                    // The "(com" check above guarantees idx is found, so this check matters only
                    // when no closing parenthesis follows.
                    if (idx >= 0 && endidx >= 0)
                    {
                        friendlyPorts.Add(name.Substring(idx + 1, endidx - idx - 1) + " - " + name.Remove(idx, endidx - idx + 1));
                    }
                }
            }

            // Every port gets exactly one name: the first friendly entry that matches it, or else
            // the bare port id. Win32_SerialPort entries were added first, so they win over Plug
            // and Play entries for the same port.
            foreach (var port in ports)
            {
                portNames.Add(this.GetPortname(friendlyPorts, port));
            }

            return portNames;
        }

        // compare 2 com-ports
        private int CompareComportsByNumber(string scom1, string scom2)
        {
            // Concatenates every digit in each name and compares the resulting numbers. "COM2"
            // against "COM10" compares 2 with 10 and returns -1. Digits anywhere in the string
            // count, so "COM1a2" reads as 12.
            var number1 = new StringBuilder();
            var number2 = new StringBuilder();
            int com1;
            int com2;

            foreach (var c in scom1)
            {
                if (char.IsDigit(c))
                {
                    number1.Append(c);
                }
            }

            foreach (var c in scom2)
            {
                if (char.IsDigit(c))
                {
                    number2.Append(c);
                }
            }

            com1 = int.Parse(number1.ToString());
            com2 = int.Parse(number2.ToString());

            if (com1 == com2)
            {
                return 0;
            }

            if (com1 <= com2)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Both sides are lower-cased, so matching ignores case.
        /// </summary>
        private string GetPortname(List<string> namesList, string port)
        {
            // The trailing space keeps "com3" from matching a "COM31 - ..." entry, because
            // friendly entries always put " - " right after the port id. Both list-building paths
            // write that separator.
            var mask = port.ToLower() + " ";

            foreach (var entry in namesList)
            {
                if (entry.ToLower().Contains(mask))
                {
                    return entry;
                }
            }

            // With no match, the raw port id, for example "COM3", is used as its display name.
            return port;
        }

        /// <summary>
        /// Returns true if the DMM tab needs to be hidden, otherwise false.
        /// </summary>
        /// <param name="vendor">Name of vendor.</param>
        /// <returns>True if to be hidden, else false.</returns>
        private bool HideDMMTab(string vendor)
        {
            // Each Hide...Tab helper only forwards the vendor name to the matching VendorSpecific
            // check. The callers in InitialseTabs pass the lower-case, trimmed name from
            // GetVendorName.
            return VendorSpecific.Instance.HideDmmTab(vendor);
        }

        /// <summary>
        /// Returns true if legacy cdss4 needs to be hidden, otherwise false
        /// </summary>
        /// <param name="vendor">The vendor.</param>
        /// <returns>True if it should be hidden else false</returns>
        private bool HideCDSS4Tab(string vendor)
        {
            return VendorSpecific.Instance.HideCdds4Tab(vendor);
        }

        /// <summary>
        /// Returns true if HLA needs to be hidden, otherwise false.
        /// </summary>
        /// <param name="vendor">The vendor.</param>
        /// <returns>True if it should be hidden else false</returns>
        private bool HideHlaTab(string vendor)
        {
            return VendorSpecific.Instance.HideHlaTab(vendor);
        }

        /// <summary>
        /// Returns true if legacy cdss1 needs to be hidden, otherwise false
        /// </summary>
        /// <param name="vendor">The vendor.</param>
        /// <returns>True if it should be hidden else false</returns>
        private bool HideCDSS1Tab(string vendor)
        {
            return VendorSpecific.Instance.HideCdds1Tab(vendor);
        }

        /// <summary>
        /// Returns true if legacy cdss10 needs to be hidden, otherwise false
        /// </summary>
        /// <param name="vendor">The vendor.</param>
        /// <returns>True if it should be hidden else false</returns>
        private bool HideCDSS10Tab(string vendor)
        {
            return VendorSpecific.Instance.HideCdds10Tab(vendor);
        }

        /// <summary>
        /// Returns true if legacy DX21113 needs to be hidden, otherwise false
        /// </summary>
        /// <param name="vendor">The vendor.</param>
        /// <returns>True if it should be hidden else false</returns>
        private bool HideDx21113Tab(string vendor)
        {
            return VendorSpecific.Instance.Hidedx21113Tab(vendor);
        }

        /// <summary>
        /// Returns true if smart card tab needs to be hidden, otherwise false
        /// </summary>
        /// <param name="vendor">The vendor.</param>
        /// <returns>True if it should be hidden else false</returns>
        private bool HideSmartCardTab(string vendor)
        {
            return VendorSpecific.Instance.HideSmartCardTab(vendor);
        }

        /// <summary>
        /// Returns true if 297 tab needs to be hidden, otherwise false
        /// </summary>
        /// <param name="vendor">The vendor.</param>
        /// <returns>True if it should be hidden else false</returns>
        private bool HideLegacy297Tab(string vendor)
        {
            return VendorSpecific.Instance.HideLegacy297Tab(vendor);
        }

        /// <summary>
        /// Translates the text of the form where required.
        /// </summary>
        private void TranslateFormText()
        {
            // Each label is looked up by key in LanguageManager's current language, so a change
            // takes effect only after CurrentLanguage is set. This runs at load and on every
            // LanguageChangedEvent.
            this.MainformSave.Text = LanguageManager.Instance.Translator("save");
            this.MainformExit.Text = LanguageManager.Instance.Translator("exit");
            this.PlatformConfiguratorLabel.Text = LanguageManager.Instance.Translator("platform configurator");            
        }

        private async Task SaveSettings()
        {
            // The wait cursor, the saving label and the disabled Save and Exit buttons prevent a
            // second save or an exit while a save is under way. The finally block restores them
            // even when a save throws.
            this.Cursor = Cursors.WaitCursor;
            this.lblSaving.Text = LanguageManager.Instance.Translator("saving please wait");
            this.lblSaving.Visible = true;
            this.MainformSave.Enabled = false;
            this.MainformExit.Enabled = false;

            try
            {
                await this.SaveSettingsAsync();
            }
            catch (Exception ex)
            {
                // An exception from a device save is reported by its message only. Devices after
                // the failing one are not saved in this run, because SaveSettingsAsync saves them
                // one after another.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.lblSaving.Visible = false;
                this.MainformSave.Enabled = true;
                this.MainformExit.Enabled = true;
                this.Cursor = Cursors.Default;
            }

            // This flag is set by an "exit" argument that follows "autosave". The exit happens
            // after the save finishes, whether it succeeded or failed.
            if (this._exitRequested)
            {
                Application.Exit();
            }
        }

        private async Task SaveSettingsAsync()
        {
            // The one-second delay starts before the saves and is awaited after them, so the
            // saving message stays visible for at least about a second; saves that take longer add
            // no further wait. The saves run synchronously on the calling thread, since nothing is
            // awaited until the end.
            var task = Task.Delay(1000);

            // Only available devices are saved here. Unavailable ones were already written as not
            // in use by InitialseTabs.
            if (this._cdss6.IsAvailable())
            {
                this._cdss6.SaveSettings();
            }

            if (this._cdss4.IsAvailable())
            {
                this._cdss4.SaveSettings();
            }

            if (this._cdss1.IsAvailable())
            {
                this._cdss1.SaveSettings();
            }

            if (this._cdss10.IsAvailable())
            {
                this._cdss10.SaveSettings();
            }

            if (this._cbt.IsAvailable())
            {
                this._cbt.SaveSettings();
            }

            if (this._cbtRemote.IsAvailable())
            {
                this._cbtRemote.SaveSettings();
            }

            // PUCLink and IXLAREN are each saved whenever they are available, independent of which
            // of their tabs InitialseTabs showed.
            if (this._pucLink.IsAvailable())
            {
                this._pucLink.SaveSettings();
            }

            if (this._d680.IsAvailable())
            {
                this._d680.SaveSettings();
            }

            if (this._dx211_11.IsAvailable())
            {
                this._dx211_11.SaveSettings();
            }

            if (this._dx260.IsAvailable())
            {
                this._dx260.SaveSettings();
            }

            if (this._hla.IsAvailable())
            {
                this._hla.SaveSettings();
            }

            if (this._dx211_13.IsAvailable())
            {
                this._dx211_13.SaveSettings();
            }

            if (this._smartcard.IsAvailable())
            {
                this._smartcard.SaveSettings();
            }

            if (this._gas297.IsAvailable())
            {
                this._gas297.SaveSettings();
            }

            if (this._eobd.IsAvailable())
            {
                this._eobd.SaveSettings();
            }

            if (this._ixlaren.IsAvailable())
            {
                this._ixlaren.SaveSettings();
            }

            // Handle language settings
            if ( this._language.IsAvailable() )
            {
                // Language is saved here and NOT within the Language.cs class
                this._language.SaveSettings(this.languageCombo.Text);
            }

            await task;
        }

        private void MainformExit_Click(object sender, EventArgs e)
        {
            // Exits without saving any pending changes.
            Application.Exit();
        }

        private void ConfigUtilityMainForm_Load(object sender, EventArgs e)
        {
            this.SetLogoPicture();

            this.VersionString.Text = "V" + Assembly.GetExecutingAssembly().GetName().Version;

            // Set text where appropriate
            this.TranslateFormText();

            // Create the tabs and main form
            this.tabControl1.Controls.Clear();
            // Clearing the tab control first removes every designer tab, so only the tabs that
            // InitialseTabs adds for available devices remain.
            this.InitialseTabs();
            
            // The first argument is the program path, and the rest are matched without regard to
            // case. With "autosave exit" the form saves and then closes; an "exit" with no earlier
            // "autosave" closes at once without saving.
            var arguments = Environment.GetCommandLineArgs();
            var autosave = false;
            foreach (var arg in arguments)
            {
                if (arg.ToLower() == "autosave")
                {
                    autosave = true;
                    // The task is discarded so Load can return while the save runs. Errors from
                    // the save are caught inside SaveSettings.
                    _ = this.SaveSettings();
                }
                else if (arg.ToLower() == "exit")
                {
                    if (autosave)
                    {
                        this._exitRequested = true;
                    }
                    else
                    {
                        Application.Exit();
                    }
                }
            }
        }

        /// <summary>
        /// Only the CDSS6, CDSS4, DX260, CDSS10, DX211_11 and DX211_13 tabs get a TabSelected call;
        /// selecting any other tab does nothing here. Tab names are lower-cased first, so
        /// "Cdss6Tab" matches "cdss6tab".
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedTab can be null when no tab is selected.
            if (this.tabControl1.SelectedTab != null)
            {
                if (string.CompareOrdinal(this.tabControl1.SelectedTab.Name.ToLower(), "cdss6tab") == 0)
                {
                    this._cdss6.TabSelected();
                }

                if (string.CompareOrdinal(this.tabControl1.SelectedTab.Name.ToLower(), "cdss4tab") == 0)
                {
                    this._cdss4.TabSelected();
                }

                if (string.CompareOrdinal(this.tabControl1.SelectedTab.Name.ToLower(), "dx260tab") == 0)
                {
                    this._dx260.TabSelected();
                }

                if (string.CompareOrdinal(this.tabControl1.SelectedTab.Name.ToLower(), "cdss10tab") == 0)
                {
                    this._cdss10.TabSelected();
                }

                if (string.CompareOrdinal(this.tabControl1.SelectedTab.Name.ToLower(), "dx211_11tab") == 0)
                {
                    this._dx211_11.TabSelected();
                }

                if (string.CompareOrdinal(this.tabControl1.SelectedTab.Name.ToLower(), "dx211_13tab") == 0)
                {
                    this._dx211_13.TabSelected();
                }
            }
        }

        private void MainformSave_Click(object sender, EventArgs e)
        {
            // Started without awaiting so the click returns at once. SaveSettings manages its own
            // errors and button states.
            _ = this.SaveSettings();
        }

        /// <summary>
        /// The handlers from here down forward each control event to the device object that owns
        /// that tab. The Leave handlers apply a port or Bluetooth address only when focus moves off
        /// the control.
        /// </summary>
        private void Cdss6ConnectionChanged(object sender, EventArgs e)
        {
            this._cdss6.ConnectionChanged();
        }

        private void Cdss6BluetoothAddress_Leave(object sender, EventArgs e)
        {
            this._cdss6.BluetoothChanged();
        }

        private void Cdss6Portcombo_Leave(object sender, EventArgs e)
        {
            _cdss6.PortChanged();
        }

        private void Cdss4ConnectionChanged(object sender, EventArgs e)
        {
            this._cdss4.ConnectionChanged();
        }

        private void Cdss4BluetoothAddress_Leave(object sender, EventArgs e)
        {
            this._cdss4.BluetoothChanged();
        }

        private void Cdss4Portcombo_Leave(object sender, EventArgs e)
        {
            this._cdss4.PortChanged();
        }

        private void Cdss10ConnectionChanged(object sender, EventArgs e)
        {
            this._cdss10.ConnectionChanged();
        }

        private void Cdss10BluetoothAddress_Leave(object sender, EventArgs e)
        {
            this._cdss10.BluetoothChanged();
        }

        private void Cdss10Portcombo_Leave(object sender, EventArgs e)
        {
            this._cdss10.PortChanged();
        }

        private void CbtConnectionChanged(object sender, EventArgs e)
        {
            this._cbt.ConnectionChanged();
        }

        private void CbtBluetoothAddress_Leave(object sender, EventArgs e)
        {
            this._cbt.BluetoothChanged();
        }

        private void CbtPortcombo_Leave(object sender, EventArgs e)
        {
            this._cbt.PortChanged();
        }

        private void HlaConnectionChanged(object sender, EventArgs e)
        {
            this._hla.ConnectionChanged();
        }

        private void HlaPortcombo_Leave(object sender, EventArgs e)
        {
            this._hla.PortChanged();
        }

        private void CbtRemotePortCombo_Leave(object sender, EventArgs e)
        {
            this._cbtRemote.PortChanged();
        }

        private void CbtRemoteConnectionChanged(object sender, EventArgs e)
        {
            this._cbtRemote.ConnectionChanged();
        }

        private void CbtRemoteBluetoothAddress_Leave(object sender, EventArgs e)
        {
            this._cbtRemote.BluetoothChanged();
        }

        private void PUCLinkConnectionChanged(object sender, EventArgs e)
        {
            this._pucLink.ConnectionChanged();
        }

        private void IXLARENConnectionChanged(object sender, EventArgs e)
        {
            this._ixlaren.ConnectionChanged();
        }

        private void IXLARENBrowseToPropertyFile(object sender, EventArgs e)
        {
            // The IXLAREN directory changes only when the dialog returns OK. Cancel leaves the
            // current setting.
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                var ixlarenPath = this.folderBrowserDialog1.SelectedPath;
                this._ixlaren.SetIXLARENPropertiesDirectory(ixlarenPath);
            }
        }

        private void Cdss1ConnectionChanged(object sender, EventArgs e)
        {
            this._cdss1.ConnectionChanged();
        }

        private void Dx211_14Portcombo_Leave(object sender, EventArgs e)
        {
            // This port combo handler forwards to the CDSS1 device object.
            this._cdss1.PortChanged();
        }

        private void D680ConnectionChanged(object sender, EventArgs e)
        {
            this._d680.ConnectionChanged();
        }

        private void D680Portcombo_Leave(object sender, EventArgs e)
        {
            this._d680.PortChanged();
        }

        private void D680BluetoothAddress_Leave(object sender, EventArgs e)
        {
            this._d680.BluetoothChanged();
        }

        private void Dx211_11ConnectionChanged(object sender, EventArgs e)
        {
            this._dx211_11.ConnectionChanged();
        }

        private void Dx211_11BluetoothAddress_Leave(object sender, EventArgs e)
        {
            this._dx211_11.BluetoothChanged();
        }

        private void Dx211_11Portcombo_Leave(object sender, EventArgs e)
        {
            this._dx211_11.PortChanged();
        }

        private void Dx260ConnectionChanged(object sender, EventArgs e)
        {
            this._dx260.ConnectionChanged();
        }

        private void Dx260BluetoothAddress_Leave(object sender, EventArgs e)
        {
            this._dx260.BluetoothChanged();
        }

        private void Dx260Portcombo_Leave(object sender, EventArgs e)
        {
            this._dx260.PortChanged();
        }

        private void Dx211_13ConnectionChanged(object sender, EventArgs e)
        {
            this._dx211_13.ConnectionChanged();
        }

        private void Dx211_13BluetoothAddress_Leave(object sender, EventArgs e)
        {
            this._dx211_13.BluetoothChanged();
        }

        private void Gas297ConnectionChanged(object sender, EventArgs e)
        {
            this._gas297.ConnectionChanged();
        }

        private void Gas297Portcombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The Gas297 and smart card port combos apply a change on each selection rather than
            // on Leave.
            this._gas297.PortChanged();
        }

        private void SmartcardConnectionChanged(object sender, EventArgs e)
        {
            this._smartcard.ConnectionChanged();
        }

        private void SmartcardPortcombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._smartcard.PortChanged();
        }

        private void EOBDConnectionChanged(object sender, EventArgs e)
        {
            // EOBD connection changes go through the pass-through variant, as in InitialseTabs.
            this._eobd.SindriPassthruConnectionChanged();
        }

        private void PassthruNotInUseStateChanged(object sender, EventArgs e)
        {
            this._eobd.PassthruNotInUseStateChanged();
        }

        private void btnEOBPassThruConfigure_Click(object sender, EventArgs e)
        {
            this._eobd.LaunchConfigurationTool();
        }

        private void cmbEOBDPassThroughCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._eobd.SetSelectedPassThru();
        }

        private void EobdPassthruSavedEvent(object sender, EventArgs e)
        {
            // Raised through the EOBD object's PassthruSavedEvent, which the constructor
            // subscribes to.
            this.SetPassthruSavedViewState();
        }

        private void BluetoothAddress_KeyDown(
                                              object sender,
                                              KeyEventArgs e)
        {
            // Shared KeyDown handler for the Bluetooth address boxes. A key whose code is not 0-9
            // or A-F has its key press suppressed, so no character reaches the text box.
            if (!this.IsValidHexCharacter(e.KeyCode))
            {
                e.SuppressKeyPress = true;
            }
        }


        private void comboBoxEOBD_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same cast-and-forward as comboBoxEOBD_SelectedIndexChanged_1. When the DataSource
            // has been cleared, the selected item can be null, and that null is passed on.
            this._eobd.BluetoothChanged((VCIDeviceDetail)this.comboBoxEOBD.SelectedItem);
        }

        private bool IsValidHexCharacter(Keys key)
        {
            // Checks key codes, not characters. The top-row digits, the keypad digits and the
            // letters A to F are accepted, and letter case plays no part.
            if (key >= Keys.D0 && key <= Keys.D9)
            {
                return true;
            }

            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
            {
                return true;
            }

            if (key >= Keys.A && key <= Keys.F)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handle Language change events
        /// </summary>
        /// <param name="sender">Who sent the event</param>
        /// <param name="e">Event data</param>
        private void languageCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Maps the combo's English display text to a two-letter code, for example "German"
            // gives "de". "NoLanguage" falls back to "en", and text not listed leaves
            // languageLookup empty; that empty value is then assigned.
            var languageLookup = string.Empty;

            // Do a lookup of the translations 
            switch (this.languageCombo.Text)
            {
                case "English":
                    languageLookup = "en";
                    break;
                case "Spanish":
                    languageLookup = "es";
                    break;
                case "French":
                    languageLookup = "fr";
                    break;
                case "Finnish":
                    languageLookup = "fi";
                    break;
                case "German":
                    languageLookup = "de";
                    break;
                case "Dutch":
                    languageLookup = "nl";
                    break;
                case "Italian":
                    languageLookup = "it";
                    break;
                case "Slovenian":
                    languageLookup = "si";
                    break;
                case "NoLanguage": // No Language option selected - so use English
                    languageLookup = "en";
                    break;
            }

            // Set local variable for translation
            LanguageManager.Instance.CurrentLanguage = languageLookup;

            // If an event is being listened to - then trigger it
            if (this.LanguageChangedEvent != null)
            {
                // Subscribers run after CurrentLanguage is set, so TranslateFormText sees the new
                // language.
                this.LanguageChangedEvent();
            }
        }

        private void CbtRemoteHandsetReset_Click(object sender, EventArgs e)
        {
            // Forwards the reset button to the remote CBT device object.
            this._cbtRemote.ResetHandsetIdentifier();
        }

        #region Bluetooth List Items Events
        private void BluetoothItemlistView_ItemMouseHover(object sender, ListViewItemMouseHoverEventArgs e)
        {
            var itemView = (sender as ListView);
            if (itemView != null)
            {
                // Every item is reset to white before the hovered one turns light blue, so only
                // one item is highlighted at a time.
                for (var item = 0; item < itemView.Items.Count; item++)
                {
                    itemView.Items[item].BackColor = System.Drawing.Color.White;
                }
                e.Item.BackColor = System.Drawing.Color.LightBlue;
            }
        }

        private void BluetoothItemlistView_MouseLeave(object sender, EventArgs e)
        {
            // This handler and MouseEnter set the form's Cursor, not the list view's, so they
            // share it with the wait cursor used during saves and scans.
            Cursor = Cursors.Default;
        }

        private void BluetoothItemlistView_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }
        #endregion

        #region EOBD Bluetooth Device Scanning
        private void EOBDScanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this event on the thread that started the worker, here the
            // UI thread, so controls can be updated directly. Save and Exit are re-enabled,
            // undoing the lock set by the scan button.
            Cursor = Cursors.Default;
            MainformSave.Enabled = true;
            MainformExit.Enabled = true;
            lblEOBDBluetoothStatus.Text = string.Empty;
            var vciDeviceDetails = new List<VCIDeviceDetail>();
            // Proceeds only with no error and a non-empty list of string pairs. Each pair becomes
            // a VCIDeviceDetail, and only those whose IsValid is true are kept.
            if (e.Error == null && e.Result is List<KeyValuePair<string, string>> results && results.Count > 0)
            {
                for (var deviceId = 0; deviceId < results.Count; deviceId++)
                {
                    var result = new VCIDeviceDetail(results[deviceId]);
                    if (result.IsValid)
                    {
                        vciDeviceDetails.Add(result);
                    }
                }
                // With one valid device it is bound, selected by the binding and the status stays
                // blank. Two or more devices also prompt the user to choose.
                if (vciDeviceDetails.Count > 0)
                {
                    comboBoxEOBD.Enabled = true;
                    comboBoxEOBD.DataSource = vciDeviceDetails;
                    comboBoxEOBD.DisplayMember = "DisplayName";
                    if (vciDeviceDetails.Count > 1)
                    {
                        lblEOBDBluetoothStatus.Text = LanguageManager.Instance.Translator("selectionrequired");
                    }
                    return;
                }
            }
            // Reached on a worker error, a result of another type, an empty list, or when no
            // device is valid.
            lblEOBDBluetoothStatus.Text = LanguageManager.Instance.Translator("notfound");
        }

        private void EOBDBluetoothScanButton_MouseUp(object sender, MouseEventArgs e)
        {
            // DataSource is cleared before Items.Clear because WinForms does not allow editing the
            // Items of a data-bound combo box.
            comboBoxEOBD.DataSource = null;
            comboBoxEOBD.Items.Clear();

            var btWorker = new BackgroundWorker();
            btWorker.DoWork += BluetoothScanWorker_DoWork;
            btWorker.RunWorkerCompleted += EOBDScanWorker_RunWorkerCompleted;

            lblEOBDBluetoothStatus.Text = LanguageManager.Instance.Translator("detectingbluetoothunits");
            // Save and Exit stay disabled until EOBDScanWorker_RunWorkerCompleted re-enables them.
            MainformSave.Enabled = false;
            MainformExit.Enabled = false;
            Cursor = Cursors.WaitCursor;

            // The list becomes the worker argument of the shared BluetoothScanWorker_DoWork. The
            // CDSS6 scan passes a different list to the same method.
            btWorker.RunWorkerAsync(new List<string> { "sindri", "dadc" });
        }

        private void SetPassthruSavedViewState()
        {
            // Uses the same DataSource-first order as the scan button. The combo stays disabled
            // until a later scan finds a valid device.
            comboBoxEOBD.DataSource = null;
            comboBoxEOBD.Items.Clear();
            comboBoxEOBD.Enabled = false;
            lblEOBDBluetoothStatus.Text = String.Empty;
        }

        private void comboBoxEOBD_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // Same cast-and-forward as comboBoxEOBD_SelectedIndexChanged, so a null selection is
            // passed on as well.
            var deviceDetail = (VCIDeviceDetail) comboBoxEOBD.SelectedItem;
            _eobd.BluetoothChanged(deviceDetail);
        }

        #endregion

        #region CDSS6 Device Scanning

        private void btnCDSS6BTDeviceScan_MouseUp(object sender, MouseEventArgs e)
        {
            // The CDSS6 list view is emptied and hidden before the scan starts. Save and Exit are
            // disabled, and results go to CDSS6ScanWorker_RunWorkerCompleted.
            listViewCDSS6.Items.Clear();
            listViewCDSS6.Visible = false;

            var btWorker = new BackgroundWorker();
            btWorker.DoWork += this.BluetoothScanWorker_DoWork;
            btWorker.RunWorkerCompleted += this.CDSS6ScanWorker_RunWorkerCompleted;

            lblCDSS6BTScanStatus.Text = LanguageManager.Instance.Translator("detectingbluetoothunits");
            MainformSave.Enabled = false;
            MainformExit.Enabled = false;
            this.Cursor = Cursors.WaitCursor;

            btWorker.RunWorkerAsync(new List<string>() { "cdss6", "endpoint" });
        }
        #endregion
    }
}
