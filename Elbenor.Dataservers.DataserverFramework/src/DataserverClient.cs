/*
 * Serves one TCP connection on its own thread. HandleComms reads bytes into a buffer that persists
 * across reads and splits complete lines, ended by CR or LF, into upper-case ASCII commands. It
 * raises ExitReceived for EXIT and passes every other command to the command scheduler, with this
 * client as the reply target. Bytes after the last line end stay buffered until the rest of the
 * line arrives. Replies go out through WriteLine as UTF-8 text plus a newline, and when the read
 * loop ends the client closes itself and raises Disconnected.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Elbenor.Dataservers.DataserverFramework
{
    public class DataserverClient : TcpClient, IDataserverClient
    {
        public event EventHandler<EventArgs> Disconnected;
        public event EventHandler<EventArgs> ExitReceived;

        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// The socket must already be connected. The reading thread starts with Start, once the
        /// owner has subscribed to the events, so a command sent at once is not lost.
        /// </summary>
        public DataserverClient(Socket socket)
        {
            Client = socket;
            _id = Guid.NewGuid();
            _connected = true;
            _commandScheduler = CommandScheduler.Instance;
            // The thread is created here but only started by Start.
            _commsThread = new Thread(HandleComms);
            _commsThread.Name="Client ID:"+Id.ToString();
        }

        public void Start()
        {
            _commsThread.Start();
        }

        /// <summary>
        /// Clearing _connected stops the read loop at its next check. Before Start has run
        /// clientStream is still null, so only the flag changes.
        /// </summary>
        public void Disconnect()
        {
            if (clientStream != null)
                clientStream.Close();
            _connected = false;
        }

        public void WriteLine(string data)
        {
            try
            {
                // Each reply is logged with the prefix ST:, while received commands are logged
                // with SR:.
                DataLogger.Instance.Log("ST:", data);
                byte[] dataBytes = Encoding.UTF8.GetBytes(data + Environment.NewLine);
                clientStream.Write(dataBytes, 0, dataBytes.Length);
            }
            catch (Exception ex)
            {
                // A failed write is logged and not rethrown, so the command that called WriteLine
                // carries on as if the reply had gone out.
                string msg = ex.Message;
                DataLogger.Instance.Log("Exception caught in WriteLine :", ex);
            }
        }

        private void HandleComms()
        {
            // clientStream is assigned here, on the reading thread, so WriteLine can send only
            // after this line has run.
            clientStream = GetStream();
            byte[] message = new byte[1024];
            List<byte> totalBytes = new List<byte>();
            Int32 numberOfBytesRead = 0;

            while (_connected && clientStream.CanRead)
            {
                try
                {
                    // Reading repeats while the socket reports more data, so bytes that arrived
                    // together are split into commands as one batch.
                    do
                    {
                        numberOfBytesRead = clientStream.Read(message, 0, 1024);

                        for (int i = 0; i < numberOfBytesRead; i++)
                            totalBytes.Add(message[i]);
                    } while (clientStream.DataAvailable);
                }
                catch (System.IO.IOException ioEx)
                {
                    {
                        if (ioEx.InnerException is SocketException)
                        {
                            SocketException socketEx = ioEx.InnerException as SocketException;
                            // These two socket error codes end the loop quietly. Other IO errors
                            // are logged, and the loop goes on to the count check below.
                            if (socketEx.ErrorCode == 10004 || socketEx.ErrorCode == 10054)
                            {
                                //nothing to do
                                break;
                            }
                            else
                            {
                                string msg = ioEx.Message;
                                DataLogger.Instance.Log("Excpetion in HandleComms:", msg);
                            }
                        }
                    }
                    
                }
                
                // A count of 0 means the peer closed the connection, or that the read which failed
                // was the first of this pass; either way the loop ends.
                if (numberOfBytesRead == 0)
                    break;

                // Called even when no line end has arrived; the partial bytes stay in totalBytes
                // for the next pass.
                HandleIncomingCommands(totalBytes);

                numberOfBytesRead = 0;

                Array.Clear(message, 0, message.Length);
            }

            Close();

            if (Disconnected != null)
                Disconnected(this, null);
        }

        private void HandleIncomingCommands(List<byte> totalBytes)
        {
            List<string> commands = ProcessBytesList(totalBytes);

            if (commands != null && commands.Count > 0)
                foreach (string command in commands)
                {
                    DataLogger.Instance.Log("SR:", command);
                    // EXIT is consumed here and never reaches the scheduler.
                    if (!FilterSpecialCommand(command))
                        _commandScheduler.ScheduleCommand(this, command);
                }
        }

        /// <summary>
        /// For "AB\r\nCD\r\n" the first line end is at 2, giving "AB". The CR and LF at 2 and 3 are
        /// skipped, and "CD" runs from 4 to the CR at 6. The final LF is the last byte, so the
        /// buffer is cleared and ["AB","CD"] is returned.
        /// </summary>
        private List<string> ProcessBytesList(List<byte> totalBytes)
        {
            List<string> commands = new List<string>();

            byte[] totalBytesArray = totalBytes.ToArray();
            int startStringIndex = 0;
            int endStringIndex = GetEndOfLineIndex(ref totalBytesArray);

            // With no line end anywhere, nothing is returned and totalBytes keeps every byte.
            if (endStringIndex < 0)
                return commands;

            // The first command starts at 0, so the index of its line end is also its length.
            commands.Add(Encoding.ASCII.GetString(totalBytesArray, startStringIndex, endStringIndex).ToUpper());

            startStringIndex = endStringIndex; // point to index 1 greater than string ie required start position.

            while (startStringIndex < totalBytesArray.Length)
            {
                //loop through subsequent EOLS and ignore.
                while ((totalBytesArray[startStringIndex] == 0x0D || totalBytesArray[startStringIndex] == 0x0A) && startStringIndex < totalBytesArray.Length)
                {
                    // A run of CR and LF that reaches the final byte means every byte has been
                    // consumed, so the buffer is emptied.
                    if (startStringIndex == (totalBytesArray.Length - 1))
                    {
                        totalBytes.Clear();
                        return commands; //reached end of list - clear totalBytes list
                    }
                    else
                        startStringIndex++;
                }
                if (startStringIndex < totalBytesArray.Length)
                {
                    //find end of string - where next EOL is
                    int endStringIndex2 = startStringIndex;
                    while ((totalBytesArray[endStringIndex2] != 0x0D) && (totalBytesArray[endStringIndex2] != 0x0A) && endStringIndex2 < totalBytesArray.Length)
                    {
                        // A line that reaches the last byte without an end is incomplete, so the
                        // bytes before it are dropped and the line itself is kept. For "AB\r\nCD",
                        // RemoveRange(0, 4) leaves "CD" for the next read.
                        if (endStringIndex2 == (totalBytesArray.Length - 1))
                        {
                            totalBytes.RemoveRange(0, startStringIndex);
                            return commands;
                        }
                        else
                            endStringIndex2++;
                    }
                    if (endStringIndex2 > startStringIndex)
                    {
                        commands.Add(Encoding.ASCII.GetString(totalBytesArray, startStringIndex, (endStringIndex2 - startStringIndex)).ToUpper());
                        startStringIndex = endStringIndex2; // point to index 1 greater than string ie required start position.
                    }
                }
            }

            totalBytes.Clear();
            return commands;

        }

        private bool FilterSpecialCommand(string command)
        {
            //filter any command that has an internal exceptional handling and don't pass to the command scheduler

            bool found = false;
            command = command.ToUpper();

            if (command == "EXIT")
            {
                if (ExitReceived != null)
                    ExitReceived(this, null);

                found = true;
            }

            return found;
        }

        /// <summary>
        /// Returns the index of whichever of CR or LF comes first, or -1 when neither is present;
        /// for "AB\nC\r" it returns 2.
        /// </summary>
        private int GetEndOfLineIndex(ref byte[] newmessage)
        {
            int ReturnIndex = Array.IndexOf<byte>(newmessage, 0x0D);
            int NewLineIndex = Array.IndexOf<byte>(newmessage, 0x0A);
            int notFound = -1;

            if (ReturnIndex > -1 && NewLineIndex > -1)
            {
                // both '\r' and '\n' were found in the array
                if (ReturnIndex < NewLineIndex)
                    return (ReturnIndex); //left most
                else
                    return (NewLineIndex); //left most
            }
            else
            {
                // one or other '\r' or '\n' are found
                if (ReturnIndex > -1)
                    return (ReturnIndex); // found '\r'
                else
                {
                    if (NewLineIndex > -1)
                        return (NewLineIndex); //found '\n'
                    else
                        return (notFound); //not found
                }

            }
        }

        /// <summary>
        /// The scheduler singleton, fetched once in the constructor.
        /// </summary>
        private CommandScheduler _commandScheduler;
        private bool _connected;
        private NetworkStream clientStream;
        private Thread _commsThread;
        /// <summary>
        /// Created in the constructor and exposed as Id through IDataserverClient.
        /// </summary>
        private Guid _id;
    }
}
