/*
 * Handles INIT by reopening the device. It reports PENDING, drops the mode to Init, closes any
 * open system and device, opens the device again, and answers HOST with the mode set to Host on
 * success. When HasECUSystem is set, the whole job goes to the base class instead. Failures are
 * reported in the response text, and a critical LastError puts the mode back to Init.
 */
using System;
using System.Text;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.DataTypes;


namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class InitCommand : OBDPassThruCommand
	{
		public InitCommand()
			: base()
		{
			_isCommsCommand = false;
		}

		public override string CommandString
		{
			get { return "INIT"; }
		}

        /// <summary>
        /// Executes callback function when the command has been
        /// completed.
        /// </summary>
		public override void Execute()
		{
			if (HasECUSystem)
			{
				base.Execute();
				return;
			}

			_complete = false;
			_inProgress = true;

			if (ParameterError)
			{
				ReportParameterError();
				return;
			}

			if (MissingParameters)
			{
				ReportMissingParameters();
				return;
			}

			LastError = null;

			StringBuilder sb = new StringBuilder();
			sb.Append(CommandString);
			sb.Append(": ");
			sb.Append(GetResponse());

		    // GetResponse stores Device.Open's result in LastError, so a non-null value here comes
		    // from the open attempt.
		    if (LastError != null)
		    {
                if (LastError.ErrorLevel == Brinetra.ThreeG.DataTypes.Errors.ErrorLevel.Critical)
		        {
                    Mode = HostMode.Init;
		        }
                
                _dataserverClient.WriteLine(sb.ToString());
                FireCompleteEvent();
                return;
		    }
			
            if (_dataserverClient != null)
			{
                _dataserverClient.WriteLine(sb.ToString());
			}
           
			 FireCompleteEvent();
		}

		public override string GetResponse()
		{
			StringBuilder sb = new StringBuilder();

			if (Device != null)
			{
				try
				{
					_dataserverClient.WriteLine(CommandString + ": PENDING");
					Device.PreventLibraryUnload = true;
			        Mode = HostMode.Init;
				
                    //close exsisting device
                    if (Device.IsOpen)
                    {
                        // The open system is closed before the device itself, so Open always
                        // starts from a closed device.
                        CloseSystem();
                        this.Device.Close();    
                    }
			    
                    //open the J2534
				    this.LastError = Device.Open();
                    
					// Success is judged by IsOpen rather than by the returned error, so an open
					// device answers HOST even when Open reported an error.
					if(Device.IsOpen)
					{
                        //Host Mode
						Mode = HostMode.Host;
                        sb.Append("HOST");
                        
					}
					else
					{
                        sb.Append("FAILED NOT_CONNECTED");
					}
				}
				catch (Exception exception)
				{
					sb.Append("FAILED EXCEPTION");
                    sb.Append(exception.Message);
					sb.Append(")");
				}
			}
			else
			{
				sb.Append("FAILED (NO_J2534_DEVICE)");
			}

			return sb.ToString();
		}
	}
}
