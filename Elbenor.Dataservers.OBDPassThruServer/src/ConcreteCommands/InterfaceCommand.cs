/*
 * Answers INTERFACE with the channel's physical layer in upper case and its data rate, separated
 * by a space, or with UNKNOWN outside Comm and Live mode. Execute writes "INTERFACE: " plus that
 * text to the client and then fires the complete event.
 */
using System;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class InterfaceCommand : OBDPassThruCommand
	{
		public InterfaceCommand()
			: base()
		{
			_isCommsCommand = false;
		}

		#region Overrides
		public override string CommandString
		{
			get { return "INTERFACE"; }
		}

		public override string GetResponse()
		{
			StringBuilder sb = new StringBuilder();

			// Channel is read only in Comm or Live mode; in any other mode it is never touched.
			if (Mode != HostMode.Comm && Mode != HostMode.Live)
			{
				sb.Append("UNKNOWN");
			}
			else
			{
				sb.Append(Channel.PhysicalLayer.ToString().ToUpper());
				sb.Append(" ");
				sb.Append(Channel.DataRate.ToString());
			}

			return sb.ToString();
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
		    sb.Append(CommandString);
		    sb.Append(": ");
		    sb.Append(GetResponse());

		    if (_dataserverClient != null)
		    {
		        _dataserverClient.WriteLine(sb.ToString());
		    }

		    FireCompleteEvent();
		}
        #endregion
    }
}
