/*
 * Sets up the device tabs: connection radios, port lists and masked Bluetooth address boxes, with
 * each tab's radios sharing one change handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using IniParser;

namespace ConfigurationUtility
{
    public partial class ConfigUtilityMainForm : Form
    {
        /// <summary>
        /// Cdss6Tab is the first tab added to tabControl1, so SelectedIndex 0 opens on that tab.
        /// </summary>
        private void InitializeComponentPart2()
        {
            

            //
            // Gas297Tab
            //
            this.Gas297Tab.Padding = new System.Windows.Forms.Padding(3);
            this.Gas297Tab.Size = new System.Drawing.Size(771, 343);
            this.Gas297Tab.TabIndex = 10;
            this.Gas297Tab.Text = "29x";
            this.Gas297Tab.UseVisualStyleBackColor = true;
            //
            // Gas297TabTitleLabel
            //
            this.Gas297TabTitleLabel.AutoSize = true;
            this.Gas297TabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Gas297TabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.Gas297TabTitleLabel.Location = new System.Drawing.Point(38, 21);
            this.Gas297TabTitleLabel.Name = "Gas297TabTitleLabel";
            this.Gas297TabTitleLabel.Size = new System.Drawing.Size(247, 18);
            this.Gas297TabTitleLabel.TabIndex = 12;
            this.Gas297TabTitleLabel.Text = "290/297 Emissions Analyser";
            //
            // Gas297PortGroup
            //
            this.Gas297PortGroup.Controls.Add(this.Gas297Portcombo);
            this.Gas297PortGroup.Location = new System.Drawing.Point(16, 197);
            this.Gas297PortGroup.Name = "Gas297PortGroup";
            this.Gas297PortGroup.Size = new System.Drawing.Size(360, 93);
            this.Gas297PortGroup.TabIndex = 11;
            this.Gas297PortGroup.TabStop = false;
            this.Gas297PortGroup.Text = "Port";
            //
            // Gas297Portcombo
            //
            this.Gas297Portcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Gas297Portcombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Gas297Portcombo.FormattingEnabled = true;
            this.Gas297Portcombo.Location = new System.Drawing.Point(16, 39);
            this.Gas297Portcombo.Name = "Gas297Portcombo";
            this.Gas297Portcombo.Size = new System.Drawing.Size(325, 24);
            this.Gas297Portcombo.TabIndex = 1;
            this.Gas297Portcombo.SelectedIndexChanged += new System.EventHandler(this.Gas297Portcombo_SelectedIndexChanged);
            //
            // Gas297BluetoothGroup
            //
            this.Gas297BluetoothGroup.Controls.Add(this.Gas297BluetoothAddress);
            this.Gas297BluetoothGroup.Location = new System.Drawing.Point(382, 69);
            this.Gas297BluetoothGroup.Name = "Gas297BluetoothGroup";
            this.Gas297BluetoothGroup.Size = new System.Drawing.Size(371, 221);
            this.Gas297BluetoothGroup.TabIndex = 10;
            this.Gas297BluetoothGroup.TabStop = false;
            this.Gas297BluetoothGroup.Text = "Bluetooth address";
            //
            // Gas297BluetoothAddress
            //
            this.Gas297BluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Gas297BluetoothAddress.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.Gas297BluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.Gas297BluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.Gas297BluetoothAddress.Name = "Gas297BluetoothAddress";
            this.Gas297BluetoothAddress.PromptChar = '#';
            this.Gas297BluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.Gas297BluetoothAddress.TabIndex = 2;
            //
            // Gas297ConnectionGroup
            //
            this.Gas297ConnectionGroup.Controls.Add(this.Gas297LegacyRadio);
            this.Gas297ConnectionGroup.Controls.Add(this.Gas297NotInUseRadio);
            this.Gas297ConnectionGroup.Controls.Add(this.Gas297WiredRadio);
            this.Gas297ConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.Gas297ConnectionGroup.Name = "Gas297ConnectionGroup";
            this.Gas297ConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.Gas297ConnectionGroup.TabIndex = 8;
            this.Gas297ConnectionGroup.TabStop = false;
            this.Gas297ConnectionGroup.Text = "Connection";
            //
            // Gas297LegacyRadio
            //
            this.Gas297LegacyRadio.AutoSize = true;
            this.Gas297LegacyRadio.Location = new System.Drawing.Point(30, 57);
            this.Gas297LegacyRadio.Name = "Gas297LegacyRadio";
            this.Gas297LegacyRadio.Size = new System.Drawing.Size(231, 20);
            this.Gas297LegacyRadio.TabIndex = 10;
            this.Gas297LegacyRadio.TabStop = true;
            this.Gas297LegacyRadio.Text = "Legacy applications only (DDE)";
            this.Gas297LegacyRadio.UseVisualStyleBackColor = true;
            this.Gas297LegacyRadio.CheckedChanged += new System.EventHandler(this.Gas297ConnectionChanged);
            //
            // Gas297NotInUseRadio
            //
            this.Gas297NotInUseRadio.AutoSize = true;
            this.Gas297NotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.Gas297NotInUseRadio.Name = "Gas297NotInUseRadio";
            this.Gas297NotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.Gas297NotInUseRadio.TabIndex = 9;
            this.Gas297NotInUseRadio.TabStop = true;
            this.Gas297NotInUseRadio.Text = "Not in use";
            this.Gas297NotInUseRadio.UseVisualStyleBackColor = true;
            this.Gas297NotInUseRadio.CheckedChanged += new System.EventHandler(this.Gas297ConnectionChanged);
            //
            // Gas297WiredRadio
            //
            this.Gas297WiredRadio.AutoSize = true;
            this.Gas297WiredRadio.Location = new System.Drawing.Point(30, 85);
            this.Gas297WiredRadio.Name = "Gas297WiredRadio";
            this.Gas297WiredRadio.Size = new System.Drawing.Size(63, 20);
            this.Gas297WiredRadio.TabIndex = 0;
            this.Gas297WiredRadio.TabStop = true;
            this.Gas297WiredRadio.Text = "Wired";
            this.Gas297WiredRadio.UseVisualStyleBackColor = true;
            this.Gas297WiredRadio.CheckedChanged += new System.EventHandler(this.Gas297ConnectionChanged);
            //
            // SmartcardTab
            //
            this.SmartcardTab.Controls.Add(this.SmartcardTabTitleLabel);
            this.SmartcardTab.Controls.Add(this.SmartcardPortGroup);
            this.SmartcardTab.Controls.Add(this.SmartcardBluetoothGroup);
            this.SmartcardTab.Controls.Add(this.SmartcardConnectionGroup);
            this.SmartcardTab.Location = new System.Drawing.Point(4, 55);
            this.SmartcardTab.Name = "SmartcardTab";
            this.SmartcardTab.Padding = new System.Windows.Forms.Padding(3);
            this.SmartcardTab.Size = new System.Drawing.Size(771, 343);
            this.SmartcardTab.TabIndex = 9;
            this.SmartcardTab.Text = "Smartcard";
            this.SmartcardTab.UseVisualStyleBackColor = true;
            //
            // SmartcardTabTitleLabel
            //
            this.SmartcardTabTitleLabel.AutoSize = true;
            this.SmartcardTabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SmartcardTabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.SmartcardTabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.SmartcardTabTitleLabel.Name = "SmartcardTabTitleLabel";
            this.SmartcardTabTitleLabel.Size = new System.Drawing.Size(175, 18);
            this.SmartcardTabTitleLabel.TabIndex = 10;
            this.SmartcardTabTitleLabel.Text = "Smartcard Interface";
            //
            // SmartcardPortGroup
            //
            this.SmartcardPortGroup.Controls.Add(this.SmartcardPortcombo);
            this.SmartcardPortGroup.Location = new System.Drawing.Point(16, 197);
            this.SmartcardPortGroup.Name = "SmartcardPortGroup";
            this.SmartcardPortGroup.Size = new System.Drawing.Size(360, 93);
            this.SmartcardPortGroup.TabIndex = 9;
            this.SmartcardPortGroup.TabStop = false;
            this.SmartcardPortGroup.Text = "Port";
            //
            // SmartcardPortcombo
            //
            this.SmartcardPortcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SmartcardPortcombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.SmartcardPortcombo.FormattingEnabled = true;
            this.SmartcardPortcombo.Location = new System.Drawing.Point(16, 39);
            this.SmartcardPortcombo.Name = "SmartcardPortcombo";
            this.SmartcardPortcombo.Size = new System.Drawing.Size(325, 24);
            this.SmartcardPortcombo.TabIndex = 1;
            this.SmartcardPortcombo.SelectedIndexChanged += new System.EventHandler(this.SmartcardPortcombo_SelectedIndexChanged);
            //
            // SmartcardBluetoothGroup
            //
            this.SmartcardBluetoothGroup.Controls.Add(this.SmartcardBluetoothAddress);
            this.SmartcardBluetoothGroup.Location = new System.Drawing.Point(382, 69);
            this.SmartcardBluetoothGroup.Name = "SmartcardBluetoothGroup";
            this.SmartcardBluetoothGroup.Size = new System.Drawing.Size(371, 221);
            this.SmartcardBluetoothGroup.TabIndex = 8;
            this.SmartcardBluetoothGroup.TabStop = false;
            this.SmartcardBluetoothGroup.Text = "Bluetooth address";
            //
            // SmartcardBluetoothAddress
            //
            this.SmartcardBluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.SmartcardBluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.SmartcardBluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.SmartcardBluetoothAddress.Name = "SmartcardBluetoothAddress";
            this.SmartcardBluetoothAddress.PromptChar = '#';
            this.SmartcardBluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.SmartcardBluetoothAddress.TabIndex = 2;
            //
            // SmartcardConnectionGroup
            //
            this.SmartcardConnectionGroup.Controls.Add(this.SmartcardLegacyRadio);
            this.SmartcardConnectionGroup.Controls.Add(this.SmartcardNotInUseRadio);
            this.SmartcardConnectionGroup.Controls.Add(this.SmartcardWiredRadio);
            this.SmartcardConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.SmartcardConnectionGroup.Name = "SmartcardConnectionGroup";
            this.SmartcardConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.SmartcardConnectionGroup.TabIndex = 7;
            this.SmartcardConnectionGroup.TabStop = false;
            this.SmartcardConnectionGroup.Text = "Connection";
            //
            // SmartcardLegacyRadio
            //
            this.SmartcardLegacyRadio.AutoSize = true;
            this.SmartcardLegacyRadio.Location = new System.Drawing.Point(30, 57);
            this.SmartcardLegacyRadio.Name = "SmartcardLegacyRadio";
            this.SmartcardLegacyRadio.Size = new System.Drawing.Size(231, 20);
            this.SmartcardLegacyRadio.TabIndex = 9;
            this.SmartcardLegacyRadio.TabStop = true;
            this.SmartcardLegacyRadio.Text = "Legacy applications only (DDE)";
            this.SmartcardLegacyRadio.UseVisualStyleBackColor = true;
            this.SmartcardLegacyRadio.CheckedChanged += new System.EventHandler(this.SmartcardConnectionChanged);
            //
            // SmartcardNotInUseRadio
            //
            this.SmartcardNotInUseRadio.AutoSize = true;
            this.SmartcardNotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.SmartcardNotInUseRadio.Name = "SmartcardNotInUseRadio";
            this.SmartcardNotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.SmartcardNotInUseRadio.TabIndex = 8;
            this.SmartcardNotInUseRadio.TabStop = true;
            this.SmartcardNotInUseRadio.Text = "Not in use";
            this.SmartcardNotInUseRadio.UseVisualStyleBackColor = true;
            this.SmartcardNotInUseRadio.CheckedChanged += new System.EventHandler(this.SmartcardConnectionChanged);
            //
            // SmartcardWiredRadio
            //
            this.SmartcardWiredRadio.AutoSize = true;
            this.SmartcardWiredRadio.Location = new System.Drawing.Point(30, 85);
            this.SmartcardWiredRadio.Name = "SmartcardWiredRadio";
            this.SmartcardWiredRadio.Size = new System.Drawing.Size(63, 20);
            this.SmartcardWiredRadio.TabIndex = 0;
            this.SmartcardWiredRadio.TabStop = true;
            this.SmartcardWiredRadio.Text = "Wired";
            this.SmartcardWiredRadio.UseVisualStyleBackColor = true;
            this.SmartcardWiredRadio.CheckedChanged += new System.EventHandler(this.SmartcardConnectionChanged);
            //
            // Dx211_13Tab
            //
            this.Dx211_13Tab.Controls.Add(this.Dx211_13TabTitleLabel);
            this.Dx211_13Tab.Controls.Add(this.Dx211_13PortGroup);
            this.Dx211_13Tab.Controls.Add(this.Dx211_13BluetoothGroup);
            this.Dx211_13Tab.Controls.Add(this.Dx211_13ConnectionGroup);
            this.Dx211_13Tab.Location = new System.Drawing.Point(4, 55);
            this.Dx211_13Tab.Name = "Dx211_13Tab";
            this.Dx211_13Tab.Padding = new System.Windows.Forms.Padding(3);
            this.Dx211_13Tab.Size = new System.Drawing.Size(771, 343);
            this.Dx211_13Tab.TabIndex = 8;
            this.Dx211_13Tab.Text = "DX.211-13";
            this.Dx211_13Tab.UseVisualStyleBackColor = true;
            //
            // Dx211_13TabTitleLabel
            //
            this.Dx211_13TabTitleLabel.AutoSize = true;
            this.Dx211_13TabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Dx211_13TabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.Dx211_13TabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.Dx211_13TabTitleLabel.Name = "Dx211_13TabTitleLabel";
            this.Dx211_13TabTitleLabel.Size = new System.Drawing.Size(273, 18);
            this.Dx211_13TabTitleLabel.TabIndex = 10;
            this.Dx211_13TabTitleLabel.Text = "DX.211-13 Progression Handset";
            //
            // Dx211_13PortGroup
            //
            this.Dx211_13PortGroup.Controls.Add(this.Dx211_13Portcombo);
            this.Dx211_13PortGroup.Location = new System.Drawing.Point(16, 197);
            this.Dx211_13PortGroup.Name = "Dx211_13PortGroup";
            this.Dx211_13PortGroup.Size = new System.Drawing.Size(360, 93);
            this.Dx211_13PortGroup.TabIndex = 9;
            this.Dx211_13PortGroup.TabStop = false;
            this.Dx211_13PortGroup.Text = "Port";
            //
            // Dx211_13Portcombo
            //
            this.Dx211_13Portcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Dx211_13Portcombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Dx211_13Portcombo.FormattingEnabled = true;
            this.Dx211_13Portcombo.Location = new System.Drawing.Point(16, 39);
            this.Dx211_13Portcombo.Name = "Dx211_13Portcombo";
            this.Dx211_13Portcombo.Size = new System.Drawing.Size(325, 24);
            this.Dx211_13Portcombo.TabIndex = 1;
            //
            // Dx211_13BluetoothGroup
            //
            this.Dx211_13BluetoothGroup.Controls.Add(this.listViewDX21113);
            this.Dx211_13BluetoothGroup.Controls.Add(this.lblDX21113BTScanStatus);
            this.Dx211_13BluetoothGroup.Controls.Add(this.btnDX21113BTDeviceScan);
            this.Dx211_13BluetoothGroup.Controls.Add(this.Dx211_13BluetoothAddress);
            this.Dx211_13BluetoothGroup.Location = new System.Drawing.Point(382, 69);
            this.Dx211_13BluetoothGroup.Name = "Dx211_13BluetoothGroup";
            this.Dx211_13BluetoothGroup.Size = new System.Drawing.Size(371, 221);
            this.Dx211_13BluetoothGroup.TabIndex = 8;
            this.Dx211_13BluetoothGroup.TabStop = false;
            this.Dx211_13BluetoothGroup.Text = "Bluetooth address";
            //
            // listViewDX21113
            //
            this.listViewDX21113.Alignment = ListViewAlignment.Left;
            this.listViewDX21113.AutoArrange = false;
            this.listViewDX21113.Columns.AddRange(new ColumnHeader[] { Header1 });
            this.listViewDX21113.FullRowSelect = true;
            this.listViewDX21113.HeaderStyle = ColumnHeaderStyle.None;
            this.listViewDX21113.HideSelection = false;
            this.listViewDX21113.LabelWrap = false;
            this.listViewDX21113.Location = new System.Drawing.Point(45, 128);
            this.listViewDX21113.Name = "listViewDX21113";
            this.listViewDX21113.Size = new System.Drawing.Size(285, 63);
            this.listViewDX21113.TabIndex = 14;
            this.listViewDX21113.UseCompatibleStateImageBehavior = false;
            this.listViewDX21113.View = System.Windows.Forms.View.Details;
            this.listViewDX21113.Visible = false;
            this.listViewDX21113.ItemMouseHover += new ListViewItemMouseHoverEventHandler(BluetoothItemlistView_ItemMouseHover);
            this.listViewDX21113.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listViewDX21113_ItemSelectionChanged);
            this.listViewDX21113.MouseEnter += new EventHandler(BluetoothItemlistView_MouseEnter);
            this.listViewDX21113.MouseLeave += new EventHandler(BluetoothItemlistView_MouseLeave);
            //
            // Header1
            //
            this.Header1.Width = 300;
            //
            // lblDX21113BTScanStatus
            //
            this.lblDX21113BTScanStatus.AutoSize = true;
            this.lblDX21113BTScanStatus.Location = new System.Drawing.Point(42, 89);
            this.lblDX21113BTScanStatus.Name = "lblDX21113BTScanStatus";
            this.lblDX21113BTScanStatus.Size = new System.Drawing.Size(86, 16);
            this.lblDX21113BTScanStatus.TabIndex = 13;
            this.lblDX21113BTScanStatus.Text = "scan status";
            //
            // btnDX21113BTDeviceScan
            //
            this.btnDX21113BTDeviceScan.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnDX21113BTDeviceScan.Location = new System.Drawing.Point(237, 35);
            this.btnDX21113BTDeviceScan.Name = "btnDX21113BTDeviceScan";
            this.btnDX21113BTDeviceScan.Size = new System.Drawing.Size(93, 39);
            this.btnDX21113BTDeviceScan.TabIndex = 10;
            this.btnDX21113BTDeviceScan.Text = "Scan";
            this.btnDX21113BTDeviceScan.UseVisualStyleBackColor = true;
            this.btnDX21113BTDeviceScan.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDX21113BTDeviceScan_MouseUp);
            //
            // Dx211_13BluetoothAddress
            //
            this.Dx211_13BluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Dx211_13BluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.Dx211_13BluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.Dx211_13BluetoothAddress.Name = "Dx211_13BluetoothAddress";
            this.Dx211_13BluetoothAddress.PromptChar = '#';
            this.Dx211_13BluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.Dx211_13BluetoothAddress.TabIndex = 2;
            this.Dx211_13BluetoothAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BluetoothAddress_KeyDown);
            this.Dx211_13BluetoothAddress.Leave += new System.EventHandler(this.Dx211_13BluetoothAddress_Leave);
            //
            // Dx211_13ConnectionGroup
            //
            this.Dx211_13ConnectionGroup.Controls.Add(this.Dx211_13NotInUseRadio);
            this.Dx211_13ConnectionGroup.Controls.Add(this.Dx211_13EmulatorRadio);
            this.Dx211_13ConnectionGroup.Controls.Add(this.Dx211_13WirelessRadio);
            this.Dx211_13ConnectionGroup.Controls.Add(this.Dx211_13WiredRadio);
            this.Dx211_13ConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.Dx211_13ConnectionGroup.Name = "Dx211_13ConnectionGroup";
            this.Dx211_13ConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.Dx211_13ConnectionGroup.TabIndex = 7;
            this.Dx211_13ConnectionGroup.TabStop = false;
            this.Dx211_13ConnectionGroup.Text = "Connection";
            //
            // Dx211_13NotInUseRadio
            //
            this.Dx211_13NotInUseRadio.AutoSize = true;
            this.Dx211_13NotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.Dx211_13NotInUseRadio.Name = "Dx211_13NotInUseRadio";
            this.Dx211_13NotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.Dx211_13NotInUseRadio.TabIndex = 8;
            this.Dx211_13NotInUseRadio.TabStop = true;
            this.Dx211_13NotInUseRadio.Text = "Not in use";
            this.Dx211_13NotInUseRadio.UseVisualStyleBackColor = true;
            this.Dx211_13NotInUseRadio.CheckedChanged += new System.EventHandler(this.Dx211_13ConnectionChanged);
            //
            // Dx211_13EmulatorRadio
            //
            this.Dx211_13EmulatorRadio.AutoSize = true;
            this.Dx211_13EmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.Dx211_13EmulatorRadio.Name = "Dx211_13EmulatorRadio";
            this.Dx211_13EmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.Dx211_13EmulatorRadio.TabIndex = 6;
            this.Dx211_13EmulatorRadio.TabStop = true;
            this.Dx211_13EmulatorRadio.Text = "Emulator";
            this.Dx211_13EmulatorRadio.UseVisualStyleBackColor = true;
            this.Dx211_13EmulatorRadio.CheckedChanged += new System.EventHandler(this.Dx211_13ConnectionChanged);
            //
            // Dx211_13WirelessRadio
            //
            this.Dx211_13WirelessRadio.AutoSize = true;
            this.Dx211_13WirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.Dx211_13WirelessRadio.Name = "Dx211_13WirelessRadio";
            this.Dx211_13WirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.Dx211_13WirelessRadio.TabIndex = 1;
            this.Dx211_13WirelessRadio.TabStop = true;
            this.Dx211_13WirelessRadio.Text = "Wireless";
            this.Dx211_13WirelessRadio.UseVisualStyleBackColor = true;
            this.Dx211_13WirelessRadio.CheckedChanged += new System.EventHandler(this.Dx211_13ConnectionChanged);
            //
            // Dx211_13WiredRadio
            //
            this.Dx211_13WiredRadio.AutoSize = true;
            this.Dx211_13WiredRadio.Location = new System.Drawing.Point(30, 57);
            this.Dx211_13WiredRadio.Name = "Dx211_13WiredRadio";
            this.Dx211_13WiredRadio.Size = new System.Drawing.Size(63, 20);
            this.Dx211_13WiredRadio.TabIndex = 0;
            this.Dx211_13WiredRadio.TabStop = true;
            this.Dx211_13WiredRadio.Text = "Wired";
            this.Dx211_13WiredRadio.UseVisualStyleBackColor = true;
            this.Dx211_13WiredRadio.CheckedChanged += new System.EventHandler(this.Dx211_13ConnectionChanged);
            //
            // Dx260Tab
            //
            this.Dx260Tab.Controls.Add(this.Dx260TabTitleLabel);
            this.Dx260Tab.Controls.Add(this.Dx260PortGroup);
            this.Dx260Tab.Controls.Add(this.Dx260BluetoothGroup);
            this.Dx260Tab.Controls.Add(this.Dx260ConnectionGroup);
            this.Dx260Tab.Location = new System.Drawing.Point(4, 55);
            this.Dx260Tab.Name = "Dx260Tab";
            this.Dx260Tab.Padding = new System.Windows.Forms.Padding(3);
            this.Dx260Tab.Size = new System.Drawing.Size(771, 343);
            this.Dx260Tab.TabIndex = 7;
            this.Dx260Tab.Text = "DX.260-1";
            this.Dx260Tab.UseVisualStyleBackColor = true;
            //
            // Dx260TabTitleLabel
            //
            this.Dx260TabTitleLabel.AutoSize = true;
            this.Dx260TabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Dx260TabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.Dx260TabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.Dx260TabTitleLabel.Name = "Dx260TabTitleLabel";
            this.Dx260TabTitleLabel.Size = new System.Drawing.Size(208, 18);
            this.Dx260TabTitleLabel.TabIndex = 10;
            this.Dx260TabTitleLabel.Text = "DX.260 Smoke Analyser";
            //
            // Dx260PortGroup
            //
            this.Dx260PortGroup.Controls.Add(this.Dx260Portcombo);
            this.Dx260PortGroup.Location = new System.Drawing.Point(16, 197);
            this.Dx260PortGroup.Name = "Dx260PortGroup";
            this.Dx260PortGroup.Size = new System.Drawing.Size(360, 93);
            this.Dx260PortGroup.TabIndex = 9;
            this.Dx260PortGroup.TabStop = false;
            this.Dx260PortGroup.Text = "Port";
            //
            // Dx260Portcombo
            //
            this.Dx260Portcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Dx260Portcombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Dx260Portcombo.FormattingEnabled = true;
            this.Dx260Portcombo.Location = new System.Drawing.Point(16, 39);
            this.Dx260Portcombo.Name = "Dx260Portcombo";
            this.Dx260Portcombo.Size = new System.Drawing.Size(325, 24);
            this.Dx260Portcombo.TabIndex = 1;
            this.Dx260Portcombo.Leave += new System.EventHandler(this.Dx260Portcombo_Leave);
            //
            // Dx260BluetoothGroup
            //
            this.Dx260BluetoothGroup.Controls.Add(this.listViewDX260);
            this.Dx260BluetoothGroup.Controls.Add(this.lblDX260BTScanStatus);
            this.Dx260BluetoothGroup.Controls.Add(this.btnDX260BTDeviceScan);
            this.Dx260BluetoothGroup.Controls.Add(this.Dx260BluetoothAddress);
            this.Dx260BluetoothGroup.Location = new System.Drawing.Point(382, 69);
            this.Dx260BluetoothGroup.Name = "Dx260BluetoothGroup";
            this.Dx260BluetoothGroup.Size = new System.Drawing.Size(371, 221);
            this.Dx260BluetoothGroup.TabIndex = 8;
            this.Dx260BluetoothGroup.TabStop = false;
            this.Dx260BluetoothGroup.Text = "Bluetooth address";
            //
            // listViewDX260
            //
            this.listViewDX260.Alignment = ListViewAlignment.Left;
            this.listViewDX260.AutoArrange = false;
            this.listViewDX260.Columns.AddRange(new ColumnHeader[] { Header5 });
            this.listViewDX260.HeaderStyle = ColumnHeaderStyle.None;
            this.listViewDX260.HideSelection = false;
            this.listViewDX260.Location = new System.Drawing.Point(45, 128);
            this.listViewDX260.Name = "listViewDX260";
            this.listViewDX260.Size = new System.Drawing.Size(285, 63);
            this.listViewDX260.TabIndex = 14;
            this.listViewDX260.UseCompatibleStateImageBehavior = false;
            this.listViewDX260.View = System.Windows.Forms.View.Details;
            this.listViewDX260.Visible = false;
            this.listViewDX260.ItemMouseHover += new ListViewItemMouseHoverEventHandler(BluetoothItemlistView_ItemMouseHover);
            this.listViewDX260.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listViewDX260_ItemSelectionChanged);
            this.listViewDX260.MouseEnter += new EventHandler(BluetoothItemlistView_MouseEnter);
            this.listViewDX260.MouseLeave += new EventHandler(BluetoothItemlistView_MouseLeave);
            //
            // Header5
            //
            this.Header5.Width = 300;
            //
            // lblDX260BTScanStatus
            //
            this.lblDX260BTScanStatus.AutoSize = true;
            this.lblDX260BTScanStatus.Location = new System.Drawing.Point(42, 89);
            this.lblDX260BTScanStatus.Name = "lblDX260BTScanStatus";
            this.lblDX260BTScanStatus.Size = new System.Drawing.Size(86, 16);
            this.lblDX260BTScanStatus.TabIndex = 13;
            this.lblDX260BTScanStatus.Text = "scan status";
            //
            // btnDX260BTDeviceScan
            //
            this.btnDX260BTDeviceScan.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnDX260BTDeviceScan.Location = new System.Drawing.Point(237, 35);
            this.btnDX260BTDeviceScan.Name = "btnDX260BTDeviceScan";
            this.btnDX260BTDeviceScan.Size = new System.Drawing.Size(93, 39);
            this.btnDX260BTDeviceScan.TabIndex = 10;
            this.btnDX260BTDeviceScan.Text = "Scan";
            this.btnDX260BTDeviceScan.UseVisualStyleBackColor = true;
            this.btnDX260BTDeviceScan.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDX260BTDeviceScan_MouseUp);
            //
            // Dx260BluetoothAddress
            //
            this.Dx260BluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Dx260BluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.Dx260BluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.Dx260BluetoothAddress.Name = "Dx260BluetoothAddress";
            this.Dx260BluetoothAddress.PromptChar = '#';
            this.Dx260BluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.Dx260BluetoothAddress.TabIndex = 2;
            this.Dx260BluetoothAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BluetoothAddress_KeyDown);
            this.Dx260BluetoothAddress.Leave += new System.EventHandler(this.Dx260BluetoothAddress_Leave);
            //
            // Dx260ConnectionGroup
            //
            this.Dx260ConnectionGroup.Controls.Add(this.Dx260NotInUseRadio);
            this.Dx260ConnectionGroup.Controls.Add(this.Dx260EmulatorRadio);
            this.Dx260ConnectionGroup.Controls.Add(this.Dx260WirelessRadio);
            this.Dx260ConnectionGroup.Controls.Add(this.Dx260WiredRadio);
            this.Dx260ConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.Dx260ConnectionGroup.Name = "Dx260ConnectionGroup";
            this.Dx260ConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.Dx260ConnectionGroup.TabIndex = 7;
            this.Dx260ConnectionGroup.TabStop = false;
            this.Dx260ConnectionGroup.Text = "Connection";
            //
            // Dx260NotInUseRadio
            //
            this.Dx260NotInUseRadio.AutoSize = true;
            this.Dx260NotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.Dx260NotInUseRadio.Name = "Dx260NotInUseRadio";
            this.Dx260NotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.Dx260NotInUseRadio.TabIndex = 8;
            this.Dx260NotInUseRadio.TabStop = true;
            this.Dx260NotInUseRadio.Text = "Not in use";
            this.Dx260NotInUseRadio.UseVisualStyleBackColor = true;
            this.Dx260NotInUseRadio.CheckedChanged += new System.EventHandler(this.Dx260ConnectionChanged);
            //
            // Dx260EmulatorRadio
            //
            this.Dx260EmulatorRadio.AutoSize = true;
            this.Dx260EmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.Dx260EmulatorRadio.Name = "Dx260EmulatorRadio";
            this.Dx260EmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.Dx260EmulatorRadio.TabIndex = 6;
            this.Dx260EmulatorRadio.TabStop = true;
            this.Dx260EmulatorRadio.Text = "Emulator";
            this.Dx260EmulatorRadio.UseVisualStyleBackColor = true;
            this.Dx260EmulatorRadio.CheckedChanged += new System.EventHandler(this.Dx260ConnectionChanged);
            //
            // Dx260WirelessRadio
            //
            this.Dx260WirelessRadio.AutoSize = true;
            this.Dx260WirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.Dx260WirelessRadio.Name = "Dx260WirelessRadio";
            this.Dx260WirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.Dx260WirelessRadio.TabIndex = 1;
            this.Dx260WirelessRadio.TabStop = true;
            this.Dx260WirelessRadio.Text = "Wireless";
            this.Dx260WirelessRadio.UseVisualStyleBackColor = true;
            this.Dx260WirelessRadio.CheckedChanged += new System.EventHandler(this.Dx260ConnectionChanged);
            //
            // Dx260WiredRadio
            //
            this.Dx260WiredRadio.AutoSize = true;
            this.Dx260WiredRadio.Location = new System.Drawing.Point(30, 57);
            this.Dx260WiredRadio.Name = "Dx260WiredRadio";
            this.Dx260WiredRadio.Size = new System.Drawing.Size(63, 20);
            this.Dx260WiredRadio.TabIndex = 0;
            this.Dx260WiredRadio.TabStop = true;
            this.Dx260WiredRadio.Text = "Wired";
            this.Dx260WiredRadio.UseVisualStyleBackColor = true;
            this.Dx260WiredRadio.CheckedChanged += new System.EventHandler(this.Dx260ConnectionChanged);
            //
            // Dx211_11Tab
            //
            this.Dx211_11Tab.Controls.Add(this.Dx211_11TabTitleLabel);
            this.Dx211_11Tab.Controls.Add(this.Dx211_11PortGroup);
            this.Dx211_11Tab.Controls.Add(this.Dx211_11BluetoothGroup);
            this.Dx211_11Tab.Controls.Add(this.Dx211_11ConnectionGroup);
            this.Dx211_11Tab.Location = new System.Drawing.Point(4, 55);
            this.Dx211_11Tab.Name = "Dx211_11Tab";
            this.Dx211_11Tab.Padding = new System.Windows.Forms.Padding(3);
            this.Dx211_11Tab.Size = new System.Drawing.Size(771, 343);
            this.Dx211_11Tab.TabIndex = 6;
            this.Dx211_11Tab.Text = "DX.211-11";
            this.Dx211_11Tab.UseVisualStyleBackColor = true;
            //
            // Dx211_11TabTitleLabel
            //
            this.Dx211_11TabTitleLabel.AutoSize = true;
            this.Dx211_11TabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Dx211_11TabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.Dx211_11TabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.Dx211_11TabTitleLabel.Name = "Dx211_11TabTitleLabel";
            this.Dx211_11TabTitleLabel.Size = new System.Drawing.Size(289, 18);
            this.Dx211_11TabTitleLabel.TabIndex = 10;
            this.Dx211_11TabTitleLabel.Text = "DX.211-11 Oil Temperature Probe";
            //
            // Dx211_11PortGroup
            //
            this.Dx211_11PortGroup.Controls.Add(this.Dx211_11Portcombo);
            this.Dx211_11PortGroup.Location = new System.Drawing.Point(16, 197);
            this.Dx211_11PortGroup.Name = "Dx211_11PortGroup";
            this.Dx211_11PortGroup.Size = new System.Drawing.Size(360, 93);
            this.Dx211_11PortGroup.TabIndex = 9;
            this.Dx211_11PortGroup.TabStop = false;
            this.Dx211_11PortGroup.Text = "Port";
            //
            // Dx211_11Portcombo
            //
            this.Dx211_11Portcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Dx211_11Portcombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Dx211_11Portcombo.FormattingEnabled = true;
            this.Dx211_11Portcombo.Location = new System.Drawing.Point(16, 39);
            this.Dx211_11Portcombo.Name = "Dx211_11Portcombo";
            this.Dx211_11Portcombo.Size = new System.Drawing.Size(325, 24);
            this.Dx211_11Portcombo.TabIndex = 1;
            this.Dx211_11Portcombo.Leave += new System.EventHandler(this.Dx211_11Portcombo_Leave);
            //
            // Dx211_11BluetoothGroup
            //
            this.Dx211_11BluetoothGroup.Controls.Add(this.listViewDX21111);
            this.Dx211_11BluetoothGroup.Controls.Add(this.lblDX21111BTScanStatus);
            this.Dx211_11BluetoothGroup.Controls.Add(this.btnDX21111BTDeviceScan);
            this.Dx211_11BluetoothGroup.Controls.Add(this.Dx211_11BluetoothAddress);
            this.Dx211_11BluetoothGroup.Location = new System.Drawing.Point(382, 69);
            this.Dx211_11BluetoothGroup.Name = "Dx211_11BluetoothGroup";
            this.Dx211_11BluetoothGroup.Size = new System.Drawing.Size(371, 221);
            this.Dx211_11BluetoothGroup.TabIndex = 8;
            this.Dx211_11BluetoothGroup.TabStop = false;
            this.Dx211_11BluetoothGroup.Text = "Bluetooth address";
            //
            // listViewDX21111
            //
            this.listViewDX21111.Alignment = ListViewAlignment.Left;
            this.listViewDX21111.AutoArrange = false;
            this.listViewDX21111.Columns.AddRange(new ColumnHeader[] { Header4 });
            this.listViewDX21111.HeaderStyle = ColumnHeaderStyle.None;
            this.listViewDX21111.HideSelection = false;
            this.listViewDX21111.Location = new System.Drawing.Point(45, 128);
            this.listViewDX21111.Name = "listViewDX21111";
            this.listViewDX21111.Size = new System.Drawing.Size(285, 63);
            this.listViewDX21111.TabIndex = 14;
            this.listViewDX21111.UseCompatibleStateImageBehavior = false;
            this.listViewDX21111.View = System.Windows.Forms.View.Details;
            this.listViewDX21111.Visible = false;
            this.listViewDX21111.ItemMouseHover += new ListViewItemMouseHoverEventHandler(BluetoothItemlistView_ItemMouseHover);
            this.listViewDX21111.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listViewDX21111_ItemSelectionChanged);
            this.listViewDX21111.MouseEnter += new EventHandler(BluetoothItemlistView_MouseEnter);
            this.listViewDX21111.MouseLeave += new EventHandler(BluetoothItemlistView_MouseLeave);
            //
            // Header4
            //
            this.Header4.Width = 300;
            //
            // lblDX21111BTScanStatus
            //
            this.lblDX21111BTScanStatus.AutoSize = true;
            this.lblDX21111BTScanStatus.Location = new System.Drawing.Point(42, 102);
            this.lblDX21111BTScanStatus.Name = "lblDX21111BTScanStatus";
            this.lblDX21111BTScanStatus.Size = new System.Drawing.Size(86, 16);
            this.lblDX21111BTScanStatus.TabIndex = 13;
            this.lblDX21111BTScanStatus.Text = "scan status";
            //
            // btnDX21111BTDeviceScan
            //
            this.btnDX21111BTDeviceScan.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnDX21111BTDeviceScan.Location = new System.Drawing.Point(237, 35);
            this.btnDX21111BTDeviceScan.Name = "btnDX21111BTDeviceScan";
            this.btnDX21111BTDeviceScan.Size = new System.Drawing.Size(93, 39);
            this.btnDX21111BTDeviceScan.TabIndex = 10;
            this.btnDX21111BTDeviceScan.Text = "Scan";
            this.btnDX21111BTDeviceScan.UseVisualStyleBackColor = true;
            this.btnDX21111BTDeviceScan.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDX21111BTDeviceScan_MouseUp);
            //
            // Dx211_11BluetoothAddress
            //
            this.Dx211_11BluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Dx211_11BluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.Dx211_11BluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.Dx211_11BluetoothAddress.Name = "Dx211_11BluetoothAddress";
            this.Dx211_11BluetoothAddress.PromptChar = '#';
            this.Dx211_11BluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.Dx211_11BluetoothAddress.TabIndex = 3;
            this.Dx211_11BluetoothAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BluetoothAddress_KeyDown);
            this.Dx211_11BluetoothAddress.Leave += new System.EventHandler(this.Dx211_11BluetoothAddress_Leave);
            //
            // Dx211_11ConnectionGroup
            //
            this.Dx211_11ConnectionGroup.Controls.Add(this.Dx211_11NotInUseRadio);
            this.Dx211_11ConnectionGroup.Controls.Add(this.Dx211_11EmulatorRadio);
            this.Dx211_11ConnectionGroup.Controls.Add(this.Dx211_11WirelessRadio);
            this.Dx211_11ConnectionGroup.Controls.Add(this.Dx211_11WiredRadio);
            this.Dx211_11ConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.Dx211_11ConnectionGroup.Name = "Dx211_11ConnectionGroup";
            this.Dx211_11ConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.Dx211_11ConnectionGroup.TabIndex = 7;
            this.Dx211_11ConnectionGroup.TabStop = false;
            this.Dx211_11ConnectionGroup.Text = "Connection";
            //
            // Dx211_11NotInUseRadio
            //
            this.Dx211_11NotInUseRadio.AutoSize = true;
            this.Dx211_11NotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.Dx211_11NotInUseRadio.Name = "Dx211_11NotInUseRadio";
            this.Dx211_11NotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.Dx211_11NotInUseRadio.TabIndex = 8;
            this.Dx211_11NotInUseRadio.TabStop = true;
            this.Dx211_11NotInUseRadio.Text = "Not in use";
            this.Dx211_11NotInUseRadio.UseVisualStyleBackColor = true;
            this.Dx211_11NotInUseRadio.CheckedChanged += new System.EventHandler(this.Dx211_11ConnectionChanged);
            //
            // Dx211_11EmulatorRadio
            //
            this.Dx211_11EmulatorRadio.AutoSize = true;
            this.Dx211_11EmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.Dx211_11EmulatorRadio.Name = "Dx211_11EmulatorRadio";
            this.Dx211_11EmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.Dx211_11EmulatorRadio.TabIndex = 6;
            this.Dx211_11EmulatorRadio.TabStop = true;
            this.Dx211_11EmulatorRadio.Text = "Emulator";
            this.Dx211_11EmulatorRadio.UseVisualStyleBackColor = true;
            this.Dx211_11EmulatorRadio.CheckedChanged += new System.EventHandler(this.Dx211_11ConnectionChanged);
            //
            // Dx211_11WirelessRadio
            //
            this.Dx211_11WirelessRadio.AutoSize = true;
            this.Dx211_11WirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.Dx211_11WirelessRadio.Name = "Dx211_11WirelessRadio";
            this.Dx211_11WirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.Dx211_11WirelessRadio.TabIndex = 1;
            this.Dx211_11WirelessRadio.TabStop = true;
            this.Dx211_11WirelessRadio.Text = "Wireless";
            this.Dx211_11WirelessRadio.UseVisualStyleBackColor = true;
            this.Dx211_11WirelessRadio.CheckedChanged += new System.EventHandler(this.Dx211_11ConnectionChanged);
            //
            // Dx211_11WiredRadio
            //
            this.Dx211_11WiredRadio.AutoSize = true;
            this.Dx211_11WiredRadio.Location = new System.Drawing.Point(30, 57);
            this.Dx211_11WiredRadio.Name = "Dx211_11WiredRadio";
            this.Dx211_11WiredRadio.Size = new System.Drawing.Size(63, 20);
            this.Dx211_11WiredRadio.TabIndex = 0;
            this.Dx211_11WiredRadio.TabStop = true;
            this.Dx211_11WiredRadio.Text = "Wired";
            this.Dx211_11WiredRadio.UseVisualStyleBackColor = true;
            this.Dx211_11WiredRadio.CheckedChanged += new System.EventHandler(this.Dx211_11ConnectionChanged);
            //
            // D680Tab
            //
            this.D680Tab.Controls.Add(this.D680TabTitleLabel);
            this.D680Tab.Controls.Add(this.D680PortGroup);
            this.D680Tab.Controls.Add(this.D680BluetoothGroup);
            this.D680Tab.Controls.Add(this.D680ConnectionGroup);
            this.D680Tab.Location = new System.Drawing.Point(4, 55);
            this.D680Tab.Name = "D680Tab";
            this.D680Tab.Padding = new System.Windows.Forms.Padding(3);
            this.D680Tab.Size = new System.Drawing.Size(771, 343);
            this.D680Tab.TabIndex = 5;
            this.D680Tab.Text = "D680";
            this.D680Tab.UseVisualStyleBackColor = true;
            //
            // D680TabTitleLabel
            //
            this.D680TabTitleLabel.AutoSize = true;
            this.D680TabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.D680TabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.D680TabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.D680TabTitleLabel.Name = "D680TabTitleLabel";
            this.D680TabTitleLabel.Size = new System.Drawing.Size(216, 18);
            this.D680TabTitleLabel.TabIndex = 11;
            this.D680TabTitleLabel.Text = "D680 Emissions Analyser";
            //
            // D680PortGroup
            //
            this.D680PortGroup.Controls.Add(this.D680Portcombo);
            this.D680PortGroup.Location = new System.Drawing.Point(16, 197);
            this.D680PortGroup.Name = "D680PortGroup";
            this.D680PortGroup.Size = new System.Drawing.Size(360, 93);
            this.D680PortGroup.TabIndex = 10;
            this.D680PortGroup.TabStop = false;
            this.D680PortGroup.Text = "Port";
            //
            // D680Portcombo
            //
            this.D680Portcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.D680Portcombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.D680Portcombo.FormattingEnabled = true;
            this.D680Portcombo.Location = new System.Drawing.Point(16, 39);
            this.D680Portcombo.Name = "D680Portcombo";
            this.D680Portcombo.Size = new System.Drawing.Size(325, 24);
            this.D680Portcombo.TabIndex = 1;
            this.D680Portcombo.Leave += new System.EventHandler(this.D680Portcombo_Leave);
            //
            // D680BluetoothGroup
            //
            this.D680BluetoothGroup.Controls.Add(this.D680BluetoothAddress);
            this.D680BluetoothGroup.Location = new System.Drawing.Point(382, 69);
            this.D680BluetoothGroup.Name = "D680BluetoothGroup";
            this.D680BluetoothGroup.Size = new System.Drawing.Size(352, 221);
            this.D680BluetoothGroup.TabIndex = 9;
            this.D680BluetoothGroup.TabStop = false;
            this.D680BluetoothGroup.Text = "Bluetooth address";
            //
            // D680BluetoothAddress
            //
            this.D680BluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.D680BluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.D680BluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.D680BluetoothAddress.Name = "D680BluetoothAddress";
            this.D680BluetoothAddress.PromptChar = '#';
            this.D680BluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.D680BluetoothAddress.TabIndex = 2;
            this.D680BluetoothAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BluetoothAddress_KeyDown);
            this.D680BluetoothAddress.Leave += new System.EventHandler(this.D680BluetoothAddress_Leave);
            //
            // D680ConnectionGroup
            //
            this.D680ConnectionGroup.Controls.Add(this.D680NotInUseRadio);
            this.D680ConnectionGroup.Controls.Add(this.D680EmulatorRadio);
            this.D680ConnectionGroup.Controls.Add(this.D680WirelessRadio);
            this.D680ConnectionGroup.Controls.Add(this.D680WiredRadio);
            this.D680ConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.D680ConnectionGroup.Name = "D680ConnectionGroup";
            this.D680ConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.D680ConnectionGroup.TabIndex = 7;
            this.D680ConnectionGroup.TabStop = false;
            this.D680ConnectionGroup.Text = "Connection";
            //
            // D680NotInUseRadio
            //
            this.D680NotInUseRadio.AutoSize = true;
            this.D680NotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.D680NotInUseRadio.Name = "D680NotInUseRadio";
            this.D680NotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.D680NotInUseRadio.TabIndex = 8;
            this.D680NotInUseRadio.TabStop = true;
            this.D680NotInUseRadio.Text = "Not in use";
            this.D680NotInUseRadio.UseVisualStyleBackColor = true;
            this.D680NotInUseRadio.CheckedChanged += new System.EventHandler(this.D680ConnectionChanged);
            //
            // D680EmulatorRadio
            //
            this.D680EmulatorRadio.AutoSize = true;
            this.D680EmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.D680EmulatorRadio.Name = "D680EmulatorRadio";
            this.D680EmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.D680EmulatorRadio.TabIndex = 6;
            this.D680EmulatorRadio.TabStop = true;
            this.D680EmulatorRadio.Text = "Emulator";
            this.D680EmulatorRadio.UseVisualStyleBackColor = true;
            this.D680EmulatorRadio.CheckedChanged += new System.EventHandler(this.D680ConnectionChanged);
            //
            // D680WirelessRadio
            //
            this.D680WirelessRadio.AutoSize = true;
            this.D680WirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.D680WirelessRadio.Name = "D680WirelessRadio";
            this.D680WirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.D680WirelessRadio.TabIndex = 1;
            this.D680WirelessRadio.TabStop = true;
            this.D680WirelessRadio.Text = "Wireless";
            this.D680WirelessRadio.UseVisualStyleBackColor = true;
            this.D680WirelessRadio.CheckedChanged += new System.EventHandler(this.D680ConnectionChanged);
            //
            // D680WiredRadio
            //
            this.D680WiredRadio.AutoSize = true;
            this.D680WiredRadio.Location = new System.Drawing.Point(30, 57);
            this.D680WiredRadio.Name = "D680WiredRadio";
            this.D680WiredRadio.Size = new System.Drawing.Size(63, 20);
            this.D680WiredRadio.TabIndex = 0;
            this.D680WiredRadio.TabStop = true;
            this.D680WiredRadio.Text = "Wired";
            this.D680WiredRadio.UseVisualStyleBackColor = true;
            this.D680WiredRadio.CheckedChanged += new System.EventHandler(this.D680ConnectionChanged);
            //
            // Cdss1Tab
            //
            this.Cdss1Tab.Controls.Add(this.Cdss1TabTitleLabel);
            this.Cdss1Tab.Controls.Add(this.Cdss1BluetoothGroup);
            this.Cdss1Tab.Controls.Add(this.Cdss1ConnectionGroup);
            this.Cdss1Tab.Controls.Add(this.Cdss1PortGroup);
            this.Cdss1Tab.Location = new System.Drawing.Point(4, 55);
            this.Cdss1Tab.Name = "Cdss1Tab";
            this.Cdss1Tab.Padding = new System.Windows.Forms.Padding(3);
            this.Cdss1Tab.Size = new System.Drawing.Size(771, 343);
            this.Cdss1Tab.TabIndex = 4;
            this.Cdss1Tab.Text = "CDSS1";
            this.Cdss1Tab.UseVisualStyleBackColor = true;
            //
            // Cdss1TabTitleLabel
            //
            this.Cdss1TabTitleLabel.AutoSize = true;
            this.Cdss1TabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cdss1TabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.Cdss1TabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.Cdss1TabTitleLabel.Name = "Cdss1TabTitleLabel";
            this.Cdss1TabTitleLabel.Size = new System.Drawing.Size(245, 18);
            this.Cdss1TabTitleLabel.TabIndex = 14;
            this.Cdss1TabTitleLabel.Text = "CDSS1 Vibration Tachometer";
            //
            // Cdss1BluetoothGroup
            //
            this.Cdss1BluetoothGroup.Controls.Add(this.Cdss1BluetoothAddress);
            this.Cdss1BluetoothGroup.Location = new System.Drawing.Point(382, 69);
            this.Cdss1BluetoothGroup.Name = "Cdss1BluetoothGroup";
            this.Cdss1BluetoothGroup.Size = new System.Drawing.Size(371, 221);
            this.Cdss1BluetoothGroup.TabIndex = 13;
            this.Cdss1BluetoothGroup.TabStop = false;
            this.Cdss1BluetoothGroup.Text = "Bluetooth address";
            //
            // Cdss1BluetoothAddress
            //
            this.Cdss1BluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Cdss1BluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.Cdss1BluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.Cdss1BluetoothAddress.Name = "Cdss1BluetoothAddress";
            this.Cdss1BluetoothAddress.PromptChar = '#';
            this.Cdss1BluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.Cdss1BluetoothAddress.TabIndex = 2;
            //
            // Cdss1ConnectionGroup
            //
            this.Cdss1ConnectionGroup.Controls.Add(this.Cdss1NotInUseRadio);
            this.Cdss1ConnectionGroup.Controls.Add(this.Cdss1EmulatorRadio);
            this.Cdss1ConnectionGroup.Controls.Add(this.Cdss1WirelessRadio);
            this.Cdss1ConnectionGroup.Controls.Add(this.Cdss1WiredRadio);
            this.Cdss1ConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.Cdss1ConnectionGroup.Name = "Cdss1ConnectionGroup";
            this.Cdss1ConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.Cdss1ConnectionGroup.TabIndex = 12;
            this.Cdss1ConnectionGroup.TabStop = false;
            this.Cdss1ConnectionGroup.Text = "Connection";
            //
            // Cdss1NotInUseRadio
            //
            this.Cdss1NotInUseRadio.AutoSize = true;
            this.Cdss1NotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.Cdss1NotInUseRadio.Name = "Cdss1NotInUseRadio";
            this.Cdss1NotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.Cdss1NotInUseRadio.TabIndex = 8;
            this.Cdss1NotInUseRadio.TabStop = true;
            this.Cdss1NotInUseRadio.Text = "Not in use";
            this.Cdss1NotInUseRadio.UseVisualStyleBackColor = true;
            this.Cdss1NotInUseRadio.CheckedChanged += new System.EventHandler(this.Cdss1ConnectionChanged);
            //
            // Cdss1EmulatorRadio
            //
            this.Cdss1EmulatorRadio.AutoSize = true;
            this.Cdss1EmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.Cdss1EmulatorRadio.Name = "Cdss1EmulatorRadio";
            this.Cdss1EmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.Cdss1EmulatorRadio.TabIndex = 6;
            this.Cdss1EmulatorRadio.TabStop = true;
            this.Cdss1EmulatorRadio.Text = "Emulator";
            this.Cdss1EmulatorRadio.UseVisualStyleBackColor = true;
            this.Cdss1EmulatorRadio.CheckedChanged += new System.EventHandler(this.Cdss1ConnectionChanged);
            //
            // Cdss1WirelessRadio
            //
            this.Cdss1WirelessRadio.AutoSize = true;
            this.Cdss1WirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.Cdss1WirelessRadio.Name = "Cdss1WirelessRadio";
            this.Cdss1WirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.Cdss1WirelessRadio.TabIndex = 1;
            this.Cdss1WirelessRadio.TabStop = true;
            this.Cdss1WirelessRadio.Text = "Wireless";
            this.Cdss1WirelessRadio.UseVisualStyleBackColor = true;
            this.Cdss1WirelessRadio.CheckedChanged += new System.EventHandler(this.Cdss1ConnectionChanged);
            //
            // Cdss1WiredRadio
            //
            this.Cdss1WiredRadio.AutoSize = true;
            this.Cdss1WiredRadio.Location = new System.Drawing.Point(30, 57);
            this.Cdss1WiredRadio.Name = "Cdss1WiredRadio";
            this.Cdss1WiredRadio.Size = new System.Drawing.Size(63, 20);
            this.Cdss1WiredRadio.TabIndex = 0;
            this.Cdss1WiredRadio.TabStop = true;
            this.Cdss1WiredRadio.Text = "Wired";
            this.Cdss1WiredRadio.UseVisualStyleBackColor = true;
            this.Cdss1WiredRadio.CheckedChanged += new System.EventHandler(this.Cdss1ConnectionChanged);
            //
            // Cdss1PortGroup
            //
            this.Cdss1PortGroup.Controls.Add(this.Dx211_14Portcombo);
            this.Cdss1PortGroup.Location = new System.Drawing.Point(16, 197);
            this.Cdss1PortGroup.Name = "Cdss1PortGroup";
            this.Cdss1PortGroup.Size = new System.Drawing.Size(360, 93);
            this.Cdss1PortGroup.TabIndex = 11;
            this.Cdss1PortGroup.TabStop = false;
            this.Cdss1PortGroup.Text = "Port";
            //
            // Dx211_14Portcombo
            //
            this.Dx211_14Portcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Dx211_14Portcombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Dx211_14Portcombo.FormattingEnabled = true;
            this.Dx211_14Portcombo.Location = new System.Drawing.Point(16, 39);
            this.Dx211_14Portcombo.Name = "Dx211_14Portcombo";
            this.Dx211_14Portcombo.Size = new System.Drawing.Size(325, 24);
            this.Dx211_14Portcombo.TabIndex = 1;
            this.Dx211_14Portcombo.Leave += new System.EventHandler(this.Dx211_14Portcombo_Leave);
            //
            // Cdss6Tab
            //
            this.Cdss6Tab.Controls.Add(this.Cdss6TabTitleLabel);
            this.Cdss6Tab.Controls.Add(this.Cdss6PortGroup);
            this.Cdss6Tab.Controls.Add(this.Cdss6BluetoothGroup);
            this.Cdss6Tab.Controls.Add(this.Cdss6ConnectionGroup);
            this.Cdss6Tab.Location = new System.Drawing.Point(4, 55);
            this.Cdss6Tab.Name = "Cdss6Tab";
            this.Cdss6Tab.Padding = new System.Windows.Forms.Padding(3);
            this.Cdss6Tab.Size = new System.Drawing.Size(771, 343);
            this.Cdss6Tab.TabIndex = 3;
            this.Cdss6Tab.Text = "CDSS6";
            this.Cdss6Tab.UseVisualStyleBackColor = true;
            //
            // Cdss6TabTitleLabel
            //
            this.Cdss6TabTitleLabel.AutoSize = true;
            this.Cdss6TabTitleLabel.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cdss6TabTitleLabel.ForeColor = System.Drawing.Color.Blue;
            this.Cdss6TabTitleLabel.Location = new System.Drawing.Point(37, 21);
            this.Cdss6TabTitleLabel.Name = "Cdss6TabTitleLabel";
            this.Cdss6TabTitleLabel.Size = new System.Drawing.Size(234, 18);
            this.Cdss6TabTitleLabel.TabIndex = 7;
            this.Cdss6TabTitleLabel.Text = "CDSS6 Battery Tachometer";
            //
            // Cdss6PortGroup
            //
            this.Cdss6PortGroup.Controls.Add(this.Cdss4Portcombo);
            this.Cdss6PortGroup.Location = new System.Drawing.Point(16, 197);
            this.Cdss6PortGroup.Name = "Cdss6PortGroup";
            this.Cdss6PortGroup.Size = new System.Drawing.Size(360, 93);
            this.Cdss6PortGroup.TabIndex = 6;
            this.Cdss6PortGroup.TabStop = false;
            this.Cdss6PortGroup.Text = "Port";
            //
            // Cdss4Portcombo
            //
            this.Cdss4Portcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cdss4Portcombo.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Cdss4Portcombo.FormattingEnabled = true;
            this.Cdss4Portcombo.Location = new System.Drawing.Point(16, 39);
            this.Cdss4Portcombo.Name = "Cdss4Portcombo";
            this.Cdss4Portcombo.Size = new System.Drawing.Size(325, 24);
            this.Cdss4Portcombo.TabIndex = 1;
            this.Cdss4Portcombo.Leave += new System.EventHandler(this.Cdss6Portcombo_Leave);
            //
            // Cdss6BluetoothGroup
            //
            this.Cdss6BluetoothGroup.Controls.Add(this.listViewCDSS6);
            this.Cdss6BluetoothGroup.Controls.Add(this.lblCDSS6BTScanStatus);
            this.Cdss6BluetoothGroup.Controls.Add(this.btnCDSS6BTDeviceScan);
            this.Cdss6BluetoothGroup.Controls.Add(this.Cdss6BluetoothAddress);
            this.Cdss6BluetoothGroup.Location = new System.Drawing.Point(382, 69);
            this.Cdss6BluetoothGroup.Name = "Cdss6BluetoothGroup";
            this.Cdss6BluetoothGroup.Size = new System.Drawing.Size(371, 221);
            this.Cdss6BluetoothGroup.TabIndex = 3;
            this.Cdss6BluetoothGroup.TabStop = false;
            this.Cdss6BluetoothGroup.Text = "Bluetooth address";
            //
            // listViewCDSS6
            //
            this.listViewCDSS6.Alignment = ListViewAlignment.Left;
            this.listViewCDSS6.AutoArrange = false;
            this.listViewCDSS6.Columns.AddRange(new ColumnHeader[] { header });
            this.listViewCDSS6.HeaderStyle = ColumnHeaderStyle.None;
            this.listViewCDSS6.HideSelection = false;
            this.listViewCDSS6.Location = new System.Drawing.Point(45, 128);
            this.listViewCDSS6.Name = "listViewCDSS6";
            this.listViewCDSS6.Size = new System.Drawing.Size(285, 63);
            this.listViewCDSS6.TabIndex = 11;
            this.listViewCDSS6.UseCompatibleStateImageBehavior = false;
            this.listViewCDSS6.View = System.Windows.Forms.View.Details;
            this.listViewCDSS6.Visible = false;
            this.listViewCDSS6.ItemMouseHover += new ListViewItemMouseHoverEventHandler(BluetoothItemlistView_ItemMouseHover);
            this.listViewCDSS6.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listViewCDSS6_ItemSelectionChanged);
            this.listViewCDSS6.MouseEnter += new EventHandler(BluetoothItemlistView_MouseEnter);
            this.listViewCDSS6.MouseLeave += new EventHandler(BluetoothItemlistView_MouseLeave);
            //
            // header
            //
            this.header.Width = 300;
            //
            // lblCDSS6BTScanStatus
            //
            this.lblCDSS6BTScanStatus.AutoSize = true;
            this.lblCDSS6BTScanStatus.Location = new System.Drawing.Point(42, 89);
            this.lblCDSS6BTScanStatus.Name = "lblCDSS6BTScanStatus";
            this.lblCDSS6BTScanStatus.Size = new System.Drawing.Size(86, 16);
            this.lblCDSS6BTScanStatus.TabIndex = 10;
            this.lblCDSS6BTScanStatus.Text = "scan status";
            //
            // btnCDSS6BTDeviceScan
            //
            this.btnCDSS6BTDeviceScan.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnCDSS6BTDeviceScan.Location = new System.Drawing.Point(237, 35);
            this.btnCDSS6BTDeviceScan.Name = "btnCDSS6BTDeviceScan";
            this.btnCDSS6BTDeviceScan.Size = new System.Drawing.Size(93, 39);
            this.btnCDSS6BTDeviceScan.TabIndex = 8;
            this.btnCDSS6BTDeviceScan.Text = "Scan";
            this.btnCDSS6BTDeviceScan.UseVisualStyleBackColor = true;
            this.btnCDSS6BTDeviceScan.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnCDSS6BTDeviceScan_MouseUp);
            //
            // Cdss6BluetoothAddress
            //
            this.Cdss6BluetoothAddress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.Cdss6BluetoothAddress.Location = new System.Drawing.Point(45, 43);
            this.Cdss6BluetoothAddress.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.Cdss6BluetoothAddress.Name = "Cdss6BluetoothAddress";
            this.Cdss6BluetoothAddress.PromptChar = '#';
            this.Cdss6BluetoothAddress.Size = new System.Drawing.Size(186, 23);
            this.Cdss6BluetoothAddress.TabIndex = 1;
            this.Cdss6BluetoothAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BluetoothAddress_KeyDown);
            this.Cdss6BluetoothAddress.Leave += new System.EventHandler(this.Cdss6BluetoothAddress_Leave);
            //
            // Cdss6ConnectionGroup
            //
            this.Cdss6ConnectionGroup.Controls.Add(this.Cdss6NotInUseRadio);
            this.Cdss6ConnectionGroup.Controls.Add(this.Cdss6EmulatorRadio);
            this.Cdss6ConnectionGroup.Controls.Add(this.Cdss6WirelessRadio);
            this.Cdss6ConnectionGroup.Controls.Add(this.Cdss6WiredRadio);
            this.Cdss6ConnectionGroup.Location = new System.Drawing.Point(16, 69);
            this.Cdss6ConnectionGroup.Name = "Cdss6ConnectionGroup";
            this.Cdss6ConnectionGroup.Size = new System.Drawing.Size(360, 118);
            this.Cdss6ConnectionGroup.TabIndex = 2;
            this.Cdss6ConnectionGroup.TabStop = false;
            this.Cdss6ConnectionGroup.Text = "Connection";
            //
            // Cdss6NotInUseRadio
            //
            this.Cdss6NotInUseRadio.AutoSize = true;
            this.Cdss6NotInUseRadio.Location = new System.Drawing.Point(30, 29);
            this.Cdss6NotInUseRadio.Name = "Cdss6NotInUseRadio";
            this.Cdss6NotInUseRadio.Size = new System.Drawing.Size(93, 20);
            this.Cdss6NotInUseRadio.TabIndex = 7;
            this.Cdss6NotInUseRadio.TabStop = true;
            this.Cdss6NotInUseRadio.Text = "Not in use";
            this.Cdss6NotInUseRadio.UseVisualStyleBackColor = true;
            this.Cdss6NotInUseRadio.CheckedChanged += new System.EventHandler(this.Cdss6ConnectionChanged);
            //
            // Cdss6EmulatorRadio
            //
            this.Cdss6EmulatorRadio.AutoSize = true;
            this.Cdss6EmulatorRadio.Location = new System.Drawing.Point(243, 29);
            this.Cdss6EmulatorRadio.Name = "Cdss6EmulatorRadio";
            this.Cdss6EmulatorRadio.Size = new System.Drawing.Size(83, 20);
            this.Cdss6EmulatorRadio.TabIndex = 6;
            this.Cdss6EmulatorRadio.TabStop = true;
            this.Cdss6EmulatorRadio.Text = "Emulator";
            this.Cdss6EmulatorRadio.UseVisualStyleBackColor = true;
            this.Cdss6EmulatorRadio.CheckedChanged += new System.EventHandler(this.Cdss6ConnectionChanged);
            //
            // Cdss6WirelessRadio
            //
            this.Cdss6WirelessRadio.AutoSize = true;
            this.Cdss6WirelessRadio.Location = new System.Drawing.Point(30, 85);
            this.Cdss6WirelessRadio.Name = "Cdss6WirelessRadio";
            this.Cdss6WirelessRadio.Size = new System.Drawing.Size(80, 20);
            this.Cdss6WirelessRadio.TabIndex = 1;
            this.Cdss6WirelessRadio.TabStop = true;
            this.Cdss6WirelessRadio.Text = "Wireless";
            this.Cdss6WirelessRadio.UseVisualStyleBackColor = true;
            this.Cdss6WirelessRadio.CheckedChanged += new System.EventHandler(this.Cdss6ConnectionChanged);
            //
            // Cdss6WiredRadio
            //
            this.Cdss6WiredRadio.AutoSize = true;
            this.Cdss6WiredRadio.Location = new System.Drawing.Point(30, 57);
            this.Cdss6WiredRadio.Name = "Cdss6WiredRadio";
            this.Cdss6WiredRadio.Size = new System.Drawing.Size(63, 20);
            this.Cdss6WiredRadio.TabIndex = 0;
            this.Cdss6WiredRadio.TabStop = true;
            this.Cdss6WiredRadio.Text = "Wired";
            this.Cdss6WiredRadio.UseVisualStyleBackColor = true;
            this.Cdss6WiredRadio.CheckedChanged += new System.EventHandler(this.Cdss6ConnectionChanged);
            //
            // tabControl1
            //
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabControl1.Controls.Add(this.Cdss6Tab);
            this.tabControl1.Controls.Add(this.Cdss4Tab);
            this.tabControl1.Controls.Add(this.Cdss1Tab);
            this.tabControl1.Controls.Add(this.D680Tab);
            this.tabControl1.Controls.Add(this.Dx211_11Tab);
            this.tabControl1.Controls.Add(this.IxlarenTab);
            this.tabControl1.Controls.Add(this.Dx260Tab);
            this.tabControl1.Controls.Add(this.Cdss10Tab);
            this.tabControl1.Controls.Add(this.Dx211_13Tab);
            this.tabControl1.Controls.Add(this.SmartcardTab);
            this.tabControl1.Controls.Add(this.Gas297Tab);
            this.tabControl1.Controls.Add(this.languageTab);
            this.tabControl1.Controls.Add(this.EOBDTab);
            this.tabControl1.Controls.Add(this.CbtTab);
            this.tabControl1.Controls.Add(this.PUCLinkTab);
            this.tabControl1.Controls.Add(this.CbtRemoteTab);
            this.tabControl1.Controls.Add(this.HlaTab);
            this.tabControl1.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl1.Location = new System.Drawing.Point(3, 116);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(779, 402);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            //
            // Cdss4Tab
            //
            this.Cdss4Tab.Controls.Add(this.Cdss4BluetoothGroup);
            this.Cdss4Tab.Controls.Add(this.Cdss4PortGroup);
            this.Cdss4Tab.Controls.Add(this.CDSS4ConnectionGroup);
            this.Cdss4Tab.Controls.Add(this.Cdss4TabTitleLabel);
            this.Cdss4Tab.Location = new System.Drawing.Point(4, 55);
            this.Cdss4Tab.Name = "Cdss4Tab";
            this.Cdss4Tab.Padding = new System.Windows.Forms.Padding(3);
            this.Cdss4Tab.Size = new System.Drawing.Size(771, 343);
            this.Cdss4Tab.TabIndex = 11;
            this.Cdss4Tab.Text = "CDSS4";
            this.Cdss4Tab.UseVisualStyleBackColor = true;
            //
            // Cdss4BluetoothGroup
            //
            this.Cdss4BluetoothGroup.Controls.Add(this.listViewCDSS4);
            this.Cdss4BluetoothGroup.Controls.Add(this.lblCDSS4BTScanStatus);
            this.Cdss4BluetoothGroup.Controls.Add(this.btnCDSS4BTDeviceScan);
        }
    }
}
