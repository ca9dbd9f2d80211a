using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Elbenor.Dataservers.DataserverFramework;
using Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.EcuIdentification;
using Brinetra.ThreeG.Runtime.AppLayer.EOBD;
using Brinetra.ThreeG.Runtime.AppLayer.FaultCodes;
using Brinetra.ThreeG.Runtime.AppLayer.FreezeFrame;
using Brinetra.ThreeG.Runtime.AppLayer.RealTime;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Extended.Factories;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Utilities.Configuration;
using Brinetra.ThreeG.Utilities.Logging;


namespace Elbenor.Dataservers.OBDPassThruServer
{
    /// <summary>
    /// The OBDPassThruCommand provides a base class which all OBDPassThru commands 
    /// will derive from.
    /// </summary>
    public abstract class OBDPassThruCommand : Command
    {

        #region Enumerations

        /// <summary>
        /// Mode is kept in a static field, so every command instance sees the same value. It starts
        /// as Init, and a Major error puts it back to Init.
        /// </summary>
        public enum HostMode
        {
            Init,
            Host,
            Vapp,
            Comm,
            Live
        };

        #endregion

        #region Public and Protected Members

        /// <summary>
        /// DeviceID, CommandByte and TimeoutPeriod satisfy the Command base. GetTransmitBuffer
        /// always returns an empty list.
        /// </summary>
        public override byte DeviceID
        {
            get
            {
                // OBD-II Device ID (not needed)
                return 0;
            }
        }

        public override byte CommandByte
        {
            get
            {
                // OBD-II Command Byte (not needed)
                return 0;
            }
        }

        public override double TimeoutPeriod
        {
            get
            {
                // OBD-II Timeout Period (not needed)
                return 500.0;
            }
        }

        public override List<byte> GetTransmitBuffer()
        {
            return new List<byte>();
        }

        /// <summary>
        /// The communication mode of the dataserver and its associated activities.
        /// </summary>
        public virtual HostMode Mode
        {
            // The backing field is static, so a mode set by one command is read by every other
            // command.
            get
            {
                return _hostMode;

            }
            set
            {
                _hostMode = value;
            }
        }

        /// <summary>
        /// Any error generated during dataserver/vehicle communication
        /// </summary>
        public virtual Error LastError
        {
            // The backing field is static, so an error set by the background clear task is visible
            // to every command.
            get
            {
                return _lastError;

            }
            set
            {
                _lastError = value;
            }
        }

        /// <summary>
        /// An Brinetra.ThreeG.Runtime.CommsFramework.Services.Service object's "Execute()" method can take some time to return, plus it may timeout
        /// while returning information to the dataserver. To allow the dataserver to remain responsive, we pass the "Execute()" method's call to 
        /// a task running on a different thread.
        /// </summary>
        protected static Task CommsTask
        {
            get;
            set;
        }

        /// <summary>
        /// The simplest way to determine if the comms task is running, is to see if the refernce, CommsTask has been assigned to a task, and 
        /// if that task is still executing.
        /// </summary>
        protected static bool CommsTaskRunning
        {
            get
            {
                // Null means no task has been started yet. A faulted or cancelled task also
                // reports IsCompleted, so it is not treated as running.
                return (CommsTask != null && CommsTask.IsCompleted == false);
            }
        }


