/*
 * Holds the process-wide error-handling state: retry settings read from configuration, a retry
 * counter, and device, comms and form status values. HandleError first tries to recover by
 * retrying over WiFi or USB, chosen from a registry value. It raises ErrorEvent only when no retry
 * is made, then returns the status held in the event data. Both retry paths share RetryCount,
 * which is reset whenever an error is finally reported. Feedback events ask subscribers to show
 * the connect form or refresh their status.
 */
using System;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Utilities.Parse;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Utilities;    //for FolderPath
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Brinetra.ThreeG.Utilities.WiFi;
using ErrorEventArgs = Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs;

namespace Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling
{
	#region ErrorHandlingModel
		public sealed class ErrorHandlingModel
		{
			#region singleton
            /// <summary>
            /// Runs once, on the first use of Instance. A missing setting leaves PerformErrorRetry
            /// false and ErrorRetryTotal 0, and a setting that is present but fails to parse sets
            /// those same values explicitly.
            /// </summary>
            private ErrorHandlingModel() 
			{
				RetryCount = 0;

				if (Brinetra.ThreeG.Utilities.Configuration.ConfigurationSettings.AppSettings.ContainsKey("PerformErrorRetry"))
				{
					bool TempPerformErrorRetry;
					if (ParseUtil.TryParse(ConfigurationSettings.AppSettings["PerformErrorRetry"], out TempPerformErrorRetry))
					{
						this.PerformErrorRetry = TempPerformErrorRetry;
					}
					else
					{
						this.PerformErrorRetry = false;
					}
				}

				if (Brinetra.ThreeG.Utilities.Configuration.ConfigurationSettings.AppSettings.ContainsKey("ErrorRetryTotal"))
				{
					byte TempErrorRetryTotal;
					if (ParseUtil.TryParse(ConfigurationSettings.AppSettings["ErrorRetryTotal"], out TempErrorRetryTotal))
					{
						this.ErrorRetryTotal = TempErrorRetryTotal;
					}
					else
					{
						ErrorRetryTotal = 0;
					}
				}
			}

            public static ErrorHandlingModel Instance
            {
                get
                {
                    return Nested.instance;
                }
            }

            /// <summary>
            /// Holding the instance in Nested means it is built lazily, on the first read of
            /// Instance, and only once per application domain.
            /// </summary>
            class Nested
            {
                // Explicit static constructor to tell C# compiler
                // not to mark type as beforefieldinit
                static Nested()
                {
                }

                internal static readonly ErrorHandlingModel instance = new ErrorHandlingModel();
            }
			#endregion

			#region Constants

			#endregion

			#region Private Member Variables

			private bool _smtpEmailEnabled = false;
			/// <summary>
			/// AttemptWiFiRetry passes this file's whole text to ReConnectToInterface, in place of
			/// the VCISSID setting.
			/// </summary>
			private string _dataFileName = "VCI_Config.ini";

			private Brinetra.ThreeG.Runtime.CommsFramework.Enumerations.AvailableDevices _deviceInUse =
				Runtime.CommsFramework.Enumerations.AvailableDevices.VCI;
			private DeviceStatus _deviceStatus = DeviceStatus.NotConnected;
			private CommsStatus _commsStatus = CommsStatus.NotRunning;
			private ExpandingFormStatus _expandingFormStatus = ExpandingFormStatus.NotShowing;

			#endregion

			#region Public properties

			public bool PerformErrorRetry { get; set; }
			public byte RetryCount { get; set; }
			public byte ErrorRetryTotal { get; set; }

			#endregion

			#region Public methods

			/// <summary>
			///  Use this method to restart the error retry count on the next scan or it will take
			///  longer to show the error
			/// </summary>
			/// <param name="state"></param>
			public void ResetErrorRetryCount(Object state)
			{
				// The state argument is not read. The object parameter matches the TimerCallback
				// delegate, so the method can be handed to a System.Threading.Timer.
				RetryCount = 0;
			}

