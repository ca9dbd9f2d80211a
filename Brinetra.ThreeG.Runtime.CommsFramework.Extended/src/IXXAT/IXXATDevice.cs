/*
 * Drives an IXXAT CAN interface in listen-only mode and buffers each received frame until a caller
 * polls for it. StartComms takes the first enumerated device and opens a channel and controller
 * socket at the configured bitrate, with acceptance and logging filters. It then starts the line
 * and launches a background receive thread. That thread waits on the reader's event, turns data,
 * remote and error frames into LoggedMessage objects with wall-clock timestamps, and pushes them
 * onto a queue under a lock, which ReceiveMultiple drains. The device handles, the queue and the
 * quit flag are all static, so every instance shares one device, and StopComms or Close raise the
 * flag so the thread exits and releases the VCI objects.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using Ixxat.Vci3;
using Ixxat.Vci3.Bal;
using Ixxat.Vci3.Bal.Can;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Filters;
using CanFilter = Ixxat.Vci3.Bal.Can.CanFilter;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.IXXAT
{
    public class IXXATDevice : Device
    {
        /// <summary>
        /// Zero while the receive thread should keep running. StartComms clears it before starting
        /// the thread, and StopComms and Close set it to 1 with Interlocked.Exchange. RXThread
        /// checks it only after each wait returns, so it exits within roughly 100 ms of the flag
        /// being set.
        /// </summary>
        private static int mMustQuit = 0;
        /// <summary>
        /// Guards msgQueue, which the receive thread fills and ReceiveMultiple drains from the
        /// caller's thread.
        /// </summary>
        private static object locker = new object();
        private static Queue<LoggedMessage> msgQueue;
        /// <summary>
        /// The VCI handles below are opened by SelectDevice and InitSocket and read by the receive
        /// thread. DisposeObjects releases them and sets them back to null.
        /// </summary>
        private static IVciDevice mDevice;
        private static ICanControl mCanCtl;
        private static ICanChannel mCanChn;
        private static ICanMessageWriter mWriter;
        private static ICanMessageReader mReader;
        private static Thread rxThread;
        private static AutoResetEvent mRxEvent;
        /// <summary>
        /// Converts a raw hardware timestamp count into TimeSpan ticks of 100 ns each. StartComms
        /// sets it from the controller's clock frequency and divisor, once the controller socket
        /// exists.
        /// </summary>
        private static float mTimeStampMultiplier = 0;
        /// <summary>
        /// Wall-clock time taken just after the line starts; each frame's scaled hardware timestamp
        /// is added to it to produce a DateTime.
        /// </summary>
        private static DateTime logStartDateTime;

        public IXXATDevice()
        {
            _driverLoaded = true;
            _isOpen = true;
            _inError = false;

            // Because the queue is static, constructing another instance replaces the shared queue
            // and discards any messages still waiting in it.
            lock (locker)
            {
                msgQueue = new Queue<LoggedMessage>(200000);
            }
        }

        public override DataTypes.Errors.Error Ping()
        {
            return null;
        }

        public override DataTypes.Errors.Error Open()
        {
            DataTypes.Errors.Error err = SelectDevice();

            return err;
        }

        /// <summary>
        /// Maps the channel's DataRate setting to a CAN bitrate, then initialises the sockets. A
        /// missing DataRate leaves strDataRate null, which falls to the default case and returns an
        /// Invalid DataRate error without touching the hardware.
        /// </summary>
        public override DataTypes.Errors.Error Connect(Channel channel)
        {
            string strDataRate = null;

            //Get the name of the DataRate for this channel
            if (channel.Config.GetDefaultDictionary().ContainsKey("DataRate"))
            {
                strDataRate = channel.Config.GetDefaultDictionary()["DataRate"];
            }

            CanBitrate bitrate = CanBitrate.Empty;

            switch (strDataRate)
            {
                // 33000 uses explicit bit-timing values instead of a predefined CiA rate. The
                // other cases need an exact string match, so "500000" works but "500k" or "500000
                // " returns the error below.
                case "33000": bitrate = new CanBitrate(0xD5, 0x35, "SingleWire_33.1K"); break;
                case "50000": bitrate = CanBitrate.Cia50KBit; break;
                case "125000": bitrate = CanBitrate.Cia125KBit; break;
                case "250000": bitrate = CanBitrate.Cia250KBit; break;
                case "500000": bitrate = CanBitrate.Cia500KBit; break;
                case "1000000": bitrate = CanBitrate.Cia1000KBit; break;
                default: return new DataTypes.Errors.Error(new Exception("Invalid DataRate: " + strDataRate), ErrorLevel.Error,
                        (ErrorNumberType)0x10040003,
                        "Invalid DataRate: " + strDataRate, string.Empty);
            }

            // If a controller from an earlier connect is still held and its line already reports
            // standard mode enabled, the existing sockets are kept and no second set is opened.
            if (mCanCtl != null)
            {
                if (mCanCtl.LineStatus.IsStdModeEnabled)
                {
                    return null;
                }
            }
            return InitSocket(0, bitrate, channel);
        }

        protected override DataTypes.Errors.Error ConnectChannel(Channel channel)
        {
            return null;
        }

        /// <summary>
        /// The first error returned by Open or Connect is returned before the line is started.
        /// </summary>
        public override DataTypes.Errors.Error StartComms(Channel channel, Message request, out Message response)
        {
            response = null;
            // After StopComms, the old receive thread may still be finishing its last wait and
            // then disposing the VCI objects. Joining it first keeps that disposal from running
            // against the handles opened below.
            if (rxThread != null && mMustQuit != 0)
            {
                rxThread.Join();
            }
            DataTypes.Errors.Error err = this.Open(); //Select Device
            if (err != null)
            {
                return err;
            }
            err = this.Connect(channel); //Init Socket
            if (err != null)
            {
                return err;
            }
            // The flag is cleared only after both steps succeed and before the new thread starts,
            // so the thread does not exit on its first check.
            mMustQuit = 0;
            response = null;

            // Worked example: a 1,000,000 Hz clock with divisor 1 gives 1e7 * (1 / 1e6) = 10 ticks
            // per count, so each count is one microsecond. The float cast makes the division
            // floating point, so a divisor smaller than the clock frequency does not truncate to
            // zero.
            mTimeStampMultiplier = (10e6F) * ((float)mCanCtl.TimeStampCounterDivisor / mCanCtl.ClockFrequency);

            mCanCtl.StartLine();

            logStartDateTime = DateTime.Now; //Used to correct Timestamps as they come in from the device.

            // The receive thread is started last, after every handle and value it reads is in
            // place.
            rxThread = new Thread(new ThreadStart(RXThread));
            rxThread.Name = "IXXATRXThread";
            rxThread.Priority = ThreadPriority.AboveNormal;
            rxThread.Start();
            return null;
        }

        public override DataTypes.Errors.Error Send(Channel channel, Message message)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.Send", string.Empty);
        }

        public override DataTypes.Errors.Error SendMultiple(Channel channel, Message[] messages)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.SendMultiple", string.Empty);
        }

        public override DataTypes.Errors.Error Receive(Channel channel, out Message response)
        {
            response = null;
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.Receive", string.Empty);
        }

        public override DataTypes.Errors.Error Disconnect(Channel channel)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.Disconnect", string.Empty);
        }

        /// <summary>
        /// Stops and waits for the receive thread before disposing the shared VCI objects.
        /// </summary>
        public override DataTypes.Errors.Error Close()
        {
            // The thread exits after its current wait of at most 100 ms and disposes the objects
            // itself. The DisposeObjects call below then finds null fields, unless no thread was
            // ever started.
            Interlocked.Exchange(ref mMustQuit, 1);
            if (rxThread != null)
            {
                rxThread.Join();
            }
            DisposeObjects();
            return null;
        }

        public override DataTypes.Errors.Error AddFilters(Channel channel, List<Filter> filters)
        {

            return null;
        }

        public override DataTypes.Errors.Error CreateFilter(Channel channel, Filter requiredFilter)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.CreateFilter", string.Empty);
        }

        public override DataTypes.Errors.Error RemoveFilters(Channel channel, List<Filter> filters)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.RemoveFilters", string.Empty);
        }

        public override DataTypes.Errors.Error DeleteFilter(Channel channel, int filterId)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.DeleteFilter", string.Empty);
        }

        public override DataTypes.Errors.Error DeleteChannel(Channel channel)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.DeleteChannel", string.Empty);
        }

        public override DataTypes.Errors.Error AddToFunctLookupTable(Channel channel, byte address)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.AddToFunctLookupTable", string.Empty);
        }

        public override DataTypes.Errors.Error Reset()
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.Reset", string.Empty);
        }

        public override DataTypes.Errors.Error StopComms(Channel channel, Message request, out Message response)
        {
            // Stops the CAN line first, then raises the quit flag without waiting. The receive
            // thread finishes on its own and disposes the VCI objects, and StartComms joins it
            // before reopening.
            if (mCanCtl != null)
            {
                mCanCtl.StopLine();
            }

            Interlocked.Exchange(ref mMustQuit, 1);

            response = null;
            return null;
        }

        public override DataTypes.Errors.Error SetConfig(Channel channel, DeviceConfig[] configs)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.SetConfig", string.Empty);
        }

        public override DataTypes.Errors.Error GetConfig(Channel channel, ref DeviceConfig[] configs)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.GetConfig", string.Empty);
        }

        /// <summary>
        /// Dequeues up to pNumMsgs messages in arrival order under the lock and always returns a
        /// null error. Example: with 5 queued and pNumMsgs 3, three messages are returned and 2
        /// remain; with 2 queued, both are returned. An empty queue yields an empty array rather
        /// than null, and so does pNumMsgs 0.
        /// </summary>
        public override DataTypes.Errors.Error ReceiveMultiple(Channel channel, out Message[] response, int pNumMsgs)
        {
            int msgsToReceive = pNumMsgs;
            lock (locker)
            {
                if (msgQueue.Count > 0)
                {
                    if (msgQueue.Count < pNumMsgs)
                    {
                        msgsToReceive = msgQueue.Count;
                    }

                    response = new Message[msgsToReceive];

                    for (int i = 0; i < msgsToReceive; i++)
                    {
                        response[i] = (Message)msgQueue.Dequeue();
                    }
                }
                else
                {
                    response = new Message[0];
                }
            }

            return null;
        }

        protected override DataTypes.Errors.Error CheckForValidChannelId(Channel channel, string p)
        {
            return new DataTypes.Errors.Error(new NotImplementedException(), ErrorLevel.Fatal,
                            (ErrorNumberType)0x100002,
                            "IXXAT.CheckForValidChannelId", string.Empty);
        }

        #region Concrete Implementation
        /// <summary>
        /// Select a IXXAT CAN device, which can be accessed.
        /// </summary>
        /// <returns>the first enumerated IXXAT CAN device</returns>
        private static DataTypes.Errors.Error SelectDevice()
        {
            // Only the first device in the VCI list is used. The manager, list and enumerator are
            // released in the finally block, while the chosen device stays in mDevice until
            // DisposeObjects.
            IVciDeviceManager DevMgr = null;
            IVciDeviceList pList = null;
            System.Collections.IEnumerator pCollEnum = null;

            try
            {
                DevMgr = VciServer.GetDeviceManager();
                pList = DevMgr.GetDeviceList();
                pCollEnum = pList.GetEnumerator();
                pCollEnum.MoveNext();
                mDevice = pCollEnum.Current as IVciDevice;
                return null;
            }
            catch (Exception ex)
            {
                return new DataTypes.Errors.Error(new Exception("Error opening IXXAT device.", ex), ErrorLevel.Fatal,
                           (ErrorNumberType)0x10040001,
                           "IXXAT Device creation failed", string.Empty);
            }
            finally
            {
                DisposeVciObject(DevMgr);
                DisposeVciObject(pList);
                DisposeVciObject(pCollEnum);
            }
        }

        /// <summary>
        /// Initializes CAN socket, selects the CAN controller for
        /// a given CAN bit-rate and the socket's acceptance filters.
        /// <param name="bitrate">CAN bit-rate.</param>
        /// Selected bit-rate ICanControl interface is returned.
        /// </summary>
        private static DataTypes.Errors.Error InitSocket(byte canNo, CanBitrate bitrate, Channel channel)
        {
            // The bus access layer is used only to open the channel and control sockets on
            // controller canNo, which Connect passes as 0. It is disposed in finally, while both
            // sockets stay in the static fields.
            IBalObject pBalObj = null;

            try
            {
                pBalObj = mDevice.OpenBusAccessLayer();

                mCanChn = (ICanChannel)pBalObj.OpenSocket(canNo, typeof(ICanChannel));
                // Sets a receive FIFO of 1024 and a transmit FIFO of 128 entries, opened without
                // exclusive access.
                mCanChn.Initialize(1024, 128, false);

                mReader = mCanChn.GetMessageReader();
                // A threshold of 1 makes the reader signal mRxEvent as soon as a single frame is
                // in the FIFO; RXThread waits on this event.
                mReader.Threshold = 1;

                mRxEvent = new AutoResetEvent(false);
                mReader.AssignEvent(mRxEvent);

                mWriter = mCanChn.GetMessageWriter();
                mWriter.Threshold = 1;

                // The channel is activated before the controller line is initialised; the line
                // itself is started later by StartComms.
                mCanChn.Activate();

                mCanCtl = (ICanControl)pBalObj.OpenSocket(canNo, typeof(ICanControl));

                //Set the hardware so that we can receive both standard (11 bit) and extended (29 bit) message formats, and do not send ACKs.
                mCanCtl.InitLine(CanOperatingModes.Standard | CanOperatingModes.Extended | CanOperatingModes.ErrFrame | CanOperatingModes.ListOnly, bitrate);
                
                Dictionary<string, string> channelConfig = channel.Config.GetDefaultDictionary();

                // Both filters first get a zero pattern and zero mask. This setting stays in force
                // when the config lacks the pattern/mask pair or the mask is AcceptAll.
                mCanCtl.SetAccFilter(CanFilter.Std, 0x0, 0x0);
                mCanCtl.SetAccFilter(CanFilter.Ext,  0x0, 0x0);

                // The logging ID and range lists below are read only inside this branch. They are
                // ignored when either key is missing or the mask is AcceptAll.
                if (channelConfig.ContainsKey("AcceptanceFilterPattern") && channelConfig.ContainsKey("AcceptanceFilterMask"))
                {
                    if (channelConfig["AcceptanceFilterMask"] != "AcceptAll")
                    {
                        if (channelConfig["AcceptanceFilterMask"] == "RejectAll")
                        {
                            mCanCtl.SetAccFilter(CanFilter.Std, 0x80000000, 0xFFFFFFFF);
                            mCanCtl.SetAccFilter(CanFilter.Ext, 0x80000000, 0xFFFFFFFF);
                        }
                        else
                        {
                            // Both strings are parsed as hex without a 0x prefix. Example: mask
                            // "7FF" and pattern "7E8" become 0xFFE and 0xFD0 after the shift;
                            // since 0xFD0 is at most 0xFFF, the standard filter also gets 0xFD0
                            // and 0xFFE. If parsing throws, the values reached so far are used as
                            // they stand.
                            UInt32 filterPattern = 0, filterMask = 0;

                            try
                            {
                                filterMask = UInt32.Parse(channelConfig["AcceptanceFilterMask"], System.Globalization.NumberStyles.HexNumber);
                                filterPattern = UInt32.Parse(channelConfig["AcceptanceFilterPattern"], System.Globalization.NumberStyles.HexNumber);

                                //The device expects the IDs shifted up by one bit.
                                filterPattern = filterPattern << 1;
                                filterMask = filterMask << 1;
                            }
                            catch
                            {
                                //Not much we can do
                            }

                            //Set EXT filter so that it incorporates everything appropriate.
                            mCanCtl.SetAccFilter(CanFilter.Ext, filterPattern & 0x3FFFFFFF, filterMask);
                            
                            // A shifted pattern above 0xFFF cannot come from an 11-bit identifier,
                            // so the standard filter gets the same pair that RejectAll uses.
                            if (filterPattern <= 0xFFF)
                            {
                                mCanCtl.SetAccFilter(CanFilter.Std, filterPattern & 0xFFF, filterMask & 0xFFF);
                            }
                            else
                            {
                                mCanCtl.SetAccFilter(CanFilter.Std, 0x80000000, 0xFFFFFFFF);
                            }
                        }

                        // filterCount is shared with the range loop, so single IDs and ranges draw
                        // from one budget. This loop stops once 2048 IDs are counted, and range
                        // IDs are added only while the running count stays below 2048. Keys must
                        // be numbered from 0 without gaps, because the loop stops at the first
                        // missing index.
                        int filterIndex = 0;
                        int filterCount = 0;
                        while (channelConfig.ContainsKey("LoggingFilterID" + filterIndex.ToString()) && filterCount < 2048)
                        {
                            UInt32 filterId = 0;
                            filterCount++;
                            try
                            {
                                // The filter id from the filter xml file is multiplied by 2 because the LogFilterID0 in the config is saved as a 28 bit value, 
                                // even though it is a 29 bit value.
                                filterId = UInt32.Parse(channelConfig["LoggingFilterID" + filterIndex.ToString()], System.Globalization.NumberStyles.HexNumber);
                                filterId = (filterId << 1);

                                // The extended filter gets the exact ID with an all-ones 30-bit
                                // mask, and IDs that fit within 0xFFF after the shift also go to
                                // the standard filter. Example: "7E8" becomes 0xFD0 and goes into
                                // both; "18DAF110" becomes 0x31B5E220 and goes only into the
                                // extended list. A value that fails to parse is skipped but still
                                // counts toward the budget.
                                mCanCtl.AddFilterIds(CanFilter.Ext, filterId & 0x3FFFFFFF, 0x3FFFFFFF);

                                //Add this ID for std filter.
                                if (filterId <= 0xFFF)
                                {
                                    mCanCtl.AddFilterIds(CanFilter.Std, filterId, 0xFFF);
                                }
                            }
                            catch
                            {
                                //Not much we can do
                            }

                            filterIndex++;

                            // Added a wait because the device, of some reason, was not catching the packet that should be filtered. 
                            System.Threading.Thread.Sleep(1);

                        }

                        // Ranges are inclusive and use the same hex parsing and shift, and a start
                        // greater than its end adds nothing. Example: start "100" and end "102"
                        // add 0x200, 0x202 and 0x204 to both filters and count three against the
                        // budget. Every ID in a range is counted even after the budget is spent,
                        // but is added only while the count stays below 2048.
                        int filterRangeIndex = 0;
                        while (channelConfig.ContainsKey("LoggingFilterRangeStart" + filterRangeIndex.ToString())
                            && channelConfig.ContainsKey("LoggingFilterRangeEnd" + filterRangeIndex.ToString())
                            && filterCount < 2048)
                        {
                            uint filterRangeEnd = 0;
                            try
                            {

                                uint filterRangeStart;
                                // The filter id from the filter xml file is multiplied by 2 because the LogFilterID0 in the config is saved as a 28 bit value, 
                                // even though it is a 29 bit value.
                                filterRangeStart = UInt32.Parse(channelConfig["LoggingFilterRangeStart" + filterRangeIndex.ToString()], System.Globalization.NumberStyles.HexNumber);
                                filterRangeEnd = UInt32.Parse(channelConfig["LoggingFilterRangeEnd" + filterRangeIndex.ToString()], System.Globalization.NumberStyles.HexNumber);

                                for (uint filterIdRange = filterRangeStart; filterIdRange <= filterRangeEnd; filterIdRange++)
                                {
                                    filterCount++;
                                    uint filterId;
                                    filterId = filterIdRange;

                                    filterId = (filterId << 1);

                                    if (filterCount < 2048)
                                    {
                                        mCanCtl.AddFilterIds(CanFilter.Ext, filterId & 0x3FFFFFFF, 0x3FFFFFFF);

                                        //Add ID to standard filter.
                                        if (filterId <= 0xFFF)
                                        {
                                            mCanCtl.AddFilterIds(CanFilter.Std, filterId, 0xFFF);
                                        }
                                    }

                                }
                            }
                            catch
                            {
                                //Not much we can do

                            }

                            filterRangeIndex++;

                            // Added a wait because the device, of some reason, was not catching the packet that should be filtered. 
                            System.Threading.Thread.Sleep(1);

                        }
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                return new DataTypes.Errors.Error(new Exception("Error connecting to IXXAT device.", e), ErrorLevel.Fatal,
                            (ErrorNumberType)0x10045001,
                            "Error connecting to device", string.Empty);
            }
            finally
            {
                DisposeVciObject(pBalObj);
            }
        }

        private static void TransmitData()
        {
            CanMessage message;

            message = new CanMessage();
            message.TimeStamp = 0;
            message.Identifier = 0x100;
            message.FrameType = CanMsgFrameType.Data;
            message.DataLength = 8;

            for (byte i = 0; i < message.DataLength; i++)
            {
                message.set_Data(i, i);
            }

            mWriter.SendMessage(message);
        }

        /// <summary>
        /// Runs until mMustQuit becomes non-zero, then releases the VCI objects itself. Because
        /// each wait times out after 100 ms, the flag is rechecked even when no frames arrive.
        /// </summary>
        private static void RXThread()
        {
            CanMessage rxMessage;
            do
            {
                if (mRxEvent.WaitOne(100, false)) //interval reduced to 100ms from 1000 due to screen not updating properly 
                {
                    // All frames waiting in the FIFO are read on each signal, since several
                    // signals can merge into one.
                    while (mReader.ReadMessage(out rxMessage))
                    {
                        // gets CAN message properties

                        DateTime timestamp = logStartDateTime + new TimeSpan((long)(rxMessage.TimeStamp * mTimeStampMultiplier));
                        // Timestamp example: with 10 ticks per count, a hardware count of
                        // 2,500,000 adds 25,000,000 ticks, or 2.5 s, to logStartDateTime. Frames
                        // of any type other than data and error are read and dropped.
                        switch (rxMessage.FrameType)
                        {
                            case CanMsgFrameType.Data:
                                // Check if RTR bit is clear if found this indicates no data but a response on a specific
                                // identifier only if more data exists on a further packet ID
                                if (!rxMessage.RemoteTransmissionRequest)
                                {
                                    byte[] bytes = new byte[rxMessage.DataLength];
                                    for (int i = 0; i < rxMessage.DataLength; i++)
                                    {
                                        bytes[i] = rxMessage.get_Data(i);
                                    }
 
                                    // The full identifier is stored as FrameID; the address fields
                                    // are filled only for extended frames.
                                    LoggedMessage message = new LoggedMessage(bytes, timestamp);
                                    message.FrameID = (int)rxMessage.Identifier;

                                  
                                    if (rxMessage.ExtendedFrameFormat)
                                    {
                                        //Extended Frames 0x00PPSSTT
                                        message.SrcAddr = (int)rxMessage.Identifier & 0xFF;
                                        // Example: identifier 0x18DAF110 gives SrcAddr 0x10 and
                                        // TgtAddr 0xF1.
                                        message.TgtAddr = ((int)rxMessage.Identifier & 0xFF00) >> 8;
                                    }

                                    lock (locker)
                                    {
                                        msgQueue.Enqueue(message);
                                    }

                                }
                                else
                                {
                                    // RTR remote tranmission response, Data request on a packet id specified in the data packet
                                    // eg. Data packet 0x81 indicates packet ID 081 has data continued on the next packet. 
                                    // Therefore, the data length specifies the length and the message 
                                    // byte contains the Packet ID that has requested a response.
                                    LoggedMessage message = new LoggedMessage(new byte[] { (byte)rxMessage.DataLength }, timestamp);

                                    // The queued remote-frame message carries only its data length
                                    // as a single byte; FrameID and the addresses stay unset.
                                    lock (locker)
                                    {
                                        msgQueue.Enqueue(message);
                                    }
                                }
                                break;
                            case CanMsgFrameType.Error:
                                // Error frames are queued as a single zero byte with MessageType
                                // set to Log and no FrameID.
                                LoggedMessage gMessage = new LoggedMessage(new byte[] { 0 }, timestamp);
                                gMessage.MessageType = LoggedMessage.LoggedMessageType.Log;
                               
                                lock (locker)
                                {
                                    msgQueue.Enqueue(gMessage);
                                }
                                break;
                        }
                    }
                }
            }
            while (mMustQuit == 0);

            // The thread disposes the handles on exit, and Close and StartComms wait for this by
            // joining the thread.
            DisposeObjects();
        }

        /// <summary>
        /// Releases the reader, writer, channel, controller and device in that order, nulling each
        /// field. Since DisposeVciObject ignores null, running this again after the thread has
        /// already done so has no further effect.
        /// </summary>
        private static void DisposeObjects()
        {
            DisposeVciObject(mReader);
            mReader = null;

            DisposeVciObject(mWriter);
            mWriter = null;

            DisposeVciObject(mCanChn);
            mCanChn = null;

            DisposeVciObject(mCanCtl);
            mCanCtl = null;

            DisposeVciObject(mDevice);
            mDevice = null;
        }

        /// <summary>
        /// Objects that do not implement IDisposable are left alone.
        /// </summary>
        private static void DisposeVciObject(Object obj)
        {
            if (null != obj)
            {
                IDisposable pDispose;
                if (null != (pDispose = (obj as IDisposable)))
                {
                    pDispose.Dispose();
                    obj = null;
                }

            }
        }
        #endregion
    }
}
