namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    partial class NetworkInterfaceDetails
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkInterfaceDetails));
            this.chkDhcp = new System.Windows.Forms.CheckBox();
            this.pnlManualNetwork = new System.Windows.Forms.TableLayoutPanel();
            this.lblIpAddress = new System.Windows.Forms.Label();
            this.lblSubnet = new System.Windows.Forms.Label();
            this.lblGateway = new System.Windows.Forms.Label();
            this.txtSubnet = new Brinetra.ThreeG.CommonControls.IPAddressControlLib.IPAddressControl();
            this.txtGatway = new Brinetra.ThreeG.CommonControls.IPAddressControlLib.IPAddressControl();
            this.txtIPAddress = new Brinetra.ThreeG.CommonControls.IPAddressControlLib.IPAddressControl();
            this.lblAdditionalInformation = new System.Windows.Forms.Label();
            this.pnlManualNetwork.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkDhcp
            // 
            this.chkDhcp.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkDhcp.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pnlManualNetwork.SetColumnSpan(this.chkDhcp, 2);
            this.chkDhcp.Enabled = false;
            this.chkDhcp.Location = new System.Drawing.Point(0, 80);
            this.chkDhcp.Margin = new System.Windows.Forms.Padding(0);
            this.chkDhcp.Name = "chkDhcp";
            this.chkDhcp.Size = new System.Drawing.Size(192, 16);
            this.chkDhcp.TabIndex = 0;
            this.chkDhcp.Text = "# Obtain Automatically via DHCP #";
            this.chkDhcp.UseVisualStyleBackColor = true;
            // 
            // pnlManualNetwork
            // 
            this.pnlManualNetwork.ColumnCount = 2;
            this.pnlManualNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.pnlManualNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlManualNetwork.Controls.Add(this.chkDhcp, 0, 1);
            this.pnlManualNetwork.Controls.Add(this.lblIpAddress, 0, 2);
            this.pnlManualNetwork.Controls.Add(this.lblSubnet, 0, 3);
            this.pnlManualNetwork.Controls.Add(this.lblGateway, 0, 4);
            this.pnlManualNetwork.Controls.Add(this.txtSubnet, 1, 3);
            this.pnlManualNetwork.Controls.Add(this.txtGatway, 1, 4);
            this.pnlManualNetwork.Controls.Add(this.txtIPAddress, 1, 2);
            this.pnlManualNetwork.Controls.Add(this.lblAdditionalInformation, 0, 0);
            this.pnlManualNetwork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlManualNetwork.Location = new System.Drawing.Point(0, 0);
            this.pnlManualNetwork.Name = "pnlManualNetwork";
            this.pnlManualNetwork.RowCount = 5;
            this.pnlManualNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlManualNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.pnlManualNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.pnlManualNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.pnlManualNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.pnlManualNetwork.Size = new System.Drawing.Size(350, 200);
            this.pnlManualNetwork.TabIndex = 5;
            // 
            // lblIpAddress
            // 
            this.lblIpAddress.AutoSize = true;
            this.lblIpAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIpAddress.Enabled = false;
            this.lblIpAddress.Location = new System.Drawing.Point(3, 104);
            this.lblIpAddress.Name = "lblIpAddress";
            this.lblIpAddress.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblIpAddress.Size = new System.Drawing.Size(114, 32);
            this.lblIpAddress.TabIndex = 0;
            this.lblIpAddress.Text = "# IPAddress #";
            // 
            // lblSubnet
            // 
            this.lblSubnet.AutoSize = true;
            this.lblSubnet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSubnet.Enabled = false;
            this.lblSubnet.Location = new System.Drawing.Point(3, 136);
            this.lblSubnet.Name = "lblSubnet";
            this.lblSubnet.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblSubnet.Size = new System.Drawing.Size(114, 32);
            this.lblSubnet.TabIndex = 1;
            this.lblSubnet.Text = "# Subnet Address #";
            // 
            // lblGateway
            // 
            this.lblGateway.AutoSize = true;
            this.lblGateway.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGateway.Enabled = false;
            this.lblGateway.Location = new System.Drawing.Point(3, 168);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.lblGateway.Size = new System.Drawing.Size(114, 32);
            this.lblGateway.TabIndex = 2;
            this.lblGateway.Text = "# Gateway Address #";
            // 
            // txtSubnet
            // 
            this.txtSubnet.AutoSize = false;
            this.txtSubnet.BackColor = global::System.Drawing.SystemColors.Window;
            this.txtSubnet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSubnet.Enabled = false;
            this.txtSubnet.Location = new System.Drawing.Point(123, 139);
            this.txtSubnet.MaximumSize = new System.Drawing.Size(999, 20);
            this.txtSubnet.MinimumSize = new System.Drawing.Size(115, 20);
            this.txtSubnet.Name = "txtSubnet";
            this.txtSubnet.ReadOnly = true;
            this.txtSubnet.Size = new System.Drawing.Size(224, 20);
            this.txtSubnet.TabIndex = 2;
            this.txtSubnet.Value = ((System.Net.IPAddress)(resources.GetObject("txtSubnet.Value")));
            this.txtSubnet.TextChanged += new System.EventHandler(this.OnDetailsChanged);
            // 
            // txtGatway
            // 
            this.txtGatway.AutoSize = false;
            this.txtGatway.BackColor = global::System.Drawing.SystemColors.Window;
            this.txtGatway.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtGatway.Enabled = false;
            this.txtGatway.Location = new System.Drawing.Point(123, 171);
            this.txtGatway.MaximumSize = new System.Drawing.Size(9999, 20);
            this.txtGatway.MinimumSize = new System.Drawing.Size(115, 20);
            this.txtGatway.Name = "txtGatway";
            this.txtGatway.ReadOnly = true;
            this.txtGatway.Size = new System.Drawing.Size(224, 20);
            this.txtGatway.TabIndex = 3;
            this.txtGatway.Value = ((System.Net.IPAddress)(resources.GetObject("txtGatway.Value")));
            this.txtGatway.TextChanged += new System.EventHandler(this.OnDetailsChanged);
            // 
            // txtIPAddress
            // 
            this.txtIPAddress.AutoSize = false;
            this.txtIPAddress.BackColor = global::System.Drawing.SystemColors.Window;
            this.txtIPAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtIPAddress.Enabled = false;
            this.txtIPAddress.Location = new System.Drawing.Point(123, 107);
            this.txtIPAddress.MaximumSize = new System.Drawing.Size(9999, 20);
            this.txtIPAddress.MinimumSize = new System.Drawing.Size(115, 20);
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.ReadOnly = true;
            this.txtIPAddress.Size = new System.Drawing.Size(224, 20);
            this.txtIPAddress.TabIndex = 1;
            this.txtIPAddress.Value = ((System.Net.IPAddress)(resources.GetObject("txtIPAddress.Value")));
            this.txtIPAddress.TextChanged += new System.EventHandler(this.OnDetailsChanged);
            // 
            // lblAdditionalInformation
            // 
            this.lblAdditionalInformation.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAdditionalInformation.AutoSize = true;
            this.pnlManualNetwork.SetColumnSpan(this.lblAdditionalInformation, 2);
            this.lblAdditionalInformation.Location = new System.Drawing.Point(116, 29);
            this.lblAdditionalInformation.Name = "lblAdditionalInformation";
            this.lblAdditionalInformation.Size = new System.Drawing.Size(118, 13);
            this.lblAdditionalInformation.TabIndex = 4;
            this.lblAdditionalInformation.Text = "# Additional Information";
            // 
            // NetworkInterfaceDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.pnlManualNetwork);
            this.Name = "NetworkInterfaceDetails";
            this.pnlManualNetwork.ResumeLayout(false);
            this.pnlManualNetwork.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox chkDhcp;
        private System.Windows.Forms.TableLayoutPanel pnlManualNetwork;
        private System.Windows.Forms.Label lblIpAddress;
        private System.Windows.Forms.Label lblSubnet;
        private System.Windows.Forms.Label lblGateway;
        private Brinetra.ThreeG.CommonControls.IPAddressControlLib.IPAddressControl txtSubnet;
        private Brinetra.ThreeG.CommonControls.IPAddressControlLib.IPAddressControl txtGatway;
        private Brinetra.ThreeG.CommonControls.IPAddressControlLib.IPAddressControl txtIPAddress;
        private System.Windows.Forms.Label lblAdditionalInformation;
    }
}
