// Stand-in for the smoke head's charger, a device. It listens on 127.0.0.1:<port> (default 4001)
// and answers each status request line ("S") with the charger's status reply
// "voltage current temperature desiredCurrent pwm state" in raw units, from a simulated battery:
// on the charger each request moves the charge on (starting, fast, terminating, top-up, trickle)
// and raises the voltage; off the charger the voltage falls. Lines typed on stdin change it:
// "off" lifts the head off the charger, "on" puts it back, "contact" toggles poor contact,
// "garble" sends one garbled reply.
namespace SmokeHeadCharger
{
   using System;
   using System.IO;
   using System.Net;
   using System.Net.Sockets;
   using System.Threading;

   internal static class Program
   {
      private static readonly object battery = new object();
      private static double voltage;
      private static int state;
      private static bool onCharger = true;
      private static bool poorContact;
      private static bool garble;

      private static void Main(string[] args)
      {
         int port = args.Length > 0 ? int.Parse(args[0]) : 4001;
         voltage = args.Length > 1 ? double.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 22.5;
         onCharger = !(args.Length > 2 && args[2] == "off");
         var listener = new TcpListener(IPAddress.Loopback, port);
         listener.Start();
         Console.WriteLine("Charger stand-in on 127.0.0.1:" + port);
         new Thread(ReadCommands) { IsBackground = true }.Start();
         while (true)
         {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
         }
      }

      private static void ReadCommands()
      {
         string line;
         while ((line = Console.ReadLine()) != null)
         {
            lock (battery)
            {
               switch (line.Trim())
               {
                  case "off": onCharger = false; break;
                  case "on": onCharger = true; break;
                  case "contact": poorContact = !poorContact; break;
                  case "garble": garble = true; break;
               }
            }
         }
      }

      private static void Serve(TcpClient client)
      {
         using (client)
         using (var reader = new StreamReader(client.GetStream()))
         {
            var writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
            try
            {
               int c;
               while ((c = reader.Read()) >= 0)
               {
                  if (c == 'S')
                  {
                     writer.WriteLine(Step());
                  }
               }
            }
            catch (IOException)
            {
            }
         }
      }

      /// <summary>One request: move the simulated battery on and give its status reply.</summary>
      private static string Step()
      {
         lock (battery)
         {
            if (garble)
            {
               garble = false;
               return "5#0 10";
            }
            double desired = 0;
            if (!onCharger)
            {
               state = 0;
               voltage = Math.Max(19.0, voltage - 0.2);
            }
            else if (!poorContact)
            {
               if (state == 0) state = 1;
               else if (state == 1) state = 3;
               else if (state == 3 && voltage >= 28.5) state = 4;
               else if (state == 4) state = 5;
               else if (state == 5 && voltage >= 28.8) state = 6;
               desired = state == 3 ? 1.5 : state == 5 ? 0.3 : state == 6 ? 0.05 : 0;
               voltage = Math.Min(29.0, voltage + desired * 0.2);
            }
            double current = poorContact ? 0 : desired;
            double temperature = 22 + current * 4;
            int raw = state + (poorContact && onCharger ? 128 : 0);
            return string.Format("{0} {1} {2} {3} {4} {5}",
               (int)Math.Round((voltage - 16.9) / 0.02), (int)Math.Round(current / 0.0022),
               (int)Math.Round((temperature - 1) / 0.0586), (int)Math.Round(desired / 0.0022),
               (int)Math.Round(desired * 150), raw);
         }
      }
   }
}