			/// <summary>
			/// Makes at most one reconnect attempt in a row. With RetryCount 0 it tries, waits two
			/// seconds, sets the count to 1 and returns true; the next call finds 1, resets the
			/// count to 0 and returns false, so the error then gets reported. A reconnect that
			/// fails or throws raises a feedback event for the VCI connect form but still counts as
			/// a retry.
			/// </summary>
			public bool AttemptWiFiRetry()
			{
				WLANHelper wlanUtil = new WLANHelper();
				bool retryPerformed = false;
				string comPort = "";
				string strDeviceID = "";
				// The parts are joined by plain concatenation, so any path separators must already
				// be in the folder values.
				string file = FolderPath.CommonApplicationData
					+ ConfigurationSettings.AppSettings["CommonDataFolder"] + _dataFileName;

				// The file's content is used when the file exists and is non-empty; otherwise the
				// VCISSID setting is used.
				if (File.Exists(file))
				{
					StreamReader sr = new StreamReader(file);
					comPort = sr.ReadToEnd();
					sr.Close();
					if (String.IsNullOrEmpty(comPort))
					{
						comPort = ConfigurationSettings.AppSettings["VCISSID"];
					}
				}
				else
				{
					comPort = ConfigurationSettings.AppSettings["VCISSID"];
				}

				try
				{
					strDeviceID = ConfigurationSettings.AppSettings["DEVICEID"];
				}
				catch
				{
					strDeviceID = "";
				}
            
				if (RetryCount == 0)
				{
					try
					{
                    //  If reconnecting fails, pop up the connection dialog allowing the user to manually connect
                    if (!wlanUtil.ReConnectToInterface(comPort, strDeviceID))
                    {
                        FeedbackEventArgs eventArgs =
                            new FeedbackEventArgs(new FeedbackEventDataMsg(FeedbackEventDataMsgType.NotificationShowVciConnectForm, 0));

                        ThrowFeedbackEvent(eventArgs);   
                    }
					}
					catch 
					{
						// Raising the event again is guarded too, so an exception from a
						// subscriber cannot escape the retry.
						try
						{
							FeedbackEventArgs eventArgs =
							   new FeedbackEventArgs(new FeedbackEventDataMsg(FeedbackEventDataMsgType.NotificationShowVciConnectForm, 0));

							ThrowFeedbackEvent(eventArgs);
						}
						catch { }
					}

					System.Threading.Thread.Sleep(2000);
					retryPerformed = true;
					RetryCount++;
				}
				else
				{   //reset the retry count
					retryPerformed = false;
					RetryCount = 0;
				}

				return retryPerformed;
			}

			/// <summary>
			/// Allows ErrorRetryTotal retries in a row, each after a two-second sleep. Example with
			/// ErrorRetryTotal 3: calls one to three return true with RetryCount 1, 2 and 3, and
			/// the fourth returns false and resets the count to 0. With ErrorRetryTotal 0 the first
			/// call returns false.
			/// </summary>
			public bool AttemptUSBRetry()
			{
				bool retryPerformed = false;

				if (RetryCount < ErrorRetryTotal)
				{
					RetryCount++;
                    System.Threading.Thread.Sleep(2000);
					retryPerformed = true;
				}
				else
				{   //reset the retry count
					retryPerformed = false;
					RetryCount = 0;
				}

				return retryPerformed;
			}

			/// <summary>
			/// Reads SelectedMode under a device key in HKEY_CURRENT_USER. The value 2 means USB,
			/// any other value means WiFi, and a missing key is treated as USB.
			/// </summary>
			private bool IsWifiModeSet()
			{
				bool wifiConnection = false;

				//  Check registry to see what the communication method is
				string passThruDevicePath = @"Software\Brinetra\OmiPassThruDevice\2.0\Device1";
				Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(passThruDevicePath, true);

				if (registryKey != null)
				{
					if ((int)registryKey.GetValue("SelectedMode") == 2)
					{
						wifiConnection = false; //we are in USB mode
					}
					else
					{
						wifiConnection = true; //we are in WiFi mode
					}
				}
				else
				{
					wifiConnection = false; 
				}

				return wifiConnection;
			}

			public ErrorHandlingReturnStatus HandleError(Error error)
			{
				DateTime TimeNow = DateTime.Now;

				// When retries are enabled, a retry that is made returns Retry without raising any
				// event. Once retrying stops, a null error is ignored rather than reported.
				if (this.PerformErrorRetry == true)
				{
					if (this.IsWifiModeSet())
					{
						if (AttemptWiFiRetry())
						{
							return (ErrorHandlingReturnStatus.Retry);
						}
					}
					else
					{
						if (AttemptUSBRetry())
						{
							return (ErrorHandlingReturnStatus.Retry);
						}
					}
                    if (error == null)
                    {
                        return (ErrorHandlingReturnStatus.Ignore);
                    }
				}

                // This point is reached only when no retry is made, so the next error starts a
                // fresh retry sequence.
                RetryCount = 0;

				ErrorEventArgs errorEventArgs = null;
				ErrorEventData errorEventData = null;

				//  Check for null error passed in
				if (error == null)
				{
					//  Create a new error in order to show the message to the user, an error can never be null
					error = new Error(null, ErrorLevel.Error, ErrorNumberType.DebugError, "Null error data passed to Error Handling Model", "");
				}

				// Comms status is reset here and then set to InError for the three reported
				// levels, which also stops the DeviceStatus getter from forcing Connected.
				_commsStatus = CommsStatus.NotRunning;

				switch (error.ErrorLevel)
				{
					case ErrorLevel.Warning:
					case ErrorLevel.Error:
					case ErrorLevel.Critical:
						errorEventData = new ErrorEventData(error);
						errorEventArgs = new ErrorEventArgs(errorEventData);
						_commsStatus = CommsStatus.InError;
						break;
				}

				errorEventArgs.SMTPEmailEnabled = _smtpEmailEnabled; //save SMTP sending status in event data

				this.ThrowErrorEvent(errorEventArgs);

				// Read after ErrorEvent has run, so it returns whatever status the event data
				// holds once all handlers have finished.
				return (errorEventData.ErrorReturnStatus);

			}

