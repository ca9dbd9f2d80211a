namespace BatteryMonitor
{
   partial class ChargeStateForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.table = new System.Windows.Forms.TableLayoutPanel();
         this.statusCaption = new System.Windows.Forms.Label();
         this.statusValue = new System.Windows.Forms.Label();
         this.voltageCaption = new System.Windows.Forms.Label();
         this.voltageValue = new System.Windows.Forms.Label();
         this.currentCaption = new System.Windows.Forms.Label();
         this.currentValue = new System.Windows.Forms.Label();
         this.temperatureCaption = new System.Windows.Forms.Label();
         this.temperatureValue = new System.Windows.Forms.Label();
         this.stateCaption = new System.Windows.Forms.Label();
         this.stateValue = new System.Windows.Forms.Label();
         this.contactCaption = new System.Windows.Forms.Label();
         this.contactValue = new System.Windows.Forms.Label();
         this.desiredCurrentCaption = new System.Windows.Forms.Label();
         this.desiredCurrentValue = new System.Windows.Forms.Label();
         this.pwmCaption = new System.Windows.Forms.Label();
         this.pwmValue = new System.Windows.Forms.Label();
         this.timeStampCaption = new System.Windows.Forms.Label();
         this.timeStampValue = new System.Windows.Forms.Label();
         this.stateNumberCaption = new System.Windows.Forms.Label();
         this.stateNumberValue = new System.Windows.Forms.Label();
         this.loggingCaption = new System.Windows.Forms.Label();
         this.loggingValue = new System.Windows.Forms.Label();
         this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
         this.pollTimer = new System.Windows.Forms.Timer(this.components);
         this.animationTimer = new System.Windows.Forms.Timer(this.components);
         this.table.SuspendLayout();
         this.SuspendLayout();
         // 
         // table
         // 
         this.table.AutoSize = true;
         this.table.ColumnCount = 2;
         this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.table.Controls.Add(this.statusCaption, 0, 0);
         this.table.Controls.Add(this.statusValue, 1, 0);
         this.table.Controls.Add(this.voltageCaption, 0, 1);
         this.table.Controls.Add(this.voltageValue, 1, 1);
         this.table.Controls.Add(this.currentCaption, 0, 2);
         this.table.Controls.Add(this.currentValue, 1, 2);
         this.table.Controls.Add(this.temperatureCaption, 0, 3);
         this.table.Controls.Add(this.temperatureValue, 1, 3);
         this.table.Controls.Add(this.stateCaption, 0, 4);
         this.table.Controls.Add(this.stateValue, 1, 4);
         this.table.Controls.Add(this.contactCaption, 0, 5);
         this.table.Controls.Add(this.contactValue, 1, 5);
         this.table.Controls.Add(this.desiredCurrentCaption, 0, 6);
         this.table.Controls.Add(this.desiredCurrentValue, 1, 6);
         this.table.Controls.Add(this.pwmCaption, 0, 7);
         this.table.Controls.Add(this.pwmValue, 1, 7);
         this.table.Controls.Add(this.timeStampCaption, 0, 8);
         this.table.Controls.Add(this.timeStampValue, 1, 8);
         this.table.Controls.Add(this.stateNumberCaption, 0, 9);
         this.table.Controls.Add(this.stateNumberValue, 1, 9);
         this.table.Controls.Add(this.loggingCaption, 0, 10);
         this.table.Controls.Add(this.loggingValue, 1, 10);
         this.table.Location = new System.Drawing.Point(12, 12);
         this.table.Name = "table";
         this.table.RowCount = 11;
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this.table.TabIndex = 0;
         // 
         // statusCaption
         // 
         this.statusCaption.AutoSize = true;
         this.statusCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.statusCaption.Name = "statusCaption";
         this.statusCaption.Text = "Charger link:";
         // 
         // statusValue
         // 
         this.statusValue.AutoSize = true;
         this.statusValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.statusValue.Name = "statusValue";
         this.statusValue.Text = "";
         // 
         // voltageCaption
         // 
         this.voltageCaption.AutoSize = true;
         this.voltageCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.voltageCaption.Name = "voltageCaption";
         this.voltageCaption.Text = "Battery voltage (V):";
         // 
         // voltageValue
         // 
         this.voltageValue.AutoSize = true;
         this.voltageValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.voltageValue.Name = "voltageValue";
         this.voltageValue.Text = "";
         // 
         // currentCaption
         // 
         this.currentCaption.AutoSize = true;
         this.currentCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.currentCaption.Name = "currentCaption";
         this.currentCaption.Text = "Charge current (A):";
         // 
         // currentValue
         // 
         this.currentValue.AutoSize = true;
         this.currentValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.currentValue.Name = "currentValue";
         this.currentValue.Text = "";
         // 
         // temperatureCaption
         // 
         this.temperatureCaption.AutoSize = true;
         this.temperatureCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.temperatureCaption.Name = "temperatureCaption";
         this.temperatureCaption.Text = "Battery temperature (°C):";
         // 
         // temperatureValue
         // 
         this.temperatureValue.AutoSize = true;
         this.temperatureValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.temperatureValue.Name = "temperatureValue";
         this.temperatureValue.Text = "";
         // 
         // stateCaption
         // 
         this.stateCaption.AutoSize = true;
         this.stateCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.stateCaption.Name = "stateCaption";
         this.stateCaption.Text = "Charger state:";
         // 
         // stateValue
         // 
         this.stateValue.AutoSize = true;
         this.stateValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.stateValue.Name = "stateValue";
         this.stateValue.Text = "";
         // 
         // contactCaption
         // 
         this.contactCaption.AutoSize = true;
         this.contactCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.contactCaption.Name = "contactCaption";
         this.contactCaption.Text = "Contact:";
         // 
         // contactValue
         // 
         this.contactValue.AutoSize = true;
         this.contactValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.contactValue.Name = "contactValue";
         this.contactValue.Text = "";
         // 
         // desiredCurrentCaption
         // 
         this.desiredCurrentCaption.AutoSize = true;
         this.desiredCurrentCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.desiredCurrentCaption.Name = "desiredCurrentCaption";
         this.desiredCurrentCaption.Text = "Desired current (A):";
         // 
         // desiredCurrentValue
         // 
         this.desiredCurrentValue.AutoSize = true;
         this.desiredCurrentValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.desiredCurrentValue.Name = "desiredCurrentValue";
         this.desiredCurrentValue.Text = "";
         // 
         // pwmCaption
         // 
         this.pwmCaption.AutoSize = true;
         this.pwmCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.pwmCaption.Name = "pwmCaption";
         this.pwmCaption.Text = "PWM setting:";
         // 
         // pwmValue
         // 
         this.pwmValue.AutoSize = true;
         this.pwmValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.pwmValue.Name = "pwmValue";
         this.pwmValue.Text = "";
         // 
         // timeStampCaption
         // 
         this.timeStampCaption.AutoSize = true;
         this.timeStampCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.timeStampCaption.Name = "timeStampCaption";
         this.timeStampCaption.Text = "Last reading:";
         // 
         // timeStampValue
         // 
         this.timeStampValue.AutoSize = true;
         this.timeStampValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.timeStampValue.Name = "timeStampValue";
         this.timeStampValue.Text = "";
         // 
         // stateNumberCaption
         // 
         this.stateNumberCaption.AutoSize = true;
         this.stateNumberCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.stateNumberCaption.Name = "stateNumberCaption";
         this.stateNumberCaption.Text = "State number:";
         // 
         // stateNumberValue
         // 
         this.stateNumberValue.AutoSize = true;
         this.stateNumberValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.stateNumberValue.Name = "stateNumberValue";
         this.stateNumberValue.Text = "";
         // 
         // loggingCaption
         // 
         this.loggingCaption.AutoSize = true;
         this.loggingCaption.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.loggingCaption.Name = "loggingCaption";
         this.loggingCaption.Text = "Logging:";
         // 
         // loggingValue
         // 
         this.loggingValue.AutoSize = true;
         this.loggingValue.Margin = new System.Windows.Forms.Padding(3, 4, 12, 4);
         this.loggingValue.Name = "loggingValue";
         this.loggingValue.Text = "";
         // 
         // notifyIcon
         // 
         this.notifyIcon.Visible = true;
         this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
         // 
         // pollTimer
         // 
         this.pollTimer.Tick += new System.EventHandler(this.pollTimer_Tick);
         // 
         // animationTimer
         // 
         this.animationTimer.Interval = 500;
         this.animationTimer.Tick += new System.EventHandler(this.animationTimer_Tick);
         // 
         // ChargeStateForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSize = true;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.ClientSize = new System.Drawing.Size(320, 200);
         this.Controls.Add(this.table);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.Name = "ChargeStateForm";
         this.Padding = new System.Windows.Forms.Padding(0, 0, 12, 12);
         this.Shown += new System.EventHandler(this.ChargeStateForm_Shown);
         this.Resize += new System.EventHandler(this.ChargeStateForm_Resize);
         this.table.ResumeLayout(false);
         this.table.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private System.Windows.Forms.TableLayoutPanel table;
      private System.Windows.Forms.Label statusCaption;
      private System.Windows.Forms.Label statusValue;
      private System.Windows.Forms.Label voltageCaption;
      private System.Windows.Forms.Label voltageValue;
      private System.Windows.Forms.Label currentCaption;
      private System.Windows.Forms.Label currentValue;
      private System.Windows.Forms.Label temperatureCaption;
      private System.Windows.Forms.Label temperatureValue;
      private System.Windows.Forms.Label stateCaption;
      private System.Windows.Forms.Label stateValue;
      private System.Windows.Forms.Label contactCaption;
      private System.Windows.Forms.Label contactValue;
      private System.Windows.Forms.Label desiredCurrentCaption;
      private System.Windows.Forms.Label desiredCurrentValue;
      private System.Windows.Forms.Label pwmCaption;
      private System.Windows.Forms.Label pwmValue;
      private System.Windows.Forms.Label timeStampCaption;
      private System.Windows.Forms.Label timeStampValue;
      private System.Windows.Forms.Label stateNumberCaption;
      private System.Windows.Forms.Label stateNumberValue;
      private System.Windows.Forms.Label loggingCaption;
      private System.Windows.Forms.Label loggingValue;
      private System.Windows.Forms.NotifyIcon notifyIcon;
      private System.Windows.Forms.Timer pollTimer;
      private System.Windows.Forms.Timer animationTimer;
   }
}
