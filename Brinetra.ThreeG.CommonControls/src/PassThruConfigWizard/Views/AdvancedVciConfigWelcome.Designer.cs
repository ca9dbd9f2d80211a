namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views
{
    internal partial class AdvancedVciConfigWelcome
    {
        private System.Windows.Forms.Label lblCaption;

        private void InitializeComponent()
        {
            this.lblCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Padding = new System.Windows.Forms.Padding(24, 0, 24, 0);
            this.lblCaption.Size = new System.Drawing.Size(350, 200);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "# caption #";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // WelcomePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.lblCaption);
            this.Name = "WelcomePage";
            this.ResumeLayout(false);
        }
    }
}
