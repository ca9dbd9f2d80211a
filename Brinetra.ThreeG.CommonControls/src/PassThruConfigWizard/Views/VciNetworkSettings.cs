/*
 * Lets the user choose DHCP with a host name, or a typed IP address, subnet mask and gateway. It
 * validates whichever mode is showing and copies the values to and from Controller.Data. LoadData
 * sets the checkbox and fills the fields. Toggling the checkbox swaps which panel is on top,
 * refills the fields and revalidates. Each edit in the visible fields goes through
 * UpdateMoveNextState to CanMoveNext, whose checks also turn bad fields red. Controller must be
 * set before LoadData, SaveData or a checkbox toggle, since each reads Controller.Data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Brinetra.ThreeG.CommonControls.IPAddressControlLib;
using Brinetra.ThreeG.DataTypes;
namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    /// <summary>
    /// Wizard page where the interface either gets its address by DHCP under a host name, or uses a
    /// typed IP address, subnet mask and gateway.
    /// </summary>
    internal class VciNetworkSettings : PageView
    {
        #region Text Required

        string BODY;
        string CHK_DHCP;
        string LBL_IPADDRESS;
        string LBL_SUBNETMASK;
        string LBL_GATEWAY;
        string LBL_DHCP_HOST;

        protected override void PrepairPhrasesDictionary()
        {
            // The base call replaces _phrases with a new dictionary, so these Add calls never meet
            // a key from an earlier load and never throw for a duplicate.
            base.PrepairPhrasesDictionary();
            // Every key read in ObtainText must be added here, or the indexer there throws
            // KeyNotFoundException; TextRequired handlers fill in the empty values.
            _phrases.Add(ScreenPhrases.WIZARD_VCI_NETWORK_SETTINGS_BODY, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_VCI_NETWORK_SETTINGS_TITLE, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_USE_DHCP, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_DHCP_HOST, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_GATEWAY, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_IP_ADDRESS, string.Empty);
            _phrases.Add(ScreenPhrases.WIZARD_SUBNETMASK, string.Empty);            
        }

        protected override void ObtainText()
        {
            // The base call raises TextRequired, so the values read below are already filled in
            // when there is a subscriber; with none they stay empty strings.
            base.ObtainText();

            // This must follow base.ObtainText, which sets TITLE to its own placeholder.
            TITLE = _phrases[ScreenPhrases.WIZARD_VCI_NETWORK_SETTINGS_TITLE];
            BODY = _phrases[ScreenPhrases.WIZARD_VCI_NETWORK_SETTINGS_BODY];

            CHK_DHCP = _phrases[ScreenPhrases.WIZARD_USE_DHCP];
            LBL_IPADDRESS = _phrases[ScreenPhrases.WIZARD_IP_ADDRESS];
            LBL_SUBNETMASK = _phrases[ScreenPhrases.WIZARD_SUBNETMASK];
            LBL_GATEWAY = _phrases[ScreenPhrases.WIZARD_GATEWAY];
            LBL_DHCP_HOST = _phrases[ScreenPhrases.WIZARD_DHCP_HOST];
        }

        protected override void UpdateUIText()
        {
            // The base sets Title from TITLE, which ObtainText has already replaced with the
            // localised title.
            base.UpdateUIText();

            chkDhcp.Text = CHK_DHCP;
            lblIpAddress.Text = LBL_IPADDRESS;
            lblSubnet.Text = LBL_SUBNETMASK;
            lblGateway.Text = LBL_GATEWAY;
            lblDhcpHost.Text = LBL_DHCP_HOST;

            lblInstructions.Text = BODY;
        }

        #endregion

        #region Controls

        private TableLayoutPanel pnlMain;
        private Panel pnlSwitchView;
        private TableLayoutPanel pnlDhcp;
        private Label lblDhcpHost;
        private TextBox txtDhcpHost;
        private CheckBox chkDhcp;
        private TableLayoutPanel pnlManualNetwork;
        private Label lblIpAddress;
        private Label lblSubnet;
        private Label lblGateway;
        /// <summary>
        /// Each address control reports edits through both FieldChangedEvent and TextChanged, and
        /// both handlers lead to UpdateMoveNextState.
        /// </summary>
        private IPAddressControl txtSubnet;
        private IPAddressControl txtGatway;
        private IPAddressControl txtIPAddress;
        private Label lblInstructions;

        #endregion

        /// <summary>
        /// base(controller) stores Controller and runs PageView's own layout, then this class's
        /// InitializeComponent builds the page's controls; both methods are private, so each class
        /// runs its own.
        /// </summary>
        public VciNetworkSettings(WizardController controller)
            : base(controller)
        {
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Both panels fill pnlSwitchView, so z-order decides which one shows; sending the manual
        /// panel back reveals pnlDhcp.
        /// </summary>
        private void chkDhcp_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDhcp.Checked)
            {
                pnlManualNetwork.SendToBack();
            }
            else
            {
                pnlManualNetwork.BringToFront();
            }

            // Fields are refilled before revalidating, so the Next state matches what is shown.
            UpdateFields();
            // Revalidating here also sets the colours of the fields that just came into view,
            // since the check methods call ShowControlValid.
            UpdateMoveNextState();
        }

        #region Validation

        /// <summary>
        /// All three are evaluated without short-circuiting, so every bad field turns red, not just
        /// the first.
        /// </summary>
        bool NetworkDetailsValid()
        {
            IPAddress buff = null;
            bool ipAddressValid = true, subnetValid = true, gatewayValid = true;

            ipAddressValid = IPAddress.TryParse(txtIPAddress.Text, out buff);
            subnetValid = IPAddress.TryParse(txtSubnet.Text, out buff);
            // Value is only read once the text has parsed.
            if (subnetValid)
            {
                subnetValid &= SubnetValid(txtSubnet.Value);
            }
            gatewayValid = IPAddress.TryParse(txtGatway.Text, out buff);

            ShowControlValid(txtIPAddress, ipAddressValid);
            ShowControlValid(txtSubnet, subnetValid);
            ShowControlValid(txtGatway, gatewayValid);

            return ipAddressValid && subnetValid && gatewayValid;
        }

        bool SubnetValid(IPAddress subnet)
        {
            bool valid = false;

            byte[] addrBytes = subnet.GetAddressBytes();
            // GetAddressBytes is in network order, so reversing puts the first octet in the high
            // byte on a little-endian host.
            Array.Reverse(addrBytes);
            uint addrInt = BitConverter.ToUInt32(addrBytes, 0);

            byte num = 0;
            uint loBit = 1;
            while ((loBit & addrInt) == 0 && num < 32) // search for the first set bit. it should be the start of the netmask
            {
                loBit <<= 1;
                num++;
            }
            if (num < 32) // if some bits set
            {
                // Steps one bit upward from the lowest set bit until bit 31 and checks each bit it
                // reaches.
                while (loBit != 0x80000000)
                {
                    loBit <<= 1;
                    if ((loBit & addrInt) == 0) // break out if we have a clear bit before the last bit is set
                    {
                        // 32 doubles as the "invalid" marker tested below.
                        num = 32;
                        break;
                    }
                }
            }

            if (num == 32) // non-contiguous netmask found
            {
                valid = false;
            }
            else
            {
                valid = true;
            }

            return valid;
        }

        /// <summary>
        /// Accepts 1 to 32 characters of any content.
        /// </summary>
        bool DhcpHostNameValid()
        {
            bool isValid = true;

            string host = txtDhcpHost.Text;

            // can't be null or empty
            isValid &= !string.IsNullOrEmpty(host);
            isValid &= host.Length >= 0; // minimum length
            isValid &= host.Length <= 32; // maximum length

            ShowControlValid(txtDhcpHost, isValid);

            return isValid;
        }

        /// <summary>
        /// Switching to DHCP blanks the manual fields, and switching to manual blanks the host
        /// name, so stale values are not shown.
        /// </summary>
        void UpdateFields()
        {
            // Called from LoadData and from every checkbox toggle.
            if (chkDhcp.Checked)
            {
                txtDhcpHost.Text = Controller.Data.DhcpHostName;
                txtIPAddress.Text = string.Empty;
                txtSubnet.Text = string.Empty;
                txtGatway.Text = string.Empty;
            }
            else
            {
                txtDhcpHost.Text = string.Empty;

                if (IPAddress.Any.Equals(Controller.Data.SubnetMask) || IPAddress.Any.Equals(Controller.Data.IPAddress))
                {
                    UseDefaultNetworkSettings();
                }
                else
                {
                    txtGatway.Value = Controller.Data.Gateway;
                    txtIPAddress.Value = Controller.Data.IPAddress;
                    txtSubnet.Value = Controller.Data.SubnetMask;
                }
            }
        }

        void UseDefaultNetworkSettings()
        {
            // The default mask is contiguous (0xFFFFFF00), so it passes SubnetValid.
            txtGatway.Value = IPAddress.Parse("0.0.0.0");
            txtIPAddress.Value = IPAddress.Parse("192.168.0.1");
            txtSubnet.Value = IPAddress.Parse("255.255.255.0");
        }
        #endregion

        protected override void OnDetailsChanged(object sender, EventArgs e)
        {
            base.OnDetailsChanged(sender, e);
        }

        /// <summary>
        /// Only the fields of the visible mode are checked.
        /// </summary>
        protected override bool CanMoveNext()
        {
            // The check methods called below also change field colours, so asking whether Next is
            // allowed changes what the user sees.
            bool canMoveNext = false;

            if (chkDhcp.Checked)
            {
                canMoveNext = DhcpHostNameValid();
            }
            else
            {
                canMoveNext = NetworkDetailsValid();
            }

            return canMoveNext;
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Save data in the page to the data object
        /// </summary>
        internal override void SaveData()
        {
            // In DHCP mode the stored address, mask and gateway are left as they were.
            Controller.Data.DHCP = chkDhcp.Checked;

            if (chkDhcp.Checked)
            {
                Controller.Data.DhcpHostName = txtDhcpHost.Text;
            }
            else
            {
                // Clearing the host name keeps the stored data in line with UpdateFields, which
                // blanks the host box in manual mode.
                Controller.Data.DhcpHostName = string.Empty;
                // Each stored address is built from the control's address bytes, not from its
                // text.
                Controller.Data.IPAddress = new IPAddress(txtIPAddress.GetAddressBytes());
                Controller.Data.SubnetMask = new IPAddress(txtSubnet.GetAddressBytes());
                Controller.Data.Gateway = new IPAddress(txtGatway.GetAddressBytes());
            }
        }

        /// <summary>
        /// Load data into the page from the data object
        /// </summary>
        internal override void LoadData()
        {
            // Setting Checked raises CheckedChanged only if the value changes, so UpdateFields is
            // also called directly to always load the fields.
            chkDhcp.Checked = Controller.Data.DHCP;
            UpdateFields();
        }

        #endregion

        /// <summary>
        /// Like OnDetailsChanged, this recheck runs even while Next is already enabled.
        /// </summary>
        private void OnFieldChangedEvent(object sender, FieldChangedEventArgs e)
        {
            UpdateMoveNextState();
        }

        /// <summary>
        /// pnlMain stacks the instructions (taking the spare height), the checkbox in a 32 pixel
        /// row and the switch panel in a 98 pixel row. pnlManualNetwork is added to pnlSwitchView
        /// before pnlDhcp, so it starts in front, which matches the unchecked checkbox. The address
        /// controls take their starting Value from resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VciNetworkSettings));
            pnlMain = new TableLayoutPanel();
            chkDhcp = new CheckBox();
            pnlSwitchView = new Panel();
            pnlManualNetwork = new TableLayoutPanel();
            lblSubnet = new Label();
            lblGateway = new Label();
            txtSubnet = new IPAddressControl();
            txtGatway = new IPAddressControl();
            txtIPAddress = new IPAddressControl();
            lblIpAddress = new Label();
            pnlDhcp = new TableLayoutPanel();
            lblDhcpHost = new Label();
            txtDhcpHost = new TextBox();
            lblInstructions = new Label();
            pnlMain.SuspendLayout();
            pnlSwitchView.SuspendLayout();
            pnlManualNetwork.SuspendLayout();
            pnlDhcp.SuspendLayout();
            SuspendLayout();
            // 
            // pnlMain
            // 
            pnlMain.ColumnCount = 1;
            pnlMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnlMain.Controls.Add(chkDhcp, 0, 1);
            pnlMain.Controls.Add(pnlSwitchView, 0, 2);
            pnlMain.Controls.Add(lblInstructions, 0, 0);
            pnlMain.Dock = DockStyle.Fill;
            pnlMain.Location = new Point(0, 0);
            pnlMain.Name = "pnlMain";
            pnlMain.RowCount = 3;
            pnlMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            pnlMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            pnlMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 98F));
            pnlMain.Size = new Size(350, 200);
            pnlMain.TabIndex = 2;
            // 
            // chkDhcp
            // 
            chkDhcp.Anchor = AnchorStyles.Left;
            chkDhcp.AutoSize = true;
            chkDhcp.CheckAlign = ContentAlignment.MiddleRight;
            chkDhcp.Location = new Point(3, 77);
            chkDhcp.Name = "chkDhcp";
            chkDhcp.Size = new Size(192, 17);
            chkDhcp.TabIndex = 0;
            chkDhcp.Text = "# Obtain Automatically via DHCP #";
            chkDhcp.UseVisualStyleBackColor = true;
            chkDhcp.CheckedChanged += new EventHandler(chkDhcp_CheckedChanged);
            // 
            // pnlSwitchView
            // 
            pnlSwitchView.Controls.Add(pnlManualNetwork);
            pnlSwitchView.Controls.Add(pnlDhcp);
            pnlSwitchView.Dock = DockStyle.Fill;
            pnlSwitchView.Location = new Point(3, 105);
            pnlSwitchView.Name = "pnlSwitchView";
            pnlSwitchView.Size = new Size(344, 92);
            pnlSwitchView.TabIndex = 3;
            // 
            // pnlManualNetwork
            // 
            pnlManualNetwork.ColumnCount = 2;
            pnlManualNetwork.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            pnlManualNetwork.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnlManualNetwork.Controls.Add(lblSubnet, 0, 1);
            pnlManualNetwork.Controls.Add(lblGateway, 0, 2);
            pnlManualNetwork.Controls.Add(txtSubnet, 1, 1);
            pnlManualNetwork.Controls.Add(txtGatway, 1, 2);
            pnlManualNetwork.Controls.Add(txtIPAddress, 1, 0);
            pnlManualNetwork.Controls.Add(lblIpAddress, 0, 0);
            pnlManualNetwork.Dock = DockStyle.Fill;
            pnlManualNetwork.Location = new Point(0, 0);
            pnlManualNetwork.Name = "pnlManualNetwork";
            pnlManualNetwork.RowCount = 3;
            pnlManualNetwork.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            pnlManualNetwork.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            pnlManualNetwork.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            pnlManualNetwork.Size = new Size(344, 92);
            pnlManualNetwork.TabIndex = 5;
            // 
            // lblSubnet
            // 
            lblSubnet.AutoSize = true;
            lblSubnet.Dock = DockStyle.Fill;
            lblSubnet.Location = new Point(3, 30);
            lblSubnet.Name = "lblSubnet";
            lblSubnet.Padding = new Padding(0, 5, 0, 0);
            lblSubnet.Size = new Size(114, 30);
            lblSubnet.TabIndex = 1;
            lblSubnet.Text = "# Subnet Address #";
            // 
            // lblGateway
            // 
            lblGateway.AutoSize = true;
            lblGateway.Dock = DockStyle.Fill;
            lblGateway.Location = new Point(3, 60);
            lblGateway.Name = "lblGateway";
            lblGateway.Padding = new Padding(0, 5, 0, 0);
            lblGateway.Size = new Size(114, 32);
            lblGateway.TabIndex = 2;
            lblGateway.Text = "# Gateway Address #";
            // 
            // txtSubnet
            // 
            txtSubnet.AutoSize = false;
            txtSubnet.BackColor = SystemColors.Window;
            txtSubnet.Dock = DockStyle.Fill;
            txtSubnet.Location = new Point(123, 33);
            txtSubnet.MaximumSize = new Size(999, 20);
            txtSubnet.MinimumSize = new Size(115, 20);
            txtSubnet.Name = "txtSubnet";
            txtSubnet.ReadOnly = false;
            txtSubnet.Size = new Size(218, 20);
            txtSubnet.TabIndex = 2;
            txtSubnet.Value = (IPAddress)resources.GetObject("txtSubnet.Value");
            txtSubnet.FieldChangedEvent += new EventHandler<FieldChangedEventArgs>(OnFieldChangedEvent);
            txtSubnet.TextChanged += new EventHandler(OnDetailsChanged);
            // 
            // txtGatway
            // 
            txtGatway.AutoSize = false;
            txtGatway.BackColor = SystemColors.Window;
            txtGatway.Dock = DockStyle.Fill;
            txtGatway.Location = new Point(123, 63);
            txtGatway.MaximumSize = new Size(9999, 20);
            txtGatway.MinimumSize = new Size(115, 20);
            txtGatway.Name = "txtGatway";
            txtGatway.ReadOnly = false;
            txtGatway.Size = new Size(218, 20);
            txtGatway.TabIndex = 3;
            txtGatway.Value = (IPAddress)resources.GetObject("txtGatway.Value");
            txtGatway.FieldChangedEvent += new EventHandler<FieldChangedEventArgs>(OnFieldChangedEvent);
            txtGatway.TextChanged += new EventHandler(OnDetailsChanged);
            // 
            // txtIPAddress
            // 
            txtIPAddress.AutoSize = false;
            txtIPAddress.BackColor = SystemColors.Window;
            txtIPAddress.Dock = DockStyle.Fill;
            txtIPAddress.Location = new Point(123, 3);
            txtIPAddress.MaximumSize = new Size(9999, 20);
            txtIPAddress.MinimumSize = new Size(115, 20);
            txtIPAddress.Name = "txtIPAddress";
            txtIPAddress.ReadOnly = false;
            txtIPAddress.Size = new Size(218, 20);
            txtIPAddress.TabIndex = 1;
            txtIPAddress.Value = (IPAddress)resources.GetObject("txtIPAddress.Value");
            txtIPAddress.FieldChangedEvent += new EventHandler<FieldChangedEventArgs>(OnFieldChangedEvent);
            txtIPAddress.TextChanged += new EventHandler(OnDetailsChanged);
            // 
            // lblIpAddress
            // 
            lblIpAddress.AutoSize = true;
            lblIpAddress.Dock = DockStyle.Fill;
            lblIpAddress.Location = new Point(3, 0);
            lblIpAddress.Name = "lblIpAddress";
            lblIpAddress.Padding = new Padding(0, 5, 0, 0);
            lblIpAddress.Size = new Size(114, 30);
            lblIpAddress.TabIndex = 0;
            lblIpAddress.Text = "# IPAddress #";
            // 
            // pnlDhcp
            // 
            pnlDhcp.ColumnCount = 2;
            pnlDhcp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            pnlDhcp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            pnlDhcp.Controls.Add(lblDhcpHost, 0, 0);
            pnlDhcp.Controls.Add(txtDhcpHost, 1, 0);
            pnlDhcp.Dock = DockStyle.Fill;
            pnlDhcp.Location = new Point(0, 0);
            pnlDhcp.Name = "pnlDhcp";
            pnlDhcp.RowCount = 3;
            pnlDhcp.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            pnlDhcp.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            pnlDhcp.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            pnlDhcp.Size = new Size(344, 92);
            pnlDhcp.TabIndex = 2;
            // 
            // lblDhcpHost
            // 
            lblDhcpHost.AutoSize = true;
            lblDhcpHost.Dock = DockStyle.Fill;
            lblDhcpHost.Location = new Point(3, 0);
            lblDhcpHost.Name = "lblDhcpHost";
            lblDhcpHost.Padding = new Padding(0, 5, 0, 0);
            lblDhcpHost.Size = new Size(114, 30);
            lblDhcpHost.TabIndex = 0;
            lblDhcpHost.Text = "# DHCP Host Name #";
            // 
            // txtDhcpHost
            // 
            txtDhcpHost.Dock = DockStyle.Fill;
            txtDhcpHost.Location = new Point(123, 3);
            txtDhcpHost.Name = "txtDhcpHost";
            txtDhcpHost.Size = new Size(218, 20);
            txtDhcpHost.TabIndex = 4;
            txtDhcpHost.TextChanged += new EventHandler(OnDetailsChanged);
            // 
            // lblInstructions
            // 
            lblInstructions.AutoSize = true;
            lblInstructions.Dock = DockStyle.Fill;
            lblInstructions.Location = new Point(3, 0);
            lblInstructions.Name = "lblInstructions";
            lblInstructions.Padding = new Padding(24, 0, 24, 0);
            lblInstructions.Size = new Size(344, 70);
            lblInstructions.TabIndex = 4;
            lblInstructions.Text = "# Instruction";
            lblInstructions.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // VciNetworkSettings
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            Controls.Add(pnlMain);
            Name = "VciNetworkSettings";
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            pnlSwitchView.ResumeLayout(false);
            pnlManualNetwork.ResumeLayout(false);
            pnlManualNetwork.PerformLayout();
            pnlDhcp.ResumeLayout(false);
            pnlDhcp.PerformLayout();
            ResumeLayout(false);
        }
    }
}