			/// <summary>
			/// Unlike HandleError, this makes no retry attempt. With PerformErrorRetry set it
			/// returns Retry at once without raising ErrorNotificationEvent, and it never changes
			/// RetryCount or the comms status.
			/// </summary>
			public ErrorHandlingReturnStatus ErrorNotification(Error error)
			{
				ErrorEventArgs errorEventArgs = null;
				ErrorEventData errorEventData = null;

				if (this.PerformErrorRetry == true)
					return ErrorHandlingReturnStatus.Retry;

				switch (error.ErrorLevel)
				{
					case ErrorLevel.Warning:
					case ErrorLevel.Error:
					case ErrorLevel.Critical:
						errorEventData = new ErrorEventData(error);
						errorEventArgs = new ErrorEventArgs(errorEventData);
						break;
				}

				this.ThrowErrorNotificationEvent(errorEventArgs);

				return errorEventData.ErrorReturnStatus;

			}

			#endregion

			#region Private methods

			/// <summary>
			/// Each Throw method does nothing when its event has no subscribers.
			/// </summary>
			private void ThrowErrorEvent(ErrorEventArgs eventArgs)
			{
				if (this.ErrorEvent != null)
					this.ErrorEvent(this, eventArgs);
			}

			private void ThrowErrorNotificationEvent(ErrorEventArgs eventArgs)
			{
				if (this.ErrorNotificationEvent != null)
					this.ErrorNotificationEvent(this, eventArgs);
			}

			private void ThrowFeedbackEvent(FeedbackEventArgs eventArgs)
			{
				if (this.FeedbackEvent != null)
					this.FeedbackEvent(this, eventArgs);
			}

			#endregion

			#region EventHandlers

			/// <summary>
			/// Asks subscribers to refresh their status display. An exception thrown by a handler
			/// is caught and returned as an Error instead of propagating.
			/// </summary>
			public Error UpdateStatus()
			{
            
				Error error = null;

				try
				{
					FeedbackEventData eventData = new FeedbackEventDataMsg(FeedbackEventDataMsgType.NotificationUpdateStatus, 0);
					FeedbackEventArgs eventArgs = new FeedbackEventArgs(eventData);

					ThrowFeedbackEvent(eventArgs);
				}
				catch (Exception ex)
				{
					error = new Error(ex, ErrorLevel.Error, ErrorNumberType.ErrorErhModelUpdateStatusExceptionOccured,
					  "Exception whilst updating status in ErrorHandlingModel()", "");
				}

				return error;
			}

			#endregion

			#region properties

			public bool SMTPEmailEnabled { get { return _smtpEmailEnabled; } set { _smtpEmailEnabled = value; } }

			public AvailableDevices DeviceInUse { 
				get { return _deviceInUse; } 
				set { _deviceInUse = value; } 
			}

			public DeviceStatus DeviceStatus
			{
				get
				{
					// While comms are not running, the getter stores and reports Connected,
					// overwriting any value set earlier; otherwise it returns the stored value.
					if (_commsStatus == CommsStatus.NotRunning)
						_deviceStatus = DeviceStatus.Connected;

					return _deviceStatus;
				}
				set { _deviceStatus = value; }
			}

			public CommsStatus CommsStatus { 
				get { return _commsStatus; } 
				set {
					_commsStatus = value;
				} 
			}

			public ExpandingFormStatus ExpandingFormStatus { 
				get { return _expandingFormStatus; } 
				set { _expandingFormStatus = value; } 
			}

			#endregion

			#region events
			public event EventHandler<ErrorEventArgs> ErrorEvent;
			public event EventHandler<ErrorEventArgs> ErrorNotificationEvent;
			public event EventHandler<FeedbackEventArgs> FeedbackEvent;
			#endregion

		}
		#endregion
}
