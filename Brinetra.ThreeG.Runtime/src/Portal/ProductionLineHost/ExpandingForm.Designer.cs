using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
namespace Brinetra.ThreeG.Runtime.Portal.ProductionLineHost
{
    partial class ExpandingForm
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
            this.wbBrwsrDisplay = new System.Windows.Forms.WebBrowser();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnRetry = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.lblErrorHandleTitle = new System.Windows.Forms.Label();
            this.btnStop = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // wbBrwsrDisplay
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.wbBrwsrDisplay, 3);
            this.wbBrwsrDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbBrwsrDisplay.Location = new System.Drawing.Point(3, 59);
            this.wbBrwsrDisplay.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbBrwsrDisplay.Name = "wbBrwsrDisplay";
            this.wbBrwsrDisplay.ScrollBarsEnabled = false;
            this.wbBrwsrDisplay.Size = new System.Drawing.Size(578, 283);
            this.wbBrwsrDisplay.TabIndex = 0;
            this.wbBrwsrDisplay.Url = new System.Uri("", System.UriKind.Relative);
            this.wbBrwsrDisplay.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.wbBrwsrDisplay_PreviewKeyDown);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(586, 347);
            this.panel1.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            this.tableLayoutPanel1.Controls.Add(this.btnRetry, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblErrorHandleTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.wbBrwsrDisplay, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnStop, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(584, 345);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // btnRetry
            // 
            this.btnRetry.StateCommon.Back.ImageAlign = ComponentFactory.Krypton.Toolkit.PaletteRectangleAlign.Local;
            this.btnRetry.StateCommon.Back.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.TileFlipXY;
            this.btnRetry.StateNormal.Back.Image = global::Brinetra.ThreeG.Runtime.Properties.Resources.Redo_48_n_p;
            this.btnRetry.StatePressed.Back.Image = global::Brinetra.ThreeG.Runtime.Properties.Resources.Redo_48_n_p;
            this.btnRetry.StateTracking.Back.Image = global::Brinetra.ThreeG.Runtime.Properties.Resources.Redo_48_n_p;
            this.btnRetry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRetry.DirtyPaletteCounter = 6;
            this.btnRetry.Location = new System.Drawing.Point(475, 3);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new System.Drawing.Size(50, 50);
            this.btnRetry.TabIndex = 6;
            this.btnRetry.Values.ExtraText = "";
            this.btnRetry.Values.Image = null;
            this.btnRetry.Values.ImageStates.ImageCheckedNormal = null;
            this.btnRetry.Values.ImageStates.ImageCheckedPressed = null;
            this.btnRetry.Values.ImageStates.ImageCheckedTracking = null;
            this.btnRetry.Values.Text = "";
            this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
            // 
            // lblErrorHandleTitle
            // 
            this.lblErrorHandleTitle.AutoSize = true;
            this.lblErrorHandleTitle.BackColor = System.Drawing.SystemColors.Window;
            this.lblErrorHandleTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblErrorHandleTitle.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorHandleTitle.Location = new System.Drawing.Point(3, 0);
            this.lblErrorHandleTitle.Name = "lblErrorHandleTitle";
            this.lblErrorHandleTitle.Size = new System.Drawing.Size(466, 56);
            this.lblErrorHandleTitle.TabIndex = 2;
            this.lblErrorHandleTitle.Text = "Device and Communications Errors";
            this.lblErrorHandleTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnStop
            // 
            this.btnStop.StateCommon.Back.ImageAlign = ComponentFactory.Krypton.Toolkit.PaletteRectangleAlign.Local;
            this.btnStop.StateCommon.Back.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.TileFlipXY;
            this.btnStop.StateNormal.Back.Image = global::Brinetra.ThreeG.Runtime.Properties.Resources.Browser_Stop_48_n_p;
            this.btnStop.StatePressed.Back.Image = global::Brinetra.ThreeG.Runtime.Properties.Resources.Browser_Stop_48_n_p;
            this.btnStop.StateTracking.Back.Image = global::Brinetra.ThreeG.Runtime.Properties.Resources.Browser_Stop_48_n_p;
            this.btnStop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnStop.DirtyPaletteCounter = 5;
            this.btnStop.Location = new System.Drawing.Point(531, 3);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(50, 50);
            this.btnStop.TabIndex = 5;
            this.btnStop.Values.ExtraText = "";
            this.btnStop.Values.Image = global::Brinetra.ThreeG.Runtime.Properties.Resources.Browser_Stop_48_n_p;
            this.btnStop.Values.ImageStates.ImageCheckedNormal = null;
            this.btnStop.Values.ImageStates.ImageCheckedPressed = null;
            this.btnStop.Values.ImageStates.ImageCheckedTracking = null;
            this.btnStop.Values.Text = "";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // ExpandingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(586, 347);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ExpandingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Communication and Device Errors";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExpandingForm_FormClosed);
            this.Shown += new System.EventHandler(this.ExpandingForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExpandingForm_FormClosing);
            this.Load += new System.EventHandler(this.ExpandingForm_Load);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser wbBrwsrDisplay;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblErrorHandleTitle;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnStop;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnRetry;
        private System.Drawing.Rectangle originalSize;
        int steps = 10;
        ErrorHandlingModel _ehmInstance = ErrorHandlingModel.Instance;
        ProductionLineHostForm _ProductionLineHostForm;
        Brinetra.ThreeG.DataTypes.Errors.ErrorEventData _errorEventData;
        System.Uri _uri;

        ErrorFormState _errorFormStatus;

        public ErrorFormState ErrorFormStatus
        {
            get { return _errorFormStatus; }
            set { _errorFormStatus = value; }
        }
      
        Brinetra.ThreeG.DataTypes.Errors.ErrorHandlingReturnStatus _returnStatus;

        public Brinetra.ThreeG.DataTypes.Errors.ErrorHandlingReturnStatus ReturnStatus
        {
            get { return _returnStatus; }
            set { _returnStatus = value; }
        }
    }
}