        protected bool HasECUSystem
        {
            get
            {
                return ((System != null) && (System.Services != null));
            }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Object to encapsulate the logging API
        /// </summary>
        protected IThreeGLog _log = Logging.GetLog();
        /// <summary>
        /// True by default. A derived command sets it to false when a successful run should leave
        /// LastCommsTime unchanged.
        /// </summary>
        protected bool _isCommsCommand = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new OBDPassThruCommand.
        /// </summary>
        public OBDPassThruCommand()
        {
        }

        #endregion

        #region Commands Implementation

        /// <summary>
        /// This method is called to execute the command. It sets intial values to help in the processing
        /// of the command. ie. _complete = false,and _inProgress= true.
        /// 
        /// It then checks that the command does not have any Parameter or Missing Errors, and if it doesn't
        /// goes on to call GetReponse(), which should be overloaded in an implementing class.
        /// 
        /// If the result of the command is an error, is sets the Dataserver Mode to INIT. It then writes out 
        /// the Command String and Response and any errors to the Dataserver Client (à la VROOM) and then 
        /// calls FireCompleteEvent. 
        /// 
        /// If there were no errors it just writes out the Command String and Response to the Dataserver
        /// Client and either calls StartRepeatTimer(), if the command is to be repeated, or calls
        /// FireCompleteEvent.
        /// 
        /// The OBDPassThruCommand will set the _isCommsCommand flag to true when it is a command that should be 
        /// "Reset" the class SessionData.LastCommsTime value.
        /// </summary>
        public override void Execute()
        {
            // Start Execution
            _complete = false;
            // The parameter checks come before LastError is reset, so an early return leaves the
            // previous error in place.
            _inProgress = true;

            // Check for ERROR conditions and exit if found
            if (ParameterError)
            {
                ReportParameterError();

                return;
            }
            else if (MissingParameters)
            {
                ReportMissingParameters();

                return;
            }

            // Cleared before GetResponse so the checks below see only errors raised from here on,
            // including one set by a comms task that is still running.
            LastError = null;

            // The reply is the command string, ": " and the response, for example "CLEARCODES:
            // ACCEPTED".
            StringBuilder reply = new StringBuilder();

            // Include Command in reply
            reply.Append(this.CommandString);
            reply.Append(": ");

            // Obtain GetReponse()
            if (Services != null)
            { 
                //Check if service is in use when its not it locks thar service to this execution.        
                lock (_serviceLock)
                { 
                    reply.Append(this.GetResponse());
                }
            }
            else
            {
                reply.Append(this.GetResponse());
            }

            if (LastError != null)
            {
                // Only a Major error resets Mode. Any error still writes the reply and completes
                // the command without a repeat.
                if (LastError.ErrorLevel == ErrorLevel.Major)
                {
                    Mode = HostMode.Init;
                }

                if (_dataserverClient != null)
                {
                    _dataserverClient.WriteLine(reply.ToString());
                }

                FireCompleteEvent();
            }
            else
            {
                if (_isCommsCommand == true)
                {
                    // LastCommsTime is updated only when no error was recorded.
                    this.SessionData.LastCommsTime = DateTime.Now;
                }
                
                if (_dataserverClient != null)
                {
                    _dataserverClient.WriteLine(reply.ToString());
                }

                // A repeating command is marked complete without firing the complete event, and
                // the repeat timer starts the next run.
                if ((IsRepeating == true) ||
                   (AutoRepeat == true))
                {
                    StartRepeatTimer();

                    _complete = true;
                    _inProgress = false;
                }
                else
                {
                    FireCompleteEvent();
                }
            }
        }
        /// <summary>
        /// Follows the same steps as Execute, but the reply goes out through the timer tick event
        /// instead of the client writer. A non-Major error is logged and then handled like a
        /// success.
        /// </summary>
        public override void ExecuteInternalRepeatingCommand()
        {
            // Start Execution
            _complete = false;
            _inProgress = true;

            // Check for ERROR conditions and exit if found
            if (ParameterError)
            {
                ReportParameterError();

                return;
            }
            else if (MissingParameters)
            {
                ReportMissingParameters();

                return;
            }

            LastError = null;

            StringBuilder reply = new StringBuilder();

            // Include Command in reply
            reply.Append(this.CommandString);
            reply.Append(": ");

            // Obtain GetReponse()
            if (Services != null)
            {
                //Check if service is in use when its not it locks thar service to this execution.        
                lock (_serviceLock)
                {
                    reply.Append(this.GetResponse());
                }
            }
            else
            {
                reply.Append(this.GetResponse());
            }
            if (LastError != null)
            {
                if (LastError.ErrorLevel == ErrorLevel.Major)
                {
                    Mode = HostMode.Init;
                    // After a Major error the reply is still raised, but ProcessInternalCommand is
                    // skipped, so the internal repeat timer is not restarted.
                    FireInternalRepeatingCommandTimerTickEvent(reply.ToString());
                }
                else
                {
                    if (_log != null)
                    {
                        _log.Debug( "OBDPassThruCommand: ExecuteInternalRepeatingCommand - Non Critical Error, continue processing command");
                    }

                    ProcessInternalCommand(reply.ToString());
                }
            }
            else
            {
                ProcessInternalCommand(reply.ToString());
            }
        }

        /// <summary>
        /// All OBD Server Commands must overload this method and return a string showing the result from the command.
        /// </summary>
        /// <returns>A string containing the Response from the command.
        /// 
        /// When implemented:
        /// 
        /// In the case of the implementation Execute() a calls GetResponse() should return the simple result from
        /// the command, without including the command string. With the result being built into a string containing
        /// the Command String followed by the result and then written back out to Dataserver Server Client in the OBDPassThruCommand.Execute() [À la VROOM].
        /// 
        /// See ClearCodesCommand.GetResponse() for an example.
        /// 
        /// </returns>
        public virtual string GetResponse()
        {
            // Every concrete command must override this method. The base throws.
            throw new NotSupportedException("There is not generic GetResponse for OBDPassThruCommand");
        }

        /// <summary>
        /// Processes the command as a Repeated Command.
        /// </summary>
        /// <param name="response">The string generated from the command.</param>
        private void ProcessInternalCommand(string response)
        {
            if (_isCommsCommand == true)
            {
                this.SessionData.LastCommsTime = DateTime.Now;
            }
                
            FireInternalRepeatingCommandTimerTickEvent(response);
                
                
            // Only IsRepeating restarts the internal timer. AutoRepeat is not consulted here,
            // unlike in Execute.
            if (IsRepeating == true)
            {
                StartInternalRepeatCommandTimer();

                _complete = true;
                _inProgress = false;
            }
            
        }

        #endregion

        #region Protected Members

        protected virtual ModelManager Models
        {
            get
            {
                // _modelManager is static and built once, using the ids read at first access.
                // Later changes to EcuId, LanguageId or ManufacturerId do not reach it.
                if (_modelManager == null)
                {
                    _modelManager = new ModelManager();
                    _modelManager.EcuId = EcuId;
                    _modelManager.LanguageId = LanguageId;
                    _modelManager.ManufacturerId = ManufacturerId;
                }
                return _modelManager;
            }
        }

        /// <summary>
        /// The commands' models for the static helpers of the Models namespace: built through a
        /// command's Models property when no command has asked for them yet.
        /// </summary>
        internal static ModelManager SharedModels
        {
            get { return _modelManager ?? new ExitCommand().Models; }
        }

        protected virtual J2534Device Device
        {
            get
            {
                if (_device == null)
                {
                    // PassThruDeviceType is written by Program.SetupPassThruSettings at startup.
                    // Enum.Parse throws if the setting is null or is not an AvailableDevices name.
                    string registry = ConfigurationSettings.AppSettings["PassThruDeviceType"];
                    AvailableDevices avDevice = (AvailableDevices)Enum.Parse(typeof(AvailableDevices), registry);

                    Device d;

                    // This overwrites the shared LastError with the lookup result. On failure
                    // _device stays null, so the next get tries again.
                    LastError = ExtendedDeviceFactory.Instance.GetDevice(avDevice, out d);

                    if(LastError == null && d != null)
                    {
                        // The cast throws if the factory returns a device that is not a
                        // J2534Device.
                        _device = (J2534Device)d;
                    }
                   
                }

                return _device;
            }
            set
            {
                _device = value;
            }
        }

        /// <summary>
        /// The ECU System being communicated with.
        /// </summary>
        protected static IEcuSystem System
        {
            // Static, so it is shared by all commands. CloseSystem sets it back to null.
            get;
            set;
        }

        /// <summary>
        /// The service for the current Brinetra.ThreeG.Runtime.CommsFramework.Services.Service being used.
        /// Will return null, if this class doesn't have a reference to the System, or the Service from it.
        /// </summary>
        protected virtual Service Services
        {
            get
            {
                if(System != null)
                {
                    return System.Services;
                }

                return null;
            }
        }

        /// <summary>
        /// The channel for the current Channel. 
        /// Will return null, if this class doesn't have a reference to the Services, or the Channel from it.
        /// </summary>
        protected virtual Channel Channel
        {
            get
            {
                if(Services != null)
                {
                    return Services.Channel;
                }
                return null;
            }
        }

        protected virtual void CloseSystem()
        {
            if (System != null)
            {
                // Comms are closed before the reference is dropped, so the session is not left
                // open without a System to reach it.
                SessionManager.Instance.CloseAllComms();
                OBDPassThruCommand.System = null;
         
            }

        }

        protected virtual Guid EcuId
        {
            get
            {
                // The lookup is repeated on every get until an ECU with mnemonic "SYSTEM_EOBD" is
                // found. After that the id is cached in a static field.
                if (_ecuId == Guid.Empty)
                {
                    ECUData selectedEcu = DBData.Instance.GetECUFromMnemonic("SYSTEM_EOBD");

                    if (selectedEcu != null)
                    {
                        _ecuId = selectedEcu.Id;
                    }
                }

                return _ecuId;
            }
        }

        public virtual SessionData SessionData
        {
            get
            {
                // Static, so one SessionData holds results across all commands, for example the
                // FaultList that CODECOUNT reports.
                if (_sessionData == null)
                {
                    _sessionData = new SessionData();

                }

                return _sessionData;
            }
        }

        protected virtual Guid LanguageId
        {
            get
            {
                // Always Guid.Empty unless overridden, and the ModelManager and its models receive
                // this value.
                return Guid.Empty;
            }
        }

        protected virtual Guid ManufacturerId
        {
            get
            {
                return Guid.Empty;
            }
        }

        private static J2534Device _device;
        private static Error _lastError;
        private static Guid _ecuId;
        private static HostMode _hostMode = HostMode.Init;
        private static ModelManager _modelManager;
        private static object _serviceLock = new object();
        private static SessionData _sessionData;

        #endregion
    }
}
