namespace Brinetra.ThreeG.CommonControls.SMTPMail
{
    partial class SMTPMailForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMTPMailForm));
            this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.panelMain = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableToolbar = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnSend = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.tableInfoArea = new System.Windows.Forms.TableLayoutPanel();
            this.lblName = new System.Windows.Forms.Label();
            this.lblAddress1 = new System.Windows.Forms.Label();
            this.lblAddress2 = new System.Windows.Forms.Label();
            this.lblPhoneNo = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtDealerName = new System.Windows.Forms.TextBox();
            this.txtAddress1 = new System.Windows.Forms.TextBox();
            this.txtAddress2 = new System.Windows.Forms.TextBox();
            this.txtPhoneNo = new System.Windows.Forms.TextBox();
            this.lblDealerName = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblArrow2 = new System.Windows.Forms.Label();
            this.imgListArrows = new System.Windows.Forms.ImageList(this.components);
            this.lblArrow1 = new System.Windows.Forms.Label();
            this.lblBoxInitialised = new System.Windows.Forms.Label();
            this.imgListStatus = new System.Windows.Forms.ImageList(this.components);
            this.lblBoxMailSent = new System.Windows.Forms.Label();
            this.lblBoxConfigured = new System.Windows.Forms.Label();
            this.pnlMailSentImg = new System.Windows.Forms.Panel();
            this.lblEmailSentStatus = new System.Windows.Forms.Label();
            this.pnlConfiguredImg = new System.Windows.Forms.Panel();
            this.pnlStatusInitialisedImg = new System.Windows.Forms.Panel();
            this.lblStatusInitialisedTxt = new System.Windows.Forms.Label();
            this.lblStatusConfigured = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.panelHeaderImage = new System.Windows.Forms.Panel();
            this.lblConfiguredStatus = new System.Windows.Forms.Label();
            this.txtBoxError = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.panelMain)).BeginInit();
            this.panelMain.SuspendLayout();
            this.tableLayoutMain.SuspendLayout();
            this.tableToolbar.SuspendLayout();
            this.tableInfoArea.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBoxError)).BeginInit();
            this.SuspendLayout();
            // 
            // kryptonManager
            // 
            this.kryptonManager.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.ProfessionalSystem;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tableLayoutMain);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 70);
            this.panelMain.Name = "panelMain";
            this.panelMain.Padding = new System.Windows.Forms.Padding(10, 11, 10, 11);
            this.panelMain.Size = new System.Drawing.Size(690, 450);
            this.panelMain.TabIndex = 0;
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutMain.ColumnCount = 1;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.Controls.Add(this.tableToolbar, 0, 1);
            this.tableLayoutMain.Controls.Add(this.tableInfoArea, 0, 0);
            this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutMain.Location = new System.Drawing.Point(10, 11);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 2;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutMain.Size = new System.Drawing.Size(670, 428);
            this.tableLayoutMain.TabIndex = 0;
            // 
            // tableToolbar
            // 
            this.tableToolbar.BackColor = System.Drawing.Color.Transparent;
            this.tableToolbar.ColumnCount = 6;
            this.tableToolbar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableToolbar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableToolbar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableToolbar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableToolbar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableToolbar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableToolbar.Controls.Add(this.btnCancel, 5, 0);
            this.tableToolbar.Controls.Add(this.btnSend, 3, 0);
            this.tableToolbar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableToolbar.Location = new System.Drawing.Point(0, 393);
            this.tableToolbar.Margin = new System.Windows.Forms.Padding(0);
            this.tableToolbar.Name = "tableToolbar";
            this.tableToolbar.RowCount = 1;
            this.tableToolbar.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableToolbar.Size = new System.Drawing.Size(670, 35);
            this.tableToolbar.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Location = new System.Drawing.Point(610, 0);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 35);
            this.btnCancel.StateCommon.Back.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.TileFlipXY;
            this.btnCancel.StateDisabled.Back.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.StateDisabled.Back.Image")));
            this.btnCancel.StateNormal.Back.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.StateNormal.Back.Image")));
            this.btnCancel.StatePressed.Back.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.StatePressed.Back.Image")));
            this.btnCancel.StateTracking.Back.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.StateTracking.Back.Image")));
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Values.Text = "";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSend
            // 
            this.btnSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSend.Location = new System.Drawing.Point(540, 0);
            this.btnSend.Margin = new System.Windows.Forms.Padding(0);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(60, 35);
            this.btnSend.StateCommon.Back.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.TileFlipXY;
            this.btnSend.StateDisabled.Back.Image = ((System.Drawing.Image)(resources.GetObject("btnSend.StateDisabled.Back.Image")));
            this.btnSend.StateNormal.Back.Image = ((System.Drawing.Image)(resources.GetObject("btnSend.StateNormal.Back.Image")));
            this.btnSend.StatePressed.Back.Image = ((System.Drawing.Image)(resources.GetObject("btnSend.StatePressed.Back.Image")));
            this.btnSend.StateTracking.Back.Image = ((System.Drawing.Image)(resources.GetObject("btnSend.StateTracking.Back.Image")));
            this.btnSend.TabIndex = 1;
            this.btnSend.Values.Text = "";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // tableInfoArea
            // 
            this.tableInfoArea.BackColor = System.Drawing.Color.White;
            this.tableInfoArea.ColumnCount = 2;
            this.tableInfoArea.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableInfoArea.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableInfoArea.Controls.Add(this.lblName, 0, 0);
            this.tableInfoArea.Controls.Add(this.lblAddress1, 0, 2);
            this.tableInfoArea.Controls.Add(this.lblAddress2, 0, 3);
            this.tableInfoArea.Controls.Add(this.lblPhoneNo, 0, 4);
            this.tableInfoArea.Controls.Add(this.txtName, 1, 0);
            this.tableInfoArea.Controls.Add(this.txtDealerName, 1, 1);
            this.tableInfoArea.Controls.Add(this.txtAddress1, 1, 2);
            this.tableInfoArea.Controls.Add(this.txtAddress2, 1, 3);
            this.tableInfoArea.Controls.Add(this.txtPhoneNo, 1, 4);
            this.tableInfoArea.Controls.Add(this.lblDealerName, 0, 1);
            this.tableInfoArea.Controls.Add(this.tableLayoutPanel2, 0, 5);
            this.tableInfoArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableInfoArea.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableInfoArea.Location = new System.Drawing.Point(3, 3);
            this.tableInfoArea.Name = "tableInfoArea";
            this.tableInfoArea.Padding = new System.Windows.Forms.Padding(3);
            this.tableInfoArea.RowCount = 6;
            this.tableInfoArea.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableInfoArea.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableInfoArea.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableInfoArea.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableInfoArea.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableInfoArea.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableInfoArea.Size = new System.Drawing.Size(664, 387);
            this.tableInfoArea.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.Location = new System.Drawing.Point(139, 14);
            this.lblName.Margin = new System.Windows.Forms.Padding(5);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(59, 18);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "#Name";
            // 
            // lblAddress1
            // 
            this.lblAddress1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblAddress1.AutoSize = true;
            this.lblAddress1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress1.Location = new System.Drawing.Point(109, 94);
            this.lblAddress1.Margin = new System.Windows.Forms.Padding(5);
            this.lblAddress1.Name = "lblAddress1";
            this.lblAddress1.Size = new System.Drawing.Size(89, 18);
            this.lblAddress1.TabIndex = 2;
            this.lblAddress1.Text = "#Address 1";
            // 
            // lblAddress2
            // 
            this.lblAddress2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblAddress2.AutoSize = true;
            this.lblAddress2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress2.Location = new System.Drawing.Point(109, 134);
            this.lblAddress2.Margin = new System.Windows.Forms.Padding(5);
            this.lblAddress2.Name = "lblAddress2";
            this.lblAddress2.Size = new System.Drawing.Size(89, 18);
            this.lblAddress2.TabIndex = 3;
            this.lblAddress2.Text = "#Address 2";
            // 
            // lblPhoneNo
            // 
            this.lblPhoneNo.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblPhoneNo.AutoSize = true;
            this.lblPhoneNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhoneNo.Location = new System.Drawing.Point(108, 174);
            this.lblPhoneNo.Margin = new System.Windows.Forms.Padding(5);
            this.lblPhoneNo.Name = "lblPhoneNo";
            this.lblPhoneNo.Size = new System.Drawing.Size(90, 18);
            this.lblPhoneNo.TabIndex = 4;
            this.lblPhoneNo.Text = "#Phone No.";
            // 
            // txtName
            // 
            this.txtName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtName.Location = new System.Drawing.Point(208, 8);
            this.txtName.Margin = new System.Windows.Forms.Padding(5, 5, 25, 5);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(428, 26);
            this.txtName.TabIndex = 5;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // txtDealerName
            // 
            this.txtDealerName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDealerName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDealerName.Location = new System.Drawing.Point(208, 48);
            this.txtDealerName.Margin = new System.Windows.Forms.Padding(5, 5, 25, 5);
            this.txtDealerName.Name = "txtDealerName";
            this.txtDealerName.Size = new System.Drawing.Size(428, 26);
            this.txtDealerName.TabIndex = 6;
            this.txtDealerName.TextChanged += new System.EventHandler(this.txtDealerName_TextChanged);
            // 
            // txtAddress1
            // 
            this.txtAddress1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAddress1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAddress1.Location = new System.Drawing.Point(208, 88);
            this.txtAddress1.Margin = new System.Windows.Forms.Padding(5, 5, 25, 5);
            this.txtAddress1.Name = "txtAddress1";
            this.txtAddress1.Size = new System.Drawing.Size(428, 26);
            this.txtAddress1.TabIndex = 7;
            this.txtAddress1.TextChanged += new System.EventHandler(this.txtAddress1_TextChanged);
            // 
            // txtAddress2
            // 
            this.txtAddress2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtAddress2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAddress2.Location = new System.Drawing.Point(208, 128);
            this.txtAddress2.Margin = new System.Windows.Forms.Padding(5, 5, 25, 5);
            this.txtAddress2.Name = "txtAddress2";
            this.txtAddress2.Size = new System.Drawing.Size(428, 26);
            this.txtAddress2.TabIndex = 8;
            this.txtAddress2.TextChanged += new System.EventHandler(this.txtAddress2_TextChanged);
            // 
            // txtPhoneNo
            // 
            this.txtPhoneNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPhoneNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPhoneNo.Location = new System.Drawing.Point(208, 168);
            this.txtPhoneNo.Margin = new System.Windows.Forms.Padding(5, 5, 25, 5);
            this.txtPhoneNo.Name = "txtPhoneNo";
            this.txtPhoneNo.Size = new System.Drawing.Size(428, 26);
            this.txtPhoneNo.TabIndex = 9;
            this.txtPhoneNo.TextChanged += new System.EventHandler(this.txtPhoneNo_TextChanged);
            // 
            // lblDealerName
            // 
            this.lblDealerName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDealerName.AutoSize = true;
            this.lblDealerName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDealerName.Location = new System.Drawing.Point(88, 54);
            this.lblDealerName.Margin = new System.Windows.Forms.Padding(5);
            this.lblDealerName.Name = "lblDealerName";
            this.lblDealerName.Size = new System.Drawing.Size(110, 18);
            this.lblDealerName.TabIndex = 1;
            this.lblDealerName.Text = "#Dealer Name";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableInfoArea.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 203);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 71.42857F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 28.57143F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(658, 181);
            this.tableLayoutPanel2.TabIndex = 10;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblArrow2);
            this.panel1.Controls.Add(this.lblArrow1);
            this.panel1.Controls.Add(this.lblBoxInitialised);
            this.panel1.Controls.Add(this.lblBoxMailSent);
            this.panel1.Controls.Add(this.lblBoxConfigured);
            this.panel1.Controls.Add(this.pnlMailSentImg);
            this.panel1.Controls.Add(this.lblEmailSentStatus);
            this.panel1.Controls.Add(this.pnlConfiguredImg);
            this.panel1.Controls.Add(this.pnlStatusInitialisedImg);
            this.panel1.Controls.Add(this.lblStatusInitialisedTxt);
            this.panel1.Controls.Add(this.lblStatusConfigured);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(658, 129);
            this.panel1.TabIndex = 0;
            // 
            // lblArrow2
            // 
            this.lblArrow2.ImageIndex = 0;
            this.lblArrow2.ImageList = this.imgListArrows;
            this.lblArrow2.Location = new System.Drawing.Point(378, 79);
            this.lblArrow2.Name = "lblArrow2";
            this.lblArrow2.Size = new System.Drawing.Size(73, 38);
            this.lblArrow2.TabIndex = 11;
            // 
            // imgListArrows
            // 
            this.imgListArrows.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListArrows.ImageStream")));
            this.imgListArrows.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListArrows.Images.SetKeyName(0, "Red Arrow Right 48 d g.gif");
            this.imgListArrows.Images.SetKeyName(1, "Green Arrow Right 48 h g.gif");
            this.imgListArrows.Images.SetKeyName(2, "Red Arrow Right 48 h g.gif");
            // 
            // lblArrow1
            // 
            this.lblArrow1.ImageIndex = 0;
            this.lblArrow1.ImageList = this.imgListArrows;
            this.lblArrow1.Location = new System.Drawing.Point(211, 79);
            this.lblArrow1.Name = "lblArrow1";
            this.lblArrow1.Size = new System.Drawing.Size(73, 38);
            this.lblArrow1.TabIndex = 10;
            // 
            // lblBoxInitialised
            // 
            this.lblBoxInitialised.ImageIndex = 0;
            this.lblBoxInitialised.ImageList = this.imgListStatus;
            this.lblBoxInitialised.Location = new System.Drawing.Point(152, 85);
            this.lblBoxInitialised.Name = "lblBoxInitialised";
            this.lblBoxInitialised.Size = new System.Drawing.Size(24, 24);
            this.lblBoxInitialised.TabIndex = 9;
            // 
            // imgListStatus
            // 
            this.imgListStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListStatus.ImageStream")));
            this.imgListStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListStatus.Images.SetKeyName(0, "Checkbox Unchecked 24 n g.gif");
            this.imgListStatus.Images.SetKeyName(1, "Checkbox Checked 24 h g.gif");
            this.imgListStatus.Images.SetKeyName(2, "Checkbox Crossed 24 h g.gif");
            this.imgListStatus.Images.SetKeyName(3, "Green Arrow Right 48 h g.gif");
            this.imgListStatus.Images.SetKeyName(4, "Red Arrow Right 48 h g.gif");
            // 
            // lblBoxMailSent
            // 
            this.lblBoxMailSent.ImageIndex = 0;
            this.lblBoxMailSent.ImageList = this.imgListStatus;
            this.lblBoxMailSent.Location = new System.Drawing.Point(485, 85);
            this.lblBoxMailSent.Margin = new System.Windows.Forms.Padding(15, 8, 0, 0);
            this.lblBoxMailSent.Name = "lblBoxMailSent";
            this.lblBoxMailSent.Size = new System.Drawing.Size(24, 24);
            this.lblBoxMailSent.TabIndex = 2;
            // 
            // lblBoxConfigured
            // 
            this.lblBoxConfigured.ImageIndex = 0;
            this.lblBoxConfigured.ImageList = this.imgListStatus;
            this.lblBoxConfigured.Location = new System.Drawing.Point(311, 85);
            this.lblBoxConfigured.Name = "lblBoxConfigured";
            this.lblBoxConfigured.Size = new System.Drawing.Size(24, 24);
            this.lblBoxConfigured.TabIndex = 4;
            // 
            // pnlMailSentImg
            // 
            this.pnlMailSentImg.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlMailSentImg.BackgroundImage")));
            this.pnlMailSentImg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pnlMailSentImg.Location = new System.Drawing.Point(483, 46);
            this.pnlMailSentImg.Name = "pnlMailSentImg";
            this.pnlMailSentImg.Size = new System.Drawing.Size(36, 36);
            this.pnlMailSentImg.TabIndex = 6;
            // 
            // lblEmailSentStatus
            // 
            this.lblEmailSentStatus.AutoSize = true;
            this.lblEmailSentStatus.Location = new System.Drawing.Point(458, 20);
            this.lblEmailSentStatus.Name = "lblEmailSentStatus";
            this.lblEmailSentStatus.Size = new System.Drawing.Size(82, 18);
            this.lblEmailSentStatus.TabIndex = 6;
            this.lblEmailSentStatus.Text = "#Mail Sent";
            // 
            // pnlConfiguredImg
            // 
            this.pnlConfiguredImg.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlConfiguredImg.BackgroundImage")));
            this.pnlConfiguredImg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pnlConfiguredImg.Location = new System.Drawing.Point(305, 46);
            this.pnlConfiguredImg.Name = "pnlConfiguredImg";
            this.pnlConfiguredImg.Size = new System.Drawing.Size(36, 36);
            this.pnlConfiguredImg.TabIndex = 5;
            // 
            // pnlStatusInitialisedImg
            // 
            this.pnlStatusInitialisedImg.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlStatusInitialisedImg.BackgroundImage")));
            this.pnlStatusInitialisedImg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pnlStatusInitialisedImg.Location = new System.Drawing.Point(146, 46);
            this.pnlStatusInitialisedImg.Name = "pnlStatusInitialisedImg";
            this.pnlStatusInitialisedImg.Size = new System.Drawing.Size(36, 36);
            this.pnlStatusInitialisedImg.TabIndex = 4;
            // 
            // lblStatusInitialisedTxt
            // 
            this.lblStatusInitialisedTxt.AutoSize = true;
            this.lblStatusInitialisedTxt.Location = new System.Drawing.Point(124, 20);
            this.lblStatusInitialisedTxt.Margin = new System.Windows.Forms.Padding(15, 8, 0, 0);
            this.lblStatusInitialisedTxt.Name = "lblStatusInitialisedTxt";
            this.lblStatusInitialisedTxt.Size = new System.Drawing.Size(82, 18);
            this.lblStatusInitialisedTxt.TabIndex = 0;
            this.lblStatusInitialisedTxt.Text = "#Initilaised";
            // 
            // lblStatusConfigured
            // 
            this.lblStatusConfigured.AutoSize = true;
            this.lblStatusConfigured.Location = new System.Drawing.Point(276, 20);
            this.lblStatusConfigured.Margin = new System.Windows.Forms.Padding(15, 8, 0, 0);
            this.lblStatusConfigured.Name = "lblStatusConfigured";
            this.lblStatusConfigured.Size = new System.Drawing.Size(94, 18);
            this.lblStatusConfigured.TabIndex = 1;
            this.lblStatusConfigured.Text = "#Configured";
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblTitle.Size = new System.Drawing.Size(620, 70);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "# Email";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.White;
            this.panelHeader.Controls.Add(this.lblTitle);
            this.panelHeader.Controls.Add(this.panelHeaderImage);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(690, 70);
            this.panelHeader.TabIndex = 2;
            // 
            // panelHeaderImage
            // 
            this.panelHeaderImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelHeaderImage.BackgroundImage")));
            this.panelHeaderImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panelHeaderImage.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelHeaderImage.Location = new System.Drawing.Point(620, 0);
            this.panelHeaderImage.Name = "panelHeaderImage";
            this.panelHeaderImage.Size = new System.Drawing.Size(70, 70);
            this.panelHeaderImage.TabIndex = 3;
            // 
            // lblConfiguredStatus
            // 
            this.lblConfiguredStatus.ImageIndex = 0;
            this.lblConfiguredStatus.ImageList = this.imgListStatus;
            this.lblConfiguredStatus.Location = new System.Drawing.Point(311, 68);
            this.lblConfiguredStatus.Name = "lblConfiguredStatus";
            this.lblConfiguredStatus.Size = new System.Drawing.Size(24, 24);
            this.lblConfiguredStatus.TabIndex = 4;
            // 
            // txtBoxError
            // 
            this.txtBoxError.ContainerControl = this;
            // 
            // SMTPMailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(690, 520);
            this.ControlBox = false;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelHeader);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(698, 554);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(698, 554);
            this.Name = "SMTPMailForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "  ";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SMTPMailForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelMain)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.tableLayoutMain.ResumeLayout(false);
            this.tableToolbar.ResumeLayout(false);
            this.tableInfoArea.ResumeLayout(false);
            this.tableInfoArea.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtBoxError)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel panelMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        private System.Windows.Forms.TableLayoutPanel tableToolbar;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSend;
        private System.Windows.Forms.TableLayoutPanel tableInfoArea;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Panel panelHeaderImage;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblDealerName;
        private System.Windows.Forms.Label lblAddress1;
        private System.Windows.Forms.Label lblAddress2;
        private System.Windows.Forms.Label lblPhoneNo;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtDealerName;
        private System.Windows.Forms.TextBox txtAddress1;
        private System.Windows.Forms.TextBox txtAddress2;
        private System.Windows.Forms.TextBox txtPhoneNo;
        private System.Windows.Forms.Label lblStatusInitialisedTxt;
        private System.Windows.Forms.Label lblStatusConfigured;
        private System.Windows.Forms.Label lblBoxMailSent;
        private System.Windows.Forms.Label lblBoxConfigured;
        private System.Windows.Forms.ImageList imgListStatus;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlStatusInitialisedImg;
        private System.Windows.Forms.Panel pnlMailSentImg;
        private System.Windows.Forms.Label lblEmailSentStatus;
        private System.Windows.Forms.Panel pnlConfiguredImg;
        private System.Windows.Forms.Label lblBoxInitialised;
        private System.Windows.Forms.Label lblConfiguredStatus;
        private System.Windows.Forms.Label lblArrow1;
        private System.Windows.Forms.Label lblArrow2;
        private System.Windows.Forms.ImageList imgListArrows;
        private System.Windows.Forms.ErrorProvider txtBoxError;
    }
}
