/*
 * Edits the security part of Controller.Data: authentication, an encryption method limited by the
 * chosen security type, and a key typed as a pass phrase or as hex. UpdateUIText builds
 * _authentications from the localised phrases and fills the authentication list. LoadData then
 * looks values up in that map, so UpdateUIText must run first or the lookup fails on a null map.
 * LoadData fills the controls from Controller.Data and SaveData writes them back. Every edit
 * re-runs the validation in CanMoveNext through UpdateMoveNextState.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Brinetra.ThreeG.DataTypes.WiPort;
using Brinetra.ThreeG.Utilities.Conversion;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    /// <summary>
    /// Security page of the advanced flow, shown when the wireless page chose WEP, WPA or WPA2:
    /// authentication, the encryption method that security type offers, and the key, typed as a
    /// pass phrase or in hex.
    /// </summary>
    internal class VciSecuritySettings : PageView
    {
        /// <summary>
        /// Maps each authentication value to its display text. LoadData reads the text for the
        /// stored value, and SaveData hands the map to DropDownGetEnum to go back from the text.
        /// </summary>
        private Dictionary<AuthenicationTypes, string> _authentications;
        private ComboBox cmbAuthentication;
        private ComboBox cmbEncryption;
        private RadioButton optPassphrase;
        private RadioButton optHex;
        private TextBox txtKey;
        private Label lblAuthentication, lblEncryption, lblKeyType, lblKey;
        private string LBL_AUTHENTICATION_TEXT, LBL_ENCRYPTION_TEXT, LBL_KEY_TEXT, LBL_KEY_TYPE, RADIO_PASSPHRASE, RADIO_HEX, CMB_AUTHENTICATION_NONE, CMB_AUTHENTICATION_SHARED;

        public VciSecuritySettings(WizardController controller)
            : base(controller)
        {
            InitializeComponent();
        }

        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();
            _phrases.Add(ScreenPhrases.WIZARD_SECURITY_SETTINGS_TITLE_TEXT, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SECURITY_SETTINGS_LBL_AUTHENTICATION_TEXT, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SECURITY_SETTINGS_LBL_ENCRYPTION_TEXT, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SECURITY_SETTINGS_LBL_KEY_TEXT, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SECURITY_SETTINGS_LBL_KEY_TYPE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SECURITY_SETTINGS_RADIO_PASSPHRASE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SECURITY_SETTINGS_RADIO_HEX, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SECURITY_SETTINGS_CMB_AUTHENTICATION_NONE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SECURITY_SETTINGS_CMB_AUTHENTICATION_SHARED, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();
            TITLE = _phrases[ScreenPhrases.WIZARD_SECURITY_SETTINGS_TITLE_TEXT];
            LBL_AUTHENTICATION_TEXT = _phrases[ScreenPhrases.WIZARD_SECURITY_SETTINGS_LBL_AUTHENTICATION_TEXT];
            LBL_ENCRYPTION_TEXT = _phrases[ScreenPhrases.WIZARD_SECURITY_SETTINGS_LBL_ENCRYPTION_TEXT];
            LBL_KEY_TEXT = _phrases[ScreenPhrases.WIZARD_SECURITY_SETTINGS_LBL_KEY_TEXT];
            LBL_KEY_TYPE = _phrases[ScreenPhrases.WIZARD_SECURITY_SETTINGS_LBL_KEY_TYPE];
            RADIO_PASSPHRASE = _phrases[ScreenPhrases.WIZARD_SECURITY_SETTINGS_RADIO_PASSPHRASE];
            RADIO_HEX = _phrases[ScreenPhrases.WIZARD_SECURITY_SETTINGS_RADIO_HEX];
            CMB_AUTHENTICATION_NONE = _phrases[ScreenPhrases.WIZARD_SECURITY_SETTINGS_CMB_AUTHENTICATION_NONE];
            CMB_AUTHENTICATION_SHARED = _phrases[ScreenPhrases.WIZARD_SECURITY_SETTINGS_CMB_AUTHENTICATION_SHARED];
        }

        protected override void UpdateUIText()
        {
            base.UpdateUIText();
            lblAuthentication.Text = LBL_AUTHENTICATION_TEXT;
            lblEncryption.Text = LBL_ENCRYPTION_TEXT;
            lblKeyType.Text = LBL_KEY_TYPE;
            lblKey.Text = LBL_KEY_TEXT;
            optPassphrase.Text = RADIO_PASSPHRASE;
            optHex.Text = RADIO_HEX;
            // The map is rebuilt each time the text is updated, so the list entries follow the
            // phrases that are current at that moment.
            _authentications = new Dictionary<AuthenicationTypes, string>
                                   {
                                       { AuthenicationTypes.None, CMB_AUTHENTICATION_NONE },
                                       { AuthenicationTypes.Shared, CMB_AUTHENTICATION_SHARED }
                                   };
            DropDownAddRange(cmbAuthentication, _authentications.Values);
        }

        /// <summary>The encryption methods each security type offers.</summary>
        private static EncryptionTypes[] EncryptionsFor(NetworkSecurtyTypes security)
        {
            // For example, Wpa2 offers three methods: CCMP, CCMP_TKIP and CCMP_WEP. Any other
            // security type gets the single entry None, so the result is never empty.
            switch (security)
            {
                case NetworkSecurtyTypes.Wep: return new[] { EncryptionTypes.WEP64, EncryptionTypes.WEP128 };
                case NetworkSecurtyTypes.Wpa: return new[] { EncryptionTypes.TKIP, EncryptionTypes.TKIP_WEP };
                case NetworkSecurtyTypes.Wpa2: return new[] { EncryptionTypes.CCMP, EncryptionTypes.CCMP_TKIP, EncryptionTypes.CCMP_WEP };
                default: return new[] { EncryptionTypes.None };
            }
        }

        protected override bool CanMoveNext()
        {
            var key = txtKey.Text;
            // An empty key is never valid, whatever its type.
            var valid = key.Length > 0;
            // A hex key is checked for even length and for hex digits only. A pass phrase is
            // checked for length only when the type is not WEP, so a WEP pass phrase just has to
            // be non-empty.
            if (optHex.Checked)
            {
                // Two hex digits make one byte, so "A1B", with its 3 characters, fails here.
                valid &= key.Length % 2 == 0;
                foreach (var ch in key) valid &= CharIsHex(ch);
            }
            else if (Controller.Data.SecurityType != NetworkSecurtyTypes.Wep)
            {
                // WPA pass phrases are 8 to 63 characters.
                valid &= key.Length >= 8 && key.Length <= 63;
            }
            // The key box is flagged by the key check alone. Moving on also needs text in both
            // drop-downs.
            ShowControlValid(txtKey, valid);
            return valid & !string.IsNullOrEmpty(cmbEncryption.Text) & !string.IsNullOrEmpty(cmbAuthentication.Text);
        }

        internal override void LoadData()
        {
            // The list is built from the security type as it stands when the page loads. Choosing
            // another type on an earlier page therefore changes the methods offered here.
            DropDownAddRange(cmbEncryption, Array.ConvertAll(EncryptionsFor(Controller.Data.SecurityType), e => e.ToString()));
            // A stored method that this type does not offer falls back to the first entry. For
            // example, WEP64 stored while the type is Wpa shows TKIP.
            cmbEncryption.Text = Array.IndexOf(EncryptionsFor(Controller.Data.SecurityType), Controller.Data.EncryptionMethod) >= 0
                ? Controller.Data.EncryptionMethod.ToString() : cmbEncryption.Items[0].ToString();
            // Authentication must be None or Shared. Any other value is missing from the map, and
            // the dictionary lookup throws KeyNotFoundException.
            cmbAuthentication.Text = _authentications[Controller.Data.Authentication];
            optPassphrase.Checked = Controller.Data.KeyIsPassphrase;
            optHex.Checked = !Controller.Data.KeyIsPassphrase;
            // A hex key is shown as the text made from its stored bytes. A null key shows an empty
            // box.
            txtKey.Text = Controller.Data.KeyIsPassphrase ? Controller.Data.PassPhrase
                : Controller.Data.EncryptionKey == null ? string.Empty : ConvertUtil.HexBytestoStr(Controller.Data.EncryptionKey.Length, false, Controller.Data.EncryptionKey);
            UpdateMoveNextState();
        }

        internal override void SaveData()
        {
            Controller.Data.Authentication = DropDownGetEnum(cmbAuthentication, _authentications);
            // The encryption list holds enum names made by ToString, so Enum.Parse can turn the
            // chosen text back into the value.
            Controller.Data.EncryptionMethod = (EncryptionTypes)Enum.Parse(typeof(EncryptionTypes), cmbEncryption.Text);
            Controller.Data.KeyIsPassphrase = optPassphrase.Checked;
            // Only the field for the chosen key type is written. The other one keeps whatever it
            // held before.
            if (optPassphrase.Checked)
            {
                Controller.Data.PassPhrase = txtKey.Text;
            }
            else
            {
                Controller.Data.EncryptionKey = ConvertUtil.ToByteArray(txtKey.Text);
            }
        }

        private void OnChanged(object sender, EventArgs e)
        {
            UpdateMoveNextState();
        }

        /// <summary>
        /// A change of key type always changes optHex's checked state, so one handler on optHex
        /// covers switching either way. The key text, and both drop-downs, also re-run validation
        /// whenever they change.
        /// </summary>
        private void InitializeComponent()
        {
            lblAuthentication = new Label { Name = "lblAuthentication", Location = new Point(8, 12), Size = new Size(110, 20) };
            cmbAuthentication = new ComboBox { Name = "cmbAuthentication", Location = new Point(123, 10), Size = new Size(200, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            lblEncryption = new Label { Name = "lblEncryption", Location = new Point(8, 44), Size = new Size(110, 20) };
            cmbEncryption = new ComboBox { Name = "cmbEncryption", Location = new Point(123, 42), Size = new Size(200, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            lblKeyType = new Label { Name = "lblKeyType", Location = new Point(8, 76), Size = new Size(110, 20) };
            optPassphrase = new RadioButton { Name = "optPassphrase", Location = new Point(123, 74), Size = new Size(100, 20), Checked = true };
            optHex = new RadioButton { Name = "optHex", Location = new Point(223, 74), Size = new Size(100, 20) };
            lblKey = new Label { Name = "lblKey", Location = new Point(8, 108), Size = new Size(110, 20) };
            txtKey = new TextBox { Name = "txtKey", Location = new Point(123, 106), Size = new Size(200, 20) };
            cmbAuthentication.SelectedIndexChanged += OnChanged;
            cmbEncryption.SelectedIndexChanged += OnChanged;
            optHex.CheckedChanged += OnChanged;
            txtKey.TextChanged += OnChanged;
            Controls.AddRange(new Control[] { lblAuthentication, cmbAuthentication, lblEncryption, cmbEncryption, lblKeyType, optPassphrase, optHex, lblKey, txtKey });
            Name = "VciSecuritySettings";
        }
    }
}
