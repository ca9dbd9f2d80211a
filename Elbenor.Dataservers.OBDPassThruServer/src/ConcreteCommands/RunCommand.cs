/*
 * Answers RUN by looking up an ECU system by EcuId and moving the host from Host mode to Vapp
 * mode, which STARTCOMMS requires. Outside Host mode it answers "FAILED". When the session manager
 * returns no system, the reply is "NOTINSTALLED" and the mode stays Host.
 */
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.DataTypes.Errors;
using System;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class RunCommand : OBDPassThruCommand
    {
        #region Constructor
        public RunCommand()
        {
            _isCommsCommand = false;
        }
        #endregion Constructor

        #region Public properties

        /// <summary>
        /// get the string which references the command
        /// </summary>
        public override string CommandString
        {
            get
            {
                return "RUN";
            }
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            string rtnValue;
            if (Mode != HostMode.Host)
            {
                rtnValue = "FAILED";
            }
            else
            {
                Error error;
                System = SessionManager.Instance.ObtainECUSystem(Guid.Empty, EcuId, out error);
                // LastError takes whatever error the lookup reported, even when a system was
                // returned.
                LastError = error;

                if (System != null)
                {
                    // The switch to Vapp happens only when a system exists, so a NOTINSTALLED
                    // reply leaves a later STARTCOMMS failing its mode check.
                    Mode = HostMode.Vapp;
                    rtnValue = "STARTED";
                }
                else
                {
                    rtnValue = "NOTINSTALLED";
                }
            }
            return rtnValue;
        }
        #endregion Public properties
    }
}
