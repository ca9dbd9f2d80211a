using Brinetra.ThreeG.Utilities.Localisation;
namespace Brinetra.ThreeG.CommonControls
{
    partial class SupportForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel pnlMain;
        private System.Windows.Forms.TableLayoutPanel layoutTesterAndIssues;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblTitle;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblName;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblDealerPhoneNumber;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblVIN;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblModel;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblIssueDescription;
        private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel lblDescriptionExplanation;
        private ComponentFactory.Krypton.Toolkit.KryptonRichTextBox rtbIssueDescription;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtDealerName;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtModel;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtVIN;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtPhone;
        private System.Windows.Forms.TableLayoutPanel layoutButtons;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnPrint;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnHelp;
        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox grpDealerDetails;
        private System.Windows.Forms.TableLayoutPanel layoutDealerDetails;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtEmail;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblEmail;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtAddress;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblAddress;
        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox grpVehicleDetails;
        private System.Windows.Forms.TableLayoutPanel layoutVehicleDetails;
        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox grpTesterAndIssueDetails;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblCommsMode;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblErrorCodeReported;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtVersion;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblVersion;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtProduct;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblProduct;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbCommsMode;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkMultipleVehicles;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtErrorCodeReported;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbProblemArea;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblProblemArea;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblModelYear;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtModelYear;
        private System.Windows.Forms.FolderBrowserDialog reportFolderSelect;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtSystem;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblSystemLabel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupportForm));
            this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.pnlMain = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.grpTesterAndIssueDetails = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.layoutTesterAndIssues = new System.Windows.Forms.TableLayoutPanel();
            this.cmbProblemArea = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblProblemArea = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtErrorCodeReported = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.txtVersion = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblVersion = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtProduct = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblProduct = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblIssueDescription = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.rtbIssueDescription = new ComponentFactory.Krypton.Toolkit.KryptonRichTextBox();
            this.layoutButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnPrint = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnHelp = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.lblDescriptionExplanation = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
            this.lblCommsMode = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.cmbCommsMode = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.lblErrorCodeReported = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.chkMultipleVehicles = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.grpVehicleDetails = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.layoutVehicleDetails = new System.Windows.Forms.TableLayoutPanel();
            this.txtModel = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblVIN = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblModel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtVIN = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblModelYear = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtModelYear = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.grpDealerDetails = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.layoutDealerDetails = new System.Windows.Forms.TableLayoutPanel();
            this.txtEmail = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblEmail = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtAddress = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtDealerName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblAddress = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblDealerPhoneNumber = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtPhone = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.lblTitle = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.reportFolderSelect = new System.Windows.Forms.FolderBrowserDialog();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblSystemLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtSystem = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpTesterAndIssueDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpTesterAndIssueDetails.Panel)).BeginInit();
            this.grpTesterAndIssueDetails.Panel.SuspendLayout();
            this.grpTesterAndIssueDetails.SuspendLayout();
            this.layoutTesterAndIssues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbProblemArea)).BeginInit();
            this.layoutButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCommsMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpVehicleDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpVehicleDetails.Panel)).BeginInit();
            this.grpVehicleDetails.Panel.SuspendLayout();
            this.grpVehicleDetails.SuspendLayout();
            this.layoutVehicleDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpDealerDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpDealerDetails.Panel)).BeginInit();
            this.grpDealerDetails.Panel.SuspendLayout();
            this.grpDealerDetails.SuspendLayout();
            this.layoutDealerDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.grpTesterAndIssueDetails);
            this.pnlMain.Controls.Add(this.grpVehicleDetails);
            this.pnlMain.Controls.Add(this.grpDealerDetails);
            this.pnlMain.Controls.Add(this.lblTitle);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(20, 10, 20, 10);
            this.pnlMain.Size = new System.Drawing.Size(945, 665);
            this.pnlMain.StateCommon.Color1 = System.Drawing.Color.Maroon;
            this.pnlMain.StateCommon.Color2 = System.Drawing.Color.Black;
            this.pnlMain.StateCommon.ColorAngle = 150F;
            this.pnlMain.StateCommon.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.TwoColorVerticalLarge;
            this.pnlMain.TabIndex = 0;
            // 
            // grpTesterAndIssueDetails
            // 
            this.grpTesterAndIssueDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpTesterAndIssueDetails.Location = new System.Drawing.Point(20, 243);
            this.grpTesterAndIssueDetails.Margin = new System.Windows.Forms.Padding(10, 20, 10, 3);
            this.grpTesterAndIssueDetails.Name = "grpTesterAndIssueDetails";
            // 
            // grpTesterAndIssueDetails.Panel
            // 
            this.grpTesterAndIssueDetails.Panel.Controls.Add(this.layoutTesterAndIssues);
            this.grpTesterAndIssueDetails.Size = new System.Drawing.Size(905, 412);
            this.grpTesterAndIssueDetails.StateCommon.Back.Color1 = System.Drawing.Color.Transparent;
            this.grpTesterAndIssueDetails.StateCommon.Border.Color1 = System.Drawing.Color.Silver;
            this.grpTesterAndIssueDetails.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.grpTesterAndIssueDetails.StateCommon.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.grpTesterAndIssueDetails.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpTesterAndIssueDetails.TabIndex = 3;
            this.grpTesterAndIssueDetails.Values.Heading = "# Tester and Issue Details";
            // 
            // layoutTesterAndIssues
            // 
            this.layoutTesterAndIssues.BackColor = System.Drawing.Color.Transparent;
            this.layoutTesterAndIssues.ColumnCount = 4;
            this.layoutTesterAndIssues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.layoutTesterAndIssues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutTesterAndIssues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.layoutTesterAndIssues.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layoutTesterAndIssues.Controls.Add(this.cmbProblemArea, 1, 2);
            this.layoutTesterAndIssues.Controls.Add(this.lblProblemArea, 0, 2);
            this.layoutTesterAndIssues.Controls.Add(this.txtErrorCodeReported, 3, 1);
            this.layoutTesterAndIssues.Controls.Add(this.txtVersion, 3, 0);
            this.layoutTesterAndIssues.Controls.Add(this.lblVersion, 2, 0);
            this.layoutTesterAndIssues.Controls.Add(this.txtProduct, 1, 0);
            this.layoutTesterAndIssues.Controls.Add(this.lblProduct, 0, 0);
            this.layoutTesterAndIssues.Controls.Add(this.lblIssueDescription, 0, 5);
            this.layoutTesterAndIssues.Controls.Add(this.rtbIssueDescription, 1, 5);
            this.layoutTesterAndIssues.Controls.Add(this.layoutButtons, 1, 7);
            this.layoutTesterAndIssues.Controls.Add(this.lblDescriptionExplanation, 1, 6);
            this.layoutTesterAndIssues.Controls.Add(this.lblCommsMode, 0, 1);
            this.layoutTesterAndIssues.Controls.Add(this.cmbCommsMode, 1, 1);
            this.layoutTesterAndIssues.Controls.Add(this.lblErrorCodeReported, 2, 1);
            this.layoutTesterAndIssues.Controls.Add(this.chkMultipleVehicles, 1, 3);
            this.layoutTesterAndIssues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutTesterAndIssues.Location = new System.Drawing.Point(0, 0);
            this.layoutTesterAndIssues.Name = "layoutTesterAndIssues";
            this.layoutTesterAndIssues.RowCount = 8;
            this.layoutTesterAndIssues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.layoutTesterAndIssues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.layoutTesterAndIssues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.layoutTesterAndIssues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.layoutTesterAndIssues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.layoutTesterAndIssues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutTesterAndIssues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.layoutTesterAndIssues.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.layoutTesterAndIssues.Size = new System.Drawing.Size(901, 384);
            this.layoutTesterAndIssues.TabIndex = 0;
            // 
            // cmbProblemArea
            // 
            this.cmbProblemArea.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbProblemArea.DropBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ButtonForm;
            this.cmbProblemArea.DropDownWidth = 297;
            this.cmbProblemArea.Items.AddRange(new object[] {
            "Communications",
            "Application",
            "Translation",
            "Other"});
            this.cmbProblemArea.Location = new System.Drawing.Point(153, 77);
            this.cmbProblemArea.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.cmbProblemArea.Name = "cmbProblemArea";
            this.cmbProblemArea.Size = new System.Drawing.Size(277, 21);
            this.cmbProblemArea.TabIndex = 24;
            this.cmbProblemArea.Validating += new System.ComponentModel.CancelEventHandler(this.cmbProblemArea_Validating);
            // 
            // lblProblemArea
            // 
            this.lblProblemArea.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblProblemArea.Location = new System.Drawing.Point(52, 77);
            this.lblProblemArea.Name = "lblProblemArea";
            this.lblProblemArea.Size = new System.Drawing.Size(95, 20);
            this.lblProblemArea.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblProblemArea.TabIndex = 23;
            this.lblProblemArea.Values.Text = "# Problem Area";
            // 
            // txtErrorCodeReported
            // 
            this.txtErrorCodeReported.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtErrorCodeReported.Location = new System.Drawing.Point(603, 42);
            this.txtErrorCodeReported.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtErrorCodeReported.Name = "txtErrorCodeReported";
            this.txtErrorCodeReported.Size = new System.Drawing.Size(278, 20);
            this.txtErrorCodeReported.TabIndex = 22;
            this.txtErrorCodeReported.TextChanged += new System.EventHandler(this.txtErrorCodeReported_TextChanged);
            // 
            // txtVersion
            // 
            this.txtVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVersion.Location = new System.Drawing.Point(603, 7);
            this.txtVersion.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.Size = new System.Drawing.Size(278, 20);
            this.txtVersion.TabIndex = 17;
            this.txtVersion.TextChanged += new System.EventHandler(this.txtVersion_TextChanged);
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblVersion.Location = new System.Drawing.Point(535, 7);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(62, 20);
            this.lblVersion.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblVersion.TabIndex = 16;
            this.lblVersion.Values.Text = "# Version";
            // 
            // txtProduct
            // 
            this.txtProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProduct.Location = new System.Drawing.Point(153, 7);
            this.txtProduct.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtProduct.Name = "txtProduct";
            this.txtProduct.Size = new System.Drawing.Size(277, 20);
            this.txtProduct.TabIndex = 15;
            this.txtProduct.TextChanged += new System.EventHandler(this.txtProduct_TextChanged);
            // 
            // lblProduct
            // 
            this.lblProduct.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblProduct.Location = new System.Drawing.Point(83, 7);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(64, 20);
            this.lblProduct.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblProduct.TabIndex = 14;
            this.lblProduct.Values.Text = "# Product";
            // 
            // lblIssueDescription
            // 
            this.lblIssueDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblIssueDescription.Location = new System.Drawing.Point(44, 185);
            this.lblIssueDescription.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.lblIssueDescription.Name = "lblIssueDescription";
            this.lblIssueDescription.Size = new System.Drawing.Size(103, 20);
            this.lblIssueDescription.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblIssueDescription.TabIndex = 5;
            this.lblIssueDescription.Values.Text = "Issue Description";
            // 
            // rtbIssueDescription
            // 
            this.layoutTesterAndIssues.SetColumnSpan(this.rtbIssueDescription, 3);
            this.rtbIssueDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbIssueDescription.Location = new System.Drawing.Point(153, 178);
            this.rtbIssueDescription.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.rtbIssueDescription.MaxLength = 2000;
            this.rtbIssueDescription.Name = "rtbIssueDescription";
            this.rtbIssueDescription.Size = new System.Drawing.Size(728, 71);
            this.rtbIssueDescription.TabIndex = 7;
            this.rtbIssueDescription.Text = "";
            this.rtbIssueDescription.TextChanged += new System.EventHandler(this.rtbIssueDescription_TextChanged);
            // 
            // layoutButtons
            // 
            this.layoutButtons.ColumnCount = 4;
            this.layoutTesterAndIssues.SetColumnSpan(this.layoutButtons, 3);
            this.layoutButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layoutButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layoutButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layoutButtons.Controls.Add(this.btnPrint, 2, 0);
            this.layoutButtons.Controls.Add(this.btnCancel, 3, 0);
            this.layoutButtons.Controls.Add(this.btnHelp, 1, 0);
            this.layoutButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutButtons.Location = new System.Drawing.Point(153, 335);
            this.layoutButtons.Name = "layoutButtons";
            this.layoutButtons.RowCount = 1;
            this.layoutButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutButtons.Size = new System.Drawing.Size(745, 46);
            this.layoutButtons.TabIndex = 13;
            // 
            // btnPrint
            // 
            this.btnPrint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnPrint.Location = new System.Drawing.Point(550, 5);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(5);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(90, 36);
            this.btnPrint.TabIndex = 0;
            this.btnPrint.Values.Text = "# Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.Location = new System.Drawing.Point(650, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 36);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Values.Text = "# Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnHelp.Location = new System.Drawing.Point(450, 5);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(5);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(90, 36);
            this.btnHelp.TabIndex = 2;
            this.btnHelp.Values.Text = "# Help";
            this.btnHelp.Visible = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // lblDescriptionExplanation
            // 
            this.layoutTesterAndIssues.SetColumnSpan(this.lblDescriptionExplanation, 3);
            this.lblDescriptionExplanation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescriptionExplanation.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescriptionExplanation.ForeColor = System.Drawing.Color.White;
            this.lblDescriptionExplanation.Location = new System.Drawing.Point(153, 255);
            this.lblDescriptionExplanation.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.lblDescriptionExplanation.Name = "lblDescriptionExplanation";
            this.lblDescriptionExplanation.Size = new System.Drawing.Size(728, 74);
            this.lblDescriptionExplanation.StateCommon.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescriptionExplanation.StateCommon.TextColor = System.Drawing.Color.White;
            this.lblDescriptionExplanation.Text = resources.GetString("lblDescriptionExplanation.Text");
            // 
            // lblCommsMode
            // 
            this.lblCommsMode.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCommsMode.Location = new System.Drawing.Point(49, 42);
            this.lblCommsMode.Name = "lblCommsMode";
            this.lblCommsMode.Size = new System.Drawing.Size(98, 20);
            this.lblCommsMode.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblCommsMode.TabIndex = 19;
            this.lblCommsMode.Values.Text = "# Comms Mode";
            // 
            // cmbCommsMode
            // 
            this.cmbCommsMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCommsMode.DropBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ButtonForm;
            this.cmbCommsMode.DropDownWidth = 297;
            this.cmbCommsMode.Items.AddRange(new object[] {
            "USB",
            "Wi-Fi",
            "Bluetooth"});
            this.cmbCommsMode.Location = new System.Drawing.Point(153, 42);
            this.cmbCommsMode.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.cmbCommsMode.Name = "cmbCommsMode";
            this.cmbCommsMode.Size = new System.Drawing.Size(277, 21);
            this.cmbCommsMode.TabIndex = 20;
            this.cmbCommsMode.Validating += new System.ComponentModel.CancelEventHandler(this.cmbCommsMode_Validating);
            // 
            // lblErrorCodeReported
            // 
            this.lblErrorCodeReported.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblErrorCodeReported.Location = new System.Drawing.Point(463, 42);
            this.lblErrorCodeReported.Name = "lblErrorCodeReported";
            this.lblErrorCodeReported.Size = new System.Drawing.Size(134, 20);
            this.lblErrorCodeReported.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblErrorCodeReported.TabIndex = 18;
            this.lblErrorCodeReported.Values.Text = "# Error Code Reported";
            // 
            // chkMultipleVehicles
            // 
            this.chkMultipleVehicles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkMultipleVehicles.Location = new System.Drawing.Point(153, 108);
            this.chkMultipleVehicles.Name = "chkMultipleVehicles";
            this.chkMultipleVehicles.Size = new System.Drawing.Size(294, 29);
            this.chkMultipleVehicles.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.chkMultipleVehicles.StateCommon.ShortText.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkMultipleVehicles.TabIndex = 21;
            this.chkMultipleVehicles.Values.Text = "Problem seen on multiple vehicles";
            // 
            // grpVehicleDetails
            // 
            this.grpVehicleDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpVehicleDetails.Location = new System.Drawing.Point(20, 143);
            this.grpVehicleDetails.Margin = new System.Windows.Forms.Padding(10, 20, 10, 3);
            this.grpVehicleDetails.Name = "grpVehicleDetails";
            // 
            // grpVehicleDetails.Panel
            // 
            this.grpVehicleDetails.Panel.Controls.Add(this.layoutVehicleDetails);
            this.grpVehicleDetails.Size = new System.Drawing.Size(905, 100);
            this.grpVehicleDetails.StateCommon.Back.Color1 = System.Drawing.Color.Transparent;
            this.grpVehicleDetails.StateCommon.Border.Color1 = System.Drawing.Color.Silver;
            this.grpVehicleDetails.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.grpVehicleDetails.StateCommon.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.grpVehicleDetails.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpVehicleDetails.TabIndex = 2;
            this.grpVehicleDetails.Values.Heading = "# Vehicle Details";
            // 
            // layoutVehicleDetails
            // 
            this.layoutVehicleDetails.BackColor = System.Drawing.Color.Transparent;
            this.layoutVehicleDetails.ColumnCount = 4;
            this.layoutVehicleDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.layoutVehicleDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutVehicleDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.layoutVehicleDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.layoutVehicleDetails.Controls.Add(this.txtSystem, 0, 1);
            this.layoutVehicleDetails.Controls.Add(this.lblSystemLabel, 0, 1);
            this.layoutVehicleDetails.Controls.Add(this.lblVIN, 0, 0);
            this.layoutVehicleDetails.Controls.Add(this.txtVIN, 1, 0);
            this.layoutVehicleDetails.Controls.Add(this.lblModelYear, 2, 1);
            this.layoutVehicleDetails.Controls.Add(this.txtModelYear, 3, 1);
            this.layoutVehicleDetails.Controls.Add(this.lblModel, 2, 0);
            this.layoutVehicleDetails.Controls.Add(this.txtModel, 3, 0);
            this.layoutVehicleDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutVehicleDetails.Location = new System.Drawing.Point(0, 0);
            this.layoutVehicleDetails.Name = "layoutVehicleDetails";
            this.layoutVehicleDetails.RowCount = 2;
            this.layoutVehicleDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.layoutVehicleDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.layoutVehicleDetails.Size = new System.Drawing.Size(901, 72);
            this.layoutVehicleDetails.TabIndex = 0;
            // 
            // txtModel
            // 
            this.txtModel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtModel.Location = new System.Drawing.Point(704, 7);
            this.txtModel.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(177, 20);
            this.txtModel.TabIndex = 12;
            this.txtModel.TextChanged += new System.EventHandler(this.txtModel_TextChanged);
            // 
            // lblVIN
            // 
            this.lblVIN.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblVIN.Location = new System.Drawing.Point(106, 7);
            this.lblVIN.Name = "lblVIN";
            this.lblVIN.Size = new System.Drawing.Size(41, 20);
            this.lblVIN.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblVIN.TabIndex = 3;
            this.lblVIN.Values.Text = "# VIN";
            // 
            // lblModel
            // 
            this.lblModel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblModel.Location = new System.Drawing.Point(642, 7);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(56, 20);
            this.lblModel.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblModel.TabIndex = 4;
            this.lblModel.Values.Text = "# Model";
            // 
            // txtVIN
            // 
            this.txtVIN.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVIN.Location = new System.Drawing.Point(153, 7);
            this.txtVIN.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtVIN.Name = "txtVIN";
            this.txtVIN.Size = new System.Drawing.Size(378, 20);
            this.txtVIN.TabIndex = 11;
            this.txtVIN.TextChanged += new System.EventHandler(this.txtVIN_TextChanged);
            // 
            // lblModelYear
            // 
            this.lblModelYear.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblModelYear.Location = new System.Drawing.Point(615, 43);
            this.lblModelYear.Name = "lblModelYear";
            this.lblModelYear.Size = new System.Drawing.Size(83, 20);
            this.lblModelYear.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblModelYear.StateCommon.ShortText.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModelYear.TabIndex = 13;
            this.lblModelYear.Values.Text = "# Model Year";
            // 
            // txtModelYear
            // 
            this.txtModelYear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtModelYear.Location = new System.Drawing.Point(704, 43);
            this.txtModelYear.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtModelYear.Name = "txtModelYear";
            this.txtModelYear.Size = new System.Drawing.Size(177, 20);
            this.txtModelYear.TabIndex = 14;
            this.txtModelYear.TextChanged += new System.EventHandler(this.txtModelYear_TextChanged);
            // 
            // grpDealerDetails
            // 
            this.grpDealerDetails.CaptionStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.PanelClient;
            this.grpDealerDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpDealerDetails.Location = new System.Drawing.Point(20, 43);
            this.grpDealerDetails.Margin = new System.Windows.Forms.Padding(10, 20, 10, 3);
            this.grpDealerDetails.Name = "grpDealerDetails";
            // 
            // grpDealerDetails.Panel
            // 
            this.grpDealerDetails.Panel.Controls.Add(this.layoutDealerDetails);
            this.grpDealerDetails.Size = new System.Drawing.Size(905, 100);
            this.grpDealerDetails.StateCommon.Back.Color1 = System.Drawing.Color.Transparent;
            this.grpDealerDetails.StateCommon.Border.Color1 = System.Drawing.Color.Silver;
            this.grpDealerDetails.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.grpDealerDetails.StateCommon.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.grpDealerDetails.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDealerDetails.TabIndex = 1;
            this.grpDealerDetails.Values.Heading = "# Dealer Details";
            // 
            // layoutDealerDetails
            // 
            this.layoutDealerDetails.BackColor = System.Drawing.Color.Transparent;
            this.layoutDealerDetails.ColumnCount = 4;
            this.layoutDealerDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.layoutDealerDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutDealerDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.layoutDealerDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.layoutDealerDetails.Controls.Add(this.txtEmail, 3, 1);
            this.layoutDealerDetails.Controls.Add(this.lblEmail, 2, 1);
            this.layoutDealerDetails.Controls.Add(this.txtAddress, 1, 1);
            this.layoutDealerDetails.Controls.Add(this.lblName, 0, 0);
            this.layoutDealerDetails.Controls.Add(this.txtDealerName, 1, 0);
            this.layoutDealerDetails.Controls.Add(this.lblAddress, 0, 1);
            this.layoutDealerDetails.Controls.Add(this.lblDealerPhoneNumber, 2, 0);
            this.layoutDealerDetails.Controls.Add(this.txtPhone, 3, 0);
            this.layoutDealerDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutDealerDetails.Location = new System.Drawing.Point(0, 0);
            this.layoutDealerDetails.Name = "layoutDealerDetails";
            this.layoutDealerDetails.RowCount = 2;
            this.layoutDealerDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.layoutDealerDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.layoutDealerDetails.Size = new System.Drawing.Size(901, 74);
            this.layoutDealerDetails.TabIndex = 0;
            // 
            // txtEmail
            // 
            this.txtEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEmail.Location = new System.Drawing.Point(704, 44);
            this.txtEmail.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(177, 20);
            this.txtEmail.TabIndex = 14;
            this.txtEmail.TextChanged += new System.EventHandler(this.txtEmail_TextChanged);
            // 
            // lblEmail
            // 
            this.lblEmail.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblEmail.Location = new System.Drawing.Point(648, 44);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(50, 20);
            this.lblEmail.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblEmail.TabIndex = 13;
            this.lblEmail.Values.Text = "# Email";
            // 
            // txtAddress
            // 
            this.txtAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAddress.Location = new System.Drawing.Point(153, 44);
            this.txtAddress.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(378, 20);
            this.txtAddress.TabIndex = 12;
            this.txtAddress.TextChanged += new System.EventHandler(this.txtAddress_TextChanged);
            // 
            // lblName
            // 
            this.lblName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblName.Location = new System.Drawing.Point(93, 7);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(54, 20);
            this.lblName.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblName.TabIndex = 1;
            this.lblName.Values.Text = "# Name";
            // 
            // txtDealerName
            // 
            this.txtDealerName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDealerName.Location = new System.Drawing.Point(153, 7);
            this.txtDealerName.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtDealerName.Name = "txtDealerName";
            this.txtDealerName.Size = new System.Drawing.Size(378, 20);
            this.txtDealerName.TabIndex = 9;
            this.txtDealerName.TextChanged += new System.EventHandler(this.txtDealerName_TextChanged);
            // 
            // lblAddress
            // 
            this.lblAddress.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblAddress.Location = new System.Drawing.Point(82, 44);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(65, 20);
            this.lblAddress.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblAddress.TabIndex = 11;
            this.lblAddress.Values.Text = "# Address";
            // 
            // lblDealerPhoneNumber
            // 
            this.lblDealerPhoneNumber.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDealerPhoneNumber.Location = new System.Drawing.Point(642, 7);
            this.lblDealerPhoneNumber.Name = "lblDealerPhoneNumber";
            this.lblDealerPhoneNumber.Size = new System.Drawing.Size(56, 20);
            this.lblDealerPhoneNumber.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblDealerPhoneNumber.TabIndex = 2;
            this.lblDealerPhoneNumber.Values.Text = "# Phone";
            // 
            // txtPhone
            // 
            this.txtPhone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPhone.Location = new System.Drawing.Point(704, 7);
            this.txtPhone.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(177, 20);
            this.txtPhone.TabIndex = 10;
            this.txtPhone.TextChanged += new System.EventHandler(this.txtPhone_TextChanged);
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Location = new System.Drawing.Point(20, 10);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(20, 20, 3, 3);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(905, 33);
            this.lblTitle.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblTitle.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Values.Text = "# Support Form";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lblSystemLabel
            // 
            this.lblSystemLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSystemLabel.Location = new System.Drawing.Point(87, 43);
            this.lblSystemLabel.Name = "lblSystemLabel";
            this.lblSystemLabel.Size = new System.Drawing.Size(60, 20);
            this.lblSystemLabel.StateCommon.ShortText.Color1 = System.Drawing.Color.White;
            this.lblSystemLabel.TabIndex = 15;
            this.lblSystemLabel.Values.Text = "# System";
            // 
            // txtSystem
            // 
            this.txtSystem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSystem.Location = new System.Drawing.Point(153, 43);
            this.txtSystem.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.txtSystem.Name = "txtSystem";
            this.txtSystem.Size = new System.Drawing.Size(378, 20);
            this.txtSystem.TabIndex = 16;
            this.txtSystem.TextChanged += new System.EventHandler(this.txtSystem_TextChanged);
            // 
            // SupportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(945, 665);
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.Name = "SupportForm";
            this.Text = "SupportForm";
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpTesterAndIssueDetails.Panel)).EndInit();
            this.grpTesterAndIssueDetails.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpTesterAndIssueDetails)).EndInit();
            this.grpTesterAndIssueDetails.ResumeLayout(false);
            this.layoutTesterAndIssues.ResumeLayout(false);
            this.layoutTesterAndIssues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbProblemArea)).EndInit();
            this.layoutButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbCommsMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpVehicleDetails.Panel)).EndInit();
            this.grpVehicleDetails.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpVehicleDetails)).EndInit();
            this.grpVehicleDetails.ResumeLayout(false);
            this.layoutVehicleDetails.ResumeLayout(false);
            this.layoutVehicleDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpDealerDetails.Panel)).EndInit();
            this.grpDealerDetails.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpDealerDetails)).EndInit();
            this.grpDealerDetails.ResumeLayout(false);
            this.layoutDealerDetails.ResumeLayout(false);
            this.layoutDealerDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
