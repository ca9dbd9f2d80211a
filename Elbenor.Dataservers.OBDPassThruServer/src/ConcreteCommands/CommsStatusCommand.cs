/*
 * Answers the COMMSTATUS query with INITIALISING, ONLINE, OFFLINE or FAILED. The answer depends on
 * the shared host mode and, in Comm or Live mode, on either the system's comms-running flag or a
 * throttled comms check. The command repeats in the background every 5000 ms until the mode leaves
 * Comm and Live, and then it turns its own repeat off.
 */
using System;
using Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
	 public class CommsStatusCommand : OBDPassThruCommand
	 {
		public override string CommandString
		{
		  get { return "COMMSTATUS"; }
		}

		/// <summary>
		/// Starts true; GetResponse clears it once the mode is outside Comm and Live, and nothing
		/// in this class sets it back.
		/// </summary>
		private bool _autoRepeat = true;

		public override int AutoRepeatRate
		{
		  get
		  {
				return 5000;
		  }
		}

		public override bool AutoRepeat
		{
		  get
		  {
				return _autoRepeat;
		  }
		}

		public override bool BackgroundRepeat
		{
		  get
		  {
				return true;
		  }
		}

		/// <summary>
		/// Two seconds: after a successful check, no new CheckCommsActive call is made until this
		/// long has passed.
		/// </summary>
		private TimeSpan _commsActiveInterval = new TimeSpan(0, 0, 0, 2);
		readonly string CommsNotVerifiedDescription = "Comms_status_not_verified";

		public CommsStatusCommand()
		  : base()
		{
		  _isCommsCommand = false;
		}

		public override string GetResponse()
		{
		  if (OBDPassThruCommand.CommsTaskRunning)
			 return "INITIALISING";

		  string temp;
		  if (Mode == default(HostMode) || Mode == HostMode.Host || Mode == HostMode.Vapp)
		  {
				temp = "OFFLINE";
		  }
		  else if (Mode == HostMode.Comm || Mode == HostMode.Live)
		  {
				bool mainPasswordOnly = Channel.Config.KeyExists("KeepAwakeRequired") && bool.Parse(Channel.Config["KeepAwakeRequired"]);
				if (mainPasswordOnly)
				{
					 if (OBDPassThruCommand.System.IsCommsRunning)
					 {
						  temp = "ONLINE";
					 }
					 else
					 {
						  temp = "OFFLINE";
						  Mode = HostMode.Init;
					 }
				}
				else
				{
					 DateTime now = DateTime.Now;
					 // Example: if the last success was 1.5 s ago, the check is skipped and the
					 // answer follows whatever LastError already holds; if it was 3 s ago,
					 // CheckCommsActive runs and only a null result moves the timestamp.
					 if (now - this.SessionData.LastCommsTime > _commsActiveInterval)
					 {
						  this.LastError = Services.CheckCommsActive();

						  if (this.LastError == null)
						  {
								this.SessionData.LastCommsTime = now;
						  }
					 }

					 if (this.LastError == null)
					 {
						  temp = "ONLINE";
					 }
					 else
					 {
						  temp = "OFFLINE";
						  Mode = HostMode.Init;
					 }
				}
		  }
		  else
		  {
				temp = "FAILED";
		  }

		  // The INITIALISING path returned early, so only a real mode-based answer can switch
		  // repeating off.
		  if (Mode != HostMode.Comm && Mode != HostMode.Live)
		  {
				_autoRepeat = false;
		  }

		  return temp;
		}
	 }
}
