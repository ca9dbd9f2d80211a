using System;
using System.Linq;
using System.Windows.Forms;
using Brinetra.Tools.NetworkInterfaceConfiguration;
using System.Net;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    /// <summary>
    /// This is the NewNetworkInterfaceDetails page View for the generic customisable PassThru configuration wizard.
    ///
    /// The main responsibility of this screen class is to collect the users selected Network Interface card details.
    /// It also validates the data collected so the the user can not proceed with faulty data.
    /// </summary>
    internal partial class NewNetworkInterfaceDetails : PageView
    {
        #region strings
        /// <summary>
        /// GUI caption of the Ip address Label
        /// </summary>
        private string LBL_IPADDRESS_TEXT = null;
        /// <summary>
        /// GUI caption of the Subnet mask Label
        /// </summary>
        private string LBL_SUBNETMASK_TEXT = null;
        /// <summary>
        /// GUI caption of the gateway Label
        /// </summary>
        private string LBL_GATEWAY_TEXT = null;
        /// <summary>
        /// GUI caption of the additional info Label
        /// </summary>
        private string LBL_ADDITIONAL_INFORMATION = null;
        #endregion strings

        private string _networkinterface;

        /// <summary>
        /// Primary constructor.
        /// </summary>
        /// <param name="controller">the controller object that stores userdata and persists user configuration</param>
        public NewNetworkInterfaceDetails(WizardController controller)
            : base(controller)
        {
            InitializeComponent();
        }

        #region PageView overrides

        /// <summary>
        /// A method that passes control to navigation in the wizard if all the fields contain valid information.
        /// It will also prevent navigation until all validation requirements are met.
        /// </summary>
        /// <returns>true if move next is allowed, false otherwise</returns>
        private bool NetworkDetailsValid()
        {
            IPAddress ipaddress = null;
            bool IPAddressValid = true;
            bool subnetvalid = true;
            bool gatewayvalid = true;

            // Each check uses the control's Text rather than Value, so a field the user has left
            // unparseable fails here; the parsed address itself is discarded.
            IPAddressValid = IPAddress.TryParse(txtIPAddress.Text, out ipaddress);
            subnetvalid = IPAddress.TryParse(txtSubnet.Text, out ipaddress);
            if( subnetvalid )
			{
                // The mask bit test reads Value and only runs once the text parses, so a malformed
                // mask is never handed to SubnetValid.
                subnetvalid &= SubnetValid( txtSubnet.Value );
			}
            gatewayvalid = IPAddress.TryParse(txtGatway.Text, out ipaddress);

            // All three controls are marked before returning, so every bad field is flagged at
            // once rather than only the first.
            ShowControlValid( txtIPAddress, IPAddressValid );
            ShowControlValid( txtSubnet, subnetvalid );
            ShowControlValid( txtGatway, gatewayvalid );

            return IPAddressValid && subnetvalid && gatewayvalid;
        }

        /// <summary>
        /// This method validates the given subnet IP address. 
        /// </summary>
        /// <param name="subnet">address to validate</param>
        /// <returns>true if the subnet address is valid</returns>
		private bool SubnetValid( IPAddress subnet )
		{
			bool isValid = false;
			// Only a four-byte IPv4 address fits this test; the bytes are reversed so the
			// network-order mask becomes a host-order uint whose top bit is the first octet's high
			// bit.
			byte[] b = subnet.GetAddressBytes();
			Array.Reverse( b );

			uint binaryAddress = BitConverter.ToUInt32( b, 0 );

			// Checks the beginning of the binary seqence to identify where the "1's" end
			uint mask = 0x00000001;
			// Counts trailing zero bits from the low end; after the loop, mask sits on the lowest
			// set bit, or indexOfOne is 32 when the whole value is zero.
			byte indexOfOne = 0;
			while( ( ( mask & binaryAddress ) == 0x00 ) && ( indexOfOne < 32 ) )
			{
				mask <<= 1;
				indexOfOne++;
			}

			// check if the sequence is all Zero’s because that is invalid
			if( indexOfOne < 32 )
			{
				// Checks the end of the binary seqence to identify where the "1's" end
				while( mask != 0x80000000 )
				{
					mask <<= 1;
					if( ( mask & binaryAddress ) == 0x00 )
					{
						// 32 is reused as the failure marker, so a non-contiguous mask and an
						// all-zero mask are reported the same way.
						indexOfOne = 32;
						break;
					}
				}
			}

			// Error checking
			if( indexOfOne == 32 )
			{
				isValid = false;
			}
			else
			{
				isValid = true;
			}
			return isValid;
		}

        /// <summary>
        /// This method populates the dialog with examples for a static Ip setup
        /// </summary>
        private void PopulateControlsWithDefaultConfig()
        {
            // LoadData calls this on every visit, so values typed on an earlier visit are replaced
            // by these examples each time the page is shown.
            txtIPAddress.Value = IPAddress.Parse("192.168.0.100");
            txtSubnet.Value = IPAddress.Parse("255.255.255.0");
            txtGatway.Value = IPAddress.Parse("0.0.0.0");
        }
        #endregion PageView overrides

        #region Internal methods

        /// <summary>
        /// The current device.
        /// </summary>
        internal string NetworkInterfaceName
        {
            get { return _networkinterface; }
            set
            {
                _networkinterface = value;
            }
        } 

        /// <summary>
        /// Primary method.
        /// Invoked when the page is displayed to load appropriate data.
        /// </summary>
        internal override void LoadData()
        { 
			// The interface name comes from the controller on every load, so SaveData always
			// targets the card chosen most recently.
			NetworkInterfaceName = Controller.NetworkInterfaceName;
			PopulateControlsWithDefaultConfig();
        }

        /// <summary>
        /// Primary method.
        /// this method is invoked when the page is left and triggers the configuration of the NIC object.
        /// </summary>
        internal override void SaveData()
        {
            Controller.ShowWaitCursor(true);

            try
            {
                // This runs only after CanMoveNext has accepted all three fields.
                NetworkInterfaceHelper.SetStaticIp(NetworkInterfaceName,
                    txtIPAddress.Value, txtSubnet.Value, txtGatway.Value);
            }
            catch (Exception ex)
            {
                // Any failure is wrapped in the wizard's invalid NIC configuration error, and the
                // original is kept as the inner exception.
                throw new PassThruConfigWizardException(ScreenPhrases.WIZARD_ERROR_INVALID_NIC_CONFIG, ex);
            }
            finally
            {
                // The finally block restores the cursor even when the configuration throws.
                Controller.ShowWaitCursor(false);
            }
        }
        #endregion Internal methods

        #region base class

        /// <summary>
        /// Pass control to navigation in the wizard if all the fields contain valid information.
        /// </summary>
        /// <returns>true if move next is allowed, false otherwise</returns>
        protected override bool CanMoveNext()
        {
            return NetworkDetailsValid();
        }

        /// <summary>
        /// This override only forwards to the base; the designer wires all three address controls'
        /// TextChanged to it.
        /// </summary>
        protected override void OnDetailsChanged(object sender, EventArgs e)
        {
            base.OnDetailsChanged(sender, e);
        }

        #endregion base class

        /// <summary>
        /// Called to inject the runtime phrases into the view's dictionary
        /// </summary>
        protected override void PrepairPhrasesDictionary()
        {
            base.PrepairPhrasesDictionary();

            // Keys must be added here before ObtainText reads them from _phrases.
            _phrases.Add(ScreenPhrases.WIZARD_GATEWAY, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_IP_ADDRESS, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SUBNETMASK, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_NEW_NETWORK_INTERFACE_DETAILS_ADDITIONAL_INFORMATION, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_NEW_NETWORK_INTERFACE_DETAILS_TITLE, string.Empty);
        }

        protected override void ObtainText()
        {
            base.ObtainText();

            TITLE = _phrases[ScreenPhrases.WIZARD_NEW_NETWORK_INTERFACE_DETAILS_TITLE];

            LBL_ADDITIONAL_INFORMATION = _phrases[ScreenPhrases.WIZARD_NEW_NETWORK_INTERFACE_DETAILS_ADDITIONAL_INFORMATION];
            LBL_IPADDRESS_TEXT = _phrases[ScreenPhrases.WIZARD_IP_ADDRESS];
            LBL_SUBNETMASK_TEXT = _phrases[ScreenPhrases.WIZARD_SUBNETMASK];
            LBL_GATEWAY_TEXT = _phrases[ScreenPhrases.WIZARD_GATEWAY];
        }

        protected override void UpdateUIText()
        {
            base.UpdateUIText();

            lblIpAddress.Text = LBL_IPADDRESS_TEXT;
            lblSubnet.Text = LBL_SUBNETMASK_TEXT;
            lblGateway.Text = LBL_GATEWAY_TEXT;
            lblAdditionalInformation.Text = LBL_ADDITIONAL_INFORMATION;
        }
    }
}
