/*
 * Reports the shared host mode as one word: INIT, HOST, VAPP, COMM or LIVE, with FAILED for any
 * other value. Execute writes the command word, ": " and that mode word to the client, then fires
 * the complete event. It never changes the mode.
 */
using System.Text;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;


namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class ModeCommand : OBDPassThruCommand
	{
		public ModeCommand()
			: base()
		{
			_isCommsCommand = false;
		}

		#region Overrides
		
		public override string CommandString
		{
			get { return "MODE"; }
		}

		public override string GetResponse()
		{
			string mode;

            switch (Mode)
			{

				case OBDPassThruCommand.HostMode.Init:
					mode = "INIT";
					break;
				case OBDPassThruCommand.HostMode.Host:
					mode = "HOST";
					break;
				case OBDPassThruCommand.HostMode.Vapp:
					mode = "VAPP";
					break;

				case OBDPassThruCommand.HostMode.Comm:
					mode = "COMM";
					break;

				case OBDPassThruCommand.HostMode.Live:
					mode = "LIVE";
					break;

				default:
					mode = "FAILED";
					break;
			}

			return mode;
		}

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
			// CommandString is virtual, so Mode2Command's "MODE2" is written here instead of
			// "MODE".
			sb.Append(CommandString);
			sb.Append(": ");
			sb.Append(GetResponse());

			if (_dataserverClient != null)
			{
				_dataserverClient.WriteLine(sb.ToString());
			}

			FireCompleteEvent();
		}

	   #endregion Overrides
	}
}
