namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    partial class SelectNetworkInterface
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbNic = new System.Windows.Forms.ComboBox();
            this.lblNic = new System.Windows.Forms.Label();
            this.pnlManualNetwork = new System.Windows.Forms.TableLayoutPanel();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.pnlManualNetwork.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbNic
            // 
            this.cmbNic.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cmbNic.FormattingEnabled = true;
            this.cmbNic.Location = new System.Drawing.Point(123, 103);
            this.cmbNic.Name = "cmbNic";
            this.cmbNic.Size = new System.Drawing.Size(224, 21);
            this.cmbNic.TabIndex = 5;
            this.cmbNic.Text = "#please select";
            this.cmbNic.SelectedIndexChanged += new System.EventHandler(this.cmbNic_SelectedIndexChanged);
            // 
            // lblNic
            // 
            this.lblNic.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblNic.AutoSize = true;
            this.lblNic.Location = new System.Drawing.Point(4, 106);
            this.lblNic.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblNic.Name = "lblNic";
            this.lblNic.Size = new System.Drawing.Size(112, 13);
            this.lblNic.TabIndex = 4;
            this.lblNic.Text = "# Network Interface #";
            // 
            // pnlManualNetwork
            // 
            this.pnlManualNetwork.ColumnCount = 2;
            this.pnlManualNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.pnlManualNetwork.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlManualNetwork.Controls.Add(this.lblNic, 0, 1);
            this.pnlManualNetwork.Controls.Add(this.cmbNic, 1, 1);
            this.pnlManualNetwork.Controls.Add(this.lblInstructions, 0, 0);
            this.pnlManualNetwork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlManualNetwork.Location = new System.Drawing.Point(0, 0);
            this.pnlManualNetwork.Name = "pnlManualNetwork";
            this.pnlManualNetwork.RowCount = 2;
            this.pnlManualNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlManualNetwork.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlManualNetwork.Size = new System.Drawing.Size(350, 200);
            this.pnlManualNetwork.TabIndex = 5;
            // 
            // lblInstructions
            // 
            this.lblInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInstructions.AutoSize = true;
            this.pnlManualNetwork.SetColumnSpan(this.lblInstructions, 2);
            this.lblInstructions.Location = new System.Drawing.Point(3, 0);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Padding = new System.Windows.Forms.Padding(24, 0, 24, 0);
            this.lblInstructions.Size = new System.Drawing.Size(344, 100);
            this.lblInstructions.TabIndex = 6;
            this.lblInstructions.Text = "# Instructions to user";
            this.lblInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SelectNetworkInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.pnlManualNetwork);
            this.Name = "SelectNetworkInterface";
            this.pnlManualNetwork.ResumeLayout(false);
            this.pnlManualNetwork.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbNic;
        private System.Windows.Forms.Label lblNic;
        private System.Windows.Forms.TableLayoutPanel pnlManualNetwork;
        private System.Windows.Forms.Label lblInstructions;
    }
}
