/*
 * Shows the current address settings of the interface picked earlier in the wizard, and decides
 * whether the wizard may move on. The designer leaves these fields disabled and read-only.
 * LoadData takes the interface name from the controller. PopulateDetails then reads that
 * interface's current configuration and sets the DHCP box, and either clears the three address
 * fields or fills them. Last, UpdateMoveNextState asks CanMoveNext. Screen text passes through
 * three overrides: keys are registered with empty values, read into the caption fields, then
 * copied onto the controls.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Brinetra.Tools.NetworkInterfaceConfiguration;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    internal partial class NetworkInterfaceDetails : PageView
    {
        /// <summary>
        /// Localized captions, filled by ObtainText and pushed onto the matching controls by
        /// UpdateUIText.
        /// </summary>
        private string CHK_DHCP_TEXT;
        private string LBL_IPADDRESS_TEXT;
        private string LBL_SUBNETMASK_TEXT;
        private string LBL_GATEWAY_TEXT;
        private string LBL_ADDITIONAL_INFORMATION;

        /// <summary>
        /// Set from the controller in LoadData; when null or empty, PopulateDetails leaves the
        /// fields untouched.
        /// </summary>
        private string _networkinterface;

        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();
            // Each key that ObtainText reads is added here first, with an empty placeholder value.
            _phrases.Add(ScreenPhrases.WIZARD_USE_DHCP, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_GATEWAY, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_IP_ADDRESS, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SUBNETMASK, string.Empty);

            _phrases.Add(ScreenPhrases.WIZARD_NETWORK_INTERFACE_DETAILS_ADDITIONAL_INFORMATION,
                string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_NETWORK_INTERFACE_DETAILS_TITLE, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();
            TITLE = _phrases[ScreenPhrases.WIZARD_NETWORK_INTERFACE_DETAILS_TITLE];
            LBL_ADDITIONAL_INFORMATION =
                _phrases[ScreenPhrases.WIZARD_NETWORK_INTERFACE_DETAILS_ADDITIONAL_INFORMATION];
            CHK_DHCP_TEXT = _phrases[ScreenPhrases.WIZARD_USE_DHCP];
            LBL_IPADDRESS_TEXT = _phrases[ScreenPhrases.WIZARD_IP_ADDRESS];
            LBL_SUBNETMASK_TEXT = _phrases[ScreenPhrases.WIZARD_SUBNETMASK];
            LBL_GATEWAY_TEXT = _phrases[ScreenPhrases.WIZARD_GATEWAY];
        }

        protected override void UpdateUIText()
        {
            base.UpdateUIText();
            chkDhcp.Text = CHK_DHCP_TEXT;
            lblIpAddress.Text = LBL_IPADDRESS_TEXT;
            lblSubnet.Text = LBL_SUBNETMASK_TEXT;
            lblGateway.Text = LBL_GATEWAY_TEXT;
            lblAdditionalInformation.Text = LBL_ADDITIONAL_INFORMATION;
        }

        public NetworkInterfaceDetails(WizardController controller)
            : base(controller)
        {
            InitializeComponent();
        }

        /// <summary>
        /// True only when all three address fields hold text; the DHCP case is handled separately
        /// in CanMoveNext.
        /// </summary>
        private bool networkDetailsConfigured()
        {
            return !(string.IsNullOrEmpty(txtIPAddress.Text) |
                     string.IsNullOrEmpty(txtSubnet.Text) | string.IsNullOrEmpty(txtGatway.Text));
        }

        private void PopulateDetails()
        {
            if (!string.IsNullOrEmpty(NetworkInterfaceName))
            {
                Controller.ShowWaitCursor(true);

                InterfaceDetails currentDetails =
                    NetworkInterfaceHelper.GetCurrentConfiguration(NetworkInterfaceName);

                chkDhcp.Checked = currentDetails.Dhcp;

                // Under DHCP no fixed addresses apply, so the fields are emptied. That makes
                // networkDetailsConfigured false and leaves CanMoveNext relying on the checked
                // box.
                if (currentDetails.Dhcp)
                {
                    txtIPAddress.Text = string.Empty;
                    txtGatway.Text = string.Empty;
                    txtSubnet.Text = string.Empty;
                }
                else
                {
                    txtIPAddress.Value = currentDetails.IPAddress;
                    txtGatway.Value = currentDetails.Gateway;
                    txtSubnet.Value = currentDetails.Subnet;
                }
                Controller.ShowWaitCursor(false);
            }
        }

        internal override void LoadData()
        {
            NetworkInterfaceName = Controller.NetworkInterfaceName;
            PopulateDetails();
            // Runs after the fields are filled, so the next-step state reflects the loaded
            // configuration.
            UpdateMoveNextState();
        }

        protected override bool CanMoveNext()
        {
            // Example: DHCP unchecked with an empty gateway returns false; DHCP checked returns
            // true whatever the fields hold.
            return chkDhcp.Checked || networkDetailsConfigured();
        }

        protected override void OnDetailsChanged(object sender, EventArgs e)
        {
            base.OnDetailsChanged(sender, e);
        }

        internal string NetworkInterfaceName
        {
            get { return _networkinterface; }
            set { _networkinterface = value; }
        }
    }
}
