/*
 * Sets up the remaining device tabs, the file dialogs and a hidden saving label, then resumes
 * layout.
 */
namespace ConfigurationUtility
{
    public partial class ConfigUtilityMainForm: System.Windows.Forms.Form
    {
        /// <summary>
        /// Every control it touches must already be constructed.
        /// </summary>
        private void InitializeComponentPart5()
        {
            this.radioButton65.AutoSize = true;
            this.radioButton65.Location = new System.Drawing.Point(30, 57);
            this.radioButton65.Name = "radioButton65";
            this.radioButton65.Size = new System.Drawing.Size(53, 17);
            this.radioButton65.TabIndex = 0;
            this.radioButton65.TabStop = true;
            this.radioButton65.Text = "Wired";
            this.radioButton65.UseVisualStyleBackColor = true;
            // 
            // groupBox55
            // 
            this.groupBox55.Controls.Add(this.comboBox20);
            this.groupBox55.Location = new System.Drawing.Point(19, 197);
            this.groupBox55.Name = "groupBox55";
            this.groupBox55.Size = new System.Drawing.Size(434, 93);
            this.groupBox55.TabIndex = 11;
            this.groupBox55.TabStop = false;
            this.groupBox55.Text = "Port";
            // 
            // comboBox20
            // 
            this.comboBox20.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox20.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox20.FormattingEnabled = true;
            this.comboBox20.Location = new System.Drawing.Point(16, 39);
            this.comboBox20.Name = "comboBox20";
            this.comboBox20.Size = new System.Drawing.Size(406, 24);
            this.comboBox20.TabIndex = 1;
            // 
            // tabPage15
            // 
            this.tabPage15.Controls.Add(this.label35);
            this.tabPage15.Controls.Add(this.groupBox56);
            this.tabPage15.Controls.Add(this.groupBox57);
            this.tabPage15.Controls.Add(this.groupBox58);
            this.tabPage15.Location = new System.Drawing.Point(4, 55);
            this.tabPage15.Name = "tabPage15";
            this.tabPage15.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage15.Size = new System.Drawing.Size(771, 343);
            this.tabPage15.TabIndex = 5;
            this.tabPage15.Text = "D680";
            this.tabPage15.UseVisualStyleBackColor = true;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label35.ForeColor = System.Drawing.Color.Blue;
            this.label35.Location = new System.Drawing.Point(13, 21);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(216, 18);
            this.label35.TabIndex = 11;
            this.label35.Text = "D680 Emissions Analyser";
            // 
            // groupBox56
            // 
            this.groupBox56.Controls.Add(this.comboBox21);
            this.groupBox56.Location = new System.Drawing.Point(19, 193);
            this.groupBox56.Name = "groupBox56";
            this.groupBox56.Size = new System.Drawing.Size(434, 76);
            this.groupBox56.TabIndex = 10;
            this.groupBox56.TabStop = false;
            this.groupBox56.Text = "Port";
            // 
            // comboBox21
            // 
            this.comboBox21.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox21.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox21.FormattingEnabled = true;
            this.comboBox21.Location = new System.Drawing.Point(16, 39);
            this.comboBox21.Name = "comboBox21";
            this.comboBox21.Size = new System.Drawing.Size(406, 24);
            this.comboBox21.TabIndex = 1;
            // 
            // groupBox57
            // 
            this.groupBox57.Controls.Add(this.maskedTextBox15);
            this.groupBox57.Location = new System.Drawing.Point(472, 193);
            this.groupBox57.Name = "groupBox57";
            this.groupBox57.Size = new System.Drawing.Size(238, 76);
            this.groupBox57.TabIndex = 9;
            this.groupBox57.TabStop = false;
            this.groupBox57.Text = "Bluetooth address";
            // 
            // maskedTextBox15
            // 
            this.maskedTextBox15.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox15.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox15.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox15.Name = "maskedTextBox15";
            this.maskedTextBox15.PromptChar = '#';
            this.maskedTextBox15.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox15.TabIndex = 2;
            // 
            // groupBox58
            // 
            this.groupBox58.Controls.Add(this.radioButton66);
            this.groupBox58.Controls.Add(this.radioButton67);
            this.groupBox58.Controls.Add(this.radioButton68);
            this.groupBox58.Controls.Add(this.radioButton69);
            this.groupBox58.Location = new System.Drawing.Point(19, 69);
            this.groupBox58.Name = "groupBox58";
            this.groupBox58.Size = new System.Drawing.Size(691, 118);
            this.groupBox58.TabIndex = 7;
            this.groupBox58.TabStop = false;
            this.groupBox58.Text = "Connection";
            // 
            // radioButton66
            // 
            this.radioButton66.AutoSize = true;
            this.radioButton66.Location = new System.Drawing.Point(30, 29);
            this.radioButton66.Name = "radioButton66";
            this.radioButton66.Size = new System.Drawing.Size(73, 17);
            this.radioButton66.TabIndex = 8;
            this.radioButton66.TabStop = true;
            this.radioButton66.Text = "Not in use";
            this.radioButton66.UseVisualStyleBackColor = true;
            // 
            // radioButton67
            // 
            this.radioButton67.AutoSize = true;
            this.radioButton67.Location = new System.Drawing.Point(243, 29);
            this.radioButton67.Name = "radioButton67";
            this.radioButton67.Size = new System.Drawing.Size(66, 17);
            this.radioButton67.TabIndex = 6;
            this.radioButton67.TabStop = true;
            this.radioButton67.Text = "Emulator";
            this.radioButton67.UseVisualStyleBackColor = true;
            // 
            // radioButton68
            // 
            this.radioButton68.AutoSize = true;
            this.radioButton68.Location = new System.Drawing.Point(30, 85);
            this.radioButton68.Name = "radioButton68";
            this.radioButton68.Size = new System.Drawing.Size(65, 17);
            this.radioButton68.TabIndex = 1;
            this.radioButton68.TabStop = true;
            this.radioButton68.Text = "Wireless";
            this.radioButton68.UseVisualStyleBackColor = true;
            // 
            // radioButton69
            // 
            this.radioButton69.AutoSize = true;
            this.radioButton69.Location = new System.Drawing.Point(30, 57);
            this.radioButton69.Name = "radioButton69";
            this.radioButton69.Size = new System.Drawing.Size(53, 17);
            this.radioButton69.TabIndex = 0;
            this.radioButton69.TabStop = true;
            this.radioButton69.Text = "Wired";
            this.radioButton69.UseVisualStyleBackColor = true;
            // 
            // tabPage16
            // 
            this.tabPage16.Controls.Add(this.label36);
            this.tabPage16.Controls.Add(this.groupBox59);
            this.tabPage16.Controls.Add(this.groupBox60);
            this.tabPage16.Controls.Add(this.groupBox61);
            this.tabPage16.Location = new System.Drawing.Point(4, 55);
            this.tabPage16.Name = "tabPage16";
            this.tabPage16.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage16.Size = new System.Drawing.Size(771, 343);
            this.tabPage16.TabIndex = 6;
            this.tabPage16.Text = "DX.211-11";
            this.tabPage16.UseVisualStyleBackColor = true;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label36.ForeColor = System.Drawing.Color.Blue;
            this.label36.Location = new System.Drawing.Point(13, 21);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(289, 18);
            this.label36.TabIndex = 10;
            this.label36.Text = "DX.211-11 Oil Temperature Probe";
            // 
            // groupBox59
            // 
            this.groupBox59.Controls.Add(this.comboBox22);
            this.groupBox59.Location = new System.Drawing.Point(19, 197);
            this.groupBox59.Name = "groupBox59";
            this.groupBox59.Size = new System.Drawing.Size(434, 93);
            this.groupBox59.TabIndex = 9;
            this.groupBox59.TabStop = false;
            this.groupBox59.Text = "Port";
            // 
            // comboBox22
            // 
            this.comboBox22.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox22.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox22.FormattingEnabled = true;
            this.comboBox22.Location = new System.Drawing.Point(16, 39);
            this.comboBox22.Name = "comboBox22";
            this.comboBox22.Size = new System.Drawing.Size(406, 24);
            this.comboBox22.TabIndex = 1;
            // 
            // groupBox60
            // 
            this.groupBox60.Controls.Add(this.maskedTextBox16);
            this.groupBox60.Location = new System.Drawing.Point(472, 197);
            this.groupBox60.Name = "groupBox60";
            this.groupBox60.Size = new System.Drawing.Size(238, 93);
            this.groupBox60.TabIndex = 8;
            this.groupBox60.TabStop = false;
            this.groupBox60.Text = "Bluetooth address";
            // 
            // maskedTextBox16
            // 
            this.maskedTextBox16.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox16.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox16.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox16.Name = "maskedTextBox16";
            this.maskedTextBox16.PromptChar = '#';
            this.maskedTextBox16.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox16.TabIndex = 3;
            // 
            // groupBox61
            // 
            this.groupBox61.Controls.Add(this.radioButton70);
            this.groupBox61.Controls.Add(this.radioButton71);
            this.groupBox61.Controls.Add(this.radioButton72);
            this.groupBox61.Controls.Add(this.radioButton73);
            this.groupBox61.Location = new System.Drawing.Point(19, 69);
            this.groupBox61.Name = "groupBox61";
            this.groupBox61.Size = new System.Drawing.Size(691, 118);
            this.groupBox61.TabIndex = 7;
            this.groupBox61.TabStop = false;
            this.groupBox61.Text = "Connection";
            // 
            // radioButton70
            // 
            this.radioButton70.AutoSize = true;
            this.radioButton70.Location = new System.Drawing.Point(30, 29);
            this.radioButton70.Name = "radioButton70";
            this.radioButton70.Size = new System.Drawing.Size(73, 17);
            this.radioButton70.TabIndex = 8;
            this.radioButton70.TabStop = true;
            this.radioButton70.Text = "Not in use";
            this.radioButton70.UseVisualStyleBackColor = true;
            // 
            // radioButton71
            // 
            this.radioButton71.AutoSize = true;
            this.radioButton71.Location = new System.Drawing.Point(243, 29);
            this.radioButton71.Name = "radioButton71";
            this.radioButton71.Size = new System.Drawing.Size(66, 17);
            this.radioButton71.TabIndex = 6;
            this.radioButton71.TabStop = true;
            this.radioButton71.Text = "Emulator";
            this.radioButton71.UseVisualStyleBackColor = true;
            // 
            // radioButton72
            // 
            this.radioButton72.AutoSize = true;
            this.radioButton72.Location = new System.Drawing.Point(30, 85);
            this.radioButton72.Name = "radioButton72";
            this.radioButton72.Size = new System.Drawing.Size(65, 17);
            this.radioButton72.TabIndex = 1;
            this.radioButton72.TabStop = true;
            this.radioButton72.Text = "Wireless";
            this.radioButton72.UseVisualStyleBackColor = true;
            // 
            // radioButton73
            // 
            this.radioButton73.AutoSize = true;
            this.radioButton73.Location = new System.Drawing.Point(30, 57);
            this.radioButton73.Name = "radioButton73";
            this.radioButton73.Size = new System.Drawing.Size(53, 17);
            this.radioButton73.TabIndex = 0;
            this.radioButton73.TabStop = true;
            this.radioButton73.Text = "Wired";
            this.radioButton73.UseVisualStyleBackColor = true;
            // 
            // tabPage17
            // 
            this.tabPage17.Controls.Add(this.label37);
            this.tabPage17.Controls.Add(this.groupBox62);
            this.tabPage17.Controls.Add(this.groupBox63);
            this.tabPage17.Controls.Add(this.groupBox64);
            this.tabPage17.Location = new System.Drawing.Point(4, 55);
            this.tabPage17.Name = "tabPage17";
            this.tabPage17.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage17.Size = new System.Drawing.Size(771, 343);
            this.tabPage17.TabIndex = 7;
            this.tabPage17.Text = "DX.260-1";
            this.tabPage17.UseVisualStyleBackColor = true;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label37.ForeColor = System.Drawing.Color.Blue;
            this.label37.Location = new System.Drawing.Point(13, 21);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(208, 18);
            this.label37.TabIndex = 10;
            this.label37.Text = "DX.260 Smoke Analyser";
            // 
            // groupBox62
            // 
            this.groupBox62.Controls.Add(this.comboBox23);
            this.groupBox62.Location = new System.Drawing.Point(19, 197);
            this.groupBox62.Name = "groupBox62";
            this.groupBox62.Size = new System.Drawing.Size(434, 93);
            this.groupBox62.TabIndex = 9;
            this.groupBox62.TabStop = false;
            this.groupBox62.Text = "Port";
            // 
            // comboBox23
            // 
            this.comboBox23.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox23.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox23.FormattingEnabled = true;
            this.comboBox23.Location = new System.Drawing.Point(16, 39);
            this.comboBox23.Name = "comboBox23";
            this.comboBox23.Size = new System.Drawing.Size(406, 24);
            this.comboBox23.TabIndex = 1;
            // 
            // groupBox63
            // 
            this.groupBox63.Controls.Add(this.maskedTextBox17);
            this.groupBox63.Location = new System.Drawing.Point(472, 197);
            this.groupBox63.Name = "groupBox63";
            this.groupBox63.Size = new System.Drawing.Size(238, 93);
            this.groupBox63.TabIndex = 8;
            this.groupBox63.TabStop = false;
            this.groupBox63.Text = "Bluetooth address";
            // 
            // maskedTextBox17
            // 
            this.maskedTextBox17.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox17.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox17.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox17.Name = "maskedTextBox17";
            this.maskedTextBox17.PromptChar = '#';
            this.maskedTextBox17.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox17.TabIndex = 2;
            // 
            // groupBox64
            // 
            this.groupBox64.Controls.Add(this.radioButton74);
            this.groupBox64.Controls.Add(this.radioButton75);
            this.groupBox64.Controls.Add(this.radioButton76);
            this.groupBox64.Controls.Add(this.radioButton77);
            this.groupBox64.Location = new System.Drawing.Point(19, 69);
            this.groupBox64.Name = "groupBox64";
            this.groupBox64.Size = new System.Drawing.Size(691, 118);
            this.groupBox64.TabIndex = 7;
            this.groupBox64.TabStop = false;
            this.groupBox64.Text = "Connection";
            // 
            // radioButton74
            // 
            this.radioButton74.AutoSize = true;
            this.radioButton74.Location = new System.Drawing.Point(30, 29);
            this.radioButton74.Name = "radioButton74";
            this.radioButton74.Size = new System.Drawing.Size(73, 17);
            this.radioButton74.TabIndex = 8;
            this.radioButton74.TabStop = true;
            this.radioButton74.Text = "Not in use";
            this.radioButton74.UseVisualStyleBackColor = true;
            // 
            // radioButton75
            // 
            this.radioButton75.AutoSize = true;
            this.radioButton75.Location = new System.Drawing.Point(243, 29);
            this.radioButton75.Name = "radioButton75";
            this.radioButton75.Size = new System.Drawing.Size(66, 17);
            this.radioButton75.TabIndex = 6;
            this.radioButton75.TabStop = true;
            this.radioButton75.Text = "Emulator";
            this.radioButton75.UseVisualStyleBackColor = true;
            // 
            // radioButton76
            // 
            this.radioButton76.AutoSize = true;
            this.radioButton76.Location = new System.Drawing.Point(30, 85);
            this.radioButton76.Name = "radioButton76";
            this.radioButton76.Size = new System.Drawing.Size(65, 17);
            this.radioButton76.TabIndex = 1;
            this.radioButton76.TabStop = true;
            this.radioButton76.Text = "Wireless";
            this.radioButton76.UseVisualStyleBackColor = true;
            // 
            // radioButton77
            // 
            this.radioButton77.AutoSize = true;
            this.radioButton77.Location = new System.Drawing.Point(30, 57);
            this.radioButton77.Name = "radioButton77";
            this.radioButton77.Size = new System.Drawing.Size(53, 17);
            this.radioButton77.TabIndex = 0;
            this.radioButton77.TabStop = true;
            this.radioButton77.Text = "Wired";
            this.radioButton77.UseVisualStyleBackColor = true;
            // 
            // tabPage18
            // 
            this.tabPage18.Controls.Add(this.label38);
            this.tabPage18.Controls.Add(this.groupBox65);
            this.tabPage18.Controls.Add(this.groupBox66);
            this.tabPage18.Controls.Add(this.groupBox67);
            this.tabPage18.Location = new System.Drawing.Point(4, 55);
            this.tabPage18.Name = "tabPage18";
            this.tabPage18.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage18.Size = new System.Drawing.Size(771, 343);
            this.tabPage18.TabIndex = 8;
            this.tabPage18.Text = "DX.211-13";
            this.tabPage18.UseVisualStyleBackColor = true;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label38.ForeColor = System.Drawing.Color.Blue;
            this.label38.Location = new System.Drawing.Point(13, 21);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(273, 18);
            this.label38.TabIndex = 10;
            this.label38.Text = "DX.211-13 Progression Handset";
            // 
            // groupBox65
            // 
            this.groupBox65.Controls.Add(this.comboBox24);
            this.groupBox65.Location = new System.Drawing.Point(19, 197);
            this.groupBox65.Name = "groupBox65";
            this.groupBox65.Size = new System.Drawing.Size(434, 93);
            this.groupBox65.TabIndex = 9;
            this.groupBox65.TabStop = false;
            this.groupBox65.Text = "Port";
            // 
            // comboBox24
            // 
            this.comboBox24.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox24.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox24.FormattingEnabled = true;
            this.comboBox24.Location = new System.Drawing.Point(16, 39);
            this.comboBox24.Name = "comboBox24";
            this.comboBox24.Size = new System.Drawing.Size(406, 24);
            this.comboBox24.TabIndex = 1;
            // 
            // groupBox66
            // 
            this.groupBox66.Controls.Add(this.maskedTextBox18);
            this.groupBox66.Location = new System.Drawing.Point(472, 197);
            this.groupBox66.Name = "groupBox66";
            this.groupBox66.Size = new System.Drawing.Size(238, 93);
            this.groupBox66.TabIndex = 8;
            this.groupBox66.TabStop = false;
            this.groupBox66.Text = "Bluetooth address";
            // 
            // maskedTextBox18
            // 
            this.maskedTextBox18.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox18.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox18.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox18.Name = "maskedTextBox18";
            this.maskedTextBox18.PromptChar = '#';
            this.maskedTextBox18.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox18.TabIndex = 2;
            // 
            // groupBox67
            // 
            this.groupBox67.Controls.Add(this.radioButton78);
            this.groupBox67.Controls.Add(this.radioButton79);
            this.groupBox67.Controls.Add(this.radioButton80);
            this.groupBox67.Controls.Add(this.radioButton81);
            this.groupBox67.Location = new System.Drawing.Point(19, 69);
            this.groupBox67.Name = "groupBox67";
            this.groupBox67.Size = new System.Drawing.Size(691, 118);
            this.groupBox67.TabIndex = 7;
            this.groupBox67.TabStop = false;
            this.groupBox67.Text = "Connection";
            // 
            // radioButton78
            // 
            this.radioButton78.AutoSize = true;
            this.radioButton78.Location = new System.Drawing.Point(30, 29);
            this.radioButton78.Name = "radioButton78";
            this.radioButton78.Size = new System.Drawing.Size(73, 17);
            this.radioButton78.TabIndex = 8;
            this.radioButton78.TabStop = true;
            this.radioButton78.Text = "Not in use";
            this.radioButton78.UseVisualStyleBackColor = true;
            // 
            // radioButton79
            // 
            this.radioButton79.AutoSize = true;
            this.radioButton79.Location = new System.Drawing.Point(243, 29);
            this.radioButton79.Name = "radioButton79";
            this.radioButton79.Size = new System.Drawing.Size(66, 17);
            this.radioButton79.TabIndex = 6;
            this.radioButton79.TabStop = true;
            this.radioButton79.Text = "Emulator";
            this.radioButton79.UseVisualStyleBackColor = true;
            // 
            // radioButton80
            // 
            this.radioButton80.AutoSize = true;
            this.radioButton80.Location = new System.Drawing.Point(30, 85);
            this.radioButton80.Name = "radioButton80";
            this.radioButton80.Size = new System.Drawing.Size(65, 17);
            this.radioButton80.TabIndex = 1;
            this.radioButton80.TabStop = true;
            this.radioButton80.Text = "Wireless";
            this.radioButton80.UseVisualStyleBackColor = true;
            // 
            // radioButton81
            // 
            this.radioButton81.AutoSize = true;
            this.radioButton81.Location = new System.Drawing.Point(30, 57);
            this.radioButton81.Name = "radioButton81";
            this.radioButton81.Size = new System.Drawing.Size(53, 17);
            this.radioButton81.TabIndex = 0;
            this.radioButton81.TabStop = true;
            this.radioButton81.Text = "Wired";
            this.radioButton81.UseVisualStyleBackColor = true;
            // 
            // tabPage19
            // 
            this.tabPage19.Controls.Add(this.label39);
            this.tabPage19.Controls.Add(this.groupBox68);
            this.tabPage19.Controls.Add(this.groupBox69);
            this.tabPage19.Controls.Add(this.groupBox70);
            this.tabPage19.Location = new System.Drawing.Point(4, 55);
            this.tabPage19.Name = "tabPage19";
            this.tabPage19.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage19.Size = new System.Drawing.Size(771, 343);
            this.tabPage19.TabIndex = 9;
            this.tabPage19.Text = "Smartcard";
            this.tabPage19.UseVisualStyleBackColor = true;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label39.ForeColor = System.Drawing.Color.Blue;
            this.label39.Location = new System.Drawing.Point(13, 21);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(175, 18);
            this.label39.TabIndex = 10;
            this.label39.Text = "Smartcard Interface";
            // 
            // groupBox68
            // 
            this.groupBox68.Controls.Add(this.comboBox25);
            this.groupBox68.Location = new System.Drawing.Point(19, 197);
            this.groupBox68.Name = "groupBox68";
            this.groupBox68.Size = new System.Drawing.Size(434, 93);
            this.groupBox68.TabIndex = 9;
            this.groupBox68.TabStop = false;
            this.groupBox68.Text = "Port";
            // 
            // comboBox25
            // 
            this.comboBox25.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox25.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox25.FormattingEnabled = true;
            this.comboBox25.Location = new System.Drawing.Point(16, 39);
            this.comboBox25.Name = "comboBox25";
            this.comboBox25.Size = new System.Drawing.Size(406, 24);
            this.comboBox25.TabIndex = 1;
            // 
            // groupBox69
            // 
            this.groupBox69.Controls.Add(this.maskedTextBox19);
            this.groupBox69.Location = new System.Drawing.Point(472, 197);
            this.groupBox69.Name = "groupBox69";
            this.groupBox69.Size = new System.Drawing.Size(238, 93);
            this.groupBox69.TabIndex = 8;
            this.groupBox69.TabStop = false;
            this.groupBox69.Text = "Bluetooth address";
            // 
            // maskedTextBox19
            // 
            this.maskedTextBox19.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox19.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox19.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox19.Name = "maskedTextBox19";
            this.maskedTextBox19.PromptChar = '#';
            this.maskedTextBox19.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox19.TabIndex = 2;
            // 
            // groupBox70
            // 
            this.groupBox70.Controls.Add(this.radioButton82);
            this.groupBox70.Controls.Add(this.radioButton83);
            this.groupBox70.Controls.Add(this.radioButton84);
            this.groupBox70.Location = new System.Drawing.Point(19, 69);
            this.groupBox70.Name = "groupBox70";
            this.groupBox70.Size = new System.Drawing.Size(691, 118);
            this.groupBox70.TabIndex = 7;
            this.groupBox70.TabStop = false;
            this.groupBox70.Text = "Connection";
            // 
            // radioButton82
            // 
            this.radioButton82.AutoSize = true;
            this.radioButton82.Location = new System.Drawing.Point(30, 57);
            this.radioButton82.Name = "radioButton82";
            this.radioButton82.Size = new System.Drawing.Size(173, 17);
            this.radioButton82.TabIndex = 9;
            this.radioButton82.TabStop = true;
            this.radioButton82.Text = "Legacy applications only (DDE)";
            this.radioButton82.UseVisualStyleBackColor = true;
            // 
            // radioButton83
            // 
            this.radioButton83.AutoSize = true;
            this.radioButton83.Location = new System.Drawing.Point(30, 29);
            this.radioButton83.Name = "radioButton83";
            this.radioButton83.Size = new System.Drawing.Size(73, 17);
            this.radioButton83.TabIndex = 8;
            this.radioButton83.TabStop = true;
            this.radioButton83.Text = "Not in use";
            this.radioButton83.UseVisualStyleBackColor = true;
            // 
            // radioButton84
            // 
            this.radioButton84.AutoSize = true;
            this.radioButton84.Location = new System.Drawing.Point(30, 85);
            this.radioButton84.Name = "radioButton84";
            this.radioButton84.Size = new System.Drawing.Size(53, 17);
            this.radioButton84.TabIndex = 0;
            this.radioButton84.TabStop = true;
            this.radioButton84.Text = "Wired";
            this.radioButton84.UseVisualStyleBackColor = true;
            // 
            // tabPage20
            // 
            this.tabPage20.Controls.Add(this.label40);
            this.tabPage20.Controls.Add(this.groupBox71);
            this.tabPage20.Controls.Add(this.groupBox72);
            this.tabPage20.Controls.Add(this.groupBox73);
            this.tabPage20.Location = new System.Drawing.Point(4, 55);
            this.tabPage20.Name = "tabPage20";
            this.tabPage20.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage20.Size = new System.Drawing.Size(771, 343);
            this.tabPage20.TabIndex = 10;
            this.tabPage20.Text = "29x";
            this.tabPage20.UseVisualStyleBackColor = true;
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label40.ForeColor = System.Drawing.Color.Blue;
            this.label40.Location = new System.Drawing.Point(15, 21);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(247, 18);
            this.label40.TabIndex = 12;
            this.label40.Text = "290/297 Emissions Analyser";
            // 
            // groupBox71
            // 
            this.groupBox71.Controls.Add(this.comboBox26);
            this.groupBox71.Location = new System.Drawing.Point(19, 197);
            this.groupBox71.Name = "groupBox71";
            this.groupBox71.Size = new System.Drawing.Size(434, 93);
            this.groupBox71.TabIndex = 11;
            this.groupBox71.TabStop = false;
            this.groupBox71.Text = "Port";
            // 
            // comboBox26
            // 
            this.comboBox26.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox26.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox26.FormattingEnabled = true;
            this.comboBox26.Location = new System.Drawing.Point(16, 39);
            this.comboBox26.Name = "comboBox26";
            this.comboBox26.Size = new System.Drawing.Size(406, 24);
            this.comboBox26.TabIndex = 1;
            // 
            // groupBox72
            // 
            this.groupBox72.Controls.Add(this.maskedTextBox20);
            this.groupBox72.Location = new System.Drawing.Point(472, 197);
            this.groupBox72.Name = "groupBox72";
            this.groupBox72.Size = new System.Drawing.Size(238, 93);
            this.groupBox72.TabIndex = 10;
            this.groupBox72.TabStop = false;
            this.groupBox72.Text = "Bluetooth address";
            // 
            // maskedTextBox20
            // 
            this.maskedTextBox20.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox20.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.maskedTextBox20.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox20.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox20.Name = "maskedTextBox20";
            this.maskedTextBox20.PromptChar = '#';
            this.maskedTextBox20.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox20.TabIndex = 2;
            // 
            // groupBox73
            // 
            this.groupBox73.Controls.Add(this.radioButton85);
            this.groupBox73.Controls.Add(this.radioButton86);
            this.groupBox73.Controls.Add(this.radioButton87);
            this.groupBox73.Location = new System.Drawing.Point(19, 69);
            this.groupBox73.Name = "groupBox73";
            this.groupBox73.Size = new System.Drawing.Size(691, 118);
            this.groupBox73.TabIndex = 8;
            this.groupBox73.TabStop = false;
            this.groupBox73.Text = "Connection";
            // 
            // radioButton85
            // 
            this.radioButton85.AutoSize = true;
            this.radioButton85.Location = new System.Drawing.Point(30, 57);
            this.radioButton85.Name = "radioButton85";
            this.radioButton85.Size = new System.Drawing.Size(173, 17);
            this.radioButton85.TabIndex = 10;
            this.radioButton85.TabStop = true;
            this.radioButton85.Text = "Legacy applications only (DDE)";
            this.radioButton85.UseVisualStyleBackColor = true;
            // 
            // radioButton86
            // 
            this.radioButton86.AutoSize = true;
            this.radioButton86.Location = new System.Drawing.Point(30, 29);
            this.radioButton86.Name = "radioButton86";
            this.radioButton86.Size = new System.Drawing.Size(73, 17);
            this.radioButton86.TabIndex = 9;
            this.radioButton86.TabStop = true;
            this.radioButton86.Text = "Not in use";
            this.radioButton86.UseVisualStyleBackColor = true;
            // 
            // radioButton87
            // 
            this.radioButton87.AutoSize = true;
            this.radioButton87.Location = new System.Drawing.Point(30, 85);
            this.radioButton87.Name = "radioButton87";
            this.radioButton87.Size = new System.Drawing.Size(53, 17);
            this.radioButton87.TabIndex = 0;
            this.radioButton87.TabStop = true;
            this.radioButton87.Text = "Wired";
            this.radioButton87.UseVisualStyleBackColor = true;
            // 
            // tabPage21
            // 
            this.tabPage21.Controls.Add(this.groupBox74);
            this.tabPage21.Location = new System.Drawing.Point(4, 55);
            this.tabPage21.Name = "tabPage21";
            this.tabPage21.Size = new System.Drawing.Size(771, 343);
            this.tabPage21.TabIndex = 12;
            this.tabPage21.Text = "Language";
            this.tabPage21.UseVisualStyleBackColor = true;
            // 
            // groupBox74
            // 
            this.groupBox74.Controls.Add(this.comboBox27);
            this.groupBox74.Location = new System.Drawing.Point(53, 123);
            this.groupBox74.Name = "groupBox74";
            this.groupBox74.Size = new System.Drawing.Size(622, 103);
            this.groupBox74.TabIndex = 0;
            this.groupBox74.TabStop = false;
            this.groupBox74.Text = "Language";
            // 
            // comboBox27
            // 
            this.comboBox27.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox27.FormattingEnabled = true;
            this.comboBox27.Location = new System.Drawing.Point(166, 38);
            this.comboBox27.Name = "comboBox27";
            this.comboBox27.Size = new System.Drawing.Size(291, 21);
            this.comboBox27.TabIndex = 0;
            // 
            // tabPage22
            // 
            this.tabPage22.Controls.Add(this.label41);
            this.tabPage22.Controls.Add(this.groupBox75);
            this.tabPage22.Controls.Add(this.groupBox76);
            this.tabPage22.Controls.Add(this.groupBox77);
            this.tabPage22.Location = new System.Drawing.Point(4, 55);
            this.tabPage22.Name = "tabPage22";
            this.tabPage22.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage22.Size = new System.Drawing.Size(771, 343);
            this.tabPage22.TabIndex = 14;
            this.tabPage22.Text = "EOBD1/2";
            this.tabPage22.UseVisualStyleBackColor = true;
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label41.ForeColor = System.Drawing.Color.Blue;
            this.label41.Location = new System.Drawing.Point(13, 21);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(208, 18);
            this.label41.TabIndex = 11;
            this.label41.Text = "EOBD1/2 OBD Interface";
            // 
            // groupBox75
            // 
            this.groupBox75.Controls.Add(this.comboBox28);
            this.groupBox75.Location = new System.Drawing.Point(19, 197);
            this.groupBox75.Name = "groupBox75";
            this.groupBox75.Size = new System.Drawing.Size(434, 93);
            this.groupBox75.TabIndex = 10;
            this.groupBox75.TabStop = false;
            this.groupBox75.Text = "Port";
            // 
            // comboBox28
            // 
            this.comboBox28.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox28.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox28.FormattingEnabled = true;
            this.comboBox28.Location = new System.Drawing.Point(16, 39);
            this.comboBox28.Name = "comboBox28";
            this.comboBox28.Size = new System.Drawing.Size(406, 24);
            this.comboBox28.TabIndex = 1;
            // 
            // groupBox76
            // 
            this.groupBox76.Controls.Add(this.maskedTextBox21);
            this.groupBox76.Location = new System.Drawing.Point(472, 197);
            this.groupBox76.Name = "groupBox76";
            this.groupBox76.Size = new System.Drawing.Size(238, 93);
            this.groupBox76.TabIndex = 9;
            this.groupBox76.TabStop = false;
            this.groupBox76.Text = "Bluetooth address";
            // 
            // maskedTextBox21
            // 
            this.maskedTextBox21.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox21.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox21.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox21.Name = "maskedTextBox21";
            this.maskedTextBox21.PromptChar = '#';
            this.maskedTextBox21.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox21.TabIndex = 2;
            // 
            // groupBox77
            // 
            this.groupBox77.Controls.Add(this.radioButton88);
            this.groupBox77.Controls.Add(this.radioButton89);
            this.groupBox77.Controls.Add(this.radioButton90);
            this.groupBox77.Controls.Add(this.radioButton91);
            this.groupBox77.Location = new System.Drawing.Point(19, 69);
            this.groupBox77.Name = "groupBox77";
            this.groupBox77.Size = new System.Drawing.Size(691, 118);
            this.groupBox77.TabIndex = 7;
            this.groupBox77.TabStop = false;
            this.groupBox77.Text = "Connection";
            // 
            // radioButton88
            // 
            this.radioButton88.AutoSize = true;
            this.radioButton88.Location = new System.Drawing.Point(30, 29);
            this.radioButton88.Name = "radioButton88";
            this.radioButton88.Size = new System.Drawing.Size(73, 17);
            this.radioButton88.TabIndex = 8;
            this.radioButton88.TabStop = true;
            this.radioButton88.Text = "Not in use";
            this.radioButton88.UseVisualStyleBackColor = true;
            // 
            // radioButton89
            // 
            this.radioButton89.AutoSize = true;
            this.radioButton89.Location = new System.Drawing.Point(243, 29);
            this.radioButton89.Name = "radioButton89";
            this.radioButton89.Size = new System.Drawing.Size(66, 17);
            this.radioButton89.TabIndex = 6;
            this.radioButton89.TabStop = true;
            this.radioButton89.Text = "Emulator";
            this.radioButton89.UseVisualStyleBackColor = true;
            // 
            // radioButton90
            // 
            this.radioButton90.AutoSize = true;
            this.radioButton90.Location = new System.Drawing.Point(30, 85);
            this.radioButton90.Name = "radioButton90";
            this.radioButton90.Size = new System.Drawing.Size(65, 17);
            this.radioButton90.TabIndex = 1;
            this.radioButton90.TabStop = true;
            this.radioButton90.Text = "Wireless";
            this.radioButton90.UseVisualStyleBackColor = true;
            // 
            // radioButton91
            // 
            this.radioButton91.AutoSize = true;
            this.radioButton91.Location = new System.Drawing.Point(30, 57);
            this.radioButton91.Name = "radioButton91";
            this.radioButton91.Size = new System.Drawing.Size(53, 17);
            this.radioButton91.TabIndex = 0;
            this.radioButton91.TabStop = true;
            this.radioButton91.Text = "Wired";
            this.radioButton91.UseVisualStyleBackColor = true;
            // 
            // tabPage23
            // 
            this.tabPage23.Controls.Add(this.groupBox78);
            this.tabPage23.Controls.Add(this.groupBox79);
            this.tabPage23.Controls.Add(this.groupBox80);
            this.tabPage23.Controls.Add(this.label42);
            this.tabPage23.Location = new System.Drawing.Point(4, 55);
            this.tabPage23.Name = "tabPage23";
            this.tabPage23.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage23.Size = new System.Drawing.Size(771, 343);
            this.tabPage23.TabIndex = 15;
            this.tabPage23.Text = "DMM1/2";
            this.tabPage23.UseVisualStyleBackColor = true;
            // 
            // groupBox78
            // 
            this.groupBox78.Controls.Add(this.maskedTextBox22);
            this.groupBox78.Location = new System.Drawing.Point(470, 197);
            this.groupBox78.Name = "groupBox78";
            this.groupBox78.Size = new System.Drawing.Size(238, 93);
            this.groupBox78.TabIndex = 15;
            this.groupBox78.TabStop = false;
            this.groupBox78.Text = "Bluetooth address";
            // 
            // maskedTextBox22
            // 
            this.maskedTextBox22.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.maskedTextBox22.Location = new System.Drawing.Point(19, 40);
            this.maskedTextBox22.Mask = "aa\\:aa\\:aa\\:aa\\:aa\\:aa";
            this.maskedTextBox22.Name = "maskedTextBox22";
            this.maskedTextBox22.PromptChar = '#';
            this.maskedTextBox22.Size = new System.Drawing.Size(186, 23);
            this.maskedTextBox22.TabIndex = 2;
            // 
            // groupBox79
            // 
            this.groupBox79.Controls.Add(this.comboBox29);
            this.groupBox79.Location = new System.Drawing.Point(17, 197);
            this.groupBox79.Name = "groupBox79";
            this.groupBox79.Size = new System.Drawing.Size(434, 93);
            this.groupBox79.TabIndex = 14;
            this.groupBox79.TabStop = false;
            this.groupBox79.Text = "Port";
            // 
            // comboBox29
            // 
            this.comboBox29.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox29.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.comboBox29.FormattingEnabled = true;
            this.comboBox29.Location = new System.Drawing.Point(22, 40);
            this.comboBox29.Name = "comboBox29";
            this.comboBox29.Size = new System.Drawing.Size(406, 24);
            this.comboBox29.TabIndex = 1;
            // 
            // groupBox80
            // 
            this.groupBox80.Controls.Add(this.radioButton92);
            this.groupBox80.Controls.Add(this.radioButton93);
            this.groupBox80.Controls.Add(this.radioButton94);
            this.groupBox80.Controls.Add(this.radioButton95);
            this.groupBox80.Location = new System.Drawing.Point(18, 69);
            this.groupBox80.Name = "groupBox80";
            this.groupBox80.Size = new System.Drawing.Size(691, 118);
            this.groupBox80.TabIndex = 13;
            this.groupBox80.TabStop = false;
            this.groupBox80.Text = "Connection";
            // 
            // radioButton92
            // 
            this.radioButton92.AutoSize = true;
            this.radioButton92.Location = new System.Drawing.Point(30, 29);
            this.radioButton92.Name = "radioButton92";
            this.radioButton92.Size = new System.Drawing.Size(73, 17);
            this.radioButton92.TabIndex = 8;
            this.radioButton92.TabStop = true;
            this.radioButton92.Text = "Not in use";
            this.radioButton92.UseVisualStyleBackColor = true;
            // 
            // radioButton93
            // 
            this.radioButton93.AutoSize = true;
            this.radioButton93.Location = new System.Drawing.Point(244, 22);
            this.radioButton93.Name = "radioButton93";
            this.radioButton93.Size = new System.Drawing.Size(66, 17);
            this.radioButton93.TabIndex = 6;
            this.radioButton93.TabStop = true;
            this.radioButton93.Text = "Emulator";
            this.radioButton93.UseVisualStyleBackColor = true;
            // 
            // radioButton94
            // 
            this.radioButton94.AutoSize = true;
            this.radioButton94.Location = new System.Drawing.Point(30, 85);
            this.radioButton94.Name = "radioButton94";
            this.radioButton94.Size = new System.Drawing.Size(65, 17);
            this.radioButton94.TabIndex = 1;
            this.radioButton94.TabStop = true;
            this.radioButton94.Text = "Wireless";
            this.radioButton94.UseVisualStyleBackColor = true;
            // 
            // radioButton95
            // 
            this.radioButton95.AutoSize = true;
            this.radioButton95.Location = new System.Drawing.Point(30, 57);
            this.radioButton95.Name = "radioButton95";
            this.radioButton95.Size = new System.Drawing.Size(53, 17);
            this.radioButton95.TabIndex = 0;
            this.radioButton95.TabStop = true;
            this.radioButton95.Text = "Wired";
            this.radioButton95.UseVisualStyleBackColor = true;
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label42.ForeColor = System.Drawing.Color.Blue;
            this.label42.Location = new System.Drawing.Point(15, 21);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(166, 18);
            this.label42.TabIndex = 12;
            this.label42.Text = "DMM1/2  Interface";
            // 
            // ixlarenOpenFileDialog1
            // 
            this.ixlarenOpenFileDialog1.Filter = "IXLAREN Properties File|*.properties|All Files|*.*";
            this.ixlarenOpenFileDialog1.Title = "Open IXLAREN Properties File";
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.Description = "Open IXLAREN File folder";
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // lblSaving
            // 
            this.lblSaving.AutoSize = true;
            this.lblSaving.Font = new System.Drawing.Font("Verdana", 13F , System.Drawing.FontStyle.Bold , System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSaving.Location = new System.Drawing.Point(265, 54);
            this.lblSaving.Name = "lblSaving";
            this.lblSaving.Size = new System.Drawing.Size(229, 22);
            this.lblSaving.TabIndex = 14;
            this.lblSaving.Text = "Saving, please wait...";
            this.lblSaving.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblSaving.Visible = false;
            // 
            // ConfigUtilityMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 545);
            this.Controls.Add(this.lblSaving);
            this.Controls.Add(this.PlatformConfiguratorLabel);
            this.Controls.Add(this.VersionString);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.MainformExit);
            this.Controls.Add(this.MainformSave);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ConfigUtilityMainForm";
            this.Text = "Configuration Utility";
            this.Load += new System.EventHandler(this.ConfigUtilityMainForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.Gas297Tab.ResumeLayout(false);
            this.Gas297Tab.PerformLayout();
            this.Gas297PortGroup.ResumeLayout(false);
            this.Gas297BluetoothGroup.ResumeLayout(false);
            this.Gas297BluetoothGroup.PerformLayout();
            this.Gas297ConnectionGroup.ResumeLayout(false);
            this.Gas297ConnectionGroup.PerformLayout();
            this.SmartcardTab.ResumeLayout(false);
            this.SmartcardTab.PerformLayout();
            this.SmartcardPortGroup.ResumeLayout(false);
            this.SmartcardBluetoothGroup.ResumeLayout(false);
            this.SmartcardBluetoothGroup.PerformLayout();
            this.SmartcardConnectionGroup.ResumeLayout(false);
            this.SmartcardConnectionGroup.PerformLayout();
            this.Dx211_13Tab.ResumeLayout(false);
            this.Dx211_13Tab.PerformLayout();
            this.Dx211_13PortGroup.ResumeLayout(false);
            this.Dx211_13BluetoothGroup.ResumeLayout(false);
            this.Dx211_13BluetoothGroup.PerformLayout();
            this.Dx211_13ConnectionGroup.ResumeLayout(false);
            this.Dx211_13ConnectionGroup.PerformLayout();
            this.Dx260Tab.ResumeLayout(false);
            this.Dx260Tab.PerformLayout();
            this.Dx260PortGroup.ResumeLayout(false);
            this.Dx260BluetoothGroup.ResumeLayout(false);
            this.Dx260BluetoothGroup.PerformLayout();
            this.Dx260ConnectionGroup.ResumeLayout(false);
            this.Dx260ConnectionGroup.PerformLayout();
            this.Dx211_11Tab.ResumeLayout(false);
            this.Dx211_11Tab.PerformLayout();
            this.Dx211_11PortGroup.ResumeLayout(false);
            this.Dx211_11BluetoothGroup.ResumeLayout(false);
            this.Dx211_11BluetoothGroup.PerformLayout();
            this.Dx211_11ConnectionGroup.ResumeLayout(false);
            this.Dx211_11ConnectionGroup.PerformLayout();
            this.D680Tab.ResumeLayout(false);
            this.D680Tab.PerformLayout();
            this.D680PortGroup.ResumeLayout(false);
            this.D680BluetoothGroup.ResumeLayout(false);
            this.D680BluetoothGroup.PerformLayout();
            this.D680ConnectionGroup.ResumeLayout(false);
            this.D680ConnectionGroup.PerformLayout();
            this.Cdss1Tab.ResumeLayout(false);
            this.Cdss1Tab.PerformLayout();
            this.Cdss1BluetoothGroup.ResumeLayout(false);
            this.Cdss1BluetoothGroup.PerformLayout();
            this.Cdss1ConnectionGroup.ResumeLayout(false);
            this.Cdss1ConnectionGroup.PerformLayout();
            this.Cdss1PortGroup.ResumeLayout(false);
            this.Cdss6Tab.ResumeLayout(false);
            this.Cdss6Tab.PerformLayout();
            this.Cdss6PortGroup.ResumeLayout(false);
            this.Cdss6BluetoothGroup.ResumeLayout(false);
            this.Cdss6BluetoothGroup.PerformLayout();
            this.Cdss6ConnectionGroup.ResumeLayout(false);
            this.Cdss6ConnectionGroup.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.Cdss4Tab.ResumeLayout(false);
            this.Cdss4Tab.PerformLayout();
            this.Cdss4BluetoothGroup.ResumeLayout(false);
            this.Cdss4BluetoothGroup.PerformLayout();
            this.Cdss4PortGroup.ResumeLayout(false);
            this.CDSS4ConnectionGroup.ResumeLayout(false);
            this.CDSS4ConnectionGroup.PerformLayout();
            this.IxlarenTab.ResumeLayout(false);
            this.IxlarenTab.PerformLayout();
            this.grpIXLARENStatus.ResumeLayout(false);
            this.IXLARENConfigureGroup.ResumeLayout(false);
            this.IxlarenConnectionGroup.ResumeLayout(false);
            this.IxlarenConnectionGroup.PerformLayout();
            this.Cdss10Tab.ResumeLayout(false);
            this.Cdss10Tab.PerformLayout();
            this.Cdss10BluetoothGroupBox.ResumeLayout(false);
            this.Cdss10BluetoothGroupBox.PerformLayout();
            this.Cdss10PortGroup.ResumeLayout(false);
            this.Cdss10ConnectionGroup.ResumeLayout(false);
            this.Cdss10ConnectionGroup.PerformLayout();
            this.languageTab.ResumeLayout(false);
            this.LanguageSelectionGroup.ResumeLayout(false);
            this.EOBDTab.ResumeLayout(false);
            this.EOBDTab.PerformLayout();
            this.EOBDBluetoothGroup.ResumeLayout(false);
            this.EOBDConnectionGroup.ResumeLayout(false);
            this.pnlPassThruWithManualModeControls.ResumeLayout(false);
            this.pnlPassThruWithManualModeControls.PerformLayout();
            this.pnlPassThruWithConfigApp.ResumeLayout(false);
            this.pnlPassThruWithConfigApp.PerformLayout();
            this.EOBDPassThruGroup.ResumeLayout(false);
            this.EOBDPassthruInformationGroup.ResumeLayout(false);
            this.EOBDPassthruInformationGroup.PerformLayout();
            this.CbtTab.ResumeLayout(false);
            this.CbtTab.PerformLayout();
            this.CbtBluetoothGroup.ResumeLayout(false);
            this.CbtBluetoothGroup.PerformLayout();
            this.CbtConnectionGroup.ResumeLayout(false);
            this.CbtConnectionGroup.PerformLayout();
            this.CbtPortGroup.ResumeLayout(false);
            this.PUCLinkTab.ResumeLayout(false);
            this.PUCLinkTab.PerformLayout();
            this.PUCLinkConnectionGroup.ResumeLayout(false);
            this.PUCLinkConnectionGroup.PerformLayout();
            this.CbtRemoteTab.ResumeLayout(false);
            this.CbtRemoteTab.PerformLayout();
            this.CbtRemoteHandsetGroup.ResumeLayout(false);
            this.CbtRemoteHandsetGroup.PerformLayout();
            this.CbtRemoteBluetoothGroup.ResumeLayout(false);
            this.CbtRemoteBluetoothGroup.PerformLayout();
            this.CbtRemoteConnectionGroup.ResumeLayout(false);
            this.CbtRemoteConnectionGroup.PerformLayout();
            this.CbtRemotePortGroup.ResumeLayout(false);
            this.HlaTab.ResumeLayout(false);
            this.HlaTab.PerformLayout();
            this.HlaPortGroup.ResumeLayout(false);
            this.HlaConnectionGroup.ResumeLayout(false);
            this.HlaConnectionGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox14.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox18.ResumeLayout(false);
            this.groupBox19.ResumeLayout(false);
            this.groupBox19.PerformLayout();
            this.groupBox20.ResumeLayout(false);
            this.groupBox20.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox21.ResumeLayout(false);
            this.groupBox21.PerformLayout();
            this.groupBox22.ResumeLayout(false);
            this.groupBox23.ResumeLayout(false);
            this.groupBox23.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.groupBox24.ResumeLayout(false);
            this.groupBox24.PerformLayout();
            this.groupBox25.ResumeLayout(false);
            this.groupBox25.PerformLayout();
            this.groupBox26.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.groupBox27.ResumeLayout(false);
            this.groupBox28.ResumeLayout(false);
            this.groupBox28.PerformLayout();
            this.groupBox29.ResumeLayout(false);
            this.groupBox29.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.groupBox30.ResumeLayout(false);
            this.groupBox31.ResumeLayout(false);
            this.groupBox31.PerformLayout();
            this.groupBox32.ResumeLayout(false);
            this.groupBox32.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.groupBox33.ResumeLayout(false);
            this.groupBox34.ResumeLayout(false);
            this.groupBox34.PerformLayout();
            this.groupBox35.ResumeLayout(false);
            this.groupBox35.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.tabPage7.PerformLayout();
            this.groupBox36.ResumeLayout(false);
            this.groupBox37.ResumeLayout(false);
            this.groupBox37.PerformLayout();
            this.groupBox38.ResumeLayout(false);
            this.groupBox38.PerformLayout();
            this.tabPage8.ResumeLayout(false);
            this.tabPage8.PerformLayout();
            this.groupBox39.ResumeLayout(false);
            this.groupBox40.ResumeLayout(false);
            this.groupBox40.PerformLayout();
            this.groupBox41.ResumeLayout(false);
            this.groupBox41.PerformLayout();
            this.tabPage9.ResumeLayout(false);
            this.tabPage9.PerformLayout();
            this.groupBox42.ResumeLayout(false);
            this.groupBox43.ResumeLayout(false);
            this.groupBox43.PerformLayout();
            this.groupBox44.ResumeLayout(false);
            this.groupBox44.PerformLayout();
            this.tabPage10.ResumeLayout(false);
            this.groupBox45.ResumeLayout(false);
            this.tabPage11.ResumeLayout(false);
            this.tabPage11.PerformLayout();
            this.groupBox46.ResumeLayout(false);
            this.groupBox47.ResumeLayout(false);
            this.groupBox47.PerformLayout();
            this.groupBox48.ResumeLayout(false);
            this.groupBox48.PerformLayout();
            this.tabPage12.ResumeLayout(false);
            this.tabPage12.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox49.ResumeLayout(false);
            this.groupBox49.PerformLayout();
            this.tabPage13.ResumeLayout(false);
            this.tabPage13.PerformLayout();
            this.groupBox50.ResumeLayout(false);
            this.groupBox50.PerformLayout();
            this.groupBox51.ResumeLayout(false);
            this.groupBox52.ResumeLayout(false);
            this.groupBox52.PerformLayout();
            this.tabPage14.ResumeLayout(false);
            this.tabPage14.PerformLayout();
            this.groupBox53.ResumeLayout(false);
            this.groupBox53.PerformLayout();
            this.groupBox54.ResumeLayout(false);
            this.groupBox54.PerformLayout();
            this.groupBox55.ResumeLayout(false);
            this.tabPage15.ResumeLayout(false);
            this.tabPage15.PerformLayout();
            this.groupBox56.ResumeLayout(false);
            this.groupBox57.ResumeLayout(false);
            this.groupBox57.PerformLayout();
            this.groupBox58.ResumeLayout(false);
            this.groupBox58.PerformLayout();
            this.tabPage16.ResumeLayout(false);
            this.tabPage16.PerformLayout();
            this.groupBox59.ResumeLayout(false);
            this.groupBox60.ResumeLayout(false);
            this.groupBox60.PerformLayout();
            this.groupBox61.ResumeLayout(false);
            this.groupBox61.PerformLayout();
            this.tabPage17.ResumeLayout(false);
            this.tabPage17.PerformLayout();
            this.groupBox62.ResumeLayout(false);
            this.groupBox63.ResumeLayout(false);
            this.groupBox63.PerformLayout();
            this.groupBox64.ResumeLayout(false);
            this.groupBox64.PerformLayout();
            this.tabPage18.ResumeLayout(false);
            this.tabPage18.PerformLayout();
            this.groupBox65.ResumeLayout(false);
            this.groupBox66.ResumeLayout(false);
            this.groupBox66.PerformLayout();
            this.groupBox67.ResumeLayout(false);
            this.groupBox67.PerformLayout();
            this.tabPage19.ResumeLayout(false);
            this.tabPage19.PerformLayout();
            this.groupBox68.ResumeLayout(false);
            this.groupBox69.ResumeLayout(false);
            this.groupBox69.PerformLayout();
            this.groupBox70.ResumeLayout(false);
            this.groupBox70.PerformLayout();
            this.tabPage20.ResumeLayout(false);
            this.tabPage20.PerformLayout();
            this.groupBox71.ResumeLayout(false);
            this.groupBox72.ResumeLayout(false);
            this.groupBox72.PerformLayout();
            this.groupBox73.ResumeLayout(false);
            this.groupBox73.PerformLayout();
            this.tabPage21.ResumeLayout(false);
            this.groupBox74.ResumeLayout(false);
            this.tabPage22.ResumeLayout(false);
            this.tabPage22.PerformLayout();
            this.groupBox75.ResumeLayout(false);
            this.groupBox76.ResumeLayout(false);
            this.groupBox76.PerformLayout();
            this.groupBox77.ResumeLayout(false);
            this.groupBox77.PerformLayout();
            this.tabPage23.ResumeLayout(false);
            this.tabPage23.PerformLayout();
            this.groupBox78.ResumeLayout(false);
            this.groupBox78.PerformLayout();
            this.groupBox79.ResumeLayout(false);
            this.groupBox80.ResumeLayout(false);
            this.groupBox80.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
