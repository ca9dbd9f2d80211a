/*
 * Defines guided-routine nodes; the main one, CommsNode, runs one ECU service call chosen by name.
 * DoComms resolves the target ECU, through autodetect when the mnemonic names an abstract ECU, and
 * obtains its ECU system from the session manager. It then looks up the Service method by
 * reflection and fills its argument array from routine variables, either by default mapping or
 * through a named setup method. EstablishComms starts comms and invokes the service, optionally
 * repeating until the success expression holds, and ProcessingComms copies out-parameters back
 * into variables before tidy-up runs. The nodes share state through Parent.Variables and the
 * positional CommsParametersNames list; DataGridFormNode and ConfigDataEntryFormNode mainly pick
 * their form controls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes.Phrases;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.ExpressionEvaluation;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;


namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// The <see cref="CommsNode"/> performs a comms request.
    /// </summary>
    /// <version>   1.0.0 </version>
    [XmlType]
    [DebuggerDisplay("CommsNode ID:{Id}")]
    public class CommsNode : InfoFormNode
    {
        #region Constructors

        /// <summary>
        /// Creates a new <see cref="CommsNode"/> object.
        /// </summary>
        /// <version>   1.0.0 </version>        
        public CommsNode()
        {
            // Field initialisers run before this body, so _startMessage already exists here; a
            // SubHeadingText read from XML replaces this whole object along with its default
            // mnemonic.
            _startMessage.PhraseMnemonic = "COMMS_NODE_START_MESSAGE";
            Note.PhraseMnemonic = "COMMS_NODE_NOTE";
            Note.Type = Note.NoteType.Stopwatch;
        }

        #endregion //Constructors

        #region XML attribute fields

        /// <summary>
        /// Name of a public method on the ECU system's Services object, found by reflection in
        /// DoComms; a name ending in "shutdownallcomms", in any case, closes all comms instead of
        /// making a call.
        /// </summary>
        private string _service = string.Empty;
        /// <summary>
        /// Digits after the point for float and double out-parameters, used to build an "F" format
        /// such as "{0:F2}" in ProcessingComms.
        /// </summary>
        private int _decimalPlaces;
        /// <summary>
        /// When not empty, the name of a Services method that builds the argument array in place of
        /// the default variable mapping in DoCommsSetup.
        /// </summary>
        private string _serviceSetup = string.Empty;
        /// <summary>
        /// When not empty, the name of a Services method run after EstablishComms and given its
        /// error.
        /// </summary>
        private string _serviceTidyup = string.Empty;
        /// <summary>
        /// When empty, DoComms targets EcuId instead of looking up an ECU by this mnemonic.
        /// </summary>
        private string _ecuMnemonic = string.Empty;
        /// <summary>
        /// When true, EstablishComms repeats the service call until the success expression
        /// evaluates true or the timeout passes.
        /// </summary>
        private bool _waitForResponse;
        /// <summary>
        /// Seconds; at the default of -1 the wait loop's deadline is already past, so the do-while
        /// body runs exactly once.
        /// </summary>
        private int _responseTimeout = -1;
        private CommsNode _test;
        /// <summary>
        /// Passed straight to SessionManager.ObtainECUSystem in DoComms.
        /// </summary>
        private bool _sendStopCommsOnEcuChange = true;

        #endregion //XML attribute fields


        #region Public fields

        /// <summary>
        /// Gets and sets the service.
        /// </summary>
        /// 
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public string Service
        {
            get { return _service; }
            set { _service = value; }
        }

        /// <summary>
        /// Gets and sets the Decimal Places.
        /// </summary>
        /// 
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            set { _decimalPlaces = value; }
        }

        /// <summary>
        /// Gets and sets the service setup.
        /// </summary>
        /// 
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public string ServiceSetup
        {
            get { return _serviceSetup; }
            set { _serviceSetup = value; }
        }

        /// <summary>
        /// Gets and sets the service tidy up.
        /// </summary>
        /// 
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public string ServiceTidyup
        {
            get { return _serviceTidyup; }
            set { _serviceTidyup = value; }
        }

        /// <summary>
        /// Gets and sets the Ecu Mnemonic Id
        /// </summary>
        /// <example>
        /// ecuMnemonic="CAN_dcec_abstract_v652"
        /// </example>
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public string EcuMnemonic
        {
            get { return _ecuMnemonic; }
            set { _ecuMnemonic = value; }
        }

        /// <summary>
        /// Enables/disables the wait for response. This is false by default.
        /// </summary>       
        [XmlAttribute]
        [Category("FormInfo (c) Comms - Loop")]
        [ReadOnly(false)]
        public bool WaitForResponse
        {
            get { return _waitForResponse; }
            set { _waitForResponse = value; }
        }

        /// <summary>
        /// Wait for response Timeout in seconds.
        /// </summary>
        [XmlAttribute]
        [Category("FormInfo (c) Comms - Loop")]
        [ReadOnly(false)]
        public int ResponseTimeout
        {
            get { return _responseTimeout; }
            set { _responseTimeout = value; }
        }

        /// <summary>
        /// Enables/disables the sending of stop shutdown comms on ecu change, true by default.
        /// </summary>       
        [XmlAttribute]
        [Category("FormInfo (c) Comms - Loop")]
        [ReadOnly(false)]
        public bool SendStopCommsOnEcuChange
        {
            get { return _sendStopCommsOnEcuChange; }
            set { _sendStopCommsOnEcuChange = value; }
        }

        /// <summary>
        /// Gets and sets the comms details.
        /// </summary>
        /// 
        [Category("FormInfo (b) Comms")]
        [ReadOnly(false)]
        public CommsNode UpdateCommsDetails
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
            set { _test = value; }
        }


        private object _errorObject = new object();

        /// <summary>
        /// Gets and sets the Error.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public object ErrorObject
        {
            get { return _errorObject; }
            set { _errorObject = value; }
        }

        /// <summary>
        /// Evaluated after each call in wait mode, after routine variables are substituted into its
        /// text; true ends the loop early.
        /// </summary>
        private Expression _successExpression = new Expression();

        /// <summary>
        /// Gets and sets the success expression logn
        /// </summary>
        [XmlElement]
        [Category("FormInfo (c) Comms - Loop")]
        [ReadOnly(false)]
        public Expression SuccessExpression
        {
            get { return _successExpression; }
            set { _successExpression = value; }
        }


        /// <summary>
        ///  
        /// </summary>       
        [XmlIgnore]
        public override GuidedRoutine Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                // Binding the expression to the routine's variable store lets it see values the
                // service calls write; setting a null parent leaves the previous binding in place.
                base.Parent = value;
                if (value != null)
                {
                    _successExpression.Variables = value.Variables;
                }
            }
        }

        /// <summary>
        /// Position i holds the routine variable name for parameter i of the Service method;
        /// DoCommsSetup reads inputs by it and ProcessingComms writes out-parameters by it, so
        /// order must match the method's signature.
        /// </summary>
        private List<string> _commsParametersNames = new List<string>();

        /// <summary>
        /// Gets and sets the CommsParameters Names.
        /// </summary>        
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public List<string> CommsParametersNames
        {
            get { return _commsParametersNames; }
            set { _commsParametersNames = value; }
        }

        /// <summary>
        /// Backs SubHeadingText; the constructor gives it its default phrase mnemonic.
        /// </summary>
        private DisplayString _startMessage = new DisplayString();

        /// <summary>
        /// This is used to show a phrase message, looped comms nodes etc.
        /// </summary>
        [XmlElement]
        [Category("FormInfo (a) SubHeading")]

        public override DisplayString SubHeadingText
        {
            get { return _startMessage; }
            set { _startMessage = value; }
        }

        #endregion //Public fields


        #region Public Methods

        /// <summary>
        /// Executes the comms written as given.
        /// </summary> 
        public virtual void DoComms()
        {

            // Holds the latest outcome; each later step checks it, and its final value decides
            // @ErrorOccurred.
            Error error = null;
            ECUData ecu = null;
            IEcuSystem ecuSystem = null;
            Type type = null;
            MethodInfo methodInfo = null;
            object[] newArray = null;
            Guid ecuId = Guid.Empty;
            try
            {
                // With a mnemonic, the ECU comes from the database; without one, the node's own
                // EcuId is used unchanged.
                if (!string.IsNullOrEmpty(this.EcuMnemonic))
                {
                    // Only when the query object is exactly SqlQueries_OptimisedSchema,
                    // "_INSTANCE_" in the mnemonic becomes "_ABSTRACT_"; the property itself is
                    // rewritten, so later calls see the changed value.
                    if (DBData.Instance.Queries.GetType() == typeof(SqlQueries_OptimisedSchema))
                    {
                        EcuMnemonic = EcuMnemonic.Replace("_INSTANCE_", "_ABSTRACT_");
                    }

                    // A null result skips the autodetect block and leaves ecuId empty for
                    // ObtainECUSystem.
                    ecu = DBData.Instance.GetECUFromMnemonic(this.EcuMnemonic);

                    // Check to see if it's an abstract ECU
                    if (ecu != null)
                    {
                        // Get the initial autodetect step, it will be exactly one since we are dealing with abstract ECUs
                        Brinetra.ThreeG.DataTypes.Autodetect.WakeupStep initialWakeuptep = DBData.Instance.GetInitialAutodetectStep(ecu.Id);
                        // With an initial wakeup step, autodetect runs from it and the ECU it
                        // returns replaces the abstract one; with none, the abstract ECU's own id
                        // is used.
                        if (initialWakeuptep != null)
                        {
                            VehicleSelection.AutodetectModel autodetectModel = new AutodetectModel();
                            // Any error from autodetect is held in error only until
                            // ObtainECUSystem below overwrites it.
                            ecuId = autodetectModel.DoAutodetect(initialWakeuptep, out error);

                            ecu = DBData.Instance.GetECU(ecuId);
                        }

                        // Whichever ECU is held now, abstract or detected, supplies the id used
                        // for the rest of the call.
                        ecuId = ecu.Id;
                    }

                }
                else
                {
                    ecuId = this.EcuId;
                }

                // Obtained before the shutdown check, so even a shutdown request first selects the
                // ECU system; the out parameter overwrites any earlier error.
                ecuSystem = SessionManager.Instance.ObtainECUSystem(Guid.Empty, ecuId, out error, SendStopCommsOnEcuChange);

                // Suffix match after lowering, so "ShutdownAllComms" or "X_SHUTDOWNALLCOMMS" both
                // match; this path skips setup, the call and tidy-up and returns after recording
                // the close result.
                if (Service.ToLower().EndsWith("shutdownallcomms"))
                {
                    error = SessionManager.Instance.CloseAllComms();
                    Parent.Variables["@ErrorOccurred"].Value = error == null ? false.ToString() : true.ToString();
                    return;
                }

                // The service call is only prepared when an ECU system was obtained without error.
                if (error == null && ecuSystem != null)
                {
                    try
                    {
                        // The method is looked up on the runtime type of Services, so it may be
                        // any public method of that class, not only interface members.
                        type = ecuSystem.Services.GetType();
                        // GetMethod returns null when no public method has that name and throws
                        // when the name is overloaded; either case lands in the catch below.
                        methodInfo = type.GetMethod(this.Service);
                        // One slot per parameter, all null at first; setup fills the inputs and
                        // reflection writes out-parameters back into the same slots.
                        newArray = new object[methodInfo.GetParameters().Length];
                    }
                    catch (Exception e)
                    {
                        // The reflection exception is wrapped with ErrorNumberType.JavaScript,
                        // which blocks setup and the call below.
                        LoggerSingleton.Instance.InfoFormat("Invalid Method");
                        Parent.Variables["@ErrorOccurred"].Value = true.ToString();

                        error = new Error(e, ErrorLevel.ErrorType, ErrorNumberType.JavaScript, "Exception in DoComms() - Invalid Method", string.Empty);
                    }
                }
                if (error == null)
                {
                    // Passed by ref because the default setup may swap the array for null when the
                    // method has no parameters.
                    bool succeded = DoCommsSetup(ecuId, ecuSystem, methodInfo, ref newArray);
                    if (succeded)
                    {
                        // Tidy-up follows whatever EstablishComms returns, so a failed call still
                        // reaches the tidy-up method with its error.
                        error = EstablishComms(ecuSystem, methodInfo, newArray, type);

                        // The tidy-up result is not used; only EstablishComms' error reaches the
                        // final flag.
                        DoCommsTidyup(ecuId, ecuSystem, methodInfo, error);
                    }
                    else
                    {
                        // A false setup result becomes a component error, and neither the call nor
                        // tidy-up runs.
                        error = new Error(new Exception("Unable to Set up selected comms"), ErrorLevel.ErrorType, ErrorNumberType.ComponentError, "Unable to set-up comms please check routine is correct", string.Empty);
                    }
                }
            }
            catch (Exception e)
            {
                error = new Error(e, ErrorLevel.ErrorType, ErrorNumberType.ComponentError, "Exception in DoComms()", string.Empty);
            }

            // This last write replaces any @ErrorOccurred value set by the helpers, so outside the
            // shutdown path the flag ends as true exactly when DoComms holds an error.
            Parent.Variables["@ErrorOccurred"].Value = error == null ? false.ToString() : true.ToString();

        }


        private Error StartComms(IEcuSystem ecuSystem)
        {
            Error error = null;
            // Starting is skipped when comms already run, so repeated nodes reuse one session; the
            // start data is discarded.
            if (!ecuSystem.IsCommsRunning)
            {
                byte[][] data;
                error = ecuSystem.Services.StartComms(out data);
            }

            return error;
        }

        private Error StopComms(IEcuSystem ecuSystem)
        {
            Error error = null;
            // Mirrors StartComms: stops only a running session and discards the returned data.
            if (ecuSystem.IsCommsRunning)
            {
                byte[] data;
                error = ecuSystem.Services.StopComms(out data);
            }
            return error;
        }

        /// <summary>
        /// Establishes a communication session using the methodInfo and new array parameters given.
        /// </summary>
        public Error EstablishComms(IEcuSystem ecuSystem, MethodInfo methodInfo, object[] newArray, Type type)
        {
            Error error = null;
            bool restartComms = false;
            // Defaults to true; when @ExitOnCommsError exists, TryParse replaces it, and a value
            // that does not parse as a boolean, such as "yes", sets it to false.
            bool exitOnCommsError = true;

            if (Parent.Variables["@ExitOnCommsError"] != null)
            {
                Boolean.TryParse(Parent.Variables["@ExitOnCommsError"].Value, out exitOnCommsError);
            }

            // Each pass retries from starting comms; only a start failure the error handler does
            // not finish can cause another pass.
            do
            {
                restartComms = false;

                error = StartComms(ecuSystem);

                if (error != null)
                {
                    // When retry is allowed and the handler returns anything but Finish, the error
                    // is cleared and the loop starts comms again; otherwise the start error is
                    // returned with the flag set.
                    if (exitOnCommsError && ErrorHandlingModel.Instance.HandleError(error) != ErrorHandlingReturnStatus.Finish)
                    {
                        restartComms = true;
                        error = null;
                    }
                    else
                    {
                        Parent.Variables["@ErrorOccurred"].Value = true.ToString();
                    }
                }
                else
                {
                    // Only reached once comms have started, so the service is never invoked on a
                    // session that failed to start.
                    if (_waitForResponse)
                    {
                        const int divFactor = 1 * 1000;
                        // Example: ResponseTimeout 5 and a start tick of 10000 keep looping while
                        // TickCount is below 15000 and the expression is false; the body always
                        // runs at least once.
                        int tickCount = Environment.TickCount;
                        bool successBool = false;
                        do
                        {

                            error = ProcessingComms(ecuSystem, methodInfo, newArray, type);
                            // Each pass overwrites error, so only the last call's error is
                            // returned, even if earlier passes failed.
                            successBool = ExpressionEval.EvaluateBool(Parent.Variables.Substitute(_successExpression.TheExpression));


                        }
                        while (((Environment.TickCount < (tickCount + (this._responseTimeout * divFactor)))) && (!successBool));

                        // Set only in wait mode; without waiting, @CommsSuccess keeps whatever
                        // value it held.
                        Parent.Variables["@CommsSuccess"].Value = successBool.ToString();
                    }
                    else
                    {
                        // Without waiting, the service is called once and the success expression
                        // is not evaluated.
                        error = ProcessingComms(ecuSystem, methodInfo, newArray, type);
                    }
                    // Only set after comms have started; the start-failure branch above sets the
                    // flag itself.
                    Parent.Variables["@ErrorOccurred"].Value = error == null ? false.ToString() : true.ToString();
                }



            } while (restartComms == true);

            return error;
        }
        private Error ProcessingComms(IEcuSystem ecuSystem, MethodInfo methodInfo, object[] newArray, Type type)
        {
            Error error = null;

            try
            {
                LoggerSingleton.Instance.InfoFormat("Invoking {0} Method", this.Service);
                // A non-null return is treated as failure; reflection writes out-parameter values
                // back into newArray, which the loop below reads.
                error = (Error)methodInfo.Invoke(ecuSystem.Services, BindingFlags.Default | BindingFlags.InvokeMethod, null, newArray, null);

                if (error == null)
                {
                    // Out-parameters are copied to variables only when the call returned no error.
                    foreach (ParameterInfo info in methodInfo.GetParameters())
                    {
                        LoggerSingleton.Instance.InfoFormat(" Param: {0} {1}", info.ParameterType, info.Name);
                        // Only out-parameters are written back; inputs keep their variable values.
                        if (info.IsOut)
                        {
                            // The name index equals the parameter's Position, so the out value at
                            // slot p goes to the variable named at position p of
                            // CommsParametersNames.
                            if (Parent.Variables[this._commsParametersNames[int.Parse(info.Position.ToString(CultureInfo.InvariantCulture))].ToString()].Type == Variable.VariableType.Float ||
                                Parent.Variables[this._commsParametersNames[int.Parse(info.Position.ToString(CultureInfo.InvariantCulture))].ToString()].Type == Variable.VariableType.Double)
                            {
                                // Float and double outputs are formatted with DecimalPlaces, e.g.
                                // DecimalPlaces 2 builds "{0:F2}" and 3.14159 is stored as "3.14",
                                // in the invariant form variables hold whatever the machine locale.
                                string valueText = "{0:F" + this._decimalPlaces.ToString(CultureInfo.InvariantCulture) + "}";
                                Parent.Variables[this._commsParametersNames[int.Parse(info.Position.ToString(CultureInfo.InvariantCulture))].ToString()].Value = string.Format(CultureInfo.InvariantCulture, valueText, newArray[info.Position]);
                            }
                            else
                            {
                                // Other types store the value's ToString(), so a bool out value
                                // becomes "True" or "False".
                                Parent.Variables[this._commsParametersNames[int.Parse(info.Position.ToString(CultureInfo.InvariantCulture))].ToString()].Value = newArray[info.Position].ToString();
                            }
                        }
                    }
                }
                else
                {
                    // The error is returned as given; out values are not copied.
                    Parent.Variables["@ErrorOccurred"].Value = true.ToString();
                }
            }
            catch
            {
                // Any exception, including a return value that is not an Error, a short names list
                // or a missing variable, becomes this critical comms error and loses the original
                // detail.
                error = new Error(new Exception("DoComms Error"), ErrorLevel.Critical, ErrorNumberType.CommsError, "DoComms Error", string.Empty);

                Parent.Variables["@ErrorOccurred"].Value = true.ToString();
            }

            return error;
        }

        /// <summary>
        /// Performs the comms setup
        /// </summary>        
        /// <param name="ecuSystem">The <see cref="IEcuSystem"/> instance to use. </param>
        /// <param name="methodInfo"> The <see cref="MethodInfo"/> object. </param>
        /// <param name="newArray">The array of objects.</param>
        /// <returns> True if set up passed.</returns>
        public virtual bool DoCommsSetup(Guid ecuId, IEcuSystem ecuSystem, MethodInfo methodInfo, ref object[] newArray)
        {
            bool setupResult = false;

            // A named setup method takes over argument building entirely; the default mapping
            // below runs only when ServiceSetup is empty.
            if (this.ServiceSetup != string.Empty)
            {
                // The five arguments follow a fixed order the setup method must accept: ECU id,
                // service MethodInfo, names list, variable store, argument array.
                object[] args = new object[5];

                try
                {
                    LoggerSingleton.Instance.InfoFormat("Invoking DoCommsSetup {0} Method", this.ServiceSetup);
                    args[0] = ecuId;
                    args[1] = methodInfo;
                    args[2] = this._commsParametersNames;
                    args[3] = this.Parent.Variables;
                    args[4] = newArray;
                    // The array is passed by reference, so a setup method can fill its slots; the
                    // method's bool result becomes the setup result.
                    setupResult = (bool)ecuSystem.Services.GetType().InvokeMember(this.ServiceSetup, BindingFlags.InvokeMethod, null, ecuSystem.Services, args);
                }
                catch
                {
                    LoggerSingleton.Instance.InfoFormat("Invalid Method");
                    Parent.Variables["@ErrorOccurred"].Value = true.ToString();
                    // On failure the argument array is dropped and the result stays false, so
                    // DoComms reports that comms could not be set up.
                    newArray = null;
                }
            }
            else  // empty service setup, use default
            {
                IDBData DB = DBData.Instance;
                // An empty array or a parameterless method leaves nothing to fill, so the array
                // becomes null for the invoke.
                if (newArray.Length > 0 && methodInfo.GetParameters().Length > 0)
                {
                    for (int i = 0; i < newArray.Length; i++)
                    {
                        // Slots beyond the names list stay null; with two names and three
                        // parameters, slot 2 is passed as null.
                        if (i < this._commsParametersNames.Count)
                        {
                            try
                            {
                                // The variable's declared type decides how its string value is
                                // converted; for example names ["@Rpm", "@On"] holding Int "1500"
                                // and Bool "True" produce slots {1500, true}.
                                switch (this.Parent.Variables[this._commsParametersNames[i].ToString()].Type)
                                {
                                    case Variable.VariableType.DatabaseLiveItem:
                                        // Database items are looked up by the target ECU and the
                                        // variable's value.
                                        LiveDataItem liveItem = DB.GetLiveItem(ecuId, this.Parent.Variables[this._commsParametersNames[i].ToString()].Value);

                                        newArray[i] = liveItem;
                                        break;
                                    case Variable.VariableType.DatabaseForceItem:
                                        // A force item is rebuilt as a ForceDataItem with
                                        // localised texts; a missing item yields a null slot.
                                        ForceData forceObject = DB.GetForceItem(ecuId, this.Parent.Variables[this._commsParametersNames[i].ToString()].Value);
                                        if (forceObject != null)
                                        {
                                            // Translate force object
                                            forceObject.ItemText.Text = Utilities.Localisation.LanguageManager.Instance.GetString(forceObject.ItemText.Mnemonic, forceObject.ItemText.Text, false);
                                            forceObject.UnitText.Text = Utilities.Localisation.LanguageManager.Instance.GetString(forceObject.UnitText.Mnemonic, forceObject.UnitText.Text, false);

                                            // Texts are translated before building so the item
                                            // carries localised item and unit labels.
                                            ForceDataItem force = new ForceDataItem(forceObject.Id, forceObject.Request.Msg, forceObject.Mnemonic,
                                                forceObject.ItemText.Text, forceObject.UnitText.Text, forceObject.DataSize, forceObject.DataPos,
                                                forceObject.DataMask, forceObject.Timeout, forceObject.IsForceOnce, forceObject.IsExclusive, forceObject.DefaultForceValue);
                                            // Both arrays stay index-aligned with
                                            // DisplayMappingList, so entry k pairs payload k with
                                            // label k.
                                            force.ForceDataPair = new byte[forceObject.DisplayMappingList.Count][];
                                            force.ForceLabelPair = new string[forceObject.DisplayMappingList.Count];
                                            for (int displayMapping = 0; displayMapping < forceObject.DisplayMappingList.Count; displayMapping++)
                                            {
                                                forceObject.DisplayMappingList[displayMapping].DisplayText.Text = Utilities.Localisation.LanguageManager.Instance
                                                    .GetString(forceObject.DisplayMappingList[displayMapping].DisplayText.Mnemonic
                                                    , forceObject.DisplayMappingList[displayMapping].DisplayText.Text, false);
                                                force.ForceDataPair[displayMapping] = forceObject.DisplayMappingList[displayMapping].Payload;
                                                force.ForceLabelPair[displayMapping] = forceObject.DisplayMappingList[displayMapping].DisplayText.Text;
                                            }
                                            newArray[i] = force;
                                        }
                                        else
                                        {
                                            newArray[i] = null;
                                        }
                                        break;
                                    case Variable.VariableType.Bool:
                                        // Bool, byte, ushort and int parsing use the current
                                        // culture; any parse failure is caught below and leaves
                                        // that slot null.
                                        newArray[i] = bool.Parse(Parent.Variables[this._commsParametersNames[i].ToString()].Value);
                                        break;
                                    case Variable.VariableType.Byte:
                                        newArray[i] = byte.Parse(Parent.Variables[this._commsParametersNames[i].ToString()].Value);
                                        break;
                                    case Variable.VariableType.UShort:
                                        newArray[i] = ushort.Parse(Parent.Variables[this._commsParametersNames[i].ToString()].Value);
                                        break;
                                    case Variable.VariableType.Int:
                                        newArray[i] = int.Parse(Parent.Variables[this._commsParametersNames[i].ToString()].Value);
                                        break;
                                    case Variable.VariableType.Float:
                                        // Float and double parse with the invariant culture, so
                                        // "3.5" reads as 3.5 whatever the machine locale.
                                        newArray[i] = float.Parse(Parent.Variables[this._commsParametersNames[i].ToString()].Value, CultureInfo.InvariantCulture);
                                        break;
                                    case Variable.VariableType.Double:
                                        newArray[i] = double.Parse(Parent.Variables[this._commsParametersNames[i].ToString()].Value, CultureInfo.InvariantCulture);
                                        break;
                                    case Variable.VariableType.String:
                                    default:
                                        newArray[i] = Parent.Variables[this._commsParametersNames[i].ToString()].Value;
                                        break;
                                }
                            }
                            catch
                            {
                                // A conversion failure nulls only this slot; the other parameters
                                // are still built and setup still succeeds.
                                newArray[i] = null;
                            }
                        }
                        else
                        {
                            // Covers parameters with no configured variable name.
                            newArray[i] = null;
                        }
                    }
                }
                else
                {
                    newArray = null;
                }
                // The default mapping always reports success, even when slots are null, so
                // conversion problems show up only when the service runs.
                setupResult = true;
            }
            return setupResult;
        }

        /// <summary>
        /// Performs the comms tidy up.
        /// </summary>
        public virtual bool DoCommsTidyup(Guid ecuId, IEcuSystem ecuSystem, MethodInfo methodInfo, Error error)
        {
            bool tidyupResult = false;
            // Without a tidy-up method the result is false, and DoComms does not read it.
            if (this.ServiceTidyup != string.Empty)
            {
                object[] args = new object[5];
                try
                {
                    LoggerSingleton.Instance.InfoFormat("Invoking DoCommsTidyup {0} Method", this.ServiceTidyup);
                    args[0] = ecuId;
                    args[1] = methodInfo;
                    args[2] = this._commsParametersNames;
                    args[3] = this.Parent.Variables;
                    // The error from EstablishComms is the fifth argument, letting tidy-up act on
                    // success or failure.
                    args[4] = error;
                    // Same lookup as setup, by name on the Services runtime type; the invoked
                    // method must return a bool.
                    tidyupResult = (bool)ecuSystem.Services.GetType().InvokeMember(this.ServiceTidyup, BindingFlags.InvokeMethod, null, ecuSystem.Services, args);
                }
                catch
                {
                    LoggerSingleton.Instance.InfoFormat("Invalid Method");
                    Parent.Variables["@ErrorOccurred"].Value = true.ToString();
                }
            }
            // Tidy-up failures set @ErrorOccurred here, but DoComms rewrites that flag from its
            // own error afterwards.
            return tidyupResult;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            // Appends the service name on a new line to the base description.
            return base.ToString() + "\n" + this.Service;
        }

        #endregion // Public Methods


        #region DataTypes.Node Overrides

        /// <summary>
        /// Creates a control object that this node is associated with.
        /// </summary>
        /// <param name="title"> The title of the form.</param> 
        public override IFormControl CreateUserControl(string title)
        {
            // Looks up the control by the name "CommsControlForm" and hands it this node and the
            // title.
            IFormControl control = CreateFormControl("CommsControlForm");
            control.InitialiseControl(this, title);
            return control;
        }

        /// <summary>
        /// Clones the given CommsNode.
        /// </summary>
        /// <param name="selectedNode">CommsNode to be cloned</param>
        /// <param name="newNode">new instance of CommsNode</param>
        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            return null;
        }
        /// <summary>
        /// Validates this node.
        /// </summary>  
        public override void Validate()
        {
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>A new CommsNode</returns>
        public override object Clone()
        {
            return CloneNode(this, new CommsNode());
        }

        #endregion DataTypes.Node Overrides

        #region ECU System

        /// <summary>
        /// Obtains the ECU system for the given ECU and optionally starts comms on it.
        /// </summary>
        /// <param name="ecuId">The id of the ECU.</param>
        /// <param name="startComms">True to start comms once the ECU system is obtained.</param>
        /// <param name="ecuSystem">The obtained <see cref="IEcuSystem"/>, or null.</param>
        /// <returns>The error, or null on success.</returns>
        public Error ObtainCommsNodeECUSystem(Guid ecuId, bool startComms, out IEcuSystem ecuSystem)
        {
            // Unlike DoComms, this path also updates the error-handling model's device and comms
            // status as it goes.
            Error error = null;
            ecuSystem = null;
            Guid parentId = Guid.Empty;
            // An empty id returns an InvalidSystemId error without touching session or status.
            if (ecuId != Guid.Empty)
            {
                Error obtainError = null;
                // Marked not connected before the attempt so a failed obtain leaves that status.
                ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                ecuSystem = SessionManager.Instance.ObtainECUSystem(parentId, ecuId, startComms, out obtainError);
                ErrorHandlingModel.Instance.DeviceInUse = SessionManager.Instance.SelectedDevice;
                if (ecuSystem != null)
                {
                    // Later comms errors from this system close all comms and notify the
                    // error-handling model.
                    ecuSystem.CommsErrorEvent += new EventHandler<ErrorEventArgs>(EcuSystem_CommsErrorEvent);
                    ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.Connected;
                    if (startComms)
                    {
                        // Comms already running count as success and only refresh the status.
                        if (!ecuSystem.IsCommsRunning)
                        {
                            byte[][] data;
                            error = ecuSystem.Services.StartComms(out data);
                            if (error != null)
                            {
                                // A start failure closes every session and marks both comms and
                                // device down before returning the error.
                                SessionManager.Instance.CloseAllComms();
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
                        // With startComms false, the system is obtained and then all comms are
                        // closed, ending with comms not running and the device not connected.
                        SessionManager.Instance.CloseAllComms();
                        ErrorHandlingModel.Instance.CommsStatus = CommsStatus.NotRunning;
                        ErrorHandlingModel.Instance.DeviceStatus = DeviceStatus.NotConnected;
                    }
                }
                else
                {
                    // The session manager's own error is preferred; a generic EcuSystemUnavailable
                    // error is built only when it gave none.
                    if (obtainError != null)
                    {
                        error = obtainError;
                    }
                    else
                    {
                        error = new Error(new Exception("Unable to obtain an ECU system"), ErrorLevel.Critical, ErrorNumberType.EcuSystemUnavailable, "Unable to obtain an ECU system", string.Empty);
                    }
                    // All comms are closed whenever no system could be obtained.
                    SessionManager.Instance.CloseAllComms();
                }
            }
            else
            {
                // A node with no ECU id cannot build a system, so the caller gets a critical
                // InvalidSystemId error.
                error = new Error(new Exception("Invalid System Id"), ErrorLevel.Critical, ErrorNumberType.InvalidSystemId, "Unable to create ECU system", string.Empty);
                ecuSystem = null;
            }
            return error;
        }

        /// <summary>
        /// Handles a comms error raised by the ECU system.
        /// </summary>
        protected virtual void EcuSystem_CommsErrorEvent(object sender, ErrorEventArgs e)
        {
            ErrorEventData errorEventData = e.ErrorEventData;
            // Comms are closed before the error is passed on, so the notification sees sessions
            // already shut.
            SessionManager.Instance.CloseAllComms();
            ErrorHandlingModel.Instance.ErrorNotification(errorEventData.ErrorContainer);
        }

        #endregion // ECU System
    }


    /// <summary>
    /// <see cref="DataGridFormNode"/> extends the functionality of the <see cref="FormNode"/> class.
    /// </summary>
    /// <version>   1.0.0 </version>
    ///  
    [XmlType]
    public class DataGridFormNode : FormNode
    {

        /// <summary>
        /// Gets and sets  the DLL name.
        /// </summary>
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string DLLName { get; set; }

        /// <summary>
        /// Gets and sets  the Class name.
        /// </summary>
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string ClassName { get; set; }

        /// <summary>
        /// Gets and sets  the Method name.
        /// </summary>

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        public string MethodName { get; set; }

        private object _errorObject = new object();

        #region PrivateFields

        private List<string> _dataGridParametersNames = new List<string>();

        #endregion

        SystemsString _systemList = new SystemsString();

        /// <summary>
        /// Creates a new <see cref="DataGridFormNode"/> object.
        /// </summary>
        public DataGridFormNode()
        {
        }


        /// <summary>
        /// Creates a control object that this node is associated with.
        /// </summary>
        /// <param name="title"> The title of the form.</param>
        /// <returns></returns>
        public override IFormControl CreateUserControl(string title)
        {
            // Selects the "DataGridNodeControl" form and initialises it with this node and title.
            IFormControl control = CreateFormControl("DataGridNodeControl");
            control.InitialiseControl(this, title);
            return control;
        }

        /// <summary>
        /// Clones the given DataGridFormNode.
        /// </summary>
        /// <param name="selectedNode">Node to be cloned</param>
        /// <param name="newNode">new instance of a Node</param>
        /// <returns>A new clone of DataGridFormNode.</returns>
        public override Node CloneNode(Node selectedNode, Node newNode)
        {
            DataGridFormNode selectedAutodetectFormNode = selectedNode as DataGridFormNode;
            DataGridFormNode newAutodetectFormNode = newNode as DataGridFormNode;
            // Both nodes are cast with as, so a node of another type reaches the base clone as
            // null.
            newAutodetectFormNode = base.CloneNode(selectedAutodetectFormNode, newAutodetectFormNode) as DataGridFormNode;

            return newAutodetectFormNode;
        }

        /// <summary>
        /// Validates this node.
        /// may throw an exception.
        /// </summary>
        public override void Validate()
        {
            StringBuilder lastFailure = new StringBuilder();
            try
            {
                // Errors from the base validation are caught below and thrown again with the node
                // name in front.
                base.Validate();// Validate for ConditionalFormNode

                if (lastFailure.Length > 0)
                {
                    throw new Exception(lastFailure.ToString());//Failed for this class
                }
            }
            catch (Exception e)
            {
                // A message differing from the local failure text gets that text appended; with no
                // local failures this appends an empty string.
                if (e.Message != lastFailure.ToString()) //Generated in Node.Validate,we need the original as well.
                {
                    // Example: node "Read1" failing base validation with "Missing title" throws
                    // "Error Read1:Missing title ".
                    throw new Exception((string.Format("Error {0}:{1} ", this.NodeName, e.Message) + lastFailure.ToString()));
                }
                else
                {
                    throw new Exception((string.Format("Error {0}:{1} ", this.NodeName, e.Message)));
                }
            }

        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>A new DataGridFormNode</returns>
        public override object Clone()
        {
            return CloneNode(this, new DataGridFormNode());
        }

    }


    /// <summary>
    /// <see cref="ConfigDataEntryFormNode"/> extends the functionality of the <see cref="DataEntryFormNode"/> class.
    /// </summary>
    /// <version>   1.0.1 </version>
    [XmlType]
    public class ConfigDataEntryFormNode : DataEntryFormNode
    {
        /// <summary>
        /// Creates a new <see cref="ConfigDataEntryFormNode"/> object.
        /// </summary>
        public ConfigDataEntryFormNode()
        {
        }

        /// <summary>
        /// Creates a control object that this node is associated with.
        /// </summary>
        /// <param name="title"> The title of the form.</param>
        /// <returns></returns>
        public override IFormControl CreateUserControl(string title)
        {
            // Only the control name differs from the base data entry node:
            // "ConfigDataEntryFormNodeControl".
            IFormControl control = CreateFormControl("ConfigDataEntryFormNodeControl");
            control.InitialiseControl(this, title);
            return control;
        }
    }
}
