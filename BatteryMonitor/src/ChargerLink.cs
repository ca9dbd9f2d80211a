namespace BatteryMonitor
{
   using System;
   using System.IO;
   using System.IO.Ports;
   using System.Net.Sockets;
   using System.Text.RegularExpressions;

   /// <summary>
   /// The link to the smoke head's charger: sends a status request and returns the charger's
   /// status reply, six space-separated numbers (see ChargeState). The charger sits on a serial
   /// port ("COM1") or behind a network link ("host:port"), as the ChargerPort setting says.
   /// </summary>
   internal class ChargerLink : IDisposable
   {
      private const string StatusRequest = "S\r";
      private static readonly Regex ReplyFormat = new Regex(@"^\d+( \d+){5}$");

      private readonly string portName;
      private SerialPort serialPort;
      private TcpClient tcpClient;
      private StreamReader reader;
      private Stream stream;

      public ChargerLink(string portName)
      {
         this.portName = portName;
      }

      /// <summary>
      /// Returns the reply, or null when it is garbled. Throws IOException or SocketException when
      /// the charger can't be reached, UnauthorizedAccessException when its port is in use.
      /// </summary>
      public string RequestStatus()
      {
         try
         {
            if (stream == null)
            {
               Open();
            }
            byte[] request = System.Text.Encoding.ASCII.GetBytes(StatusRequest);
            stream.Write(request, 0, request.Length);
            string reply = reader.ReadLine();
            if (reply == null)
            {
               throw new IOException("The charger closed the link.");
            }
            reply = reply.Trim();
            return ReplyFormat.IsMatch(reply) ? reply : null;
         }
         catch (Exception)
         {
            Close();
            throw;
         }
      }

      private void Open()
      {
         int colon = portName.LastIndexOf(':');
         if (colon > 0)
         {
            tcpClient = new TcpClient();
            tcpClient.ReceiveTimeout = 2000;
            tcpClient.Connect(portName.Substring(0, colon), int.Parse(portName.Substring(colon + 1)));
            stream = tcpClient.GetStream();
         }
         else
         {
            serialPort = new SerialPort(portName, 9600);
            serialPort.ReadTimeout = 2000;
            serialPort.Open();
            stream = serialPort.BaseStream;
         }
         reader = new StreamReader(stream, System.Text.Encoding.ASCII);
      }

      public void Close()
      {
         if (tcpClient != null) tcpClient.Close();
         if (serialPort != null) serialPort.Close();
         tcpClient = null;
         serialPort = null;
         stream = null;
         reader = null;
      }

      public void Dispose()
      {
         Close();
      }
   }
}
