/*
 * Handles EXIT by closing the device and swallowing any exception from Close, so a close failure
 * never propagates out of Execute.
 */
using System;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class ExitCommand : OBDPassThruCommand
	{
		public ExitCommand()
			: base()
		{
			_isCommsCommand = false;
		}

		#region Properties

		public override string CommandString
		{
			get { return "EXIT"; }
		}

		public override void Execute()
		{
			try
			{
				Device.Close();
			}
			catch (Exception)
			{

			}
		}

		#endregion
	}
}
