using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    partial class VciWirelessSettings
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSsid = new System.Windows.Forms.Label();
            this.lblEncryption = new System.Windows.Forms.Label();
            this.txtSSID = new System.Windows.Forms.TextBox();
            this.cmbEncryption = new System.Windows.Forms.ComboBox();
            this.pnlMain = new System.Windows.Forms.TableLayoutPanel();
            this.cmbNetwork = new System.Windows.Forms.ComboBox();
            this.lblNetworkType = new System.Windows.Forms.Label();
            this.lblChannel = new System.Windows.Forms.Label();
            this.cmbChannel = new System.Windows.Forms.ComboBox();
            this.cmbDataRate = new System.Windows.Forms.ComboBox();
            this.chkAutoDataRate = new System.Windows.Forms.CheckBox();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSsid
            // 
            this.lblSsid.AutoSize = true;
            this.lblSsid.Location = new System.Drawing.Point(3, 0);
            this.lblSsid.Name = "lblSsid";
            this.lblSsid.Size = new System.Drawing.Size(52, 13);
            this.lblSsid.TabIndex = 0;
            this.lblSsid.Text = "# SSID #";
            // 
            // lblEncryption
            // 
            this.lblEncryption.AutoSize = true;
            this.lblEncryption.Location = new System.Drawing.Point(3, 80);
            this.lblEncryption.Name = "lblEncryption";
            this.lblEncryption.Size = new System.Drawing.Size(77, 13);
            this.lblEncryption.TabIndex = 0;
            this.lblEncryption.Text = "# Encryption #";
            // 
            // txtSSID
            // 
            this.txtSSID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSSID.Location = new System.Drawing.Point(123, 3);
            this.txtSSID.Name = "txtSSID";
            this.txtSSID.Size = new System.Drawing.Size(224, 20);
            this.txtSSID.TabIndex = 0;
            this.txtSSID.TextChanged += new System.EventHandler(this.OnDetailsChanged);
            // 
            // cmbEncryption
            // 
            this.cmbEncryption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbEncryption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEncryption.FormattingEnabled = true;
            this.cmbEncryption.Items.AddRange(new object[] {
            "# None #",
            "# WEP #"});
            this.cmbEncryption.Location = new System.Drawing.Point(123, 83);
            this.cmbEncryption.Name = "cmbEncryption";
            this.cmbEncryption.Size = new System.Drawing.Size(224, 21);
            this.cmbEncryption.TabIndex = 2;
            this.cmbEncryption.SelectedIndexChanged += new System.EventHandler(this.OnDetailsChanged);
            // 
            // pnlMain
            // 
            this.pnlMain.ColumnCount = 2;
            this.pnlMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.pnlMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlMain.Controls.Add(this.lblSsid, 0, 0);
            this.pnlMain.Controls.Add(this.cmbEncryption, 1, 2);
            this.pnlMain.Controls.Add(this.lblEncryption, 0, 2);
            this.pnlMain.Controls.Add(this.cmbNetwork, 1, 1);
            this.pnlMain.Controls.Add(this.lblNetworkType, 0, 1);
            this.pnlMain.Controls.Add(this.txtSSID, 1, 0);
            this.pnlMain.Controls.Add(this.lblChannel, 0, 3);
            this.pnlMain.Controls.Add(this.cmbChannel, 1, 3);
            this.pnlMain.Controls.Add(this.cmbDataRate, 1, 4);
            this.pnlMain.Controls.Add(this.chkAutoDataRate, 0, 4);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.RowCount = 5;
            this.pnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.pnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.pnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.pnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.pnlMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.pnlMain.Size = new System.Drawing.Size(350, 200);
            this.pnlMain.TabIndex = 4;
            // 
            // cmbNetwork
            // 
            this.cmbNetwork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbNetwork.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNetwork.FormattingEnabled = true;
            this.cmbNetwork.Items.AddRange(new object[] {
            "# Ad Hoc - Peer to peer #",
            "# Local Area Network #"});
            this.cmbNetwork.Location = new System.Drawing.Point(123, 43);
            this.cmbNetwork.Name = "cmbNetwork";
            this.cmbNetwork.Size = new System.Drawing.Size(224, 21);
            this.cmbNetwork.TabIndex = 1;
            this.cmbNetwork.SelectedIndexChanged += new System.EventHandler(this.cmbNetwork_SelectedIndexChanged);
            // 
            // lblNetworkType
            // 
            this.lblNetworkType.AutoSize = true;
            this.lblNetworkType.Location = new System.Drawing.Point(3, 40);
            this.lblNetworkType.Name = "lblNetworkType";
            this.lblNetworkType.Size = new System.Drawing.Size(90, 13);
            this.lblNetworkType.TabIndex = 0;
            this.lblNetworkType.Text = "# Network Size #";
            // 
            // lblChannel
            // 
            this.lblChannel.AutoSize = true;
            this.lblChannel.Location = new System.Drawing.Point(3, 120);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(66, 13);
            this.lblChannel.TabIndex = 4;
            this.lblChannel.Text = "# Channel #";
            // 
            // cmbChannel
            // 
            this.cmbChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChannel.FormattingEnabled = true;
            this.cmbChannel.Items.AddRange(new object[] {
            "# Channel 1 #",
            "# Channel 2 #",
            "# Channel 3 #",
            "# Channel 4 #",
            "# Channel 5 #",
            "# Channel 6 #",
            "# Channel 7 #",
            "# Channel 8 #",
            "# Channel 9 #",
            "# Channel 10 #",
            "# Channel 11 #"});
            this.cmbChannel.Location = new System.Drawing.Point(123, 123);
            this.cmbChannel.Name = "cmbChannel";
            this.cmbChannel.Size = new System.Drawing.Size(224, 21);
            this.cmbChannel.TabIndex = 3;
            this.cmbChannel.SelectedIndexChanged += new System.EventHandler(this.OnDetailsChanged);
            // 
            // cmbDataRate
            // 
            this.cmbDataRate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbDataRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataRate.Enabled = false;
            this.cmbDataRate.FormattingEnabled = true;
            this.cmbDataRate.Items.AddRange(new object[] {
            "# 54 Mbps #",
            "# 36 Mbps #",
            "# 24 Mbps #",
            "# 18 Mbps #",
            "# 11 Mbps #",
            "# 5.5 Mbps #",
            "# 2 Mbps #",
            "# 1 Mbps #"});
            this.cmbDataRate.Location = new System.Drawing.Point(123, 163);
            this.cmbDataRate.Name = "cmbDataRate";
            this.cmbDataRate.Size = new System.Drawing.Size(224, 21);
            this.cmbDataRate.TabIndex = 6;
            this.cmbDataRate.SelectedIndexChanged += new System.EventHandler(this.chkAutoDataRate_CheckedChanged);
            // 
            // chkAutoDataRate
            // 
            this.chkAutoDataRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoDataRate.AutoSize = true;
            this.chkAutoDataRate.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoDataRate.Checked = true;
            this.chkAutoDataRate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoDataRate.Location = new System.Drawing.Point(3, 163);
            this.chkAutoDataRate.Name = "chkAutoDataRate";
            this.chkAutoDataRate.Size = new System.Drawing.Size(114, 17);
            this.chkAutoDataRate.TabIndex = 5;
            this.chkAutoDataRate.Text = "# Auto Data Rate #";
            this.chkAutoDataRate.UseVisualStyleBackColor = true;
            this.chkAutoDataRate.CheckedChanged += new System.EventHandler(this.chkAutoDataRate_CheckedChanged);
            // 
            // VciWirelessSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.pnlMain);
            this.Name = "VciWirelessSettings";
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Label lblSsid;
        private Label lblEncryption;
        private TextBox txtSSID;
        private TableLayoutPanel pnlMain;
        private ComboBox cmbEncryption;
        private Label lblChannel;
        private ComboBox cmbChannel;
        private CheckBox chkAutoDataRate;
        private ComboBox cmbDataRate;
        private ComboBox cmbNetwork;
        private Label lblNetworkType;
    }
}
