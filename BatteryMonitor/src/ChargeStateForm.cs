/*
 * Polls the charger through a ChargerLink and mirrors each reading in the labels, the window and
 * tray icons, a tray balloon and, when logging is on, a CSV file. The Shown event takes the first
 * reading and starts the poll timer. Each tick then calls Poll, which passes a parsed ChargeState
 * to ShowReading or, when the link fails, resets the display through ShowNoReading. While the
 * charger is charging, a second timer cycles both icons through three frames every half second.
 * The last balloon text is kept so that each message pops up only once.
 */
namespace BatteryMonitor
{
   using System;
   using System.Drawing;
   using System.IO;
   using System.Windows.Forms;
   using BatteryMonitor.Properties;

   /// <summary>
   /// The window and tray icon that show the smoke head battery's charge state, read from the
   /// charger at each tick of the poll timer.
   /// </summary>
   public partial class ChargeStateForm : Form
   {
      /// <summary>
      /// Poll period in milliseconds: ten seconds, or one second when Program.IsFastMode() is true
      /// at construction; the constructor picks it once.
      /// </summary>
      private const int NormalInterval = 10000;
      private const int FastInterval = 1000;

      /// <summary>
      /// Off-charge voltages below which the low and critical battery balloons are raised.
      /// </summary>
      private const double WarningVoltage = 22.0;
      /// <summary>
      /// Off charge, 20.8 V gives the critical balloon, 21.5 V the warning one, and 22.0 V or more
      /// the return message; see BalloonText.
      /// </summary>
      private const double CriticalVoltage = 21.0;

      /// <summary>
      /// Closes itself after any failure in RequestStatus, so the next poll reconnects; it is
      /// disposed when the form closes.
      /// </summary>
      private readonly ChargerLink charger;
      private readonly Icon[] chargingIcons = { Resources.SmokeHeadCharging1, Resources.SmokeHeadCharging2, Resources.SmokeHeadCharging3 };
      private readonly Icon[] chargingTrayIcons = { Resources.SmokeHeadChargingTray1, Resources.SmokeHeadChargingTray2, Resources.SmokeHeadChargingTray3 };
      /// <summary>
      /// The frame last shown, from 0 to 2, indexing both icon arrays, which must stay the same
      /// length.
      /// </summary>
      private int frame;
      private string lastBalloon;

      public ChargeStateForm()
      {
         InitializeComponent();
         Text = Resources.ProgTitle;
         notifyIcon.Text = Resources.SmokeHeadbatterystate;
         desiredCurrentCaption.Visible = desiredCurrentValue.Visible = Program.PerformanceMonitor();
         pwmCaption.Visible = pwmValue.Visible = Program.PerformanceMonitor();
         timeStampCaption.Visible = timeStampValue.Visible = Program.ShowInfo();
         stateNumberCaption.Visible = stateNumberValue.Visible = Program.ShowInfo();
         loggingCaption.Visible = loggingValue.Visible = Program.ShowInfo();
         loggingValue.Text = Program.IsLogging() ? Resources.Running : Resources.NotRunning;
         pollTimer.Interval = Program.IsFastMode() ? FastInterval : NormalInterval;
         charger = new ChargerLink(Settings.Default.ChargerPort);
         ShowNoReading(Resources.NotConnected);
      }

      internal string LogFile
      {
         get { return Path.Combine(Application.StartupPath, "BatteryMonitor.csv"); }
      }

      private void ChargeStateForm_Shown(object sender, EventArgs e)
      {
         // The first reading comes at once rather than one full interval later.
         Poll();
         pollTimer.Start();
      }

      private void pollTimer_Tick(object sender, EventArgs e)
      {
         Poll();
      }

      /// <summary>
      /// One status request; a garbled reply is skipped and the last reading stays shown.
      /// </summary>
      private void Poll()
      {
         // The UnauthorizedAccessException catch must come before the general one, which would
         // otherwise swallow it. A null reply means the reply was garbled; it changes nothing, so
         // the previous reading stays on screen.
         try
         {
            string reply = charger.RequestStatus();
            if (reply != null)
            {
               ShowReading(new ChargeState(reply));
            }
         }
         catch (UnauthorizedAccessException)
         {
            ShowNoReading(Resources.Busy);
         }
         catch (Exception)
         {
            ShowNoReading(Resources.NotConnected);
         }
      }

      private void ShowNoReading(string status)
      {
         statusValue.Text = status;
         voltageValue.Text = currentValue.Text = temperatureValue.Text = stateValue.Text = contactValue.Text =
            desiredCurrentValue.Text = pwmValue.Text = timeStampValue.Text = stateNumberValue.Text = Resources.NotAvailable;
         animationTimer.Stop();
         Icon = Resources.SmokeHead;
         notifyIcon.Icon = Resources.SmokeHeadTray;
         notifyIcon.Text = Resources.SmokeHeadbatterystate;
      }

