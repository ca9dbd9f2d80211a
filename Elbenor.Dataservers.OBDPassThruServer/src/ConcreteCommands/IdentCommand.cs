using System;
using System.Text;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	 /// <summary>
	 /// Reports the pass-through name taken from the PassThruName app setting. It needs no vehicle
	 /// connection.
	 /// </summary>
	 public class IdentCommand : OBDPassThruCommand
	 {
		public override string CommandString
		{
		  get { return "IDENT"; }
		}

		public IdentCommand()
			: base()
		{
		  _isCommsCommand = false;
		}

        /// <summary>
        /// Is Called when the command is sent from the client
        /// Generates a string to be sent back to the client
        /// </summary>
        /// <returns>String which contains the response to the IDENT command</returns>
		public override string GetResponse()
		{
			// If the setting is missing, the reply is just "DATA: ".
			return "DATA: " + global::System.Configuration.ConfigurationManager.AppSettings["PassThruName"];
		}

        /// <summary>
        /// Executes the ident command
        /// </summary>
		public override void Execute()
		{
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

			if (_dataserverClient != null)
			{
				_dataserverClient.WriteLine(sb.ToString());
			}

			FireCompleteEvent();
		}
	 }
}
