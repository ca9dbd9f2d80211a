using System;
using System.Collections.Generic;
using System.Threading;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.VCAND32
{
	/// <summary>
	/// Vector CAN device interface control.
	/// <para>Vector Communications</para>
	/// </summary>
	public class VCAND32Channel : Channel
	{
		// Error numbers reported by this channel
		private const ErrorNumberType NotSupportedErrorNumber = (ErrorNumberType)0x100002;
		/// <summary>
		/// Returned by Receive as a Minor error when no frame arrives within the timeout, so
		/// callers can treat it as a poll miss rather than a failure.
		/// </summary>
		private const ErrorNumberType BufferEmptyErrorNumber = (ErrorNumberType)0x10030001;

		// Channel parameters
		protected UInt64 _accessMask;
		protected UInt64 _permissionMask;
		protected UInt64 _txMask;
		protected UInt32 _flags;
		private UInt32 _hwIndex;  // Device ID as returned from device
		private UInt32 _hwChannel;  // Channel on device as returned from device

		private int _eventHandle;
		protected Queue<Message> _rxQueue = new Queue<Message>(255);
		private object _rxQueueLock = new object();
		/// <summary>
		/// Per channel, so setting it from this channel's StopComms ends only this channel's
		/// receive loop, and each RXThread start clears it for this channel only.
		/// </summary>
		private int _mustQuit;

		/// <summary>
		/// Initialise the device and link to required protocol
		/// </summary>
		/// <param name="device">Device</param>
		/// <param name="protocol">Protocol to use</param>
		/// <param name="config">Channel configuration</param>
		public VCAND32Channel(Device device, Protocol protocol, Configuration config)
			: base(device, protocol, config)
		{
		}

		/// <summary>
		/// This function is only used to flush the buffers that aren't used by the Vector XL driver. 
		/// This can't be done by the base Channel class, because SetupBuffers can only be called by 
		/// the Device class, since the Channel instance must be initialized with the appropriate parameters.
		/// </summary>
		internal void FlushBuffer()
		{
			lock (_rxQueueLock)
			{
				_rxQueue.Clear();
			}
		}

		#region properties
		/// <summary>
		/// Event handle for getting data
		/// </summary>
		public int EventHandle
		{
			get { return _eventHandle; }
			set { _eventHandle = value; }
		}

		/// <summary>
		/// Number of messages in Rx buffer
		/// </summary>
		public int QueuedMessages
		{
			// Read without taking _rxQueueLock, so the count may already be stale when used.
			get { return _rxQueue.Count; }
		}

		/// <summary>
		/// Hardware index of device
		/// </summary>
		public UInt32 HwIndex
		{
			get { return _hwIndex; }
			set { _hwIndex = value; }
		}

		/// <summary>
		/// Channel in device
		/// </summary>
		public UInt32 HwChannel
		{
			get { return _hwChannel; }
			set { _hwChannel = value; }
		}
		
		/// <summary>
		/// Access mask of device
		/// </summary>
		public UInt64 AccessMask
		{
			get { return _accessMask; }
			set { _accessMask = value; }
		}

		/// <summary>
		/// Permission mask of device
		/// </summary>
		public UInt64 PermissionMask
		{
			get { return _permissionMask; }
			set { _permissionMask = value; }
		}

		/// <summary>
		/// TX mask of device
		/// </summary>
		public UInt64 TxMask
		{
			get { return _txMask; }
			set { _txMask = value; }
		}

		/// <summary>
		/// Channel initialisation flags
		/// </summary>
		public UInt32 Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}
		#endregion //Properties

		/// <summary>
		/// Interface to allow for connection of the hardware without opening the port
		/// </summary>
		/// <returns>Error status of result</returns>
		public override Error InitChannel()
		{
			return null;
		}
		/// <summary>
		/// Closes the connection to the CAN devices and frees up system resources for other 
		/// applications/interfaces to use.</summary>
		/// <returns>Error status of result</returns>
		public override Error Close()
		{
			return null;
		}

		/// <summary>Reset is not supported by this channel; an error is always returned</summary>
		/// <returns>Error status of result</returns>
		public override Error Reset()
		{
			return new Error(new NotImplementedException(), ErrorLevel.Severe, NotSupportedErrorNumber, "VCAND Reset", string.Empty);
		}

		/// <summary>Starts comms on the open Channel.</summary>
		/// <returns>Error status of result</returns>
		public override Error StartComms(Message request, out Message response)
		{
			Error error = base.StartComms(request, out response);
			_isCommsRunning = error == null;
			return error;			
		}

		/// <summary>Stops comms on the open Channel, ends the receive thread and disconnects from the device</summary>
		/// <returns>Error status of result</returns>
		public override Error StopComms(Message request, out Message response)
		{
			// Raised before the device is stopped so RXThread leaves its loop within one 1000 ms
			// wait instead of reading from a stopped driver.
			Interlocked.Exchange(ref _mustQuit, 1);
			response = null;
			_isCommsRunning = false;

			Message innerResponse = null;
			Device.StopComms(this, Protocol.WrapMessage(request), out innerResponse);
			response = Protocol.UnwrapMessage(innerResponse);
			return Device.Disconnect(this);
		}

		/// <summary>
		/// Receive data from a Channel
		/// </summary>
		/// <param name="response">Send a request, get a response (ie Call and Response)</param>
		/// <returns>Error status of result</returns>
		public override Error Receive(out Message response)
		{
			Error error = null;
			response = null;
			// Polls up to 100 times, sleeping a hundredth of _rxTimeout between tries, so the
			// total wait is about _rxTimeout. For example, 2000 ms gives 100 sleeps of 20 ms. If
			// _rxTimeout is under 100, integer division gives a sleep of 0 and the loop only
			// yields.
			for (int i = 0; i < 100; i++)
			{
				// The lock is released before sleeping so RXThread can enqueue meanwhile.
				lock (_rxQueueLock)
				{
					if (_rxQueue.Count > 0)
					{
						response = _rxQueue.Dequeue();
						break;
					}
				}
				Thread.Sleep(_rxTimeout / 100);
			}
			if (response == null)
			{
				error = new Error(new Exception("Buffer Empty"), ErrorLevel.Minor, BufferEmptyErrorNumber, "Buffer Empty", string.Empty);
			}
			return error;
		}

		/// <summary>
		/// The message layout is the 4-byte CAN id, most significant byte first, followed by the
		/// whole data array. For id 0x7E8 the prefix is 00 00 07 E8. The data array is copied in
		/// full regardless of the frame's length field.
		/// </summary>
		private static Message ConvertXLEventToMessage(vxlapi_NET20.XLClass.xl_event rxEvent)
		{
			List<byte> barray = new List<byte>
			{
				(byte) ((rxEvent.tagData.can_Msg.id & 0xFF000000) >> 24),
				(byte) ((rxEvent.tagData.can_Msg.id & 0x00FF0000) >> 16),
				(byte) ((rxEvent.tagData.can_Msg.id & 0x0000FF00) >> 8),
				(byte) (rxEvent.tagData.can_Msg.id & 0X000000FF)
			};
			barray.AddRange(rxEvent.tagData.can_Msg.data);
			return new Message(barray);
		}

		public override Error TesterPresent()
		{
			return new Error(new NotImplementedException(), ErrorLevel.Severe, NotSupportedErrorNumber, "VCAND TesterPresent", string.Empty);
		}
		/// <summary>
		/// Internal thread for retrieving of data and putting it into the Rx queue.
		/// This thread is triggered by events in the Vector XL driver.
		/// </summary>
		internal void RXThread()
		{
			int thread_ID = System.Threading.Thread.CurrentThread.GetHashCode();
			System.Threading.Thread.CurrentThread.Name = "RxThread" + "(" + thread_ID + ")";

			// Cleared at start so a previous StopComms does not end this thread at once.
			_mustQuit = 0;

			vxlapi_NET20.XLClass.xl_event receivedEvent = new vxlapi_NET20.XLClass.xl_event();

			vxlapi_NET20.XLClass.XLstatus xlStatus = new vxlapi_NET20.XLClass.XLstatus();
			System.Threading.AutoResetEvent xlEvWaitHandle = new System.Threading.AutoResetEvent(false);
			// The wait handle is pointed at the driver's notification event from EventHandle, so
			// EventHandle must be set before this thread starts.
			xlEvWaitHandle.Handle = (IntPtr)EventHandle;

			while (_mustQuit == 0)
			{
				try
				{
					// The 1-second timeout bounds how long a stop request waits to be noticed when
					// no traffic arrives.
					if (xlEvWaitHandle.WaitOne(1000, true))
					{
						// Reset to 0 so the drain loop runs at least once per signal. The driver
						// queue is then read until it reports empty or error, since one signal can
						// cover several events.
						xlStatus = (vxlapi_NET20.XLClass.XLstatus)0;
						while ((xlStatus == vxlapi_NET20.XLClass.XLstatus.XL_SUCCESS) && (_mustQuit == 0))
						{
							System.Diagnostics.Debug.Print("xlStatus = {0}", (int)xlStatus);
							xlStatus = ((VCAND32Device)Device).Driver.XL_Receive(Id.Value, ref receivedEvent);
							System.Diagnostics.Debug.Print("LEFT XL_Receive()");
							// Event tag 1 (receive message) specifies a received CAN message
							if ((xlStatus == vxlapi_NET20.XLClass.XLstatus.XL_SUCCESS) && (receivedEvent.tag == 1))
							{
								// filter out error frames (0x01), remote frames (0x10), overruns (0x02),
								// error-line frames (0x04), tx completed (0x40) and tx requests (0x80)
								if (((receivedEvent.tagData.can_Msg.flags & 0x01) != 0x01)
									 && ((receivedEvent.tagData.can_Msg.flags & 0x10) != 0x10)
									 && ((receivedEvent.tagData.can_Msg.flags & 0x02) == 0)
									 && ((receivedEvent.tagData.can_Msg.flags & 0x04) == 0)
									 && ((receivedEvent.tagData.can_Msg.flags & 0x40) == 0)
									 && ((receivedEvent.tagData.can_Msg.flags & 0x80) == 0))
								{
									Message message = ConvertXLEventToMessage(receivedEvent);
									// Enqueued under the lock because Receive and FlushBuffer
									// touch the queue from other threads. The event is raised
									// outside the lock so handlers can call Receive.
									lock (_rxQueueLock)
									{
										_rxQueue.Enqueue(message);
										System.Diagnostics.Debug.Print("LEFT _rxQueue.Enqueue");
									}
									OnReceivedData(new ReceivedDataEventArgs(message));
								}
							}
						}
					}
				}
				catch (System.IO.IOException)
				{
				}
			}
		}

		/// <summary>
		/// Receive a number of responses from the device
		/// </summary>
		/// <param name="responses">Responses</param>
		/// <param name="pNumMsgs">Number of responses</param>
		/// <returns>Error status of result</returns>
		public override Error ReceiveMultiple(out Message[] responses, int pNumMsgs)
		{
			responses = null;
			return new Error(new NotImplementedException(), ErrorLevel.Severe, NotSupportedErrorNumber, "VCAND ReceiveMultiple", string.Empty);
		}

	}
}
