namespace Brinetra.ThreeG.Runtime.Portal.ProductionLineHost
{
    partial class ProductionLineHostForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.kNav.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kNav
            // 
            this.kNav.Bar.BarFirstItemInset = 10;
            this.kNav.Bar.BarMinimumHeight = 30;
            this.kNav.Bar.BarMultiline = ComponentFactory.Krypton.Navigator.BarMultiline.Multiline;
            this.kNav.Bar.ItemMaximumSize = new System.Drawing.Size(200, 30);
            this.kNav.Bar.ItemMinimumSize = new System.Drawing.Size(75, 25);
            this.kNav.Bar.ItemOrientation = ComponentFactory.Krypton.Toolkit.ButtonOrientation.FixedTop;
            this.kNav.Bar.ItemSizing = ComponentFactory.Krypton.Navigator.BarItemSizing.SameWidthAndHeight;
            this.kNav.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.RoundedEqualSmall;
            this.kNav.Button.ButtonDisplayLogic = ComponentFactory.Krypton.Navigator.ButtonDisplayLogic.None;
            this.kNav.Button.CloseButton.ExtraText = "";
            this.kNav.Button.CloseButton.Image = null;
            this.kNav.Button.CloseButton.Text = "";
            this.kNav.Button.CloseButton.UniqueName = "F795EC4F2EFC4375F795EC4F2EFC4375";
            this.kNav.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            this.kNav.Button.ContextButton.ExtraText = "";
            this.kNav.Button.ContextButton.Image = null;
            this.kNav.Button.ContextButton.Text = "";
            this.kNav.Button.ContextButton.UniqueName = "6267FE6DC8C546F56267FE6DC8C546F5";
            this.kNav.Button.NextButton.ExtraText = "";
            this.kNav.Button.NextButton.Image = null;
            this.kNav.Button.NextButton.Text = "";
            this.kNav.Button.NextButton.UniqueName = "C3558D7B1312497FC3558D7B1312497F";
            this.kNav.Button.PreviousButton.ExtraText = "";
            this.kNav.Button.PreviousButton.Image = null;
            this.kNav.Button.PreviousButton.Text = "";
            this.kNav.Button.PreviousButton.UniqueName = "87D0160161AE4F9887D0160161AE4F98";
            this.kNav.DirtyPaletteCounter = 155;
            this.kNav.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kNav.Header.HeaderValuesPrimary.Description = "";
            this.kNav.Header.HeaderValuesPrimary.Heading = "(Empty)";
            this.kNav.Header.HeaderValuesPrimary.Image = null;
            this.kNav.Header.HeaderValuesSecondary.Description = "";
            this.kNav.Header.HeaderValuesSecondary.Heading = " ";
            this.kNav.Header.HeaderValuesSecondary.Image = null;
            this.kNav.Location = new System.Drawing.Point(0, 0);
            this.kNav.Margin = new System.Windows.Forms.Padding(0);
            this.kNav.Name = "kNav";
            this.kNav.Size = new System.Drawing.Size(800, 564);
            this.kNav.StateCommon.Tab.Content.Padding = new System.Windows.Forms.Padding(0);
            this.kNav.TabIndex = 4;
            this.kNav.SelectedPageChanged += new System.EventHandler(this.kNav_SelectedPageChanged);
            // 
            // pnlHeaderContainer
            // 
            this.pnlHeaderContainer.BackColor = System.Drawing.Color.Transparent;
            this.pnlHeaderContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeaderContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlHeaderContainer.Margin = new System.Windows.Forms.Padding(0);
            this.pnlHeaderContainer.Name = "pnlHeaderContainer";
            this.pnlHeaderContainer.Size = new System.Drawing.Size(800, 36);
            this.pnlHeaderContainer.TabIndex = 6;
            // 
            // kryptonManager
            // 
            this.kryptonManager.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.ProfessionalSystem;
            // 
            // panelNavigatorContainer
            // 
            this.panelNavigatorContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelNavigatorContainer.Location = new System.Drawing.Point(0, 36);
            this.panelNavigatorContainer.Name = "panelNavigatorContainer";
            this.panelNavigatorContainer.Size = new System.Drawing.Size(800, 564);
            this.panelNavigatorContainer.TabIndex = 7;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.kNav, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 36);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(800, 564);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // ProductionLineHostForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelNavigatorContainer);
            this.Controls.Add(this.pnlHeaderContainer);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 14.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 600);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "ProductionLineHostForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.ProductionLineHostForm_Load);
            this.Shown += new System.EventHandler(this.ProductionLineHostForm_Shown);
            this.VisibleChanged += new System.EventHandler(this.ProductionLineHostForm_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductionLineHostForm_FormClosing);
            this.kNav.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Navigator.KryptonNavigator kNav;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private System.Windows.Forms.Panel panelNavigatorContainer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        internal System.Windows.Forms.Panel pnlHeaderContainer;
    }
}
