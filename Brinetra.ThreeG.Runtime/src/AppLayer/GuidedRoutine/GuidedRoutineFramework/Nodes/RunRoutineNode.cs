/*
 * Runs one ECU service, chosen by name at run time, as a step of a guided routine, and writes its
 * outputs back into the parent routine's variables. DoComms finds the current and target ECU
 * systems from EcuId and EcuMnemonic and looks up the Service method on the target's Services
 * object by reflection. It then calls DoCommsSetup to fill the argument array, EstablishComms to
 * start comms and invoke the method (optionally polling until SuccessExpression holds), and
 * DoCommsTidyup afterwards. When the target differs from the current system, comms are moved to
 * the target for the call and back afterwards. Failures found along the way are recorded in the
 * parent's @ErrorOccurred variable. ObtainRunRoutineNodeECUSystem is a separate entry point that
 * obtains a system, listens for its comms errors and keeps the shared error-handling model's
 * device and comms status up to date.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.ExpressionEvaluation;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Management;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Utilities.Localisation;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// Serialized with XmlSerializer: properties marked XmlAttribute become attributes of the
    /// node's element, XmlElement ones and unmarked public read/write properties such as
    /// CommsParametersNames become child elements, and XmlIgnore ones are not saved.
    /// </summary>
    [XmlType]
    [DebuggerDisplay("RunRoutineNode ID:{Id}")]
    public class RunRoutineNode : InfoFormNode
    {
        #region Private Variables
        /// <summary>
        /// Taken from SessionManager.Instance by DoComms and by ObtainRunRoutineNodeECUSystem, and
        /// used again by the comms error handler.
        /// </summary>
        private ISessionManager _sessionManager;

        private RoutineDetail _routineDetails = new RoutineDetail();

        private string _service = string.Empty;

        private string _serviceSetup = string.Empty;

        private string _serviceTidyup = string.Empty;

        private string _ecuMnemonic = string.Empty;

        /// <summary>
        /// Number of digits after the decimal point used when a float or double out parameter is
        /// copied into its variable.
        /// </summary>
        private int _decimalPlaces;

        private bool _waitForResponse;

        /// <summary>
        /// Seconds to keep calling the service when WaitForResponse is set. The default of -1 puts
        /// the deadline a second before the start tick, so the polling loop runs exactly once.
        /// </summary>
        private int _responseTimeout = -1;

        private object _errorObject = new object();

        /// <summary>
        /// Evaluated after each call while waiting for a response; the Parent setter points its
        /// Variables at the parent routine's variables.
        /// </summary>
        private Expression _successExpression = new Expression();

        /// <summary>
        /// Routine variable names matched to the service method's parameters by position: entry i
        /// supplies argument i in DoCommsSetup and receives out parameter i in ProcessingComms.
        /// </summary>
        private List<string> _commsParametersNames = new List<string>();

        private DisplayString _startMessage = new DisplayString();

        private RunRoutineNode _test;
        #endregion
        /// <summary>
        /// Presets the phrase mnemonics for the sub-heading and note, and makes the inherited note
        /// a stopwatch note. XmlSerializer runs this constructor before applying stored values, so
        /// saved settings overwrite these defaults.
        /// </summary>
        public RunRoutineNode()
        {
            _startMessage.PhraseMnemonic = "COMMS_NODE_START_MESSAGE";
            this.Note.PhraseMnemonic = "COMMS_NODE_NOTE";
            this.Note.Type = Phrases.Note.NoteType.Stopwatch;
        }

        #region Properties
       
        [XmlElement]
        [Category("FormInfo (b) Text")]
        public RoutineDetail RoutineDetails
        {
            get { return _routineDetails; }
            set { _routineDetails = value; }
        }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public string Service
        {
            get { return _service; }
            set { _service = value; }
        }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            set { _decimalPlaces = value; }
        }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public string ServiceSetup
        {
            get { return _serviceSetup; }
            set { _serviceSetup = value; }
        }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public string ServiceTidyup
        {
            get { return _serviceTidyup; }
            set { _serviceTidyup = value; }
        }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        [SuppressMessage("Microsoft.Security", "CA2116:AptcaMethodsShouldOnlyCallAptcaMethods")]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        [SuppressMessage("Microsoft.Security", "CA2120:SecureSerializationConstructorsUseSecureDeserializer")]
        public string EcuMnemonic
        {
            get { return _ecuMnemonic; }
            set { _ecuMnemonic = value; }
        }
        
        [XmlAttribute]
        [Category("FormInfo (c) Comms - Loop")]
        [ReadOnly(false)]
        public bool WaitForResponse
        {
            get { return _waitForResponse; }
            set { _waitForResponse = value; }
        }

        [XmlAttribute]
        [Category("FormInfo (c) Comms - Loop")]
        [ReadOnly(false)]
        public int ResponseTimeout
        {
            get { return _responseTimeout; }
            set { _responseTimeout = value; }
        }

        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        [SuppressMessage("Microsoft.Security", "CA2120:SecureSerializationConstructorsUseSecureDeserializer")]
        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        [SuppressMessage("Microsoft.Security", "CA2116:AptcaMethodsShouldOnlyCallAptcaMethods")]
        public RunRoutineNode UpdateRunRoutineDetails
        {
            get
            {
                try
                {
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            set
            {
                //This method is required for action Text update - but unused for these nodes.
                _test = value;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public object ErrorObject
        {
            get { return _errorObject; }
            set { _errorObject = value; }
        }

        [XmlElement]
        [Category("FormInfo (c) Comms - Loop")]
        [ReadOnly(false)]
        public Expression SuccessExpression
        {
            get { return _successExpression; }
            set { _successExpression = value; }
        }

        /// <summary>
        /// Not serialized, so after a routine is loaded the parent must be assigned again before
        /// SuccessExpression can reach the routine's variables. Assigning null leaves the
        /// expression linked to the previous variables.
        /// </summary>
        [XmlIgnore]
        public override GuidedRoutine Parent
        {
            get { return base.Parent; }
            set
            {
                base.Parent = value;
                if (value != null) _successExpression.Variables = value.Variables;
            }
        }

        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public List<string> CommsParametersNames
        {
            get { return _commsParametersNames; }
            set { _commsParametersNames = value; }
        }

        /// <summary>
        /// The start i.e. sub-heading message
        /// </summary>
        [XmlElement]
        [Category("FormInfo (a) SubHeading")]
        public override DisplayString SubHeadingText
        {
            // Backed by the start message, whose mnemonic the constructor presets.
            get { return _startMessage; }
            set { _startMessage = value; }
        }

        public virtual void DoComms()
        {
            ECUData ecuData = null;
            IEcuSystem ecuSystem = null;
            IEcuSystem ecuSystemOld = null;
            IDBData dataInstance = DBData.Instance;
            // Never assigned, so the session manager is always asked for a system by ECU id with
            // an empty system id.
            Guid ecuSystemId = Guid.Empty;
            Guid ecuId = Guid.Empty;
            Error error = null;

            // Convert for ECU mnemonics
            if (!string.IsNullOrEmpty(EcuMnemonic) && DBData.Instance.Queries.GetType() == typeof(SqlQueries_OptimisedSchema))
            {
                EcuMnemonic = EcuMnemonic.Replace("_INSTANCE_", "_ABSTRACT_");
            }

            this._sessionManager = SessionManager.Instance;

            // With only a mnemonic, one system is obtained through ObtainECUSystem and serves as
            // both current and target, so no switch happens below. Otherwise EcuId picks the
            // current system and a non-empty mnemonic picks the target, both through
            // ObtainECUSystemMANUAL. ecuId ends up as the id of the last ECU found.
            if (this.EcuId == Guid.Empty && this.EcuMnemonic != string.Empty)
            {
                ecuData = dataInstance.GetECUFromMnemonic(this.EcuMnemonic);
                if (ecuData != null)
                {
                    ecuSystem = this._sessionManager.ObtainECUSystem(ecuSystemId, ecuData.Id, out error);
                    ecuSystemOld = ecuSystem;
                    ecuId = ecuData.Id;
                }
            }
            else
            {
                ecuData = dataInstance.GetECU(this.EcuId);
                if (ecuData != null)
                {
                    ecuSystemOld = this._sessionManager.ObtainECUSystemMANUAL(ecuSystemId, ecuData.Id, out error);
                    ecuId = ecuData.Id;
                }

                if (this.EcuMnemonic != string.Empty)
                {
                    ecuData = dataInstance.GetECUFromMnemonic(this.EcuMnemonic);
                    if (ecuData != null)
                    {
                        ecuSystem = this._sessionManager.ObtainECUSystemMANUAL(ecuSystemId, ecuData.Id, out error);
                        ecuId = ecuData.Id;
                    }
                }
                else
                {
                    ecuSystem = ecuSystemOld;
                }
            }

            // Both systems must be found; if either lookup fails, the else branch flags the error.
            if (ecuSystemOld != null && ecuSystem != null)
            {
                Type type = null;
                MethodInfo methodInfo = null;
                object[] newArray = null;

                try
                {
                    LoggerSingleton.Instance.InfoFormat("Getting DoComms {0} Method", this.Service);
                    // The method is looked up by name on the runtime type of Services. An unknown
                    // name makes GetMethod return null, so the next line throws; an overloaded
                    // name makes GetMethod throw. Both cases end in the catch.
                    type = ecuSystem.Services.GetType();
                    methodInfo = type.GetMethod(Service);
                    // One slot per parameter. DoCommsSetup fills these slots, and the call itself
                    // fills the out parameters.
                    newArray = new object[methodInfo.GetParameters().Length];
                }
                catch
                {
                    LoggerSingleton.Instance.InfoFormat("Invalid Method");
                    // A bad service name sets @ErrorOccurred and returns before any system is
                    // stopped, opened or switched.
                    Parent.Variables["@ErrorOccurred"].Value = bool.TrueString;
                    return;
                }

                // When switching ECUs, comms on the current system are stopped before the target
                // is opened. After the call the steps are reversed, so the session ends on the
                // system it started with. The one-second sleeps block the calling thread for about
                // four seconds on each switched run.
                if (ecuSystemOld != ecuSystem)
                {
                    StopComms(ecuSystemOld);
                    System.Threading.Thread.Sleep(1000);
                    ecuSystem.Open(false);
                    System.Threading.Thread.Sleep(1000);
                }

                // Setup may replace newArray with null for a parameterless service. It returns
                // false when a custom setup fails, and then both the call and the tidy-up are
                // skipped.
                if (this.DoCommsSetup(ecuId, ecuSystem, methodInfo, ref newArray))
                {
                    error = this.EstablishComms(ecuSystem, methodInfo, newArray, type);
                    // Tidy-up receives the error from the call, so a custom tidy-up method can
                    // react to it.
                    this.DoCommsTidyup(ecuId, ecuSystem, methodInfo, error);
                }

                if (ecuSystemOld != ecuSystem)
                {
                    ecuSystem.Close();
                    System.Threading.Thread.Sleep(1000);
                    ecuSystemOld.Open(false);
                    System.Threading.Thread.Sleep(1000);
                }
            }
            else
            {
                error = new Error(new Exception("Unable to obtain ECU System"),
                                                    ErrorLevel.Warning,
                                                    AppLayerErrorNumbers.ERR_INVALID_ECU_OBJECT,
                                                    "Unable to obtain ECU System",
                                                    string.Empty);
                // DoComms returns nothing, so the routine sees this failure only through
                // @ErrorOccurred.
                Parent.Variables["@ErrorOccurred"].Value = bool.TrueString;
            }
        }

        /// <summary>
        /// Starts comms only when they are not already running, so on a live system it returns null
        /// without calling the service; the start response is discarded.
        /// </summary>
        private Error StartComms(IEcuSystem ecuSystem)
        {
            Error error = null;
            if (!ecuSystem.IsCommsRunning)
            {
                byte[][] response;

                error = ecuSystem.Services.StartComms(out response);
            }

            return error;
        }

        /// <summary>
        /// Stops comms only when they are running; otherwise it returns null. The stop response is
        /// discarded.
        /// </summary>
        private Error StopComms(IEcuSystem ecuSystem)
        {
            Error error = null;
            if (ecuSystem.IsCommsRunning)
            {
                byte[] response;

                error = ecuSystem.Services.StopComms(out response);
            }

            return error;
        }

        private Error EstablishComms(IEcuSystem ecuSystem, MethodInfo methodInfo, object[] newArray, Type type)
        {
            Error error = null;
            bool retry;

            do
            {
                retry = false;

                error = StartComms(ecuSystem);

                if (error != null)
                {
                    if (ErrorHandlingModel.Instance.HandleError(error) != default(ErrorHandlingReturnStatus))
                    {
                        retry = true;
                        error = null;
                    }
                    else
                    {
                        Parent.Variables["@ErrorOccurred"].Value = bool.TrueString;
                    }
                }
                else
                {
                    // Are we waiting for a response
                    if (this._waitForResponse)
                    {
                        // Deadline example: with ResponseTimeout 5 and a start tick of 10000, the
                        // service is called again while TickCount is below 15000 and
                        // SuccessExpression is false. The body always runs at least once, and the
                        // error kept is the one from the last call.
                        int millsecs = System.Environment.TickCount;
                        bool success = false;

                        // As soon as the success expression holds, we break out of this loop
                        do
                        {
                            error = ProcessingComms(ecuSystem, methodInfo, newArray, type);
                            // The expression text goes through the parent's Substitute call and
                            // the result is evaluated as a boolean, after ProcessingComms has
                            // written the out values into the variables.
                            success = ExpressionEval.EvaluateBool(Parent.Variables.Substitute(_successExpression.TheExpression));
                        } while ((System.Environment.TickCount < millsecs + (this._responseTimeout * 1000)) && (!success));

                        // @CommsSuccess is written only on this waiting path.
                        Parent.Variables["@CommsSuccess"].Value = success.ToString();

                    }
                    else
                    {
                        error = ProcessingComms(ecuSystem, methodInfo, newArray, type);
                    }
                    // Written on every attempt that got past starting comms, so a successful run
                    // clears an @ErrorOccurred flag left by an earlier step.
                    Parent.Variables["@ErrorOccurred"].Value = (error == null) ? bool.FalseString : bool.TrueString;
                }
            } while (retry);

            return error;
        }

        /// <summary>
        /// Invokes Service by name on the Services object, with newArray as the arguments.
        /// Reflection writes out-parameter results back into newArray, which is why the array is
        /// read after the call. The return value is cast to Error, and null means success. Any
        /// exception, such as a missing variable, a failed cast or a name list shorter than the
        /// parameter list, is replaced by an ERR_DO_COMMS warning.
        /// </summary>
        private Error ProcessingComms(IEcuSystem ecuSystem, MethodInfo methodInfo, object[] newArray, Type type)
        {
            Error error = null;

            try
            {
                LoggerSingleton.Instance.InfoFormat("Invoking {0} Method", this.Service);
                error = (Error)type.InvokeMember(this.Service,
                                                BindingFlags.InvokeMethod,
                                                null,
                                                ecuSystem.Services,
                                                newArray);


                if (error == null)
                {
                    ParameterInfo[] parameters = methodInfo.GetParameters();

                    // Only out parameters are copied back, each into the variable named at the
                    // same position in _commsParametersNames; input arguments leave their
                    // variables unchanged.
                    foreach (ParameterInfo info in parameters)
                    {
                        LoggerSingleton.Instance.InfoFormat(" Param: {0} {1}", info.ParameterType, info.Name);

                        if (info.IsOut)
                        {
                            if (Parent.Variables[this._commsParametersNames[int.Parse(info.Position.ToString())].ToString()].Type == Variable.VariableType.Float || Parent.Variables[this._commsParametersNames[int.Parse(info.Position.ToString())].ToString()].Type == Variable.VariableType.Double)
                            {
                                // Float and double outputs are formatted with DecimalPlaces, e.g.
                                // DecimalPlaces 2 builds "{0:F2}" and 3.14159 is stored as "3.14",
                                // in the invariant form variables hold whatever the machine locale.
                                string format = "{0:F" + this._decimalPlaces.ToString() + "}";
                                Parent.Variables[this._commsParametersNames[int.Parse(info.Position.ToString())].ToString()].Value = string.Format(CultureInfo.InvariantCulture, format, newArray[info.Position]);
                            }
                            else
                            {
                                // Other types store the output's ToString text; a null output
                                // throws here and is reported as ERR_DO_COMMS.
                                Parent.Variables[this._commsParametersNames[int.Parse(info.Position.ToString())].ToString()].Value = newArray[info.Position].ToString();
                            }
                        }
                    }
                }
                else
                {
                    Parent.Variables["@ErrorOccurred"].Value = bool.TrueString;
                }
            }
            catch
            {
                error = new Error(new Exception("DoComms Error"),
                                          ErrorLevel.Warning,
                                          AppLayerErrorNumbers.ERR_DO_COMMS,
                                          "DoComms Error",
                                          string.Empty);
                Parent.Variables["@ErrorOccurred"].Value = bool.TrueString;
            }

            return error;
        }

        /// <summary>
        /// Prepares the argument array in one of two ways. If ServiceSetup is named, that method on
        /// Services receives the ECU id, the target MethodInfo, the name list, the routine
        /// variables and the array, and its bool result decides whether the service runs. It gets
        /// the same array object, so it can fill the slots but cannot replace the array. Otherwise
        /// each slot is converted from the routine variable at the same index, and the method
        /// returns true.
        /// </summary>
        public virtual bool DoCommsSetup(Guid ecuId, IEcuSystem ecuSystem, MethodInfo methodInfo, ref object[] newArray)
        {
            bool setup = false;

            if (this.ServiceSetup != string.Empty)
            {
                object[] param = new object[5];
                
                try
                {
                    LoggerSingleton.Instance.InfoFormat("Invoking DoCommsSetup {0} Method", this.ServiceSetup);
                    param[0] = ecuId;
                    param[1] = methodInfo;
                    param[2] = this._commsParametersNames;
                    param[3] = this.Parent.Variables;
                    param[4] = newArray;

                    setup = (bool)ecuSystem.Services.GetType().InvokeMember(ServiceSetup,
                                                    BindingFlags.InvokeMethod,
                                                    null,
                                                    ecuSystem.Services,
                                                    param);
                }
                catch
                {
                    LoggerSingleton.Instance.InfoFormat("Invalid Method");
                    Parent.Variables["@ErrorOccurred"].Value = bool.TrueString;
                    // A failing custom setup also drops the argument array and leaves setup false,
                    // so DoComms skips the call.
                    newArray = null;
                }
            }
            else
            {
                IDBData dataInstance = DBData.Instance;

                // Build the objects needed for the data parameters
                if (newArray.Length != 0 && methodInfo.GetParameters().Length != 0)
                {
                    for (int index = 0; index < newArray.Length; index++)
                    {
                        if (index < _commsParametersNames.Count)
                        {
                            try
                            {
                                Variable.VariableType variableType = this.Parent.Variables[_commsParametersNames[index].ToString()].Type;

                                switch (variableType)
                                {
                                    case Variable.VariableType.DatabaseLiveItem:
                                        // The variable's value is passed with the ECU id to look
                                        // up the live data item. The item is passed as the
                                        // argument even if the lookup returns null.
                                        LiveDataItem liveDataItem = dataInstance.GetLiveItem(ecuId, Parent.Variables[_commsParametersNames[index].ToString()].Value);

                                        newArray[index] = liveDataItem;
                                        break;
                                    case Variable.VariableType.DatabaseForceItem:
                                        ForceData forceData = dataInstance.GetForceItem(ecuId, Parent.Variables[_commsParametersNames[index].ToString()].Value);

                                        // The loaded force data has its texts localised in place
                                        // before they are copied into a ForceDataItem; a missing
                                        // item is passed as null.
                                        if (forceData != null)
                                        {
                                            forceData.ItemText.Text = LanguageManager.Instance.GetString(forceData.ItemText.Mnemonic, forceData.ItemText.Text, false);
                                            forceData.UnitText.Text = LanguageManager.Instance.GetString(forceData.UnitText.Mnemonic, forceData.UnitText.Text, false);
                                            ForceDataItem forceDataItem = new ForceDataItem(forceData.Id,
                                                                                forceData.Request.Msg,
                                                                                forceData.Mnemonic,
                                                                                forceData.ItemText.Text,
                                                                                forceData.UnitText.Text,
                                                                                forceData.DataSize,
                                                                                forceData.DataPos,
                                                                                forceData.DataMask,
                                                                                forceData.Timeout,
                                                                                forceData.IsForceOnce,
                                                                                forceData.IsExclusive, 
                                                                                forceData.DefaultForceValue);

                                            // Build display mapping lists
                                            forceDataItem.ForceDataPair = new byte[forceData.DisplayMappingList.Count][];
                                            forceDataItem.ForceLabelPair = new string[forceData.DisplayMappingList.Count];

                                            // ForceDataPair and ForceLabelPair are parallel
                                            // arrays: entry i pairs one display mapping's payload
                                            // bytes with its localised label.
                                            for (int i = 0; i < forceData.DisplayMappingList.Count; i++)
                                            {
                                                forceData.DisplayMappingList[i].DisplayText.Text = LanguageManager.Instance.GetString(
                                                    forceData.DisplayMappingList[i].DisplayText.Mnemonic,
                                                    forceData.DisplayMappingList[i].DisplayText.Text,
                                                    false);

                                                forceDataItem.ForceDataPair[i] = forceData.DisplayMappingList[i].Payload;
                                                forceDataItem.ForceLabelPair[i] = forceData.DisplayMappingList[i].DisplayText.Text;
                                            }

                                            newArray[index] = forceDataItem;
                                        }
                                        else
                                        {
                                            newArray[index] = null;
                                        }
                                        break;
                                    case Variable.VariableType.Bool:
                                        // Bool and integer types are parsed with the current
                                        // culture, and float and double with the invariant culture
                                        // to match the invariant format ProcessingComms writes.
                                        // Other types are passed as the raw string.
                                        newArray[index] = bool.Parse(this.Parent.Variables[_commsParametersNames[index].ToString()].Value);
                                        break;
                                    case Variable.VariableType.Byte:
                                        newArray[index] = byte.Parse(this.Parent.Variables[_commsParametersNames[index].ToString()].Value);
                                        break;
                                    case Variable.VariableType.UShort:
                                        newArray[index] = ushort.Parse(this.Parent.Variables[_commsParametersNames[index].ToString()].Value);
                                        break;
                                    case Variable.VariableType.Int:
                                        newArray[index] = int.Parse(this.Parent.Variables[_commsParametersNames[index].ToString()].Value);
                                        break;
                                    case Variable.VariableType.Float:
                                        newArray[index] = float.Parse(this.Parent.Variables[_commsParametersNames[index].ToString()].Value, CultureInfo.InvariantCulture);
                                        break;
                                    case Variable.VariableType.Double:
                                        newArray[index] = double.Parse(this.Parent.Variables[_commsParametersNames[index].ToString()].Value, CultureInfo.InvariantCulture);
                                        break;
                                    default:
                                        newArray[index] = this.Parent.Variables[_commsParametersNames[index].ToString()].Value;
                                        break;
                                }
                            }
                            catch
                            {
                                // Any conversion failure, such as unparsable text or a name
                                // missing from the variables, passes null for that argument
                                // instead of stopping the setup.
                                newArray[index] = null;
                            }
                        }
                        else
                        {
                            // Parameters beyond the end of the name list are passed as null.
                            newArray[index] = null;
                        }
                    }
                }
                else
                {
                    // With no parameters the array becomes null, and InvokeMember treats that as
                    // an empty argument list.
                    newArray = null;
                }

                setup = true;
            }

            return setup;
        }

        public virtual bool DoCommsTidyup(Guid ecuId, IEcuSystem ecuSystem, MethodInfo methodInfo, Error error)
        {
            bool tidyup = false;

            if (this.ServiceTidyup != string.Empty)
            {
                object[] param = new object[5];

                try
                {
                    LoggerSingleton.Instance.InfoFormat("Invoking DoCommsTidyup {0} Method", this.ServiceTidyup);
                    param[0] = ecuId;
                    param[1] = methodInfo;
                    param[2] = this._commsParametersNames;
                    param[3] = this.Parent.Variables;
                    param[4] = error;

                    tidyup = (bool)ecuSystem.Services.GetType().InvokeMember(this.ServiceTidyup,
                                                    BindingFlags.InvokeMethod,
                                                    null,
                                                    ecuSystem.Services,
                                                    param);
                }
                catch
                {
                    LoggerSingleton.Instance.InfoFormat("Invalid Method");
                    Parent.Variables["@ErrorOccurred"].Value = bool.TrueString;
                }
            }

            return tidyup;
        }

        /// <summary>
        /// Display method for use in tree views
        /// </summary>
        /// <returns>A string representation of the node</returns>
        public override string ToString()
        {
            // The service name follows on a second line, below the base node text.
            return base.ToString() + "\n" + Service;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the User Control for a Set
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public override IFormControl CreateUserControl(string title)
        {
            // Looks up the control by the name 'RunRoutineNodeControl' and binds it to this node
            // and title before returning it.
            IFormControl control = CreateFormControl("RunRoutineNodeControl");
            control.InitialiseControl(this, title);

            return control;
        }

		public override Node CloneNode(Node selectedNode, Node newNode)
		{
			return null;
		}

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override void Validate()
        {

        }

        /// <summary>
        /// Releases all resources acquired by this instance
        /// </summary>
        public void Dispose()
        {

        }

        public override object Clone()
        {
            return this.CloneNode(this, new RunRoutineNode());
        }

        /// <summary>
        /// Obtains the ecu system.
        /// </summary>
        /// <param name="ecuId">The ecu id.</param>
        /// <param name="ecuSystem">The ecu system.</param>
        /// <returns></returns>
        public Error ObtainRunRoutineNodeECUSystem(Guid ecuId, bool startComms, out IEcuSystem ecuSystem)
        {
            // Unlike DoComms, this path records device and comms status in the shared
            // ErrorHandlingModel and attaches a comms error handler to the system it obtains. The
            // status is set to NotConnected before the lookup and becomes Connected only once a
            // system is returned. With startComms false the system is still returned, but all
            // comms are closed; a failure to obtain or start the system also closes all comms.
            Error error = null;
            ecuSystem = null;
            Guid sysId = Guid.Empty;

            if (ecuId != Guid.Empty)
            {
                Error localError = null;
                ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                this._sessionManager = SessionManager.Instance;
                ecuSystem = this._sessionManager.ObtainECUSystem(sysId, ecuId, startComms, out localError);
                ErrorHandlingModel.Instance.DeviceInUse = this._sessionManager.SelectedDevice;

                if (ecuSystem != null)
                {
                    // From here on, comms errors raised by this system close all comms and are
                    // passed to the error handling model.
                    ecuSystem.CommsErrorEvent += EcuSystem_CommsErrorEvent;
                    ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.Connected;

                    if (startComms)
                    {
                        if (!ecuSystem.IsCommsRunning)
                        {
                            byte[][] response;

                            error = ecuSystem.Services.StartComms(out response);

                            if (error != null)
                            {
                                this._sessionManager.CloseAllComms();
                                ErrorHandlingModel.Instance.CommsStatus = CommsStatus.NotRunning;
                                ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                            }
                            else
                            {
                                ErrorHandlingModel.Instance.CommsStatus = CommsStatus.Running;
                                ErrorHandlingModel.Instance.UpdateStatus();
                            }
                        }
                        else
                        {
                            ErrorHandlingModel.Instance.CommsStatus = CommsStatus.Running;
                            ErrorHandlingModel.Instance.UpdateStatus();
                        }
                    }
                    else
                    {
                        this._sessionManager.CloseAllComms();
                        ErrorHandlingModel.Instance.CommsStatus = CommsStatus.NotRunning;
                        ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                    }
                }
                else
                {
                    // The session manager's own error is used when it gives one; a generic
                    // ERR_INVALID_ECU_OBJECT warning covers a null system with no error.
                    if (localError != null)
                    {
                        error = localError;
                    }
                    else
                    {
                        error = new Error(new Exception("Unable to obtain an ECU system"),
                                        ErrorLevel.Warning,
                                        AppLayerErrorNumbers.ERR_INVALID_ECU_OBJECT,
                                        "Unable to obtain an ECU system",
                                        string.Empty);
                    }
                    this._sessionManager.CloseAllComms();
                }
            }
            else
            {
                // An empty ECU id fails at once with ERR_INVALID_ROUTINE, without touching the
                // session manager or the status values.
                error = new Error(new Exception("Invalid System Id"),
                                                    ErrorLevel.Warning,
                                                    AppLayerErrorNumbers.ERR_INVALID_ROUTINE,
                                                    "Unable to create ECU system",
                                                    string.Empty);

                ecuSystem = null;
            }

            return error;
        }

        /// <summary>
        /// Closes all comms before passing the error container on. _sessionManager is already set
        /// here, because the handler is attached only after ObtainRunRoutineNodeECUSystem assigns
        /// it.
        /// </summary>
        protected virtual void EcuSystem_CommsErrorEvent(object sender, ErrorEventArgs e)
        {
            ErrorEventData data = e.ErrorEventData;

            this._sessionManager.CloseAllComms();

            ErrorHandlingModel.Instance.ErrorNotification(data.ErrorContainer);
        }
        #endregion
    }
}
