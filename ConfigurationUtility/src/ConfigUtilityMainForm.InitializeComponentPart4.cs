/*
 * Lays out device tabs with connection choices, a port list and a masked Bluetooth address box.
 */
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using System.Management;
using System.Windows.Forms;
namespace ConfigurationUtility
{
    public partial class ConfigUtilityMainForm : Form
    {
        private void InitializeComponentPart4()
        {
            this.groupBox19.Location = new System.Drawing.Point(472, 221);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(238, 93);
            this.groupBox19.TabIndex = 3;
            this.groupBox19.TabStop = false;
            this.groupBox19.Text = "Bluetooth address";
            // 
            // maskedTextBox2
            // 
            this.maskedTextBox2.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox2.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox2.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox2.Name = "maskedTextBox2";
            this.maskedTextBox2.PromptChar = '#';
            this.maskedTextBox2.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox2.TabIndex = 1;
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.radioButton16);
            this.groupBox20.Controls.Add(this.radioButton17);
            this.groupBox20.Controls.Add(this.radioButton18);
            this.groupBox20.Controls.Add(this.radioButton19);
            this.groupBox20.Location = new System.Drawing.Point(19, 51);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new System.Drawing.Size(691, 151);
            this.groupBox20.TabIndex = 2;
            this.groupBox20.TabStop = false;
            this.groupBox20.Text = "Connection";
            // 
            // radioButton16
            // 
            this.radioButton16.AutoSize = true;
            this.radioButton16.Location = new System.Drawing.Point(30, 29);
            this.radioButton16.Name = "radioButton16";
            this.radioButton16.Size = new System.Drawing.Size(73, 17);
            this.radioButton16.TabIndex = 7;
            this.radioButton16.TabStop = true;
            this.radioButton16.Text = "Not in use";
            this.radioButton16.UseVisualStyleBackColor = true;
            // 
            // radioButton17
            // 
            this.radioButton17.AutoSize = true;
            this.radioButton17.Location = new System.Drawing.Point(30, 113);
            this.radioButton17.Name = "radioButton17";
            this.radioButton17.Size = new System.Drawing.Size(66, 17);
            this.radioButton17.TabIndex = 6;
            this.radioButton17.TabStop = true;
            this.radioButton17.Text = "Emulator";
            this.radioButton17.UseVisualStyleBackColor = true;
            // 
            // radioButton18
            // 
            this.radioButton18.AutoSize = true;
            this.radioButton18.Location = new System.Drawing.Point(30, 85);
            this.radioButton18.Name = "radioButton18";
            this.radioButton18.Size = new System.Drawing.Size(65, 17);
            this.radioButton18.TabIndex = 1;
            this.radioButton18.TabStop = true;
            this.radioButton18.Text = "Wireless";
            this.radioButton18.UseVisualStyleBackColor = true;
            // 
            // radioButton19
            // 
            this.radioButton19.AutoSize = true;
            this.radioButton19.Location = new System.Drawing.Point(30, 57);
            this.radioButton19.Name = "radioButton19";
            this.radioButton19.Size = new System.Drawing.Size(53, 17);
            this.radioButton19.TabIndex = 0;
            this.radioButton19.TabStop = true;
            this.radioButton19.Text = "Wired";
            this.radioButton19.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox21);
            this.tabPage2.Controls.Add(this.groupBox22);
            this.tabPage2.Controls.Add(this.groupBox23);
            this.tabPage2.Controls.Add(this.label23);
            this.tabPage2.Location = new System.Drawing.Point(4, 50);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(729, 325);
            this.tabPage2.TabIndex = 11;
            this.tabPage2.Text = "CDSS4";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.maskedTextBox3);
            this.groupBox21.Location = new System.Drawing.Point(472, 221);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(238, 93);
            this.groupBox21.TabIndex = 3;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "Bluetooth Address";
            // 
            // maskedTextBox3
            // 
            this.maskedTextBox3.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox3.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox3.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox3.Name = "maskedTextBox3";
            this.maskedTextBox3.PromptChar = '#';
            this.maskedTextBox3.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox3.TabIndex = 0;
            // 
            // groupBox22
            // 
            this.groupBox22.Controls.Add(this.comboBox8);
            this.groupBox22.Location = new System.Drawing.Point(19, 221);
            this.groupBox22.Name = "groupBox22";
            this.groupBox22.Size = new System.Drawing.Size(434, 93);
            this.groupBox22.TabIndex = 2;
            this.groupBox22.TabStop = false;
            this.groupBox22.Text = "Port";
            // 
            // comboBox8
            // 
            this.comboBox8.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox8.FormattingEnabled = true;
            this.comboBox8.Location = new System.Drawing.Point(16, 39);
            this.comboBox8.Name = "comboBox8";
            this.comboBox8.Size = new System.Drawing.Size(406, 24);
            this.comboBox8.TabIndex = 0;
            // 
            // groupBox23
            // 
            this.groupBox23.Controls.Add(this.radioButton20);
            this.groupBox23.Controls.Add(this.radioButton21);
            this.groupBox23.Controls.Add(this.radioButton22);
            this.groupBox23.Controls.Add(this.radioButton23);
            this.groupBox23.Location = new System.Drawing.Point(19, 51);
            this.groupBox23.Name = "groupBox23";
            this.groupBox23.Size = new System.Drawing.Size(691, 151);
            this.groupBox23.TabIndex = 1;
            this.groupBox23.TabStop = false;
            this.groupBox23.Text = "Connection";
            // 
            // radioButton20
            // 
            this.radioButton20.AutoSize = true;
            this.radioButton20.Location = new System.Drawing.Point(30, 113);
            this.radioButton20.Name = "radioButton20";
            this.radioButton20.Size = new System.Drawing.Size(66, 17);
            this.radioButton20.TabIndex = 3;
            this.radioButton20.TabStop = true;
            this.radioButton20.Text = "Emulator";
            this.radioButton20.UseVisualStyleBackColor = true;
            // 
            // radioButton21
            // 
            this.radioButton21.AutoSize = true;
            this.radioButton21.Location = new System.Drawing.Point(30, 85);
            this.radioButton21.Name = "radioButton21";
            this.radioButton21.Size = new System.Drawing.Size(65, 17);
            this.radioButton21.TabIndex = 2;
            this.radioButton21.TabStop = true;
            this.radioButton21.Text = "Wireless";
            this.radioButton21.UseVisualStyleBackColor = true;
            // 
            // radioButton22
            // 
            this.radioButton22.AutoSize = true;
            this.radioButton22.Location = new System.Drawing.Point(30, 57);
            this.radioButton22.Name = "radioButton22";
            this.radioButton22.Size = new System.Drawing.Size(53, 17);
            this.radioButton22.TabIndex = 1;
            this.radioButton22.TabStop = true;
            this.radioButton22.Text = "Wired";
            this.radioButton22.UseVisualStyleBackColor = true;
            // 
            // radioButton23
            // 
            this.radioButton23.AutoSize = true;
            this.radioButton23.Location = new System.Drawing.Point(30, 29);
            this.radioButton23.Name = "radioButton23";
            this.radioButton23.Size = new System.Drawing.Size(73, 17);
            this.radioButton23.TabIndex = 0;
            this.radioButton23.TabStop = true;
            this.radioButton23.Text = "Not in use";
            this.radioButton23.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label23.ForeColor = System.Drawing.Color.Blue;
            this.label23.Location = new System.Drawing.Point(110, 8);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(602, 23);
            this.label23.TabIndex = 0;
            this.label23.Text = "CDSS4 Battery Tachometer and Oil Temperature Probe";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.label24);
            this.tabPage3.Controls.Add(this.groupBox24);
            this.tabPage3.Controls.Add(this.groupBox25);
            this.tabPage3.Controls.Add(this.groupBox26);
            this.tabPage3.Location = new System.Drawing.Point(4, 50);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(729, 325);
            this.tabPage3.TabIndex = 4;
            this.tabPage3.Text = "CDSS1";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label24.ForeColor = System.Drawing.Color.Blue;
            this.label24.Location = new System.Drawing.Point(353, 9);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(324, 23);
            this.label24.TabIndex = 14;
            this.label24.Text = "CDSS1 Vibration Tachometer";
            // 
            // groupBox24
            // 
            this.groupBox24.Controls.Add(this.maskedTextBox4);
            this.groupBox24.Location = new System.Drawing.Point(472, 221);
            this.groupBox24.Name = "groupBox24";
            this.groupBox24.Size = new System.Drawing.Size(238, 93);
            this.groupBox24.TabIndex = 13;
            this.groupBox24.TabStop = false;
            this.groupBox24.Text = "Bluetooth address";
            // 
            // maskedTextBox4
            // 
            this.maskedTextBox4.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox4.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox4.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox4.Name = "maskedTextBox4";
            this.maskedTextBox4.PromptChar = '#';
            this.maskedTextBox4.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox4.TabIndex = 2;
            // 
            // groupBox25
            // 
            this.groupBox25.Controls.Add(this.radioButton24);
            this.groupBox25.Controls.Add(this.radioButton25);
            this.groupBox25.Controls.Add(this.radioButton26);
            this.groupBox25.Controls.Add(this.radioButton27);
            this.groupBox25.Location = new System.Drawing.Point(19, 51);
            this.groupBox25.Name = "groupBox25";
            this.groupBox25.Size = new System.Drawing.Size(691, 151);
            this.groupBox25.TabIndex = 12;
            this.groupBox25.TabStop = false;
            this.groupBox25.Text = "Connection";
            // 
            // radioButton24
            // 
            this.radioButton24.AutoSize = true;
            this.radioButton24.Location = new System.Drawing.Point(30, 29);
            this.radioButton24.Name = "radioButton24";
            this.radioButton24.Size = new System.Drawing.Size(73, 17);
            this.radioButton24.TabIndex = 8;
            this.radioButton24.TabStop = true;
            this.radioButton24.Text = "Not in use";
            this.radioButton24.UseVisualStyleBackColor = true;
            // 
            // radioButton25
            // 
            this.radioButton25.AutoSize = true;
            this.radioButton25.Location = new System.Drawing.Point(30, 113);
            this.radioButton25.Name = "radioButton25";
            this.radioButton25.Size = new System.Drawing.Size(66, 17);
            this.radioButton25.TabIndex = 6;
            this.radioButton25.TabStop = true;
            this.radioButton25.Text = "Emulator";
            this.radioButton25.UseVisualStyleBackColor = true;
            // 
            // radioButton26
            // 
            this.radioButton26.AutoSize = true;
            this.radioButton26.Location = new System.Drawing.Point(30, 85);
            this.radioButton26.Name = "radioButton26";
            this.radioButton26.Size = new System.Drawing.Size(65, 17);
            this.radioButton26.TabIndex = 1;
            this.radioButton26.TabStop = true;
            this.radioButton26.Text = "Wireless";
            this.radioButton26.UseVisualStyleBackColor = true;
            // 
            // radioButton27
            // 
            this.radioButton27.AutoSize = true;
            this.radioButton27.Location = new System.Drawing.Point(30, 57);
            this.radioButton27.Name = "radioButton27";
            this.radioButton27.Size = new System.Drawing.Size(53, 17);
            this.radioButton27.TabIndex = 0;
            this.radioButton27.TabStop = true;
            this.radioButton27.Text = "Wired";
            this.radioButton27.UseVisualStyleBackColor = true;
            // 
            // groupBox26
            // 
            this.groupBox26.Controls.Add(this.comboBox9);
            this.groupBox26.Location = new System.Drawing.Point(19, 221);
            this.groupBox26.Name = "groupBox26";
            this.groupBox26.Size = new System.Drawing.Size(434, 93);
            this.groupBox26.TabIndex = 11;
            this.groupBox26.TabStop = false;
            this.groupBox26.Text = "Port";
            // 
            // comboBox9
            // 
            this.comboBox9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox9.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox9.FormattingEnabled = true;
            this.comboBox9.Location = new System.Drawing.Point(16, 39);
            this.comboBox9.Name = "comboBox9";
            this.comboBox9.Size = new System.Drawing.Size(406, 24);
            this.comboBox9.TabIndex = 1;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.label25);
            this.tabPage4.Controls.Add(this.groupBox27);
            this.tabPage4.Controls.Add(this.groupBox28);
            this.tabPage4.Controls.Add(this.groupBox29);
            this.tabPage4.Location = new System.Drawing.Point(4, 50);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(729, 325);
            this.tabPage4.TabIndex = 5;
            this.tabPage4.Text = "D680";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label25.ForeColor = System.Drawing.Color.Blue;
            this.label25.Location = new System.Drawing.Point(394, 9);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(283, 23);
            this.label25.TabIndex = 11;
            this.label25.Text = "D680 Emissions Analyser";
            // 
            // groupBox27
            // 
            this.groupBox27.Controls.Add(this.comboBox10);
            this.groupBox27.Location = new System.Drawing.Point(19, 221);
            this.groupBox27.Name = "groupBox27";
            this.groupBox27.Size = new System.Drawing.Size(434, 93);
            this.groupBox27.TabIndex = 10;
            this.groupBox27.TabStop = false;
            this.groupBox27.Text = "Port";
            // 
            // comboBox10
            // 
            this.comboBox10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox10.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox10.FormattingEnabled = true;
            this.comboBox10.Location = new System.Drawing.Point(16, 39);
            this.comboBox10.Name = "comboBox10";
            this.comboBox10.Size = new System.Drawing.Size(406, 24);
            this.comboBox10.TabIndex = 1;
            // 
            // groupBox28
            // 
            this.groupBox28.Controls.Add(this.maskedTextBox5);
            this.groupBox28.Location = new System.Drawing.Point(472, 221);
            this.groupBox28.Name = "groupBox28";
            this.groupBox28.Size = new System.Drawing.Size(238, 93);
            this.groupBox28.TabIndex = 9;
            this.groupBox28.TabStop = false;
            this.groupBox28.Text = "Bluetooth address";
            // 
            // maskedTextBox5
            // 
            this.maskedTextBox5.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox5.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox5.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox5.Name = "maskedTextBox5";
            this.maskedTextBox5.PromptChar = '#';
            this.maskedTextBox5.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox5.TabIndex = 2;
            // 
            // groupBox29
            // 
            this.groupBox29.Controls.Add(this.radioButton28);
            this.groupBox29.Controls.Add(this.radioButton29);
            this.groupBox29.Controls.Add(this.radioButton30);
            this.groupBox29.Controls.Add(this.radioButton31);
            this.groupBox29.Location = new System.Drawing.Point(19, 51);
            this.groupBox29.Name = "groupBox29";
            this.groupBox29.Size = new System.Drawing.Size(691, 151);
            this.groupBox29.TabIndex = 7;
            this.groupBox29.TabStop = false;
            this.groupBox29.Text = "Connection";
            // 
            // radioButton28
            // 
            this.radioButton28.AutoSize = true;
            this.radioButton28.Location = new System.Drawing.Point(30, 29);
            this.radioButton28.Name = "radioButton28";
            this.radioButton28.Size = new System.Drawing.Size(73, 17);
            this.radioButton28.TabIndex = 8;
            this.radioButton28.TabStop = true;
            this.radioButton28.Text = "Not in use";
            this.radioButton28.UseVisualStyleBackColor = true;
            // 
            // radioButton29
            // 
            this.radioButton29.AutoSize = true;
            this.radioButton29.Location = new System.Drawing.Point(30, 113);
            this.radioButton29.Name = "radioButton29";
            this.radioButton29.Size = new System.Drawing.Size(66, 17);
            this.radioButton29.TabIndex = 6;
            this.radioButton29.TabStop = true;
            this.radioButton29.Text = "Emulator";
            this.radioButton29.UseVisualStyleBackColor = true;
            // 
            // radioButton30
            // 
            this.radioButton30.AutoSize = true;
            this.radioButton30.Location = new System.Drawing.Point(30, 85);
            this.radioButton30.Name = "radioButton30";
            this.radioButton30.Size = new System.Drawing.Size(65, 17);
            this.radioButton30.TabIndex = 1;
            this.radioButton30.TabStop = true;
            this.radioButton30.Text = "Wireless";
            this.radioButton30.UseVisualStyleBackColor = true;
            // 
            // radioButton31
            // 
            this.radioButton31.AutoSize = true;
            this.radioButton31.Location = new System.Drawing.Point(30, 57);
            this.radioButton31.Name = "radioButton31";
            this.radioButton31.Size = new System.Drawing.Size(53, 17);
            this.radioButton31.TabIndex = 0;
            this.radioButton31.TabStop = true;
            this.radioButton31.Text = "Wired";
            this.radioButton31.UseVisualStyleBackColor = true;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.label26);
            this.tabPage5.Controls.Add(this.groupBox30);
            this.tabPage5.Controls.Add(this.groupBox31);
            this.tabPage5.Controls.Add(this.groupBox32);
            this.tabPage5.Location = new System.Drawing.Point(4, 50);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(729, 325);
            this.tabPage5.TabIndex = 6;
            this.tabPage5.Text = "DX.211-11";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label26.ForeColor = System.Drawing.Color.Blue;
            this.label26.Location = new System.Drawing.Point(298, 9);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(379, 23);
            this.label26.TabIndex = 10;
            this.label26.Text = "DX.211-11 Oil Temperature Probe";
            // 
            // groupBox30
            // 
            this.groupBox30.Controls.Add(this.comboBox11);
            this.groupBox30.Location = new System.Drawing.Point(19, 221);
            this.groupBox30.Name = "groupBox30";
            this.groupBox30.Size = new System.Drawing.Size(434, 93);
            this.groupBox30.TabIndex = 9;
            this.groupBox30.TabStop = false;
            this.groupBox30.Text = "Port";
            // 
            // comboBox11
            // 
            this.comboBox11.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox11.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox11.FormattingEnabled = true;
            this.comboBox11.Location = new System.Drawing.Point(16, 39);
            this.comboBox11.Name = "comboBox11";
            this.comboBox11.Size = new System.Drawing.Size(406, 24);
            this.comboBox11.TabIndex = 1;
            // 
            // groupBox31
            // 
            this.groupBox31.Controls.Add(this.maskedTextBox6);
            this.groupBox31.Location = new System.Drawing.Point(472, 221);
            this.groupBox31.Name = "groupBox31";
            this.groupBox31.Size = new System.Drawing.Size(238, 93);
            this.groupBox31.TabIndex = 8;
            this.groupBox31.TabStop = false;
            this.groupBox31.Text = "Bluetooth address";
            // 
            // maskedTextBox6
            // 
            this.maskedTextBox6.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox6.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox6.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox6.Name = "maskedTextBox6";
            this.maskedTextBox6.PromptChar = '#';
            this.maskedTextBox6.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox6.TabIndex = 3;
            // 
            // groupBox32
            // 
            this.groupBox32.Controls.Add(this.radioButton32);
            this.groupBox32.Controls.Add(this.radioButton33);
            this.groupBox32.Controls.Add(this.radioButton34);
            this.groupBox32.Controls.Add(this.radioButton35);
            this.groupBox32.Location = new System.Drawing.Point(19, 51);
            this.groupBox32.Name = "groupBox32";
            this.groupBox32.Size = new System.Drawing.Size(691, 151);
            this.groupBox32.TabIndex = 7;
            this.groupBox32.TabStop = false;
            this.groupBox32.Text = "Connection";
            // 
            // radioButton32
            // 
            this.radioButton32.AutoSize = true;
            this.radioButton32.Location = new System.Drawing.Point(30, 29);
            this.radioButton32.Name = "radioButton32";
            this.radioButton32.Size = new System.Drawing.Size(73, 17);
            this.radioButton32.TabIndex = 8;
            this.radioButton32.TabStop = true;
            this.radioButton32.Text = "Not in use";
            this.radioButton32.UseVisualStyleBackColor = true;
            // 
            // radioButton33
            // 
            this.radioButton33.AutoSize = true;
            this.radioButton33.Location = new System.Drawing.Point(30, 113);
            this.radioButton33.Name = "radioButton33";
            this.radioButton33.Size = new System.Drawing.Size(66, 17);
            this.radioButton33.TabIndex = 6;
            this.radioButton33.TabStop = true;
            this.radioButton33.Text = "Emulator";
            this.radioButton33.UseVisualStyleBackColor = true;
            // 
            // radioButton34
            // 
            this.radioButton34.AutoSize = true;
            this.radioButton34.Location = new System.Drawing.Point(30, 85);
            this.radioButton34.Name = "radioButton34";
            this.radioButton34.Size = new System.Drawing.Size(65, 17);
            this.radioButton34.TabIndex = 1;
            this.radioButton34.TabStop = true;
            this.radioButton34.Text = "Wireless";
            this.radioButton34.UseVisualStyleBackColor = true;
            // 
            // radioButton35
            // 
            this.radioButton35.AutoSize = true;
            this.radioButton35.Location = new System.Drawing.Point(30, 57);
            this.radioButton35.Name = "radioButton35";
            this.radioButton35.Size = new System.Drawing.Size(53, 17);
            this.radioButton35.TabIndex = 0;
            this.radioButton35.TabStop = true;
            this.radioButton35.Text = "Wired";
            this.radioButton35.UseVisualStyleBackColor = true;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.label27);
            this.tabPage6.Controls.Add(this.groupBox33);
            this.tabPage6.Controls.Add(this.groupBox34);
            this.tabPage6.Controls.Add(this.groupBox35);
            this.tabPage6.Location = new System.Drawing.Point(4, 50);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(729, 325);
            this.tabPage6.TabIndex = 7;
            this.tabPage6.Text = "DX.260-1";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label27.ForeColor = System.Drawing.Color.Blue;
            this.label27.Location = new System.Drawing.Point(406, 9);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(271, 23);
            this.label27.TabIndex = 10;
            this.label27.Text = "DX.260 Smoke Analyser";
            // 
            // groupBox33
            // 
            this.groupBox33.Controls.Add(this.comboBox12);
            this.groupBox33.Location = new System.Drawing.Point(19, 221);
            this.groupBox33.Name = "groupBox33";
            this.groupBox33.Size = new System.Drawing.Size(434, 93);
            this.groupBox33.TabIndex = 9;
            this.groupBox33.TabStop = false;
            this.groupBox33.Text = "Port";
            // 
            // comboBox12
            // 
            this.comboBox12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox12.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox12.FormattingEnabled = true;
            this.comboBox12.Location = new System.Drawing.Point(16, 39);
            this.comboBox12.Name = "comboBox12";
            this.comboBox12.Size = new System.Drawing.Size(406, 24);
            this.comboBox12.TabIndex = 1;
            // 
            // groupBox34
            // 
            this.groupBox34.Controls.Add(this.maskedTextBox7);
            this.groupBox34.Location = new System.Drawing.Point(472, 221);
            this.groupBox34.Name = "groupBox34";
            this.groupBox34.Size = new System.Drawing.Size(238, 93);
            this.groupBox34.TabIndex = 8;
            this.groupBox34.TabStop = false;
            this.groupBox34.Text = "Bluetooth address";
            // 
            // maskedTextBox7
            // 
            this.maskedTextBox7.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox7.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox7.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox7.Name = "maskedTextBox7";
            this.maskedTextBox7.PromptChar = '#';
            this.maskedTextBox7.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox7.TabIndex = 2;
            // 
            // groupBox35
            // 
            this.groupBox35.Controls.Add(this.radioButton36);
            this.groupBox35.Controls.Add(this.radioButton37);
            this.groupBox35.Controls.Add(this.radioButton38);
            this.groupBox35.Controls.Add(this.radioButton39);
            this.groupBox35.Location = new System.Drawing.Point(19, 51);
            this.groupBox35.Name = "groupBox35";
            this.groupBox35.Size = new System.Drawing.Size(691, 151);
            this.groupBox35.TabIndex = 7;
            this.groupBox35.TabStop = false;
            this.groupBox35.Text = "Connection";
            // 
            // radioButton36
            // 
            this.radioButton36.AutoSize = true;
            this.radioButton36.Location = new System.Drawing.Point(30, 29);
            this.radioButton36.Name = "radioButton36";
            this.radioButton36.Size = new System.Drawing.Size(73, 17);
            this.radioButton36.TabIndex = 8;
            this.radioButton36.TabStop = true;
            this.radioButton36.Text = "Not in use";
            this.radioButton36.UseVisualStyleBackColor = true;
            // 
            // radioButton37
            // 
            this.radioButton37.AutoSize = true;
            this.radioButton37.Location = new System.Drawing.Point(30, 113);
            this.radioButton37.Name = "radioButton37";
            this.radioButton37.Size = new System.Drawing.Size(66, 17);
            this.radioButton37.TabIndex = 6;
            this.radioButton37.TabStop = true;
            this.radioButton37.Text = "Emulator";
            this.radioButton37.UseVisualStyleBackColor = true;
            // 
            // radioButton38
            // 
            this.radioButton38.AutoSize = true;
            this.radioButton38.Location = new System.Drawing.Point(30, 85);
            this.radioButton38.Name = "radioButton38";
            this.radioButton38.Size = new System.Drawing.Size(65, 17);
            this.radioButton38.TabIndex = 1;
            this.radioButton38.TabStop = true;
            this.radioButton38.Text = "Wireless";
            this.radioButton38.UseVisualStyleBackColor = true;
            // 
            // radioButton39
            // 
            this.radioButton39.AutoSize = true;
            this.radioButton39.Location = new System.Drawing.Point(30, 57);
            this.radioButton39.Name = "radioButton39";
            this.radioButton39.Size = new System.Drawing.Size(53, 17);
            this.radioButton39.TabIndex = 0;
            this.radioButton39.TabStop = true;
            this.radioButton39.Text = "Wired";
            this.radioButton39.UseVisualStyleBackColor = true;
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.label28);
            this.tabPage7.Controls.Add(this.groupBox36);
            this.tabPage7.Controls.Add(this.groupBox37);
            this.tabPage7.Controls.Add(this.groupBox38);
            this.tabPage7.Location = new System.Drawing.Point(4, 50);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage7.Size = new System.Drawing.Size(729, 325);
            this.tabPage7.TabIndex = 8;
            this.tabPage7.Text = "DX.211-13";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label28.ForeColor = System.Drawing.Color.Blue;
            this.label28.Location = new System.Drawing.Point(320, 9);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(357, 23);
            this.label28.TabIndex = 10;
            this.label28.Text = "DX.211-13 Progression Handset";
            // 
            // groupBox36
            // 
            this.groupBox36.Controls.Add(this.comboBox13);
            this.groupBox36.Location = new System.Drawing.Point(19, 221);
            this.groupBox36.Name = "groupBox36";
            this.groupBox36.Size = new System.Drawing.Size(434, 93);
            this.groupBox36.TabIndex = 9;
            this.groupBox36.TabStop = false;
            this.groupBox36.Text = "Port";
            // 
            // comboBox13
            // 
            this.comboBox13.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox13.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox13.FormattingEnabled = true;
            this.comboBox13.Location = new System.Drawing.Point(16, 39);
            this.comboBox13.Name = "comboBox13";
            this.comboBox13.Size = new System.Drawing.Size(406, 24);
            this.comboBox13.TabIndex = 1;
            // 
            // groupBox37
            // 
            this.groupBox37.Controls.Add(this.maskedTextBox8);
            this.groupBox37.Location = new System.Drawing.Point(472, 221);
            this.groupBox37.Name = "groupBox37";
            this.groupBox37.Size = new System.Drawing.Size(238, 93);
            this.groupBox37.TabIndex = 8;
            this.groupBox37.TabStop = false;
            this.groupBox37.Text = "Bluetooth address";
            // 
            // maskedTextBox8
            // 
            this.maskedTextBox8.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox8.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox8.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox8.Name = "maskedTextBox8";
            this.maskedTextBox8.PromptChar = '#';
            this.maskedTextBox8.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox8.TabIndex = 2;
            // 
            // groupBox38
            // 
            this.groupBox38.Controls.Add(this.radioButton40);
            this.groupBox38.Controls.Add(this.radioButton41);
            this.groupBox38.Controls.Add(this.radioButton42);
            this.groupBox38.Controls.Add(this.radioButton43);
            this.groupBox38.Location = new System.Drawing.Point(19, 51);
            this.groupBox38.Name = "groupBox38";
            this.groupBox38.Size = new System.Drawing.Size(691, 151);
            this.groupBox38.TabIndex = 7;
            this.groupBox38.TabStop = false;
            this.groupBox38.Text = "Connection";
            // 
            // radioButton40
            // 
            this.radioButton40.AutoSize = true;
            this.radioButton40.Location = new System.Drawing.Point(30, 29);
            this.radioButton40.Name = "radioButton40";
            this.radioButton40.Size = new System.Drawing.Size(73, 17);
            this.radioButton40.TabIndex = 8;
            this.radioButton40.TabStop = true;
            this.radioButton40.Text = "Not in use";
            this.radioButton40.UseVisualStyleBackColor = true;
            // 
            // radioButton41
            // 
            this.radioButton41.AutoSize = true;
            this.radioButton41.Location = new System.Drawing.Point(30, 113);
            this.radioButton41.Name = "radioButton41";
            this.radioButton41.Size = new System.Drawing.Size(66, 17);
            this.radioButton41.TabIndex = 6;
            this.radioButton41.TabStop = true;
            this.radioButton41.Text = "Emulator";
            this.radioButton41.UseVisualStyleBackColor = true;
            // 
            // radioButton42
            // 
            this.radioButton42.AutoSize = true;
            this.radioButton42.Location = new System.Drawing.Point(30, 85);
            this.radioButton42.Name = "radioButton42";
            this.radioButton42.Size = new System.Drawing.Size(65, 17);
            this.radioButton42.TabIndex = 1;
            this.radioButton42.TabStop = true;
            this.radioButton42.Text = "Wireless";
            this.radioButton42.UseVisualStyleBackColor = true;
            // 
            // radioButton43
            // 
            this.radioButton43.AutoSize = true;
            this.radioButton43.Location = new System.Drawing.Point(30, 57);
            this.radioButton43.Name = "radioButton43";
            this.radioButton43.Size = new System.Drawing.Size(53, 17);
            this.radioButton43.TabIndex = 0;
            this.radioButton43.TabStop = true;
            this.radioButton43.Text = "Wired";
            this.radioButton43.UseVisualStyleBackColor = true;
            // 
            // tabPage8
            // 
            this.tabPage8.Controls.Add(this.label29);
            this.tabPage8.Controls.Add(this.groupBox39);
            this.tabPage8.Controls.Add(this.groupBox40);
            this.tabPage8.Controls.Add(this.groupBox41);
            this.tabPage8.Location = new System.Drawing.Point(4, 50);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage8.Size = new System.Drawing.Size(729, 325);
            this.tabPage8.TabIndex = 9;
            this.tabPage8.Text = "Smartcard";
            this.tabPage8.UseVisualStyleBackColor = true;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label29.ForeColor = System.Drawing.Color.Blue;
            this.label29.Location = new System.Drawing.Point(449, 9);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(228, 23);
            this.label29.TabIndex = 10;
            this.label29.Text = "Smartcard Interface";
            // 
            // groupBox39
            // 
            this.groupBox39.Controls.Add(this.comboBox14);
            this.groupBox39.Location = new System.Drawing.Point(19, 221);
            this.groupBox39.Name = "groupBox39";
            this.groupBox39.Size = new System.Drawing.Size(434, 93);
            this.groupBox39.TabIndex = 9;
            this.groupBox39.TabStop = false;
            this.groupBox39.Text = "Port";
            // 
            // comboBox14
            // 
            this.comboBox14.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox14.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox14.FormattingEnabled = true;
            this.comboBox14.Location = new System.Drawing.Point(16, 39);
            this.comboBox14.Name = "comboBox14";
            this.comboBox14.Size = new System.Drawing.Size(406, 24);
            this.comboBox14.TabIndex = 1;
            // 
            // groupBox40
            // 
            this.groupBox40.Controls.Add(this.maskedTextBox9);
            this.groupBox40.Location = new System.Drawing.Point(472, 221);
            this.groupBox40.Name = "groupBox40";
            this.groupBox40.Size = new System.Drawing.Size(238, 93);
            this.groupBox40.TabIndex = 8;
            this.groupBox40.TabStop = false;
            this.groupBox40.Text = "Bluetooth address";
            // 
            // maskedTextBox9
            // 
            this.maskedTextBox9.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox9.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox9.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox9.Name = "maskedTextBox9";
            this.maskedTextBox9.PromptChar = '#';
            this.maskedTextBox9.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox9.TabIndex = 2;
            // 
            // groupBox41
            // 
            this.groupBox41.Controls.Add(this.radioButton44);
            this.groupBox41.Controls.Add(this.radioButton45);
            this.groupBox41.Controls.Add(this.radioButton46);
            this.groupBox41.Location = new System.Drawing.Point(19, 51);
            this.groupBox41.Name = "groupBox41";
            this.groupBox41.Size = new System.Drawing.Size(691, 151);
            this.groupBox41.TabIndex = 7;
            this.groupBox41.TabStop = false;
            this.groupBox41.Text = "Connection";
            // 
            // radioButton44
            // 
            this.radioButton44.AutoSize = true;
            this.radioButton44.Location = new System.Drawing.Point(30, 57);
            this.radioButton44.Name = "radioButton44";
            this.radioButton44.Size = new System.Drawing.Size(173, 17);
            this.radioButton44.TabIndex = 9;
            this.radioButton44.TabStop = true;
            this.radioButton44.Text = "Legacy applications only (DDE)";
            this.radioButton44.UseVisualStyleBackColor = true;
            // 
            // radioButton45
            // 
            this.radioButton45.AutoSize = true;
            this.radioButton45.Location = new System.Drawing.Point(30, 29);
            this.radioButton45.Name = "radioButton45";
            this.radioButton45.Size = new System.Drawing.Size(73, 17);
            this.radioButton45.TabIndex = 8;
            this.radioButton45.TabStop = true;
            this.radioButton45.Text = "Not in use";
            this.radioButton45.UseVisualStyleBackColor = true;
            // 
            // radioButton46
            // 
            this.radioButton46.AutoSize = true;
            this.radioButton46.Location = new System.Drawing.Point(30, 85);
            this.radioButton46.Name = "radioButton46";
            this.radioButton46.Size = new System.Drawing.Size(53, 17);
            this.radioButton46.TabIndex = 0;
            this.radioButton46.TabStop = true;
            this.radioButton46.Text = "Wired";
            this.radioButton46.UseVisualStyleBackColor = true;
            // 
            // tabPage9
            // 
            this.tabPage9.Controls.Add(this.label30);
            this.tabPage9.Controls.Add(this.groupBox42);
            this.tabPage9.Controls.Add(this.groupBox43);
            this.tabPage9.Controls.Add(this.groupBox44);
            this.tabPage9.Location = new System.Drawing.Point(4, 50);
            this.tabPage9.Name = "tabPage9";
            this.tabPage9.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage9.Size = new System.Drawing.Size(729, 325);
            this.tabPage9.TabIndex = 10;
            this.tabPage9.Text = "29x";
            this.tabPage9.UseVisualStyleBackColor = true;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label30.ForeColor = System.Drawing.Color.Blue;
            this.label30.Location = new System.Drawing.Point(400, 9);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(322, 23);
            this.label30.TabIndex = 12;
            this.label30.Text = "290/297 Emissions Analyser";
            // 
            // groupBox42
            // 
            this.groupBox42.Controls.Add(this.comboBox15);
            this.groupBox42.Location = new System.Drawing.Point(19, 221);
            this.groupBox42.Name = "groupBox42";
            this.groupBox42.Size = new System.Drawing.Size(434, 93);
            this.groupBox42.TabIndex = 11;
            this.groupBox42.TabStop = false;
            this.groupBox42.Text = "Port";
            // 
            // comboBox15
            // 
            this.comboBox15.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox15.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox15.FormattingEnabled = true;
            this.comboBox15.Location = new System.Drawing.Point(16, 39);
            this.comboBox15.Name = "comboBox15";
            this.comboBox15.Size = new System.Drawing.Size(406, 24);
            this.comboBox15.TabIndex = 1;
            // 
            // groupBox43
            // 
            this.groupBox43.Controls.Add(this.maskedTextBox10);
            this.groupBox43.Location = new System.Drawing.Point(472, 221);
            this.groupBox43.Name = "groupBox43";
            this.groupBox43.Size = new System.Drawing.Size(238, 93);
            this.groupBox43.TabIndex = 10;
            this.groupBox43.TabStop = false;
            this.groupBox43.Text = "Bluetooth address";
            // 
            // maskedTextBox10
            // 
            this.maskedTextBox10.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox10.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.maskedTextBox10.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox10.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox10.Name = "maskedTextBox10";
            this.maskedTextBox10.PromptChar = '#';
            this.maskedTextBox10.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox10.TabIndex = 2;
            // 
            // groupBox44
            // 
            this.groupBox44.Controls.Add(this.radioButton47);
            this.groupBox44.Controls.Add(this.radioButton48);
            this.groupBox44.Controls.Add(this.radioButton49);
            this.groupBox44.Location = new System.Drawing.Point(19, 51);
            this.groupBox44.Name = "groupBox44";
            this.groupBox44.Size = new System.Drawing.Size(691, 151);
            this.groupBox44.TabIndex = 8;
            this.groupBox44.TabStop = false;
            this.groupBox44.Text = "Connection";
            // 
            // radioButton47
            // 
            this.radioButton47.AutoSize = true;
            this.radioButton47.Location = new System.Drawing.Point(30, 57);
            this.radioButton47.Name = "radioButton47";
            this.radioButton47.Size = new System.Drawing.Size(173, 17);
            this.radioButton47.TabIndex = 10;
            this.radioButton47.TabStop = true;
            this.radioButton47.Text = "Legacy applications only (DDE)";
            this.radioButton47.UseVisualStyleBackColor = true;
            // 
            // radioButton48
            // 
            this.radioButton48.AutoSize = true;
            this.radioButton48.Location = new System.Drawing.Point(30, 29);
            this.radioButton48.Name = "radioButton48";
            this.radioButton48.Size = new System.Drawing.Size(73, 17);
            this.radioButton48.TabIndex = 9;
            this.radioButton48.TabStop = true;
            this.radioButton48.Text = "Not in use";
            this.radioButton48.UseVisualStyleBackColor = true;
            // 
            // radioButton49
            // 
            this.radioButton49.AutoSize = true;
            this.radioButton49.Location = new System.Drawing.Point(30, 85);
            this.radioButton49.Name = "radioButton49";
            this.radioButton49.Size = new System.Drawing.Size(53, 17);
            this.radioButton49.TabIndex = 0;
            this.radioButton49.TabStop = true;
            this.radioButton49.Text = "Wired";
            this.radioButton49.UseVisualStyleBackColor = true;
            // 
            // tabPage10
            // 
            this.tabPage10.Controls.Add(this.groupBox45);
            this.tabPage10.Location = new System.Drawing.Point(4, 50);
            this.tabPage10.Name = "tabPage10";
            this.tabPage10.Size = new System.Drawing.Size(729, 325);
            this.tabPage10.TabIndex = 12;
            this.tabPage10.Text = "Language";
            this.tabPage10.UseVisualStyleBackColor = true;
            // 
            // groupBox45
            // 
            this.groupBox45.Controls.Add(this.comboBox16);
            this.groupBox45.Location = new System.Drawing.Point(53, 123);
            this.groupBox45.Name = "groupBox45";
            this.groupBox45.Size = new System.Drawing.Size(622, 103);
            this.groupBox45.TabIndex = 0;
            this.groupBox45.TabStop = false;
            this.groupBox45.Text = "Language";
            // 
            // comboBox16
            // 
            this.comboBox16.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox16.FormattingEnabled = true;
            this.comboBox16.Location = new System.Drawing.Point(166, 38);
            this.comboBox16.Name = "comboBox16";
            this.comboBox16.Size = new System.Drawing.Size(291, 21);
            this.comboBox16.TabIndex = 0;
            // 
            // tabPage11
            // 
            this.tabPage11.Controls.Add(this.label31);
            this.tabPage11.Controls.Add(this.groupBox46);
            this.tabPage11.Controls.Add(this.groupBox47);
            this.tabPage11.Controls.Add(this.groupBox48);
            this.tabPage11.Location = new System.Drawing.Point(4, 50);
            this.tabPage11.Name = "tabPage11";
            this.tabPage11.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage11.Size = new System.Drawing.Size(729, 325);
            this.tabPage11.TabIndex = 14;
            this.tabPage11.Text = "EOBD1/2";
            this.tabPage11.UseVisualStyleBackColor = true;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold);
            this.label31.ForeColor = System.Drawing.Color.Blue;
            this.label31.Location = new System.Drawing.Point(394, 9);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(270, 23);
            this.label31.TabIndex = 11;
            this.label31.Text = "EOBD1/2 OBD Interface";
            // 
            // groupBox46
            // 
            this.groupBox46.Controls.Add(this.comboBox17);
            this.groupBox46.Location = new System.Drawing.Point(19, 221);
            this.groupBox46.Name = "groupBox46";
            this.groupBox46.Size = new System.Drawing.Size(434, 93);
            this.groupBox46.TabIndex = 10;
            this.groupBox46.TabStop = false;
            this.groupBox46.Text = "Port";
            // 
            // comboBox17
            // 
            this.comboBox17.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox17.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox17.FormattingEnabled = true;
            this.comboBox17.Location = new System.Drawing.Point(16, 39);
            this.comboBox17.Name = "comboBox17";
            this.comboBox17.Size = new System.Drawing.Size(406, 24);
            this.comboBox17.TabIndex = 1;
            // 
            // groupBox47
            // 
            this.groupBox47.Controls.Add(this.maskedTextBox11);
            this.groupBox47.Location = new System.Drawing.Point(472, 221);
            this.groupBox47.Name = "groupBox47";
            this.groupBox47.Size = new System.Drawing.Size(238, 93);
            this.groupBox47.TabIndex = 9;
            this.groupBox47.TabStop = false;
            this.groupBox47.Text = "Bluetooth address";
            // 
            // maskedTextBox11
            // 
            this.maskedTextBox11.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox11.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox11.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox11.Name = "maskedTextBox11";
            this.maskedTextBox11.PromptChar = '#';
            this.maskedTextBox11.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox11.TabIndex = 2;
            // 
            // groupBox48
            // 
            this.groupBox48.Controls.Add(this.radioButton50);
            this.groupBox48.Controls.Add(this.radioButton51);
            this.groupBox48.Controls.Add(this.radioButton52);
            this.groupBox48.Controls.Add(this.radioButton53);
            this.groupBox48.Location = new System.Drawing.Point(19, 51);
            this.groupBox48.Name = "groupBox48";
            this.groupBox48.Size = new System.Drawing.Size(691, 151);
            this.groupBox48.TabIndex = 7;
            this.groupBox48.TabStop = false;
            this.groupBox48.Text = "Connection";
            // 
            // radioButton50
            // 
            this.radioButton50.AutoSize = true;
            this.radioButton50.Location = new System.Drawing.Point(30, 29);
            this.radioButton50.Name = "radioButton50";
            this.radioButton50.Size = new System.Drawing.Size(73, 17);
            this.radioButton50.TabIndex = 8;
            this.radioButton50.TabStop = true;
            this.radioButton50.Text = "Not in use";
            this.radioButton50.UseVisualStyleBackColor = true;
            // 
            // radioButton51
            // 
            this.radioButton51.AutoSize = true;
            this.radioButton51.Location = new System.Drawing.Point(30, 113);
            this.radioButton51.Name = "radioButton51";
            this.radioButton51.Size = new System.Drawing.Size(66, 17);
            this.radioButton51.TabIndex = 6;
            this.radioButton51.TabStop = true;
            this.radioButton51.Text = "Emulator";
            this.radioButton51.UseVisualStyleBackColor = true;
            // 
            // radioButton52
            // 
            this.radioButton52.AutoSize = true;
            this.radioButton52.Location = new System.Drawing.Point(30, 85);
            this.radioButton52.Name = "radioButton52";
            this.radioButton52.Size = new System.Drawing.Size(65, 17);
            this.radioButton52.TabIndex = 1;
            this.radioButton52.TabStop = true;
            this.radioButton52.Text = "Wireless";
            this.radioButton52.UseVisualStyleBackColor = true;
            // 
            // radioButton53
            // 
            this.radioButton53.AutoSize = true;
            this.radioButton53.Location = new System.Drawing.Point(30, 57);
            this.radioButton53.Name = "radioButton53";
            this.radioButton53.Size = new System.Drawing.Size(53, 17);
            this.radioButton53.TabIndex = 0;
            this.radioButton53.TabStop = true;
            this.radioButton53.Text = "Wired";
            this.radioButton53.UseVisualStyleBackColor = true;
            // 
            // PlatformConfiguratorLabel
            // 
            this.PlatformConfiguratorLabel.AutoSize = true;
            this.PlatformConfiguratorLabel.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlatformConfiguratorLabel.Location = new System.Drawing.Point(265, 12);
            this.PlatformConfiguratorLabel.Name = "PlatformConfiguratorLabel";
            this.PlatformConfiguratorLabel.Size = new System.Drawing.Size(268, 25);
            this.PlatformConfiguratorLabel.TabIndex = 13;
            this.PlatformConfiguratorLabel.Text = "Platform Configurator";
            this.PlatformConfiguratorLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tabPage12
            // 
            this.tabPage12.Controls.Add(this.label32);
            this.tabPage12.Controls.Add(this.groupBox13);
            this.tabPage12.Controls.Add(this.groupBox15);
            this.tabPage12.Controls.Add(this.groupBox49);
            this.tabPage12.Location = new System.Drawing.Point(4, 55);
            this.tabPage12.Name = "tabPage12";
            this.tabPage12.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage12.Size = new System.Drawing.Size(771, 343);
            this.tabPage12.TabIndex = 3;
            this.tabPage12.Text = "CDSS6";
            this.tabPage12.UseVisualStyleBackColor = true;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.ForeColor = System.Drawing.Color.Blue;
            this.label32.Location = new System.Drawing.Point(13, 21);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(234, 18);
            this.label32.TabIndex = 7;
            this.label32.Text = "CDSS6 Battery Tachometer";
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.comboBox18);
            this.groupBox13.Location = new System.Drawing.Point(19, 193);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(434, 93);
            this.groupBox13.TabIndex = 6;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Port";
            // 
            // comboBox18
            // 
            this.comboBox18.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox18.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox18.FormattingEnabled = true;
            this.comboBox18.Location = new System.Drawing.Point(16, 39);
            this.comboBox18.Name = "comboBox18";
            this.comboBox18.Size = new System.Drawing.Size(406, 24);
            this.comboBox18.TabIndex = 1;
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.maskedTextBox12);
            this.groupBox15.Location = new System.Drawing.Point(472, 193);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(238, 93);
            this.groupBox15.TabIndex = 3;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Bluetooth address";
            // 
            // maskedTextBox12
            // 
            this.maskedTextBox12.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox12.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox12.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox12.Name = "maskedTextBox12";
            this.maskedTextBox12.PromptChar = '#';
            this.maskedTextBox12.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox12.TabIndex = 1;
            // 
            // groupBox49
            // 
            this.groupBox49.Controls.Add(this.radioButton54);
            this.groupBox49.Controls.Add(this.radioButton55);
            this.groupBox49.Controls.Add(this.radioButton56);
            this.groupBox49.Controls.Add(this.radioButton57);
            this.groupBox49.Location = new System.Drawing.Point(19, 69);
            this.groupBox49.Name = "groupBox49";
            this.groupBox49.Size = new System.Drawing.Size(691, 118);
            this.groupBox49.TabIndex = 2;
            this.groupBox49.TabStop = false;
            this.groupBox49.Text = "Connection";
            // 
            // radioButton54
            // 
            this.radioButton54.AutoSize = true;
            this.radioButton54.Location = new System.Drawing.Point(30, 29);
            this.radioButton54.Name = "radioButton54";
            this.radioButton54.Size = new System.Drawing.Size(73, 17);
            this.radioButton54.TabIndex = 7;
            this.radioButton54.TabStop = true;
            this.radioButton54.Text = "Not in use";
            this.radioButton54.UseVisualStyleBackColor = true;
            // 
            // radioButton55
            // 
            this.radioButton55.AutoSize = true;
            this.radioButton55.Location = new System.Drawing.Point(243, 29);
            this.radioButton55.Name = "radioButton55";
            this.radioButton55.Size = new System.Drawing.Size(66, 17);
            this.radioButton55.TabIndex = 6;
            this.radioButton55.TabStop = true;
            this.radioButton55.Text = "Emulator";
            this.radioButton55.UseVisualStyleBackColor = true;
            // 
            // radioButton56
            // 
            this.radioButton56.AutoSize = true;
            this.radioButton56.Location = new System.Drawing.Point(30, 85);
            this.radioButton56.Name = "radioButton56";
            this.radioButton56.Size = new System.Drawing.Size(65, 17);
            this.radioButton56.TabIndex = 1;
            this.radioButton56.TabStop = true;
            this.radioButton56.Text = "Wireless";
            this.radioButton56.UseVisualStyleBackColor = true;
            // 
            // radioButton57
            // 
            this.radioButton57.AutoSize = true;
            this.radioButton57.Location = new System.Drawing.Point(30, 57);
            this.radioButton57.Name = "radioButton57";
            this.radioButton57.Size = new System.Drawing.Size(53, 17);
            this.radioButton57.TabIndex = 0;
            this.radioButton57.TabStop = true;
            this.radioButton57.Text = "Wired";
            this.radioButton57.UseVisualStyleBackColor = true;
            // 
            // tabPage13
            // 
            this.tabPage13.Controls.Add(this.groupBox50);
            this.tabPage13.Controls.Add(this.groupBox51);
            this.tabPage13.Controls.Add(this.groupBox52);
            this.tabPage13.Controls.Add(this.label33);
            this.tabPage13.Location = new System.Drawing.Point(4, 55);
            this.tabPage13.Name = "tabPage13";
            this.tabPage13.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage13.Size = new System.Drawing.Size(771, 343);
            this.tabPage13.TabIndex = 11;
            this.tabPage13.Text = "CDSS4";
            this.tabPage13.UseVisualStyleBackColor = true;
            // 
            // groupBox50
            // 
            this.groupBox50.Controls.Add(this.maskedTextBox13);
            this.groupBox50.Location = new System.Drawing.Point(472, 193);
            this.groupBox50.Name = "groupBox50";
            this.groupBox50.Size = new System.Drawing.Size(238, 93);
            this.groupBox50.TabIndex = 3;
            this.groupBox50.TabStop = false;
            this.groupBox50.Text = "Bluetooth Address";
            // 
            // maskedTextBox13
            // 
            this.maskedTextBox13.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox13.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox13.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox13.Name = "maskedTextBox13";
            this.maskedTextBox13.PromptChar = '#';
            this.maskedTextBox13.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox13.TabIndex = 0;
            // 
            // groupBox51
            // 
            this.groupBox51.Controls.Add(this.comboBox19);
            this.groupBox51.Location = new System.Drawing.Point(19, 193);
            this.groupBox51.Name = "groupBox51";
            this.groupBox51.Size = new System.Drawing.Size(434, 93);
            this.groupBox51.TabIndex = 2;
            this.groupBox51.TabStop = false;
            this.groupBox51.Text = "Port";
            // 
            // comboBox19
            // 
            this.comboBox19.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox19.FormattingEnabled = true;
            this.comboBox19.Location = new System.Drawing.Point(16, 39);
            this.comboBox19.Name = "comboBox19";
            this.comboBox19.Size = new System.Drawing.Size(406, 24);
            this.comboBox19.TabIndex = 0;
            // 
            // groupBox52
            // 
            this.groupBox52.Controls.Add(this.radioButton58);
            this.groupBox52.Controls.Add(this.radioButton59);
            this.groupBox52.Controls.Add(this.radioButton60);
            this.groupBox52.Controls.Add(this.radioButton61);
            this.groupBox52.Location = new System.Drawing.Point(19, 69);
            this.groupBox52.Name = "groupBox52";
            this.groupBox52.Size = new System.Drawing.Size(691, 118);
            this.groupBox52.TabIndex = 1;
            this.groupBox52.TabStop = false;
            this.groupBox52.Text = "Connection";
            // 
            // radioButton58
            // 
            this.radioButton58.AutoSize = true;
            this.radioButton58.Location = new System.Drawing.Point(243, 29);
            this.radioButton58.Name = "radioButton58";
            this.radioButton58.Size = new System.Drawing.Size(66, 17);
            this.radioButton58.TabIndex = 3;
            this.radioButton58.TabStop = true;
            this.radioButton58.Text = "Emulator";
            this.radioButton58.UseVisualStyleBackColor = true;
            // 
            // radioButton59
            // 
            this.radioButton59.AutoSize = true;
            this.radioButton59.Location = new System.Drawing.Point(30, 85);
            this.radioButton59.Name = "radioButton59";
            this.radioButton59.Size = new System.Drawing.Size(65, 17);
            this.radioButton59.TabIndex = 2;
            this.radioButton59.TabStop = true;
            this.radioButton59.Text = "Wireless";
            this.radioButton59.UseVisualStyleBackColor = true;
            // 
            // radioButton60
            // 
            this.radioButton60.AutoSize = true;
            this.radioButton60.Location = new System.Drawing.Point(30, 57);
            this.radioButton60.Name = "radioButton60";
            this.radioButton60.Size = new System.Drawing.Size(53, 17);
            this.radioButton60.TabIndex = 1;
            this.radioButton60.TabStop = true;
            this.radioButton60.Text = "Wired";
            this.radioButton60.UseVisualStyleBackColor = true;
            // 
            // radioButton61
            // 
            this.radioButton61.AutoSize = true;
            this.radioButton61.Location = new System.Drawing.Point(30, 29);
            this.radioButton61.Name = "radioButton61";
            this.radioButton61.Size = new System.Drawing.Size(73, 17);
            this.radioButton61.TabIndex = 0;
            this.radioButton61.TabStop = true;
            this.radioButton61.Text = "Not in use";
            this.radioButton61.UseVisualStyleBackColor = true;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label33.ForeColor = System.Drawing.Color.Blue;
            this.label33.Location = new System.Drawing.Point(13, 21);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(460, 18);
            this.label33.TabIndex = 0;
            this.label33.Text = "CDSS4 Battery Tachometer and Oil Temperature Probe";
            // 
            // tabPage14
            // 
            this.tabPage14.Controls.Add(this.label34);
            this.tabPage14.Controls.Add(this.groupBox53);
            this.tabPage14.Controls.Add(this.groupBox54);
            this.tabPage14.Controls.Add(this.groupBox55);
            this.tabPage14.Location = new System.Drawing.Point(4, 55);
            this.tabPage14.Name = "tabPage14";
            this.tabPage14.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage14.Size = new System.Drawing.Size(771, 343);
            this.tabPage14.TabIndex = 4;
            this.tabPage14.Text = "CDSS1";
            this.tabPage14.UseVisualStyleBackColor = true;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label34.ForeColor = System.Drawing.Color.Blue;
            this.label34.Location = new System.Drawing.Point(13, 21);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(245, 18);
            this.label34.TabIndex = 14;
            this.label34.Text = "CDSS1 Vibration Tachometer";
            // 
            // groupBox53
            // 
            this.groupBox53.Controls.Add(this.maskedTextBox14);
            this.groupBox53.Location = new System.Drawing.Point(472, 197);
            this.groupBox53.Name = "groupBox53";
            this.groupBox53.Size = new System.Drawing.Size(238, 93);
            this.groupBox53.TabIndex = 13;
            this.groupBox53.TabStop = false;
            this.groupBox53.Text = "Bluetooth address";
            // 
            // maskedTextBox14
            // 
            this.maskedTextBox14.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox14.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox14.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox14.Name = "maskedTextBox14";
            this.maskedTextBox14.PromptChar = '#';
            this.maskedTextBox14.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox14.TabIndex = 2;
            // 
            // groupBox54
            // 
            this.groupBox54.Controls.Add(this.radioButton62);
            this.groupBox54.Controls.Add(this.radioButton63);
            this.groupBox54.Controls.Add(this.radioButton64);
            this.groupBox54.Controls.Add(this.radioButton65);
            this.groupBox54.Location = new System.Drawing.Point(19, 69);
            this.groupBox54.Name = "groupBox54";
            this.groupBox54.Size = new System.Drawing.Size(691, 118);
            this.groupBox54.TabIndex = 12;
            this.groupBox54.TabStop = false;
            this.groupBox54.Text = "Connection";
            // 
            // radioButton62
            // 
            this.radioButton62.AutoSize = true;
            this.radioButton62.Location = new System.Drawing.Point(30, 29);
            this.radioButton62.Name = "radioButton62";
            this.radioButton62.Size = new System.Drawing.Size(73, 17);
            this.radioButton62.TabIndex = 8;
            this.radioButton62.TabStop = true;
            this.radioButton62.Text = "Not in use";
            this.radioButton62.UseVisualStyleBackColor = true;
            // 
            // radioButton63
            // 
            this.radioButton63.AutoSize = true;
            this.radioButton63.Location = new System.Drawing.Point(243, 29);
            this.radioButton63.Name = "radioButton63";
            this.radioButton63.Size = new System.Drawing.Size(66, 17);
            this.radioButton63.TabIndex = 6;
            this.radioButton63.TabStop = true;
            this.radioButton63.Text = "Emulator";
            this.radioButton63.UseVisualStyleBackColor = true;
            // 
            // radioButton64
            // 
            this.radioButton64.AutoSize = true;
            this.radioButton64.Location = new System.Drawing.Point(30, 85);
            this.radioButton64.Name = "radioButton64";
            this.radioButton64.Size = new System.Drawing.Size(65, 17);
            this.radioButton64.TabIndex = 1;
            this.radioButton64.TabStop = true;
            this.radioButton64.Text = "Wireless";
            this.radioButton64.UseVisualStyleBackColor = true;
        }
    }
}
