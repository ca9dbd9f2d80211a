namespace ConfigurationUtility
{
    partial class ConfigUtilityMainForm
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponentPart3()
        {

            Cdss4BluetoothGroup.Controls.Add(this.Cdss4BluetoothAddress);
            Cdss4BluetoothGroup.Location = new System.Drawing.Point(382, 69);
            Cdss4BluetoothGroup.Name = "Cdss4BluetoothGroup";
            Cdss4BluetoothGroup.Size = new System.Drawing.Size(371, 221);
            Cdss4BluetoothGroup.TabIndex = 3;
            Cdss4BluetoothGroup.TabStop = false;
            Cdss4BluetoothGroup.Text = "Bluetooth Address";
            // 
            // listViewCDSS4
            // 
            this.listViewCDSS4.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.listViewCDSS4.AutoArrange = false;
            this.listViewCDSS4.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                this.Header3});
            this.listViewCDSS4.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewCDSS4.HideSelection = false;
            this.listViewCDSS4.Location = new System.Drawing.Point(45, 128);
            this.listViewCDSS4.Name = "listViewCDSS4";
            this.listViewCDSS4.Size = new System.Drawing.Size(285, 63);
            this.listViewCDSS4.TabIndex = 13;
            this.listViewCDSS4.UseCompatibleStateImageBehavior = false;
            this.listViewCDSS4.View = System.Windows.Forms.View.Details;
            this.listViewCDSS4.Visible = false;
            this.listViewCDSS4.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.BluetoothItemlistView_ItemMouseHover);
            this.listViewCDSS4.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewCDSS4_ItemSelectionChanged);
            this.listViewCDSS4.MouseEnter += new System.EventHandler(this.BluetoothItemlistView_MouseEnter);
            this.listViewCDSS4.MouseLeave += new System.EventHandler(this.BluetoothItemlistView_MouseLeave);
            // 
            // Header3
            // 
            this.Header3.Width = 300;
            // 
            // lblCDSS4BTScanStatus
            // 
            this.lblCDSS4BTScanStatus.AutoSize = true;
            this.lblCDSS4BTScanStatus.Location = new System.Drawing.Point(42, 102);
            this.lblCDSS4BTScanStatus.Name = "lblCDSS4BTScanStatus";
            this.lblCDSS4BTScanStatus.Size = new System.Drawing.Size(86, 16);
            this.lblCDSS4BTScanStatus.TabIndex = 12;
            this.lblCDSS4BTScanStatus.Text = "scan status";
            // 
            // btnCDSS4BTDeviceScan
            // 
            this.btnCDSS4BTDeviceScan.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnCDSS4BTDeviceScan.Location = new System.Drawing.Point(237, 35);
            this.btnCDSS4BTDeviceScan.Name = "btnCDSS4BTDeviceScan";
            this.btnCDSS4BTDeviceScan.Size = new System.Drawing.Size(93, 39);
            this.btnCDSS4BTDeviceScan.TabIndex = 10;
            this.btnCDSS4BTDeviceScan.Text = "Scan";
            this.btnCDSS4BTDeviceScan.UseVisualStyleBackColor = true;
            this.btnCDSS4BTDeviceScan.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnCDSS4BTDeviceScan_MouseUp);
            // 
            // Cdss4BluetoothAddress
            // 
            this.Cdss4BluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Cdss4BluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.Cdss4BluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.Cdss4BluetoothAddress.Name = "Cdss4BluetoothAddress";
            this.Cdss4BluetoothAddress.PromptChar = '#';
            this.Cdss4BluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.Cdss4BluetoothAddress.TabIndex = 0;
            this.Cdss4BluetoothAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BluetoothAddress_KeyDown);
            this.Cdss4BluetoothAddress.Leave += new System.EventHandler(this.Cdss4BluetoothAddress_Leave);
            // 
            // Cdss4PortGroup
            // 
            Cdss4PortGroup.Controls.Add(this.AnotherCdss4Portcombo);
            Cdss4PortGroup.Location = new System.Drawing.Point(16, 197);
            Cdss4PortGroup.Name = "Cdss4PortGroup";
            Cdss4PortGroup.Size = new System.Drawing.Size(360, 93);
            Cdss4PortGroup.TabIndex = 2;
            Cdss4PortGroup.TabStop = false;
            Cdss4PortGroup.Text = "Port";
            // 
            // AnotherCdss4Portcombo
            // 
            this.AnotherCdss4Portcombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.AnotherCdss4Portcombo.FormattingEnabled = true;
            this.AnotherCdss4Portcombo.Location = new System.Drawing.Point(16, 39);
            this.AnotherCdss4Portcombo.Name = "AnotherCdss4Portcombo";
            this.AnotherCdss4Portcombo.Size = new System.Drawing.Size(325, 24);
            this.AnotherCdss4Portcombo.TabIndex = 0;
            this.AnotherCdss4Portcombo.Leave += new System.EventHandler(this.Cdss4Portcombo_Leave);
            // 
            // CDSS4ConnectionGroup
            //
            CDSS4ConnectionGroup.Controls.Add(this.Cdss4EmulatorRadio);
            CDSS4ConnectionGroup.Controls.Add(this.Cdss4WirelessRadio);
            CDSS4ConnectionGroup.Controls.Add(this.Cdss4WiredRadio);
            CDSS4ConnectionGroup.Controls.Add(this.Cdss4NotInUseRadio);
            CDSS4ConnectionGroup.Location = new System.Drawing.Point(16, 69);
            CDSS4ConnectionGroup.Name = "CDSS4ConnectionGroup";
            CDSS4ConnectionGroup.Size = new System.Drawing.Size(360, 118);
            CDSS4ConnectionGroup.TabIndex = 1;
            CDSS4ConnectionGroup.TabStop = false;
            CDSS4ConnectionGroup.Text = "Connection";
            // 
            // Cdss4EmulatorRadio
            // 
            this.Cdss4EmulatorRadio.AutoSize = true;
            this.Cdss4EmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.Cdss4EmulatorRadio.Name = "Cdss4EmulatorRadio";
            this.Cdss4EmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.Cdss4EmulatorRadio.TabIndex = 3;
            this.Cdss4EmulatorRadio.TabStop = true;
            this.Cdss4EmulatorRadio.Text = "Emulator";
            this.Cdss4EmulatorRadio.UseVisualStyleBackColor = true;
            this.Cdss4EmulatorRadio.CheckedChanged += new System.EventHandler(this.Cdss4ConnectionChanged);
            // 
            // Cdss4WirelessRadio
            // 
            this.Cdss4WirelessRadio.AutoSize = true;
            this.Cdss4WirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.Cdss4WirelessRadio.Name = "Cdss4WirelessRadio";
            this.Cdss4WirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.Cdss4WirelessRadio.TabIndex = 2;
            this.Cdss4WirelessRadio.TabStop = true;
            this.Cdss4WirelessRadio.Text = "Wireless";
            this.Cdss4WirelessRadio.UseVisualStyleBackColor = true;
            this.Cdss4WirelessRadio.CheckedChanged += new System.EventHandler(this.Cdss4ConnectionChanged);
            // 
            // Cdss4WiredRadio
            // 
            this.Cdss4WiredRadio.AutoSize = true;
            this.Cdss4WiredRadio.Location = new System.Drawing.Point(30, 57);
            this.Cdss4WiredRadio.Name = "Cdss4WiredRadio";
            this.Cdss4WiredRadio.Size = new System.Drawing.Size(63, 20);
            this.Cdss4WiredRadio.TabIndex = 1;
            this.Cdss4WiredRadio.TabStop = true;
            this.Cdss4WiredRadio.Text = "Wired";
            this.Cdss4WiredRadio.UseVisualStyleBackColor = true;
            this.Cdss4WiredRadio.CheckedChanged += new System.EventHandler(this.Cdss4ConnectionChanged);
            // 
            // Cdss4NotInUseRadio
            // 
            this.Cdss4NotInUseRadio.AutoSize = true;
            this.Cdss4NotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.Cdss4NotInUseRadio.Name = "Cdss4NotInUseRadio";
            this.Cdss4NotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.Cdss4NotInUseRadio.TabIndex = 0;
            this.Cdss4NotInUseRadio.TabStop = true;
            this.Cdss4NotInUseRadio.Text = "Not in use";
            this.Cdss4NotInUseRadio.UseVisualStyleBackColor = true;
            this.Cdss4NotInUseRadio.CheckedChanged += new System.EventHandler(this.Cdss4ConnectionChanged);
            // 
            // Cdss4TabTitleLabel
            // 
            this.Cdss4TabTitleLabel.AutoSize = true;
            this.Cdss4TabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cdss4TabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.Cdss4TabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.Cdss4TabTitleLabel.Name = "Cdss4TabTitleLabel";
            this.Cdss4TabTitleLabel.Size = new System.Drawing.Size(460, 18);
            this.Cdss4TabTitleLabel.TabIndex = 0;
            this.Cdss4TabTitleLabel.Text = "CDSS4 Battery Tachometer and Oil Temperature Probe";
            // 
            // IxlarenTab
            // 
            this.IxlarenTab.Controls.Add(this.grpIXLARENStatus);
            this.IxlarenTab.Controls.Add(this.IXLARENConfigureGroup);
            this.IxlarenTab.Controls.Add(this.label43);
            this.IxlarenTab.Controls.Add(this.IxlarenConnectionGroup);
            this.IxlarenTab.Location = new System.Drawing.Point(4, 55);
            this.IxlarenTab.Name = "IxlarenTab";
            this.IxlarenTab.Padding = new System.Windows.Forms.Padding(3);
            this.IxlarenTab.Size = new System.Drawing.Size(771, 343);
            this.IxlarenTab.TabIndex = 21;
            this.IxlarenTab.Text = "IXLAREN Server";
            this.IxlarenTab.UseVisualStyleBackColor = true;
            // 
            // grpIXLARENStatus
            // 
            this.grpIXLARENStatus.Controls.Add(this.lblIXLARENStatus);
            this.grpIXLARENStatus.Location = new System.Drawing.Point(296, 60);
            this.grpIXLARENStatus.Name = "grpIXLARENStatus";
            this.grpIXLARENStatus.Size = new System.Drawing.Size(458, 254);
            this.grpIXLARENStatus.TabIndex = 25;
            this.grpIXLARENStatus.TabStop = false;
            this.grpIXLARENStatus.Text = "Connection Properties";
            // 
            // lblIXLARENStatus
            // 
            this.lblIXLARENStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblIXLARENStatus.Location = new System.Drawing.Point(3, 19);
            this.lblIXLARENStatus.Name = "lblIXLARENStatus";
            this.lblIXLARENStatus.Padding = new System.Windows.Forms.Padding(10);
            this.lblIXLARENStatus.Size = new System.Drawing.Size(452, 232);
            this.lblIXLARENStatus.TabIndex = 0;
            // 
            // IXLARENConfigureGroup
            // 
            this.IXLARENConfigureGroup.Controls.Add(this.btnIXLARENOpenFile);
            this.IXLARENConfigureGroup.Location = new System.Drawing.Point(28, 60);
            this.IXLARENConfigureGroup.Name = "IXLARENConfigureGroup";
            this.IXLARENConfigureGroup.Size = new System.Drawing.Size(250, 118);
            this.IXLARENConfigureGroup.TabIndex = 24;
            this.IXLARENConfigureGroup.TabStop = false;
            this.IXLARENConfigureGroup.Text = "Configure IXLAREN Connection";
            // 
            // btnIXLARENOpenFile
            // 
            this.btnIXLARENOpenFile.Location = new System.Drawing.Point(14, 41);
            this.btnIXLARENOpenFile.Name = "btnIXLARENOpenFile";
            this.btnIXLARENOpenFile.Size = new System.Drawing.Size(87, 49);
            this.btnIXLARENOpenFile.TabIndex = 1;
            this.btnIXLARENOpenFile.Text = "IXLAREN Files";
            this.btnIXLARENOpenFile.UseVisualStyleBackColor = true;
            this.btnIXLARENOpenFile.Click += new System.EventHandler(this.IXLARENBrowseToPropertyFile);
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label43.ForeColor = System.Drawing.Color.Blue;
            this.label43.Location = new System.Drawing.Point(37, 21);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(154, 18);
            this.label43.TabIndex = 23;
            this.label43.Text = "IXLAREN Connection ";
            // 
            // IxlarenConnectionGroup
            // 
            this.IxlarenConnectionGroup.Controls.Add(this.IxlarenNotInUseRadio);
            this.IxlarenConnectionGroup.Controls.Add(this.IxlarenEnabledRadio);
            this.IxlarenConnectionGroup.Location = new System.Drawing.Point(28, 196);
            this.IxlarenConnectionGroup.Name = "IxlarenConnectionGroup";
            this.IxlarenConnectionGroup.Size = new System.Drawing.Size(250, 118);
            this.IxlarenConnectionGroup.TabIndex = 21;
            this.IxlarenConnectionGroup.TabStop = false;
            this.IxlarenConnectionGroup.Text = "Connection";
            // 
            // IxlarenNotInUseRadio
            // 
            this.IxlarenNotInUseRadio.AutoSize = true;
            this.IxlarenNotInUseRadio.Location = new System.Drawing.Point(17, 69);
            this.IxlarenNotInUseRadio.Name = "IxlarenNotInUseRadio";
            this.IxlarenNotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.IxlarenNotInUseRadio.TabIndex = 8;
            this.IxlarenNotInUseRadio.TabStop = true;
            this.IxlarenNotInUseRadio.Text = "Not in use";
            this.IxlarenNotInUseRadio.UseVisualStyleBackColor = true;
            this.IxlarenNotInUseRadio.CheckedChanged += new System.EventHandler(this.IXLARENConnectionChanged);
            // 
            // IxlarenEnabledRadio
            // 
            this.IxlarenEnabledRadio.AutoSize = true;
            this.IxlarenEnabledRadio.Location = new System.Drawing.Point(17, 32);
            this.IxlarenEnabledRadio.Name = "IxlarenEnabledRadio";
            this.IxlarenEnabledRadio.Size = new System.Drawing.Size(68, 20);
            this.IxlarenEnabledRadio.TabIndex = 1;
            this.IxlarenEnabledRadio.TabStop = true;
            this.IxlarenEnabledRadio.Text = "In Use";
            this.IxlarenEnabledRadio.UseVisualStyleBackColor = true;
            this.IxlarenEnabledRadio.CheckedChanged += new System.EventHandler(this.IXLARENConnectionChanged);
            // 
            // Cdss10Tab
            // 
            this.Cdss10Tab.Controls.Add(this.Cdss10BluetoothGroupBox);
            this.Cdss10Tab.Controls.Add(this.Cdss10PortGroup);
            this.Cdss10Tab.Controls.Add(this.Cdss10ConnectionGroup);
            this.Cdss10Tab.Controls.Add(this.Cdss10TabTitleLabel);
            this.Cdss10Tab.Location = new System.Drawing.Point(4, 55);
            this.Cdss10Tab.Name = "Cdss10Tab";
            this.Cdss10Tab.Padding = new System.Windows.Forms.Padding(3);
            this.Cdss10Tab.Size = new System.Drawing.Size(771, 343);
            this.Cdss10Tab.TabIndex = 20;
            this.Cdss10Tab.Text = "CDSS10";
            this.Cdss10Tab.UseVisualStyleBackColor = true;
            // 
            // Cdss10BluetoothGroupBox
            // 
            this.Cdss10BluetoothGroupBox.Controls.Add(this.listViewCDSS10);
            this.Cdss10BluetoothGroupBox.Controls.Add(this.lblCDSS10BTScanStatus);
            this.Cdss10BluetoothGroupBox.Controls.Add(this.btnCDSS10BTDeviceScan);
            this.Cdss10BluetoothGroupBox.Controls.Add(this.Cdss10BluetoothAddress);
            this.Cdss10BluetoothGroupBox.Location = new System.Drawing.Point(382, 69);
            this.Cdss10BluetoothGroupBox.Name = "Cdss10BluetoothGroupBox";
            this.Cdss10BluetoothGroupBox.Size = new System.Drawing.Size(371, 221);
            this.Cdss10BluetoothGroupBox.TabIndex = 3;
            this.Cdss10BluetoothGroupBox.TabStop = false;
            this.Cdss10BluetoothGroupBox.Text = "Bluetooth Address";
            // 
            // listViewCDSS10
            // 
            this.listViewCDSS10.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.listViewCDSS10.AutoArrange = false;
            this.listViewCDSS10.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Header6});
            this.listViewCDSS10.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewCDSS10.HideSelection = false;
            this.listViewCDSS10.Location = new System.Drawing.Point(45, 128);
            this.listViewCDSS10.Name = "listViewCDSS10";
            this.listViewCDSS10.Size = new System.Drawing.Size(285, 63);
            this.listViewCDSS10.TabIndex = 14;
            this.listViewCDSS10.UseCompatibleStateImageBehavior = false;
            this.listViewCDSS10.View = System.Windows.Forms.View.Details;
            this.listViewCDSS10.Visible = false;
            this.listViewCDSS10.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.BluetoothItemlistView_ItemMouseHover);
            this.listViewCDSS10.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewCDSS10_ItemSelectionChanged);
            this.listViewCDSS10.MouseEnter += new System.EventHandler(this.BluetoothItemlistView_MouseEnter);
            this.listViewCDSS10.MouseLeave += new System.EventHandler(this.BluetoothItemlistView_MouseLeave);
            // 
            // Header6
            // 
            this.Header6.Width = 300;
            // 
            // lblCDSS10BTScanStatus
            // 
            this.lblCDSS10BTScanStatus.AutoSize = true;
            this.lblCDSS10BTScanStatus.Location = new System.Drawing.Point(42, 89);
            this.lblCDSS10BTScanStatus.Name = "lblCDSS10BTScanStatus";
            this.lblCDSS10BTScanStatus.Size = new System.Drawing.Size(86, 16);
            this.lblCDSS10BTScanStatus.TabIndex = 13;
            this.lblCDSS10BTScanStatus.Text = "scan status";
            // 
            // btnCDSS10BTDeviceScan
            // 
            this.btnCDSS10BTDeviceScan.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnCDSS10BTDeviceScan.Location = new System.Drawing.Point(237, 35);
            this.btnCDSS10BTDeviceScan.Name = "btnCDSS10BTDeviceScan";
            this.btnCDSS10BTDeviceScan.Size = new System.Drawing.Size(93, 39);
            this.btnCDSS10BTDeviceScan.TabIndex = 10;
            this.btnCDSS10BTDeviceScan.Text = "Scan";
            this.btnCDSS10BTDeviceScan.UseVisualStyleBackColor = true;
            this.btnCDSS10BTDeviceScan.Visible = false;
            this.btnCDSS10BTDeviceScan.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnCDSS10BTDeviceScan_MouseUp);
            // 
            // Cdss10BluetoothAddress
            // 
            this.Cdss10BluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Cdss10BluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.Cdss10BluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.Cdss10BluetoothAddress.Name = "Cdss10BluetoothAddress";
            this.Cdss10BluetoothAddress.PromptChar = '#';
            this.Cdss10BluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.Cdss10BluetoothAddress.TabIndex = 0;
            this.Cdss10BluetoothAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BluetoothAddress_KeyDown);
            this.Cdss10BluetoothAddress.Leave += new System.EventHandler(this.Cdss10BluetoothAddress_Leave);
            // 
            // Cdss10PortGroup
            // 
            this.Cdss10PortGroup.Controls.Add(this.Cdss10PortCombo);
            this.Cdss10PortGroup.Location = new System.Drawing.Point(16, 197);
            this.Cdss10PortGroup.Name = "Cdss10PortGroup";
            this.Cdss10PortGroup.Size = new System.Drawing.Size(360, 93);
            this.Cdss10PortGroup.TabIndex = 2;
            this.Cdss10PortGroup.TabStop = false;
            this.Cdss10PortGroup.Text = "Port";
            // 
            // Cdss10PortCombo
            // 
            this.Cdss10PortCombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Cdss10PortCombo.FormattingEnabled = true;
            this.Cdss10PortCombo.Location = new System.Drawing.Point(16, 39);
            this.Cdss10PortCombo.Name = "Cdss10PortCombo";
            this.Cdss10PortCombo.Size = new System.Drawing.Size(325, 24);
            this.Cdss10PortCombo.TabIndex = 0;
            this.Cdss10PortCombo.Leave += new System.EventHandler(this.Cdss10Portcombo_Leave);
            // 
            // Cdss10ConnectionGroup
            // 
            this.Cdss10ConnectionGroup.Controls.Add(this.Cdss10NotInUseRadio);
            this.Cdss10ConnectionGroup.Controls.Add(this.Cdss10EmulatorRadio);
            this.Cdss10ConnectionGroup.Controls.Add(this.Cdss10WiredRadio);
            this.Cdss10ConnectionGroup.Controls.Add(this.Cdss10WirelessRadio);
            this.Cdss10ConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.Cdss10ConnectionGroup.Name = "Cdss10ConnectionGroup";
            this.Cdss10ConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.Cdss10ConnectionGroup.TabIndex = 1;
            this.Cdss10ConnectionGroup.TabStop = false;
            this.Cdss10ConnectionGroup.Text = "Connection";
            // 
            // Cdss10NotInUseRadio
            // 
            this.Cdss10NotInUseRadio.AutoSize = true;
            this.Cdss10NotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.Cdss10NotInUseRadio.Name = "Cdss10NotInUseRadio";
            this.Cdss10NotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.Cdss10NotInUseRadio.TabIndex = 0;
            this.Cdss10NotInUseRadio.TabStop = true;
            this.Cdss10NotInUseRadio.Text = "Not in use";
            this.Cdss10NotInUseRadio.UseVisualStyleBackColor = true;
            this.Cdss10NotInUseRadio.CheckedChanged += new System.EventHandler(this.Cdss10ConnectionChanged);
            // 
            // Cdss10EmulatorRadio
            // 
            this.Cdss10EmulatorRadio.AutoSize = true;
            this.Cdss10EmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.Cdss10EmulatorRadio.Name = "Cdss10EmulatorRadio";
            this.Cdss10EmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.Cdss10EmulatorRadio.TabIndex = 3;
            this.Cdss10EmulatorRadio.TabStop = true;
            this.Cdss10EmulatorRadio.Text = "Emulator";
            this.Cdss10EmulatorRadio.UseVisualStyleBackColor = true;
            this.Cdss10EmulatorRadio.CheckedChanged += new System.EventHandler(this.Cdss10ConnectionChanged);
            // 
            // Cdss10WiredRadio
            // 
            this.Cdss10WiredRadio.AutoSize = true;
            this.Cdss10WiredRadio.Location = new System.Drawing.Point(30, 59);
            this.Cdss10WiredRadio.Name = "Cdss10WiredRadio";
            this.Cdss10WiredRadio.Size = new System.Drawing.Size(63, 20);
            this.Cdss10WiredRadio.TabIndex = 1;
            this.Cdss10WiredRadio.TabStop = true;
            this.Cdss10WiredRadio.Text = "Wired";
            this.Cdss10WiredRadio.UseVisualStyleBackColor = true;
            this.Cdss10WiredRadio.CheckedChanged += new System.EventHandler(this.Cdss10ConnectionChanged);
            // 
            // Cdss10WirelessRadio
            // 
            this.Cdss10WirelessRadio.AutoSize = true;
            this.Cdss10WirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.Cdss10WirelessRadio.Name = "Cdss10WirelessRadio";
            this.Cdss10WirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.Cdss10WirelessRadio.TabIndex = 2;
            this.Cdss10WirelessRadio.TabStop = true;
            this.Cdss10WirelessRadio.Text = "Wireless";
            this.Cdss10WirelessRadio.UseVisualStyleBackColor = true;
            this.Cdss10WirelessRadio.CheckedChanged += new System.EventHandler(this.Cdss10ConnectionChanged);
            // 
            // Cdss10TabTitleLabel
            // 
            this.Cdss10TabTitleLabel.AutoSize = true;
            this.Cdss10TabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cdss10TabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.Cdss10TabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.Cdss10TabTitleLabel.Name = "Cdss10TabTitleLabel";
            this.Cdss10TabTitleLabel.Size = new System.Drawing.Size(357, 18);
            this.Cdss10TabTitleLabel.TabIndex = 0;
            this.Cdss10TabTitleLabel.Text = "Combined vibration and battery tachomter";
            // 
            // languageTab
            // 
            this.languageTab.Controls.Add(this.LanguageSelectionGroup);
            this.languageTab.Location = new System.Drawing.Point(4, 55);
            this.languageTab.Name = "languageTab";
            this.languageTab.Size = new System.Drawing.Size(771, 343);
            this.languageTab.TabIndex = 12;
            this.languageTab.Text = "Language";
            this.languageTab.UseVisualStyleBackColor = true;
            // 
            // LanguageSelectionGroup
            // 
            this.LanguageSelectionGroup.Controls.Add(this.languageCombo);
            this.LanguageSelectionGroup.Location = new System.Drawing.Point(74, 123);
            this.LanguageSelectionGroup.Name = "LanguageSelectionGroup";
            this.LanguageSelectionGroup.Size = new System.Drawing.Size(622, 103);
            this.LanguageSelectionGroup.TabIndex = 0;
            this.LanguageSelectionGroup.TabStop = false;
            this.LanguageSelectionGroup.Text = "Language";
            // 
            // languageCombo
            // 
            this.languageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageCombo.FormattingEnabled = true;
            this.languageCombo.Location = new System.Drawing.Point(166, 38);
            this.languageCombo.Name = "languageCombo";
            this.languageCombo.Size = new System.Drawing.Size(291, 24);
            this.languageCombo.TabIndex = 0;
            this.languageCombo.SelectionChangeCommitted += new System.EventHandler(this.languageCombo_SelectionChangeCommitted);
            // 
            // EOBDTab
            // 
            this.EOBDTab.Controls.Add(this.EOBDBluetoothGroup);
            this.EOBDTab.Controls.Add(this.EOBDTabTitleLabel);
            this.EOBDTab.Controls.Add(this.EOBDConnectionGroup);
            this.EOBDTab.Controls.Add(this.EOBDPassThruGroup);
            this.EOBDTab.Controls.Add(this.EOBDPassthruInformationGroup);
            this.EOBDTab.Location = new System.Drawing.Point(4, 55);
            this.EOBDTab.Name = "EOBDTab";
            this.EOBDTab.Padding = new System.Windows.Forms.Padding(3);
            this.EOBDTab.Size = new System.Drawing.Size(771, 343);
            this.EOBDTab.TabIndex = 14;
            this.EOBDTab.Text = "EOBD Module";
            this.EOBDTab.UseVisualStyleBackColor = true;
            // 
            // EOBDBluetoothGroup
            // 
            this.EOBDBluetoothGroup.Controls.Add(this.lblEOBDBluetoothStatus);
            this.EOBDBluetoothGroup.Controls.Add(this.labelEOBDConfiguredDevice);
            this.EOBDBluetoothGroup.Controls.Add(this.comboBoxEOBD);
            this.EOBDBluetoothGroup.Controls.Add(this.btnEOBDBluetoothScan);
            this.EOBDBluetoothGroup.Location = new System.Drawing.Point(348, 105);
            this.EOBDBluetoothGroup.Name = "EOBDBluetoothGroup";
            this.EOBDBluetoothGroup.Size = new System.Drawing.Size(406, 120);
            this.EOBDBluetoothGroup.TabIndex = 12;
            this.EOBDBluetoothGroup.TabStop = false;
            this.EOBDBluetoothGroup.Text = "Bluetooth address";
            // 
            // lblEOBDBluetoothStatus
            // 
            this.lblEOBDBluetoothStatus.Location = new System.Drawing.Point(6, 62);
            this.lblEOBDBluetoothStatus.Name = "lblEOBDBluetoothStatus";
            this.lblEOBDBluetoothStatus.Size = new System.Drawing.Size(295, 21);
            this.lblEOBDBluetoothStatus.TabIndex = 16;
            // 
            // labelEOBDConfiguredDevice
            // 
            this.labelEOBDConfiguredDevice.Location = new System.Drawing.Point(3, 24);
            this.labelEOBDConfiguredDevice.Name = "labelEOBDConfiguredDevice";
            this.labelEOBDConfiguredDevice.Size = new System.Drawing.Size(379, 19);
            this.labelEOBDConfiguredDevice.TabIndex = 15;
            // 
            // comboBoxEOBD
            // 
            this.comboBoxEOBD.Enabled = false;
            this.comboBoxEOBD.FormattingEnabled = true;
            this.comboBoxEOBD.Location = new System.Drawing.Point(6, 86);
            this.comboBoxEOBD.Name = "comboBoxEOBD";
            this.comboBoxEOBD.Size = new System.Drawing.Size(394, 24);
            this.comboBoxEOBD.TabIndex = 13;
            this.comboBoxEOBD.SelectedIndexChanged += new System.EventHandler(this.comboBoxEOBD_SelectedIndexChanged_1);
            // 
            // btnEOBDBluetoothScan
            // 
            this.btnEOBDBluetoothScan.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnEOBDBluetoothScan.Location = new System.Drawing.Point(307, 46);
            this.btnEOBDBluetoothScan.Name = "btnEOBDBluetoothScan";
            this.btnEOBDBluetoothScan.Size = new System.Drawing.Size(93, 39);
            this.btnEOBDBluetoothScan.TabIndex = 8;
            this.btnEOBDBluetoothScan.Text = "Scan";
            this.btnEOBDBluetoothScan.UseVisualStyleBackColor = true;
            this.btnEOBDBluetoothScan.MouseUp += new System.Windows.Forms.MouseEventHandler(this.EOBDBluetoothScanButton_MouseUp);
            // 
            // EOBDTabTitleLabel
            // 
            this.EOBDTabTitleLabel.AutoSize = true;
            this.EOBDTabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EOBDTabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.EOBDTabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.EOBDTabTitleLabel.Name = "EOBDTabTitleLabel";
            this.EOBDTabTitleLabel.Size = new System.Drawing.Size(135, 18);
            this.EOBDTabTitleLabel.TabIndex = 11;
            this.EOBDTabTitleLabel.Text = "EOBD Interface";
            // 
            // EOBDConnectionGroup
            // 
            this.EOBDConnectionGroup.Controls.Add(this.pnlPassThruWithManualModeControls);
            this.EOBDConnectionGroup.Controls.Add(this.pnlPassThruWithConfigApp);
            this.EOBDConnectionGroup.Location = new System.Drawing.Point(16, 105);
            this.EOBDConnectionGroup.Name = "EOBDConnectionGroup";
            this.EOBDConnectionGroup.Size = new System.Drawing.Size(322, 120);
            this.EOBDConnectionGroup.TabIndex = 7;
            this.EOBDConnectionGroup.TabStop = false;
            this.EOBDConnectionGroup.Text = "Configuration";
            // 
            // pnlPassThruWithManualModeControls
            // 
            this.pnlPassThruWithManualModeControls.Controls.Add(this.EOBDWirelessRadio);
            this.pnlPassThruWithManualModeControls.Controls.Add(this.EOBDNotInUseRadio);
            this.pnlPassThruWithManualModeControls.Location = new System.Drawing.Point(5, 24);
            this.pnlPassThruWithManualModeControls.Name = "pnlPassThruWithManualModeControls";
            this.pnlPassThruWithManualModeControls.Size = new System.Drawing.Size(311, 86);
            this.pnlPassThruWithManualModeControls.TabIndex = 10;
            // 
            // EOBDWirelessRadio
            // 
            this.EOBDWirelessRadio.AutoSize = true;
            this.EOBDWirelessRadio.Location = new System.Drawing.Point(25, 58);
            this.EOBDWirelessRadio.Name = "EOBDWirelessRadio";
            this.EOBDWirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.EOBDWirelessRadio.TabIndex = 1;
            this.EOBDWirelessRadio.TabStop = true;
            this.EOBDWirelessRadio.Text = "Wireless";
            this.EOBDWirelessRadio.UseVisualStyleBackColor = true;
            this.EOBDWirelessRadio.CheckedChanged += new System.EventHandler(this.EOBDConnectionChanged);
            // 
            // EOBDNotInUseRadio
            // 
            this.EOBDNotInUseRadio.AutoSize = true;
            this.EOBDNotInUseRadio.Location = new System.Drawing.Point(25, 11);
            this.EOBDNotInUseRadio.Name = "EOBDNotInUseRadio";
            this.EOBDNotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.EOBDNotInUseRadio.TabIndex = 8;
            this.EOBDNotInUseRadio.TabStop = true;
            this.EOBDNotInUseRadio.Text = "Not in use";
            this.EOBDNotInUseRadio.UseVisualStyleBackColor = true;
            this.EOBDNotInUseRadio.CheckedChanged += new System.EventHandler(this.EOBDConnectionChanged);
            // 
            // pnlPassThruWithConfigApp
            // 
            this.pnlPassThruWithConfigApp.Controls.Add(this.chkEOBDPassThruNotInUse);
            this.pnlPassThruWithConfigApp.Controls.Add(this.btnEOBPassThruConfigure);
            this.pnlPassThruWithConfigApp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPassThruWithConfigApp.Location = new System.Drawing.Point(3, 19);
            this.pnlPassThruWithConfigApp.Name = "pnlPassThruWithConfigApp";
            this.pnlPassThruWithConfigApp.Size = new System.Drawing.Size(316, 98);
            this.pnlPassThruWithConfigApp.TabIndex = 9;
            // 
            // chkEOBDPassThruNotInUse
            // 
            this.chkEOBDPassThruNotInUse.AutoSize = true;
            this.chkEOBDPassThruNotInUse.Location = new System.Drawing.Point(25, 69);
            this.chkEOBDPassThruNotInUse.Name = "chkEOBDPassThruNotInUse";
            this.chkEOBDPassThruNotInUse.Size = new System.Drawing.Size(133, 20);
            this.chkEOBDPassThruNotInUse.TabIndex = 10;
            this.chkEOBDPassThruNotInUse.Text = "chkSetNotInUse";
            this.chkEOBDPassThruNotInUse.UseVisualStyleBackColor = true;
            this.chkEOBDPassThruNotInUse.CheckStateChanged += new System.EventHandler(this.PassthruNotInUseStateChanged);
            // 
            // btnEOBPassThruConfigure
            // 
            this.btnEOBPassThruConfigure.Location = new System.Drawing.Point(25, 17);
            this.btnEOBPassThruConfigure.Name = "btnEOBPassThruConfigure";
            this.btnEOBPassThruConfigure.Size = new System.Drawing.Size(93, 39);
            this.btnEOBPassThruConfigure.TabIndex = 9;
            this.btnEOBPassThruConfigure.Text = "Configure";
            this.btnEOBPassThruConfigure.UseVisualStyleBackColor = true;
            this.btnEOBPassThruConfigure.Click += new System.EventHandler(this.btnEOBPassThruConfigure_Click);
            // 
            // EOBDPassThruGroup
            // 
            this.EOBDPassThruGroup.Controls.Add(this.cmbEOBDPassThroughCombo);
            this.EOBDPassThruGroup.Location = new System.Drawing.Point(16, 50);
            this.EOBDPassThruGroup.Name = "EOBDPassThruGroup";
            this.EOBDPassThruGroup.Size = new System.Drawing.Size(737, 49);
            this.EOBDPassThruGroup.TabIndex = 10;
            this.EOBDPassThruGroup.TabStop = false;
            this.EOBDPassThruGroup.Text = "PassThru";
            // 
            // cmbEOBDPassThroughCombo
            // 
            this.cmbEOBDPassThroughCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEOBDPassThroughCombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.cmbEOBDPassThroughCombo.FormattingEnabled = true;
            this.cmbEOBDPassThroughCombo.Location = new System.Drawing.Point(6, 19);
            this.cmbEOBDPassThroughCombo.Name = "cmbEOBDPassThroughCombo";
            this.cmbEOBDPassThroughCombo.Size = new System.Drawing.Size(726, 24);
            this.cmbEOBDPassThroughCombo.TabIndex = 1;
            this.cmbEOBDPassThroughCombo.SelectedIndexChanged += new System.EventHandler(this.cmbEOBDPassThroughCombo_SelectedIndexChanged);
            // 
            // EOBDPassthruInformationGroup
            //           
            this.EOBDPassthruInformationGroup.Controls.Add(this.textBoxEOBDPassthruInformation);
            this.EOBDPassthruInformationGroup.Location = new System.Drawing.Point(16, 229);
            this.EOBDPassthruInformationGroup.Name = "EOBDPassthruInformationGroup";
            this.EOBDPassthruInformationGroup.Size = new System.Drawing.Size(737, 87);
            this.EOBDPassthruInformationGroup.TabIndex = 9;
            this.EOBDPassthruInformationGroup.TabStop = false;
            this.EOBDPassthruInformationGroup.Text = "EOBD PassThru Information";
            this.textBoxEOBDPassthruInformation.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxEOBDPassthruInformation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxEOBDPassthruInformation.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxEOBDPassthruInformation.Location = new System.Drawing.Point(6, 22);
            this.textBoxEOBDPassthruInformation.Multiline = true;
            this.textBoxEOBDPassthruInformation.Name = "textBoxEOBDPassthruInformation";
            this.textBoxEOBDPassthruInformation.ReadOnly = true;
            this.textBoxEOBDPassthruInformation.Size = new System.Drawing.Size(714, 54);
            this.textBoxEOBDPassthruInformation.TabIndex = 0;
            // 
            // CbtTab
            // 
            this.CbtTab.Controls.Add(this.CbtTabTitleLabel);
            this.CbtTab.Controls.Add(this.CbtBluetoothGroup);
            this.CbtTab.Controls.Add(this.CbtConnectionGroup);
            this.CbtTab.Controls.Add(this.CbtPortGroup);
            this.CbtTab.Location = new System.Drawing.Point(4, 55);
            this.CbtTab.Name = "CbtTab";
            this.CbtTab.Padding = new System.Windows.Forms.Padding(3);
            this.CbtTab.Size = new System.Drawing.Size(771, 343);
            this.CbtTab.TabIndex = 16;
            this.CbtTab.Text = "CBT";
            this.CbtTab.UseVisualStyleBackColor = true;
            // 
            // CbtTabTitleLabel
            // 
            this.CbtTabTitleLabel.AutoSize = true;
            this.CbtTabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CbtTabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.CbtTabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.CbtTabTitleLabel.Name = "CbtTabTitleLabel";
            this.CbtTabTitleLabel.Size = new System.Drawing.Size(40, 18);
            this.CbtTabTitleLabel.TabIndex = 18;
            this.CbtTabTitleLabel.Text = "CBT";
            // 
            // CbtBluetoothGroup
            // 
            this.CbtBluetoothGroup.Controls.Add(this.CbtBluetoothAddress);
            this.CbtBluetoothGroup.Location = new System.Drawing.Point(382, 69);
            this.CbtBluetoothGroup.Name = "CbtBluetoothGroup";
            this.CbtBluetoothGroup.Size = new System.Drawing.Size(371, 221);
            this.CbtBluetoothGroup.TabIndex = 17;
            this.CbtBluetoothGroup.TabStop = false;
            this.CbtBluetoothGroup.Text = "Bluetooth address";
            // 
            // CbtBluetoothAddress
            // 
            this.CbtBluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.CbtBluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.CbtBluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.CbtBluetoothAddress.Name = "CbtBluetoothAddress";
            this.CbtBluetoothAddress.PromptChar = '#';
            this.CbtBluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.CbtBluetoothAddress.TabIndex = 2;
            this.CbtBluetoothAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BluetoothAddress_KeyDown);
            this.CbtBluetoothAddress.Leave += new System.EventHandler(this.CbtBluetoothAddress_Leave);
            // 
            // CbtConnectionGroup
            // 
            this.CbtConnectionGroup.Controls.Add(this.CbtNotInUseRadio);
            this.CbtConnectionGroup.Controls.Add(this.CbtEmulatorRadio);
            this.CbtConnectionGroup.Controls.Add(this.CbtWirelessRadio);
            this.CbtConnectionGroup.Controls.Add(this.CbtWiredRadio);
            this.CbtConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.CbtConnectionGroup.Name = "CbtConnectionGroup";
            this.CbtConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.CbtConnectionGroup.TabIndex = 16;
            this.CbtConnectionGroup.TabStop = false;
            this.CbtConnectionGroup.Text = "Connection";
            // 
            // CbtNotInUseRadio
            // 
            this.CbtNotInUseRadio.AutoSize = true;
            this.CbtNotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.CbtNotInUseRadio.Name = "CbtNotInUseRadio";
            this.CbtNotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.CbtNotInUseRadio.TabIndex = 8;
            this.CbtNotInUseRadio.TabStop = true;
            this.CbtNotInUseRadio.Text = "Not in use";
            this.CbtNotInUseRadio.UseVisualStyleBackColor = true;
            this.CbtNotInUseRadio.CheckedChanged += new System.EventHandler(this.CbtConnectionChanged);
            // 
            // CbtEmulatorRadio
            // 
            this.CbtEmulatorRadio.AutoSize = true;
            this.CbtEmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.CbtEmulatorRadio.Name = "CbtEmulatorRadio";
            this.CbtEmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.CbtEmulatorRadio.TabIndex = 6;
            this.CbtEmulatorRadio.TabStop = true;
            this.CbtEmulatorRadio.Text = "Emulator";
            this.CbtEmulatorRadio.UseVisualStyleBackColor = true;
            this.CbtEmulatorRadio.CheckedChanged += new System.EventHandler(this.CbtConnectionChanged);
            // 
            // CbtWirelessRadio
            // 
            this.CbtWirelessRadio.AutoSize = true;
            this.CbtWirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.CbtWirelessRadio.Name = "CbtWirelessRadio";
            this.CbtWirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.CbtWirelessRadio.TabIndex = 1;
            this.CbtWirelessRadio.TabStop = true;
            this.CbtWirelessRadio.Text = "Wireless";
            this.CbtWirelessRadio.UseVisualStyleBackColor = true;
            this.CbtWirelessRadio.CheckedChanged += new System.EventHandler(this.CbtConnectionChanged);
            // 
            // CbtWiredRadio
            // 
            this.CbtWiredRadio.AutoSize = true;
            this.CbtWiredRadio.Location = new System.Drawing.Point(30, 57);
            this.CbtWiredRadio.Name = "CbtWiredRadio";
            this.CbtWiredRadio.Size = new System.Drawing.Size(63, 20);
            this.CbtWiredRadio.TabIndex = 0;
            this.CbtWiredRadio.TabStop = true;
            this.CbtWiredRadio.Text = "Wired";
            this.CbtWiredRadio.UseVisualStyleBackColor = true;
            this.CbtWiredRadio.CheckedChanged += new System.EventHandler(this.CbtConnectionChanged);
            // 
            // CbtPortGroup
            // 
            this.CbtPortGroup.Controls.Add(this.CbtPortCombo);
            this.CbtPortGroup.Location = new System.Drawing.Point(16, 197);
            this.CbtPortGroup.Name = "CbtPortGroup";
            this.CbtPortGroup.Size = new System.Drawing.Size(360, 93);
            this.CbtPortGroup.TabIndex = 15;
            this.CbtPortGroup.TabStop = false;
            this.CbtPortGroup.Text = "Port";
            // 
            // CbtPortCombo
            // 
            this.CbtPortCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbtPortCombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.CbtPortCombo.FormattingEnabled = true;
            this.CbtPortCombo.Location = new System.Drawing.Point(16, 39);
            this.CbtPortCombo.Name = "CbtPortCombo";
            this.CbtPortCombo.Size = new System.Drawing.Size(325, 24);
            this.CbtPortCombo.TabIndex = 1;
            this.CbtPortCombo.Leave += new System.EventHandler(this.CbtPortcombo_Leave);
            // 
            // PUCLinkTab
            // 
            this.PUCLinkTab.Controls.Add(this.PUCLinkTabTitleLabel);
            this.PUCLinkTab.Controls.Add(this.PUCLinkConnectionGroup);
            this.PUCLinkTab.Location = new System.Drawing.Point(4, 55);
            this.PUCLinkTab.Name = "PUCLinkTab";
            this.PUCLinkTab.Padding = new System.Windows.Forms.Padding(3);
            this.PUCLinkTab.Size = new System.Drawing.Size(771, 343);
            this.PUCLinkTab.TabIndex = 17;
            this.PUCLinkTab.Text = "PUC Link";
            this.PUCLinkTab.UseVisualStyleBackColor = true;
            // 
            // PUCLinkTabTitleLabel
            // 
            this.PUCLinkTabTitleLabel.AutoSize = true;
            this.PUCLinkTabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PUCLinkTabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.PUCLinkTabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.PUCLinkTabTitleLabel.Name = "PUCLinkTabTitleLabel";
            this.PUCLinkTabTitleLabel.Size = new System.Drawing.Size(125, 18);
            this.PUCLinkTabTitleLabel.TabIndex = 22;
            this.PUCLinkTabTitleLabel.Text = "PUC Data Link";
            // 
            // PUCLinkConnectionGroup
            // 
            this.PUCLinkConnectionGroup.Controls.Add(this.PUCLinkNotInUseRadio);
            this.PUCLinkConnectionGroup.Controls.Add(this.PUCLinkEnabledRadio);
            this.PUCLinkConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.PUCLinkConnectionGroup.Name = "PUCLinkConnectionGroup";
            this.PUCLinkConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.PUCLinkConnectionGroup.TabIndex = 20;
            this.PUCLinkConnectionGroup.TabStop = false;
            this.PUCLinkConnectionGroup.Text = "Connection";
            // 
            // PUCLinkNotInUseRadio
            // 
            this.PUCLinkNotInUseRadio.AutoSize = true;
            this.PUCLinkNotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.PUCLinkNotInUseRadio.Name = "PUCLinkNotInUseRadio";
            this.PUCLinkNotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.PUCLinkNotInUseRadio.TabIndex = 8;
            this.PUCLinkNotInUseRadio.TabStop = true;
            this.PUCLinkNotInUseRadio.Text = "Not in use";
            this.PUCLinkNotInUseRadio.UseVisualStyleBackColor = true;
            this.PUCLinkNotInUseRadio.CheckedChanged += new System.EventHandler(this.PUCLinkConnectionChanged);
            // 
            // PUCLinkEnabledRadio
            // 
            this.PUCLinkEnabledRadio.AutoSize = true;
            this.PUCLinkEnabledRadio.Location = new System.Drawing.Point(30, 85);
            this.PUCLinkEnabledRadio.Name = "PUCLinkEnabledRadio";
            this.PUCLinkEnabledRadio.Size = new System.Drawing.Size(68, 20);
            this.PUCLinkEnabledRadio.TabIndex = 1;
            this.PUCLinkEnabledRadio.TabStop = true;
            this.PUCLinkEnabledRadio.Text = "In Use";
            this.PUCLinkEnabledRadio.UseVisualStyleBackColor = true;
            this.PUCLinkEnabledRadio.CheckedChanged += new System.EventHandler(this.PUCLinkConnectionChanged);
            // 
            // CbtRemoteTab
            // 
            this.CbtRemoteTab.Controls.Add(this.CbtRemoteHandsetGroup);
            this.CbtRemoteTab.Controls.Add(this.CbtRemoteTabTitleLabel);
            this.CbtRemoteTab.Controls.Add(this.CbtRemoteBluetoothGroup);
            this.CbtRemoteTab.Controls.Add(this.CbtRemoteConnectionGroup);
            this.CbtRemoteTab.Controls.Add(this.CbtRemotePortGroup);
            this.CbtRemoteTab.Location = new System.Drawing.Point(4, 55);
            this.CbtRemoteTab.Name = "CbtRemoteTab";
            this.CbtRemoteTab.Padding = new System.Windows.Forms.Padding(3);
            this.CbtRemoteTab.Size = new System.Drawing.Size(771, 343);
            this.CbtRemoteTab.TabIndex = 18;
            this.CbtRemoteTab.Text = "CBT R/C";
            this.CbtRemoteTab.UseVisualStyleBackColor = true;
            // 

            // CbtRemoteHandsetGroup
            // 
            this.CbtRemoteHandsetGroup.Controls.Add(this.CbtRemoteHandsetReset);
            this.CbtRemoteHandsetGroup.Controls.Add(this.CbtRemoteHandsetAddressLabel);
            this.CbtRemoteHandsetGroup.Location = new System.Drawing.Point(382, 69);
            this.CbtRemoteHandsetGroup.Name = "CbtRemoteHandsetGroup";
            this.CbtRemoteHandsetGroup.Size = new System.Drawing.Size(371, 118);
            this.CbtRemoteHandsetGroup.TabIndex = 27;
            this.CbtRemoteHandsetGroup.TabStop = false;
            this.CbtRemoteHandsetGroup.Text = "Handset Identifier";
            // 
            // CbtRemoteHandsetReset
            // 
            this.CbtRemoteHandsetReset.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CbtRemoteHandsetReset.Location = new System.Drawing.Point(64, 72);
            this.CbtRemoteHandsetReset.Name = "CbtRemoteHandsetReset";
            this.CbtRemoteHandsetReset.Size = new System.Drawing.Size(93, 33);
            this.CbtRemoteHandsetReset.TabIndex = 1;
            this.CbtRemoteHandsetReset.Text = "Reset";
            this.CbtRemoteHandsetReset.UseVisualStyleBackColor = true;
            this.CbtRemoteHandsetReset.Click += new System.EventHandler(this.CbtRemoteHandsetReset_Click);
            // 
            // CbtRemoteHandsetAddressLabel
            // 
            this.CbtRemoteHandsetAddressLabel.AutoSize = true;
            this.CbtRemoteHandsetAddressLabel.Location = new System.Drawing.Point(6, 33);
            this.CbtRemoteHandsetAddressLabel.Name = "CbtRemoteHandsetAddressLabel";
            this.CbtRemoteHandsetAddressLabel.Size = new System.Drawing.Size(140, 16);
            this.CbtRemoteHandsetAddressLabel.TabIndex = 0;
            this.CbtRemoteHandsetAddressLabel.Text = "Current Identifier: 0";
            // 
            // CbtRemoteTabTitleLabel
            // 
            this.CbtRemoteTabTitleLabel.AutoSize = true;
            this.CbtRemoteTabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CbtRemoteTabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.CbtRemoteTabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.CbtRemoteTabTitleLabel.Name = "CbtRemoteTabTitleLabel";
            this.CbtRemoteTabTitleLabel.Size = new System.Drawing.Size(174, 18);
            this.CbtRemoteTabTitleLabel.TabIndex = 26;
            this.CbtRemoteTabTitleLabel.Text = "CBT Remote Control";
            // 
            // CbtRemoteBluetoothGroup
            // 
            this.CbtRemoteBluetoothGroup.Controls.Add(this.CbtRemoteBluetoothAddress);
            this.CbtRemoteBluetoothGroup.Location = new System.Drawing.Point(382, 197);
            this.CbtRemoteBluetoothGroup.Name = "CbtRemoteBluetoothGroup";
            this.CbtRemoteBluetoothGroup.Size = new System.Drawing.Size(371, 93);
            this.CbtRemoteBluetoothGroup.TabIndex = 25;
            this.CbtRemoteBluetoothGroup.TabStop = false;
            this.CbtRemoteBluetoothGroup.Text = "Bluetooth address";
            // 
            // CbtRemoteBluetoothAddress
            // 
            this.CbtRemoteBluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.CbtRemoteBluetoothAddress.Location = new System.Drawing.Point(64, 40);
            this.CbtRemoteBluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.CbtRemoteBluetoothAddress.Name = "CbtRemoteBluetoothAddress";
            this.CbtRemoteBluetoothAddress.PromptChar = '#';
            this.CbtRemoteBluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.CbtRemoteBluetoothAddress.TabIndex = 2;
            this.CbtRemoteBluetoothAddress.Leave += new System.EventHandler(this.CbtRemoteBluetoothAddress_Leave);
            // 
            // CbtRemoteConnectionGroup
            // 
            this.CbtRemoteConnectionGroup.Controls.Add(this.CbtRemoteNotInUseRadio);
            this.CbtRemoteConnectionGroup.Controls.Add(this.CbtRemoteWirelessRadio);
            this.CbtRemoteConnectionGroup.Controls.Add(this.CbtRemoteWiredRadio);
            this.CbtRemoteConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.CbtRemoteConnectionGroup.Name = "CbtRemoteConnectionGroup";
            this.CbtRemoteConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.CbtRemoteConnectionGroup.TabIndex = 24;
            this.CbtRemoteConnectionGroup.TabStop = false;
            this.CbtRemoteConnectionGroup.Text = "Connection";
            // 
            // CbtRemoteNotInUseRadio
            // 
            this.CbtRemoteNotInUseRadio.AutoSize = true;
            this.CbtRemoteNotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.CbtRemoteNotInUseRadio.Name = "CbtRemoteNotInUseRadio";
            this.CbtRemoteNotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.CbtRemoteNotInUseRadio.TabIndex = 8;
            this.CbtRemoteNotInUseRadio.TabStop = true;
            this.CbtRemoteNotInUseRadio.Text = "Not in use";
            this.CbtRemoteNotInUseRadio.UseVisualStyleBackColor = true;
            this.CbtRemoteNotInUseRadio.CheckedChanged += new System.EventHandler(this.CbtRemoteConnectionChanged);
            // 
            // CbtRemoteWirelessRadio
            // 
            this.CbtRemoteWirelessRadio.AutoSize = true;
            this.CbtRemoteWirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.CbtRemoteWirelessRadio.Name = "CbtRemoteWirelessRadio";
            this.CbtRemoteWirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.CbtRemoteWirelessRadio.TabIndex = 1;
            this.CbtRemoteWirelessRadio.TabStop = true;
            this.CbtRemoteWirelessRadio.Text = "Wireless";
            this.CbtRemoteWirelessRadio.UseVisualStyleBackColor = true;
            this.CbtRemoteWirelessRadio.CheckedChanged += new System.EventHandler(this.CbtRemoteConnectionChanged);
            // 
            // CbtRemoteWiredRadio
            // 
            this.CbtRemoteWiredRadio.AutoSize = true;
            this.CbtRemoteWiredRadio.Location = new System.Drawing.Point(30, 57);
            this.CbtRemoteWiredRadio.Name = "CbtRemoteWiredRadio";
            this.CbtRemoteWiredRadio.Size = new System.Drawing.Size(63, 20);
            this.CbtRemoteWiredRadio.TabIndex = 0;
            this.CbtRemoteWiredRadio.TabStop = true;
            this.CbtRemoteWiredRadio.Text = "Wired";
            this.CbtRemoteWiredRadio.UseVisualStyleBackColor = true;
            this.CbtRemoteWiredRadio.CheckedChanged += new System.EventHandler(this.CbtRemoteConnectionChanged);
            // 
            // CbtRemotePortGroup
            // 
            this.CbtRemotePortGroup.Controls.Add(this.CbtRemotePortCombo);
            this.CbtRemotePortGroup.Location = new System.Drawing.Point(16, 197);
            this.CbtRemotePortGroup.Name = "CbtRemotePortGroup";
            this.CbtRemotePortGroup.Size = new System.Drawing.Size(360, 93);
            this.CbtRemotePortGroup.TabIndex = 23;
            this.CbtRemotePortGroup.TabStop = false;
            this.CbtRemotePortGroup.Text = "Port";
            // 
            // CbtRemotePortCombo
            // 
            this.CbtRemotePortCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbtRemotePortCombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.CbtRemotePortCombo.FormattingEnabled = true;
            this.CbtRemotePortCombo.Location = new System.Drawing.Point(16, 39);
            this.CbtRemotePortCombo.Name = "CbtRemotePortCombo";
            this.CbtRemotePortCombo.Size = new System.Drawing.Size(325, 24);
            this.CbtRemotePortCombo.TabIndex = 1;
            this.CbtRemotePortCombo.Leave += new System.EventHandler(this.CbtRemotePortCombo_Leave);
            // 
            // HlaTab
            // 
            this.HlaTab.Controls.Add(this.HlaTabTitleLabel);
            this.HlaTab.Controls.Add(this.HlaPortGroup);
            this.HlaTab.Controls.Add(this.HlaConnectionGroup);
            this.HlaTab.Location = new System.Drawing.Point(4, 55);
            this.HlaTab.Name = "HlaTab";
            this.HlaTab.Padding = new System.Windows.Forms.Padding(3);
            this.HlaTab.Size = new System.Drawing.Size(771, 343);
            this.HlaTab.TabIndex = 22;
            this.HlaTab.Text = "HLA";
            this.HlaTab.UseVisualStyleBackColor = true;
            // 
            // HlaTabTitleLabel
            // 
            this.HlaTabTitleLabel.AutoSize = true;
            this.HlaTabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HlaTabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.HlaTabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.HlaTabTitleLabel.Name = "HlaTabTitleLabel";
            this.HlaTabTitleLabel.Size = new System.Drawing.Size(148, 18);
            this.HlaTabTitleLabel.TabIndex = 15;
            this.HlaTabTitleLabel.Text = "Headlamp Tester";
            // 
            // HlaPortGroup
            // 
            this.HlaPortGroup.Controls.Add(this.HlaPortCombo);
            this.HlaPortGroup.Location = new System.Drawing.Point(26, 213);
            this.HlaPortGroup.Name = "HlaPortGroup";
            this.HlaPortGroup.Size = new System.Drawing.Size(360, 93);
            this.HlaPortGroup.TabIndex = 14;
            this.HlaPortGroup.TabStop = false;
            this.HlaPortGroup.Text = "Port";
            // 
            // HlaPortCombo
            // 
            this.HlaPortCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HlaPortCombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.HlaPortCombo.FormattingEnabled = true;
            this.HlaPortCombo.Location = new System.Drawing.Point(16, 39);
            this.HlaPortCombo.Name = "HlaPortCombo";
            this.HlaPortCombo.Size = new System.Drawing.Size(325, 24);
            this.HlaPortCombo.TabIndex = 1;
            this.HlaPortCombo.Leave += new System.EventHandler(this.HlaPortcombo_Leave);
            // 
            // HlaConnectionGroup
            // 
            this.HlaConnectionGroup.Controls.Add(this.HlaNotInUseRadio);
            this.HlaConnectionGroup.Controls.Add(this.HlaEmulatorRadio);
            this.HlaConnectionGroup.Controls.Add(this.HlaEnabledRadio);
            this.HlaConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.HlaConnectionGroup.Name = "HlaConnectionGroup";
            this.HlaConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.HlaConnectionGroup.TabIndex = 12;
            this.HlaConnectionGroup.TabStop = false;
            this.HlaConnectionGroup.Text = "Connection";
            // 
            // HlaNotInUseRadio
            // 
            this.HlaNotInUseRadio.AutoSize = true;
            this.HlaNotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.HlaNotInUseRadio.Name = "HlaNotInUseRadio";
            this.HlaNotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.HlaNotInUseRadio.TabIndex = 8;
            this.HlaNotInUseRadio.TabStop = true;
            this.HlaNotInUseRadio.Text = "Not in use";
            this.HlaNotInUseRadio.UseVisualStyleBackColor = true;
            this.HlaNotInUseRadio.CheckedChanged += new System.EventHandler(this.HlaConnectionChanged);
            // 
            // HlaEmulatorRadio
            // 
            this.HlaEmulatorRadio.AutoSize = true;
            this.HlaEmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.HlaEmulatorRadio.Name = "HlaEmulatorRadio";
            this.HlaEmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.HlaEmulatorRadio.TabIndex = 6;
            this.HlaEmulatorRadio.TabStop = true;
            this.HlaEmulatorRadio.Text = "Emulator";
            this.HlaEmulatorRadio.UseVisualStyleBackColor = true;
            this.HlaEmulatorRadio.CheckedChanged += new System.EventHandler(this.HlaConnectionChanged);
            // 
            // HlaEnabledRadio
            // 
            this.HlaEnabledRadio.AutoSize = true;
            this.HlaEnabledRadio.Location = new System.Drawing.Point(30, 57);
            this.HlaEnabledRadio.Name = "HlaEnabledRadio";
            this.HlaEnabledRadio.Size = new System.Drawing.Size(77, 20);
            this.HlaEnabledRadio.TabIndex = 0;
            this.HlaEnabledRadio.TabStop = true;
            this.HlaEnabledRadio.Text = "Enabled";
            this.HlaEnabledRadio.UseVisualStyleBackColor = true;
            this.HlaEnabledRadio.CheckedChanged += new System.EventHandler(this.HlaConnectionChanged);
            // 
            // DMM12BluetoothGroup
            // 
            this.DMM12BluetoothGroup.Location = new System.Drawing.Point(0, 0);
            this.DMM12BluetoothGroup.Name = "DMM12BluetoothGroup";
            this.DMM12BluetoothGroup.Size = new System.Drawing.Size(200, 100);
            this.DMM12BluetoothGroup.TabIndex = 0;
            this.DMM12BluetoothGroup.TabStop = false;
            // 
            // DMM12BluetoothAddress
            // 
            this.DMM12BluetoothAddress.Location = new System.Drawing.Point(0, 0);
            this.DMM12BluetoothAddress.Name = "DMM12BluetoothAddress";
            this.DMM12BluetoothAddress.Size = new System.Drawing.Size(100, 20);
            this.DMM12BluetoothAddress.TabIndex = 0;
            // 
            // DMM12PortGroup
            // 
            this.DMM12PortGroup.Location = new System.Drawing.Point(0, 0);
            this.DMM12PortGroup.Name = "DMM12PortGroup";
            this.DMM12PortGroup.Size = new System.Drawing.Size(200, 100);
            this.DMM12PortGroup.TabIndex = 0;
            this.DMM12PortGroup.TabStop = false;
            // 
            // DMM12PortCombo
            // 
            this.DMM12PortCombo.Location = new System.Drawing.Point(0, 0);
            this.DMM12PortCombo.Name = "DMM12PortCombo";
            this.DMM12PortCombo.Size = new System.Drawing.Size(121, 21);
            this.DMM12PortCombo.TabIndex = 0;
            // 
            // DMM12ConnectionGroup
            // 
            this.DMM12ConnectionGroup.Location = new System.Drawing.Point(0, 0);
            this.DMM12ConnectionGroup.Name = "DMM12ConnectionGroup";
            this.DMM12ConnectionGroup.Size = new System.Drawing.Size(200, 100);
            this.DMM12ConnectionGroup.TabIndex = 0;
            this.DMM12ConnectionGroup.TabStop = false;
            // 
            // DMM12NotInUseRadio
            // 
            this.DMM12NotInUseRadio.Location = new System.Drawing.Point(0, 0);
            this.DMM12NotInUseRadio.Name = "DMM12NotInUseRadio";
            this.DMM12NotInUseRadio.Size = new System.Drawing.Size(104, 24);
            this.DMM12NotInUseRadio.TabIndex = 0;
            // 
            // DMM12EmulatorRadio
            // 
            this.DMM12EmulatorRadio.Location = new System.Drawing.Point(0, 0);
            this.DMM12EmulatorRadio.Name = "DMM12EmulatorRadio";
            this.DMM12EmulatorRadio.Size = new System.Drawing.Size(104, 24);
            this.DMM12EmulatorRadio.TabIndex = 0;
            // 
            // DMM12WirelessRadio
            // 
            this.DMM12WirelessRadio.Location = new System.Drawing.Point(0, 0);
            this.DMM12WirelessRadio.Name = "DMM12WirelessRadio";
            this.DMM12WirelessRadio.Size = new System.Drawing.Size(104, 24);
            this.DMM12WirelessRadio.TabIndex = 0;
            // 
            // DMM12WiredRadio
            // 
            this.DMM12WiredRadio.Location = new System.Drawing.Point(0, 0);
            this.DMM12WiredRadio.Name = "DMM12WiredRadio";
            this.DMM12WiredRadio.Size = new System.Drawing.Size(104, 24);
            this.DMM12WiredRadio.TabIndex = 0;
            // 
            // DMM12TabTitleLabel
            // 
            this.DMM12TabTitleLabel.Location = new System.Drawing.Point(0, 0);
            this.DMM12TabTitleLabel.Name = "DMM12TabTitleLabel";
            this.DMM12TabTitleLabel.Size = new System.Drawing.Size(100, 23);
            this.DMM12TabTitleLabel.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(24, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(211, 56);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label21.ForeColor = System.Drawing.Color.Blue;
            this.label21.Location = new System.Drawing.Point(394, 9);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(283, 23);
            this.label21.TabIndex = 11;
            this.label21.Text = "D680 Emissions Analyser";
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.comboBox6);
            this.groupBox14.Location = new System.Drawing.Point(66, 221);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(434, 93);
            this.groupBox14.TabIndex = 10;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Port";
            // 
            // comboBox6
            // 
            this.comboBox6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox6.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox6.FormattingEnabled = true;
            this.comboBox6.Location = new System.Drawing.Point(16, 39);
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.Size = new System.Drawing.Size(406, 24);
            this.comboBox6.TabIndex = 1;
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.maskedTextBox1);
            this.groupBox16.Location = new System.Drawing.Point(519, 221);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(238, 93);
            this.groupBox16.TabIndex = 9;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Bluetooth address";
            // 
            // maskedTextBox1
            // 
            this.maskedTextBox1.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox1.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox1.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox1.Name = "maskedTextBox1";
            this.maskedTextBox1.PromptChar = '#';
            this.maskedTextBox1.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox1.TabIndex = 2;
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.radioButton12);
            this.groupBox17.Controls.Add(this.radioButton13);
            this.groupBox17.Controls.Add(this.radioButton14);
            this.groupBox17.Controls.Add(this.radioButton15);
            this.groupBox17.Location = new System.Drawing.Point(66, 52);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(691, 151);
            this.groupBox17.TabIndex = 7;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "Connection";
            // 
            // radioButton12
            // 
            this.radioButton12.AutoSize = true;
            this.radioButton12.Location = new System.Drawing.Point(30, 29);
            this.radioButton12.Name = "radioButton12";
            this.radioButton12.Size = new System.Drawing.Size(73, 17);
            this.radioButton12.TabIndex = 8;
            this.radioButton12.TabStop = true;
            this.radioButton12.Text = "Not in use";
            this.radioButton12.UseVisualStyleBackColor = true;
            // 
            // radioButton13
            // 
            this.radioButton13.AutoSize = true;
            this.radioButton13.Location = new System.Drawing.Point(30, 113);
            this.radioButton13.Name = "radioButton13";
            this.radioButton13.Size = new System.Drawing.Size(66, 17);
            this.radioButton13.TabIndex = 6;
            this.radioButton13.TabStop = true;
            this.radioButton13.Text = "Emulator";
            this.radioButton13.UseVisualStyleBackColor = true;
            // 
            // radioButton14
            // 
            this.radioButton14.AutoSize = true;
            this.radioButton14.Location = new System.Drawing.Point(30, 85);
            this.radioButton14.Name = "radioButton14";
            this.radioButton14.Size = new System.Drawing.Size(65, 17);
            this.radioButton14.TabIndex = 1;
            this.radioButton14.TabStop = true;
            this.radioButton14.Text = "Wireless";
            this.radioButton14.UseVisualStyleBackColor = true;
            // 
            // radioButton15
            // 
            this.radioButton15.AutoSize = true;
            this.radioButton15.Location = new System.Drawing.Point(30, 57);
            this.radioButton15.Name = "radioButton15";
            this.radioButton15.Size = new System.Drawing.Size(53, 17);
            this.radioButton15.TabIndex = 0;
            this.radioButton15.TabStop = true;
            this.radioButton15.Text = "Wired";
            this.radioButton15.UseVisualStyleBackColor = true;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label22);
            this.tabPage1.Controls.Add(this.groupBox18);
            this.tabPage1.Controls.Add(this.groupBox19);
            this.tabPage1.Controls.Add(this.groupBox20);
            this.tabPage1.Location = new System.Drawing.Point(4, 50);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(729, 325);
            this.tabPage1.TabIndex = 3;
            this.tabPage1.Text = "CDSS6";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label22.ForeColor = System.Drawing.Color.Blue;
            this.label22.Location = new System.Drawing.Point(374, 9);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(303, 23);
            this.label22.TabIndex = 7;
            this.label22.Text = "CDSS6 Battery Tachometer";
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.comboBox7);
            this.groupBox18.Location = new System.Drawing.Point(19, 221);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(434, 93);
            this.groupBox18.TabIndex = 6;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "Port";
            // 
            // comboBox7
            // 
            this.comboBox7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox7.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox7.FormattingEnabled = true;
            this.comboBox7.Location = new System.Drawing.Point(16, 39);
            this.comboBox7.Name = "comboBox7";
            this.comboBox7.Size = new System.Drawing.Size(406, 24);
            this.comboBox7.TabIndex = 1;
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.maskedTextBox2);
        }
        #endregion
    }
}
