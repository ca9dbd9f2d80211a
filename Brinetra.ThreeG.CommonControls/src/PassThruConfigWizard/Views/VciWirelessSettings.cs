/*
 * A wizard page that edits the wireless settings held in Controller.Data: SSID, network type,
 * encryption, channel and data rate. Phrase keys are registered, their texts are copied into
 * string fields, and UpdateUIText then sets the labels, builds enum-to-text maps from those
 * strings and fills the drop-downs. LoadData copies Controller.Data into the controls and SaveData
 * copies the controls back. The encryption list depends on the chosen network type, and
 * CanMoveNext decides whether the wizard may advance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brinetra.ThreeG.DataTypes.WiPort;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    internal partial class VciWirelessSettings : PageView
    {
        /// <summary>
        /// Enum-to-display-text maps, rebuilt on every UpdateUIText. They fill the drop-downs and
        /// are passed to DropDownGetEnum to turn the shown text back into an enum value, so each
        /// text must match an item exactly.
        /// </summary>
        private Dictionary<NetworkTypes, string> _networkTypes;
        private Dictionary<NetworkSecurtyTypes, string> _securityTypes;
        private Dictionary<TxDataRates, string> _dataRates;

        #region phrases

        private string LBL_SSID_TEXT;
        private string LBL_NETWORK_TYPE_TEXT;
        private string LBL_ENCRYPTION_TEXT;
        private string LBL_CHANNEL_TEXT;
        private string CHK_AUTO_DATA_RATE_TEXT;

        private string CMB_NETWORK_ADHOC;
        private string CMB_NETWORK_LAN;
        private string CMB_ENCRYPTION_NONE;
        private string PLEASE_SELECT;

        /// <summary>
        /// Adds this page's keys with empty texts after the base keys; the real texts are read from
        /// _phrases in ObtainText.
        /// </summary>
        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();

            // local phrases
            _phrases.Add(ScreenPhrases.WIZARD_WIRELESS_SETTINGS_CHK_AUTO_DATA_RATE_TEXT, string.Empty);
            // The generic "none" phrase supplies the text of the no-encryption entry.
            _phrases.Add(ScreenPhrases.WIZARD_NONE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_WIRELESS_SETTINGS_CMB_NETWORK_ADHOC, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_WIRELESS_SETTINGS_CMB_NETWORK_LAN, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_WIRELESS_SETTINGS_LBL_CHANNEL_TEXT, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_WIRELESS_SETTINGS_LBL_ENCRYPTION_TEXT, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_WIRELESS_SETTINGS_LBL_NETWORK_TYPE_TEXT, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_WIRELESS_SETTINGS_LBL_SSID_TEXT, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_WIRELESS_SETTINGS_TITLE_TEXT, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_PLEASE_SELECT, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();

            // Every key read here must have been added in PrepairPhrasesDictionary, otherwise the
            // dictionary lookup throws.
            TITLE = _phrases[ScreenPhrases.WIZARD_WIRELESS_SETTINGS_TITLE_TEXT];
            LBL_SSID_TEXT = _phrases[ScreenPhrases.WIZARD_WIRELESS_SETTINGS_LBL_SSID_TEXT];
            LBL_NETWORK_TYPE_TEXT = _phrases[ScreenPhrases.WIZARD_WIRELESS_SETTINGS_LBL_NETWORK_TYPE_TEXT];
            LBL_ENCRYPTION_TEXT = _phrases[ScreenPhrases.WIZARD_WIRELESS_SETTINGS_LBL_ENCRYPTION_TEXT];
            LBL_CHANNEL_TEXT = _phrases[ScreenPhrases.WIZARD_WIRELESS_SETTINGS_LBL_CHANNEL_TEXT];
            CHK_AUTO_DATA_RATE_TEXT = _phrases[ScreenPhrases.WIZARD_WIRELESS_SETTINGS_CHK_AUTO_DATA_RATE_TEXT];
            CMB_NETWORK_ADHOC = _phrases[ScreenPhrases.WIZARD_WIRELESS_SETTINGS_CMB_NETWORK_ADHOC];
            CMB_NETWORK_LAN = _phrases[ScreenPhrases.WIZARD_WIRELESS_SETTINGS_CMB_NETWORK_LAN];
            CMB_ENCRYPTION_NONE = _phrases[ScreenPhrases.WIZARD_NONE];
            PLEASE_SELECT = _phrases[ScreenPhrases.WIZARD_PLEASE_SELECT];
        }

        protected override void UpdateUIText()
        {
            base.UpdateUIText();

            lblSsid.Text = LBL_SSID_TEXT;
            lblNetworkType.Text = LBL_NETWORK_TYPE_TEXT;
            lblEncryption.Text = LBL_ENCRYPTION_TEXT;
            lblChannel.Text = LBL_CHANNEL_TEXT;
            chkAutoDataRate.Text = CHK_AUTO_DATA_RATE_TEXT;

            // mapping methods
            _securityTypes = MapSecurityTypes();
            _networkTypes = MapNetworkTypes();
            _dataRates = MapDataRates();

            // These calls replace the designer's placeholder items with the localized or numeric
            // texts.
            UpdateNetworkTypes();
            UpdateChannels();
            UpdateDataRates();
        }

        #endregion phrases

        #region constructor

        public VciWirelessSettings(WizardController controller)
            : base(controller)
        {
            InitializeComponent();
        }

        #endregion constructor

        #region private methods

        private Dictionary<NetworkSecurtyTypes, string> MapSecurityTypes()
        {
            // Only None uses a phrase; WEP, WPA and WPA2 show their enum names.
            return new Dictionary<NetworkSecurtyTypes, string>
                       {
                           { NetworkSecurtyTypes.None, CMB_ENCRYPTION_NONE },
                           { NetworkSecurtyTypes.Wep, NetworkSecurtyTypes.Wep.ToString() },
                           { NetworkSecurtyTypes.Wpa, NetworkSecurtyTypes.Wpa.ToString() },
                           { NetworkSecurtyTypes.Wpa2, NetworkSecurtyTypes.Wpa2.ToString() }
                       };
        }

        private Dictionary<NetworkTypes, string> MapNetworkTypes()
        {
            return new Dictionary<NetworkTypes, string>
                       {
                           { NetworkTypes.AdHoc, CMB_NETWORK_ADHOC },
                           { NetworkTypes.Infrastructure, CMB_NETWORK_LAN }
                       };
        }

        private Dictionary<TxDataRates, string> MapDataRates()
        {
            // Data-rate texts are fixed and not localized.
            return new Dictionary<TxDataRates, string>
                       {
                           { TxDataRates.Rate54Mbps, "54 Mbps" },
                           { TxDataRates.Rate36Mbps, "36 Mbps" },
                           { TxDataRates.Rate24Mbps, "24 Mbps" },
                           { TxDataRates.Rate18Mbps, "18 Mbps" },
                           { TxDataRates.Rate11Mbps, "11 Mbps" },
                           { TxDataRates.Rate5pt5Mbps, "5.5 Mbps" },
                           { TxDataRates.Rate2Mbps, "2 Mbps" },
                           { TxDataRates.Rate1Mbps, "1 Mbps" }
                       };
        }

        /// <summary>
        /// Rebuilds the encryption list for the current network type. None and WEP are always
        /// offered, while WPA and WPA2 are added only when the network combo shows the
        /// infrastructure text. The previous choice is then restored from Controller.Data, so the
        /// stored security type must be one of the four mapped keys or the lookup throws.
        /// </summary>
        private void UpdateSecurityTypes()
        {
            var list = new List<string>();
            list.Add(_securityTypes[NetworkSecurtyTypes.None]);
            list.Add(_securityTypes[NetworkSecurtyTypes.Wep]);

            // network is infrastructure
            if (cmbNetwork.Text == _networkTypes[NetworkTypes.Infrastructure])
            {
                list.Add(_securityTypes[NetworkSecurtyTypes.Wpa]);
                list.Add(_securityTypes[NetworkSecurtyTypes.Wpa2]);
            }

            DropDownAddRange(cmbEncryption, list);

            cmbEncryption.Text = _securityTypes[Controller.Data.SecurityType];
        }

        private void UpdateNetworkTypes()
        {
            DropDownAddRange(cmbNetwork, _networkTypes.Values);
        }

        private void UpdateDataRates()
        {
            DropDownAddRange(cmbDataRate, _dataRates.Values);
        }

        private void UpdateChannels()
        {
            // Builds plain numbers "1" to "13", the form that byte.Parse in SaveData and
            // Channel.ToString() in LoadData both rely on.
            var MAX_COUNT = 13;

            var list = new List<string>();
            for (var i = 1; i <= MAX_COUNT; i++)
                list.Add((i).ToString());

            DropDownAddRange(cmbChannel, list);
        }

        #endregion private methods

        #region validation

        protected override bool CanMoveNext()
        {
            // The SSID check comes first and also marks the text box valid or invalid; the three
            // combos only need some selected text.
            return IsSSIDValid() & !string.IsNullOrEmpty(cmbEncryption.Text) & !string.IsNullOrEmpty(cmbNetwork.Text) & !string.IsNullOrEmpty(cmbChannel.Text);
        }

        private bool IsSSIDValid()
        {
            var result = true;

            result &= !string.IsNullOrEmpty(txtSSID.Text);
            // Allows at most 32 characters, so an empty SSID or one of 33 characters fails.
            result &= txtSSID.Text.Length >= 0 && txtSSID.Text.Length <= 32;

            ShowControlValid(txtSSID, result);

            return result;
        }

        #endregion validation

        #region event handlers

        /// <summary>
        /// Stores the chosen security type right away. A later network-type change calls
        /// UpdateSecurityTypes, which restores the encryption text from Controller.Data, so this
        /// keeps the user's choice.
        /// </summary>
        protected override void OnDetailsChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cmbEncryption.Text))
            {
                Controller.Data.SecurityType = DropDownGetEnum<NetworkSecurtyTypes>(cmbEncryption, _securityTypes);
            }

            // An encryption change only refreshes the next-button state and skips the base
            // handler.
            if (sender == cmbEncryption)
            {
                UpdateMoveNextState();
                return;
            }

            base.OnDetailsChanged(sender, e);
        }

        /// <summary>
        /// The designer also wires this to the data-rate combo's SelectedIndexChanged. The combo is
        /// enabled only when automatic rate is off.
        /// </summary>
        private void chkAutoDataRate_CheckedChanged(object sender, EventArgs e)
        {
            cmbDataRate.Enabled = !chkAutoDataRate.Checked;

            OnDetailsChanged(sender, e);
        }

        /// <summary>
        /// byte.Parse needs the channel text to be one of the numeric items; empty text throws.
        /// </summary>
        internal override void SaveData()
        {
            Controller.Data.SSID = txtSSID.Text;

            Controller.Data.NetworkType = DropDownGetEnum<NetworkTypes>(cmbNetwork, _networkTypes);
            Controller.Data.SecurityType = DropDownGetEnum<NetworkSecurtyTypes>(cmbEncryption, _securityTypes);
            Controller.Data.Channel = byte.Parse(cmbChannel.Text);

            // auto
            Controller.Data.AutoRate = chkAutoDataRate.Checked;

            // manual
            if (chkAutoDataRate.Checked == false)
            {
                // With automatic rate on, or no rate picked, TxDataRate keeps its earlier value.
                if (!string.IsNullOrEmpty(cmbDataRate.Text))
                    Controller.Data.TxDataRate = DropDownGetEnum<TxDataRates>(cmbDataRate, _dataRates);
            }
        }

        /// <summary>
        /// Setting the controls raises their change handlers, for example the checkbox enabling or
        /// disabling the data-rate combo. The network type is set before UpdateSecurityTypes
        /// because that method builds the encryption list from the network combo's text. Each map
        /// lookup throws if the stored enum value has no entry.
        /// </summary>
        internal override void LoadData()
        {
            txtSSID.Text = Controller.Data.SSID;
            chkAutoDataRate.Checked = Controller.Data.AutoRate;
            cmbChannel.Text = Controller.Data.Channel.ToString();
            cmbNetwork.Text = _networkTypes[Controller.Data.NetworkType];
            UpdateSecurityTypes();
            cmbEncryption.Text = _securityTypes[Controller.Data.SecurityType];
            cmbDataRate.Text = _dataRates[Controller.Data.TxDataRate];

            UpdateMoveNextState();
        }

        /// <summary>
        /// A network change can add or remove WPA and WPA2, so the list is rebuilt and the
        /// move-next state is refreshed.
        /// </summary>
        private void cmbNetwork_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSecurityTypes();
            UpdateMoveNextState();
        }

        #endregion event handlers
    }
}
