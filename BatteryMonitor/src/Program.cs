namespace BatteryMonitor
{
   using System;
   using System.Linq;
   using System.Windows.Forms;

   /// <summary>
   /// The main application entry point.
   /// </summary>
   internal static class Program
   {
      /// <summary>
      /// Program modes set from the command line.
      /// </summary>
      private static bool fastMode = false;
      private static bool perfMon = false;
      private static bool logData = false;
      private static bool showInfo = false;

      /// <summary>
      /// The main entry point for the application.
      /// </summary>
      [STAThread]
      private static void Main(String[] args)
      {
         bool showHelp = false;

         foreach (var argument in args)
         {
            // Matching ignores case; unknown switches are skipped silently, and repeats are
            // harmless since each only sets its flag to true.
            if (argument.ToLower() == "/fastmode") 
            {
               fastMode = true;
            }
            else if (argument.ToLower() == "/perfmon")
            {
               perfMon = true;
            }
            else if( argument.ToLower() == "/logdata")
            {
               logData = true;
            }
            else if (argument.ToLower() == "/info")
            {
               showInfo = true;
            }
            else if (argument.ToLower() == "/?")
            {
               // Help is shown as soon as "/?" is seen, before the single-instance check, so it
               // appears even while another monitor runs; the form is then never started.
               MessageBox.Show(
                  Properties.Resources.Options,
                  Properties.Resources.ProgTitle);
               showHelp = true;
            }
         }

         bool isOnlyInstance = false;

         // The mutex name is shared by every process on the session, so a second launch gets
         // isOnlyInstance false and exits. The using block holds the mutex until
         // Application.Run returns, keeping later copies out for the monitor's whole lifetime.
         using (var Mutex = new System.Threading.Mutex(false, 
                       @"ElbenorBatteryMonitorMutex",
                       out isOnlyInstance))
         {
            // Checked the Mutex to make sure we're the only instance
            //   running and not displaying help or error messages.
            if (isOnlyInstance && !showHelp)
            {
               // Must run before any window is created, so it precedes Application.Run.
               Application.SetCompatibleTextRenderingDefault(false);
               Application.Run(new ChargeStateForm());
            }
         }

      }

      /// <summary>
      /// Return fastMode value.
      /// </summary>
      public static bool IsFastMode()
      {
         return fastMode;
      }

      /// <summary>
      /// Returns the perfMon value.
      /// </summary>
      public static bool PerformanceMonitor()
      {
         return perfMon;
      }

      /// <summary>
      /// Returns the logData value.
      /// </summary>
      public static bool IsLogging()
      {
         return logData;
      }

      /// <summary>
      /// Return the showInfo value.
      /// </summary>
      public static bool ShowInfo()
      {
         return showInfo;
      }
   }
}
