namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    partial class HostForm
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
            this.kNav = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.pnlHeaderContainer = new System.Windows.Forms.Panel();
            this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.panelNavigatorContainer = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.khVCDStatusBar = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
            this.toolTipTab = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.kNav)).BeginInit();
            this.kNav.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kNav
            // 
            this.kNav.Bar.BarFirstItemInset = 10;
            this.kNav.Bar.BarMinimumHeight = 30;
            this.kNav.Bar.BarMultiline = ComponentFactory.Krypton.Navigator.BarMultiline.Multiline;
            this.kNav.Bar.ItemMaximumSize = new System.Drawing.Size(200, 40);
            this.kNav.Bar.ItemMinimumSize = new System.Drawing.Size(35, 25);
            this.kNav.Bar.ItemOrientation = ComponentFactory.Krypton.Toolkit.ButtonOrientation.FixedTop;
            this.kNav.Bar.ItemSizing = ComponentFactory.Krypton.Navigator.BarItemSizing.SameWidthAndHeight;
            this.kNav.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.RoundedEqualSmall;
            this.kNav.Button.ButtonDisplayLogic = ComponentFactory.Krypton.Navigator.ButtonDisplayLogic.None;
            this.kNav.Button.CloseButtonAction = ComponentFactory.Krypton.Navigator.CloseButtonAction.None;
            this.kNav.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            this.tableLayoutPanel1.SetColumnSpan(this.kNav, 2);
            this.kNav.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kNav.Location = new System.Drawing.Point(0, 0);
            this.kNav.Margin = new System.Windows.Forms.Padding(0);
            this.kNav.Name = "kNav";
            this.kNav.NavigatorMode = ComponentFactory.Krypton.Navigator.NavigatorMode.HeaderBarCheckButtonGroup;
            this.kNav.Padding = new System.Windows.Forms.Padding(4);
            this.kNav.Size = new System.Drawing.Size(1014, 645);
            this.kNav.StateCommon.CheckButton.Back.Color2 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.kNav.StateCommon.Tab.Content.Padding = new System.Windows.Forms.Padding(0);
            this.kNav.StateTracking.CheckButton.Back.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.kNav.StateTracking.CheckButton.Back.Color2 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.kNav.TabIndex = 4;
            this.kNav.SelectedPageChanged += new System.EventHandler(this.kNav_SelectedPageChanged);
            // 
            // pnlHeaderContainer
            // 
            this.pnlHeaderContainer.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeaderContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeaderContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlHeaderContainer.Name = "pnlHeaderContainer";
            this.pnlHeaderContainer.Size = new System.Drawing.Size(1014, 87);
            this.pnlHeaderContainer.TabIndex = 6;
            // 
            // kryptonManager
            // 
            this.kryptonManager.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.Office2010Blue;
            // 
            // panelNavigatorContainer
            // 
            this.panelNavigatorContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelNavigatorContainer.Location = new System.Drawing.Point(0, 87);
            this.panelNavigatorContainer.Name = "panelNavigatorContainer";
            this.panelNavigatorContainer.Size = new System.Drawing.Size(1014, 645);
            this.panelNavigatorContainer.TabIndex = 7;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.kNav, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.khVCDStatusBar, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 87);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1014, 645);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // khVCDStatusBar
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.khVCDStatusBar, 2);
            this.khVCDStatusBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.khVCDStatusBar.Location = new System.Drawing.Point(0, 645);
            this.khVCDStatusBar.Margin = new System.Windows.Forms.Padding(0);
            this.khVCDStatusBar.Name = "khVCDStatusBar";
            this.khVCDStatusBar.Size = new System.Drawing.Size(1014, 1);
            this.khVCDStatusBar.TabIndex = 7;
            this.khVCDStatusBar.Values.Description = "";
            this.khVCDStatusBar.Values.Heading = "";
            this.khVCDStatusBar.Values.Image = global::Brinetra.ThreeG.Runtime.Properties.Resources.Light_Green_Round_24_d_g;
            // 
            // HostForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1014, 732);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelNavigatorContainer);
            this.Controls.Add(this.pnlHeaderContainer);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 14.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "HostForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.HostForm_Load);
            this.Shown += new System.EventHandler(this.HostForm_Shown);
            this.VisibleChanged += new System.EventHandler(this.HostForm_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HostForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.kNav)).EndInit();
            this.kNav.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Navigator.KryptonNavigator kNav;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private System.Windows.Forms.Panel panelNavigatorContainer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        internal System.Windows.Forms.Panel pnlHeaderContainer;
        internal ComponentFactory.Krypton.Toolkit.KryptonHeader khVCDStatusBar;
        private System.Windows.Forms.ToolTip toolTipTab;
    }
}