      internal void ShowReading(ChargeState state)
      {
         statusValue.Text = Resources.Ok;
         voltageValue.Text = state.BatteryVoltageString;
         currentValue.Text = state.ChargeCurrentString;
         temperatureValue.Text = state.BatteryTemperatureString;
         stateValue.Text = state.ChargerStateDescription();
         contactValue.Text = state.PoorContact ? Resources.NotOk : Resources.Ok;
         desiredCurrentValue.Text = state.DesiredCurrentString;
         pwmValue.Text = state.PwmSettingString;
         timeStampValue.Text = state.TimeStampString;
         stateNumberValue.Text = state.ChargerStateString;
         string tip = Resources.SmokeHeadbatterystate + ": " + state.BatteryVoltageString + " V, " + stateValue.Text;
         // Cuts the tray tooltip to at most 63 characters: a 70-character tip keeps its first 63.
         notifyIcon.Text = tip.Length < 64 ? tip : tip.Substring(0, 63);

         // Stopped first so that only the charging branch leaves it running; poor contact outranks
         // trickle charge, which outranks charging.
         animationTimer.Stop();
         if (state.PoorContact)
         {
            Icon = Resources.SmokeHeadBad;
            notifyIcon.Icon = Resources.SmokeHeadBadTray;
         }
         else if (state.IsTrickleCharge())
         {
            Icon = Resources.SmokeHeadCharged;
            notifyIcon.Icon = Resources.SmokeHeadChargedTray;
         }
         else if (state.IsCharging())
         {
            animationTimer.Start();
            // Shows a frame at once rather than after the first 500 ms interval.
            animationTimer_Tick(this, EventArgs.Empty);
         }
         else
         {
            Icon = Resources.SmokeHead;
            notifyIcon.Icon = Resources.SmokeHeadTray;
         }

         string balloon = BalloonText(state);
         // A balloon shows only when the message changes. A null text, as while charging, still
         // overwrites lastBalloon, so the same message after a charging spell pops up again.
         if (balloon != null && balloon != lastBalloon)
         {
            // Only the good and return messages get the information icon; every other message gets
            // the warning icon.
            bool problem = balloon != Resources.baloonTextGood && balloon != Resources.baloonTextReturn;
            notifyIcon.BalloonTipTitle = Resources.ProgTitle;
            notifyIcon.BalloonTipText = balloon;
            notifyIcon.BalloonTipIcon = problem ? ToolTipIcon.Warning : ToolTipIcon.Info;
            notifyIcon.ShowBalloonTip(5000);
         }
         lastBalloon = balloon;

         if (Program.IsLogging())
         {
            File.AppendAllText(LogFile, state.ToString() + Environment.NewLine);
         }
      }

      private static string BalloonText(ChargeState state)
      {
         if (state.PoorContact)
         {
            return Resources.baloonTextBad;
         }
         if (state.IsOffCharge())
         {
            if (state.BatteryVoltage < CriticalVoltage)
            {
               return Resources.baloonTextCriticalBattery;
            }
            return state.BatteryVoltage < WarningVoltage ? Resources.baloonTextWarningBattery : Resources.baloonTextReturn;
         }
         return state.IsTrickleCharge() ? Resources.baloonTextGood : null;
      }

      private void animationTimer_Tick(object sender, EventArgs e)
      {
         // Advances before drawing, so after frame 2 comes frame 0.
         frame = (frame + 1) % chargingIcons.Length;
         Icon = chargingIcons[frame];
         notifyIcon.Icon = chargingTrayIcons[frame];
      }

      /// <summary>
      /// Minimised, the monitor lives in the tray; a double click on the tray icon brings it back.
      /// </summary>
      private void ChargeStateForm_Resize(object sender, EventArgs e)
      {
         ShowInTaskbar = WindowState != FormWindowState.Minimized;
      }

      private void notifyIcon_DoubleClick(object sender, EventArgs e)
      {
         // Restoring the window fires Resize, which brings the taskbar button back.
         WindowState = FormWindowState.Normal;
         Activate();
      }

      protected override void OnFormClosed(FormClosedEventArgs e)
      {
         // The timer stops before the link is disposed, so no tick polls a closed link; hiding the
         // icon removes it from the tray.
         pollTimer.Stop();
         notifyIcon.Visible = false;
         charger.Dispose();
         base.OnFormClosed(e);
      }
   }
}
