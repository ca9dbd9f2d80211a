/*
 * MODE2 behaves exactly like MODE and reports the current host mode; only the command word
 * differs.
 */
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;


namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	public class Mode2Command : ModeCommand
	{
		#region Overrides
		
		public override string CommandString
		{
			get { return "MODE2"; }
		}

	   #endregion Overrides
	}
}
