namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    partial class ThreeGHost
    {
        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();

            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.SuspendLayout();

            this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.Size = new System.Drawing.Size(292, 266);
            this.kryptonPanel.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.kryptonPanel);
            this.Name = "ThreeGHost";
            this.Text = "ThreeGHost";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
